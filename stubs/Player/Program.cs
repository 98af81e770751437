// Stands in for the Unity player's host: boots the first scene, runs frames and plays the user's
// finger and eyes from commands (a file named on the command line, else standard input):
//   tap NAME            touch down over the active object NAME, hold, lift (and NGUI's OnClick)
//   hold N NAME         the same, held N frames (a long press)
//   press Type.method   a button wired in the inspector: that public method of the active Type
//   slide VALUE NAME    drags the slider on (or under) the active object NAME, leaving it at VALUE
//   type TEXT           into the active UIInput
//   wait N              N frames (frames while an HTTP request is in flight don't count)
//   screen              the scene name, the labels on screen and the open dialogs
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Stopwatch = System.Diagnostics.Stopwatch;

static class Program
{
    const int FramesAfterInput = 10;

    static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Engine.SceneBuilder = Scenes.Build;
        Engine.PrefabBuilder = Scenes.BuildPrefab;
        Engine.LoadFirstScene("mediaPlayer");
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Run(line);
            Settle();
        }
        Engine.Quit();
        return 0;
    }

    static void Run(string line)
    {
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        int n;
        switch (verb)
        {
            case "tap": Tap(arg, 2); break;
            case "hold":
                space = arg.IndexOf(' ');
                if (space > 0 && int.TryParse(arg.Substring(0, space), out n)) Tap(arg.Substring(space + 1).Trim(), n);
                else Console.WriteLine("error: hold needs a number of frames and a name");
                break;
            case "press": Press(arg); break;
            case "slide":
                space = arg.IndexOf(' ');
                float value;
                if (space > 0 && float.TryParse(arg.Substring(0, space), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) Slide(arg.Substring(space + 1).Trim(), value);
                else Console.WriteLine("error: slide needs a value and a name");
                break;
            case "type": TypeText(arg); break;
            case "wait":
                if (int.TryParse(arg, out n)) Wait(n); else Console.WriteLine("error: wait needs a number of frames");
                break;
            case "screen": ShowScreen(); break;
            default: Console.WriteLine("error: unknown command " + verb); break;
        }
    }

    // N frames; frames that end with a request in flight take real time and don't count.
    static void Wait(int n)
    {
        for (int i = 0; i < n && !Engine.QuitRequested;)
        {
            Engine.Frame();
            if (Engine.Busy) Thread.Sleep(5); else i++;
        }
    }

    // Runs frames until no request is in flight and the game has had a few frames to take the
    // answers (at most 30 s).
    static void Settle()
    {
        Stopwatch clock = Stopwatch.StartNew();
        for (int calm = 0; Engine.Busy || calm > 0 && calm < 3;)
        {
            if (Engine.QuitRequested || clock.Elapsed.TotalSeconds > 30) return;
            Engine.Frame();
            if (Engine.Busy) { calm = 0; Thread.Sleep(5); } else calm++;
        }
    }

    static void Tap(string name, int frames)
    {
        GameObject go = Engine.FindActive(name);
        if (go == null) { Console.WriteLine("error: no active object " + name); return; }
        Engine.TouchBegin(go);
        for (int i = 0; i < frames; i++) Engine.Frame();
        Engine.TouchEnd();
        // NGUI sends OnClick to every script of the clicked object.
        if (go.GetComponents<UIButton>().Length > 0 || go.GetComponents<UIInput>().Length > 0)
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = mb.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m != null && mb != null) Call(mb, m);
            }
        Wait(FramesAfterInput);
    }

    static void Press(string what)
    {
        int dot = what.LastIndexOf('.');
        string type = dot < 0 ? what : what.Substring(0, dot), method = dot < 0 ? "" : what.Substring(dot + 1);
        Component c = Active(type);
        MethodInfo m = c == null ? null : c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
        if (m == null) { Console.WriteLine("error: no active " + what + "()"); return; }
        Call(c, m);
        Wait(FramesAfterInput);
    }

    // The finger drags the slider: NGUI sets its value where the finger leaves it.
    static void Slide(string name, float value)
    {
        GameObject go = Engine.FindActive(name);
        UISlider slider = go == null ? null : go.GetComponentsInChildren<UISlider>().FirstOrDefault();
        if (slider == null) { Console.WriteLine("error: no active slider " + name); return; }
        slider.value = value;
        Wait(FramesAfterInput);
    }

    static void TypeText(string text)
    {
        UIInput input = UIInput.selection != null && UIInput.selection.gameObject.activeInHierarchy ? UIInput.selection : (UIInput)Active("UIInput");
        if (input == null) { Console.WriteLine("error: no active UIInput"); return; }
        input.value = text;
    }

    static void ShowScreen()
    {
        Console.WriteLine("scene: " + Application.loadedLevelName);
        foreach (GameObject go in Engine.AllObjects().Where(o => o.activeInHierarchy))
        {
            foreach (UILabel label in go.GetComponents<UILabel>())
                if (label.enabled && !string.IsNullOrEmpty(label.text)) Console.WriteLine("  " + go.name + ": " + label.text);
            if (go.GetComponents<DialogPopup>().Length > 0) Console.WriteLine("  [dialog " + go.name + "]");
            if (go.GetComponents<Tutorial>().Length > 0) Console.WriteLine("  [tutorial " + Tutorial.tutorialSts + "]");
        }
    }

    // The live, active component whose type has that name, the most recently created first.
    static Component Active(string type)
    {
        foreach (GameObject go in Engine.AllObjects().Reverse())
        {
            if (!go.activeInHierarchy) continue;
            foreach (Component c in go.GetComponents<Component>().Reverse())
                if (c.GetType().Name == type && (!(c is Behaviour) || ((Behaviour)c).enabled)) return c;
        }
        return null;
    }

    static void Call(Component c, MethodInfo m)
    {
        try { m.Invoke(c, null); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }
}
