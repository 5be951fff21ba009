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
        Console.WriteLine("commands: frames N | click PATH | touch TARGET [DX DY [FRAMES]] | key NAME | type PATH TEXT | ui [PATH] | quit");
        string line;
        while (!EngineLoop.HasQuit && Prompt() && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "frames": Frames(rest == "" ? 1 : int.Parse(rest)); break;
                case "click": Touch(Find(ref rest), "0 0 1"); break;
                case "touch": Touch(Target(ref rest), rest); break;
                case "key": Key(rest); break;
                case "type": Type(Find(ref rest), rest); break;
                case "ui": PrintUI(rest == "" ? "UI Root" : rest, rest != ""); break;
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

    // Runs n frames at the player's 30 frames a second (before each, the host's input for frame i).
    static void Frames(int n, Action<int> input = null)
    {
        Stopwatch clock = Stopwatch.StartNew();
        for (int i = 0; i < n && !EngineLoop.HasQuit; i++)
        {
            if (input != null) input(i);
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
            GameObject go = FindActive(text.Substring(0, end));
            if (go == null) continue;
            text = text.Substring(end).TrimStart();
            return go;
        }
        Console.WriteLine("no active object: " + text);
        return null;
    }

    // The first active object at the path: a path may name several siblings of one name (the copies of a prefab);
    // NAME#N names the Nth active one of them, in the order `ui` lists them.
    static GameObject FindActive(string path)
    {
        string[] parts = path.Split('/');
        GameObject go = GameObject.Find(parts[0]);
        return go == null || parts.Length == 1 ? go : FindActive(go.transform, parts, 1);
    }

    static GameObject FindActive(Transform t, string[] parts, int i)
    {
        if (i == parts.Length) return t.gameObject;
        string name = parts[i];
        int hash = name.LastIndexOf('#'), n;
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
        else n = 0;
        foreach (Transform child in t)
        {
            if (child.name != name || !child.gameObject.activeInHierarchy) continue;
            if (n > 1) { n--; continue; }
            GameObject go = FindActive(child, parts, i + 1);
            if (go != null || n == 1) return go;
        }
        return null;
    }

    // What a finger goes down on: a control under UI Root, a scene object (at its screen point through the main camera), or "X,Y".
    static object Target(ref string text)
    {
        string[] words = text.Split(' ', 2);
        string[] xy = words[0].Split(',');
        float x, y;
        if (xy.Length == 2 && float.TryParse(xy[0], out x) && float.TryParse(xy[1], out y))
        {
            text = words.Length > 1 ? words[1] : "";
            return new Vector2(x, y);
        }
        return Find(ref text);
    }

    // A finger on the target, moved by DX,DY pixels over FRAMES frames, then lifted: a tap (click), a hold or a drag.
    static void Touch(object target, string rest)
    {
        GameObject go = target as GameObject;
        if (target == null) return;
        string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Vector2 move = args.Length >= 2 ? new Vector2(float.Parse(args[0]), float.Parse(args[1])) : Vector2.zero;
        int frames = args.Length >= 3 ? int.Parse(args[2]) : 10;
        Vector2 start = target is Vector2 point ? point : ScreenPoint(go);
        if (go != null && go.GetComponentInParent<UIRoot>() != null) UICamera.touchTarget = go;
        Frames(frames + 1, i =>
        {
            TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : move == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
            Input.SetTouches(new Touch { position = start + move * ((float)i / frames), phase = phase });
        });
        Input.SetTouches();
    }

    // Where the object is on the screen: controls through the UI camera, a scene object through the camera in front
    // (the highest depth) of those that draw its layer.
    static Vector2 ScreenPoint(GameObject go)
    {
        Camera camera = UICamera.mainCamera;
        if (go.GetComponentInParent<UIRoot>() == null)
        {
            camera = Camera.main;
            foreach (Camera c in Resources.FindObjectsOfTypeAll<Camera>())
                if (c.isActiveAndEnabled && (c.cullingMask & 1 << go.layer) != 0 && (camera == null || c.depth > camera.depth)) camera = c;
        }
        return camera == null ? Vector2.zero : (Vector2)camera.WorldToScreenPoint(go.transform.position);
    }

    // A key pressed for a frame, then released.
    static void Key(string name)
    {
        KeyCode key;
        if (!Enum.TryParse(name, true, out key)) { Console.WriteLine("unknown key: " + name); return; }
        Frames(2, i => Input.SetKey(key, i == 0));
    }

    static void Type(GameObject go, string text)
    {
        UIInput input = go == null ? null : go.GetComponent<UIInput>();
        if (input == null) { Console.WriteLine("no input there"); return; }
        input.value = text;
        Frames(1);
    }

    // Prints the active objects under the UI root that show text or take input (a toggle with its state); under a given
    // path, every active object (an image too, such as a red dot).
    static void PrintUI(string path, bool all)
    {
        GameObject go = GameObject.Find(path);
        if (go == null || !go.activeInHierarchy) Console.WriteLine("no active object: " + path);
        else PrintUI(go.transform, path, all);
    }

    static void PrintUI(Transform t, string path, bool all)
    {
        UILabel label = t.GetComponent<UILabel>();
        UIInput input = t.GetComponent<UIInput>();
        UIToggle toggle = t.GetComponent<UIToggle>();
        if (input != null) Console.WriteLine(path + " [input] \"" + input.value + "\"");
        else if (t.GetComponent<Collider>() != null) Console.WriteLine(path + " [click]" + (toggle != null ? toggle.value ? " [on]" : " [off]" : "") + (label != null ? " \"" + label.text + "\"" : ""));
        else if (label != null) Console.WriteLine(path + " \"" + label.text + "\"");
        else if (all) Console.WriteLine(path);
        foreach (Transform child in t)
            if (child.gameObject.activeInHierarchy) PrintUI(child, path + "/" + child.name, all);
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
