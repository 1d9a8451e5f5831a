/*
 * Moves a projectile along x toward the tagged player at 5.5 units per second after first setting
 * its height to 0.25. It destroys itself once it is past the player and outside the camera's view.
 */
using UnityEngine;

public class RollPizzaMovementLogic : MonoBehaviour {
	private float projectileSpeed = 5.5f;
	private float initialYPosition = 0.25f;
	
	private Transform runnerTransform = null;
	private Vector3 projectileDirection = Vector3.forward;
	private Renderer projectileRenderer = null;
	
	void Awake () {
		runnerTransform = GameObject.FindGameObjectWithTag(GlobalValues.playerTag).transform;
		projectileRenderer = GetComponentInChildren<Renderer>();
	}
	
	void Start () {
		Vector3 currentPosition = transform.position;
		currentPosition.y = initialYPosition;
		transform.position = currentPosition;
		// This is read after the height change, so both points share y and z and the direction
		// stays along x only (±1,0,0).
		Vector3 playerPosition = transform.position;
		playerPosition.x = runnerTransform.position.x;
		projectileDirection = playerPosition - transform.position;
		projectileDirection = projectileDirection.normalized;
	}
	
	void Update () {
		//Move in one direction
		Vector3 currentPosition = transform.position;
		currentPosition += projectileDirection * projectileSpeed * Time.deltaTime;
		transform.position = currentPosition;
		
		// The projectile is removed only when it is both behind the player's x and off camera, so
		// it never disappears in view.
		if(transform.position.x < runnerTransform.position.x) {
			if(!GlobalUtils.IsObjectVisibleByCamera(projectileRenderer, GlobalPointer.gameCameraFrustumPlanes))
			{
				Destroy(gameObject);
				return;
			}
		}
	}
}
