/*
 * Runs a cat that carries a rider and darts between perch spots to keep away from the bear. darkOn
 * arms it, and from then on FixedUpdate runs a state machine over the flags flying, knockeddown,
 * girlFalling and swooping. When the bear comes near while in mode 4 or casting, ChooseSpot picks
 * a destination and the cat flies there. A hit from the bear in mode 4 throws the rider off, and
 * she falls. After that the cat either swoops back to collect her or, on the third hit, dies and
 * loses its head.
 */
using UnityEngine;

public class CatZip : MonoBehaviour {

    /// <summary>
    /// Used twice: as the knock-back speed scale in GotHit and as the number of physics steps a
    /// swoop lasts.
    /// </summary>
    const float swoopHeight = 30;
    public Transform[] catSpots;
    private bool flying;

    private Transform desiredSpot;
    public Transform currentSpot;

    public Transform catGirl;
    public Transform catThing;
    private bool knockeddown;
    private bool girlFalling;

    public GameObject catHead;

    private float v;

    private GameObject thisCatHead;
    public Sprite deadNormalCat;

    bool catDead;

    Vector3 catLand;
    Vector3 headLand;
    Vector3 girlLand;

    int hp;

    Rigidbody2D r;

    void Start()
    {
        hp = 0;
        r = GetComponent<Rigidbody2D>();
        flying = false;
        maxVel = 20;
    }

    void GotHit()
    {
        // Each hit detaches the rider, starts her fall and switches this collider off; only a
        // later flight that reaches a spot switches it back on.
        hp++;

        maxVel += 10;

        catGirl.parent = null;
        knockeddown = true;
        girlFalling = true;
        // Sorting order -4000 draws the fallen rider far behind other sprites; the dead body at
        // -4001 sits just behind her.
        catGirl.GetComponent<SpriteRenderer>().sortingOrder = -4000;
        girlLand = catGirl.transform.position - new Vector3(0, 6);
        GetComponent<Collider2D>().enabled = false;
        // Her starting upward speed per step. v drops by 0.05 before each use, so she rises, then
        // falls, and passes girlLand (6 units down) after about 45 steps.
        v = 1;

        // The third hit kills the cat. With the bear to the right, the body launches at 20 × (3,
        // -3) = (60, -60); otherwise it launches at (-40, -60). A head spawns 3 units up and falls
        // beside the rider.
        if (hp >= 3)
        {
            catDead = true;
            r.velocity = 20f * new Vector2(RudeBear.Bear.transform.position.x > transform.position.x ? 3 : -2, -3);
            
            
            catThing.GetComponent<Animator>().enabled = false;
            catThing.GetComponent<SpriteRenderer>().sortingOrder = -4001;
            catThing.GetComponent<SpriteRenderer>().sprite = deadSprite;
            thisCatHead = Instantiate(catHead, transform.position + new Vector3(0, 3), Quaternion.identity);
            
            headLand = catThing.transform.position + new Vector3(3, -6);
        }
        else
        {

            // Survivable hits launch the cat at 30 × (±3, 2) = (±90, 60), with positive x when the
            // bear is to the right.
            r.velocity = swoopHeight *  new Vector2(RudeBear.Bear.transform.position.x > transform.position.x ? 3 : -3, 2);
        }
    }
    public Sprite deadSprite;
    bool darkActivated;
    public GameObject splat;
    float maxVel;
    /// <summary>
    /// Shows the deadNormalCat sprite and spawns a splat there, whatever the hit count.
    /// </summary>
    void darkOff()
    {
        catThing.GetComponent<SpriteRenderer>().sprite = deadNormalCat;
        Instantiate(splat, catThing.transform.position, Quaternion.identity);
    }
    /// <summary>
    /// Snaps the cat to currentSpot and arms FixedUpdate, which does nothing until this has run.
    /// </summary>
    void darkOn()
    {
        darkActivated = true;
        transform.position = currentSpot.transform.position;
    }
    void OnTriggerEnter2D(Collider2D Hit)
    {
        if(Hit.gameObject == RudeBear.Bear.gameObject && RudeBear.Bear.controlMode == 4)
        {
            GotHit();
        }
    }

