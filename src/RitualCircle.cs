/*
 * On Start, stores the object's scale and shrinks it to half, with state at 0.
 */
using UnityEngine;

public class RitualCircle : MonoBehaviour {

    Vector3 iScale;
    byte state;

	void Start () {
        iScale = transform.localScale;
        transform.localScale = iScale * 0.5f;
        state = 0;
	}
	
	void FixedUpdate () {

        
    }
}
