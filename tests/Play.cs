/*
 * Wraps the example host for the tests. Start sets the platform, points persistentDataPath at a
 * new temp folder unless keepFolder is true, loads save data and starts the scene, failing the
 * test if Host.Start returns false. Do runs text commands and returns what they printed, while
 * Frames advances frames and throws the output away. The assembly attribute runs tests one at a
 * time because they all share static state such as GlobalVars and persistentDataPath.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts scenes through the example host, each in a new save folder.</summary>
static class Play
{
    public static string NewFolder()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        return Application.persistentDataPath;
    }

    public static void Start(string scene = "scene_level_1_1", RuntimePlatform platform = RuntimePlatform.Android, bool keepFolder = false)
    {
        // The platform is set before loading because the save file differs by platform, data.xml
        // on iPhone and data.dat elsewhere.
        Application.platform = platform;
        if (!keepFolder)
            NewFolder();
        Host.LoadSaveData();
        Assert.True(Host.Start(scene, TextWriter.Null));
    }

    /// <summary>Runs the commands; gives what the host printed.</summary>
    public static string Do(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
            Host.Execute(command, output);
        return output.ToString();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Host.Frame(TextWriter.Null);
    }

    /// <summary>
    /// GameObject.Find gives null for an unknown name, so Get then throws instead of returning
    /// null.
    /// </summary>
    public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    public static bool Shown(string name) { return GameObject.Find(name) != null; }
    public static string Text(string name) { return Get<TextMesh>(name).text; }
}
