/*
 * darkOn shows the collapse sprite and disables the collider; darkOff does nothing.
 */
using UnityEngine;

public class House : MonoBehaviour {
    public Sprite collapse;

    void darkOff()
    {

    }
    void darkOn()
    {

        GetComponent<SpriteRenderer>().sprite = collapse;
        GetComponent<Collider2D>().enabled = false;
    }
}
