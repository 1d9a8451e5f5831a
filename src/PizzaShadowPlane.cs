/*
 * Every Unity callback here is empty, so the component adds no behaviour.
 */
using UnityEngine;

public class PizzaShadowPlane : MonoBehaviour 
{	
	#region Unity methods
	void Awake()
	{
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
	#endregion
}
