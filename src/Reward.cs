/*
 * Moves a reward item. While nobody holds it, and it has not been delivered for 3 s, it creeps
 * toward the bear. Fall eases it toward a target point for 2 s. burn fades it out and destroys it.
 * Once delivered, a present, cake or flowers that is off every camera is moved to a fixed spot and
 * marked done.
 */
using UnityEngine;

public class Reward : MonoBehaviour {

    public enum rewardType
    {
        cat,
        present,
        berry,
        cake,
        flowers,
        catHead,
        bloodVial,
        heart
    }

    public rewardType reward;
    public bool delivered;
    bool done;
    Vector3 startpos;
    /// <summary>
    /// Time of the last release, reset by Start and Fall, that starts the 3 s wait before creeping.
    /// </summary>
    float untouched;
    public bool burn;
    float fallTime;
    bool grabbed;
    bool falling;
    Vector3 pos;

    void Start()
    {
        burn = false;
        delivered = false;
        done = false;
        startpos = transform.position;
        untouched = Time.time;
        grabbed = false;
    }

    /// <summary>
    /// Covers 10% of the remaining distance to despos each step, for 2 s from the call.
    /// </summary>
    public void Fall(Vector3 despos)
    {
        fallTime = Time.time;
        grabbed = false;
        untouched = Time.time;
        pos = despos;
        falling = true;
    }

    public void BeGrabbed()
    {
        grabbed = true;
        falling = false;
    }

	void Update () {
        if (delivered)
        {
            
            // isVisible is false only when no camera renders the sprite, so the move happens out
            // of sight.
            if (!GetComponent<SpriteRenderer>().isVisible)
            {
                if (reward == rewardType.present)
                {
                    // The position works out to (0.19, 51.04, 0).
                    transform.position = new Vector3(19 - 18.81f, 50 + 1.04f, 0);
                }
                else if (reward == rewardType.cake)
                {
                    transform.position = new Vector3(11.01f, 59.19f, 0);
                }
                else if (reward == rewardType.flowers)
                {
                    transform.position = new Vector3(18.25f, 49.75f, 0);
                }
                done = true;
            }
        }
	}

    void FixedUpdate()
    {
        if (burn)
        {
            // Alpha drops 4/255 per step, so from full opacity it goes below 0.1 after 58 steps.
            GetComponent<SpriteRenderer>().color -= new Color32(0, 0, 0, 4);
            if(GetComponent<SpriteRenderer>().color.a < 0.1f)
            {
                Destroy(gameObject);
            }
        }
        if (falling)
        {
            if(Time.time - fallTime > 2)
            {
                falling = false;
            }
            transform.position += (pos - transform.position) * 0.1f;
        }
        if (!delivered && !grabbed && Time.time - untouched > 3)
        {
            // Creeps 0.02 units per step in the plane, without changing z.
            transform.position += ((Vector3)(((Vector2)RudeBear.Bear.transform.position - (Vector2)transform.position)).normalized)*0.02f;
        }
    }
}
