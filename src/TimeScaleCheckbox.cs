////////////////
//
//Script for setting the Time ON/OFF checkbox/to the value in debugObject
//
///////////////
using UnityEngine;

/// <summary>
/// Keeps the NGUI checkbox in step with debugObject.forceTimeScale both ways, with the debug object
/// holding the value.
/// </summary>
public class TimeScaleCheckbox : MonoBehaviour 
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
		if(checkbox.isStarted && GlobalPointer.debugObject) 
		{
			if(checkbox.isChecked != GlobalPointer.debugObject.forceTimeScale) {
				checkbox.isChecked = GlobalPointer.debugObject.forceTimeScale;	
			}
		}
	}
	
	private void LateUpdate() 
	{
		firstFrame = false;
	}
	
	private void SetTimeScale(bool gotChecked) 
	{
		// Ignores checkbox events until the first LateUpdate, so startup notifications cannot
		// change forceTimeScale.
		if(firstFrame)
			return;
		
		if(GlobalPointer.debugObject) 
		{
			if(gotChecked != GlobalPointer.debugObject.forceTimeScale) {
				GlobalPointer.debugObject.forceTimeScale = gotChecked;
			}
		}
	}
}
