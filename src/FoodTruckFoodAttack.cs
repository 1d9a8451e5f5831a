/*
 * Runs one food-throwing attack in a fixed order. ActivateAttack pans the camera to
 * cameraPosition, and a call timed to the pan's duration starts the attack clip. Update polls that
 * clip until it ends, then the truck returns to idle while the camera pans back to the battle
 * manager's enemy view. A second timed call then raises onAttackDone. Animation events on the clip
 * spawn a hot dog, an ice cream or a pretzel from the projectile pool, keep it attached to
 * attachBone and release it on the matching throw event.
 */
using UnityEngine;

public class FoodTruckFoodAttack : MonoBehaviour
{
    // Enums //
    #region
    public delegate void attackDoneDelegate();
    private enum AttackState
    {
        WaitingForActivation = 0,
        CameraMove,
        Attacking,
        Ending,
    }
    #endregion

    // Variables //
    #region Event
    public attackDoneDelegate onAttackDone;
    #endregion
    #region Transform and prefabs references
    public Transform attachBone;
    public FoodTruckHotDog hotDogAttackPrefab;
    private FoodTruckHotDog lastSpawnedHotDog;
	public FoodTruckIceCream iceCreamAttackPrefab;
	private FoodTruckIceCream lastSpawnedIceCream;
	public FoodTruckPretzel pretzelAttackPrefab;
	private FoodTruckPretzel lastSpawnedPretzel;
    #endregion
    #region Camera position
    /// <summary>
    /// Camera target during the attack. The pan there and the pan back each take cameraMoveDuration
    /// seconds, which is also the delay of each timed call.
    /// </summary>
    public Vector3 cameraPosition = new Vector3(2.5f, 1.15f, -17.0f);
    public float cameraMoveDuration = 1.0f;
    #endregion

    #region Attack logic
    private AttackState currentAttackState;
    #endregion

    #region Component references
    private FoodTruckAnimationPlayer animationPlayer;
    #endregion

    #region Unity
    private void Awake()
    {
        animationPlayer = GetComponent<FoodTruckAnimationPlayer>();
    }

    private void OnEnable()
    {
        currentAttackState = AttackState.WaitingForActivation;
    }

    private void OnDisable()
    {
        // Disabling the component, as the truck's death handling does, drops any pending
        // EndCameraMove or EndEndingState call, so onAttackDone is not raised afterwards.
        CancelInvoke();
    }

    private void Update()
    {
        switch (currentAttackState) {
        case AttackState.WaitingForActivation:
            // Do nothing
            break;
        case AttackState.CameraMove:
            // Call in the camera callback
            break;
        case AttackState.Attacking:
            UpdateAttackingState();
            break;
        case AttackState.Ending:
            UpdateEndingState();
            break;
        default:
            break;
        }
    }
    #endregion

    #region Attack management
    public void ActivateAttack()
    {
        GoToCameraMove();
    }

    public void DeactivateAttack()
    {
        // The camera move's and the ending's timed calls are cancelled with the attack.
        CancelInvoke();
        currentAttackState = AttackState.WaitingForActivation;
    }
    #endregion

    #region Camera move
    public void GoToCameraMove()
    {
        GlobalPointer.gameCameraMovement.MoveTo(cameraPosition, cameraMoveDuration, UITweener.Method.EaseInOut);
        // EndCameraMove is found by its name string once the pan's time has passed. Meanwhile the
        // state stays WaitingForActivation, so Update does nothing until the attack clip starts.
        Invoke("EndCameraMove", cameraMoveDuration);
    }

    public void EndCameraMove()
    {
        GoToAttackingState();
    }
    #endregion

    #region Attacking state
    private void GoToAttackingState()
    {
        currentAttackState = AttackState.Attacking;

        FoodTruckAnimationPlayer.FoodTruckAnimationType animType = FoodTruckAnimationPlayer.FoodTruckAnimationType.FoodTruckFoodAttack;
        animationPlayer.RequestCrossfade(animType, false);
    }

    private void UpdateAttackingState()
    {
        AnimationState animState = animationPlayer.GetAnimationState(FoodTruckAnimationPlayer.FoodTruckAnimationType.FoodTruckFoodAttack);
        // Ends the attack when the clip is no longer enabled or has reached its end. ClampForever
        // keeps the clip held on its last frame, so normalizedTime reaching 1 is the usual exit.
        if (animState.enabled == false || animState.normalizedTime >= 1.0f ) {
            EndAttackingState();
        }
    }

