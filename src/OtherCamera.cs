/*
 * Each LateUpdate copies the game camera's projection matrix onto this object's camera, so both
 * project alike.
 */
using UnityEngine;

public class OtherCamera : MonoBehaviour 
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
