/*
 * Drives level scenes through Play and the host's text commands, then checks scene objects,
 * GlobalVars and the save file to cover the level clock, the win sequence, star thresholds, saving
 * and unlocking, the complete popup's buttons and audio. Play.Start gives each run a new save
 * folder unless keepFolder is passed, so save data carries over only where a test asks for it.
 * GlobalVars is shared static state, so tests set fields like levelScore after Start and before
 * the "win" command that reads them. WinToPopup is the shared way to reach the complete popup.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Colour expected on both clock digit meshes after 9.5 seconds of play; it is compared
    /// exactly, so it must match the game's value component for component.
    /// </summary>
    static readonly Color penaltyColour = new Color(0.99f, 0.89f, 0.00f, 1f);

    /// <summary>Wins the level and runs frames until the complete popup opens.</summary>
    static void WinToPopup()
    {
        Play.Do("win");
        // The 300-frame cap makes a win that never opens the popup fail at the Assert below
        // instead of looping forever.
        for (int i = 0; i < 300 && !Play.Shown("LevelComplete"); i++)
            Play.Frames(1);
        Assert.True(Play.Shown("LevelComplete"));
    }

    [Fact]
    public void ClockTakesPenaltiesOnlyInNormalRunningPlay()
    {
        Play.Start();
        // Level 1_1 is expected to run at difficulty 3, the value SaveDataTests finds in the
        // template for the first level.
        Assert.Equal(3u, GlobalVars.difficulty);
        Assert.Contains("clock 00:10 | score 9000", Play.Do("wait 9.5"));
        Assert.Equal(penaltyColour, Play.Get<MeshRenderer>("TimeSeconds").material.color);
        Assert.Equal(penaltyColour, Play.Get<MeshRenderer>("TimeMinutes").material.color);
        // Five seconds spent paused must not lower the score, so the score stays at 9000 after
        // resuming.
        Play.Do("tap LevelPauseButton", "wait 5", "tap LevelPauseResumeButton");
        Assert.Equal("9000", Play.Text("Scores"));
        // After a win the clock no longer takes points, even with five more seconds of waiting.
        Play.Do("win", "wait 5");
        Assert.Equal("9000", Play.Text("Scores"));
    }

    [Fact]
    public void WinLiftsTheBoxThenCountsTheScoreInThePopup()
    {
        Play.Start();
        Play.Do("wait 1", "win");
        Assert.True(Play.Get<exSpriteAnimation>("BoxFinishPink").IsPlaying("FinishBoxCloseAnim"));
        Transform claw = GameObject.Find("CraneKleshi").transform, box = GameObject.Find("BoxFinishPink").transform;
        exSpriteAnimation clawAnim = Play.Get<exSpriteAnimation>("CraneKleshi");
        float lowest = claw.position.y;
        bool closed = false;
        // Until the popup appears, the grey background must stay hidden; meanwhile the loop
        // records the claw's lowest height and whether it ever played its closing animation.
        while (!Play.Shown("LevelComplete"))
        {
            Assert.False(Play.Shown("GreyBackground"));
            Play.Frames(1);
            lowest = Math.Min(lowest, claw.position.y);
            closed |= clawAnim.current == "KleshiEndAnim";
        }
        // The claw has to come down into this band to reach the box before lifting it.
        Assert.InRange(lowest, 134f, 140f);
        Assert.True(closed);
        Assert.True(box.position.y >= 250 && Play.Shown("GreyBackground"));
        // A 34 to 40 unit gap between claw and box at the end shows the box rose with the claw
        // rather than staying behind.
        Assert.InRange(claw.position.y - box.position.y, 34f, 40f);
        Assert.Equal(3, Play.Get<exLayerXY>("BoxFinishPink").layer);
        Assert.Equal("1", Play.Get<exSpriteFont>("LevelCompleteNum").text);
        Assert.True(Play.Shown("LevelComplete/PackStars/Star3"));
        AudioSource win = Play.Get<AudioSource>("Level"), count = Play.Get<AudioSource>("ScoresCount");
        Assert.Equal("audioWin", win.clip.name);
        Assert.True(win.isPlaying);
        // The win sound is stopped by hand so the check after the count loop shows only that the
        // counting sound stops by itself.
        win.Stop();
        // The popup score counts up by 100 each frame, so 10000 takes 100 frames, and the count
        // sound must be playing at every step.
        for (int score = 100; score <= 10000; score += 100)
        {
            Assert.Equal(score.ToString(), Play.Get<exSpriteFont>("LevelCompleteScore").text);
            Assert.True(count.isPlaying);
            Play.Frames(1);
        }
        Assert.False(count.isPlaying || win.isPlaying);
        Assert.Equal("10000", Play.Get<exSpriteFont>("LevelCompleteScore").text);
        Assert.Equal(0, GameObject.Find("BoxFinishShadow").transform.localScale.x);
    }

    [Fact]
    public void DriverIdlesTwiceBetweenSpecialAnimations()
    {
        Play.Start();
        exSpriteAnimation driver = Play.Get<exSpriteAnimation>("CraneDriver");
        string[] specials = { "CraneDriverEyesMovingAnim", "CraneDriverEyesMovingAnim2", "CraneDriverEyesMovingAnim3", "CraneDriverIdleCloseEyesAnim", "CraneDriverWhistleAnim" };
        // Three rounds check that the idle, special, idle cycle repeats rather than happening only
        // once.
        for (int round = 0; round < 3; round++)
        {
            float idleStart = Time.time;
            while (driver.current == "CraneDriverIdleAnim")
                Play.Frames(1);
            // Two idle plays of 2 game seconds each.
            Assert.InRange(Time.time - idleStart, 4f, 4.5f);
            // Whatever follows the idle stretch must be one of the five special driver animations.
            Assert.Contains(driver.current, specials);
            while (driver.current != "CraneDriverIdleAnim")
                Play.Frames(1);
        }
    }

    [Fact]
    public void StarsFollowTheScore()
    {
        // Each pair is a score and the stars it must earn: 10000 or more gives 3 (10500 too), 8000
        // gives 2, 7000 gives 1, and 6999 gives 0.
        foreach ((uint score, uint stars) in new[] { (10500u, 3u), (10000u, 3u), (8000u, 2u), (7000u, 1u), (6999u, 0u) })
        {
            Play.Start();
            GlobalVars.levelScore = score;
            Play.Do("win");
            Assert.Equal(stars, GlobalVars.levelStars);
        }
    }

    [Fact]
    public void BetterScoreIsSavedAndOpensWhatComesNext()
    {
        Play.Start();
        GlobalVars.levelScore = 9000;
        Play.Do("win");
        // Reloading from disk makes the asserts check what was written, not what is still in
        // memory.
        Host.LoadSaveData();
        Level first = GlobalVars.gameData.Packages[0].Levels[0];
        Assert.Equal(("complete", 9000u, 2u), (first.state, first.score, first.stars));
        Assert.Equal("open", GlobalVars.gameData.Packages[0].Levels[1].state);

        string file = Path.Combine(Application.persistentDataPath, "data.dat");
        byte[] saved = File.ReadAllBytes(file);
        // Winning again with an equal (9000) or lower (8000) score must leave the save file byte
        // for byte unchanged.
        foreach (uint score in new[] { 9000u, 8000u })
        {
            Play.Start(keepFolder: true);
            GlobalVars.levelScore = score;
            Play.Do("win");
            Assert.Equal(saved, File.ReadAllBytes(file));
        }

        Play.Start("scene_level_1_3", keepFolder: true);
        // A level marked complete before the win must still read complete after the save is
        // reloaded.
        GlobalVars.gameData.Packages[0].Levels[3].state = "complete";
        Play.Do("win");
        Host.LoadSaveData();
        Assert.Equal("complete", GlobalVars.gameData.Packages[0].Levels[3].state);

        // The first pack holds 15 levels, so winning scene_level_1_15 must open the second pack.
        Play.Start("scene_level_1_15", keepFolder: true);
        Play.Do("win");
        Host.LoadSaveData();
        Assert.True(GlobalVars.gameData.Packages[1].open);

        // The fifth pack's last level (index 19 of 20) has no next level to open, yet its own win
        // must still be saved.
        Play.Start("scene_level_5_20", keepFolder: true);
        Play.Do("win");
        Host.LoadSaveData();
        Assert.Equal("complete", GlobalVars.gameData.Packages[4].Levels[19].state);
    }

    [Fact]
    public void WithoutSaveDataStarsAreWorkedOutAndNothingIsWritten()
    {
        // With gameData null and an empty folder, Host.Start is called directly because Play.Start
        // would load save data first.
        Play.NewFolder();
        GlobalVars.gameData = null;
        Assert.True(Host.Start("scene_level_1_1", TextWriter.Null));
        GlobalVars.levelScore = 8000;
        Play.Do("win");
        Assert.Equal(2u, GlobalVars.levelStars);
        // The star count is still worked out, but the save folder must stay empty.
        Assert.Empty(Directory.GetFiles(Application.persistentDataPath));
    }

    [Fact]
    public void CompletePopupButtonsLoadTheirScenes()
    {
        // Each row gives a scene, the button suffix in the complete popup and the scene that tap
        // must queue; 1_15 crosses into the second pack and 5_20 leads to the titles.
        foreach ((string scene, string button, string loads) in new[] {
            ("scene_level_1_1", "MainMenu", "scene_mainMenu"), ("scene_level_1_3", "Restart", "scene_level_1_3"),
            ("scene_level_1_3", "NextLevel", "scene_level_1_4"), ("scene_level_1_15", "NextLevel", "scene_level_2_1"),
            ("scene_level_5_20", "NextLevel", "scene_titles") })
        {
            Play.Start(scene);
            WinToPopup();
            // The button name is built as LevelComplete plus the suffix plus Button, for example
            // LevelCompleteNextLevelButton.
            Play.Do("tap LevelComplete" + button + "Button");
            Assert.Equal(loads, Engine.loading);
        }
        // Only the last row's load, scene_titles, is let finish, so the titles scene must be the
        // one loaded and showing.
        Play.Do("wait 1.5");
        Assert.Equal("scene_titles", Application.loadedLevelName);
        Assert.True(Play.Shown("Titles"));
    }

    [Fact]
    public void MusicAndSoundsFollowTheSettings()
    {
        Play.Start();
        Assert.True(Play.Get<AudioSource>("GameMusic").isPlaying);
        AudioSource crane = Play.Get<AudioSource>("CraneKleshi");
        Play.Do("win");
        Assert.True(crane.isPlaying);
        crane.Stop();
        Play.Frames(3);
        // After the crane sound is stopped, three more frames must not start it again.
        Assert.False(crane.isPlaying);

        Play.Start();
        GlobalVars.soundOn = GlobalVars.musicOn = false;
        // The scene is restarted with Host.Start after the flags are cleared, so no LoadSaveData
        // call comes between setting them and the scene reading them.
        Assert.True(Host.Start("scene_level_1_1", TextWriter.Null));
        WinToPopup();
        Play.Do("fail", "wait 1");
        // With both settings off, the host's status must report no sounds after a win and a fail.
        Assert.Contains("sounds: none", Host.Status());
    }
}
