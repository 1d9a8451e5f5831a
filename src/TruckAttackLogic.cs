/*
 * Runs the truck enemy's battle behaviour as a state machine stepped in Update. A normal truck
 * drives in from off screen, waits for the enemy turn, picks one of two attacks and hands control
 * to TruckBackForwardAttack or TruckJumpSlideAttack until its onAttackDone callback fires, then
 * waits again; once FinishLineReached has been called it drives back out and reports
 * BattleSectionDone. A final boss instead starts parked far off camera, and an order received
 * while parked brings it in for a single attack before it drives out and parks again. The
 * helicopter is a separate transform held by TruckHelicopterManager: LateUpdate keeps it at a
 * fixed x offset while driving, and it gets the same idle and stop requests as the truck.
 */
using UnityEngine;

public class TruckAttackLogic : EnemyAttackLogic 
{
    /// <summary>
    /// Update has no case for WaitingForFinishLine, so the truck does nothing there until OnEnable
    /// sets a new state.
    /// </summary>
    enum TruckAttackState
    {
        MovingIn
        ,WaitingForAttack     // Before getting the turn
        ,BackForwardAttack
        ,JumpSlideAttack
        ,MovingOut
        ,WaitForFinalBossOrder
        ,WaitingForFinishLine
    };

    // Attack settings //
    public float xPositionOffScreen = 16.0f;
    /// <summary>
    /// Besides placing a final boss on spawn, this is the x at which every drive out stops, boss or
    /// not.
    /// </summary>
    public float xPositionOffScreenFinalBoss = 16.0f;

    /// <summary>
    /// The helicopter's x offset is xPositionAtStart minus xPositionAtStartForHelicopter; with the
    /// defaults 7 - 5 = 2, so it sits at the truck's x minus 2.
    /// </summary>
    public float xPositionAtStart = 7.0f;
    public float xPositionAtStartForHelicopter = 5.0f;
    /// <summary>
    /// Negative, so driving in lowers x; UpdateMovingOutState flips the sign to drive out at the
    /// same speed. At 7 units per second the 9 units from 16 to 7 take about 1.3 seconds.
    /// </summary>
    public float movingInSpeed = -7.0f;

    public float timeToWaitBeforeAttack = 0.1f;
    /// <summary>
    /// Base chance of choosing the jump slide attack, shifted by the increment for each repeat of
    /// the last attack; ChooseAttackToDo shows the arithmetic.
    /// </summary>
    public float jumpSlideAttackPercent = 0.5f;
    public float jumpSlideAttackPercentIncrement = 0.25f;
    public int maxDuplicateAttackAllowed = 3;   // If more than allowed, will do the opposite attack
    private float timeWaitedBeforeAttack = 0.0f;
    private TruckAttackState lastAttackType = TruckAttackState.MovingIn;
    /// <summary>
    /// In practice this is 1 right after a new attack is chosen and grows by one on each repeat;
    /// OnEnable does not reset it, so streaks carry over pool respawns.
    /// </summary>
    private int numberDuplicateAttack = 0;  // Start from 0 if last attack != current one. and starts from 1 if equal

    // Animation settings //
    private TruckAttackState currentAttackState;
    private TruckAnimationPlayer animationPlayer;
    private TruckBackForwardAttack backForwardAttackComponent;
    private TruckJumpSlideAttack jumpSlideAttackComponent;

    // Animation position relative to me //
    public GameObject healthUI_Position;

    // Local variable //
    private EnemyHealthLogic healthLogic;

    private Transform cachedTransform;

    private TruckHelicopterManager helicopterManager;
    private Vector3 waitingForBossOrderPosition;
    private Vector3 waitingForBossOrderHelicopterPosition;

    private bool finishLineReached = false;
    private bool started = false;

    public AudioClip movingInSFX;
    public AudioSource helicopterIdleAudioSource;

    #region MonoBehaviour functions
    void Awake()
    {
        animationPlayer = GetComponent<TruckAnimationPlayer>();
        backForwardAttackComponent = GetComponent<TruckBackForwardAttack>();
        jumpSlideAttackComponent = GetComponent<TruckJumpSlideAttack>();

        healthLogic = GetComponent<EnemyHealthLogic>();

        cachedTransform = transform;

        helicopterManager = GetComponent<TruckHelicopterManager>();
    }

