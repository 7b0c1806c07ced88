using UnityEngine;

/// <summary>
/// This script changes the sortingOrder of a sprite to represent where
/// it is in front of or behind other sprites. Higher sortingOrder appears in 
/// front of others. Lower sortingOrder appears behind others.
/// 
/// IMPORTANT:
/// The pivot point for all your sprites needs to be at the feet/base of the sprite. 
/// Otherwise the scripts layering algorithm won't work properly.
/// </summary>
public class AutoSort : MonoBehaviour
{
	//Put this script on Objects which you want to be layered according to their y position.

	//use very large numbers when specifying sortingOrders. such as 10,000 and above or -10,000 and below
	//this allows you to manually use other sortingOrders with other sprites in case you have foreground/background objects
	//that you don't want to calculate by their y position.

	public int mod;

  SpriteRenderer s;
  
  // Use this for initialization
  void Start()
  {
    s = GetComponent<SpriteRenderer>();
    Sort(); //run it once in the beginning so the Object is in correct layer order when Instantiate
  }
  
  
  /// <summary>
  /// Sorts by height relative to the camera, in 0.1-unit steps 100 apart. An object 2.34 above the
  /// camera gets round(23.4) = 23, so -2300 + mod. Keeping mod between -49 and 49 only breaks ties
  /// within a step and never crosses a neighbour.
  /// </summary>
  void Sort()
  {  
    //multiply by 10 so we can have many different distinct values for each y position of our objects
    //then multiply by -100 so that our sortingOrder is reversed; a lower sortingOrder now means 'closer' to back,
    //and higher number means closer to front. 
    s.sortingOrder = Mathf.RoundToInt((transform.position.y - Camera.main.transform.position.y) * 10f)
     * -100 + mod;
  }
  
  
  /// <summary>
  /// Update is called every frame, if the Behaviour is enabled.
  /// </summary>
  void Update()
  {
    // Offscreen objects keep their last order until they are seen again.
    if (s.isVisible) //only need to run this script for objects which are inside the camview. that means if they are rotating outside the camview we dont care at all about their layerorder
    {
      Sort();
    }
  }
}
