using UnityEngine;

public class DebugShowCursor : MonoBehaviour
{
	
	/// <summary>
	/// Start and Update are empty, so only the flag is stored.
	/// </summary>
	public bool showCursor = false;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
