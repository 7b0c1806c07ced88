/*
 * Runs one berry bush the bear can pick by pressing A. FixedUpdate steps through a small state
 * machine in picking: 0 waits for a press, 1 moves the spawned berry, 2 regrows the bush's berry,
 * and 3 or 4 wait after a pick. How the picked berry travels depends on RudeBear.Bear.controlMode:
 * it flies to the bear's mouth, arcs into the basket, or is handed to the bear's Pickup. The
 * shared RudeBear.Bear singleton carries the picking flag, the basket and the berry count.
 * aWasDown is refreshed at the end of every step, so a press counts only on the step A goes down.
 */
using UnityEngine;

public class Plant : MonoBehaviour {

    /// <summary>
    /// Length of the basket throw, in FixedUpdate steps, and the half-period of its sine arc, so
    /// the arc ends at height 0 just as the berry arrives.
    /// </summary>
    const float heightMax = 25;
    /// <summary>
    /// 0 idle, 1 berry in flight, 2 regrowing, 3 waiting for rudeYo before regrowing, 4 picked
    /// while rudeYo was set; no branch below handles 4.
    /// </summary>
    byte picking;
    public GameObject berryToSpawn;
    public GameObject darkBerry;
    public SpriteRenderer myBerry;
    GameObject currentBerry;
    Vector3 startpos;
    Vector3 endpos;
    float height;
    /// <summary>
    /// Counts throw steps from 0 up to heightMax (25), which fits in a byte.
    /// </summary>
    byte startTime;
    /// <summary>
    /// A's state on the previous step, so holding the button does not pick again after regrowth.
    /// </summary>
    bool aWasDown;

    void Start()
    {
        picking = 0;
    }

    /// <summary>
    /// Shows the bush's berry at 0.1 scale and hands it to state 2. That state multiplies the scale
    /// by 1.4 each step and reaches 1 after 7 steps (0.1 × 1.4^7 ≈ 1.05).
    /// </summary>
    void BerryGrow()
    {
        myBerry.enabled = true;
        myBerry.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        picking = 2;
    }

    /// <summary>
    /// Clears the basket's DoneDeal flag 0.1 s after a throw lands, undoing the flag set near the
    /// end of the arc.
    /// </summary>
    void BerryOff()
    {
        RudeBear.Bear.basket.GetComponent<Animator>().SetBool("DoneDeal", false);
    }

