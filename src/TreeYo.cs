/*
 * In the editor, when doThis is ticked and the object is selected, randomly mirrors it
 * horizontally and gives its CycleSprites one of two sprite sets, then clears doThis.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TreeYo : MonoBehaviour {

	public bool doThis;

	public Sprite[] s1;
	public Sprite[] s2;

	void OnDrawGizmosSelected () {
			if (doThis) {
			transform.localScale = new Vector3(transform.localScale.x*(Random.Range(0, 2)==0 ? -1:1), transform.localScale.y, transform.localScale.z);
			doThis = false;
			int choice = Random.Range(0, 2);
			if (choice == 0)
				GetComponent<CycleSprites>().sprites = s1;
				else
			GetComponent<CycleSprites>().sprites = s2;
			}
	}
}
