/*
 * Drifts the shared static wind toward a random horizontal target and points the sock along it.
 * After reaching the target it picks a new one within two seconds, and rockets read this wind
 * every frame.
 */
using System;
using UnityEngine;

public class WindSock : MonoBehaviour
{
    private Vector3 dest;
    public static Vector3 wind;
  
	// Use this for initialization
    void Start()
    {
        PickNewDest();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    // Moving at 0.2 units per second, a change from one heading to the opposite one (distance
	    // 2) takes 10 seconds.
	    wind = Vector3.MoveTowards(wind, dest, Time.deltaTime * 0.2f);
	    transform.forward = wind;
        if (wind == dest)
	        Invoke("PickNewDest", UnityEngine.Random.Range(0f, 2.0f));
	}

    void PickNewDest()
    {
        dest = UnityEngine.Random.onUnitSphere;
        // Zeroing y keeps the wind horizontal, with a length of at most 1.
        dest.Scale(new Vector3(1,0,1));
    }
}
