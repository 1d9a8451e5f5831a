////////////////
//
//Script for setting the godModeSpeed slider/to the value in debugObject/to the speed value
//
///////////////
using UnityEngine;

/// <summary>
/// The slider runs 0..1 as a fraction of runnerMovement.maxSpeedInKph, and godModeSpeed is stored
/// in kph.
/// </summary>
public class GodModeSlider : MonoBehaviour 
{
	private UISlider slider;
	
	private bool firstFrame = true;
	
	private void Awake() 
	{
		slider = this.GetComponent<UISlider>();
	}
	
	private void OnEnable() 
	{
		firstFrame = true;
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
		if(GlobalPointer.debugObject && slider) 
		{
			// For example, godModeSpeed 30 with a max of 60 gives a slider value of 0.5.
			float debugSpeedPercent = GlobalPointer.debugObject.godModeSpeed / GlobalPointer.runnerMovement.maxSpeedInKph;
			
			// On the first frame after enable, the slider takes the stored value and does not
			// write it back.
			if(firstFrame) 
			{
				slider.sliderValue = debugSpeedPercent;

				firstFrame = false;
			}
			else 
			{
				// The slider only drives the speed while god mode is on; otherwise it follows the
				// stored value.
				if(GlobalPointer.debugObject.godMode) {
					GlobalPointer.debugObject.godModeSpeed = slider.sliderValue * GlobalPointer.runnerMovement.maxSpeedInKph;
				}
				else {
					slider.sliderValue = debugSpeedPercent;
				}
			}
		}
	}
}
