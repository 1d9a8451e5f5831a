using UnityEngine;

/// <summary>
/// Runs the obstacle section of a run; GameManagerLogic enables it only in obstacle mode.
/// </summary>
public class ObstacleManagerLogic : MonoBehaviour
{
	public Vector3 obstacleCameraPosition;
	public float obstacleCameraMoveInDuration = 1.0f;
}
