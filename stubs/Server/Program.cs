// Stands in for the game server and its file hosts (shared/design.md, shared/server-api.md): the
// API at POST /i.php, and blank asset bundles, web images and scenario files for the other GETs,
// over http and https on one port of 127.0.0.1 (the client's GAME_HOST is 127.0.0.1:port).
// Settings (environment variables):
//   DESCRYPT_KEY, DESCRYPT_IV, POST_DESCRYPT_KEY, POST_DESCRYPT_IV  base64 of 16 bytes, as the client's
//   GAME_SERVER_PORT (8780)
//   GAME_SERVER_CERT  where the self-signed certificate's PEM is written (server-cert.pem); a file
//                     "result_code" beside it holding a code (502 resource update, 503/504
//                     maintenance, 505 version up, 500 busy) is the answer to every call while it is there
//   GAME_SERVER_DATA  the data files (the project's data/, copied beside the program)
// Each API is a public static method Server.Apis.<Class>.<api>(Post) returning the response map
// (<api>_ where the API is named as its class).
global using Post = System.Collections.Generic.Dictionary<string, string>;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Server;

static string Setting(string name, string fallback) =>
    Environment.GetEnvironmentVariable(name) is { Length: > 0 } value ? value : fallback;

static byte[] Key(string name)
{
    try
    {
        byte[] key = Convert.FromBase64String(Environment.GetEnvironmentVariable(name) ?? "");
        if (key.Length == 16) return key;
    }
    catch (FormatException) { }
    Console.Error.WriteLine($"{name} must be set to base64 of 16 bytes, the same value as the client's.");
    Environment.Exit(1);
    return null;
}

var wire = new Wire(Key("POST_DESCRYPT_KEY"), Key("POST_DESCRYPT_IV"), Key("DESCRYPT_KEY"), Key("DESCRYPT_IV"));
int port = int.Parse(Setting("GAME_SERVER_PORT", "8780"));
Game.Load(Setting("GAME_SERVER_DATA", Path.Combine(AppContext.BaseDirectory, "data")));

// The API registry: "Class/api" -> handler.
var apis = typeof(Game).Assembly.GetTypes()
    .Where(t => t.Namespace == "Server.Apis" && !t.IsNested)
    .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly), (t, m) => (t, m))
    .ToDictionary(x => x.t.Name + "/" + x.m.Name.TrimEnd('_'), x => x.m.CreateDelegate<Func<Post, JsonObject>>());

// A self-signed certificate for 127.0.0.1 and localhost, whose public part the client trusts.
using var rsa = RSA.Create(2048);
var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
var names = new SubjectAlternativeNameBuilder();
names.AddIpAddress(IPAddress.Loopback);
names.AddDnsName("localhost");
request.CertificateExtensions.Add(names.Build());
using var made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
var cert = X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
File.WriteAllText(Setting("GAME_SERVER_CERT", "server-cert.pem"), made.ExportCertificatePem());
string noticeFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Setting("GAME_SERVER_CERT", "server-cert.pem"))), "result_code");

byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
byte[] bundle = new byte[16];
byte[] tsv = Encoding.UTF8.GetBytes("\n");

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port, l => l.UseHttpOrHttps(cert)));
var app = builder.Build();
object gate = new();

app.Run(async ctx =>
{
    HttpRequest req = ctx.Request;
    if (req.Method == "POST" && req.Path == "/i.php")
    {
        Post post = null;
        try { post = wire.Read((await req.ReadFormAsync())["p"]); } catch (Exception) { }
        string name = post == null ? "(unreadable)" : post.GetValueOrDefault("c") + "/" + post.GetValueOrDefault("f");
        JsonObject answer;
        if (post == null) answer = Game.Code(400);
        else if (File.Exists(noticeFile)) answer = Game.Code(int.Parse(File.ReadAllText(noticeFile)));
        else if (!apis.TryGetValue(name, out var api)) answer = Game.Code(404);
        else
        {
            try { lock (gate) answer = api(post); }
            catch (Exception e) { Console.Error.WriteLine(e); answer = Game.Code(500); }
        }
        Console.WriteLine($"{name} {answer["result_code"]}");
        await ctx.Response.Body.WriteAsync(wire.Write(answer));
        return;
    }
    string path = req.Path.Value ?? "";
    byte[] file = req.Method != "GET" ? null
        : path.EndsWith(".unity3d") ? bundle
        : path.EndsWith(".png") || path.EndsWith(".jpg") ? png
        : path.StartsWith("/tsv/") ? tsv : null;
    if (file == null) ctx.Response.StatusCode = 404;
    else await ctx.Response.Body.WriteAsync(file);
});

await app.StartAsync();
// The port bound (GAME_SERVER_PORT 0 takes a free one).
Console.WriteLine($"listening 127.0.0.1:{new Uri(app.Urls.First()).Port} (http and https)");
await app.WaitForShutdownAsync();
