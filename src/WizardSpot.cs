/*
 * Spots that hand the wizard (IDesire.wiz) between them. The spot that RudeBear.Bear comes within
 * 15 units of becomes chosen, and each physics step the chosen spot pulls the wizard toward
 * itself. A special spot, once the wizard sits on it and the bear is near and not casting, casts a
 * world shift. It then sets scarpered, which sends the wizard off to the left and later parks it
 * far away.
 */
using UnityEngine;

public class WizardSpot : MonoBehaviour {

    public static WizardSpot chosen;
    public Vector3 relativeSpawnPlace;

    public bool firstChosen;

    public bool special; //for bear and withered girl

    bool doneYet;
    float time;
    bool isnt = false;

    /// <summary>
    /// Shared by all spots and reset in Start. Once it is set, no spot takes over, and only the
    /// chosen spot moves the wizard.
    /// </summary>
    public static bool scarpered;

    void Poof()
    {
        IDesire.wiz.transform.position = transform.position + relativeSpawnPlace;
    }

    bool doneForever = false;

	// Use this for initialization
	void Start () {
        doneForever = false;
		scarpered = false;
        doneYet = false;
        if (firstChosen)
        {
            chosen = this;
        }
        time = Time.time;
	}

    void GROAR()
    {
        scarpered = true;
        Invoke("groej", 3);
    }

    void groej()
    {
        doneForever = true;
        IDesire.wiz.transform.position = new Vector3(-200f, -200f, 0f);
    }

    void FixedUpdate()
    {
        if (scarpered)
        {
            if (chosen == this && !doneForever)
            {
                IDesire.wiz.r.velocity = new Vector2(-25f, 2f);
            }
        }
        else if (chosen != this)
        {
            if (Vector2.Distance(RudeBear.Bear.transform.position, transform.position) < 15)
            {
                chosen = this;
                // Teleports the wizard only once this spot has existed for more than a second
                // since Start.
                if (Time.time - time > 1) Poof();
            }
        }
        else
        {
            if (special && !doneYet && !RudeBear.Bear.casting &&
                Vector2.Distance(IDesire.wiz.transform.position, transform.position) < 0.5f && Vector2.Distance(RudeBear.Bear.transform.position, transform.position) < 5)
            {
                doneYet = true;
                RudeBear.Bear.CastWorldShift(transform.position);
                Invoke("GROAR", 2.3f);
            }
            else
            {
                // Adds 10% of the offset per step (15% if special), divided by fixedDeltaTime. For
                // example, an offset of 2 with 0.02 s steps adds 10 units/s before the cap of 17
                // (30 if special).
                IDesire.wiz.r.velocity += (Vector2)(transform.position - IDesire.wiz.transform.position) * (special ? 0.15f : 0.1f) / Time.fixedDeltaTime;
                IDesire.wiz.r.velocity = Vector2.ClampMagnitude(IDesire.wiz.r.velocity, special ? 30 : 17);
            }
        }
    }
}
