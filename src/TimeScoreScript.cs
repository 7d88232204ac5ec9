/*
 * Runs a level timer that shows elapsed minutes and seconds and lowers the score over time. Start
 * resets shared GlobalVars state and finds the text meshes by object name; Update then recomputes
 * whole seconds each frame and applies a periodic penalty.
 */
using UnityEngine;

public class TimeScoreScript : MonoBehaviour {

	float startTime;
	TextMesh timeMinutes;
	TextMesh timeSeconds;
	TextMesh scores;
	GameObject scoreObject;
	int oldSeconds = 0;
	Color color = new Color(0.99f, 0.89f, 0.00f, 1f);

	/// <summary>
	/// Requires scene objects named TimeMinutes, TimeSeconds and Scores holding TextMesh
	/// components.
	/// </summary>
	void Start () {
		GlobalVars.gameState = "NORMAL";
		GlobalVars.levelScore = 10000;
		GlobalVars.isAudioScoresCount = false;
		startTime = Time.time;
		timeMinutes = (TextMesh)GameObject.Find("TimeMinutes").GetComponent(typeof (TextMesh));
		timeSeconds =  (TextMesh)GameObject.Find("TimeSeconds").GetComponent(typeof (TextMesh));
		scores =  (TextMesh)GameObject.Find("Scores").GetComponent(typeof (TextMesh));
		scoreObject = GameObject.Find("Scores");
		scores.text = GlobalVars.levelScore.ToString();
	}

	void Update () {

		if(Time.timeScale > 0 && GlobalVars.gameState == "NORMAL")
		{
			// Rounding up means 0.2 s of play already counts as 1 second.
			int seconds =  Mathf.CeilToInt( (Time.time - startTime) / Time.timeScale);
			GlobalVars.levelTime = seconds;
			int _seconds = (seconds % 60);
			// For example 125 seconds gives 2 minutes and 5 seconds, shown as 02:05.
			int _minutes = seconds / 60;

			// -- число в формат m:s
			string s  = string.Format("{0:00}", _seconds);
			string m  = string.Format("{0:00}", _minutes);

			timeSeconds.text = s;
			timeMinutes.text = m;


			// oldSeconds keeps the penalty from repeating across frames within one second; with
			// difficulty 5 it fires at 5, 10, 15 once past timeToStart.
			if( (seconds) % GlobalVars.difficulty == 0 && seconds > GlobalVars.timeToStart && oldSeconds != seconds && GlobalVars.levelScore > 0)
			{
				
				timeSeconds.GetComponent<MeshRenderer>().material.SetColor ("_Color", color);
				timeMinutes.GetComponent<MeshRenderer>().material.SetColor ("_Color", color);
				iTween.ShakeRotation(scoreObject, iTween.Hash("z", 10, "time", 0.8, "ignoretimescale", true, "easetype", "elastic"));
				GlobalVars.levelScore -= GlobalVars.penaltyScore; // minus scores
				scores.text = GlobalVars.levelScore.ToString();
			}

			oldSeconds = seconds;
		}
	}
}
