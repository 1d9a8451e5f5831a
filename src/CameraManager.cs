/*
 * Holds inspector references to five cameras. Awake reads each one's depth into a local value that
 * is not stored, so every field must be assigned before the object wakes or the depth read fails.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour 
{
	public Camera characterCamera;
	public Camera environmentCamera;
	public Camera battleBackgroundCamera;
	public Camera hudCamera;
	public Camera debugHudCamera;
	
	private void Awake() 
	{
		//Check the cameras depth
		float depth = 0.0f;
		if(characterCamera.depth > depth) {
			depth = characterCamera.depth;
		}
		
		if(environmentCamera.depth > depth) {
			depth = characterCamera.depth;
		}
		
		if(battleBackgroundCamera.depth > depth) {
			depth = characterCamera.depth;
		}
		
		if(hudCamera.depth > depth) {
			depth = characterCamera.depth;
		}
		
		if(debugHudCamera.depth > depth) {
			depth = characterCamera.depth;
		}
	}
	
	private void OnEnable() 
	{
		
	}
	
	private void OnDisable() 
	{
		
	}
	
	// Use this for initialization
	private void Start () 
	{
	}
	
	// Update is called once per frame
	private void Update () 
	{	
	}
}
