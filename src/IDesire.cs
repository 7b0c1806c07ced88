/*
 * Runs a villager, or with IAmWizard the wizard, who shows a speech bubble when the bear comes
 * near. Until content, it checks each physics step for what it wants. The wizard takes a present,
 * cake and flowers into SatanSpot's ritual list, and once all three are in, it shows the gate and
 * unlocks Gate. A berry villager takes berries one at a time and flies each to its own slot. Any
 * other villager takes a carried Reward of its desiredReward. finishQuest marks the villager
 * content and may spawn a gift.
 */
using UnityEngine;

public class IDesire : MonoBehaviour {
    public Rigidbody2D r;

    public Animator speech;


    bool speechOn;
    
    bool content;

    public static IDesire wiz;
    
    public bool iAmWiz;

    public GameObject[] desireBerries;

    public GameObject berriesForEveryone;

    public SpriteRenderer[] things;

    /// <summary>
    /// Shared by every instance and created once. Slots 0, 1 and 2 stand for present, cake and
    /// flowers.
    /// </summary>
    static bool[] collected;

    public Reward.rewardType desiredReward;

    public bool giveGift;
    public GameObject gift;

    public SpriteRenderer desire;

    public Sprite replacement;

    public bool IAmWizard;

    float timeSinceLastBerry;

    bool noMoreSpeech;

	// Use this for initialization
	void Awake () {
        if (IAmWizard)
        {
            wiz = this;
            // r is fetched only for the wizard, the only case in which AnimateSprite reads it.
            r = GetComponent<Rigidbody2D>();
        }
	}
    void Start()
    {
        noMoreSpeech = false;
        evilWorld = false;
        
        if(collected == null)
        {
            collected = new bool[3];
        }

        
	    content = false;

        if (desiredReward == Reward.rewardType.berry)
        {
            // One launched berry per slot, so the quest needs as many berries as there are
            // desireBerries slots.
            berry = new GameObject[desireBerries.Length];
        }
    }

    public void finishQuest()
    {
        content = true;
        desire.sprite = replacement;
        desire.color = Color.cyan;

        if (giveGift)
        {
            Instantiate(gift, RudeBear.Bear.transform.position, gift.transform.rotation);
        }
    }

    void Test()
    {
        GameObject item = RudeBear.Bear.carrying;

        if(item != null)
        {
            Reward r = item.GetComponent<Reward>();

            if(r != null && r.reward == desiredReward)
            {
                RudeBear.Bear.ThrowTo(transform.position + new Vector3(1, - 1f));
                finishQuest();
                // The reward's collider is disabled so it cannot be taken again after the bear
                // throws it.
                r.GetComponent<Collider2D>().enabled = false;
            }
        }
    }

    GameObject[] berry;

    void BerryTest()
    {
        // Stamped on every call, even when no berry is given, so FixedUpdate checks at most every
        // 0.4 s.
        timeSinceLastBerry = Time.time;

        if (RudeBear.Bear.controlMode == 2 && RudeBear.Bear.berriesCollected - RudeBear.Bear.berriesGiven > 0)
        {
            // berriesGiven picks the slot, so slots fill in order. finishQuest fires when it
            // reaches berry.Length, and content then stops further calls.
            berry[RudeBear.Bear.berriesGiven] = Instantiate(berriesForEveryone, RudeBear.Bear.basket.transform.TransformPoint(0, 2.5f, 0), Quaternion.identity);
            berry[RudeBear.Bear.berriesGiven].GetComponent<Rigidbody2D>().velocity = new Vector2(0, 60);
           
            RudeBear.Bear.berriesGiven ++;

            if (RudeBear.Bear.berriesGiven == berry.Length)
            {
                finishQuest();
            }
        }
    }



    public Sprite[] gate;

    void TestLightWorld()
    {
        GameObject item = RudeBear.Bear.carrying;

        if (item != null)
        {
            Reward r = item.GetComponent<Reward>();

            if (r != null)
            {
                if (r.reward == Reward.rewardType.present)
                {
                    SatanSpot.sat.ritualStuff.Add(r);

                    RudeBear.Bear.ThrowTo(transform.position + new Vector3(3, -1));
                    GiveToWizard(0);
                    
                    r.GetComponent<Collider2D>().enabled = false;
                    r.delivered = true;
                }
                else if(r.reward == Reward.rewardType.cake)
                {
                    SatanSpot.sat.ritualStuff.Add(r);
                    RudeBear.Bear.ThrowTo(transform.position + new Vector3(0, -1));

                    GiveToWizard(1);

                    r.GetComponent<Collider2D>().enabled = false;
                    r.delivered = true;
                
                }
                else if(r.reward == Reward.rewardType.flowers)
                {
                    SatanSpot.sat.ritualStuff.Add(r);
                    RudeBear.Bear.ThrowTo(transform.position + new Vector3(-3, -1));

                    GiveToWizard(2);
                   

                    r.GetComponent<Collider2D>().enabled = false;
                    r.delivered = true;
                }
            }
        }
    }

