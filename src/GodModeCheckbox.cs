////////////////
//
//Script for setting the godMode ON/OFF checkbox/to the value in debugObject
//
///////////////
using UnityEngine;

/// <summary>
/// Keeps the NGUI checkbox in step with debugObject.godMode both ways, with the debug object
/// holding the value.
/// </summary>
public class GodModeCheckbox : MonoBehaviour 
{
	private UICheckbox checkbox;
	
	private bool firstFrame = true;
	
	
	private void Awake() 
	{
		checkbox = this.GetComponent<UICheckbox>();
		firstFrame = true;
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
		// Pushes the debug value onto the checkbox every frame once NGUI has started it, so a
		// change made elsewhere shows up.
		if(checkbox.isStarted && GlobalPointer.debugObject) 
		{
			if(checkbox.isChecked != GlobalPointer.debugObject.godMode) {
				checkbox.isChecked = GlobalPointer.debugObject.godMode;	
			}
		}
	}
	
	private void LateUpdate() 
	{
		firstFrame = false;
	}
	
	private void SetGodMode(bool gotChecked) 
	{
		// Skips callbacks until the first LateUpdate has run, so a checkbox event raised during
		// startup cannot overwrite godMode.
		if(firstFrame)
			return;
		
		if(GlobalPointer.debugObject) 
		{
			if(gotChecked != GlobalPointer.debugObject.godMode) {
				GlobalPointer.debugObject.godMode = gotChecked;
			}
		}
	}
}
