////////////////
//
//Script for setting the timeScale slider/to the value in debugObject/to the speed value
//
///////////////
using UnityEngine;

/// <summary>
/// Mirrors forceTimeScaleValue onto the slider's 0..1 range with no scaling.
/// </summary>
public class TimeScaleSlider : MonoBehaviour 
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
			// The first frame after enable loads the stored value into the slider instead of
			// reading the slider.
			if(firstFrame) 
			{
				slider.sliderValue = GlobalPointer.debugObject.forceTimeScaleValue;
				
				firstFrame = false;
			}
			else 
			{
				// The slider only writes the value while forcing is on; otherwise it shows the
				// stored value.
				if(GlobalPointer.debugObject.forceTimeScale) {
					GlobalPointer.debugObject.forceTimeScaleValue = slider.sliderValue;
				}
				else {
					slider.sliderValue = GlobalPointer.debugObject.forceTimeScaleValue;
				}
			}
		}
	}
}
