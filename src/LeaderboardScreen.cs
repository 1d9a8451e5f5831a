using UnityEngine;

/// <summary>
/// Empty screen component.
/// </summary>
public class LeaderboardScreen : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
	
    }
	
    // Update is called once per frame
    void Update ()
    {
	
    }
}
