/*
 * Runs the final boss as a state machine driven from Update: it slides in from off screen, waits
 * for the enemy turn, rises with the down-to-up animation, orders one of its minions to attack,
 * sinks back with the up-to-down animation and ends the turn, then loops back to waiting. Minions
 * are instantiated in Start from minionsPrefabs and destroyed with their container in OnDisable.
 * After FinishLineReached, the next enemy turn moves the boss out of view and reports the battle
 * section done. Idle looping sounds, camera moves and health UI positioning follow each state
 * change.
 */
using UnityEngine;  
   
/// <summary>  
/// This script is the logic of how the final boss behaves during an enemy battle scene.  
/// </summary>  
public class FinalBossAttackLogic : EnemyAttackLogic  
{  
   enum FinalBossAttackState  
   {  
      MovingIn,  
      WaitingForAttack,  
      MovingUp,  
      OrderAttack,  
      MovingDown,  
      MovingOut,
      WaitingForFinishLine
   }  
   public float xPositionOffScreen = 16.0f;  
   public float xPositionAtStart = 7.0f;  
   public float movingInSpeed = -7.0f;  
   public float timeToWaitBeforeAttack = 0.1f;  
   private float timeWaitedBeforeAttack;  
   /// <summary>
   /// Each GoTo method sets this and Update dispatches on it every frame.
   /// </summary>
   private FinalBossAttackState currentAttackState;  
   private FinalBossAnimationPlayer animationPlayer;  
   public EnemyAttackLogic[] minionsPrefabs;  
   private EnemyAttackLogic[] spawnedMinions;  
   private EnemyAttackLogic attackingMinion;  
   public GameObject healthUI_Position;
   private GameObject minionsContainer;
   /// <summary>
   /// Index of the last ordered minion, used to avoid ordering the same one twice in a row; -1
   /// means none yet.
   /// </summary>
   private int lastSpawnedIndex = -1;

   private EnemyHealthLogic healthLogic;

	bool finishLineReached;
	
  	public AudioClip movingInSFX;
  	public AudioSource idleDownAudioSource;
  	public AudioSource idleUpAudioSource;
	public AudioClip upToDownAudioClip;
   
   void Awake()  
   {  
      animationPlayer = GetComponent<FinalBossAnimationPlayer>();
      healthLogic = GetComponent<EnemyHealthLogic>();  
   }  
   
   void OnEnable()
   {
      // OnEnable runs before the first Start, while spawnedMinions is still null, so the first
      // enable only resets state and position.
      currentAttackState = FinalBossAttackState.MovingIn;
      Vector3 newPosition = transform.position;
      newPosition.x = xPositionOffScreen;
      transform.position = newPosition;
      // OnDisable destroyed the minions; a re-enable after Start makes them again as Start does.
      if (spawnedMinions != null)
      {
         Start();
      }
   }
   void OnDisable()
   {
      // Before Start there are no minions to destroy.
      if (spawnedMinions == null)
      {
         return;
      }
      for (int i = 0; i < spawnedMinions.Length; i++)
      {  
         if (spawnedMinions[i] != null)  
         {  
            Destroy(spawnedMinions[i].gameObject);
         }  
      }
      // Destroying the container also removes any minion still parented under it.
      Destroy(minionsContainer.gameObject);
   }
   void OnDestroy()
   {
   }
   // Use this for initialization  
   void Start ()  
   {
      // Minions are created under one container, which OnDisable destroys together with them.
      minionsContainer = new GameObject("FinalBoss_MinionsContainer");
      minionsContainer.transform.position = Vector3.zero;
      minionsContainer.transform.rotation = Quaternion.identity;
      minionsContainer.transform.localScale = Vector3.one;
      // Each slot holds the EnemyAttackLogic of the clone made from the prefab at the same index.
      spawnedMinions = new EnemyAttackLogic[minionsPrefabs.Length];
      for (int i = 0; i < minionsPrefabs.Length; i++)
      {
         GameObject spawnedMinion = (GameObject)Instantiate(minionsPrefabs[i].gameObject);
         spawnedMinion.transform.parent = minionsContainer.transform;
         spawnedMinions[i] = spawnedMinion.GetComponent<EnemyAttackLogic>();
         EnemyHealthLogic spawnedMinionHealth = spawnedMinion.GetComponent<EnemyHealthLogic>();
         // Minions keep their health logic but with display updates turned off.
         spawnedMinionHealth.allowDisplayUpdate = false;
      }
  
  		// Both idle loops start at the audio manager's initial SFX volume.
  		if (idleDownAudioSource)
		idleDownAudioSource.volume = GlobalPointer.audioListenerManager.initialSFXVolume;
		
		if(idleUpAudioSource)
		idleUpAudioSource.volume = GlobalPointer.audioListenerManager.initialSFXVolume;
	
      GoToMovingInState();  
   }  
   // Update is called once per frame  
   void Update ()  
   {  
      switch (currentAttackState)  
      {  
         case FinalBossAttackState.MovingIn:  
            UpdateMovingInState();  
            break;  
         case FinalBossAttackState.WaitingForAttack:  
            UpdateWaitingForAttackState();  
            break;  
         case FinalBossAttackState.MovingUp:  
            UpdateMovingUpState();  
            break;  
         case FinalBossAttackState.OrderAttack:  
            UpdateOrderAttackState();  
            break;  
         case FinalBossAttackState.MovingDown:  
            UpdateMovingDownState();  
            break;  
         case FinalBossAttackState.MovingOut:  
            UpdateMovingOutState();  
            break;
      }  
   }  
     