    /// <summary>
    /// Picks the perch whose direction from the cat differs most from the bear's direction, aiming
    /// at a point 2.35 above the bear, so the cat flees across the bear rather than past it.
    /// </summary>
    void ChooseSpot()
    {
        Vector2 start = RudeBear.Bear.transform.position + new Vector3(0,2.35f) - transform.position;
        float startAngle = Mathf.Rad2Deg * Mathf.Atan2(start.y, start.x);

        float maxSep = 0;
        int maxID = 0;

        for (int i = 0; i < catSpots.Length; i++)
        {
            if (catSpots[i] != currentSpot)
            {
                Vector2 target = catSpots[i].position - transform.position;
                float targetAngle = Mathf.Rad2Deg * Mathf.Atan2(target.y, target.x);
                // Wraps the angle gap into 0..180. Example: bear at 0° and spot at 170° gives ((10
                // % 360) + 360) % 360 - 180 = -170, so the gap is 170; a spot at -90° gives a gap
                // of 90.
                float diff = Mathf.Abs(((startAngle - targetAngle + 180) % 360 + 360) % 360 - 180);


                if (diff > maxSep)
                {
                    maxID = i;
                    maxSep = diff;
                }
            }
        }
        // maxSep starts at 0 and the test is strict, so if no other spot has a positive gap, index
        // 0 is chosen even when it is currentSpot.
        desiredSpot = catSpots[maxID];
    }

    bool swooping;
    byte currentHeight;

    Vector3 startSwoop;
    Vector3 endSwoop;

    float girlYDiff;
    /// <summary>
    /// A swoop lasts 30 steps. It moves along a line to a point as far past the rider's x as the
    /// cat starts before it, plus a sine bulge scaled by girlYDiff.
    /// </summary>
    void SWOOOP()
    {
        swooping = true;
        startSwoop = transform.position;
        endSwoop = startSwoop + new Vector3((catGirl.transform.position.x - startSwoop.x) * 2, 0, 0);
        currentHeight = 0;
        girlYDiff = catGirl.transform.position.y - transform.position.y;
    }

    /// <summary>
    /// Returns the cat to the perched state. currentSpot is unchanged, and the collider stays off
    /// until the next flight lands.
    /// </summary>
    void GOGOGO()
    {
        flying = false;
        knockeddown = false;
    }

    void DoSplat()
    {
        Instantiate(splat, catGirl.transform.position + new Vector3(0.3f, 0.3f), Quaternion.identity);
    }

    void FixedUpdate()
    {
        if (darkActivated)
        {
            if (!knockeddown)
            {
                
                if (!flying)
                {
                    if(RudeBear.Bear.controlMode == 4 || RudeBear.Bear.casting)
                    {
                        if (Vector2.Distance(transform.position, RudeBear.Bear.transform.position) < 20)
                        {
                            ChooseSpot();
                            flying = true;
                        }
                    }
                }
                else
                {
                    

                    // Each step adds 0.2 of the offset to the target, per step, then clamps speed
                    // to 40. Arrival counts within 1.5 units.
                    r.velocity += (Vector2)(desiredSpot.position - transform.position) * 0.2f / Time.fixedDeltaTime;

                    r.velocity = Vector2.ClampMagnitude(r.velocity, 40);

                    if (Vector2.Distance(desiredSpot.position, transform.position) < 1.5f)
                    {
                        flying = false;
                        currentSpot = desiredSpot;
                        desiredSpot = null;
                        GetComponent<Collider2D>().enabled = true;

                    }
                }
            }
            else
            {
                if (girlFalling)
                {
                    v -= 0.05f;

                    catGirl.transform.position += new Vector3(0, v);
                    if(hp >= 3)
                    {
                        thisCatHead.transform.position += new Vector3(0.02f, v);
                    }

                    if(catGirl.transform.position.y < girlLand.y)
                    {
                        girlFalling = false;

                        // A living cat schedules its pick-up swoop 0.8 s after the rider lands. A
                        // dead one leaves her tilted -40° and spawns a splat.
                        if(hp < 3)
                        {
                            Invoke("SWOOOP", 0.8f);
                        }
                        else
                        {
                            catGirl.transform.localRotation = Quaternion.Euler(0, 0, -40);
                            DoSplat();
                        }

                    }
                }
                else if (swooping)
                {
                    currentHeight++;
                    // At step 15, sin(π/2) = 1, so the cat sits exactly at the rider's height. It
                    // is also halfway to endSwoop, which is the rider's x, so it is on top of her
                    // there.
                    float add = Mathf.Sin(currentHeight * Mathf.PI / swoopHeight) * girlYDiff;


                    Vector2 pos = startSwoop + (endSwoop - startSwoop) * currentHeight / swoopHeight;
                    transform.position = new Vector3(pos.x, pos.y + add);



                    if(currentHeight >= 15f)
                    {
                        // Attaches the rider to the body only once, seating her 2.39 up, upright
                        // and drawn just above the body.
                        if(catGirl.transform.parent == null)
                        {
                            catGirl.transform.parent = catThing.transform;
                            catGirl.transform.localPosition = new Vector3(0, 2.39f);
                            catGirl.transform.localRotation = Quaternion.identity;
                            catGirl.GetComponent<SpriteRenderer>().sortingOrder = catThing.GetComponent<SpriteRenderer>().sortingOrder + 1;
                        }

                    }

                    if (currentHeight >= swoopHeight)
                    {
                        swooping = false;
                        Invoke("GOGOGO", 0.5f);
                    }
                }
            }
        }
    }
}
