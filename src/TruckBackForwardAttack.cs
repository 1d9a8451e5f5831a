/*
 * Plays one back-and-forward attack for TruckAttackLogic. ActivateAttack moves the camera and,
 * after cameraMoveDuration, crossfades a matching pair of truck and helicopter clips in one of two
 * orders chosen at random. While they play, the helicopter's trigger and animation-event delegates
 * let it register at most one hit per swing on colliders tagged as the player bone. Once both
 * clips are done it returns both to idle, moves the camera back to the battle manager's enemy
 * position and, after the same duration, raises onAttackDone; timing between steps comes from
 * Invoke, and Update does work only in the attacking state.
 */
using UnityEngine;

public class TruckBackForwardAttack : MonoBehaviour 
{
    enum AttackState
    {
        WaitingForActivation
        ,CameraMove
        ,Attacking
        ,Ending
    };

    private AttackState currentAttackState;

    public Vector3 cameraPosition = new Vector3(2.5f, 1.15f, -17.0f);
    /// <summary>
    /// Used for both camera moves and for the Invoke delays that follow them, so each step waits
    /// exactly as long as its tween.
    /// </summary>
    public float cameraMoveDuration = 1.0f;

    public delegate void attackDoneDelegate();
    public attackDoneDelegate onAttackDone;

    private TruckAnimationPlayer animationPlayer;
    private TruckHelicopterManager helicopterManager;

    private TruckAnimationPlayer.TruckAnimationType truckChosenAttackAnim;
    private HelicopterAnimationPlayer.HelicopterAnimationType helicopterChosenAttackAnim;

    // Attacking values //
    private bool attackingFront = true;
    /// <summary>
    /// Cleared by each animation event, so each swing can land one hit.
    /// </summary>
    private bool alreadyHitForThisAttack = false;
    
    // Effects //
    public GameObject hitEffectFrontPrefab;
    public GameObject hitEffectBackPrefab;
    
    void Awake()
    {
        animationPlayer = GetComponent<TruckAnimationPlayer>();
        helicopterManager = GetComponent<TruckHelicopterManager>();
    }

    void OnEnable()
    {
        currentAttackState = AttackState.WaitingForActivation;
    }

    /// <summary>
    /// Cancels pending Invokes and drops the handlers if the object is disabled mid attack;
    /// removing a handler that was never added has no effect in C#, so this works from any state.
    /// </summary>
    void OnDisable()
    {
        DeactivateAttack();
    }

    void Update()
    {
        switch(currentAttackState)
        {
            case AttackState.WaitingForActivation:
            {
                // Do nothing, any other event will kickstart this class //
                break;
            }
            case AttackState.CameraMove:
            {
                // Do nothing, Animation will kickstart things //
                break;
            }
            case AttackState.Attacking:
            {
                UpdateAttackingState();
                break;
            }
            case AttackState.Ending:
            {
                UpdateEndingState();
                break;
            }
            default:
            {
                break;
            }
        }
    }

    public void ActivateAttack()
    {
        GoToCameraMove();
    }

    public void DeactivateAttack()
    {
        // Pending timed calls and the attacking state's handlers go with the attack.
        CancelInvoke();
        helicopterManager.helicopterPhysicsDelegate.onTriggerEnter -= OnHelicopterTriggerEnter;
        helicopterManager.helicoperAnimEventDelegate.animationEvent_AttackingFront -= AttackingFront;
        helicopterManager.helicoperAnimEventDelegate.animationEvent_AttackingBack -= AttackingBack;
        currentAttackState = AttackState.WaitingForActivation;
    }

    #region Attack State - Camera move
    public void GoToCameraMove()
    {
        GlobalPointer.gameCameraMovement.MoveTo(cameraPosition, cameraMoveDuration, UITweener.Method.EaseInOut);

        Invoke("EndCameraMove", cameraMoveDuration);
    }

    public void EndCameraMove()
    {
        GoToAttackingState();
    }
    #endregion

