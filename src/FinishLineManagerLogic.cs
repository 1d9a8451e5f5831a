/*
 * Spawns a finish line from the background pool and starts the runner's and the camera's finish
 * animations as the runner approaches it. The line is placed at the distance the background covers
 * in the time the runner needs to finish at the current speed. Each Update compares that remaining
 * time with each animation's length. When a collider tagged as a player bone enters the line's
 * trigger, the game manager ends finish-line mode.
 */
using UnityEngine;

public class FinishLineManagerLogic : MonoBehaviour
{
	#region member variables
	public FinishLine finishLinePrefab;
	
	private FinishLine spawnedFinishLine;
	
	/// <summary>
	/// Length of the runner's FinishLine clip, read when the line spawns.
	/// </summary>
	private float playerFinishLineAnimationTime;
	private bool playedFinishLineAnimation;
	
	private float cameraFinishLineAnimationTime;
	private bool playedFinishLineCameraAnimation;
	#endregion
	
	#region monobehaviour
	// Use this for initialization
	void Awake ()
	{
	}
	
	void OnEnable() {
	}
	
	void OnDisable() {
		if (spawnedFinishLine) {
			PhysicsDelegate triggerPhysics = spawnedFinishLine.GetComponent<PhysicsDelegate>();
			if (triggerPhysics) {
				triggerPhysics.onTriggerEnter -= OnFinishLineTriggerEnter;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Example: a 1.5 s clip starts once the runner is 1.5 s from finishing at the current
		// speed. Each flag limits its animation to one play per spawned line.
		if (!playedFinishLineAnimation && GlobalPointer.runnerMovement.TimeForPlayerToFinishAtCurrentSpeed() <= playerFinishLineAnimationTime) {
			GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.FinishLine, false);
			playedFinishLineAnimation = true;
		}
		
		if (!playedFinishLineCameraAnimation && GlobalPointer.runnerMovement.TimeForPlayerToFinishAtCurrentSpeed() <= cameraFinishLineAnimationTime) {
			GlobalPointer.gameCameraMovement.PlayFinishAnimation();
			playedFinishLineCameraAnimation = true;
		}
	}
		
	void LateUpdate () {
		// The line is spawned in the first LateUpdate that finds no line held.
		if (spawnedFinishLine == null) {
			Transform spawnFinishLineTransform = PoolManager.Pools[GlobalValues.backgroundSpawnPool].Spawn(finishLinePrefab.transform, finishLinePrefab.transform.position, finishLinePrefab.transform.rotation);
			if (spawnFinishLineTransform) {
				spawnedFinishLine = spawnFinishLineTransform.GetComponent<FinishLine>();
				PhysicsDelegate triggerPhysics = spawnedFinishLine.GetComponent<PhysicsDelegate>();
				if (triggerPhysics) {
					triggerPhysics.onTriggerEnter += OnFinishLineTriggerEnter;
				}
				
				Vector3 position = spawnFinishLineTransform.position;
				
				playerFinishLineAnimationTime = GlobalPointer.runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.FinishLine).length;
				playedFinishLineAnimation = false;
				
				cameraFinishLineAnimationTime = GlobalPointer.gameCameraMovement.GetFinishAnimationState().length;
				playedFinishLineCameraAnimation = false;
				
				//Time for player to arrive at the position of the finish line.
				float playerFinishLineProjectedTime = GlobalPointer.runnerMovement.TimeForPlayerToFinishAtCurrentSpeed();
				
				// Example: a background speed of -10 units/s (Abs drops the sign) and 4 s to
				// finish put the line at x = 40.
				position.x = Mathf.Abs(GlobalPointer.gameSpeedManager.GetBackgroundSpeed()) * playerFinishLineProjectedTime;
				
				spawnFinishLineTransform.position = position;
			}
		}
	}
	#endregion

	void OnFinishLineTriggerEnter(Collider other) {
		if (other.tag == GlobalValues.playerBoneTag) {
			GlobalPointer.gameManager.EndFinishLineMode();
		}
	}
	
}
