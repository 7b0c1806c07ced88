using UnityEngine;

public class BalloonBear : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {

        float moveHorizontal = InputMan.player.GetAxisRaw("Horizontal");
        float moveVertical = InputMan.player.GetAxisRaw("Vertical");
        // Dividing by 0.9 gives full value at 90% stick travel; only the positive side is capped.
        Vector2 move = new Vector2(Mathf.Min(1f,moveHorizontal/0.9f), Mathf.Min(1f, moveVertical/0.9f));
        if (move.magnitude > 1f)
        {
            move = move.normalized;
        }
    }
}
