/*
 * Moves one raindrop or, with lightning set, one lightning bolt. Every physics step turns the body
 * to face its velocity. A normal drop that hits something or outlives lifeTime loses its collider,
 * is tossed up and left, fades and is destroyed, and it reports hits on RainMan. A bolt stuns the
 * bear, or bounces back at RainGod when the bear holds in control mode 6, and damages RainGod on
 * contact. While RudeBear.Bear.rudeYo is set, only the turning runs: no bounce timing, fading or
 * lifetime check.
 */
using UnityEngine;

public class RainDrop : MonoBehaviour {

    /// <summary>
    /// Compared with Time.time, so this is an absolute time, not a duration.
    /// </summary>
    public float lifeTime;
    Rigidbody2D r;
    SpriteRenderer s;
    /// <summary>
    /// Only set by a non-rudeYo FixedUpdate, so a drop that collides before its first such step
    /// does not bounce.
    /// </summary>
    bool allowedToBounce;
    bool dying;
    public bool lightning;
    public bool flected;

    void Bounce()
    {
        if (allowedToBounce)
        {
            GetComponent<Collider2D>().enabled = false;
            r.velocity = new Vector2(-1, 8);
            r.gravityScale = 1.5f;
            dying = true;
        }
    }

    void Awake()
    {
        r = GetComponent<Rigidbody2D>();
        s = GetComponent<SpriteRenderer>();
        allowedToBounce = false;
        flected = false;
    }

    /// <summary>
    /// Aims straight at RainGod at speed 40 and moves the drop to layer 16.
    /// </summary>
    void Reflect()
    {
        GetComponent<Rigidbody2D>().velocity = (RainGod.rg.transform.position - transform.position).normalized*40;
        gameObject.layer = 16;
    }

    void OnCollisionEnter2D(Collision2D Hit)
    {
        if (lightning)
        {
            if (Hit.gameObject == RudeBear.Bear.gameObject)
            {

                // The bear reflects a bolt only in control mode 6 while holdingTrue.
                if (RudeBear.Bear.controlMode == 6 && RudeBear.Bear.holdingTrue)
                {
                    Reflect();
                }
                else
                {
                    RudeBear.Bear.Stun();
                    GetComponent<Collider2D>().enabled = false;
                    GetComponent<Rigidbody2D>().velocity = new Vector2(-30, -30);
                }
                
            }else if(Hit.gameObject == RainGod.rg.gameObject)
            {
                RainGod.rg.Damage();
                GetComponent<Collider2D>().enabled = false;
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 40);
            }
        }
        else {
            Bounce();
            if (RainMan.RM != null && Hit.gameObject == RainMan.RM.gameObject)
            {
                RainMan.RM.HitByRain();
            }
        }
        
    }

	void FixedUpdate () {
        if (RudeBear.Bear.rudeYo)
        {
            // The +90 maps a velocity angle to a z rotation. A drop falling straight down, with
            // velocity (0, -1), gets a target of 0.
            float targetAngle = Mathf.Rad2Deg * Mathf.Atan2(r.velocity.y, r.velocity.x) + 90f;
            targetAngle %= 360;
            float a = Mathf.Abs(targetAngle - transform.rotation.eulerAngles.z % 360);
            // Picks the shorter way round. With target 350 and current 10 the gap is 340, so the
            // target becomes -10 and the turn is -20.
            if (a > 180)
            {
                if (targetAngle > 180)
                {
                    targetAngle -= 360;
                }
                else
                {
                    targetAngle += 360;
                }

            }
            // angularVelocity is in degrees per second, so dividing by the step length turns 95%
            // of the gap in one step.
            r.angularVelocity = 0.95f * (targetAngle - transform.rotation.eulerAngles.z % 360) / Time.fixedDeltaTime;
        }
        else {
            allowedToBounce = true;
            float targetAngle = Mathf.Rad2Deg * Mathf.Atan2(r.velocity.y, r.velocity.x) + 90;
            targetAngle %= 360;
            float a = Mathf.Abs(targetAngle - transform.rotation.eulerAngles.z % 360);
            if (a > 180)
            {
                if (targetAngle > 180)
                {
                    targetAngle -= 360;
                }
                else
                {
                    targetAngle += 360;
                }

            }
            r.angularVelocity = 0.95f * (targetAngle - transform.rotation.eulerAngles.z % 360) / Time.fixedDeltaTime;
            if (dying)
            {
                // Alpha drops 8/255 and scale 8% per step, so a fully opaque drop falls below 0.05
                // alpha after 31 steps.
                s.color -= new Color32(0, 0, 0, 8);
                s.transform.localScale *= 0.92f;
                if (s.color.a < 0.05f)
                {
                    Destroy(gameObject);
                }
            }
            else if (Time.time > lifeTime)
            {
                // Bounce() also sets dying, so this fires once.
                Bounce();
            }
        }
        
	}
}
