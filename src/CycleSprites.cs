/*
 * Every 0.1 s, shows the next sprite of sprites, or of sprites2 when on2 is set, wrapping to 0. It
 * starts at a random index.
 */
using UnityEngine;

public class CycleSprites : MonoBehaviour {

    private SpriteRenderer r;

    public Sprite[] sprites;
    public Sprite[] sprites2;
    public bool on2;

    int counter;

	void Start () {
        r = GetComponent<SpriteRenderer>();
	    InvokeRepeating("Wiggle", 0.1f, 0.1f);
        counter = Random.Range(0, sprites.Length);
        on2 = false;
	}

    void Wiggle()
    { 
         
        // The counter is shared by both arrays, so this test also brings it back into range after
        // switching to a shorter array.
        if (++counter >= (on2 ? sprites2 : sprites).Length)
        {
            counter = 0;
        }
        r.sprite = (on2 ? sprites2 : sprites)[counter];
    }
}
