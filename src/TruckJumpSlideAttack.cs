using UnityEngine;

/// <summary>
/// A truck attack in stages: move the camera, play one of two jump-slide animations on truck and
/// helicopter, then return the camera and report completion.
/// </summary>
public class TruckJumpSlideAttack : MonoBehaviour 
{


	#region DELEGATE
	/// <summary>
	/// Not raised when DeactivateAttack cuts the attack short.
	/// </summary>
	public	delegate void attackDoneDelegate(); // delegate fires when the attack is completely over
	public	attackDoneDelegate onAttackDone;
	#endregion


    #region LOCAL ENUM
    enum AttackState
    {
        WaitingForActivation,
        /// <summary>
        /// Time spent here is handled by Invoke, so Update does nothing in this state.
        /// </summary>
        CameraMove,
        Attacking,
        Ending,
    };


    #endregion


    #region PRIVATE VAR
    private AttackState currentAttackState = AttackState.WaitingForActivation;
    private TruckAnimationPlayer animationPlayer = null;
	private TruckHelicopterManager helicopterManager = null;
	//This is the animation container for the attack animation; this is so both the truck and helicopter
	//can have the same clip names.
	private TruckAnimationPlayer.TruckAnimationType truckChosenAttackAnim;
	private HelicopterAnimationPlayer.HelicopterAnimationType helicopterChosenAttackAnim;
    #endregion


    #region PUBLIC VAR
	//The hit effect for when the hit is from the front.
	public GameObject hitEffectFrontPrefab;
	//The hit effect for when the hit is from the back.
	public GameObject hitEffectBackPrefab;
	

    //Has the player already got hit for this attack.
    private bool alreadyHitForThisAttack = false;
    // OPTIONS 
    public Vector3 cameraPosition = new Vector3(2.5f ,1.15f, -17.0f);
    public float cameraMoveDuration = 1.0f;
	//The bool to see if we were attacking the front.
	private bool attackingFront = true;
    #endregion
    


    #region INITIALIZE
    void Awake()
    {
        animationPlayer = GetComponent<TruckAnimationPlayer>();
		helicopterManager = GetComponent<TruckHelicopterManager>();
    }
	
	
	void OnEnable () 
    {
        // Resets the state on re-enable; OnDisable has cancelled pending Invoke calls.
        currentAttackState = AttackState.WaitingForActivation;
	}
    #endregion
    
    
    #region UNITY LOOP
    void OnDisable() 
    {
		DeactivateAttack();
	}

	
	void Update () 
    {
        // manual state machine!
        switch(currentAttackState)
        {
            case AttackState.WaitingForActivation:
                                                        break;
            case AttackState.CameraMove:
                                                        break;
            case AttackState.Attacking:               UpdateAttackingState();
                                                        break;
            case AttackState.Ending:                  UpdateEndingState();
                                                        break;
        }
	}
    #endregion


    #region ACTIVATION
    public void ActivateAttack()
    {   
        GoToCameraMove();
    }
	
	public void DeactivateAttack()
	{
		// Pending timed calls and the helicopter event subscriptions made in the attacking state go
		// with the attack.
		CancelInvoke();
		helicopterManager.helicopterPhysicsDelegate.onTriggerEnter -= OnHelicopterTriggerEnter;
		helicopterManager.helicoperAnimEventDelegate.animationEvent_AttackingFront -= AttackingFront;
		helicopterManager.helicoperAnimEventDelegate.animationEvent_AttackingBack -= AttackingBack;
		currentAttackState = AttackState.WaitingForActivation;
	}
    #endregion


    #region CAMERA MOVE STATE
    // State: Camera Move

    public void GoToCameraMove()
    {
        GlobalPointer.gameCameraMovement.MoveTo(cameraPosition, cameraMoveDuration, UITweener.Method.EaseInOut, false);
        // The timer matches the tween length, so the attack starts when the camera arrives.
        Invoke("EndCameraMove", cameraMoveDuration);
    }

    public void EndCameraMove()
    {
		GoToAttackingState();
    }
    #endregion


    #region ATTACKING STATE
    // State: Attacking
    private void GoToAttackingState()
    {
        currentAttackState = AttackState.Attacking;
		//Select which attack we are going to use.
		truckChosenAttackAnim = TruckAnimationPlayer.TruckAnimationType.TruckJumpSlideAttack;
		helicopterChosenAttackAnim = HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterJumpSlideAttack;
		// Random.value is in [0, 1], so each attack animation pair is chosen about half the time.
		float rand = Random.value;
		//Use a 50/50 option.
		if(rand < 0.5f)
		{
			truckChosenAttackAnim = TruckAnimationPlayer.TruckAnimationType.TruckSlideJumpAttack;
			helicopterChosenAttackAnim = HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterSlideJumpAttack;
		}
		
		//Play the animation on the character and the helicopter.
		animationPlayer.RequestCrossfade(truckChosenAttackAnim, false);
		helicopterManager.helicopterAnimationPlayer.RequestCrossfade(helicopterChosenAttackAnim, false);
		// Subscriptions are added on every attack and removed in EndAttackingState; skipping that
		// removal would stack handlers and hit the player several times.
		helicopterManager.helicopterPhysicsDelegate.onTriggerEnter += OnHelicopterTriggerEnter;
		helicopterManager.helicoperAnimEventDelegate.animationEvent_AttackingFront += AttackingFront;
		helicopterManager.helicoperAnimEventDelegate.animationEvent_AttackingBack += AttackingBack;
	}
    
