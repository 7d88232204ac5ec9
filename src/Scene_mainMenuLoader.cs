/*
 * Starts loading scene_mainMenu asynchronously as soon as this object starts.
 */
using UnityEngine;

public class Scene_mainMenuLoader : MonoBehaviour
{
	void Start()
	{
		Application.LoadLevelAsync("scene_mainMenu");
	}
}
