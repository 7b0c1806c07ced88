/*
 * Runs a small NPC for a quest. After its cooldown, in control mode 3 with the bear within 3
 * units, it walks toward endPlace at speed 6. A raindrop hit sends it running back to startPlace
 * at 12 and, once there, resets the cooldown to 1 s. Reaching endPlace sets home, which stops all
 * movement, and finishes the IDesire quest 0.6 s later.
 */
using UnityEngine;

public class RainMan : MonoBehaviour {

    public Transform startPlace;
    public Transform endPlace;
    bool attempting;
    bool fleeing;
    Rigidbody2D r;
    bool home;
    float time;
    public static RainMan RM;

    void Awake()
    {
        RM = this;
    }

    void Start()
    {
        r = GetComponent<Rigidbody2D>();
        // The cooldown starts at the current time, so the first approach is possible at once.
        time = Time.time;
    }

    public void HitByRain()
    {
        attempting = false;
        fleeing = true;
        transform.localScale = new Vector3(-1, 1, 1);
    }

    void EndQuest()
    {
        GetComponent<IDesire>().finishQuest();
    }

    void darkOff()
    {

    }

    void darkOn()
    {
        Destroy(gameObject);
    }

	void FixedUpdate () {
        if (!home)
        {
            if (attempting)
            {
                r.velocity = (endPlace.position - transform.position).normalized * 6;
                if (Vector2.Distance(endPlace.position, transform.position) < 0.2f)
                {
                    attempting = false;
                    home = true;
                    // The delay lets the arrival show before the quest ends.
                    Invoke("EndQuest", 0.6f);
                }
            }
            else if (fleeing)
            {
                r.velocity = (startPlace.position - transform.position).normalized * 12;
                if (Vector2.Distance(startPlace.position, transform.position) < 1f)
                {
                    fleeing = false;
                    // One second must pass before the bear can trigger another attempt.
                    time = Time.time + 1;
                }
            }
            else if (RudeBear.Bear.controlMode == 3 && Time.time > time && Vector2.Distance(transform.position, RudeBear.Bear.transform.position) < 3)
            {
                attempting = true;
                transform.localScale = new Vector3(1, 1, 1);
            }
        }
	}
}
