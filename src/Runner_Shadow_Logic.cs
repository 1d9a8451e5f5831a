/*
 * Every LateUpdate, moves the shadow projector to the tracked bone's x and z and widens its field
 * of view as the bone nears the ground.
 */
using UnityEngine;

public class Runner_Shadow_Logic : MonoBehaviour
{
	public Transform bip01Transform = null;
	public Projector shadowProjector = null;
	public float maxProjectorFov = 45f;
	public float minProjectorFov = 30f;

	public float minYDistance = 0.45f;
	public float maxYDistance = 2f;
	
	void Awake()
	{
	}
	
	void OnEnable()
	{
		
	}
	
	void OnDisable()
	{
	}
	
	// Use this for initialization
	void Start()
	{
		
	}
	void LateUpdate()
	{
		if (!bip01Transform || !shadowProjector)
			return;

		float yDistance = this.bip01Transform.position.y;
		yDistance = Mathf.Clamp (yDistance, this.minYDistance, this.maxYDistance);

		// Height is clamped to 0.45..2 and then inverted. At a y of 0.45 the ratio is 1 and the
		// FOV is 45; at 2 the FOV is 30; at 1.225 it is 37.5.
		float ratio = 1 - (yDistance - this.minYDistance) / (this.maxYDistance - minYDistance);
		float projectorFov = Mathf.Lerp(this.minProjectorFov, this.maxProjectorFov, ratio);
		this.shadowProjector.fieldOfView = projectorFov;

		// Adjust the projector's position to set target for the transform
		Vector3 newProjectorPosition = this.shadowProjector.transform.position;
		newProjectorPosition.x = bip01Transform.position.x;
		newProjectorPosition.z = bip01Transform.position.z;
		this.shadowProjector.transform.position = newProjectorPosition;
	}
}
