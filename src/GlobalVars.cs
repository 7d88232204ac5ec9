/*
 * Holds static settings and level progress that the scene scripts read and write; static values
 * keep their state across scene loads. gameState is compared with NORMAL, WIN and DEATH.
 */
using UnityEngine;

public class GlobalVars : MonoBehaviour
{
    public static bool soundOn;
    public static bool musicOn;
    public static Data gameData;
    public static uint levelScore = 10000;
    public static uint levelStars;
    public static int levelTime;
    public static uint difficulty = 1;
    public static uint penaltyScore = 500;
    public static uint timeToStart = 3;
    public static int currentPackage = 0;
    public static int currentLevel = 0;
    public static string gameState = "NORMAL";
    public static bool isFinishBoxAnimEnd;
    public static bool isFinishBoxTranslateFinish;

    /// <summary>
    /// Lowest score for each star count; the default levelScore of 10000 earns 3 stars.
    /// </summary>
    public static uint star3Value = 10000;
    public static uint star2Value = 8000;
    public static uint star1Value = 7000;

    public static bool isAudioScoresCount;
}
