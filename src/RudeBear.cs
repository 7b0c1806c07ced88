using UnityEngine;

/// <summary>
/// The bear the player steers, reached everywhere through the static Bear. controlMode says what
/// it does in the level: 0 eats, 2 basket, 3 the rain man follows, 4 flies and hits, 5 dark bear,
/// 6 shield.
/// </summary>
public class RudeBear : MonoBehaviour
{
    public static RudeBear Bear;

    const float walkSpeed = 15;

    public Rigidbody2D r;
    public Animator n;
    public SpriteRenderer s;
    public SpriteRenderer basket;
    public AudioClip[] sounds;

    public int controlMode;
    public bool rudeYo;
    public bool skulling;
    public bool holdingTrue;
    public bool casting;
    public bool picking;
    public GameObject carrying;
    public int berriesCollected, berriesGiven;

    AudioSource a;
    float stunnedUntil;
    bool aWasDown;
    Vector2 lastDirection;
    Reward touching;

    void Awake()
    {
        Bear = this;
        r = GetComponent<Rigidbody2D>();
        a = GetComponent<AudioSource>();
        lastDirection = new Vector2(1, 0);
    }

    public bool InputAllowed()
    {
        return !casting && !picking && Time.time >= stunnedUntil;
    }

    public void Stun()
    {
        stunnedUntil = Time.time + 1;
        r.velocity = Vector2.zero;
    }

    public void Pickup(GameObject g)
    {
        carrying = g;
        g.GetComponent<Reward>().BeGrabbed();
    }

    public void ThrowTo(Vector3 target)
    {
        carrying.GetComponent<Reward>().Fall(target);
        carrying = null;
    }

    public void CastWorldShift(Vector3 at)
    {
        casting = true;
        r.velocity = Vector2.zero;
        Vlambeer.Screenshake(at, 1);
        // Before WizardSpot's GROAR at 2.3 s and SatanSpot's Win at 3 s.
        Invoke("WorldShift", 2);
    }

    void WorldShift()
    {
        rudeYo = !rudeYo;
        foreach (DarkSwitch d in DarkSwitch.darks)
        {
            d.SendMessage(rudeYo ? "darkOn" : "darkOff");
        }
        SatanSpot.sat.Burn();
        // Clip 0 is the light world's music, 1 the dark world's.
        Deeco.Play(rudeYo ? 1 : 0);
        casting = false;
    }

    public static void PlaySound(int id)
    {
        Bear.a.clip = Bear.sounds[id];
        Bear.a.Play();
    }

    void OnTriggerStay2D(Collider2D Hit)
    {
        Reward w = Hit.GetComponent<Reward>();
        if (w != null) touching = w;
    }

    void OnCollisionEnter2D(Collision2D Hit)
    {
        EvilMinion m = Hit.gameObject.GetComponent<EvilMinion>();
        if (controlMode == 5 && m != null)
        {
            m.Die();
        }
    }

    void FixedUpdate()
    {
        bool aDown = InputMan.player.GetAxisRaw("A") > 0.1f;
        Vector2 move = Vector2.zero;
        if (InputAllowed())
        {
            // Full value at 90% stick travel, the length capped at 1, as BalloonBear reads it.
            move = new Vector2(Mathf.Min(1f, InputMan.player.GetAxisRaw("Horizontal") / 0.9f), Mathf.Min(1f, InputMan.player.GetAxisRaw("Vertical") / 0.9f));
            if (move.magnitude > 1f)
            {
                move = move.normalized;
            }
            if (move.magnitude > 0.1f)
            {
                lastDirection = move.normalized;
            }
        }
        // Eased rather than set, so outside forces such as the wind still tell.
        r.velocity += (move * walkSpeed - r.velocity) * 0.2f;

        holdingTrue = controlMode == 6 && aDown;

        if (carrying)
        {
            carrying.transform.position = transform.position + new Vector3(0, 4);
        }

        // A fresh press throws what is carried a few units ahead, or picks up a touched reward.
        if (aDown && !aWasDown && InputAllowed())
        {
            if (carrying)
            {
                ThrowTo(transform.position + (Vector3)(lastDirection * 4));
            }
            else if (touching != null && !touching.delivered)
            {
                Pickup(touching.gameObject);
            }
        }
        aWasDown = aDown;
        // Filled again by this step's contacts.
        touching = null;
    }
}
