/*
 * Drives the crane driver's sprite animations and the claw that lifts the pink finish box, polling
 * shared GlobalVars flags every frame. Start finds the scene objects by name and places the claw
 * above the box. Until GlobalVars.isFinishBoxAnimEnd is true the driver loops idle animations with
 * random variations. After that the claw descends, closes, then rises carrying the box, and sets
 * GlobalVars.isFinishBoxTranslateFinish once the box reaches y 250.
 */
using UnityEngine;

public class CraneDriverScript : MonoBehaviour {

	private exSpriteAnimation craneDriverAnim;
    private exSpriteAnimation craneKleshiAnim;
	
	private GameObject craneKleshi;
    private GameObject boxFinishShadow;
    private GameObject finishBox;

    /// <summary>
    /// The Translate calls double this value, so the claw and box move 40 units per second.
    /// </summary>
    private int craneKleshiSpeed = 20;

    private bool idleAnim;
    private bool idleAnim2;
    private bool kleshiStartAnim;
    private bool kleshiEndAnim;

    /// <summary>
    /// Claw movement state: "Down", "Stop" or "Up"; any other value leaves the claw in place.
    /// </summary>
    private string kleshiTranslateType;
    private int idleAnimCount;

    public bool craneKleshiAnimIsFinished;
    private exLayerXY finishBoxLayer;

    private bool isAudioCrane = false;
    private bool isFlag = false;

    private AudioSource audioCrane;

	// Use this for initialization
	void Start () {
        finishBoxLayer = GameObject.Find("BoxFinishPink").GetComponent<exLayerXY>();
        GlobalVars.isFinishBoxAnimEnd = false;
        kleshiTranslateType = "Down";
        craneKleshi = GameObject.Find("CraneKleshi");
        boxFinishShadow = GameObject.Find("BoxFinishShadow");
        finishBox = GameObject.Find("BoxFinishPink");
        // Only x is copied from the box, so the claw keeps its own height and depth.
        craneKleshi.transform.position = new Vector3(finishBox.transform.position.x, craneKleshi.transform.position.y, craneKleshi.transform.position.z);
        craneDriverAnim = GameObject.Find("CraneDriver").GetComponent<exSpriteAnimation>();
        craneKleshiAnim = GameObject.Find("CraneKleshi").GetComponent<exSpriteAnimation>();
        audioCrane = craneKleshi.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
        CraneDriverAnimation();
	}

