/*
 * Each physics step eases the camera toward the bear, leading ahead of its velocity, and applies
 * torque so the camera tilts against horizontal speed. Start places the camera 2 units above the
 * bear, and an intro zooms the orthographic size out to 11. Win only sets the animator's End flag.
 */
using UnityEngine;

public class Camerapan : MonoBehaviour
{
    Transform bear;
    Rigidbody2D br;
    public Animator anim;
    int won;
    bool intro;
    Vector3 depthOffset;
    Camera cam;
    Rigidbody2D r;

    public void Win()
    {
        anim.SetBool("End", true);
    }

    // Use this for initialization
    void Start()
    {
        won = 0;
        bear = RudeBear.Bear.transform;
        br = bear.GetComponent<Rigidbody2D>();
        depthOffset = new Vector3(0, 0, -10);
        r = GetComponent<Rigidbody2D>();
        transform.position = new Vector3(bear.position.x, bear.position.y + 2, transform.position.z);
        cam = GetComponent<Camera>();
        intro = true;
    }

    // Update is called once per frame
    void FixedUpdate()
    {

        Vector3 tsp = bear.position; //target spot
        Vector3 vel = br.velocity;

        if (RudeBear.Bear.rudeYo)
        {
            if(RudeBear.Bear.transform.position.x > 188.93f)
            {
                tsp += new Vector3(3, 3);
            }
        }

        if (RudeBear.Bear.controlMode == 1 || RudeBear.Bear.controlMode == 4)
        {
            vel *= 2;
            tsp += new Vector3(0, 3, 0);
            if (RudeBear.Bear.skulling)
            {
                vel *= 0.8f;
            }
        }
        // Closes 22% of the remaining gap per step; for example, a bear speed of 9 to the right
        // adds 2 units of lead.
        transform.position += (tsp + (vel / 4.5f) + depthOffset - transform.position) * 0.22f;
        float z = br.velocity.x / 30;
        // Wraps the angle difference into about -180..180 so the torque takes the short way; for
        // example, 350 with a target of 0 gives -10.
        var delta = (transform.rotation.eulerAngles.z - z + 180) % 360 - 180;
        GetComponent<Rigidbody2D>().AddTorque(-delta * 2.5f);

        if (intro)
        {
            cam.orthographicSize += (11.0f - cam.orthographicSize ) * 0.1f;
            if(cam.orthographicSize > 10.95f)
            {
                cam.orthographicSize = 11;
                intro = false;
            }
        }
    }
}
