using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Reflection;

public class FPSCounter : MonoBehaviour
{
	public bool updateColor = true; 
	public UILabel fpsLabel;
	public float frequency = 0.5f; 
	public int nbDecimal = 1; 
	Color color = Color.green;
	
	float accum;
	int frames;
	
	StringBuilder sFpsBuilder;
	string sFps;
	
	float lastTimeValue;
	
	/// <summary>
	/// Reads StringBuilder's internal string through reflection so the label can reuse it without
	/// allocating new text. If the runtime has no such field, sFps stays null and the label takes
	/// the builder's text instead.
	/// </summary>
	void Awake()
	{
		sFpsBuilder = new StringBuilder(2,2);
		
		FieldInfo field = sFpsBuilder.GetType().GetField("_str", BindingFlags.Instance | BindingFlags.NonPublic);
		if (field != null)
		{
   			sFps = (string)field.GetValue(sFpsBuilder);
		}
	}
	
	void OnEnable()
	{
		if(! fpsLabel)
		{
			UnityEngine.Object.Destroy(this);
		}
	}
	
	void Start () 
	{
		StartCoroutine(FPS());
		
		lastTimeValue = Time.realtimeSinceStartup;
	}
	
	void Update () 
	{
		float tempTime = Time.realtimeSinceStartup;
		// Real time is used so that time scale and pausing do not skew the reading.
		accum +=  tempTime - lastTimeValue;
		lastTimeValue = tempTime;
		
		++frames; 
	}
	
	IEnumerator FPS() 
	{
		while(true)
		{
			// Reports the average over the previous window; above 99 it shows as 99.
			float fps = accum > 0f ? (float)frames / accum : 0f;
		
			sFpsBuilder.Length = 0;
			GlobalUtils.AppendDoubleDigitNumberToStringBuffer(sFpsBuilder, (int)fps);
			
			// At 28 fps or more the colour is green, above 25 yellow, otherwise red.
			color = (fps >=28) ? Color.green : ((fps > 25)? Color.yellow : Color.red);
			
			accum = 0.0f;
			frames = 0;
			
			if(fpsLabel)
			{
				fpsLabel.text = sFps ?? sFpsBuilder.ToString();
				fpsLabel.UpdateColor(color.r, color.g, color.b, color.a);
				fpsLabel.MarkAsChanged();
			}
			
			float yieldEndTime = Time.realtimeSinceStartup + frequency;
			while(Time.realtimeSinceStartup < yieldEndTime)
			{
				yield return null;
				
				// When the frame rate drops below 5, the wait ends early so the readout updates
				// right away.
				if(frames > 0)
				{
					fps = accum > 0f ? (float)frames / accum : 0f;
					
					if(fps < 5) // minimum acceptable fps... user may be in a loading screen or something
					{
						break;
					}
				}
			}
		}
	}
}