    void CraneDriverAnimation()
    {
        if (GlobalVars.isFinishBoxAnimEnd)
        {
            // Either branch restarts the hand animation whenever it is not playing, so it loops
            // for the whole lift; idleAnim2 only toggles.
            if (!idleAnim2 && !craneDriverAnim.IsPlaying("CraneDriverHandMovingAnim"))
            {
                craneDriverAnim.Play("CraneDriverHandMovingAnim");
                idleAnim2 = true;   
            }
            else if (idleAnim2 && !craneDriverAnim.IsPlaying("CraneDriverHandMovingAnim"))
            {
                craneDriverAnim.Play("CraneDriverHandMovingAnim");
                idleAnim2 = false;
            }
            if (!kleshiStartAnim)
            {
                // The opening animation plays once, when the claw has come down to y 50 or lower.
                if ((int)craneKleshi.transform.position.y <= 50)
                {
                    craneKleshiAnim.Play("KleshiStartAnim");
                    kleshiStartAnim = true;
                }
            }
            // While rising, the claw and box move together, so this stays true and resets the
            // state to Stop every frame. The branch below sets it back to Up in the same frame,
            // which keeps the lift going.
            if ((int)craneKleshi.transform.position.y <= (int)finishBox.transform.position.y + 40)
            {
                kleshiTranslateType = "Stop";
            }
            // KleshiEndAnim plays once on the first stop. The claw holds still until it finishes,
            // then starts rising.
            if (!kleshiEndAnim && kleshiTranslateType == "Stop")
            {
                craneKleshiAnim.Play("KleshiEndAnim");
                kleshiEndAnim = true;
            }
            else if (kleshiEndAnim && !craneKleshiAnim.IsPlaying("KleshiEndAnim") && kleshiTranslateType == "Stop")
            {
                kleshiTranslateType = "Up";
            }
            if (kleshiTranslateType == "Down")
            {
                craneKleshi.transform.Translate(0, -craneKleshiSpeed * Time.deltaTime * 2, 0);
                if (GlobalVars.soundOn && !isAudioCrane)
                {
                    audioCrane.Play();
                    isAudioCrane = true;
                }
            }
            else if (kleshiTranslateType == "Up")
            {
                finishBoxLayer.SetLayer(3, 0);
                craneKleshi.transform.Translate(0, craneKleshiSpeed * Time.deltaTime * 2, 0);
                finishBox.transform.Translate(0, craneKleshiSpeed * Time.deltaTime * 2, 0);
                // Shrinks by 0.01 per frame, not per second, so from a scale of 1 the shadow
                // vanishes after 100 frames. The check below clamps any overshoot to zero.
                boxFinishShadow.transform.localScale -= new Vector3(0.01f, 0.01f, 0);
                if (boxFinishShadow.transform.localScale.x <= 0)
                {
                    boxFinishShadow.transform.localScale = new Vector3(0, 0, 0);
                }
            }
            if ((int)finishBox.transform.position.y >= 250)
            {
                GlobalVars.isFinishBoxTranslateFinish = true;
            }
            idleAnim = false;
        }
        else
        {
            // Rounding a float in 0 to 6 gives 0 to 6, so 0 and 6 are half as likely as 1 to 5.
            // Both 1 and 3 pick the eyes-closed animation, and both 5 and 6 pick the whistle.
            int randomNumber = Mathf.RoundToInt(Random.Range(0f, 6f));
            // A new idle cycle starts only after any variation has finished.
            if (!idleAnim
                && !craneDriverAnim.IsPlaying("CraneDriverEyesMovingAnim")
                && !craneDriverAnim.IsPlaying("CraneDriverEyesMovingAnim2")
                && !craneDriverAnim.IsPlaying("CraneDriverEyesMovingAnim3")
                && !craneDriverAnim.IsPlaying("CraneDriverEyesMovingAnim4")
                && !craneDriverAnim.IsPlaying("CraneDriverIdleCloseEyesAnim")
                && !craneDriverAnim.IsPlaying("CraneDriverWhistleAnim")
                && !GlobalVars.isFinishBoxAnimEnd)
            {
                idleAnim = true;
                craneDriverAnim.Play("CraneDriverIdleAnim");
                idleAnimCount++;
            }
            else if (idleAnim && !craneDriverAnim.IsPlaying("CraneDriverIdleAnim"))
            {
                // The first idle play sets the count to 1, and its end replays idle at count 2.
                // The end of that play starts one variation and resets the count to 0, so two idle
                // plays come before each variation.
                if (idleAnimCount == 2)
                {
                    if (randomNumber == 0)
                        craneDriverAnim.Play("CraneDriverEyesMovingAnim");
                    else if (randomNumber == 1)
                        craneDriverAnim.Play("CraneDriverIdleCloseEyesAnim");
                    else if (randomNumber == 2)
                        craneDriverAnim.Play("CraneDriverEyesMovingAnim2");
                    else if (randomNumber == 3)
                        craneDriverAnim.Play("CraneDriverIdleCloseEyesAnim");
                    else if (randomNumber == 4)
                        craneDriverAnim.Play("CraneDriverEyesMovingAnim3");
                    else if (randomNumber == 5)
                        craneDriverAnim.Play("CraneDriverWhistleAnim");
                    else
                        craneDriverAnim.Play("CraneDriverWhistleAnim");
                    idleAnimCount = 0;
                    idleAnim = false;
                } 
                else
                {
                    craneDriverAnim.Play("CraneDriverIdleAnim");
                    idleAnimCount++;
                }
            }
        }
    }
}
