/*
 * Drops a rainDrop prefab every third physics step while raining. Each drop starts at a random
 * whole-number x offset from -9 to 8, falls at (1, -10) and gets a lifetime 1.6–1.8 s ahead.
 * darkOn hides the cloud and stops the rain. darkOff shows the cloud and switches the drops to
 * rain2.
 */
using UnityEngine;

public class CloudRainShit : MonoBehaviour {

    public GameObject rainDrop;

    
    private byte count;

    private bool allowedToRain;

    public GameObject rain2;

	void darkOff () {
        GetComponent<SpriteRenderer>().enabled = true;
        allowedToRain = true;

        rainDrop = rain2;
	}

    void darkOn()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        allowedToRain = false;
    }
	
    void Awake()
    {
          allowedToRain = true;
    }
    void Rain()
    {
        GameObject g = Instantiate(rainDrop, transform.position + new Vector3(Random.Range(-9, 9), 0), rainDrop.transform.rotation);
        g.GetComponent<Rigidbody2D>().velocity = new Vector2(1, -10);
        g.GetComponent<RainDrop>().lifeTime = Time.time + Random.Range(1.6f, 1.8f);
    }
    void FixedUpdate()
    {
        if (allowedToRain)
        {
            count++;
            if (count >= 3)
            {
                count = 0;
                Rain();
            }
            
        }
    }
}
