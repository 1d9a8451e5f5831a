using UnityEngine;

/// <summary>
/// Boss state machine: moves in from the right, alternates gun and dash attacks on enemy turns,
/// then moves out when the finish line is reached or after each final-boss attack.
/// </summary>
public class SquirtGun_AttackLogic : EnemyAttackLogic
{
	private float 				deltaSinceLastAttack;

	//health bar position
	public GameObject healthUI_Position;
		
	private SquirtGun_AnimationPlayer animationPlayer;
	private SquirtGun_GunAttack gunAttackComponent;

	public Transform dashAttackColliderAttachBone;	
	public Transform bip01Bone;

	private Transform dashAttackSphereColliderTransform;
	public GameObject hitEffectDashFrontPrefab;
	public GameObject hitEffectDashBackPrefab;

	private SquirtGunAttackState currentAttackState;
	private SquirtGunAttackState lastAttackType;

	/// <summary>
	/// Count of consecutive attacks of lastAttackType; reset to 1 whenever the type changes.
	/// </summary>
	private int numberDuplicateAttack;

	private EnemyHealthLogic healthLogic;
	
	//offscreen x position when squirt gun will start moving in from
	public float xPositionOffScreen = 10.0f;
	public float xPositionOffScreenFinalBoss = 16.0f;
	
	//starting position for squirt gun
	public float xPositionAtStart = 3.5f;
	
	//moving in speed in units per second
	public float movingInSpeed = -7.0f;
		
	//delay in seconds before going to the next attack
	public float delayBetweenAttack = 0.1f;
	
	//number of duplicate attack before switching attack type
	public int maxDuplicateAttackAllowed = 3;

	public float timeBeforeStartingDashCamera = 0.15f;
	
	public UITweener.Method cameraMoveMethod = UITweener.Method.EaseInOut;

	//the duration of the position and rotation moveto for the camera during the dash attack state
	public Vector3 cameraPositionDuringDash = new Vector3(0.0f, 1.15f, -13.0f);
	public Vector3 cameraRotationDuringDash = new Vector3(0.0f, 0.0f, 0.0f);
	public float cameraMoveTimeDuringDash = 2.0f;
		
	/// <summary>
	/// Set by animation events during the dash clip, so the hit reaction matches the side the
	/// player is struck from.
	/// </summary>
	private bool dashingFront = true;

	//percentage of chance to get a dash attack
	public float dashAttackPercent = 0.5f;	
	
	//every time we get the same attack, this chance percent is different
	//if the attack is a dash, chance will be lower by this amount and if the attack is a gun attack
	//the chance will be higher by this amount
	public float dashAttackChanceIncrement = 0.25f;

	//sound effect to play when the squirt gun is moving in
	public AudioClip movingInSFX;

	private bool finishLineReached;
	
	/// <summary>
	/// Position saved before hiding far off camera, restored when the final boss order arrives.
	/// </summary>
	private Vector3 waitingForBossOrderPosition;
	
	private enum SquirtGunAttackState
	{
		MovingIn,
		WaitingForAttack,
		GunAttack,	
		DashAttack,
		MovingOut,
		WaitForFinalBossOrder,
		WaitingForFinishLine,
	}
	
	// Use this for initialization
	void Awake () 
	{
		//find game objects and other required components
		animationPlayer = GetComponent<SquirtGun_AnimationPlayer>();
		gunAttackComponent =  GetComponent<SquirtGun_GunAttack>();

		healthLogic = GetComponent<EnemyHealthLogic>();

		//try to find the Bip01 bone in self or children
		if(bip01Bone == null)
		{
			Transform[] allTransforms = GetComponentsInChildren<Transform>();
			foreach (Transform t in allTransforms)
			{
				if(t.name == "Bip01")
				{
					bip01Bone = t;
					break;
				}
			}
			
			if(bip01Bone == null)
			{
				Debug.LogError("Can't find the bip 01 bone for the squirt gun enemy");
				bip01Bone = transform;
			}
		}
	}
	
