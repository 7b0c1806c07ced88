/*
 * Each physics step, places this object vertically at twice its parent's negative world z.
 */
using UnityEngine;

public class TrackHeight : MonoBehaviour {

    void FixedUpdate()
    {
        if (transform.parent != null)
        {
            transform.localPosition = new Vector3(0, -transform.parent.position.z * 2, 0);
        }
    }
}
