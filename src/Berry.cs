/*
 * When a collision's relative speed exceeds 1, spawns a splatter, stops and slows each evil minion
 * within 3 units, shakes the screen, then destroys itself.
 */
using UnityEngine;

public class Berry : MonoBehaviour {
  public GameObject splatter;

  void Splat()
  {
    Instantiate(splatter, transform.position, Quaternion.identity);
    foreach (EvilMinion m in EvilMinion.evilMinions)
    {
      if (Vector2.Distance(m.transform.position, transform.position) < 3)
      {
        m.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        m.SlowDown();
      }
    }
    Vlambeer.Screenshake(transform.position, 0.3f);
    Destroy(gameObject);
  }

  void OnCollisionEnter(Collision Hit)
  {
    if(Hit.relativeVelocity.magnitude > 1)
    {
      Splat();
    }
  }
}
