// Unity player stand-in: builds the first scene, runs frames (EngineLoop.Frame) and takes typed commands on stdin.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Player
{
    const float FrameTime = 1f / 30f;
    const int UILayer = 5;

    // Player [data folder] [saved-data folder]
    static int Main(string[] args)
    {
        EngineLoop.SetDataRoot(args.Length > 0 ? args[0] : FindData());
        EngineLoop.SetPersistentDataPath(args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "GamePlayer"));
        BuildScene();
        Console.WriteLine("commands: frames N | click PATH | type PATH TEXT | ui | quit");
        string line;
        while (!EngineLoop.HasQuit && Prompt() && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "frames": Frames(rest == "" ? 1 : int.Parse(rest)); break;
                case "click": Click(Find(ref rest)); break;
                case "type": Type(Find(ref rest), rest); break;
                case "ui": PrintUI(GameObject.Find("UI Root").transform, "UI Root"); break;
                case "quit": EngineLoop.Quit(); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        return 0;
    }

    // "> " says the last command is done and the next is read.
    static bool Prompt()
    {
        Console.Write("> ");
        Console.Out.Flush();
        return true;
    }

    // The first scene: Unity's "Main Camera", NGUI's UI root (layer UI) with its cameras, and the GameObject that carries the start component.
    public static void BuildScene()
    {
        new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        GameObject root = new GameObject("UI Root");
        root.layer = UILayer;
        root.AddComponent<UIRoot>();
        GameObject camera = new GameObject("Camera");
        camera.layer = UILayer;
        camera.transform.parent = root.transform;
        camera.AddComponent<Camera>().orthographic = true;
        camera.AddComponent<UICamera>();
        GameObject guideCamera = new GameObject("guideUiCamera");
        guideCamera.layer = UILayer;
        guideCamera.transform.parent = root.transform;
        guideCamera.AddComponent<Camera>().enabled = false;

        // Unity finds the scene's scripts by name; a script that isn't built is reported missing.
        System.Type start = System.Type.GetType("GameStart, Game");
        if (start == null) Console.WriteLine("The referenced script (GameStart) is missing: it isn't built yet.");
        else new GameObject("GameStart").AddComponent(start);
    }

    // Runs n frames at the player's 30 frames a second.
    static void Frames(int n)
    {
        Stopwatch clock = Stopwatch.StartNew();
        for (int i = 0; i < n && !EngineLoop.HasQuit; i++)
        {
            EngineLoop.Frame(FrameTime);
            int wait = (int)((i + 1) * FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }
    }

    // The longest start of the text (cut at a space) that names an active object; the rest is left in text.
    static GameObject Find(ref string text)
    {
        for (int end = text.Length; end > 0; end = text.LastIndexOf(' ', end - 1))
        {
            GameObject go = GameObject.Find(text.Substring(0, end));
            if (go == null) continue;
            text = text.Substring(end).TrimStart();
            return go;
        }
        Console.WriteLine("no active object: " + text);
        return null;
    }

    // A tap on the object, as NGUI's camera delivers it (press, release, click).
    static void Click(GameObject go)
    {
        if (go == null) return;
        UICamera.Click(go);
        Frames(1);
    }

    static void Type(GameObject go, string text)
    {
        UIInput input = go == null ? null : go.GetComponent<UIInput>();
        if (input == null) { Console.WriteLine("no input there"); return; }
        input.value = text;
        Frames(1);
    }

    // Prints the active objects under the UI root that show text or take input.
    static void PrintUI(Transform t, string path)
    {
        UILabel label = t.GetComponent<UILabel>();
        UIInput input = t.GetComponent<UIInput>();
        if (input != null) Console.WriteLine(path + " [input] \"" + input.value + "\"");
        else if (t.GetComponent<Collider>() != null) Console.WriteLine(path + " [click]" + (label != null ? " \"" + label.text + "\"" : ""));
        else if (label != null) Console.WriteLine(path + " \"" + label.text + "\"");
        foreach (Transform child in t)
            if (child.gameObject.activeInHierarchy) PrintUI(child, path + "/" + child.name);
    }

    public static string FindData()
    {
        for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
        {
            string data = Path.Combine(dir.FullName, "src", "StreamingAssets");
            if (Directory.Exists(data)) return data;
        }
        return "StreamingAssets";
    }
}
