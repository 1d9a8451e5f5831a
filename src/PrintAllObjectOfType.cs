/*
 * On Start, logs the name of every active Light in the scene, with its object as the log's
 * context.
 */
using UnityEngine;

public class PrintAllObjectOfType : MonoBehaviour {

	void Awake()
	{
		
	}
	
	void OnEnable()
	{

	}
	
	void OnDisable()
	{
		
	}

	void Start ()
	{
		Light[] lights = FindObjectsOfType(typeof(Light)) as Light[];
		foreach(Light light in lights)
		{
			Debug.Log (light.name, light.gameObject);
		}
	}
	
	void Update ()
	{
		
	}
}
