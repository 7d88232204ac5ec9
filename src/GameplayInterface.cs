/*
 * Drives the in-level interface: it polls the buttons, shows the failed, complete and pause
 * windows, and starts async loads of other scenes. GlobalVars.gameState picks the branch: DEATH
 * shows the failed window, WIN waits for the finish box animation and then counts up the score,
 * and NORMAL allows pause and restart. Shared flags keep the order of events: popupLock lets one
 * window open at a time, lockTouch stops button handling once a load has started, and pausePress
 * remembers a pause requested by the back key or a suspend. Every button acts on release, not on
 * press.
 */
using UnityEngine;

public class GameplayInterface : MonoBehaviour {

    public Texture2D levelFailedMainMenuButtonOn;
    public Texture2D levelFailedMainMenuButtonOff;

    public Texture2D levelFailedRestartButtonOn;
    public Texture2D levelFailedRestartButtonOff;
    
    public Texture2D levelCompleteMainMenuButtonOn;
    public Texture2D levelCompleteMainMenuButtonOff;

    public Texture2D levelCompleteRestartButtonOn;
    public Texture2D levelCompleteRestartButtonOff;

    public Texture2D levelCompleteNextLevelButtonOn;
    public Texture2D levelCompleteNextLevelButtonOff;

    public Texture2D levelPauseMainMenuButtonOn;
    public Texture2D levelPauseMainMenuButtonOff;

    public Texture2D levelPauseResumeButtonOn;
    public Texture2D levelPauseResumeButtonOff;

    public Texture2D levelPauseLevelButtonOn;
    public Texture2D levelPauseLevelButtonOff;

    public Texture2D levelPauseButtonOn;
    public Texture2D levelPauseButtonOff;
    private GameObject levelPauseButton;

    public Texture2D levelRestartButtonOn;
    public Texture2D levelRestartButtonOff;
    private GameObject levelRestartButton;

    private GameObject levelFailed;
    private GameObject levelFailedMainMenuButton;
    private GameObject levelFailedRestartButton;

    private GameObject levelComplete;
    private GameObject levelCompleteMainMenuButton;
    private GameObject levelCompleteRestartButton;
    private GameObject levelCompleteNextLevelButton;
    private GameObject greyBackground;

    private GameObject levelPause;
    private GameObject levelPauseMainMenuButton;
    private GameObject levelPauseResumeButton;
    private GameObject levelPauseLevelButton;

    /// <summary>
    /// Set when the pause button is pressed and cleared by Resume; while it is set, the restart
    /// button ignores touches.
    /// </summary>
    private bool pauseButtonIsPressed = false;

    private exSpriteAnimation finishCloseAnim;

    /// <summary>
    /// Makes the finish box close animation start only on the first WIN frame.
    /// </summary>
    private bool isFinish = false;

    private TouchCheck touchButton = new TouchCheck();

    /// <summary>
    /// Non-null once a scene load has started; Update then drives the loader from it and holds the
    /// time scale at 0.
    /// </summary>
    AsyncOperation ao;

    private GameObject preloader;
    private exSpriteAnimation loaderAnim;

    /// <summary>
    /// True while a failed, complete or pause window is open. PauseWindow and the one-time popup
    /// setup check it, so the first window keeps the screen until Resume clears the flag.
    /// </summary>
    private bool popupLock = false;

    /// <summary>
    /// Set together with every scene load, so no button can start a second load.
    /// </summary>
    private bool lockTouch = false;

    /// <summary>
    /// The score shown in the complete window, raised toward GlobalVars.levelScore a step at a
    /// time.
    /// </summary>
    private uint levelScoreAnimValue = 0;

    /// <summary>
    /// Play speed for this scene, restored when leaving a popup; popups set the scale to 0.
    /// </summary>
    private int timeScale = 4;

    /// <summary>
    /// True once the pause window was requested by the back key or a suspend; a second back key
    /// press then leaves for the package scene.
    /// </summary>
    private bool pausePress = false;

