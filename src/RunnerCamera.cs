/*
 * Each LateUpdate copies the game camera's projection matrix onto this camera, so both share one
 * projection.
 */
using UnityEngine;

public class RunnerCamera : MonoBehaviour 
{
	private Camera cameraComponent;
	
	private void Awake() 
	{
		cameraComponent = GetComponent<Camera>();
	}
	
	private void LateUpdate() 
	{
		Camera gameCamera = GlobalPointer.gameCamera;
		cameraComponent.projectionMatrix = gameCamera.projectionMatrix;
	}
}