	void OnEnable()
	{
		// Final boss mode hides this enemy until ReceiveFinalBossOrder; otherwise it starts moving
		// in right away.
		if(GlobalPointer.battleManager.isFinalBoss)
		{
			//start of final battle, using another character order
			currentAttackState = SquirtGunAttackState.WaitForFinalBossOrder;
		}
		else
		{
			currentAttackState = SquirtGunAttackState.MovingIn;
		}
		
		// MovingIn is never chosen as an attack, so the first real attack always counts as a new
		// type.
		lastAttackType = SquirtGunAttackState.MovingIn;
		numberDuplicateAttack = 0;
		
		//set position off screen on the right
		Vector3 position = transform.position;
		if(GlobalPointer.battleManager.isFinalBoss)
		{
			position.x = xPositionOffScreenFinalBoss;			
		}
		else
		{
			position.x = xPositionOffScreen;			
		}
		transform.position = position;
	}
	
	void OnDisable()
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		if(GlobalPointer.battleManager.isFinalBoss)
		{
			GoToWaitForFinalBossOrder();
		}
		else
		{
			GoToMovingInState();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch (currentAttackState) 
		{
		case SquirtGunAttackState.MovingIn:
			UpdateMovingInState();
			break;
		case SquirtGunAttackState.WaitingForAttack:
			UpdateWaitingForAttackState();
			break;
		case SquirtGunAttackState.DashAttack:
			UpdateDashAttack();
			break;
		case SquirtGunAttackState.GunAttack:
			UpdateGunAttack();
			break;
		case SquirtGunAttackState.MovingOut:
			UpdateMovingOutState();
			break;
		case SquirtGunAttackState.WaitForFinalBossOrder:
			UpdateWaitForFinalBossOrder();
			break;
		}
	}
	
	#region moving in state

	private void GoToMovingInState()
	{
		currentAttackState = SquirtGunAttackState.MovingIn;
		
		healthLogic.SetHealthUIPositionObject(healthUI_Position, true);

		if(movingInSFX)
		{
			GlobalPointer.audioListenerManager.PlaySFX(movingInSFX);
		}
	}
	
	private void UpdateMovingInState()
	{
		// movingInSpeed is negative, so x decreases each frame toward xPositionAtStart.
		float horizontalSpeed = movingInSpeed * Time.deltaTime;

		Vector3 position = transform.position;
		position.x += horizontalSpeed;
		transform.position = position;
		
		//check if finish walk
		if(transform.position.x <= xPositionAtStart)
		{
			position.x = xPositionAtStart;
			transform.position = position;
			
			EndMovingInState();
		}
	}
	
	private void EndMovingInState()
	{
		healthLogic.SetHealthUIPositionObject(healthUI_Position, false);
		
		GoToWaitingForAttackState();
	}
	
	#endregion
	
	#region waiting for attack state

	private void GoToWaitingForAttackState()
	{
		currentAttackState = SquirtGunAttackState.WaitingForAttack;
		
		//set idle animation
		animationPlayer.RequestCrossfade(SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunIdle, false);
	}
	
	private void UpdateWaitingForAttackState()
	{
		// Only acts during the enemy turn; the timer below does not advance in other turns.
		if(GlobalPointer.battleManager.currentBattleTurn != BattleManagerLogic.BattleTurnType.EnemyTurn)
		{
			return;
		}
		
		// The finish line is checked only on the enemy turn, so the exit waits for that turn to
		// come.
		if(finishLineReached)
		{
			GlobalPointer.gameCameraMovement.MoveTo(GlobalPointer.obstacleManager.obstacleCameraPosition, GlobalPointer.obstacleManager.obstacleCameraMoveInDuration, UITweener.Method.EaseInOut);

			GoToMovingOutState();			
			return;			
		}

		deltaSinceLastAttack += Time.deltaTime;
		if(deltaSinceLastAttack >= delayBetweenAttack)
		{
			deltaSinceLastAttack = 0.0f;

			//choose an attack
			SquirtGunAttackState nextAttack = ChooseDashOrGunAttack();

			if(nextAttack == SquirtGunAttackState.DashAttack)
			{
				GoToDashAttackState();
			}
			else
			{
				GoToGunAttackState();
			}
		}
	}

