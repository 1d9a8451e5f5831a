/*
 * Moves a projectile along the x axis toward the tagged player at 5.5 units per second. Once it
 * has passed behind the player and is outside the game camera's view, it destroys itself.
 */
using UnityEngine;

public class BasicProjectileLogic : MonoBehaviour {
	private Transform runnerTransform = null;
	private Vector3 projectileDirection = Vector3.forward;
	private float projectileSpeed = 5.5f;
	private Renderer projectileRenderer = null;
	
	void Awake () {
		runnerTransform = GameObject.FindGameObjectWithTag(GlobalValues.playerTag).transform;
		projectileRenderer = GetComponentInChildren<Renderer>();
	}
	
	void Start () {
		Vector3 playerPosition = transform.position;
		playerPosition.x = runnerTransform.position.x;
		// Only x differs between the two points, so the direction is (±1,0,0). For example, a
		// projectile at x 10 with the player at x 0 gets (-1,0,0). Equal x values give a zero
		// vector, and the projectile does not move.
		projectileDirection = playerPosition - transform.position;
		projectileDirection = projectileDirection.normalized;
		
	}
	
	void Update () {
		//Move in one direction
		Vector3 currentPosition = transform.position;
		currentPosition += projectileDirection * projectileSpeed * Time.deltaTime;
		transform.position = currentPosition;
		
		// Both conditions must hold, so a projectile never vanishes while it is still on screen.
		if(transform.position.x < runnerTransform.position.x) {
			if(!GlobalUtils.IsObjectVisibleByCamera(projectileRenderer, GlobalPointer.gameCameraFrustumPlanes))
			{
				Destroy(gameObject);
				return;
			}
		}
	}
}
