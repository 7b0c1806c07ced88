using UnityEngine;

public class SortChildren : MonoBehaviour
{

    SpriteRenderer s;
    public int[] mods;
    public SpriteRenderer[] spriteRends;

    // Use this for initialization
    void Start()
    {
        s = GetComponent<SpriteRenderer>();
    }

    void Sort()
    {
        for (int i = 0; i < spriteRends.Length; i++)
        {
            // mods must be at least as long as spriteRends, or this indexes past its end.
            spriteRends[i].sortingOrder = s.sortingOrder + mods[i];
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Skipped while this sprite is off screen.
        if (s.isVisible) Sort();
    }
}