   void LateUpdate()  
   {  
   }  
     
   #region Moving In  
   void GoToMovingInState()  
   {  
      currentAttackState = FinalBossAttackState.MovingIn;  
	 // The health UI position call gets true at the start of each movement state (in, up, down,
	 // out) and false when it ends.
	 healthLogic.SetHealthUIPositionObject(healthUI_Position, true);
	 
	  if(movingInSFX)
	  GlobalPointer.audioListenerManager.PlaySFX(movingInSFX);
   }  
     
   void UpdateMovingInState()  
   {  
      float moveStep = movingInSpeed * Time.deltaTime;  
      Vector3 newPosition = transform.position;  
      newPosition.x += moveStep;  
      transform.position = newPosition;  
      // Example with defaults: starting at x 16 and moving -7 units per second, the boss reaches x
      // 7 after about 1.29 s and is snapped exactly to 7.
      if (transform.position.x <= xPositionAtStart)  
      {  
         newPosition.x = xPositionAtStart;  
         transform.position = newPosition;  
         EndMovingInState();  
      }  
   }  
     
   void EndMovingInState()  
   {  
	   healthLogic.SetHealthUIPositionObject(healthUI_Position, false);
		
	   GoToWaitingForAttackState();      
   }  
   #endregion  
   #region Waiting For Attack  
   void GoToWaitingForAttackState()  
   {  
      currentAttackState = FinalBossAttackState.WaitingForAttack;  
      animationPlayer.RequestCrossfade(FinalBossAnimationPlayer.FinalBossAnimationType.FinalBossIdleDown, false);  
      timeWaitedBeforeAttack = 0;  

		if (idleDownAudioSource && !idleDownAudioSource.isPlaying && !AudioListener.pause)
		idleDownAudioSource.Play();
		
		if (idleUpAudioSource && idleUpAudioSource.isPlaying)
		idleUpAudioSource.Stop();

   }  
   void UpdateWaitingForAttackState()  
   {  
      // Waiting, including its timer, stays frozen outside the enemy turn.
      if (GlobalPointer.battleManager.currentBattleTurn != BattleManagerLogic.BattleTurnType.EnemyTurn)  
      {  
         return;  
      }  
	  // Once the finish line is reached, the next enemy turn moves the camera back to the obstacle
	  // view and sends the boss out instead of attacking.
	  if(finishLineReached)
	  {
	  	GlobalPointer.gameCameraMovement.MoveTo(GlobalPointer.obstacleManager.obstacleCameraPosition, GlobalPointer.obstacleManager.obstacleCameraMoveInDuration, UITweener.Method.EaseInOut, false);
		GoToMovingOutState();  
		return;
	  }
      timeWaitedBeforeAttack += Time.deltaTime;  
      // With the default 0.1 s the attack begins after about six frames at 60 frames per second.
      if (timeWaitedBeforeAttack >= timeToWaitBeforeAttack)  
      {  
         timeWaitedBeforeAttack = 0;  
         EndWaitingForAttackState();  
         return;
      }  
	 // While waiting, the idle-down loop is stopped whenever the game or audio listener is paused
	 // and restarted otherwise; UpdateOrderAttackState does the same for the idle-up loop.
	 if (idleDownAudioSource)
	 {
		if (GlobalPointer.gameManager.gamePaused || AudioListener.pause)
		{
			if(idleDownAudioSource.isPlaying)
			idleDownAudioSource.Stop();
		}
		else if (!idleDownAudioSource.isPlaying && !AudioListener.pause)
		idleDownAudioSource.Play();
	 }

   }  
   /// <summary>  
   /// End the waiting for attack state and begin the next attack state.  
   /// </summary>  
   void EndWaitingForAttackState()  
   {  
   
   	  if (idleDownAudioSource)
	  idleDownAudioSource.Stop();

      GoToMovingUpState();  
   }  
   #endregion  
   #region Moving Up  
   void GoToMovingUpState()  
   {  
      currentAttackState = FinalBossAttackState.MovingUp;  
	   healthLogic.SetHealthUIPositionObject(healthUI_Position, true);
		
      animationPlayer.RequestCrossfade(FinalBossAnimationPlayer.FinalBossAnimationType.FinalBossIdleDownToUp, false);  
   }  
   void UpdateMovingUpState()  
   {  
      AnimationState anim = animationPlayer.GetAnimationState(FinalBossAnimationPlayer.FinalBossAnimationType.FinalBossIdleDownToUp);  
      // The clip is ClampForever, so normalizedTime passes 1 once it has fully played; a disabled
      // state also counts as finished.
      if (!anim.enabled || anim.normalizedTime > 1.0f)  
      {  
         EndMovingUpState();  
      }  
   }  
      
