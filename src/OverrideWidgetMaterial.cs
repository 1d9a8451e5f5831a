/*
 * Every frame, assigns the override material, when one is set, to each UIWidget on this same
 * object; the widgets are cached once in Awake.
 */
using UnityEngine;

public class OverrideWidgetMaterial : MonoBehaviour {

	public Material overrideMaterial;
	
	private UIWidget[] widgetsInObject;
	
	void Awake()
	{
		widgetsInObject = GetComponents<UIWidget>();
	}
	
	void OnEnable()
	{
		
	}
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		if(overrideMaterial)
		{
			foreach(UIWidget widget in widgetsInObject)
			{
				widget.material = overrideMaterial;
			}
		}
	}
}
