/*
 * Moves an NPC that, in patrol mode, wanders around the point where it started; stand and hunt do
 * nothing here. Patrol alternates between choosing a random target and walking toward it for 3–6
 * s. The sprite is mirrored to face its direction of travel. darkOn destroys it unless it also
 * carries an EvilMinion.
 */
using UnityEngine;

public class RegularDude : MonoBehaviour {

    public enum Mode
    {
        stand,
        patrol,
        hunt
    }

    Vector2 startArea;
    Rigidbody2D r;
    public SpriteRenderer s;
    public float wanderDistance;
    public Mode currentMode;
    /// <summary>
    /// 0 means choose a target, 1 means walk toward it.
    /// </summary>
    byte patrolPart;
    float walkingTime;
    Vector2 randPos;
    public bool flipX;

    void Start () {
        startArea = transform.position;
        r = GetComponent<Rigidbody2D>();
    }

    void darkOff()
    {

    }

    void darkOn()
    {
        if(GetComponent<EvilMinion>() == null)
        {
            Destroy(gameObject);
        }
    }

	void FixedUpdate () {
        if (currentMode == Mode.patrol)
        {
            if (patrolPart == 0)
            {
                // Halving keeps targets within ±wanderDistance/2 of the start. For example,
                // wanderDistance 4 gives a box of ±2.
                randPos = startArea + new Vector2(Random.Range(-wanderDistance, wanderDistance), Random.Range(-wanderDistance, wanderDistance))/2;
                patrolPart++;
                walkingTime = Time.time + Random.Range(3f, 6f);
            }
            else if(patrolPart == 1)
            {
                // The pull is clamped to 10 and then scaled by 0.3, so the speed never exceeds 3.
                r.velocity += (randPos - (Vector2)transform.position) * 0.1f / Time.fixedDeltaTime;
                r.velocity = Vector2.ClampMagnitude(r.velocity, 10);
                r.velocity *= 0.3f;
                if (Time.time > walkingTime)
                {
                    patrolPart--;
                }
            }
            // flipX says which scale sign means facing right. A velocity of exactly 0 counts as
            // moving left.
            if((r.velocity.x > 0) != (flipX ? transform.localScale.x > 0 : transform.localScale.x < 0))
            {
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
        }
	}
}