   void EndMovingUpState()  
   {  
	  healthLogic.SetHealthUIPositionObject(healthUI_Position, false);

      GoToOrderAttackState();  
   }  
   #endregion  
   #region Order Attack  
   void GoToOrderAttackState()  
   {  
      currentAttackState = FinalBossAttackState.OrderAttack;  
      animationPlayer.RequestCrossfade(FinalBossAnimationPlayer.FinalBossAnimationType.FinalBossIdleUp, false);
	if (idleUpAudioSource)
	{
		if(!AudioListener.pause)
		idleUpAudioSource.Play();

		if(idleDownAudioSource && idleDownAudioSource.isPlaying)
		idleDownAudioSource.Stop();
	}
      OrderMinionToAttack();  
   }  
   void OrderMinionToAttack()  
   {  
      // order one of the randomly chosen minion to attack.  
      int randomIndex = UnityEngine.Random.Range(0, spawnedMinions.Length);  
      if (randomIndex == lastSpawnedIndex)  
      {  
         randomIndex = (randomIndex + 1)%spawnedMinions.Length;  
      }  
      lastSpawnedIndex = randomIndex;  
      attackingMinion = spawnedMinions[randomIndex];  
      if (attackingMinion)  
      {  
         // The boss stays in OrderAttack until the minion raises onFinalBossAttackDone;
         // MinionAttackDone then unsubscribes so handlers do not pile up on minions ordered again
         // later.
         attackingMinion.onFinalBossAttackDone += MinionAttackDone;  
         attackingMinion.ReceiveFinalBossOrder();  
           
         EnemyBattleManagerInfo minionBattleManagerInfo = attackingMinion.GetComponent<EnemyBattleManagerInfo>();  
         if (minionBattleManagerInfo)  
         {  
            // The camera moves over 1 s to the minion's own start position and returns to the
            // enemy camera position in EndOrderAttackState.
            GlobalPointer.gameCameraMovement.MoveTo(minionBattleManagerInfo.cameraPositionAtStart, 1.0f, UITweener.Method.EaseInOut, false);  
         }  
      }  
   }  
     
   void MinionAttackDone()  
   {  
      if (attackingMinion)  
      {  
         attackingMinion.onFinalBossAttackDone -= MinionAttackDone;  
      }  
      EndOrderAttackState();  
   }  
   void UpdateOrderAttackState()  
   {  
	   if (idleUpAudioSource)
	 {
		if (GlobalPointer.gameManager.gamePaused || AudioListener.pause)
		{
			if(idleUpAudioSource.isPlaying)
			idleUpAudioSource.Stop();
		}
		else if (!idleUpAudioSource.isPlaying && !AudioListener.pause)
		idleUpAudioSource.Play();
	 }
   } 
     
