/*
 * Destroys the object when darkOn runs; darkOff does nothing.
 */
using UnityEngine;

public class CatVanish : MonoBehaviour
{
  void darkOff()
  {

  }
  void darkOn()
  {
    Destroy(gameObject);
  }
}