    // Use this for initialization
    void Start () {

        preloader = GameObject.Find("Loader");
        loaderAnim = GameObject.Find("LoaderAnim").GetComponent<exSpriteAnimation>();
        preloader.SetActiveRecursively(false);

        // Statics keep their values across scene loads, so the flag left by a previous level is
        // reset here before the WIN branch waits on it.
        GlobalVars.isFinishBoxTranslateFinish = false;

        finishCloseAnim = GameObject.Find("BoxFinishPink").GetComponent<exSpriteAnimation>();

        levelFailed = GameObject.Find("LevelFailed");
        levelFailedMainMenuButton = GameObject.Find("LevelFailedMainMenuButton");
        levelFailedRestartButton = GameObject.Find("LevelFailedRestartButton");

        levelComplete = GameObject.Find("LevelComplete");
        levelCompleteMainMenuButton = GameObject.Find("LevelCompleteMainMenuButton");
        levelCompleteRestartButton = GameObject.Find("LevelCompleteRestartButton");
        levelCompleteNextLevelButton = GameObject.Find("LevelCompleteNextLevelButton");
        greyBackground = GameObject.Find("GreyBackground");

        levelPauseButton = GameObject.Find("LevelPauseButton");
        levelPause = GameObject.Find("LevelPause");
        levelPauseMainMenuButton = GameObject.Find("LevelPauseMainMenuButton");
        levelPauseResumeButton = GameObject.Find("LevelPauseResumeButton");
        levelPauseLevelButton = GameObject.Find("LevelPauseLevelButton");

        levelRestartButton = GameObject.Find("LevelRestartButton");

        levelFailed.SetActiveRecursively(false);
        // The pause window is shrunk to zero rather than deactivated; PauseWindow scales it to
        // full size and Resume shrinks it again.
        levelPause.transform.localScale = new Vector3(0, 0, 1);
        levelComplete.SetActiveRecursively(false);

        greyBackground.SetActiveRecursively(false);
        Time.timeScale = timeScale;
    }
	
	// Update is called once per frame
	void Update () {
        // After a load starts, this also skips the popup setup inside buttonFunctionality.
        if(lockTouch == false)
            buttonFunctionality();

        if (ao != null)
        {
            // Progress 1 gives round(85) + 1 = frame 86.
            loaderAnim.SetFrame("LoadAnim", (((int)Mathf.Round(ao.progress * 85)) + 1));
            // buttonFunctionality runs earlier in this Update, so a load started there reaches
            // this line in the same frame, and the time scale set by the button is replaced by 0
            // while loading.
            Time.timeScale = 0;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // PauseWindow does nothing while another popup holds popupLock, yet pausePress is
                // still set. After a DEATH or WIN window, the next back press therefore goes
                // straight to the package scene.
                if (pausePress == false)
                {
                    PauseWindow();
                    pausePress = true;
                }
                else
                {
                    ao = Application.LoadLevelAsync("scene_packages");
                    preloader.SetActiveRecursively(true);
                    lockTouch = true;
                }
            }
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Opens the pause window when the application is suspended, unless the back key or an
        // earlier suspend already requested it.
        if(pause == true && pausePress == false)
        {
            PauseWindow();
            pausePress = true;
        }            
    }

