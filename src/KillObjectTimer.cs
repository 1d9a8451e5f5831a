using UnityEngine;

//typically used in the particle prefab. 
//put this script into a particle GameObject, set the lifetime and say OK. 
//The script will destroy the GameObject without checking the particle state. 
//Also works in destroying GameObjects that only contain audio.

public class KillObjectTimer : MonoBehaviour
{
    public float timeToLive = 5f;

    void OnEnable()
    {
        // The countdown is scheduled when the object is enabled, so it is destroyed timeToLive
        // seconds later, 5 by default. This happens whether or not the effect has finished.
        Destroy(gameObject, timeToLive);
    }
	
	// Update is called once per frame
	void Update ()
	{
	}
}