	/// <summary>
	/// Picks dash or gun and updates the duplicate counter. After maxDuplicateAttackAllowed repeats
	/// the other type is forced. Before that, each repeat shifts the dash chance away from the
	/// repeated type: with 0.5 base and 0.25 increment, after two gun attacks dash chance is 0.5 +
	/// 2*0.25 = 1.0, and after two dashes it is 0.0.
	/// </summary>
	private SquirtGunAttackState ChooseDashOrGunAttack()
	{
		SquirtGunAttackState nextAttack = SquirtGunAttackState.GunAttack;

		//first check if we have reached the maximum
		if(numberDuplicateAttack >= maxDuplicateAttackAllowed)
		{
			//maximum attack, get the other attack type
			if(lastAttackType == SquirtGunAttackState.GunAttack)
			{
				nextAttack = SquirtGunAttackState.DashAttack;
			}
			else
			{
				nextAttack = SquirtGunAttackState.GunAttack;
			}
		}
		else
		{		
			//check which attack is going to be choosen
			float dashAttackChance = dashAttackPercent;
			
			if(numberDuplicateAttack > 0)
			{
				float chance = numberDuplicateAttack * dashAttackChanceIncrement;
				
				//if the last attack was a dash attack, decrease chance instead of increasing
				if(lastAttackType == SquirtGunAttackState.DashAttack)
				{
					chance *= -1.0f;
				}
				
				dashAttackChance += chance;
			}
			
			// Clamp keeps the chance in [0,1] when increments push it past either bound.
			dashAttackChance = Mathf.Clamp(dashAttackChance, 0.0f, 1.0f);
			float randomChance = UnityEngine.Random.value;
			
			if(randomChance < dashAttackChance)
			{
				nextAttack = SquirtGunAttackState.DashAttack;
			}
		}

		//check if we attack the same type
		if(nextAttack == lastAttackType)
		{
			numberDuplicateAttack ++;
		}
		else
		{
			lastAttackType = nextAttack;
			numberDuplicateAttack = 1;
		}
		
		return nextAttack;
	}
	
	private void GoToGunAttackState()
	{
		// Subscribed per attack and removed in OnGunAttackDone, so the handler never stacks across
		// attacks.
		gunAttackComponent.onAttackDone += OnGunAttackDone;
		gunAttackComponent.ActivateAttack();
		
		currentAttackState = SquirtGunAttackState.GunAttack;
	}
	
	private void UpdateGunAttack()
	{
		//nothing to do here, ending function is called through events
	}
	
	private void OnGunAttackDone()
	{
		gunAttackComponent.onAttackDone -= OnGunAttackDone;
		gunAttackComponent.DeactivateAttack();

		GoToEndGunAttack();
	}
	