    // This function is called when the object is activated
    // When the pool manager "spawns" the object, it will:
    // - Activate the object
    // - Call this function
    void OnEnable()
    {
        // Reset according to which type of enemy //
        if(GlobalPointer.battleManager.isFinalBoss)
        {
            // Only the state value is set here; entering it properly (parking the boss far off
            // camera, or the drive-in health UI and sound) is left to Start.
            currentAttackState = TruckAttackState.WaitForFinalBossOrder;
        }
        else
        {
            currentAttackState = TruckAttackState.MovingIn;
        }

        // Setup audioSource //
        if(helicopterIdleAudioSource)
        {
            helicopterIdleAudioSource.volume = GlobalPointer.audioListenerManager.initialSFXVolume;
            helicopterIdleAudioSource.loop = true;

            // Stopped on every spawn; Update restarts the loop once the state is driving in,
            // waiting or attacking and the game is not paused.
            helicopterIdleAudioSource.Stop();
        }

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
        finishLineReached = false;

        // A respawn from the pool enters its first state as Start does, which runs only once.
        if(started)
        {
            Start();
        }
    }

    // This function is called when the behaviour becomes disabled or inactive.
    void OnDisable()
    {
    }

    // This function is called on the frame when a script is enabled just before any of the Update methods are is called the first time.
    void Start()
    {
        started = true;
        if(GlobalPointer.battleManager.isFinalBoss)
        {
            // Start runs once per instance; OnEnable calls it again on each later pool respawn.
            GoToWaitForFinalBossOrder();
        }
        else
        {
            GoToMovingInState();
        }
    }

    // This function is called every frame, if the MonoBehaviour is enabled.
    void Update()
    {
        // The two attack states and the boss-wait state have empty update methods; they advance
        // through the attack components' onAttackDone callbacks and ReceiveFinalBossOrder.
        switch(currentAttackState)
        {
            case TruckAttackState.MovingIn:
            {
                UpdateMovingInState();
                break;
            }
            case TruckAttackState.WaitingForAttack:
            {
                UpdateWaitingForAttackState();
                break;
            }
            case TruckAttackState.BackForwardAttack:
            {
                UpdateBackForwardAttack();
                break;
            }
            case TruckAttackState.JumpSlideAttack:
            {
                UpdateJumpSlideAttack();
                break;
            }
            case TruckAttackState.MovingOut:
            {
                UpdateMovingOutState();
                break;
            }
            case TruckAttackState.WaitForFinalBossOrder:
            {
                UpdateWaitForFinalBossOrder();
                break;
            }
            default:
            {
                break;
            }
        }

        // Update audio //
        if(GlobalPointer.gameManager.gamePaused || AudioListener.pause)
        {
            // Mute //
            if(helicopterIdleAudioSource && helicopterIdleAudioSource.isPlaying)
            {
                helicopterIdleAudioSource.Stop();
            }
        }
        else
        {
            // MovingOut is not in this list, so the loop is not restarted during a drive out, and
            // EndMovingOutState stops it at the end.
            if(currentAttackState == TruckAttackState.MovingIn
           || currentAttackState == TruckAttackState.WaitingForAttack
           || currentAttackState == TruckAttackState.BackForwardAttack
           || currentAttackState == TruckAttackState.JumpSlideAttack)
            {
                if(helicopterIdleAudioSource && !helicopterIdleAudioSource.isPlaying)
                {
                    helicopterIdleAudioSource.Play();
                }
            }
        }
    }

    void LateUpdate()
    {
        // Runs after every Update, so the helicopter follows the truck position already moved this
        // frame; outside these two states this method leaves the helicopter transform alone.
        if(currentAttackState == TruckAttackState.MovingIn
        || currentAttackState == TruckAttackState.MovingOut)
        {
            Vector3 helicopterPosition = cachedTransform.position;
            // Example with defaults: a truck at x = 10 puts the helicopter at x = 8, with y and z
            // copied from the truck.
            helicopterPosition.x -= (xPositionAtStart - xPositionAtStartForHelicopter);
            helicopterManager.helicopterTransform.position = helicopterPosition;
        }
    }
    #endregion /// End of MonoBehaviour functions       ////////////////////////////////////////////////////////////////////////////////////////////////////

