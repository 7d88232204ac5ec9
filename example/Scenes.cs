// What the game's scene files would hold, built in code with the game's own scripts (shared/DESIGN.md,
// "The scenes"): the level, the titles and the first scene. Positions are in world units; the camera
// shows 600 x 400 of them at 480 x 320.
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Scenes
{
    /// <summary>Builds the scene into the engine's scene; false when it is not part of this build.</summary>
    public static bool Build(string scene)
    {
        // A level name carries two 1-based numbers: "scene_level_2_5" gives package 2 and level 5,
        // and any other shape falls through to the fixed names below.
        Match level = Regex.Match(scene, @"^scene_level_(\d+)_(\d+)$");
        if (level.Success)
        {
            // A level outside the save data's counts makes the whole build fail, and
            // loadedLevelName then keeps its old value.
            if (!Level(int.Parse(level.Groups[1].Value), int.Parse(level.Groups[2].Value)))
                return false;
        }
        else if (scene == "scene_titles")
            Titles();
        else if (scene == "scene_mainMenuLoader")
            Make("MainMenuLoader").AddComponent<Scene_mainMenuLoader>();
        else
            return false;
        // The name is recorded only after the scene's objects exist, so a name that fails to build
        // never shows as loaded.
        Application.loadedLevelName = scene;
        return true;
    }

    static bool Level(int package, int level)
    {
        // Valid packages run from 1 to levelsCount.Length, and valid levels from 1 to that
        // package's count; the globals below store both 0-based, so "scene_level_1_1" sets package
        // 0 and level 0.
        if (package < 1 || package > SaveAndLoadData.levelsCount.Length || level < 1 || level > SaveAndLoadData.levelsCount[package - 1])
            return false;
        GlobalVars.currentPackage = package - 1;
        GlobalVars.currentLevel = level - 1;
        Camera();
        GameObject background = Make("Background", null, 0, 0, 10);
        background.AddComponent<exSprite>();
        background.AddComponent<BackgroundScale>();

        GameObject levelObject = Make("Level");
        // Assets must run before the Button calls, because they read the interface's Off texture
        // fields by reflection.
        GameplayInterface ui = Assets(levelObject.AddComponent<GameplayInterface>());
        levelObject.AddComponent<TimeScoreScript>();
        levelObject.AddComponent<GameProgressUpdate>();
        levelObject.AddComponent<AudioSource>();
        // Two objects, GameMusic and ScoresCount, each get a GameMusic script and a 60 s clip
        // under their own name, so Host.Status can tell which of them is playing.
        foreach (string name in new[] { "GameMusic", "ScoresCount" })
        {
            GameObject music = Make(name);
            music.AddComponent<GameMusic>();
            music.AddComponent<AudioSource>().clip = new AudioClip { name = name, length = 60 };
        }

        // Buttons without a parent sit at z 0, and popup buttons at z -6, in front of their popups
        // at -5; Physics.Raycast picks the lowest z.
        Button(ui, "LevelPauseButton", null, 260, 170);
        Button(ui, "LevelRestartButton", null, 190, 170);
        GameObject pause = Make("LevelPause", null, 0, 0, -5);
        Button(ui, "LevelPauseMainMenuButton", pause, -90, -50);
        Button(ui, "LevelPauseResumeButton", pause, 0, -50);
        Button(ui, "LevelPauseLevelButton", pause, 90, -50);
        GameObject failed = Make("LevelFailed", null, 0, 0, -5);
        Button(ui, "LevelFailedMainMenuButton", failed, -60, -100);
        Button(ui, "LevelFailedRestartButton", failed, 60, -100);
        GameObject complete = Make("LevelComplete", null, 0, 0, -5);
        Button(ui, "LevelCompleteMainMenuButton", complete, -90, -150);
        Button(ui, "LevelCompleteRestartButton", complete, 0, -150);
        Button(ui, "LevelCompleteNextLevelButton", complete, 90, -150);
        Make("LevelCompleteNum", complete, 0, 100, -5).AddComponent<exSpriteFont>();
        Make("LevelCompleteScore", complete, 0, 50, -5).AddComponent<exSpriteFont>();
        GameObject stars = Make("PackStars", complete, 0, 0, -5);
        // The stars sit 60 apart: Star1 at x -60, Star2 at 0, Star3 at 60.
        for (int i = 1; i <= 3; i++)
            Make("Star" + i, stars, (i - 2) * 60, 0, -5);
        Make("GreyBackground", null, 0, 0, -4);
        Loader();

        foreach (string name in new[] { "TimeMinutes", "TimeSeconds", "Scores" })
        {
            // The score text sits at x -200, and both clock texts at x 0, all at y 180.
            GameObject text = Make(name, null, name == "Scores" ? -200 : 0, 180);
            text.AddComponent<TextMesh>();
            text.AddComponent<MeshRenderer>();
        }

        GameObject driver = Make("CraneDriver", null, -200, 150);
        exSpriteAnimation driverAnim = driver.AddComponent<exSpriteAnimation>();
        // The driver's idle clip lasts 2 game seconds and the whistle 3; other clips last the
        // stub's default.
        driverAnim.lengths["CraneDriverIdleAnim"] = 2;
        driverAnim.lengths["CraneDriverWhistleAnim"] = 3;
        driver.AddComponent<CraneDriverScript>();
        GameObject claw = Make("CraneKleshi", null, 0, 200);
        claw.AddComponent<exSpriteAnimation>();
        claw.AddComponent<AudioSource>().clip = new AudioClip { name = "CraneKleshi", length = 2 };
        GameObject box = Make("BoxFinishPink", null, 100, 100);
        box.AddComponent<exSprite>();
        box.AddComponent<exSpriteAnimation>();
        box.AddComponent<exLayerXY>();
        Make("BoxFinishShadow", null, 100, 80, 1);
        return true;
    }

    static void Titles()
    {
        Camera();
        FinishTitlesScript titles = Assets(Make("Titles").AddComponent<FinishTitlesScript>());
        Button("BackButton", null, -250, 170, titles.buttonBackOff);
        Loader();
    }

    static void Camera()
    {
        // The screen size must be set before any point conversion, since the camera divides by
        // Screen.height.
        Screen.width = 480;
        Screen.height = 320;
        GameObject camera = Make("Main Camera", null, 0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<ScreenResize>();
    }

    static void Loader()
    {
        // The animation is a child named LoaderAnim, which Host.Status finds while a load is under
        // way.
        Make("LoaderAnim", Make("Loader", null, 0, 0, -9), 0, 0, -9).AddComponent<exSpriteAnimation>();
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject made = new GameObject(name);
        // Only the link is set; positions stay in world units, and a child does not move with its
        // parent.
        made.transform.parent = parent == null ? null : parent.transform;
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    /// <summary>A button of the level: its Off texture is the field named after it, e.g. levelPauseButtonOff.</summary>
    static void Button(GameplayInterface ui, string name, GameObject parent, float x, float y)
    {
        // Lower-casing the first letter and adding "Off" turns "LevelPauseButton" into
        // "levelPauseButtonOff"; when GameplayInterface has no public field of that name, GetField
        // gives null and the next line throws.
        string field = char.ToLower(name[0]) + name.Substring(1) + "Off";
        Button(name, parent, x, y, (Texture2D)typeof(GameplayInterface).GetField(field).GetValue(ui));
    }

    static void Button(string name, GameObject parent, float x, float y, Texture2D off)
    {
        GameObject button = Make(name, parent, x, y, parent == null ? 0 : -6);
        button.AddComponent<MeshRenderer>().material.mainTexture = off;
        // The box is 60 by 40 world units, scaled by the localScale of the button and each of its
        // parents when hit-tested.
        button.AddComponent<Collider>().size = new Vector3(60, 40, 1);
    }

    /// <summary>Sets each Texture2D and AudioClip field of the script to its own object.</summary>
    static T Assets<T>(T script)
    {
        // Only public fields whose type is exactly Texture2D or AudioClip are filled, each named
        // after its field; each clip lasts 2 s.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(Texture2D))
                field.SetValue(script, new Texture2D(1, 1) { name = field.Name });
            else if (field.FieldType == typeof(AudioClip))
                field.SetValue(script, new AudioClip { name = field.Name, length = 2 });
        }
        return script;
    }
}
