/*
 * Checks the pause, fail and menu buttons, the Android back key and suspend by tapping named
 * objects through Play.Do and asserting on Time.timeScale, on which popups exist and on
 * Engine.loading, the name of the scene queued to load. PauseOpen counts the pause popup as open
 * only when its x scale is 1 and the grey background exists.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static bool PauseOpen() { return GameObject.Find("LevelPause").transform.localScale.x == 1 && Play.Shown("GreyBackground"); }

    [Fact]
    public void PauseStopsTimeAndResumeRunsIt()
    {
        Play.Start();
        Play.Do("wait 1", "tap LevelPauseButton");
        Assert.True(PauseOpen());
        // Pausing sets the time scale to 0, so the clock text must not move during a three-second
        // wait.
        Assert.Equal(0, Time.timeScale);
        string clock = Play.Text("TimeSeconds");
        Play.Do("wait 3");
        Assert.Equal(clock, Play.Text("TimeSeconds"));
        Play.Do("tap LevelPauseResumeButton");
        Assert.Equal(0, GameObject.Find("LevelPause").transform.localScale.x);
        Assert.False(Play.Shown("GreyBackground"));
        // Resume restores a time scale of 4, the speed the level runs at, not 1.
        Assert.Equal(4, Time.timeScale);
        Play.Do("tap LevelPauseButton");
        Assert.True(PauseOpen());
    }

    [Fact]
    public void PausePopupButtonsLoadMenusBehindTheLoader()
    {
        Play.Start();
        Play.Do("tap LevelPauseButton", "tap LevelPauseMainMenuButton");
        Assert.Equal("scene_mainMenu", Engine.loading);
        Assert.True(Play.Shown("Loader"));
        exSpriteAnimation loader = Play.Get<exSpriteAnimation>("LoaderAnim");
        int frame = 0;
        // Host.Frame is called one frame at a time so every loader frame can be checked never to
        // go backwards before loading ends on frame 86.
        while (Engine.loading != null)
        {
            Host.Frame(TextWriter.Null);
            Assert.True(loader.frame >= frame);
            frame = loader.frame;
        }
        Assert.Equal(86, frame);

        Play.Start();
        Play.Do("tap LevelPauseButton", "tap LevelPauseLevelButton");
        Assert.Equal("scene_packages", Engine.loading);
        // scene_packages is not in this build, so the host reports that once the load is
        // attempted.
        Assert.Contains("scene_packages is not part of this build", Play.Do("wait 2"));
    }

    [Fact]
    public void RestartBuildsTheLevelAnew()
    {
        Play.Start("scene_level_2_3");
        Play.Do("wait 5");
        Assert.Equal("05", Play.Text("TimeSeconds"));
        Play.Do("tap LevelRestartButton");
        Assert.Equal("scene_level_2_3", Engine.loading);
        // After a restart the clock starts again from zero, so 1.5 seconds later it reads 00:01,
        // not 00:06.
        Assert.Contains("scene_level_2_3 | NORMAL | clock 00:01", Play.Do("wait 1.5"));
    }

    [Fact]
    public void BackKeyPausesThenLeavesOnAndroidOnly()
    {
        Play.Start();
        // On Android the first back press opens the pause; a second press from the pause queues
        // the packages scene.
        Play.Do("back");
        Assert.True(PauseOpen());
        Play.Do("back");
        Assert.Equal("scene_packages", Engine.loading);

        // On a Linux player the back key does nothing: no pause opens and no scene is queued.
        Play.Start(platform: RuntimePlatform.LinuxPlayer);
        Play.Do("back", "back");
        Assert.False(PauseOpen());
        Assert.Null(Engine.loading);
    }

    [Fact]
    public void SuspendOpensThePauseOnce()
    {
        Play.Start();
        Play.Do("suspend");
        Assert.True(PauseOpen());
        // A second suspend leaves the pause open and does not leave the level the way a second
        // back press does.
        Play.Do("suspend");
        Assert.True(PauseOpen());
        Assert.Null(Engine.loading);
        Play.Do("back");
        Assert.Equal("scene_packages", Engine.loading);
    }

    [Fact]
    public void FailShowsItsPopupAndButtons()
    {
        Play.Start();
        Play.Do("fail");
        Assert.True(Play.Shown("GreyBackground") && Play.Shown("LevelFailed"));
        // The fail popup stops time just as the pause does.
        Assert.Equal(0, Time.timeScale);
        AudioSource level = Play.Get<AudioSource>("Level");
        Assert.True(level.isPlaying);
        Assert.Equal("audioFail", level.clip.name);
        level.Stop();
        Play.Do("wait 1", "tap LevelFailedMainMenuButton");
        // After the level sound is stopped by hand, waiting and tapping Main Menu must not start
        // it again.
        Assert.False(level.isPlaying);
        Assert.Equal("scene_mainMenu", Engine.loading);

        Play.Start();
        Play.Do("fail", "tap LevelFailedRestartButton");
        Assert.Equal("scene_level_1_1", Engine.loading);
        GameplayInterface ui = Play.Get<GameplayInterface>("Level");
        // Once tapped, the restart button shows the GameplayInterface's off texture.
        Assert.Same(ui.levelFailedRestartButtonOff, GameObject.Find("LevelFailedRestartButton").renderer.material.mainTexture);
    }

    [Fact]
    public void TitlesBackButtonLoadsTheMenu()
    {
        Play.Start("scene_titles");
        Assert.False(Play.Shown("Loader"));
        Play.Do("tap BackButton");
        // Leaving the titles sets the time scale back to 4 before the menu loads behind the
        // loader.
        Assert.Equal(4, Time.timeScale);
        Assert.True(Play.Shown("Loader"));
        Assert.Equal("scene_mainMenu", Engine.loading);
    }

    [Fact]
    public void FirstSceneLoadsTheMenuAtOnce()
    {
        Play.Start("scene_mainMenuLoader");
        Assert.Equal("scene_mainMenu", Engine.loading);
    }

    [Fact]
    public void UnknownTapOrCommandPrintsTheCommandsAndChangesNothing()
    {
        Play.Start();
        float time = Time.time;
        // An unknown tap target and an unknown command each print only the command list and do not
        // advance game time.
        Assert.Equal(Host.Commands, Play.Do("tap Nothing").Trim());
        Assert.Equal(Host.Commands, Play.Do("jump").Trim());
        Assert.Equal(time, Time.time);
    }
}