	void FixedUpdate () {
        if (picking == 0)
        {
            // Only a fresh press starts a pick.
            if (!aWasDown)
            {
                if((RudeBear.Bear.controlMode == 0 || RudeBear.Bear.controlMode == 2 || RudeBear.Bear.controlMode == 5) && !RudeBear.Bear.carrying && RudeBear.Bear.InputAllowed() && InputMan.player.GetAxisRaw("A") > 0.1f)
                {
                    // Reach is 4 units in control mode 5 and 5 units otherwise.
                    if (Vector2.Distance(transform.position, RudeBear.Bear.transform.position) < (RudeBear.Bear.controlMode == 5 ? 4 : 5))
                    {
                        picking = 1;
                        myBerry.enabled = false;
                        // The spawn point is a fixed offset in the bush's local space, where the
                        // bush's own berry was just hidden. Mode 5 spawns darkBerry instead.
                        currentBerry = Instantiate(RudeBear.Bear.controlMode == 5 ? darkBerry : berryToSpawn, transform.TransformPoint(-0.77f, 4.03f, 0), transform.rotation);
                        Debug.Log(currentBerry.GetComponent<AutoSort>());
                        RudeBear.Bear.picking = true;
                        if (RudeBear.Bear.controlMode == 0)
                        {
                            RudeBear.Bear.n.SetBool("Eating", true);
                            RudeBear.PlaySound(6);
                        }
                        else if(RudeBear.Bear.controlMode == 2)
                        {
                            RudeBear.PlaySound(7);
                            Debug.Log("I think I got a berry");
                            // Mode 2 records the arc's start and resets the step counter before
                            // state 1 runs.
                            startpos = currentBerry.transform.position;
                            endpos = RudeBear.Bear.basket.transform.TransformPoint(new Vector3(0, 3, 0));
                            height = 0;
                            startTime = 0;
                            // With AutoSort disabled, the throw branch sets the berry's sorting
                            // order itself each step, one below the basket.
                            currentBerry.GetComponent<AutoSort>().enabled = false;
                        }
                    }
                }
            }
        }
        else if (picking == 1)
        {
            if (RudeBear.Bear.controlMode == 0)
            {
                currentBerry.GetComponent<AutoSort>().mod = 6000;
                // Each step covers 30% of the remaining distance to a point near the bear's head
                // and shrinks the berry by 8%. From scale 1 it reaches 0.1 after 28 steps (0.92^28
                // ≈ 0.097).
                currentBerry.transform.position += (RudeBear.Bear.s.transform.TransformPoint(-0.35f, 2.3f, 0) - currentBerry.transform.position) * 0.3f;
                currentBerry.transform.localScale *= 0.92f;
                if (currentBerry.transform.localScale.z <= 0.1f)
                {
                    Destroy(currentBerry);
                    // Eating regrows the bush 1.5 s later whatever this value is, because
                    // BerryGrow sets state 2.
                    picking = (byte)(RudeBear.Bear.rudeYo ? 4 : 3);
                    RudeBear.Bear.n.SetBool("Eating", false);
                    RudeBear.Bear.picking = false; 
                    Invoke("BerryGrow", 1.5f);
                }
            }
            else if (RudeBear.Bear.controlMode == 2)
            {
                currentBerry.GetComponent<SpriteRenderer>().sortingOrder = RudeBear.Bear.basket.sortingOrder - 1;
                startTime++;
                // startTime / heightMax is float division, so the berry moves linearly from
                // startpos to endpos while sin adds a lift. For example, at step 12 the lift is
                // 5·sin(12π/25) ≈ 4.99, at step 25 it is 0.
                height = Mathf.Sin((startTime * Mathf.PI / heightMax)) * 5;
                // Re-read every step so the berry follows a moving basket.
                endpos = RudeBear.Bear.basket.transform.TransformPoint(new Vector3(0.5f, 2, 0));
                Vector2 temp = (Vector2)startpos + (((Vector2)endpos - (Vector2)startpos) * (startTime / heightMax));
                currentBerry.transform.position = new Vector3(temp.x, temp.y + height,0);
                if (startTime >= heightMax)
                {
                    RudeBear.Bear.picking = false;
                    Destroy(currentBerry);
                    RudeBear.Bear.berriesCollected++;
                    // The basket path schedules no BerryGrow, so the bush stays empty until state
                    // 3 sees rudeYo.
                    picking = (byte)(RudeBear.Bear.rudeYo ? 4 : 3);
                    Invoke("BerryOff", 0.1f);
                }else if(startTime >= heightMax * 0.9f)
                {
                    RudeBear.Bear.basket.GetComponent<Animator>().SetBool("DoneDeal", true);
                }
            }else
            {
                // Reached in mode 5 and in any mode other than 0 or 2: the berry goes straight to
                // the bear's Pickup and the bush regrows 1.5 s later.
                currentBerry.GetComponentInChildren<AutoSort>().mod = 6000;
                picking = (byte)(RudeBear.Bear.rudeYo ? 4 : 3);
                Invoke("BerryGrow", 1.5f);
                RudeBear.Bear.Pickup(currentBerry);
                RudeBear.Bear.picking = false;
            }
        }
        else if (picking == 2)
        {
            myBerry.transform.localScale *= 1.4f;
            if (myBerry.transform.localScale.z >= 1)
            {
                picking = 0;
            }
        }else if(picking == 3 && RudeBear.Bear.rudeYo)
        {
            // State 3 regrows at once as soon as rudeYo becomes true.
            BerryGrow();
        }
        // Recorded after the state machine, so the next step compares against this step's input.
        if (InputMan.player.GetAxisRaw("A") > 0.1f)
        {
            aWasDown = true;
        }else
        {
            aWasDown = false;
        }
	}
}
