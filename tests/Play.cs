using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;

// One game on this machine, as the README's start runs it: the game server stand-in on a free
// port with fresh keys and data, and the player (one run per Run call) with its own PlayerPrefs.
public sealed class Play : IDisposable
{
    static readonly string Root = FindRoot();
    readonly Dictionary<string, string> env = new();
    readonly Process server;
    readonly StringBuilder serverLog = new();
    readonly string dir = Directory.CreateTempSubdirectory("play").FullName;

    // edit, if given, changes a copy of the server's data files (their folder) before it starts.
    public Play(Action<string> edit = null)
    {
        if (edit != null)
        {
            string data = Directory.CreateDirectory(Path.Combine(dir, "data")).FullName;
            foreach (string f in Directory.GetFiles(Path.Combine(Root, "stubs/Server/data"))) File.Copy(f, Path.Combine(data, Path.GetFileName(f)));
            edit(data);
            env["GAME_SERVER_DATA"] = data;
        }
        foreach (string k in new[] { "DESCRYPT_KEY", "DESCRYPT_IV", "POST_DESCRYPT_KEY", "POST_DESCRYPT_IV" })
            env[k] = Convert.ToBase64String(System.Security.Cryptography.RandomNumberGenerator.GetBytes(16));
        env["GAME_SERVER_PORT"] = "0";
        env["GAME_SERVER_CERT"] = Path.Combine(dir, "server-cert.pem");
        env["PLAYERPREFS_FILE"] = PrefsFile;
        var ready = new ManualResetEventSlim();
        server = Start("stubs/Server", null);
        server.OutputDataReceived += (_, e) =>
        {
            lock (serverLog) serverLog.AppendLine(e.Data);
            lastLine = DateTime.UtcNow;
            if (e.Data != null && e.Data.StartsWith("listening "))
            {
                env["GAME_HOST"] = e.Data.Split(' ')[1];
                ready.Set();
            }
        };
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();
        if (!ready.Wait(TimeSpan.FromSeconds(60))) throw new Exception("the server did not start");
    }

    // A game whose server data file (data/FILE) is changed by edit first.
    public static Play With(string file, Action<System.Text.Json.Nodes.JsonNode> edit) => new Play(data =>
    {
        string path = Path.Combine(data, file);
        var node = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(path));
        edit(node);
        File.WriteAllText(path, node.ToJsonString());
    });

    // The settings (environment variables) the server and the player run with; a test may add the
    // player's own (CAMERA_COLOR) before a run.
    public IDictionary<string, string> Settings => env;

    public string PrefsFile => Path.Combine(dir, "playerprefs.json");

    // The API calls the server answered so far, as "Class/api code" lines (once its output has
    // been quiet for a moment: the last line may still be on its way).
    public string ServerLog
    {
        get
        {
            for (int i = 0; i < 20 && DateTime.UtcNow - lastLine < TimeSpan.FromMilliseconds(200); i++) Thread.Sleep(50);
            lock (serverLog) return serverLog.ToString();
        }
    }

    DateTime lastLine = DateTime.UtcNow;

    // Runs the player with these commands; returns what it printed.
    public string Run(params string[] commands)
    {
        string file = Path.Combine(dir, "commands.txt");
        File.WriteAllLines(file, commands);
        Process p = Start("stubs/Player", file);
        var output = new StringBuilder();
        p.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
        p.ErrorDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
        p.BeginOutputReadLine();
        p.BeginErrorReadLine();
        if (!p.WaitForExit(TimeSpan.FromMinutes(3))) { p.Kill(true); throw new Exception("the player hung:\n" + output); }
        p.WaitForExit();
        lastLine = DateTime.UtcNow;
        lock (output) return output.ToString();
    }

    // A returning player past the opening battle and the home tutorials: the commands run from home.
    public static (Play play, string output) Home(params string[] commands) => Home(HomeTutorials, "wait 300", commands);

    public static readonly string[] HomeTutorials = { "OPENING_BATTLE", "HOME_NADE", "HOME_NADE_2", "HOME_PARTY" };

    // The same, past these tutorials, waiting so long at home before the commands (in this game, if given).
    public static (Play play, string output) Home(string[] tutorials, string wait, string[] commands, Play play = null)
    {
        play ??= new Play();
        play.Run("wait 200");
        foreach (string t in tutorials) play.SetPref("tutorial_" + t, 1);
        return (play, play.Run(new[] { "wait 200", "tap titleMain", wait }.Concat(commands).ToArray()));
    }

    // The text after the last `screen` command.
    public static string LastScreen(string output) => output.Substring(output.LastIndexOf("> screen", StringComparison.Ordinal));

    public void SetPref(string key, object value)
    {
        var prefs = File.Exists(PrefsFile) ? JsonSerializer.Deserialize<Dictionary<string, object>>(File.ReadAllText(PrefsFile)) : new();
        prefs[key] = value;
        File.WriteAllText(PrefsFile, JsonSerializer.Serialize(prefs));
    }

    Process Start(string project, string argument)
    {
        var info = new ProcessStartInfo("dotnet") { WorkingDirectory = dir, RedirectStandardOutput = true, RedirectStandardError = true };
        info.ArgumentList.Add(Built(project));
        if (argument != null) info.ArgumentList.Add(argument);
        foreach (var kv in env) info.Environment[kv.Key] = kv.Value;
        return Process.Start(info);
    }

    // The program a project builds (built before the tests: see Tests.csproj).
    static readonly Dictionary<string, string> built = new();

    internal static string Built(string project)
    {
        lock (built)
        {
            if (!built.TryGetValue(project, out string path))
            {
                var info = new ProcessStartInfo("dotnet", "msbuild -getProperty:TargetPath " + Path.Combine(Root, project)) { RedirectStandardOutput = true };
                using Process p = Process.Start(info);
                built[project] = path = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
            }
            return path;
        }
    }

    static string FindRoot([System.Runtime.CompilerServices.CallerFilePath] string self = "") =>
        Path.GetDirectoryName(Path.GetDirectoryName(self));

    public void Dispose()
    {
        try { server.Kill(true); server.WaitForExit(); } catch (InvalidOperationException) { }
        try { Directory.Delete(dir, true); } catch (IOException) { }
    }
}