	private void GoToEndGunAttack()
	{
		if(!GlobalPointer.battleManager.isFinalBoss)
		{
			//done with the battle turn for this enemy, manually set turn to WaitTurn otherwise it can trigger a new attack
			GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.EnemyTurn, true);
			// The turn waits, so Update does not start a new attack in the meantime, and after the
			// delay the wait ends into the runner's turn.
			Invoke("CancelWaitTurnAfterGunAttack", 0.5f);
			
			GoToWaitingForAttackState();		
		}
		else
		{
			GoToMovingOutState();
		}
	}

	private void CancelWaitTurnAfterGunAttack()
	{
		GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.WaitTurn, false);
	}
	
	#endregion

	#region dash attack state

	private void GoToDashAttackState()
	{
		currentAttackState = SquirtGunAttackState.DashAttack;
				
		//set dash animation
		animationPlayer.RequestCrossfade(SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunAttackDash, false);
		
		//delay camera move
		Invoke("MoveCameraDuringDash", timeBeforeStartingDashCamera);
		
		// The pooled sphere collider follows the attach bone and forwards its trigger to
		// OnTriggerEnter; it is unsubscribed and despawned in EndDashAttackState.
		dashAttackSphereColliderTransform = PoolManager.Pools[GlobalValues.colliderSpawnPool].Spawn(GlobalPointer.prefabContainer.enemyAttackSphereColliderDelegate.transform);
		if(dashAttackSphereColliderTransform != null)
		{
			dashAttackSphereColliderTransform.position = dashAttackColliderAttachBone.position;
			dashAttackSphereColliderTransform.GetComponent<SphereCollider>().radius = 0.25f;
			dashAttackSphereColliderTransform.GetComponent<PhysicsDelegate>().onTriggerEnter += OnTriggerEnter;
			dashAttackSphereColliderTransform.GetComponent<FollowTransform>().transformToFollow = dashAttackColliderAttachBone;		
		}
	}

	private void UpdateDashAttack()
	{
		AnimationState state = animationPlayer.GetAnimationState(SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunAttackDash);

		// The dash ends when its animation state stops playing, not by a timer.
		if(!state.enabled)
		{
			EndDashAttackState();
		}
	}
	
	private void EndDashAttackState()
	{		
		if(dashAttackSphereColliderTransform != null)
		{
			dashAttackSphereColliderTransform.GetComponent<PhysicsDelegate>().onTriggerEnter -= OnTriggerEnter;
			PoolManager.Pools[GlobalValues.colliderSpawnPool].Despawn(dashAttackSphereColliderTransform);
			dashAttackSphereColliderTransform = null;
		}

		//move camera back
		GlobalPointer.gameCameraMovement.MoveTo(GlobalPointer.battleManager.enemyCameraPosition, cameraMoveTimeDuringDash, cameraMoveMethod);
		GlobalPointer.gameCameraMovement.RotateTo(Vector3.zero, cameraMoveTimeDuringDash, cameraMoveMethod);

		if(!GlobalPointer.battleManager.isFinalBoss)
		{
			//done with the battle turn for this enemy, manually set turn to WaitTurn otherwise it can trigger a new attack
			GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.EnemyTurn, true);
			// The WaitTurn reset waits for the camera to finish moving back to the enemy view.
			Invoke("CancelWaitTurnAfterDashAttack", cameraMoveTimeDuringDash);

			GoToWaitingForAttackState();
		}
		else
		{
			GoToMovingOutState();
		}
	}

	private void CancelWaitTurnAfterDashAttack()
	{
		GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.WaitTurn, false);
	}
	
	private void MoveCameraDuringDash()
	{
		GlobalPointer.gameCameraMovement.MoveTo(cameraPositionDuringDash, cameraMoveTimeDuringDash, cameraMoveMethod);
		GlobalPointer.gameCameraMovement.RotateTo(cameraRotationDuringDash, cameraMoveTimeDuringDash, cameraMoveMethod);
	}
	
	#region AnimationEvent - called when showing front attack

	private void AnimationEvent_SetDashFront()
	{
		dashingFront = true;
	}
	
	#endregion

	#region AnimationEvent - called when showing back attack

	private void AnimationEvent_SetDashBack()
	{
		dashingFront = false;
	}
	
	#endregion
	
	private void OnTriggerEnterDashAttack(Collider other)
	{
		//check if we hit the player and not its equipement
		if(other.tag == GlobalValues.playerBoneTag)
		{
			if(!dashingFront)
			{
				GlobalPointer.runnerDefenseLogic.SquirtGunDashAttackHit(true);

				if(hitEffectDashBackPrefab)
				{
					PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectDashBackPrefab.transform, dashAttackColliderAttachBone.position, hitEffectDashBackPrefab.transform.rotation);
				}
			}
			else
			{
				GlobalPointer.runnerDefenseLogic.SquirtGunDashAttackHit(false);

				if(hitEffectDashFrontPrefab)
				{
					PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectDashFrontPrefab.transform, dashAttackColliderAttachBone.position, hitEffectDashFrontPrefab.transform.rotation);
				}
			}
		}
	}
	#endregion

	#region moving out state

	/// <summary>
	/// Also raises onFinalBossAttackDone, so the final-boss sequence learns this character's attack
	/// is over.
	/// </summary>
	private void GoToMovingOutState()
	{
		currentAttackState = SquirtGunAttackState.MovingOut;
		
		//set idle animation
		animationPlayer.RequestCrossfade(SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunIdle, false);
		
		healthLogic.SetHealthUIPositionObject(healthUI_Position, true);
		
		if(onFinalBossAttackDone != null)
		{
			onFinalBossAttackDone();
		}
	}
	
	private void UpdateMovingOutState()
	{
		// Same speed as moving in, sign flipped, so it moves right.
		float horizontalSpeed = movingInSpeed * Time.deltaTime;
		horizontalSpeed *= -1.0f;
		
		Vector3 position = transform.position;
		position.x += horizontalSpeed;
		transform.position = position;
		
		//check if finish moving out
		if(transform.position.x >= xPositionOffScreenFinalBoss)
		{
			//finish move
			position.x = xPositionOffScreenFinalBoss;
			transform.position = position;
			
			EndMovingOutState();
		}
	}
	
	private void EndMovingOutState()
	{
		healthLogic.SetHealthUIPositionObject(healthUI_Position, false);
		
		if(GlobalPointer.battleManager.isFinalBoss)
		{
			//end of moving out state for final boss is different
			GoToWaitForFinalBossOrder();
		}
		else
		{
			// Only a finish-line exit ends the battle section; otherwise the state stays MovingOut
			// at the off-screen position.
			if(finishLineReached)
			{
				currentAttackState = SquirtGunAttackState.WaitingForFinishLine;
				GlobalPointer.gameManager.BattleSectionDone();
			}
		}
	}
	
	#endregion	
	
	#region wait for final boss order logic
	
	private void GoToWaitForFinalBossOrder()
	{
		currentAttackState = SquirtGunAttackState.WaitForFinalBossOrder;
		
		//called when 2 character are displayed and this character need to wait until the damage calculation
		//if this character is dead, hide him, else move him back to his position
		animationPlayer.StopAllAnimation();
		
		waitingForBossOrderPosition = transform.position;
		
		//hide by moving position to very far away point
		transform.position = GlobalValues.farOffCameraPosition;
	}
	
	private void UpdateWaitForFinalBossOrder()
	{
	}
	
	public override void ReceiveFinalBossOrder()
	{
		// Orders received in any other state are ignored, so a duplicate order cannot restart the
		// move in.
		if(currentAttackState == SquirtGunAttackState.WaitForFinalBossOrder)
		{
			EndWaitForFinalBossOrder();
		}
	}
	
	private void EndWaitForFinalBossOrder()
	{
		transform.position = waitingForBossOrderPosition;
		
		animationPlayer.RequestCrossfade(SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunIdle, false);

		//move in
		GoToMovingInState();
	}
	
	#endregion
	
	public override void FinishLineReached ()
	{
		finishLineReached = true;
	}
	
	public override bool IsMovingOut()
	{
		return currentAttackState == SquirtGunAttackState.MovingOut;
	}

	/// <summary>
	/// Receives triggers forwarded by the dash collider; they are handled only while dashing.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		switch (currentAttackState) 
		{
		case SquirtGunAttackState.DashAttack:
			OnTriggerEnterDashAttack (other);
			break;
		}
	}
}
