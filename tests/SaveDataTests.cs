/*
 * Round-trips save data on a Linux player and on iPhone, each in a new folder: loading before any
 * save gives null, and saveTemplate writes data.xml on iPhone and data.dat otherwise. The loaded
 * template must have five packs of 15, 15, 15, 15 and 20 levels, with only the first pack open and
 * only each pack's first level open. Difficulty is 3 on the first level, 5 on the second pack's
 * first level and 10 on the last level. One level's score and state are then changed, saved and
 * reloaded.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void TemplateSavesAndLoadsOnEachPlatform()
    {
        foreach (RuntimePlatform platform in new[] { RuntimePlatform.LinuxPlayer, RuntimePlatform.IPhonePlayer })
        {
            Application.platform = platform;
            string folder = Play.NewFolder();
            SaveAndLoadData saveData = new SaveAndLoadData();
            Assert.Null(saveData.Load());
            saveData.saveTemplate();
            // The template is saved twice, and the checks that follow still find a single
            // well-formed template.
            saveData.saveTemplate();
            Assert.True(File.Exists(Path.Combine(folder, platform == RuntimePlatform.IPhonePlayer ? "data.xml" : "data.dat")));
            Data data = saveData.Load();
            Assert.Equal(new[] { 15, 15, 15, 15, 20 }, data.Packages.ConvertAll(p => p.Levels.Count));
            Assert.Equal(new[] { true, false, false, false, false }, data.Packages.ConvertAll(p => p.open));
            Assert.All(data.Packages, p => Assert.Equal("open", p.Levels[0].state));
            Assert.All(data.Packages, p => Assert.All(p.Levels.GetRange(1, p.Levels.Count - 1), l => Assert.Equal("close", l.state)));
            Assert.Equal(3u, data.Packages[0].Levels[0].difficulty);
            Assert.Equal(5u, data.Packages[1].Levels[0].difficulty);
            Assert.Equal(10u, data.Packages[4].Levels[19].difficulty);

            data.Packages[0].Levels[2].score = 9000;
            data.Packages[0].Levels[2].state = "complete";
            // Save must write back the edited third level of the first pack so that a fresh Load
            // returns its score of 9000 and its complete state.
            saveData.Save(data);
            Level level = saveData.Load().Packages[0].Levels[2];
            Assert.Equal(9000u, level.score);
            Assert.Equal("complete", level.state);
        }
    }
}
