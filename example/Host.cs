// The example host: does the engine's part for the game and no more. It loads the save data as the
// menu would, builds the scene named on its command line (Scenes), runs frames of 1/30 s through the
// engine stand-in, and takes typed commands, printing one status line after each.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
    public const float FrameSeconds = 1f / 30;
    public const string Commands = "commands: tap NAME, back, suspend, win, fail, wait SECONDS, quit";

    public static void Main(string[] args)
    {
        RuntimePlatform platform;
        if (!Enum.TryParse(args.Length > 1 ? args[1] : "Android", out platform))
        {
            Console.WriteLine("platforms: " + string.Join(", ", Enum.GetNames(typeof(RuntimePlatform))));
            return;
        }
        Application.platform = platform;
        LoadSaveData();
        if (!Start(args.Length > 0 ? args[0] : "scene_level_1_1", Console.Out))
            return;
        Console.WriteLine(Status());
        Console.WriteLine(Commands);
        string line;
        while ((line = Console.ReadLine()) != null && Execute(line, Console.Out)) { }
    }

    /// <summary>As the menu would: the saved data, after a new template when there is none; sound and music on.</summary>
    public static void LoadSaveData()
    {
        SaveAndLoadData saveData = new SaveAndLoadData();
        GlobalVars.gameData = saveData.Load();
        if (GlobalVars.gameData == null)
        {
            saveData.saveTemplate();
            GlobalVars.gameData = saveData.Load();
        }
        GlobalVars.soundOn = true;
        GlobalVars.musicOn = true;
    }

    /// <summary>Empties the engine, builds the scene and runs its first frame.</summary>
    public static bool Start(string scene, TextWriter output)
    {
        Engine.Reset();
        return Built(scene, output) && Frame(output);
    }

    /// <summary>Runs one command; false when the example ends.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        GameObject target = command == "tap" && words.Length == 2 ? GameObject.Find(words[1]) : null;
        float seconds = 0;
        bool running = true;
        if (command == "quit")
            return false;
        if (target != null)
        {
            Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
            Input.touches = new[] { new Touch { position = new Vector2(point.x, point.y) } };
            running = Frame(output);
            Input.touches = new Touch[0];
            running = running && Frame(output);
        }
        else if (command == "back")
        {
            Input.keysUp.Add(KeyCode.Escape);
            running = Frame(output);
        }
        else if (command == "suspend")
        {
            foreach (GameObject o in Engine.objects.ToList())
                o.SendMessage("OnApplicationPause", true);
        }
        else if (command == "win" || command == "fail")
        {
            GlobalVars.gameState = command == "win" ? "WIN" : "DEATH";
            running = Frame(output);
        }
        else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], out seconds) && seconds >= 0)
        {
            for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0 && running; i--)
                running = Frame(output);
        }
        else
        {
            output.WriteLine(Commands);
            return true;
        }
        if (running)
            output.WriteLine(Status());
        return running;
    }

    /// <summary>One frame; when a load ends in it, builds that scene and runs its first frame. False when the example ends.</summary>
    public static bool Frame(TextWriter output)
    {
        string loaded = Engine.Frame(FrameSeconds);
        return loaded == null || Built(loaded, output) && Frame(output);
    }

    static bool Built(string scene, TextWriter output)
    {
        if (Scenes.Build(scene))
            return true;
        output.WriteLine(scene + " is not part of this build; the example ends");
        return false;
    }

    public static string Status()
    {
        string status = Application.loadedLevelName + " | " + GlobalVars.gameState;
        if (GameObject.Find("Scores") != null)
            status += " | clock " + Text("TimeMinutes") + ":" + Text("TimeSeconds") + " | score " + Text("Scores");
        GameObject pause = GameObject.Find("LevelPause");
        if (pause != null && pause.transform.localScale.x > 0)
            status += " | pause popup";
        if (GameObject.Find("LevelFailed") != null)
            status += " | fail popup";
        if (GameObject.Find("LevelComplete") != null)
            status += " | complete popup: level " + GameObject.Find("LevelCompleteNum").GetComponent<exSpriteFont>().text
                + ", score " + GameObject.Find("LevelCompleteScore").GetComponent<exSpriteFont>().text
                + ", stars " + Enumerable.Range(1, 3).Count(i => GameObject.Find("LevelComplete/PackStars/Star" + i) != null);
        GameObject loader = GameObject.Find("LoaderAnim");
        if (Engine.loading != null)
            status += " | loading " + Engine.loading + (loader == null ? "" : ", loader frame " + loader.GetComponent<exSpriteAnimation>().frame);
        string sounds = string.Join(", ", Engine.objects.Select(o => o.audio).Where(a => a != null && a.isPlaying).Select(a => a.clip.name));
        return status + " | sounds: " + (sounds == "" ? "none" : sounds);
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<TextMesh>().text;
    }
}