    private void buttonFunctionality()
    {
        //Death
        if (GlobalVars.gameState == "DEATH")
        {
            // The setup runs once per popup because popupLock stays set; later DEATH frames only
            // poll the two buttons below.
            if (popupLock == false)
            {
                popupLock = true;

                // With time stopped, the window animation needs ignoretimescale to play its
                // 3-second elastic scale from zero.
                Time.timeScale = 0;
                greyBackground.SetActiveRecursively(true);
                levelFailed.SetActiveRecursively(true);
                iTween.ScaleFrom(levelFailed, iTween.Hash("scale", new Vector3(0, 0, 1), "time", 3, "ignoretimescale",true,  "easetype", "elastic"));

                // isAudioFail keeps the fail sound to one play per scene.
                if (GlobalVars.soundOn == true && isAudioFail == false)
                {
                    this.audio.clip = audioFail;
                    this.audio.Play();
                    isAudioFail = true;
                }
            }


            // While the button is touched, it shows the pressed texture. On the first frame after
            // release, while that texture is still shown, the button acts once and switches back
            // to Off.
            if (touchButton.touch("LevelFailedMainMenuButton", "name"))
            {
                levelFailedMainMenuButton.renderer.material.mainTexture = levelFailedMainMenuButtonOn;
            }
            else if (levelFailedMainMenuButton.renderer.material.mainTexture == levelFailedMainMenuButtonOn)
            {
                Time.timeScale = timeScale;
                levelFailedMainMenuButton.renderer.material.mainTexture = levelFailedMainMenuButtonOff;
                ao = Application.LoadLevelAsync("scene_mainMenu");
                preloader.SetActiveRecursively(true);
                lockTouch = true;
            }

            if (touchButton.touch("LevelFailedRestartButton", "name"))
            {
                levelFailedRestartButton.renderer.material.mainTexture = levelFailedRestartButtonOn;
            }
            else if (levelFailedRestartButton.renderer.material.mainTexture == levelFailedRestartButtonOn)
            {
                Time.timeScale = timeScale;
                levelFailedRestartButton.renderer.material.mainTexture = levelFailedRestartButtonOff;
                // Scene names use 1-based indices, so package 0, level 2 gives scene_level_1_3.
                ao = Application.LoadLevelAsync("scene_level_" + (GlobalVars.currentPackage + 1) + "_" + (GlobalVars.currentLevel + 1));
                preloader.SetActiveRecursively(true);
                lockTouch = true;
            }
        
        }

        //Win
        if (GlobalVars.gameState == "WIN")
        {
            // On the first WIN frame only, this starts the finish box closing animation, moves its
            // sprite offset and raises the shared isFinishBoxAnimEnd flag.
            if (isFinish == false)
            {
                finishCloseAnim.Play("FinishBoxCloseAnim");
                GameObject.Find("BoxFinishPink").GetComponent<exSprite>().offset = new Vector2(0f, 4.5f); 
                isFinish = true;
                GlobalVars.isFinishBoxAnimEnd = true;
            }

            // The complete window waits until that animation has stopped and
            // isFinishBoxTranslateFinish is true; within this class that flag is only set to
            // false, in Start.
            if (finishCloseAnim.IsPlaying("FinishBoxCloseAnim") == false && isFinish == true && GlobalVars.isFinishBoxTranslateFinish == true)
            {
                if (popupLock == false)
                {
                    popupLock = true;
                    // The count restarts from zero each time the window opens.
                    levelScoreAnimValue = 0;
                    greyBackground.SetActiveRecursively(true);
                    levelComplete.SetActiveRecursively(true);

                    exSpriteFont levelCompleteNum = GameObject.Find("LevelCompleteNum").GetComponent("exSpriteFont") as exSpriteFont;
                    levelCompleteNum.text = (GlobalVars.currentLevel + 1).ToString();

                    //Stars scale animation
                    for (uint i = 0; i < 3; i++)
                    {
                        GameObject star = GameObject.Find("LevelComplete/PackStars/Star" + (i + 1));
                     
                        float timeDelay = 4 + (i * 2);
                        // Stars above GlobalVars.levelStars are hidden. With 2 stars, Star1 and
                        // Star2 pop in at delays 4 and 6, and Star3 is hidden.
                        if (i + 1 > GlobalVars.levelStars)
                        {
                            star.SetActiveRecursively(false);
                        }
                        else
                        {
                            iTween.ScaleFrom(star,
                                iTween.Hash("scale", new Vector3(0, 0, 1), "easetype", "elastic", "time", 3, "delay", timeDelay));
                        }
                    }

                    //Window scale animation
                    iTween.ScaleFrom(levelComplete, iTween.Hash("scale", new Vector3(0, 0, 1), "time", 3, "ignoretimescale", true, "easetype", "elastic"));


                    // isAudioWin keeps the win sound to one play per scene.
                    if (GlobalVars.soundOn == true && isAudioWin == false)
                    {
                        this.audio.clip = audioWin;
                        this.audio.Play();
                        isAudioWin = true;
                    }

                }

                // The score counts up by 100 per frame, capped at the final score. A score of 8550
                // takes 86 frames (100, 200 ... 8500, 8550), and the next frame takes the else
                // branch. isAudioScoresCount stays true while counting, and GameMusic plays or
                // stops the counting sound from it.
                if (levelScoreAnimValue < GlobalVars.levelScore)
                {
                    levelScoreAnimValue = System.Math.Min(levelScoreAnimValue + 100, GlobalVars.levelScore);
                    GlobalVars.isAudioScoresCount = true;
                }
                else
                {
                    levelScoreAnimValue = GlobalVars.levelScore;
                    GlobalVars.isAudioScoresCount = false;
                }

                exSpriteFont levelCompleteScore = GameObject.Find("LevelCompleteScore").GetComponent("exSpriteFont") as exSpriteFont;
                levelCompleteScore.text = levelScoreAnimValue.ToString();

                //Buttons
                if (touchButton.touch("LevelCompleteMainMenuButton", "name"))
                {
                    levelCompleteMainMenuButton.renderer.material.mainTexture = levelCompleteMainMenuButtonOn;
                }
                else if (levelCompleteMainMenuButton.renderer.material.mainTexture == levelCompleteMainMenuButtonOn)
                {
                    // Cleared so the counting sound stops even if the player leaves before the
                    // count ends.
                    GlobalVars.isAudioScoresCount = false;
                    Time.timeScale = timeScale;
                    levelCompleteMainMenuButton.renderer.material.mainTexture = levelCompleteMainMenuButtonOff;
                    ao = Application.LoadLevelAsync("scene_mainMenu");
                    preloader.SetActiveRecursively(true);
                    lockTouch = true;
                }

                if (touchButton.touch("LevelCompleteRestartButton", "name"))
                {
                    levelCompleteRestartButton.renderer.material.mainTexture = levelCompleteRestartButtonOn;
                }
                else if (levelCompleteRestartButton.renderer.material.mainTexture == levelCompleteRestartButtonOn)
                {
                    GlobalVars.isAudioScoresCount = false;
                    Time.timeScale = timeScale;
                    levelCompleteRestartButton.renderer.material.mainTexture = levelCompleteRestartButtonOff;
                    ao = Application.LoadLevelAsync("scene_level_" + (GlobalVars.currentPackage + 1) + "_" + (GlobalVars.currentLevel + 1));
                    preloader.SetActiveRecursively(true);
                    lockTouch = true;
                }

                if (touchButton.touch("LevelCompleteNextLevelButton", "name"))
                {
                    levelCompleteNextLevelButton.renderer.material.mainTexture = levelCompleteNextLevelButtonOn;
                }
                else if (levelCompleteNextLevelButton.renderer.material.mainTexture == levelCompleteNextLevelButtonOn)
                {
                    GlobalVars.isAudioScoresCount = false;
                    Time.timeScale = timeScale;
                    levelCompleteNextLevelButton.renderer.material.mainTexture = levelCompleteNextLevelButtonOff;

                    // On the package's last level, play moves to the first level of the next
                    // package, or to the titles scene when none is left. With 3 packages,
                    // finishing package index 2 makes currentPackage 3, and 3 < 4 loads
                    // scene_titles.
                    if (GlobalVars.gameData.Packages[GlobalVars.currentPackage].Levels.Count - 1 <= GlobalVars.currentLevel)
                    {                       
                            GlobalVars.currentPackage++;
                            GlobalVars.currentLevel = 0;

                        if (GlobalVars.gameData.Packages.Count < GlobalVars.currentPackage + 1)
                            ao = Application.LoadLevelAsync("scene_titles");
                        else
                            ao = Application.LoadLevelAsync("scene_level_" + (GlobalVars.currentPackage + 1) + "_" + 1);
                        
                        preloader.SetActiveRecursively(true);
                        lockTouch = true;
                    }
                    else
                    { 
                        // Otherwise play moves to the next level in the same package, for example
                        // package 0, level 4 becomes level 5 and loads scene_level_1_6.
                        GlobalVars.currentLevel++;
                        ao = Application.LoadLevelAsync("scene_level_" + (GlobalVars.currentPackage + 1) + "_" + (GlobalVars.currentLevel + 1));
                        preloader.SetActiveRecursively(true);
                        lockTouch = true;
                    }
                }
            }
        }

        // Pause and restart are accepted only in the NORMAL state.
        if (touchButton.touch("LevelPauseButton", "name") && GlobalVars.gameState == "NORMAL")
        {
            levelPauseButton.renderer.material.mainTexture = levelPauseButtonOn;
            pauseButtonIsPressed = true;
        }
        else if (levelPauseButton.renderer.material.mainTexture == levelPauseButtonOn)
        {
            // The pause button keeps its On texture until Resume resets it, so this runs every
            // frame while paused; popupLock makes the repeated calls do nothing.
            PauseWindow();
        }

        // Restart is refused after the pause button was pressed and before Resume.
        if (touchButton.touch("LevelRestartButton", "name") && GlobalVars.gameState == "NORMAL" && pauseButtonIsPressed == false)
        {
            levelRestartButton.renderer.material.mainTexture = levelRestartButtonOn;
        }
        else if (levelRestartButton.renderer.material.mainTexture == levelRestartButtonOn)
        {
            ao = Application.LoadLevelAsync("scene_level_" + (GlobalVars.currentPackage + 1) + "_" + (GlobalVars.currentLevel + 1));
            preloader.SetActiveRecursively(true);
            lockTouch = true;
        }

        // The pause window buttons are polled in every state; while closed, the window is shrunk
        // to zero.
        if (touchButton.touch("LevelPauseMainMenuButton", "name"))
        {
            levelPauseMainMenuButton.renderer.material.mainTexture = levelPauseMainMenuButtonOn;
        }
        else if (levelPauseMainMenuButton.renderer.material.mainTexture == levelPauseMainMenuButtonOn)
        {
            Time.timeScale = timeScale;
            ao = Application.LoadLevelAsync("scene_mainMenu");
            preloader.SetActiveRecursively(true);
            lockTouch = true;
            levelPauseMainMenuButton.renderer.material.mainTexture = levelPauseMainMenuButtonOff;
        }

        if (touchButton.touch("LevelPauseResumeButton", "name"))
        {
            levelPauseResumeButton.renderer.material.mainTexture = levelPauseResumeButtonOn;
        }
        else if (levelPauseResumeButton.renderer.material.mainTexture == levelPauseResumeButtonOn)
        {
            // Resume undoes PauseWindow. It hides the grey background, restores the play speed,
            // releases the pause and popup locks, and shrinks the window back to zero over 0.3
            // seconds.
            greyBackground.SetActiveRecursively(false);
            Time.timeScale = timeScale;
            levelPauseButton.renderer.material.mainTexture = levelPauseButtonOff;
            levelPauseResumeButton.renderer.material.mainTexture = levelPauseResumeButtonOff;
            pauseButtonIsPressed = false;
            popupLock = false;
            pausePress = false;
            iTween.ScaleTo(levelPause, iTween.Hash("scale", new Vector3(0, 0, 1), "time", 0.3, "ignoretimescale", true, "easetype", "linear"));
        }

        if (touchButton.touch("LevelPauseLevelButton", "name"))
        {
            levelPauseLevelButton.renderer.material.mainTexture = levelPauseLevelButtonOn;
        }
        else if (levelPauseLevelButton.renderer.material.mainTexture == levelPauseLevelButtonOn)
        {
            Time.timeScale = timeScale;
            ao = Application.LoadLevelAsync("scene_packages");
            preloader.SetActiveRecursively(true);
            lockTouch = true;
            levelPauseLevelButton.renderer.material.mainTexture = levelPauseLevelButtonOff;
        }

    }

