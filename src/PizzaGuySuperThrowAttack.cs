using System.Collections.Generic;

using UnityEngine;

public class PizzaGuySuperThrowAttack : MonoBehaviour
{
    public delegate void PizzaGuyThrowAttackDoneDelegate();

    private enum AttackState
    {
        WaitingForActivation,
        Throwing,
        WaitingForPizza,
        Ending,
    }

    // pizza prefab to create
    public PizzaGuySuperThrowPizza pizzaPrefab;

    // bone to attach the pizza to during the throw till it's tossed
    public Transform pizzaAttachBone;

    public UnityEngine.Vector3 cameraPositionDuringAttack = new UnityEngine.Vector3(1.95f, 1.9f, -11.75f);
    public float cameraMoveDuration = 1f;
    public UITweener.Method cameraMoveMethod = UITweener.Method.EaseInOut;

    // time to wait before first pizza drop
    public float timeToWaitForFirstPizzaDrop = 0.25f;

    // time between next pizza drop
    public float timeBetweenPizzaDrop = 3.0f;

    // max pizza spawned allowed at the same time for this attack
    private int maxSpawnedPizzaAllowed = 10;

    // holds reference to the pizza guy animation player
    private PizzaGuyAnimationPlayer animationPlayer;

    // store state of the attack for state machine
    private AttackState currentAttackState;

    // using list to store attack pizza since we can have variable numbers of this depending
    // of character health
    private List<PizzaGuySuperThrowPizza> spawnedPizzaList;

    // functions that get called when attack is done
    public PizzaGuyThrowAttackDoneDelegate onAttackDone;

    /// <summary>
    /// Called when this component will be enable, before start, meaning component will run it's code
    /// </summary>
    void Awake()
    {
        animationPlayer = GetComponent<PizzaGuyAnimationPlayer>();

        if (!pizzaAttachBone)
        {
            Debug.LogError("pizzaAttachBone need to be set for PizzaGuyThrowAttack", gameObject);
            // Falls back to the object's own transform so spawning still has a position.
            pizzaAttachBone = transform;
        }


        spawnedPizzaList = new List<PizzaGuySuperThrowPizza>();
        spawnedPizzaList.Capacity = maxSpawnedPizzaAllowed;
    }

    /// <summary>
    /// Called when this component will be enable, before start, meaning component will run it's code
    /// </summary>
    void OnEnable()
    {
        // need to be explicity activated by user

        currentAttackState = AttackState.WaitingForActivation;
    }

    /// <summary>
    /// Called when this component will be disable, meaning component will not be running anymore
    /// its code
    /// </summary>
    void OnDisable()
    {
    }

    /// <summary>
    /// Activate the player so it may go through its attack
    /// </summary>
    public void ActivateAttack()
    {
        GoToThrowingState();

        // verify consistency of attack
        if (spawnedPizzaList.Count > 0)
        {
            Debug.LogError("spawnedPizzaList count should be at 0 when starting the attack");
            // Leftover pizzas from an interrupted attack are dropped from tracking so the new
            // attack starts empty.
            spawnedPizzaList.Clear();
        }

        GlobalPointer.gameCameraMovement.MoveTo(cameraPositionDuringAttack, cameraMoveDuration, cameraMoveMethod, false);
    }

    /// <summary>
    /// Called by game logic when the attack that the player is currently doing should be stop, for whatever reason
    /// </summary>
    public void DeactivateAttack()
    {
        currentAttackState = AttackState.WaitingForActivation;

        GlobalPointer.gameCameraMovement.MoveTo(GlobalPointer.battleManager.enemyCameraPosition, cameraMoveDuration, cameraMoveMethod, false);
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        switch (currentAttackState)
        {
            case AttackState.WaitingForActivation:
                // do nothing, wait explicit user order
                break;
            case AttackState.Throwing:
                UpdateThrowingState();
                break;
            case AttackState.WaitingForPizza:
                UpdateWaitingForPizzaState();
                break;
            case AttackState.Ending:
                UpdateEndingState();
                break;
        }
    }

    /// <summary>
    /// request the throwing animation to start
    /// </summary>
    private void GoToThrowingState()
    {
        currentAttackState = AttackState.Throwing;

        // start the throw attack
        animationPlayer.RequestCrossfade(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyAttackSuperThrow, false);
    }

    /// <summary>
    /// make sure that the animation is done playing, then move to next step of attack
    /// </summary>
    private void UpdateThrowingState()
    {
        AnimationState animState = animationPlayer.GetAnimationState(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyAttackSuperThrow);

        // is the whole animation done playing
        if ((animState.enabled == false) || (animState.normalizedTime >= 1.0f))
        {
            EndThrowingState();
        }
    }

