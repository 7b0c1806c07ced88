using UnityEngine;

public class MakeInvisible : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Throws if no SpriteRenderer is attached; object stays active, only drawing stops.
        this.GetComponent<SpriteRenderer>().enabled = false;
	}
}
