/*
 * Provides a static screenshake that tilts and shifts the main camera once per call. The instance
 * only records itself and a start time.
 */
using UnityEngine;

public class Vlambeer : MonoBehaviour {
	
	static bool asleep = false;
	static int frames = 0;
	static Vlambeer vlambeer = null;
	
	float vibrationtime;
	float vibrationfactor;
	

	public static void Screenshake(Vector3 position, float magnitude)
	{
		//screen shake
		Vector2 shake = ((Vector2)(position - Camera.main.transform.position)).normalized;
        // Wraps the current tilt and a kick of ±3×magnitude into -180..180, then clamps their sum
        // to ±6 degrees. For example, a level camera, magnitude 1 and a source to the right give a
        // tilt of 3.
        float tiltAmt = Mathf.Clamp((Camera.main.transform.rotation.eulerAngles.z + 180) % 360 - 180 + ((shake.x > 0 ? 1 : -1) * magnitude * 3 + 180) % 360 - 180, -6, 6);
        //lean back thing
        Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0, 0, tiltAmt));
        Vector3 prev = Camera.main.transform.position;
        // Pushes the camera away from the source by magnitude units.
        Vector3 newPos = prev - (Vector3)shake * (magnitude);
        Camera.main.transform.position = newPos;
	}

	// Use this for initialization
	void Start () {
		vlambeer = this;
		vibrationtime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		
        
	}
}