    #region Attack State - Moving In
    void GoToMovingInState()
    {
        currentAttackState = TruckAttackState.MovingIn;

        healthLogic.SetHealthUIPositionObject(healthUI_Position, true);

        // SFX //
        if(movingInSFX)
        {
            GlobalPointer.audioListenerManager.PlaySFX(movingInSFX);
        }

        // Maintain helicopter audio on //
        if(helicopterIdleAudioSource)
        {
            helicopterIdleAudioSource.Play();
        }
    }
    
    void UpdateMovingInState()
    {
        float timeMovedX = movingInSpeed * Time.deltaTime;

        Vector3 position = transform.position;
        position.x += timeMovedX;
        transform.position = position;

        // Snapping back to xPositionAtStart removes any overshoot from a long frame; a truck
        // already at or left of that x arrives on the first frame.
        if(transform.position.x <= xPositionAtStart)
        {
            position.x = xPositionAtStart;
            transform.position = position;

            EndMovingInState();
        }
    }

    void EndMovingInState()
    {
        healthLogic.SetHealthUIPositionObject(healthUI_Position, false);

        // Move to next state //
        GoToWaitingForAttackState();
    }
    #endregion

    #region Attack State - Waiting For Attack
    void GoToWaitingForAttackState()
    {
        // STATE: WaitingForAttackState //
        currentAttackState = TruckAttackState.WaitingForAttack;

        animationPlayer.RequestCrossfade(TruckAnimationPlayer.TruckAnimationType.TruckIdle, false);
        helicopterManager.helicopterAnimationPlayer.RequestCrossfade(HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterIdle, false);

        timeWaitedBeforeAttack = 0.0f;
    }

    void UpdateWaitingForAttackState()
    {
        // Continue when player's turn also update //
        if(GlobalPointer.battleManager.currentBattleTurn != BattleManagerLogic.BattleTurnType.EnemyTurn)
            return;

        // The finish line is only acted on here, after the turn check, so an attack already under
        // way finishes first.
        if(finishLineReached)
        {
            GlobalPointer.gameCameraMovement.MoveTo(GlobalPointer.obstacleManager.obstacleCameraPosition, GlobalPointer.obstacleManager.obstacleCameraMoveInDuration, UITweener.Method.EaseInOut);
            GoToMovingOutState();
        }
        else
        {
            timeWaitedBeforeAttack += Time.deltaTime;

            // Example: with the default 0.1 seconds the attack is chosen on the first enemy-turn
            // frame at which 0.1 seconds have accumulated; the timer is cleared before choosing so
            // the next wait starts from zero.
            if(timeWaitedBeforeAttack >= timeToWaitBeforeAttack)
            {
                timeWaitedBeforeAttack = 0.0f;

                // Decide which attack to do //
                TruckAttackState attackChoice = ChooseAttackToDo();

                if(attackChoice == TruckAttackState.BackForwardAttack)
                {
                    GoToBackForwardAttackState();
                }
                else
                {
                    GoToJumpSlideAttackState();
                }
            }
        }
    }