    private void UpdateAttackingState()
    {
		//Get the animation state of the truck.
		AnimationState truckAnimState = animationPlayer.GetAnimationState(truckChosenAttackAnim);
		//Get the animation state of the helicopter.
		AnimationState helicopterAnimState = helicopterManager.helicopterAnimationPlayer.GetAnimationState(helicopterChosenAttackAnim);
		
		//Check if the truck animation has ended.
		if(!truckAnimState.enabled || truckAnimState.normalizedTime >= 1.0f)
		{
			//Check if the helicopter animation has ended.
			if(!helicopterAnimState.enabled || helicopterAnimState.normalizedTime >= 1.0f)
			{
				EndAttackingState();
			}
		}
    }

    private void EndAttackingState()
    {
		helicopterManager.helicopterPhysicsDelegate.onTriggerEnter -= OnHelicopterTriggerEnter;
		helicopterManager.helicoperAnimEventDelegate.animationEvent_AttackingFront -= AttackingFront;
		helicopterManager.helicoperAnimEventDelegate.animationEvent_AttackingBack -= AttackingBack;
		GoToEndingState();		
    }
	
	
	/// <summary>
	/// Raised by a helicopter animation event; each new attack phase lets the player be hit once
	/// more.
	/// </summary>
	private void AttackingFront()
	{
		//The attack is from the front.
		attackingFront = true;
		//Reset the bool so the player can be hit again.
		alreadyHitForThisAttack = false;
	}
	
	
	private void AttackingBack()
	{	
		//The attack is from the back.
		attackingFront = false;
		//Reset the bool so the player can be hit again.
		alreadyHitForThisAttack = false;
	}
	
	
	private void OnHelicopterTriggerEnter(Collider other)
	{
		//Check it's not already hit and it's a hit collider.
		if(!alreadyHitForThisAttack && other.tag == GlobalValues.playerBoneTag)
		{
			//Depending on the attack front, let the defense logic know how we hit the player.
			if(attackingFront)
			{
				// The flag passed is true only for hits from the back.
				GlobalPointer.runnerDefenseLogic.HelicopterJumpSlideAttackHit(false);
			}
			else
			{
				GlobalPointer.runnerDefenseLogic.HelicopterJumpSlideAttackHit(true);
			}
		
			// Each swing shows its own effect, none when its prefab is missing.
			if(attackingFront && hitEffectFrontPrefab)
			{
				// Spawned from the pool at the helicopter's hit bone so the effect appears where
				// contact happened.
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectFrontPrefab.transform, helicopterManager.helicopterAnimationPlayer.hitLocationBone.position, hitEffectFrontPrefab.transform.rotation);
			}
			else if(!attackingFront && hitEffectBackPrefab)
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectBackPrefab.transform, helicopterManager.helicopterAnimationPlayer.hitLocationBone.position, hitEffectBackPrefab.transform.rotation);
			}
		
			//Flag that the user has been hit.
			alreadyHitForThisAttack = true;
		}
	}
    #endregion
    
    
    #region ENDING STATE
    // State: Ending
    private void GoToEndingState()
    {        
        currentAttackState = AttackState.Ending;
        
        animationPlayer.RequestCrossfade(TruckAnimationPlayer.TruckAnimationType.TruckIdle, false);
		helicopterManager.helicopterAnimationPlayer.RequestCrossfade(HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterIdle, false);
        
        // Returns the camera to the battle manager's enemy view over the same duration as the
        // opening move.
        GlobalPointer.gameCameraMovement.MoveTo(GlobalPointer.battleManager.enemyCameraPosition, cameraMoveDuration, UITweener.Method.EaseInOut, false);
        
        // onAttackDone fires only after the camera has returned.
        Invoke("EndEndingState", cameraMoveDuration);
    }

    private void UpdateEndingState()
    {
    }

	
    private void EndEndingState()
    {
        currentAttackState = AttackState.WaitingForActivation;
        
        // Listeners are optional; the state is reset before the callback so the listener can start
        // a new attack straight away.
        if(onAttackDone != null)
		{
			onAttackDone();
		}
    }
    #endregion
}
