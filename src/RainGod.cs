/*
 * Drives the rain boss through the static rg. While RudeBear.Bear.rudeYo is set and the bear is
 * past rudeStart, the boss springs toward a wobbling point above the bear while the bear is inside
 * the rudeEnd corner. Past that corner it drifts toward endPos and throws a two-stage bolt every 3
 * s when the bear is within 15 units. Damage counts hits, and the third hit starts Die. Die lets
 * the boss fall for 0.6 s, then FixedUpdate stops it, spawns the splat and heart, and goes idle
 * for good.
 */
using UnityEngine;

public class RainGod : MonoBehaviour {

    Rigidbody2D r;
    public static RainGod rg;
    /// <summary>
    /// Counts hits upward from 0, so Die runs on the third hit.
    /// </summary>
    int hp;
    float dieTime;
    bool dead;
    public Transform startPos;
    public Transform endPos;
    public Transform rudeStart;
    public Transform rudeEnd;
    public GameObject thunderBolt;
    public GameObject cloud;
    bool travelling;
    float boltTime;
    GameObject thunder;
    bool fullydead;
    public GameObject splat;
    public GameObject heart;
    public SpriteRenderer thor;
    public Sprite rainGirl;

    public void Damage()
    {
        if (!dead)
        {
            hp++;
            if (hp >= 3)
            {
                Die();
            }
        }
    }

    void Die()
    {
        cloud.transform.parent = null;
        dead = true;
        // Disables the GloriousWind behaviour and its box collider.
        GloriousWind.gw.enabled = false;
        GloriousWind.gw.GetComponent<BoxCollider2D>().enabled = false;
        dieTime = Time.time;
        r.gravityScale = 12;
        // The highest sorting order, so the falling boss draws above everything.
        thor.sortingOrder = short.MaxValue;
    }

    void Awake()
    {
        rg = this;
        dead = false;
    }

	void Start () {
        r = GetComponent<Rigidbody2D>();
	}

    void darkOff()
    {
        thor.sprite = rainGirl;
    }

    void darkOn()
    {
        transform.position = startPos.position;
    }

    /// <summary>
    /// Spawns the bolt crawling at 0.2 toward the bear with its collider off, then GoBolt re-aims
    /// it 0.4 s later. boltTime gates the next throw by 3 s, and the bolt is destroyed after 10 s
    /// whatever happens.
    /// </summary>
    void ThrowBolt()
    {
        boltTime = Time.time;
        thunder = Instantiate(thunderBolt, transform.position, thunderBolt.transform.rotation);
        thunder.GetComponent<Rigidbody2D>().drag = 0;
        thunder.GetComponent<Collider2D>().enabled = false;
        // The aim point is 1.5 units left of the bear.
        thunder.GetComponent<Rigidbody2D>().velocity = ((RudeBear.Bear.transform.position + new Vector3(-1.5f, 0) - transform.position).normalized) * 0.2f;
        Invoke("GoBolt", 0.4f);
        Destroy(thunder, 10);
    }

    void GoBolt()
    {
        // The bolt may already be destroyed, and a destroyed Unity object tests false here.
        if (thunder)
        {
            thunder.GetComponent<Collider2D>().enabled = true;
            thunder.GetComponent<Rigidbody2D>().velocity = ((RudeBear.Bear.transform.position + new Vector3(-1.5f, 0) - transform.position).normalized) * 35;
        }
    }
    
	void FixedUpdate () {
        if (fullydead)
        {
            return;
        }
        if (dead)
        {
            // The boss falls under gravity scale 12 for 0.6 s before it is pinned.
            if(Time.time - dieTime > 0.6f)
            {
                fullydead = true;
                r.velocity = Vector2.zero;
                r.gravityScale = 0;
                Instantiate(splat, transform.position, transform.rotation);
                Instantiate(heart, transform.position, transform.rotation);
                // Drawn behind everything and tilted -70°, the body lies flat where it landed.
                thor.sortingOrder = -10000;
                transform.rotation = Quaternion.Euler(0, 0, -70);
                Destroy(cloud);
            }
            cloud.transform.position += new Vector3(0.7f, 0.4f, 0);
        }
        else
        {
            if (RudeBear.Bear.rudeYo)
            {
                // The bear must be above and right of rudeStart before the boss moves at all.
                if ((RudeBear.Bear.transform.position.x > rudeStart.position.x) && RudeBear.Bear.transform.position.y > rudeStart.position.y)
                {
                    if (RudeBear.Bear.transform.position.x < rudeEnd.position.x && RudeBear.Bear.transform.position.y < rudeEnd.position.y)
                    {
                        // The target sits (7, 8) up and right of the bear. The added Lissajous
                        // wobble has an x amplitude of 4 and a y amplitude of 2.
                        Vector3 target = RudeBear.Bear.transform.position + new Vector3(7, 8, 0) + new Vector3(4 * Mathf.Sin(Time.time / 1) * Mathf.Cos(Time.time / 3), 2 * Mathf.Sin(Time.time / 1.5f));
                        // A spring plus damping. With a 0.02 s step, a 10-unit gap adds 10 × 0.05
                        // / 0.02 = 25 to the speed before the 0.96 damping.
                        r.velocity += ((Vector2)target - (Vector2)transform.position) * 0.05f / Time.fixedDeltaTime;
                        r.velocity *= 0.96f;
                    }
                    else
                    {
                        //move towards end
                        Vector3 target2 = endPos.position + new Vector3(7, 8, 0) + new Vector3(4 * Mathf.Sin(Time.time / 1) * Mathf.Cos(Time.time / 3), 2 * Mathf.Sin(Time.time / 1.5f));
                        // Uses a softer pull (1%) and stronger damping (0.94) than the chase, so
                        // the boss settles near endPos.
                        r.velocity += ((Vector2)target2 - (Vector2)transform.position) * 0.01f / Time.fixedDeltaTime;
                        r.velocity *= 0.94f;
                        if(Vector2.Distance(RudeBear.Bear.transform.position, transform.position) < 15 && Time.time - boltTime > 3)
                        {
                            ThrowBolt();
                        }
                    }
                }
            }
        }
	}
}
