using UnityEngine;

// This class contains all game speed settings. 
public class GameSpeedMananagerLogic : MonoBehaviour 
{
	public float initialPlayerSpeed = 3.0f;
	public float backgroundSpeedDuringObstacle = -15f;
	public float backgroundSpeedDuringFight = -15f;
	public float minimumBackgroundSpeed = -5f;

	// Use this for initialization
	void Awake () 
	{
	
	}

	void OnEnable()
	{}

	void OnDisable()
	{}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public float GetBackgroundSpeed()
	{
		if (GlobalPointer.runnerMovement == null)
		{
			// This is a fallback speed used when no runner is present in the scene.
			return -6f;
		}

		// Fetch the current speed
		float currentBackgroundSpeed = -1 * GlobalPointer.runnerMovement.currentSpeedInKph;

		// Make sure the background speed is at least as low as the minimum
		if (currentBackgroundSpeed > minimumBackgroundSpeed)
		{
			currentBackgroundSpeed = minimumBackgroundSpeed;
		}

		// In case of stopped, slow down the background
		if (GlobalPointer.runnerMovement.targetSpeedInKph <= 0 &&
		    GlobalPointer.runnerMovement.currentSpeedInKph < 1)
		{
			currentBackgroundSpeed = GlobalPointer.runnerMovement.currentSpeedInKph * currentBackgroundSpeed;
		}

		return currentBackgroundSpeed;
	}
}
