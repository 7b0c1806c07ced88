/*
 * Cat picks its next tree from LinkedTrees; specialLast marks the final tree.
 */
using UnityEngine;

public class CatTree : MonoBehaviour {
  public CatTree[] LinkedTrees;
  public bool specialLast;
}