    /// <summary>
    /// Called as animation event during the throwing animation, timing is important
    /// </summary>
    void AnimationEvent_SpawnPizzaSuperThrow()
    {
        // verify we don't have a problem with previous pizza
        if ((spawnedPizzaList.Count > 0) && (spawnedPizzaList[spawnedPizzaList.Count - 1].transformToAttachTo != null))
        {
            Debug.LogError("Trying to spawn a pizza when the last one is still attached!");
            return;
        }

        // check if we don't already at max new spawn pizza
        if (spawnedPizzaList.Count >= maxSpawnedPizzaAllowed)
        {
            Debug.LogError("Spawning too many pizzas, raise the maxSpawnedPizzaAllowed value in the script");
            return;
        }

        // validate object
        if (pizzaPrefab && pizzaAttachBone)
        {
            // create pizza from pool
            Transform spawnedPizzaTransfrom = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(pizzaPrefab.transform, pizzaAttachBone.position, pizzaAttachBone.rotation);
            if (spawnedPizzaTransfrom != null)
            {
                // get the pizza component
                PizzaGuySuperThrowPizza newPizza = spawnedPizzaTransfrom.GetComponent<PizzaGuySuperThrowPizza>();
                if (newPizza)
                {
                    // set attachment transform for the pizza
                    newPizza.transformToAttachTo = pizzaAttachBone;
                    spawnedPizzaList.Add(newPizza);
                }
            }
        }
    }

    /// <summary>
    /// Called as animation event during the throwing animation, timing is important
    /// </summary>
    void AnimationEvent_ThrowPizzaSuperThrow()
    {
        if (spawnedPizzaList.Count > 0)
        {
            PizzaGuySuperThrowPizza lastPizza = spawnedPizzaList[spawnedPizzaList.Count - 1];
            // Clearing the attach transform is the same check the spawn event uses to allow the
            // next pizza.
            lastPizza.transformToAttachTo = null;
            lastPizza.detached = true;
        }
    }

    /// <summary>
    /// Called when we want to end the throwing state and move to the next state!
    /// </summary>
    private void EndThrowingState()
    {
        GoToWaitingForPizzaState();
    }

    /// <summary>
    /// Go to the waiting for pizza state, put character in blocking position
    /// </summary>
    private void GoToWaitingForPizzaState()
    {
        currentAttackState = AttackState.WaitingForPizza;

        animationPlayer.RequestCrossfade(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyIdle, false);
    }

    /// <summary>
    /// Update for waiting for pizza state, wait until all pizza are not attach to character anymore!
    /// </summary>
    private void UpdateWaitingForPizzaState()
    {
        // With an empty list this is true at once, so the attack moves straight on to ending.
        bool allPizzaNowWaitingForDrop = true;
        for (int i = 0; i < spawnedPizzaList.Count; i++)
        {
            if (spawnedPizzaList[i].IsWaitingToDrop() == false)
            {
                allPizzaNowWaitingForDrop = false;
                break;
            }
        }

        // we are done waiting for pizza and can end the state, to to ending
        if (allPizzaNowWaitingForDrop == true)
        {
            // start each pizza one after another, incrementing time between each!
            for (int i = 0; i < spawnedPizzaList.Count; i++)
            {
                // Drops are staggered: with 0.25 and 3.0, the pizzas fall at 0.25, 3.25, 6.25
                // seconds and so on.
                spawnedPizzaList[i].EndWaitForDrop(timeToWaitForFirstPizzaDrop + (i * timeBetweenPizzaDrop));
            }

            EndWaitingForPizzaState();
        }
    }

    /// <summary>
    /// Called when we are ready to end the wait for pizza state
    /// </summary>
    private void EndWaitingForPizzaState()
    {
        GoToEndingState();
    }

    /// <summary>
    /// Go to the ending state, reset everything waiting for pizza to crash
    /// </summary>
    private void GoToEndingState()
    {
        currentAttackState = AttackState.Ending;
    }

    /// <summary>
    /// Update for ending state, wait until all pizza has crash!
    /// </summary>
    private void UpdateEndingState()
    {
        bool allPizzaHaveCrash = true;
        for (int i = 0; i < spawnedPizzaList.Count; i++)
        {
            // check if current pizza is still active = hasn't crash and despawn
            if (spawnedPizzaList[i].gameObject.active == true)
            {
                allPizzaHaveCrash = false;
                return;
            }
        }

        if (allPizzaHaveCrash == true)
        {
            // reset attack and end the state
            EndEndingState();
        }
    }

    /// <summary>
    /// Called when we are ready to end the Ending state
    /// </summary>
    private void EndEndingState()
    {
        // clear list to reset
        spawnedPizzaList.Clear();

        currentAttackState = AttackState.WaitingForActivation;

        if (onAttackDone != null)
        {
            onAttackDone();
        }
    }
}
