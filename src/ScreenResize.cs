/*
 * Sets the main camera's orthographic size once at start, chosen from the current screen
 * resolution.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenResize : MonoBehaviour
{

	string screenSize;
	int camSize;
	static Dictionary<string, int>   dict;

	void Start()
	{
		// Key is width x height, e.g. 800x480 gives 191; any unlisted resolution falls back to
		// 200.
		screenSize = Screen.width + "x" + Screen.height;
		switch (screenSize)
		{
					case "480x320":
					case "960x640":
					case "1024x768":
					case "1280x800":
								camSize = 200;
								break;
					case "800x480":
								camSize = 191;
								break;
					case "1024x600":
								camSize = 187;
								break;
					case "854x480":
								camSize = 180;
								break;
					default:
								camSize = 200;
								break;

		}
		Camera.main.orthographicSize = camSize;
	}
}
