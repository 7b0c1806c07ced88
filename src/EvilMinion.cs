/*
 * Runs a minion that turns hostile once the bear's rudeYo is set. At that point it drops its
 * RegularDude and IDesire behaviour and is steered by forces: a spring toward a fixed midpoint,
 * plus a push toward the bear, or away from it when the bear is in mode 5 or casting. A static
 * list holds the live minions. A static death count spawns deathGift on the twelfth death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EvilMinion : MonoBehaviour {
    public static List<EvilMinion> evilMinions;

    float mod;

    bool deadAlready;

    static int deadMins;

    public GameObject deathGift;
    public GameObject deathSplat;
    public Sprite dead1;
    public Sprite dead2;

	// Use this for initialization
    void Awake()
    {
         // deadMins resets only in the Awake that finds the list null, so the count carries on for
         // as long as the list exists.
         if(evilMinions == null)
         {
             
             evilMinions = new List<EvilMinion>();
             deadMins = 0;
         }
         evilMinions.Add(this);
         deadAlready = false;
    }

    void OnDestroy()
    {
        evilMinions.Remove(this);
    }
	
    public void Die()
    {
        if (!deadAlready)
        {
            deadAlready = true;

            // Cutting speed to a fifth and quadrupling drag lets the body coast to a stop.
            // Disabling this component ends the steering in FixedUpdate.
            r.velocity *= 0.2f;
            r.drag *= 4;
            enabled = false;
            GetComponent<Collider2D>().enabled = false;
            childThing.enabled = false;
            childThing.GetComponent<SpriteRenderer>().sprite = dead2;
            // Both arrays now hold only dead2, so any further cycling keeps showing the corpse.
            childThing.sprites2 = new Sprite[] { dead2 };
            childThing.sprites = childThing.sprites2;
            Instantiate(deathSplat, transform.position, Quaternion.identity);
            

            deadMins ++;

            // Exactly one gift, from the twelfth death.
            if (deadMins == 12)
            {
                Instantiate(deathGift, transform.position, Quaternion.identity);
            }
        }
    }

    public void SlowDown()
    {
        // Compounds over calls: mod goes 1 → 0.5 → 0.25, scaling only the bear push.
        mod *= 0.5f;
    }

    Vector3 midpoint;

    float speedChanging;

    public CycleSprites childThing;

    bool evil;
    Rigidbody2D r;
    void Start()
    {
        evil = false;
        midpoint = new Vector3(15.33f, 151.46f);
        r = GetComponent<Rigidbody2D>();
        mod = 1f;
        speedChanging = 1;
    }
    void EvilActivation()
    {
        GetComponent<RegularDude>().enabled = false;
        evil = true;
        if (GetComponent<IDesire>() != null)
        {
            GetComponent<IDesire>().enabled = false;
        }
        StartCoroutine("changeSpeed", 0f);
    }
    /// <summary>
    /// Picks a new speed factor of 0.8–1.2, then restarts itself after 0.3–0.8 s, so it keeps
    /// running for the minion's life.
    /// </summary>
    IEnumerator changeSpeed(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        speedChanging = Random.Range(0.8f, 1.2f);

        StartCoroutine(changeSpeed(Random.Range(0.3f, 0.8f)));
    }
    void darkOff()
    {

    }
    void darkOn()
    {
        childThing.sprites = childThing.sprites2;
    }

	void changeSpeed () {
        speedChanging = Random.Range(0.8f, 1.2f);
	}

    void FixedUpdate()
    {
  
        if (!evil)
        {
            if (RudeBear.Bear.rudeYo)
            {
                EvilActivation();
            }

        }
        else
        {
            

//-------------STEEREEEESNNNGHASSTSng'P
            Vector2 pos = (midpoint - transform.position) * 0.9f;

            // A spring at 0.9 per unit of distance, applied as acceleration because it is
            // multiplied by mass, with 1% velocity damping per step.
            r.AddForce(pos * r.mass);

            r.velocity *= 0.99f;
            if (RudeBear.Bear.controlMode == 5 || RudeBear.Bear.casting)
            {
                // Acceleration of 15 × speedChanging × mod, which is 12–18 at mod 1, directed away
                // from the bear here and toward it in the other branch.
                r.AddForce(((Vector2)(RudeBear.Bear.transform.position - transform.position)).normalized * -15 * speedChanging * r.mass * mod);
            }
            else
            {


                r.AddForce(((Vector2)(RudeBear.Bear.transform.position - transform.position)).normalized * 15 * speedChanging * r.mass * mod);
            }
        }
    }
}
