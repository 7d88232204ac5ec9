/*
 * Records the result of a won level on the first frame the shared game state reads WIN. It turns
 * the level score into a star count. If the score beats the stored one, it writes the completion
 * state, score and stars into GlobalVars.gameData, unlocks the next level or package, and saves.
 * Start reads the level's difficulty from the same data.
 */
using UnityEngine;

public class GameProgressUpdate : MonoBehaviour {

    SaveAndLoadData saveData;

    bool isProgressUpdated = false;

	// Use this for initialization
	void Start () 
    {
        if (GlobalVars.gameData != null)
            GlobalVars.difficulty = GlobalVars.gameData.Packages[GlobalVars.currentPackage].Levels[GlobalVars.currentLevel].difficulty;
        
            // This line is outside the if, which covers only the difficulty line, so the saver is
            // created even without game data.
            saveData = new SaveAndLoadData();

	}
	
	// Update is called once per frame
	void Update () 
    {
        // isProgressUpdated makes sure progress is saved only on the first frame that sees "WIN".
        if (GlobalVars.gameState == "WIN" && !isProgressUpdated)
        {
            isProgressUpdated = true;
            updateProgress();
        }
	}

    private void updateProgress()
    {
        
        // Three stars from star3Value up. With the defaults, 8500 gives 2 stars and 6999 gives 0.
        if (GlobalVars.levelScore >= GlobalVars.star3Value)
            GlobalVars.levelStars = 3;
        else if (GlobalVars.levelScore < GlobalVars.star3Value && GlobalVars.levelScore >= GlobalVars.star2Value)
            GlobalVars.levelStars = 2;
        else if (GlobalVars.levelScore < GlobalVars.star2Value && GlobalVars.levelScore >= GlobalVars.star1Value)
            GlobalVars.levelStars = 1;
        else
            GlobalVars.levelStars = 0;

        // Stars are still computed without game data; only the stored record needs it.
        if (GlobalVars.gameData == null)
            return;

        // The comparison is strictly greater, so a score equal to the stored one changes and saves
        // nothing.
        if (GlobalVars.gameData.Packages[GlobalVars.currentPackage].Levels[GlobalVars.currentLevel].score < GlobalVars.levelScore)
        {
            GlobalVars.gameData.Packages[GlobalVars.currentPackage].Levels[GlobalVars.currentLevel].state = "complete";
            GlobalVars.gameData.Packages[GlobalVars.currentPackage].Levels[GlobalVars.currentLevel].score = GlobalVars.levelScore;
            GlobalVars.gameData.Packages[GlobalVars.currentPackage].Levels[GlobalVars.currentLevel].stars = GlobalVars.levelStars;

            // This is true on the package's last level, for example index 9 of 10 levels. The next
            // package then opens if one exists; otherwise the next level opens only if it is still
            // closed.
            if (GlobalVars.gameData.Packages[GlobalVars.currentPackage].Levels.Count - 1 <= GlobalVars.currentLevel)
            {
                if (GlobalVars.gameData.Packages.Count > GlobalVars.currentPackage + 1)
                    GlobalVars.gameData.Packages[GlobalVars.currentPackage + 1].open = true;
            }
            else if (GlobalVars.gameData.Packages[GlobalVars.currentPackage].Levels[GlobalVars.currentLevel + 1].state == "close")
            GlobalVars.gameData.Packages[GlobalVars.currentPackage].Levels[GlobalVars.currentLevel + 1].state = "open";

            saveData.Save(GlobalVars.gameData);
        }
    }
}
