using UnityEngine;

/// <summary>
/// Makes the specified UI element follow the target as if the object was in the game world, except this one always has up-right orientation.
/// </summary>

public class UIRelativePositionToTarget : MonoBehaviour
{
	/// <summary>
	/// Target object that this UI element will be positioned over.
	/// </summary>

	[SerializeField]
	[HideInInspector]
	Transform _targetTransform = null;
	
	[SerializeField]
	Camera targetCam;
	
	[SerializeField]
	Camera UICam;
	
	public Transform targetTransform
	{
		get { return _targetTransform; }
		// Changing the target looks up the cameras for both layers again and updates whether this
		// object is active.
		set 
		{ 
			_targetTransform = value;
			
			if(_targetTransform)
			{
				targetCam = NGUITools.FindCameraForLayer(_targetTransform.gameObject.layer);
				UICam = NGUITools.FindCameraForLayer(gameObject.layer); 
			}
			else
			{
				targetCam = null;
				UICam = null;
			}
			
			TestActivate();
		}
	}

	Transform cachedTransform;
	
	bool visibleLastFrame = true;

	void Awake()
	{
		cachedTransform = transform;
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}
	
	void Start()
	{
	}

	void Update()
	{
		if((targetTransform) && (gameObject.active))
		{
			Vector3 pos = targetCam.WorldToViewportPoint(targetTransform.position);

			// A viewport point is visible only in front of the camera (z > 0) and strictly inside
			// 0..1 on both axes.
			bool targetVisible = ( pos.z > 0.0f && 
									pos.x > 0.0f && pos.x < 1.0f && 
									pos.y > 0.0f && pos.y < 1.0f);
			
			if(visibleLastFrame != targetVisible)
			{
				visibleLastFrame = targetVisible;
				
				// Widgets are hidden by disabling them rather than the object, so Update keeps
				// running and can show them again.
				UIWidget[] widgetsOnThisView = gameObject.GetComponentsInChildren<UIWidget>();
				foreach(UIWidget widget in widgetsOnThisView)
				{
					widget.enabled = targetVisible;
				}
			}
			
			if(targetVisible)
			{
				Vector3 newPosition = UICam.ViewportToWorldPoint(pos);
				// The element keeps its own depth in the UI, so only x and y follow the target.
				newPosition.z = cachedTransform.position.z;
				cachedTransform.position = newPosition;
			}
		}
	}
	
	/// <summary>
	/// Deactivates this object once the target has been destroyed or cleared.
	/// </summary>
	void LateUpdate()
	{
		TestActivate();
	}
	
	void TestActivate ()
	{
		if (!targetTransform)
		{
			if (gameObject.active)
			{
				NGUITools.SetActive(gameObject, false);
			}
		}
		else if (!gameObject.active)
		{
			NGUITools.SetActive(gameObject, true);
		}
	}
}
