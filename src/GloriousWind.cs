/*
 * Pushes the bear along this object's local x axis while it stays in the trigger with rudeYo set,
 * except when holding in mode 6.
 */
using UnityEngine;

public class GloriousWind : MonoBehaviour {

    public static GloriousWind gw;

	// Use this for initialization
	void Awake () {
	    gw = this;
	}
	
    void OnTriggerStay2D(Collider2D Hit)
    {
     if(Hit.gameObject == RudeBear.Bear.gameObject)
	    {
	        if(RudeBear.Bear.rudeYo)
	        {
                if(RudeBear.Bear.holdingTrue && RudeBear.Bear.controlMode == 6)
                {}
                else
                {
                // Strength grows with distance from (174, 65): f = 0.08 + 0.6·d/90, so d = 45
                // gives 0.38. Mode 4 multiplies f by 2.4 and mode 6 by 0.2.
                float f = Vector2.Distance(RudeBear.Bear.transform.position, new Vector2(174, 65))/90;


                f = 0.08f + 0.6f * f;


                if (RudeBear.Bear.controlMode == 4)
                {
                    f *= 2.4f;
                }
                else if(RudeBear.Bear.controlMode == 6)
                {
                    f *= 0.2f;
                }
                // Adds a slowly wavering gust of 0.05 ± 0.05, with the swing tripled in mode 6.
                // The force is scaled by mass, so the bear accelerates at 5f.
                f += 0.1f * (0.5f + 0.5f * Mathf.Sin(Time.time/2) * Mathf.Cos(Time.time/7f) * Mathf.Cos(Time.time/11f) * (RudeBear.Bear.controlMode == 6 ? 3 : 1f));


                RudeBear.Bear.r.AddForce(f * 5 * RudeBear.Bear.r.mass * (Vector2)transform.TransformVector(1, 0, 0));
                }
            }
        }
    }
	void FixedUpdate () {
	
	}
}
