/*
 * Holds a pooled prop that eases toward an assigned transform, or slides left off screen and then
 * returns itself to its pool. Assigning transformToFollow restarts the ease timer. Update advances
 * that timer and handles the slide. LateUpdate does the following, and skips it once
 * forceTranslateOffScreen is set so the slide is not overwritten.
 */
using UnityEngine;

public class FoodTruckThrowAwayPretzel : MonoBehaviour
{
	private float timeFollowing = 0.0f;
	
	#region Translate properties
	public float translateOffScreenSpeed = 5.0f;
	#endregion
	
	#region Work properties
	private float interpolationTime = 0.1f;
	
	private Transform _transformToFollow;
	/// <summary>
	/// The setter zeroes timeFollowing, so each new target is approached with a fresh ease, and
	/// clearing it in OnDespawned resets the timer too.
	/// </summary>
	public Transform transformToFollow
	{
		get{ return _transformToFollow; }
		set{ _transformToFollow = value; timeFollowing = 0.0f; }
	}
	
	private Transform cachedTransform;
	
	[HideInInspector]
	public bool forceTranslateOffScreen = false;
	
	private string spawnPoolName;
	#endregion

	#region Unity methods
	void Awake()
	{
		cachedTransform = transform;
	}
	
	void OnSpawned(string poolName)
	{
		forceTranslateOffScreen = false;
		
		spawnPoolName = poolName;
	}
	
	void OnDespawned(bool preload)
	{
		transformToFollow = null;
	}
	
	void Update()
	{
		timeFollowing += Time.deltaTime;
		
		if(forceTranslateOffScreen)
		{	//follow up to x far
			Vector3 currentLocation = cachedTransform.position;
			
			currentLocation.x -= translateOffScreenSpeed * Time.deltaTime;
			
			cachedTransform.position = currentLocation;
			
			if(currentLocation.x < GlobalValues.xNegativeValueOffCamera)
			{
				PoolManager.Pools[spawnPoolName].Despawn(transform);
			}
		}
	}
	
	void LateUpdate()
	{
		if(transformToFollow && !forceTranslateOffScreen)
		{	//follow transform
			// t reaches 1 after interpolationTime. For example, 0.05 s after assignment t is 0.5,
			// and from 0.1 s on the prop lands exactly on the target.
			float t = Mathf.Min(timeFollowing/interpolationTime, 1.0f);
			
			Vector3 myPosition = cachedTransform.position;
			Quaternion myRotation = cachedTransform.rotation;
			
			Vector3 newPosition = Vector3.Lerp(myPosition, transformToFollow.position, t);
			Quaternion newRotation = Quaternion.Lerp(myRotation, transformToFollow.rotation, t);
			
			cachedTransform.position = newPosition;
			cachedTransform.rotation = newRotation;
			cachedTransform.localScale = transformToFollow.localScale;
		}
	}	
	#endregion
}
