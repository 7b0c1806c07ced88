/*
 * Picks one sprite at random from sprites when the object starts.
 */
using UnityEngine;

public class Splat : MonoBehaviour {

    public Sprite[] sprites;

	void Start () {
        GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
    }
}
