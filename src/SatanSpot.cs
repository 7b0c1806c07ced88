/*
 * Runs a ritual spot where RudeBear.Bear delivers three items. While the bear is within 5 units
 * and rudeYo is set, a speech animator is shown, and a carried cat head, heart or blood vial is
 * thrown to a fixed point and its slot marked filled. Delivered rewards are kept in ritualStuff
 * until Burn flags them. Once all three slots are filled, a world shift is cast, and three seconds
 * later Win is called on the camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class SatanSpot : MonoBehaviour {

    public Animator speech;
    public static SatanSpot sat;

    public List<Reward> ritualStuff;
    /// <summary>
    /// One flag per ritual item: 0 cat head, 1 heart, 2 blood vial. It is allocated in Start, so
    /// Place cannot run before Start.
    /// </summary>
    bool[] collected;
    public SpriteRenderer[] things;

	bool speechOn;
    bool itsOver;

    void Awake()
    {
        sat = this;
        ritualStuff = new List<Reward>();
    }

    /// <summary>
    /// Flags every held reward to burn, then starts a fresh list so a later Burn call skips them.
    /// </summary>
    public void Burn()
    {
        foreach (Reward r in ritualStuff) r.burn = true;
        ritualStuff = new List<Reward>();
    }

    void Start()
    {
        speechOn = false;
        itsOver = false;
        collected = new bool[3];
    }

    /// <summary>
    /// id must be 0 to 2, indexing both collected and things. Hiding things[id] shows that the slot
    /// is filled.
    /// </summary>
    void Place(int id)
    {
        collected[id] = true;
        things[id].enabled = false;

        if (collected[0] && collected[1] && collected[2])
        {
            // Setting itsOver makes FixedUpdate stop calling TestDarkWorld, so this win sequence
            // starts only once.
            itsOver = true;
            RudeBear.Bear.CastWorldShift(RudeBear.Bear.transform.position);
            Invoke("Win", 3);
        }
    }

    void Win()
    {
        Camera.main.GetComponent<Camerapan>().Win();
    }

	void TestDarkWorld () {
        GameObject carry = RudeBear.Bear.carrying;
        if (carry != null)
        {
            Reward rew = carry.GetComponent<Reward>();
            if (rew != null)
            {
                if (rew.reward == Reward.rewardType.catHead)
                {
                    // Uses the static instance that Awake set, which is this object when only one
                    // spot exists.
                    sat.ritualStuff.Add(rew);
                    RudeBear.Bear.ThrowTo(new Vector3(0.19f, 51.04f, 0));
                    Place(0);
                    rew.GetComponent<Collider2D>().enabled = false;
                    rew.delivered = true;
                }
                else if (rew.reward == Reward.rewardType.heart)
                {
                    sat.ritualStuff.Add(rew);
                    RudeBear.Bear.ThrowTo(new Vector3(11.01f, 59.19f, 0));
                    Place(1);
                    rew.GetComponent<Collider2D>().enabled = false;
                    rew.delivered = true;
                }
                else if (rew.reward == Reward.rewardType.bloodVial)
                {
                    sat.ritualStuff.Add(rew);
                    RudeBear.Bear.ThrowTo(new Vector3(18.25f, 49.75f, 0));
                    Place(2);
                    rew.GetComponent<Collider2D>().enabled = false;
                    rew.delivered = true;
                }
            }
        }
	}

	void FixedUpdate () 
    {
        // The animator bool is written only on a change of state, not on every physics step.
        if (!itsOver && RudeBear.Bear.rudeYo && Vector2.Distance(RudeBear.Bear.transform.position, transform.position) < 5)
        {
            if (!speechOn)
            {
                speechOn = true;
                speech.SetBool("ThingOn", speechOn);
            }

            TestDarkWorld();
        }
        else
        {
            if (speechOn)
            {
                speechOn = false;
                speech.SetBool("ThingOn", speechOn);
            }
        }
    }
}
