/*
 * Destroys its object when darkOn is called; darkOff does nothing.
 */
using UnityEngine;

public class DisappearingTree : MonoBehaviour {

    void darkOff()
    {
    }
    void darkOn()
    {
        Destroy(gameObject);
    }
}