    #region Attack State - Attack
    void GoToAttackingState()
    {
        currentAttackState = AttackState.Attacking;

        truckChosenAttackAnim = TruckAnimationPlayer.TruckAnimationType.TruckBackForwardAttack;
        helicopterChosenAttackAnim = HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterBackForwardAttack;

        // Random.value below 0.5 swaps both clips to the forward-back order, so each order is
        // picked about half the time and the truck and helicopter clips always match.
        float randomChoice = Random.value;
        if(randomChoice < 0.5f)
        {
            truckChosenAttackAnim = TruckAnimationPlayer.TruckAnimationType.TruckForwardBackAttack;
            helicopterChosenAttackAnim = HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterForwardBackAttack;
        }

        // RequestCrossfade rewinds these clamped clips when they are not playing, so a repeat of
        // the same order starts from its first frame.
        animationPlayer.RequestCrossfade(truckChosenAttackAnim, false);
        helicopterManager.helicopterAnimationPlayer.RequestCrossfade(helicopterChosenAttackAnim, false);

        helicopterManager.helicopterPhysicsDelegate.onTriggerEnter += OnHelicopterTriggerEnter;
        helicopterManager.helicoperAnimEventDelegate.animationEvent_AttackingFront += AttackingFront;
        helicopterManager.helicoperAnimEventDelegate.animationEvent_AttackingBack += AttackingBack;
    }

    void UpdateAttackingState()
    {
        AnimationState truckState = animationPlayer.GetAnimationState(truckChosenAttackAnim);
        AnimationState helicopterState = helicopterManager.helicopterAnimationPlayer.GetAnimationState(helicopterChosenAttackAnim);

        // A clip counts as finished when disabled or when its normalized time reaches 1; the
        // clamped clips stay enabled on their last frame, so the time test ends them. Both must be
        // finished: the truck at 1.0 with the helicopter at 0.8 keeps waiting.
        if(!truckState.enabled || truckState.normalizedTime >= 1.0f)
        {
            if(!helicopterState.enabled || helicopterState.normalizedTime >= 1.0f)
            {
                EndAttackingState();
            }
        }
    }
    
    void EndAttackingState()
    {
        helicopterManager.helicopterPhysicsDelegate.onTriggerEnter -= OnHelicopterTriggerEnter;
        helicopterManager.helicoperAnimEventDelegate.animationEvent_AttackingFront -= AttackingFront;
        helicopterManager.helicoperAnimEventDelegate.animationEvent_AttackingBack -= AttackingBack;

        GoToEndingState();
    }

    void AttackingFront()
    {
        attackingFront = true;
        alreadyHitForThisAttack = false;
    }

    void AttackingBack()
    {
        attackingFront = false;
        alreadyHitForThisAttack = false;
    }

    void OnHelicopterTriggerEnter(Collider other)
    {
        // A hit needs an unused swing and a collider tagged GlobalValues.playerBoneTag; a front
        // swing passes false and a back swing passes true.
        if(!alreadyHitForThisAttack && other.tag == GlobalValues.playerBoneTag)
        {
            if(attackingFront)
            {
                GlobalPointer.runnerDefenseLogic.HelicopterBackForwardAttackHit(false);
            }
            else
            {
                GlobalPointer.runnerDefenseLogic.HelicopterBackForwardAttackHit(true);
            }

            // Spawn player FX to appear //
            if(attackingFront && hitEffectFrontPrefab)
            {
                // Effects come from the player FX pool at hitLocationBone, which is the
                // HelicopterAnimationPlayer's own transform when no bone was assigned; a missing
                // prefab skips the effect but the hit still counts.
                PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectFrontPrefab.transform, helicopterManager.helicopterAnimationPlayer.hitLocationBone.position, hitEffectFrontPrefab.transform.rotation);
            }
            else if(!attackingFront && hitEffectBackPrefab) // Back attack //
            {
                PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectBackPrefab.transform, helicopterManager.helicopterAnimationPlayer.hitLocationBone.position, hitEffectBackPrefab.transform.rotation);
            }
            
            // Already hit so disable this //
            alreadyHitForThisAttack = true;
        }
    }
    #endregion

    #region Attack State - Ending
    void GoToEndingState()
    {
        currentAttackState = AttackState.Ending;

        animationPlayer.RequestCrossfade(TruckAnimationPlayer.TruckAnimationType.TruckIdle, false);
        helicopterManager.helicopterAnimationPlayer.RequestCrossfade(HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterIdle, false);

        // Move camera to the original position //
        GlobalPointer.gameCameraMovement.MoveTo(GlobalPointer.battleManager.enemyCameraPosition, cameraMoveDuration, UITweener.Method.EaseInOut);

        Invoke("EndEndingState", cameraMoveDuration);
    }

    void UpdateEndingState()
    {
    }

    void EndEndingState()
    {
        // The state is reset before onAttackDone because TruckAttackLogic's handler deactivates
        // this component and starts its next state within that call.
        currentAttackState = AttackState.WaitingForActivation;

        // Notify attack done to attackManager //
        if(onAttackDone != null)
        {
            onAttackDone();
        }
    }
    #endregion
}