    /// <summary>
    /// Worked example with defaults 0.5, 0.25 and 3: after one back forward attack the jump slide
    /// chance is 0.5 + 0.25 = 0.75, after two it is 1.0. After one jump slide attack it is 0.5 -
    /// 0.25 = 0.25, after two it clamps to 0, so a third jump slide in a row is never picked by
    /// chance. The forced switch below applies once the streak reaches maxDuplicateAttackAllowed.
    /// </summary>
    TruckAttackState ChooseAttackToDo()
    {
        TruckAttackState chosenAttack = TruckAttackState.BackForwardAttack;

        // Once the streak reaches the limit the opposite attack is forced, and the bookkeeping
        // below restarts the count at 1 for it.
        if(numberDuplicateAttack >= maxDuplicateAttackAllowed)
        {
            // Get opposite of last attack //
            if(lastAttackType == TruckAttackState.BackForwardAttack)
            {
                chosenAttack = TruckAttackState.JumpSlideAttack;
            }
            else
            {
                chosenAttack = TruckAttackState.BackForwardAttack;
            }
        }
        else
        {
            float actualJumpSlideAttackPercentage = jumpSlideAttackPercent;

            if(numberDuplicateAttack > 0)
            {
                float percentageAdded = (float)(numberDuplicateAttack) * jumpSlideAttackPercentIncrement;

                if(lastAttackType == TruckAttackState.JumpSlideAttack)
                {
                    // If last attack was JumpSlideAttack, we should decrease the percentage //
                    percentageAdded *= -1.0f;
                }

                actualJumpSlideAttackPercentage += percentageAdded;
            }

            actualJumpSlideAttackPercentage = Mathf.Clamp(actualJumpSlideAttackPercentage, 0.0f, 1.0f);

            // Decided by chance //
            float randomChance = Random.value;
            if(randomChance < actualJumpSlideAttackPercentage)
            {
                chosenAttack = TruckAttackState.JumpSlideAttack;
            }
            else
            {
                chosenAttack = TruckAttackState.BackForwardAttack;
            }
        }

        if(chosenAttack == lastAttackType)
        {
            ++numberDuplicateAttack;
        }
        else
        {
            lastAttackType = chosenAttack;
            numberDuplicateAttack = 1;
        }

        return chosenAttack;
    }
    #endregion

    #region Attack State - Back Forward Attack
    void GoToBackForwardAttackState()
    {
        // Subscribe to known events //

        // Go to attack state execution //
        backForwardAttackComponent.onAttackDone += OnBackForwardAttackDone;
        // The handler is attached before activation and removed again in OnBackForwardAttackDone;
        // onAttackDone is raised later from an Invoke, so the state set below is in place first.
        backForwardAttackComponent.ActivateAttack();

        currentAttackState = TruckAttackState.BackForwardAttack;
    }

    void UpdateBackForwardAttack()
    {
    }

    void OnBackForwardAttackDone()
    {
        backForwardAttackComponent.onAttackDone -= OnBackForwardAttackDone;
        // DeactivateAttack cancels the component's pending Invokes and returns it to waiting for
        // activation before the next state is chosen.
        backForwardAttackComponent.DeactivateAttack();
        GoToEndBackForwardAttack();
    }
    
