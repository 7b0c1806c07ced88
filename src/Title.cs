/*
 * Runs the title screen. It preloads scene 1 without activating it, then waits for the A axis or
 * four seconds. It then shrinks the top key of the color-correction z curve each frame, calls
 * Deeco.FadeOut, and fades this sprite's alpha until the preloaded scene may activate.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class Title : MonoBehaviour {

	bool going;
	float rudeness;
	float startTime;
	bool rudeYo;
    bool fadeToWhite;
    bool forReal;

    AsyncOperation asy;
    void Start()
    {
        going = false;
        rudeness = 1f;
        rudeYo = false;
        forReal = false;

        Keyframe[] keys = new Keyframe[2];
        keys[0] = new Keyframe(0f, 0f);
        keys[1] = new Keyframe(1f, rudeness);
        Camera.main.GetComponent<ColorCorrectionCurves>().zCurve.keys = keys;
        Camera.main.GetComponent<ColorCorrectionCurves>().UpdateParameters();
        asy = Application.LoadLevelAsync(1);
        asy.allowSceneActivation = false;
        startTime = Time.time;
    }


	void Go () {
		rudeness = 1f;
		rudeYo = true;
		going = true;
	}

	void Update () {
        if(forReal) return;
		if (!going) {
			if (InputMan.player.GetAxisRaw("A") > 0.1f || Time.time-startTime > 4)  Go();
		}
		else {
			if (rudeYo) {
				// Decays by 3% each frame, so from 1 it falls below 0.02 on the 129th frame.
				rudeness *= 0.97f;
				if (rudeness >= 0.02f) {
					Keyframe[] keys = new Keyframe[2];
					keys[0] = new Keyframe(0f, 0f);
					keys[1] = new Keyframe(1f, rudeness);
					Camera.main.GetComponent<ColorCorrectionCurves>().zCurve.keys = keys;
            		Camera.main.GetComponent<ColorCorrectionCurves>().UpdateParameters();
				}
				else
				{
                    Deeco.FadeOut();
					rudeYo = false;
				}
			}
            else
            {
                // Subtracts 6/255 alpha per frame, so a fully opaque sprite drops below 0.05 after
                // 41 frames.
                this.GetComponent<SpriteRenderer>().color -= new Color32(0, 0, 0, 6);
                if (GetComponent<SpriteRenderer>().color.a < 0.05f) asy.allowSceneActivation = true;
            }
		}
	}
}
