using UnityEngine;

/*
 * This script controls a cat.
 * It cycles between two idle frames, and jumps from tree to tree
 * away from the bear when the bear comes close.
 */
public class Cat : MonoBehaviour
{
  /// <summary>
  /// A jump spans 25 fixed steps. The sine arc peaks near step 12 at about 5 units high.
  /// </summary>
  const float jumpMax = 25;
  SpriteRenderer s;/*This is our instance of a cat specific spriterenderer.
it's a component automatically added when we made our cat
an object with a sprite!*/
  CatTree startTree;
  public CatTree currentTree;
  CatTree desiredTree;
	Vector3 endpos;
  public Sprite s1, s2, jump; //these are sprites that we assigned in the inspector!
                              //for our idle and for our movement.

  bool jumping;
  /// <summary>
  /// A byte is enough because the counter stops at 50 at most.
  /// </summary>
  byte startTime;
  Vector3 startpos;
  float height;
  float desiredY;
  float coolDown;
  bool itsOver;
  public GameObject realCat;

  // Use this for initialization
  void Start()
  {
    s = GetComponent<SpriteRenderer>();
    jumping = false;
    startTime = 0;
    startpos = transform.position;
    startTree = currentTree;
    desiredTree = startTree;
    InvokeRepeating("FrameShift", 0.1f, 0.1f); //we use invokerepeating instead of update
                                                       //this allows it so We don't have to check the time in update forever
  }

  void Jump()
  {
    jumping = true;
    startTime = 0;
    startpos = transform.position;
		// This offset must match the one used for each tree in ChooseTree.
		endpos = (desiredTree.transform.position + new Vector3(1.2f, 12));
		// Stops the idle flip so it does not overwrite the jump sprite.
		CancelInvoke("FrameShift");
    GetComponent<SpriteRenderer>().sprite = jump;
		transform.localScale = new Vector3(endpos.x < startpos.x ? -1 : 1, 1, 1);
  }

  void FrameShift()
  {
    GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite == s1 ? s2 : s1;
  }

  void ChooseTree()
  {
    Vector2 direction;
    // Aims 2.35 above the bear's pivot.
    direction = (RudeBear.Bear.transform.position + new Vector3(0, 2.35f, 0) - transform.position);
    float bearAngle = Mathf.Rad2Deg * Mathf.Atan2(direction.y, direction.x);
    float bigAngle = 0;
    int bigIndex = 0;
    for (int i = 0; i < currentTree.LinkedTrees.Length; i++)
    {
      direction = (currentTree.LinkedTrees[i].transform.position + new Vector3(1.2f, 12) - transform.position);
      float catAngle = Mathf.Rad2Deg * Mathf.Atan2(direction.y, direction.x);
      // Gives the angle between bear and tree directions, from 0 to 180. The widest one wins, so
      // the cat jumps away from the bear. LinkedTrees must not be empty.
      var delta = Mathf.Abs(((bearAngle - catAngle + 180) % 360 + 360) % 360 - 180);
      if (delta > bigAngle)
      {
        bigIndex = i;
        bigAngle = delta;
      }
    }
    desiredTree = currentTree.LinkedTrees[bigIndex];
  }

  void OnTriggerEnter2D(Collider2D Hit)
  {
	  // Waits 0.1 s after landing before the next jump.
	  if (!itsOver && !jumping && Time.time - coolDown > 0.1f && Hit.gameObject == RudeBear.Bear.gameObject)
    {
      ChooseTree();
      Jump();
    }
  }
	void OnTriggerStay2D(Collider2D Hit)
	{
	  // Lets a bear that stays inside the trigger set off another jump once the cooldown passes.
	  OnTriggerEnter2D(Hit);
	}

	void darkOff()
  {
    
  }
  void darkOn()
  {
    Destroy(gameObject);
  }

  /// <summary>
  /// Hides and disables this cat, leaving realCat in its place.
  /// </summary>
  void Finish()
  {
    itsOver = true;
    GetComponent<SpriteRenderer>().enabled = false;
    GetComponent<Collider2D>().enabled = false;
    Instantiate(realCat, transform.position, transform.rotation);
  }

  void FixedUpdate()
  {
    if (!itsOver && jumping)
    {
      startTime++;
      height = Mathf.Sin(startTime * Mathf.PI / jumpMax) * 5;
      // Moves in a straight line by startTime/25, e.g. 20% at step 5.
      Vector2 coord = startpos + (endpos - startpos) * startTime / jumpMax;
      transform.position = new Vector3(coord.x, coord.y + height, 0);
      // Leaving a specialLast tree takes 50 steps. The path carries on to twice the distance and
      // dips below the line as the sine turns negative.
      if (startTime >= (currentTree.specialLast? 50 : jumpMax))
      {
        InvokeRepeating("FrameShift", 0, 0.1f);
        jumping = false;
        coolDown = Time.time;
        currentTree = desiredTree;
        // Landing on a specialLast tree ends the chase.
        if(currentTree.specialLast)
        {
          Finish();
        }
      }
    }
  }
}
