/*
 * Stretches the attached exSprite to fill the screen, swapping its sides when needed so it stays
 * landscape.
 */
using UnityEngine;

public class BackgroundScale : MonoBehaviour {

    private exSprite background = null;

	// Use this for initialization
	void Start () {

        background = this.transform.GetComponent("exSprite") as exSprite;

        background.width = Screen.width;
        background.height = Screen.height;

        // On a portrait screen of 480x800 the sprite becomes 800x480, so width takes the larger
        // side.
        if (background.height > background.width)
        {
            background.width = Screen.height;
            background.height = Screen.width;
        }
	}
}
