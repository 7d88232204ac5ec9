/*
 * Plays the background music at start when music is on. On the object named ScoresCount, it starts
 * and stops the counting sound as GlobalVars.isAudioScoresCount changes.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour {

    private bool isAudio = false;


    void Start() {
        if (GlobalVars.musicOn == true && gameObject.name == "GameMusic")
            audio.Play();
    }

	// Update is called once per frame
	void Update () {
        if (GlobalVars.soundOn == true) {
            if (gameObject.name == "ScoresCount" && GlobalVars.isAudioScoresCount == true && isAudio == false) {
                    audio.Play();
                    // This flag is never cleared, so each instance starts the clip at most once.
                    isAudio = true;
            }
            else if (gameObject.name == "ScoresCount" && GlobalVars.isAudioScoresCount == false) {
                audio.Stop();
            }
        }
	}
}
