using UnityEngine;

public class DebugBreak : MonoBehaviour
{
	public bool breakAtStart = false;
	
	// Use this for game initialization
	void Awake () {
	}
	
	// Use this for be called every time this script attach is activated
	void OnEnable () {
	}
	
	// Use this for be called every time this script attach is deactivated
	void OnDisable () {
	}
	
	// Use this for initialization
	void Start () {
		// Pauses the editor right after this object's Start runs.
		if (breakAtStart) {
			Debug.Break();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.isEditor) {
			// The back-quote key pauses play, and only while running inside the editor.
			if (Input.GetKeyDown(KeyCode.BackQuote)) {
				Debug.Break();
			}
		}
	}
}
