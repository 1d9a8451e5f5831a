////////////////
//
//Script to allow the projection logic of the Enemy shadow
//
///////////////
using UnityEngine;

/// <summary>
/// Each LateUpdate narrows the shadow projector as the followed transform rises, and keeps the
/// projector under it in x and z.
/// </summary>
public class EnemyShadowLogic : MonoBehaviour 
{
	public Transform transformToFollow;
	public Projector shadowProjector;

	public float maxProjectorFov = 50;
	public float minProjectorFov = 30;

	public bool modifyFarPlane = false;
	public float maxFarPlane = 5;
	public float minFarPlane = 4;

	public float minYDistance = 0;
	public float maxYDistance = 2.0f;
	
	private void Awake() 
	{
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

	private void LateUpdate() 
	{
		if(!transformToFollow || !shadowProjector)
			return;
		
		float yDistanceToUse = transformToFollow.transform.position.y;
		
		yDistanceToUse = Mathf.Clamp(yDistanceToUse, minYDistance, maxYDistance);
		
		// percent is 1 at minYDistance and 0 at maxYDistance. With the defaults, a height of 0.5
		// gives 0.75, a field of view of 45 and, when enabled, a far plane of 4.75.
		float percentIncreasingDistace = 1 - (((float)(yDistanceToUse - minYDistance) / (maxYDistance - minYDistance)));
		
		float fovToWorkWith = Mathf.Lerp(minProjectorFov, maxProjectorFov, percentIncreasingDistace);
		shadowProjector.fieldOfView = fovToWorkWith;
		
		if(modifyFarPlane) {
			float farPlaneToWorkWith = Mathf.Lerp(minFarPlane, maxFarPlane, percentIncreasingDistace);
			shadowProjector.farClipPlane = farPlaneToWorkWith;
		}
		
		// The projector keeps its own height and copies only x and z.
		Vector3 ic = shadowProjector.transform.position;
		
		ic.x = transformToFollow.position.x;
		ic.z = transformToFollow.position.z;
		
		shadowProjector.transform.position = ic;
	}
}
