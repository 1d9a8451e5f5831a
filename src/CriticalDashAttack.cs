using UnityEngine;
using PathologicalGames;

/// <summary>
/// Critical dash attack is a component for the critical prefab, calls each minigames events and works with delayed camera follow
/// to enable having the camera follow through the critical animation
/// </summary>
public class CriticalDashAttack : MonoBehaviour {
	private Animation cameraAnimation;
	private AnimationState cameraAnimationState;
	private Transform animationTransform;
	
	private Transform gameCameraTransform;
	
	private Quaternion initialGameCameraRotation;
	
	private SpawnPoolObject spawnPoolObjectInfo;
	
	private string spawnedPoolName;
	
	public float[] animPartSpeed;
	
	private int lastZonePressed = 0;
	
	private bool useEnemyCameraDelta = false;
	
	private void Awake() {
		cameraAnimation = GetComponentInChildren<Animation>();
		cameraAnimationState = cameraAnimation[cameraAnimation.clip.name];
		// ClampForever holds the last frame so normalizedTime reaches 1 and Update can despawn the
		// sequence.
		cameraAnimationState.wrapMode = WrapMode.ClampForever;
		animationTransform = cameraAnimation.transform;
	}
	
	private void OnEnable() {
		
	}
	
	private void OnDisable() {
		
	}
	
	private void OnSpawned(string poolName) {
		spawnedPoolName = poolName;
		
		lastZonePressed = 0;
		
		cameraAnimation.Rewind( cameraAnimation.clip.name );
		if(animPartSpeed != null && animPartSpeed.Length > 0) {
			// Zone 0 speed is used from the first frame; with no speeds set the clip's existing
			// speed is kept.
			cameraAnimation[cameraAnimation.clip.name].speed = animPartSpeed[0];
		}
		cameraAnimation.Play( cameraAnimation.clip.name );
		
		gameCameraTransform = GlobalPointer.gameCamera.transform;
		// Stored so the camera can turn back to this rotation once the sequence ends.
		initialGameCameraRotation = gameCameraTransform.rotation;
		
		useEnemyCameraDelta = false;
	}
	
	private void OnDespawned(bool preload) {
		//put camera at enemy camera position + rotation, since that is where it is supposed to be in the game
		if(!preload) {
			GlobalPointer.gameCameraMovement.MoveTo(GlobalPointer.battleManager.enemyCameraPosition, 1f, UITweener.Method.EaseInOut, false);
			GlobalPointer.gameCameraMovement.RotateTo(initialGameCameraRotation, 1f, UITweener.Method.EaseInOut, false);
		}
	}
	
	private void Start() {
	}
	
	private void Update() {
		// The sequence ends as soon as the clamped clip reaches its end.
		if( cameraAnimationState.normalizedTime >= 1.0f ) {
			PoolManager.Pools[spawnedPoolName].Despawn(transform);
		}
	}
	
	/// <summary>
	/// LateUpdate sets the camera per frame (so this will override the game camera movement camera positions since it might be
	/// setup by TweenCallbacks)
	/// </summary>
	private void LateUpdate() {
		Vector3 goalCameraPosition = animationTransform.position;
		// When the animation event turns it on, the enemy's offset shifts the animated camera
		// point so it lines up with the enemy.
		if(useEnemyCameraDelta && GlobalPointer.battleManager.enemyBattleManagerInfo) {
			goalCameraPosition += GlobalPointer.battleManager.enemyBattleManagerInfo.dashAttackLastCameraPositionDelta;
		}
		gameCameraTransform.position = goalCameraPosition;
		// The camera looks along the animated transform's negative forward axis.
		Vector3 cameraForward = animationTransform.TransformDirection( Vector3.forward*-1.0f );
		gameCameraTransform.rotation = Quaternion.LookRotation(cameraForward);
	}
	
	public void OnMinigameFailed() {
		PoolManager.Pools[spawnedPoolName].Despawn(transform);
	}
	
	private void SetAnimSpeedForZone(int zoneIndex) {
		// A zone past the end of the speed array falls back to normal speed 1.
		if(animPartSpeed != null && zoneIndex < animPartSpeed.Length) {
			cameraAnimation[cameraAnimation.clip.name].speed = animPartSpeed[zoneIndex];	
		}
		else {
			cameraAnimation[cameraAnimation.clip.name].speed = 1f;
		}
	}
	
	public void OnNextMinigameZoneHit(int zoneIndex) {		
		lastZonePressed = zoneIndex;
		SetAnimSpeedForZone(zoneIndex);
	}
	
	public void AnimationEvent_PauseAnimUntilNextZoneHit(int zoneIndexToWait) {
		// If the player has not yet reached the awaited zone the clip freezes at speed 0;
		// OnNextMinigameZoneHit resumes it.
		if(zoneIndexToWait > lastZonePressed) {
			cameraAnimation[cameraAnimation.clip.name].speed = 0f; //stops it until next zone hit when the speed will be upped
		}
		else {
			SetAnimSpeedForZone(zoneIndexToWait);
		}
	}
	
	public void AnimationEvent_UseEnemyCameraDelta(bool enable) {
		useEnemyCameraDelta = enable;
	}
}
