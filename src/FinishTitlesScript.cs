/*
 * Runs the closing titles screen. It resets the time scale and hides the loader, then waits for
 * the back button to be released. On release it starts loading the main menu asynchronously, and a
 * loader animation follows the load progress each frame.
 */
using UnityEngine;

public class FinishTitlesScript : MonoBehaviour {

    private TouchCheck _touchButton = new TouchCheck();

    public Texture2D buttonBackOn;
    public Texture2D buttonBackOff;

    private GameObject _buttonBack;
    private GameObject _buttonGetFullVersion;
    private GameObject _preloader;
    private exSpriteAnimation _loaderAnim;

    AsyncOperation _ao;

	// Use this for initialization
	void Start () {
        Time.timeScale = 1;

        _buttonBack = GameObject.Find("BackButton");
        _preloader = GameObject.Find("Loader");
        _loaderAnim = GameObject.Find("LoaderAnim").GetComponent<exSpriteAnimation>();
        _preloader.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
        if (_ao != null) {
            // Maps progress onto loader frames 1 to 86, for example progress 0.4 gives round(34) +
            // 1 = frame 35.
            _loaderAnim.SetFrame("LoadAnim", (((int)Mathf.Round(_ao.progress * 85)) + 1));
        }
        ButtonFunctionality();
    }


    private void ButtonFunctionality() {

        if (_touchButton.touch("BackButton", "name")) {
            _buttonBack.renderer.material.mainTexture = buttonBackOn;
        }
        else if (_buttonBack.renderer.material.mainTexture == buttonBackOn) {

            // This is reached on the first untouched frame after the button was pressed, so the
            // load starts on release, and only once because the texture goes back to Off.
            Time.timeScale = 4;
            _ao = Application.LoadLevelAsync("scene_mainMenu");
            _preloader.SetActiveRecursively(true);
            _buttonBack.renderer.material.mainTexture = buttonBackOff;
        }
    }
}