   void EndOrderAttackState()  
   {  
	  if (idleUpAudioSource)
	  idleUpAudioSource.Stop();

      GlobalPointer.gameCameraMovement.MoveTo(GlobalPointer.battleManager.enemyCameraPosition, 1.0f, UITweener.Method.EaseInOut, false);  

      GoToMovingDownState();  
   }  
   #endregion  
   #region Moving Down  
   void GoToMovingDownState()  
   {  
      currentAttackState = FinalBossAttackState.MovingDown;  
	  healthLogic.SetHealthUIPositionObject(healthUI_Position, true);
		
      animationPlayer.RequestCrossfade(FinalBossAnimationPlayer.FinalBossAnimationType.FinalBossIdleUpToDown, false);  
	  
		if(upToDownAudioClip)
		{
		// The idle-down loop starts after a delay equal to the up-to-down clip's length, and only
		// if it is not already playing and audio is not paused.
		Invoke("PlayIdleDownSound", upToDownAudioClip.length);
		}
   }
	void PlayIdleDownSound()
	{
		if (idleDownAudioSource && !idleDownAudioSource.isPlaying && !AudioListener.pause)
			idleDownAudioSource.Play();
	}
	
   void UpdateMovingDownState()  
   {  
      AnimationState anim = animationPlayer.GetAnimationState(FinalBossAnimationPlayer.FinalBossAnimationType.FinalBossIdleUpToDown);  
      if (!anim.enabled || anim.normalizedTime > 1.0f)  
      {  
         EndMovingDownState();  
      }  
   }  
   void EndMovingDownState()  
   {  
	  healthLogic.SetHealthUIPositionObject(healthUI_Position, false);
		
      // Ends the enemy turn before waiting again, so the waiting state idles until the battle
      // manager returns to EnemyTurn.
      GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.EnemyTurn, false);  
      GoToWaitingForAttackState();  
   }  
   #endregion
   #region Moving Out  
   void GoToMovingOutState()  
   {
	  if (idleUpAudioSource)
	  idleUpAudioSource.Stop();	
	  
	  if (idleDownAudioSource)  
      idleDownAudioSource.Stop();  

	  currentAttackState = FinalBossAttackState.MovingOut;  
      animationPlayer.RequestCrossfade(FinalBossAnimationPlayer.FinalBossAnimationType.FinalBossIdleDown, false);   
	 healthLogic.SetHealthUIPositionObject(healthUI_Position, true);
	 
   }
     
   void UpdateMovingOutState()  
   {  
      float moveStep = movingInSpeed * Time.deltaTime;  
      moveStep *= -1; // set the move speed to be positive, which is away from the camera.  
      Vector3 newPosition = transform.position;  
      newPosition.x += moveStep;  
      transform.position = newPosition;  
      // Mirrors moving in: at default values the boss goes from x 7 back to 16 at 7 units per
      // second and is clamped to 16.
      if (transform.position.x >= xPositionOffScreen)  
      {  
         newPosition.x = xPositionOffScreen;  
         transform.position = newPosition;  
         EndMovingOutState();  
      }  
   }  
     
   void EndMovingOutState()  
   {  
	 healthLogic.SetHealthUIPositionObject(healthUI_Position, false);
		
      // WaitingForFinishLine has no Update handler, so the boss stays off screen after
      // BattleSectionDone.
      if (finishLineReached)
	  {
	  	currentAttackState = FinalBossAttackState.WaitingForFinishLine;
		GlobalPointer.gameManager.BattleSectionDone();
	  }
   }
   #endregion  
   
   	public override void FinishLineReached()
   	{
		// Only records the flag; UpdateWaitingForAttackState acts on it at the next enemy turn, so
		// an attack cycle already under way finishes first.
		finishLineReached = true;
   	}
   
	public override bool IsMovingOut()
	{
		// True only while in MovingOut, not after the boss reaches WaitingForFinishLine.
		return (currentAttackState == FinalBossAttackState.MovingOut);
	}
}  
