/*
 * Runs the single gate through static members. Awake locks it with canDis false, and IDesire
 * unlocks it once all three offerings are in. After that, the bear coming within 10 units makes it
 * fade and then destroy itself.
 */
using UnityEngine;

public class Gate : MonoBehaviour {
    SpriteRenderer s;

    public static Gate gate;

    public static bool canDis;

    bool dying;

    public void Dis()
    {
        
        s = GetComponent<SpriteRenderer>();
        // Turning off the collider lets the bear through at once while the fade runs. s is fetched
        // here, before dying is set, which the fade branch relies on.
        GetComponent<Collider2D>().enabled = false;

        dying = true;
    }

	void Awake () {
	    gate = this;

        canDis = false;
	}
    void Start()
    {
        dying = false;
    }

    void FixedUpdate()
    {
        if (canDis)
        {
            if (dying)
            {
                // Alpha drops by 4/255 each step, so from fully opaque it passes 0.05 after about
                // 61 steps.
                s.color -= new Color32(0, 0, 0, 4);
                if (s.color.a <= 0.05f)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                if(Vector2.Distance(RudeBear.Bear.transform.position, transform.position) < 10f)
                {
                    Dis();
                }
            }
        }
    }
}
