/*
 * Keeps this sprite's sorting order equal to its parent's order plus mod, or its grandparent's
 * when skip is set. The order is reapplied after each update while the sprite is visible.
 */
using UnityEngine;

public class SortByParent : MonoBehaviour
{

    public int mod;
    SpriteRenderer s;
    SpriteRenderer p;

	public bool skip;

    // Use this for initialization
    void Start()
    {
        s = GetComponent<SpriteRenderer>();
		if (!skip) p = transform.parent.GetComponent<SpriteRenderer>();
		else p = transform.parent.parent.GetComponent<SpriteRenderer>();
        Sort();
    }

    void Sort()
    {
        s.sortingOrder = p.sortingOrder + mod;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (s.isVisible) Sort();
    }
}