    void GiveToWizard(int id)
    {
        // Hides that item's slot sprite. When all three flags are set, slot 2 is shown again with
        // gate[0] and the gate may open.
        collected[id] = true;

        things[id].enabled = false;


        if (collected[0] && collected[1] && collected[2])
        {
            things[2].enabled = true;
            things[2].sprite = gate[0];

            Gate.canDis = true;
        }
    }
    public bool increaseRadius;
    byte stopTimer;
    float walkCounter;

    bool evilWorld;

    void AnimateSprite()
    {
        bool move = true;

        // After five slow steps the walk phase resets to 0, so the tilt returns upright.
        if (r.velocity.magnitude < 0.1f)
        {
            move = false;
            stopTimer++;

            if (stopTimer >= 5)
            {
                walkCounter = 0;
            }
        }
        else
        {
            stopTimer = 0;
        }

        if (move)
        {
            float hor = InputMan.player.GetAxisRaw("Horizontal");

            if (Mathf.Abs(r.velocity.x) > 0.8f)
            {
                // A negative x scale means facing right. The sprite flips only when movement
                // disagrees with facing, and only if input agrees with the movement or is idle.
                if ((r.velocity.x > 0) != (transform.localScale.x < 0f))
                {
                    if ((r.velocity.x > 0) == (hor > 0) || Mathf.Abs(hor) < 0.1f)
                    {
                        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    }

                }

            }
            walkCounter += r.velocity.magnitude / 130f;
        }

        // The tilt swings ±18°. At speed 13 the phase advances 0.1 per step, and one full swing
        // takes about 1.67 phase units.
        float angle = 18 * Mathf.Sin(walkCounter * Mathf.PI * 1.2f);

        Quaternion quat = Quaternion.Euler(0, 0, angle);
        transform.rotation = quat;

    }

    void FixedUpdate()
    {
        if (IAmWizard)
        {
            r.velocity *= 0.89f;
            AnimateSprite();
        }
        if(desiredReward == Reward.rewardType.berry)
        {
            for (int i = 0; i < desireBerries.Length; i ++)
            {

                if (berry[i] != null)
                {

                    Rigidbody2D r = berry[i].GetComponent<Rigidbody2D>();
                    if (r != null)
                    {
                        // Each step adds 3% of the offset to the point 1 unit below the slot's
                        // origin, then keeps 70% of the velocity. Within 0.2 units the Rigidbody2D
                        // is removed and the berry stays put.
                        r.velocity += (Vector2)(desireBerries[i].transform.TransformPoint(0, -1, 0) - berry[i].transform.position) * 0.03f/ Time.fixedDeltaTime;
                        r.velocity *= 0.7f;

                        if (Vector2.Distance(desireBerries[i].transform.TransformPoint(0, -1, 0), berry[i].transform.position) < 0.2f)
                        {
                            Destroy(r);
                        }
                }
                }
                else
                {
                    // Slots fill in order, so the first empty one ends the scan.
                    break;
                }
            }
        }
	    // The radius is 10 with increaseRadius and 5 otherwise. The animator flag is only set when
	    // the state changes.
	    if(Vector2.Distance(RudeBear.Bear.transform.position, transform.position) < (increaseRadius ? 10f : 5f))
	    {            
	        if(!speechOn)
	        {
	            speechOn = true;
	            speech.SetBool("ThingOn", speechOn);
	        }
	        if(!content)
	        {
                if (IAmWizard)
                {
                    TestLightWorld();
                }
                else if (desiredReward == Reward.rewardType.berry)
                {
                    if ((Time.time - timeSinceLastBerry) > 0.4f)
                    {
                        BerryTest();
                    }
                }
                else
                {
                    Test();
                }
	        }
	    }
	    else if(speechOn)
	    {
	        speechOn = false;
                speech.SetBool("ThingOn", speechOn);
	    }
	}
}