    // Called from the FoodTruckAnimationController's animation event
    private void AnimationEvent_SpawnHotDog()
    {
        // Only one projectile of each kind may be attached at a time. A second spawn event before
        // the throw is logged and skipped.
        if (lastSpawnedHotDog != null) {
            Debug.LogError("Trying to spawn a projectile when the last one is still attached!");
            return;
        }

        if (hotDogAttackPrefab && attachBone) {
            // Spawned from the shared projectile pool at the bone's position and rotation, and
            // told to follow attachBone until thrown. Nothing spawns if the prefab or the bone is
            // unset.
            Transform spawnedProj = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(hotDogAttackPrefab.transform, attachBone.position, attachBone.rotation);
            if (spawnedProj != null) {
                lastSpawnedHotDog = spawnedProj.GetComponent<FoodTruckHotDog>();
                if (lastSpawnedHotDog) {
                    lastSpawnedHotDog.transformToAttachTo = attachBone;
                }
            }
        }
    }
    // Called from the FoodTruckAnimationController's animation event
    private void AnimationEvent_ThrowHotDog()
    {
        if (lastSpawnedHotDog) {
            // Clears the follow target and marks the projectile detached. Clearing
            // lastSpawnedHotDog lets the next spawn event through.
            lastSpawnedHotDog.transformToAttachTo = null;
            lastSpawnedHotDog.detached = true;
            lastSpawnedHotDog = null;
        }
    }

	// Called from the FoodTruckAnimationController's animation event
    private void AnimationEvent_SpawnIceCream()
    {
        if (lastSpawnedIceCream != null) {
            Debug.LogError("Trying to spawn a projectile when the last one is still attached!");
            return;
        }
		
        if (iceCreamAttackPrefab && attachBone) {
            Transform spawnedProj = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(iceCreamAttackPrefab.transform, attachBone.position, attachBone.rotation);
            if (spawnedProj != null) {
                lastSpawnedIceCream = spawnedProj.GetComponent<FoodTruckIceCream>();
                if (lastSpawnedIceCream) {
                    lastSpawnedIceCream.transformToAttachTo = attachBone;
                }
            }
        }
    }
    // Called from the FoodTruckAnimationController's animation event
    private void AnimationEvent_ThrowIceCream()
    {
        // Same release as for the hot dog: the ice cream stops following the bone and its slot is
        // freed for the next spawn.
        if (lastSpawnedIceCream) {
            lastSpawnedIceCream.transformToAttachTo = null;
            lastSpawnedIceCream.detached = true;
            lastSpawnedIceCream = null;
        }
    }
	
	// Called from the FoodTruckAnimationController's animation event
    private void AnimationEvent_SpawnPretzel()
    {
        if (lastSpawnedPretzel != null) {
            Debug.LogError("Trying to spawn a projectile when the last one is still attached!");
            return;
        }
		
        if (pretzelAttackPrefab && attachBone) {
            Transform spawnedProj = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(pretzelAttackPrefab.transform, attachBone.position, attachBone.rotation);
            if (spawnedProj != null) {
                lastSpawnedPretzel = spawnedProj.GetComponent<FoodTruckPretzel>();
                if (lastSpawnedPretzel) {
                    lastSpawnedPretzel.transformToAttachTo = attachBone;
                }
            }
        }
    }
    // Called from the FoodTruckAnimationController's animation event
    private void AnimationEvent_ThrowPretzel()
    {
        // Same release for the pretzel, which frees its slot for the next spawn event.
        if (lastSpawnedPretzel) {
            lastSpawnedPretzel.transformToAttachTo = null;
            lastSpawnedPretzel.detached = true;
            lastSpawnedPretzel = null;
        }
    }
    #endregion

    #region Ending state
    private void EndAttackingState()
    {
        GoToEndingState();
    }

    private void GoToEndingState()
    {
        currentAttackState = AttackState.Ending;
        animationPlayer.RequestCrossfade(FoodTruckAnimationPlayer.FoodTruckAnimationType.FoodTruckeIdle, false);
        // Sends the camera back to the battle manager's enemy view over the same duration, and
        // onAttackDone is raised when that pan is timed to finish.
        GlobalPointer.gameCameraMovement.MoveTo(GlobalPointer.battleManager.enemyCameraPosition, cameraMoveDuration, UITweener.Method.EaseInOut);
        Invoke("EndEndingState", cameraMoveDuration);
    }

    private void UpdateEndingState()
    {

    }

    private void EndEndingState()
    {
        // The state is reset before the callback, so the component is already idle when the
        // subscriber runs and calls DeactivateAttack.
        currentAttackState = AttackState.WaitingForActivation;
        if (onAttackDone != null) {
            onAttackDone();
        }
    }
    #endregion
}
