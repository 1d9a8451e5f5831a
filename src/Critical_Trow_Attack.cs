/*
 * Throws a hat in a straight line at the enemy in slow motion while the game camera travels with
 * it. On a hit against an enemy-tagged collider it plays the hat's hit clip, reports the hit and
 * tweens the camera back. It then despawns itself and fires onCriticalThrowDone. Time.timeScale is
 * lowered in OnSpawned and restored in OnDespawned, so the two must stay paired.
 */
using UnityEngine;
using PathologicalGames;

public class Critical_Trow_Attack : MonoBehaviour {
	/// <summary>
	/// Called by EndCriticalAttack right after the despawn request.
	/// </summary>
	public delegate void CriticalThrowDone();
	
	//For the Hat
	public Transform hatTransform;
	MessageOnTriggerEnter hatMessageOnTriggerEnterComponent;
	private Animation hatAnimationComponent;
	/// <summary>
	/// Captured once in Awake so every spawn starts the hat from the same local spot.
	/// </summary>
	Vector3 initialHatLocalPosition;
	
	//for the Camera
	public Vector3 initialCameraLocalPositionDelta;
	public Vector3 initialCameraRotation;
	
	//both
	private Vector3 targetPosition;
	private Vector3 targetDirection;
	private bool playingHitAnim = false;
	public float movementSpeed = 2.0f;
	public float timeScale = 0.5f;
	/// <summary>
	/// Holds the time scale found at spawn so OnDespawned can put it back.
	/// </summary>
	private float initialTimeScale = 1.0f;
	
	public CriticalThrowDone onCriticalThrowDone;
	
	//rotation data
	private Quaternion gameCameraRotationAtStart;
	
	void Awake() {
		if(hatTransform) {
			initialHatLocalPosition = hatTransform.localPosition;
			hatAnimationComponent =  hatTransform.GetComponentInChildren<Animation>();
			hatMessageOnTriggerEnterComponent = hatTransform.GetComponent<MessageOnTriggerEnter>();
		}
	}
	
	private void OnEnable() {
		
	}

	private void OnSpawned(string poolName) {
		if(hatTransform) {
			hatTransform.localPosition = initialHatLocalPosition;
			
			// Kept before the camera is overridden so ResetGameCamera can tween back to it.
			gameCameraRotationAtStart = GlobalPointer.gameCamera.transform.rotation;
			
			// Example: hat at (0,1,0) with delta (0,0.5,-3) puts the camera at (0,1.5,-3).
			GlobalPointer.gameCamera.transform.position = hatTransform.position + initialCameraLocalPositionDelta;
			GlobalPointer.gameCamera.transform.rotation = Quaternion.Euler(initialCameraRotation);
		}
		
		//Setting the target of hit
		Transform boneTransformTargetForHatAttack = GlobalPointer.battleManager.enemyAnimationPlayer.boneTransformTargetForHatAttack;
		if(boneTransformTargetForHatAttack) {
			// Aims 0.3 above the target bone, or 1.0 above the enemy root when no bone is set.
			targetPosition = boneTransformTargetForHatAttack.position + (new Vector3(0.0f, 0.3f, 0f));
		}
		else {
			targetPosition = GlobalPointer.battleManager.enemyObject.transform.position + (new Vector3(0.0f, 1.0f, 0f));
		}
		
		//sets of the path for the hat
		if(this.hatTransform) {
			targetDirection = targetPosition - hatTransform.position;
			if(this.hatAnimationComponent && this.hatAnimationComponent.clip != null) {
				this.hatAnimationComponent.Play(this.hatAnimationComponent.clip.name);
			}
			if(this.hatMessageOnTriggerEnterComponent) {
				// Added on every spawn and removed in OnDespawned; the -= works because delegates
				// compare equal by target and method.
				this.hatMessageOnTriggerEnterComponent.onTriggerEnter += new MessageOnTriggerEnter.OnTriggerEnterDelegate(OnTriggerEnter);
			}
		}
		else {
			targetDirection = targetPosition - transform.position;
		}
		
		// Normalized so movementSpeed is in units per second: at 2.0 with a time scale of 0.5, the
		// scaled deltaTime moves the hat about 1 unit per real second.
		this.targetDirection.Normalize();
		
		initialTimeScale = Time.timeScale;
		Time.timeScale = timeScale;
		playingHitAnim = false;
	}
	
	private void OnDespawned(bool preload) {
		if(this.hatMessageOnTriggerEnterComponent) {
			hatMessageOnTriggerEnterComponent.onTriggerEnter -= new MessageOnTriggerEnter.OnTriggerEnterDelegate(OnTriggerEnter);
		}
		
		Time.timeScale = initialTimeScale;
	}
	
	private void OnDisable() {
		
	}
	
	void Start () {
	}
	
	void Update () {
		if(hatTransform) {
			if(this.playingHitAnim == false) {
				hatTransform.position += targetDirection*movementSpeed*Time.deltaTime;
			}
		}
		else {
			// Without a hat there is nothing to throw, so the attack ends on its first Update.
			EndCriticalAttack();
		}
		
		if(this.playingHitAnim == false) {
			// Same step as the hat, so the offset set at spawn holds until the hit freezes both.
			GlobalPointer.gameCamera.transform.position += targetDirection*movementSpeed*Time.deltaTime;
		}
	}
	
	void LateUpdate() {
	}

	private void OnTriggerEnter(Collider other) {
		if(other.tag == GlobalValues.enemyTag) {
			//play hit animation
			if(this.hatAnimationComponent) {
				this.hatAnimationComponent.Play("Attack_Throw_Hit_Critical");
				playingHitAnim = true;
				
				GlobalPointer.runnerAttackMinigameThrow.OnHatHitEnemy(other, true);
				
				ResetGameCamera();
				
				// Ends half a second after the hit clip's length, letting the clip finish first.
				Invoke("EndCriticalAttack", this.hatAnimationComponent["Attack_Throw_Hit_Critical"].length + 0.5f);
			}
			else {
				ResetGameCamera();
				EndCriticalAttack();
			}
		}
	}
	
	private void ResetGameCamera() {		
		GlobalPointer.gameCameraMovement.MoveTo(GlobalPointer.battleManager.enemyCameraPosition, 1f, UITweener.Method.EaseInOut, false);
		GlobalPointer.gameCameraMovement.RotateTo(gameCameraRotationAtStart, 1f, UITweener.Method.EaseInOut, false);
	}
	
	private void EndCriticalAttack() {
		// Despawns by a fixed pool name rather than the pool it was spawned from.
		PoolManager.Pools[GlobalValues.criticalAttackSpawnPool].Despawn(transform);
		
		if(onCriticalThrowDone != null) {
			onCriticalThrowDone();
		}
	}
}