    void GoToEndBackForwardAttack()
    {
        // Keeps attacking if not final boss, else go to move out //
        if(!GlobalPointer.battleManager.isFinalBoss)
        {
            // BattleTurnDone is called twice: first for the enemy turn, then 0.5 seconds later for
            // the wait turn via the Invoke below.
            GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.EnemyTurn, true);

            // Need time to avoid network sync since we are requesting twice a second passes //
            Invoke("CancelWaitTurnAfterBackForwardAttack", 0.5f);

            GoToWaitingForAttackState();
        }
        else
        {
            GoToMovingOutState();
        }
    }

    /// <summary>
    /// Reached only through Invoke by its string name, so renaming it requires changing the Invoke
    /// string as well.
    /// </summary>
    void CancelWaitTurnAfterBackForwardAttack()
    {
        // Resume the turn //
        GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.WaitTurn, false);
    }
    #endregion

    #region Attack State - Jump Slide Attack
    void GoToJumpSlideAttackState()
    {
        // Subscribe to known events //

        // Go to attack state execution //
        jumpSlideAttackComponent.onAttackDone += OnJumpSlideAttackDone;
        jumpSlideAttackComponent.ActivateAttack();
        
        currentAttackState = TruckAttackState.JumpSlideAttack;
    }
    
    void UpdateJumpSlideAttack()
    {
    }
    
    void OnJumpSlideAttackDone()
    {
        jumpSlideAttackComponent.onAttackDone -= OnJumpSlideAttackDone;
        jumpSlideAttackComponent.DeactivateAttack();
        
        GoToEndJumpSlideAttack();
    }
    
    void GoToEndJumpSlideAttack()
    {
        if(!GlobalPointer.battleManager.isFinalBoss)
        {
            // Keeps attacking //
            GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.EnemyTurn, true);

            // Need time to avoid network sync since we are requesting twice a second passes //
            Invoke("CancelWaitTurnAfterJumpSlideAttack", 0.5f);

            GoToWaitingForAttackState();
        }
        else
        {
            GoToMovingOutState();
        }
    }

    /// <summary>
    /// Invoked by name 0.5 seconds after the attack ends; the string in GoToEndJumpSlideAttack must
    /// stay in step with this name.
    /// </summary>
    void CancelWaitTurnAfterJumpSlideAttack()
    {
        GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.WaitTurn, false);
    }
    #endregion

    #region Attack State - Moving Out
    void GoToMovingOutState()
    {
        // STATE: MovingOutState //
        currentAttackState = TruckAttackState.MovingOut;
        
        animationPlayer.RequestCrossfade(TruckAnimationPlayer.TruckAnimationType.TruckIdle, false);
        helicopterManager.helicopterAnimationPlayer.RequestCrossfade(HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterIdle, false);

        // Activate healthBar near me //
        healthLogic.SetHealthUIPositionObject(healthUI_Position, true);

        // Notify whoever is listening to me //
        if(onFinalBossAttackDone != null)
        {
            onFinalBossAttackDone();
        }
    }
    
    void UpdateMovingOutState()
    {
        float timeMovedX = movingInSpeed * Time.deltaTime;

        // Move towards opposite direction //
        timeMovedX *= -1.0f;
        
        Vector3 position = transform.position;
        position.x += timeMovedX;
        transform.position = position;
        
        if(transform.position.x >= xPositionOffScreenFinalBoss)
        {
            position.x = xPositionOffScreenFinalBoss;
            transform.position = position;
            
            EndMovingOutState();
        }
    }
    
    void EndMovingOutState()
    {
        healthLogic.SetHealthUIPositionObject(healthUI_Position, false);

        // A final boss parks again to wait for its next order; a normal truck that reached the
        // finish line waits for the battle manager.
        if(GlobalPointer.battleManager.isFinalBoss)
        {
            GoToWaitForFinalBossOrder();
        }
        else if(finishLineReached)
        {
            // Wait for battleManager to give control back //
            currentAttackState = TruckAttackState.WaitingForFinishLine;

            GlobalPointer.gameManager.BattleSectionDone();
        }

        // Stop sound //
        if(helicopterIdleAudioSource)
        {
            helicopterIdleAudioSource.Stop();
        }
    }
    #endregion

    #region Attack State - Wait For Final Boss Order
    void GoToWaitForFinalBossOrder()
    {
        currentAttackState = TruckAttackState.WaitForFinalBossOrder;
        
        // Stopping all clips here is why EndWaitForFinalBossOrder has to request idle again before
        // the truck is shown.
        animationPlayer.StopAllAnimation();
        helicopterManager.helicopterAnimationPlayer.StopAllAnimation();
        
        // Record current position before moving away //
        waitingForBossOrderPosition = transform.position;
        waitingForBossOrderHelicopterPosition = helicopterManager.helicopterTransform.position;

        // Move offscreen & reset everything elase //
        transform.position = GlobalValues.farOffCameraPosition;
        helicopterManager.helicopterTransform.position = GlobalValues.farOffCameraPosition;
    }
    
    void UpdateWaitForFinalBossOrder()
    {
    }
    
    override public void ReceiveFinalBossOrder()
    {
        // Orders arriving in any other state, such as mid attack, are ignored.
        if(currentAttackState == TruckAttackState.WaitForFinalBossOrder)
        {
            EndWaitForFinalBossOrder();
        }
    }
    
    void EndWaitForFinalBossOrder()
    {
        // Restore character position //
        transform.position = waitingForBossOrderPosition;
        helicopterManager.helicopterTransform.position = waitingForBossOrderHelicopterPosition;

        animationPlayer.RequestCrossfade(TruckAnimationPlayer.TruckAnimationType.TruckIdle, false);
        helicopterManager.helicopterAnimationPlayer.RequestCrossfade(HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterIdle, false);
        
        // Starting the drive in also replays the moving-in sound and restarts the helicopter loop.
        GoToMovingInState();
    }
    #endregion

    public override void FinishLineReached()
    {
        // Only records the flag; UpdateWaitingForAttackState acts on it during the next enemy
        // turn, and OnEnable clears it.
        finishLineReached = true;
    }

    public override bool IsMovingOut()
    {
        return currentAttackState == TruckAttackState.MovingOut;
    }
}
