/*
 * Steers a skull's Rigidbody2D from the player's raw axes, easing its velocity toward a fixed
 * speed in the last input direction, and flips and wobbles the sprite transform s to match.
 */
using UnityEngine;

public class SkullControl : MonoBehaviour {

    const float velMag = 24f;

	public static Rigidbody2D r;
	public Transform s;
	Vector2 lastDirection;

	public static Transform skull;

    private int wiggle;

    void Awake()
    {
        skull = transform;
    }

	void Start () {
		r = GetComponent<Rigidbody2D>();
		lastDirection = new Vector2(0f, -0.3f);
        wiggle = 0;
	}
	
	void FixedUpdate () {
        float h = InputMan.player.GetAxisRaw("Horizontal");
        float v = InputMan.player.GetAxisRaw("Vertical");
		Vector2 newDirection = new Vector2(h, v);
		if (newDirection.magnitude > 0.1f)
		{
			lastDirection = newDirection.normalized;
		}
        // Closes 15% of the gap each step. From rest with the initial (0,-0.3), the first step
        // gives velocity (0,-1.08).
        r.velocity += ( lastDirection * velMag - r.velocity) * 0.15f;

		if (Mathf.Abs(r.velocity.x) > 1f)
		{
			// Flips when the scale sign matches the motion sign, so positive x scale goes with
			// leftward motion. The 1-unit threshold ignores slow drift.
			if ((s.localScale.x > 0) == (r.velocity.x < 0))
			{
				s.localScale = new Vector3(-s.localScale.x, s.localScale.y, s.localScale.z);
			}
        }

        wiggle++;
		float degree = 40f * Mathf.Sin(Mathf.PI * wiggle / 18f) * Mathf.Cos(Mathf.PI * wiggle / 7f) * Mathf.Cos(Mathf.PI * wiggle / 5f);
		
		Quaternion quad = Quaternion.Euler(0f, 0f, degree);
		s.rotation = Quaternion.Slerp(s.rotation, quad, 0.2f);
	}
}