    private void PauseWindow()
    {
        // Opens only when no other popup holds the lock, so repeated calls, and calls while the
        // failed or complete window is open, do nothing.
        if (popupLock == false)
        {
            popupLock = true;
            greyBackground.SetActiveRecursively(true);
            levelPause.SetActiveRecursively(true);
            // Time stops here; the 2-second elastic open animation ignores the time scale so it
            // still plays.
            Time.timeScale = 0;
            iTween.ScaleTo(levelPause, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 2, "ignoretimescale", true, "easetype", "elastic"));
        }
    }

    /// <summary>
    /// Plays a clip with the given pitch on a temporary object and returns its source. The object
    /// is destroyed after the clip length times the current time scale: a 2-second clip at scale 4
    /// gives a delay of 8, and at scale 0 a delay of 0.
    /// </summary>
    public AudioSource PlayAudioAtPoint(AudioClip clip, float pitch)
    {

        GameObject shot = new GameObject("Audio Shot");
        AudioSource audioSource = shot.AddComponent<AudioSource>();
        audioSource.clip = clip;
        audioSource.pitch = pitch;
        audioSource.Play();

        Destroy(shot, clip.length * Time.timeScale);

        return audioSource;
    }

    public AudioClip audioWin;
    public AudioClip audioFail;
    /// <summary>
    /// These flags are only ever set and never cleared, so each sound plays at most once per
    /// instance.
    /// </summary>
    private bool isAudioWin = false;
    private bool isAudioFail = false;

}
