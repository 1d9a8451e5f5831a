using UnityEngine;

/// <summary>
/// Scale a widget based on another WIDGET's dimensions. 
/// </summary>

[AddComponentMenu("NGUI/UI/ScaleWidthBasedOnWidget"), ExecuteInEditMode]
public class UIScaleBasedOnChildWidget : MonoBehaviour
{
	public enum UIScaleType
	{
		Crop = 0,
		FitOnScreen = 1,
	}

	Transform mTrans;
	public UIWidget childWidget; // the widget to base the scale on
	UIRoot mRoot;	// the UIRoot reference
	public UIScaleType scaleType = UIScaleType.Crop; // the scale type of the scaling
	public float maxScaleValue = 1f; // max scale value. If the new calculate scale is beyond the max value, it equals the max value

	void Awake ()
	{
	}
	
	void OnEnable ()
	{ 
		// OnEnable runs before Start, so the root is looked up here to let the scale apply on the
		// same frame the component is enabled.
		Start();
		UpdateTransform();
	}
	
	void OnDisable () 
	{
	}
	
	void Start ()
	{
		mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
	}

	void Update ()
	{
		UpdateTransform();
	}
	
	void UpdateTransform ()
	{
		// Looked up again while missing, so a UIRoot parent added later is still picked up.
		if (!mRoot) mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		
		if (!childWidget) return;
		
		if (mTrans == null)
		{
			mTrans = transform;
		}
		
		// Only x and y are replaced; z keeps its current value.
		Vector3 scale = mTrans.localScale;
		
		// scale it on width
		if (scaleType == UIScaleType.Crop)
		{
			// calculate aspect ratios
			float screenAspect = (float)(Screen.width) / Screen.height;
			float widgetAspect = childWidget.transform.localScale.x / childWidget.transform.localScale.y;
			
			if (screenAspect > widgetAspect)
			{
				// Example: a 16:9 screen (1.78) with a 4:3 widget (1.33) gives 1.33, capped by
				// maxScaleValue, so the default of 1 never enlarges.
				var newScaleValue = Mathf.Min(screenAspect / widgetAspect, maxScaleValue);
				scale.x = newScaleValue;
				scale.y = newScaleValue;
			}
			else
			{
				scale.x = 1f;
				scale.y = 1f;
			}
		}
		else if (scaleType == UIScaleType.FitOnScreen)
		{
			var widthRatio = Screen.width / childWidget.transform.localScale.x;
			var heightRatio = Screen.height / childWidget.transform.localScale.y;
			
			scale.x = 1f;
			scale.y = 1f;
			
			// This branch uses pixel ratios and is not capped by maxScaleValue.
			if (mRoot && mRoot.automatic)
			{
				// scale it on both
				var finalScaleValue = Mathf.Min(widthRatio, heightRatio);
				scale.x = finalScaleValue;
				scale.y = finalScaleValue;
			}
			else
			{
				// calculate aspect ratios
				float screenAspect = (float)(Screen.width) / Screen.height;
				float widgetAspect = childWidget.transform.localScale.x / childWidget.transform.localScale.y;
				
				if (screenAspect < widgetAspect)
				{
					// Shrinks below 1 without a cap; a 4:3 screen with a 16:9 widget gives 0.75.
					scale.x = screenAspect / widgetAspect;
					scale.y = screenAspect / widgetAspect;
				}
				else
				{
					var newScaleValue = Mathf.Min(screenAspect / widgetAspect, maxScaleValue);
					scale.x = newScaleValue;
					scale.y = newScaleValue;
				}
			}
		}
		
		mTrans.localScale = scale;
	}
}
