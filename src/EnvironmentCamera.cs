/*
 * Each LateUpdate copies the game camera's near and far planes and its projection matrix, so this
 * camera renders with the same frustum.
 */
using UnityEngine;

public class EnvironmentCamera : MonoBehaviour 
{
	private Camera cameraComponent;
	
	private void Awake() 
	{
		cameraComponent = GetComponent<Camera>();
	}
	
	private void LateUpdate() 
	{
		Camera gameCamera = GlobalPointer.gameCamera;
		cameraComponent.near = gameCamera.near;
		cameraComponent.far = gameCamera.far;
		cameraComponent.projectionMatrix = gameCamera.projectionMatrix;
	}
}
