using UnityEngine;

public class PizzaGuyAttackLogic : EnemyAttackLogic
{
    private enum PizzaGuyAttackState
    {
        MovingIn,
        WaitingForAttack,
        ThrowAttack,
        SuperThrowAttack,
        MovingOut,
        WaitForFinalBossOrder,
        WaitingForFinishLine,
    }

    // controls x position of off screen position
    public float xPositionOffScreen = 10.0f;
    public float xPositionOffScreenFinalBoss = 16.0f;
    public float xPositionAtStart = 3.5f;

    // set the movement speed of the enemy coming in
    public float movingInSpeed = -7.0f;

    // time to wait before attacking
    public float timeToWaitBeforeAttack = 0.1f;

    // used to calculate percent chance of super throw attack
    // percent chance increases when we get multiple attack in a row of the same type
    public float superThrowAttackPercent = 0.5f;
    public float superThrowAttackPercentIncrement = 0.25f;

    // number of identical attack allowed in a row
    public int maxDuplicateAttackAllowed = 3;

    // holds references to neccesary components
    private PizzaGuyAnimationPlayer animationPlayer;
    private PizzaGuyThrowAttack throwAttackComponent;
    private PizzaGuySuperThrowAttack superThrowAttackComponent;

    // set ui health for this enemy at the appropriate position
    public GameObject healthUI_Position;
    private EnemyHealthLogic healthLogic;

    // saves position for final boss to wait at
    private Vector3 waitingForBossOrderPosition;

    // attack state tracking
    private float timeWaitedBeforeAttack;
    private PizzaGuyAttackLogic.PizzaGuyAttackState lastAttackType;
    private int numberDuplicateAttack;
    private bool finishLineReached;

    private PizzaGuyAttackLogic.PizzaGuyAttackState currentAttackState;

    // sfx
    public AudioClip movingInSFX;

    /// <summary>
    /// Called when this component will be enable, before start, meaning component will run it's code
    /// </summary>
    void Awake()
    {
        animationPlayer = GetComponent<PizzaGuyAnimationPlayer>();
        throwAttackComponent = GetComponent<PizzaGuyThrowAttack>();
        superThrowAttackComponent = GetComponent<PizzaGuySuperThrowAttack>();
        healthLogic = GetComponent<EnemyHealthLogic>();
    }

    /// <summary>
    /// Called when this component will be enable, before start, meaning component will run it's code
    /// </summary>
    void OnEnable()
    {
        if (GlobalPointer.battleManager.isFinalBoss == true)
        {
            currentAttackState = PizzaGuyAttackLogic.PizzaGuyAttackState.WaitForFinalBossOrder;
        }
        else
        {
            currentAttackState = PizzaGuyAttackLogic.PizzaGuyAttackState.MovingIn;
        }

        Vector3 newpos = transform.position;
        if (GlobalPointer.battleManager.isFinalBoss == true)
        {
            newpos.x = xPositionOffScreenFinalBoss;
        }
        else
        {
            newpos.x = xPositionOffScreen;
        }
        transform.position = newpos;
    }

    /// <summary>
    /// Called when this component will be disable, meaning component will not be running anymore
    /// its code
    /// </summary>
    void OnDisable()
    {
    }

    /// <summary>
    /// Use this function for initialization
    /// </summary>
    void Start()
    {
        if (GlobalPointer.battleManager.isFinalBoss == true)
        {
            GoToWaitForFinalBossOrder();
        }
        else
        {
            GoToMovingInState();
        }
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        switch (currentAttackState)
        {
            case PizzaGuyAttackState.MovingIn:
                UpdateMovingInState();
                break;
            case PizzaGuyAttackState.WaitingForAttack:
                UpdateWaitingForAttackState();
                break;
            case PizzaGuyAttackState.ThrowAttack:
                UpdateThrowAttack();
                break;
            case PizzaGuyAttackState.SuperThrowAttack:
                UpdateSuperThrowAttack();
                break;
            case PizzaGuyAttackState.MovingOut:
                UpdateMovingOutState();
                break;
            case PizzaGuyAttackState.WaitForFinalBossOrder:
                UpdateWaitForFinalBossOrder();
                break;
        }
    }

    /// <summary>
    /// Begin the moving in state, coresponding enter state function:
    /// GoToMovingInState
    /// </summary>
    private void GoToMovingInState()
    {
        currentAttackState = PizzaGuyAttackState.MovingIn;

        // turn on ui health value
        healthLogic.SetHealthUIPositionObject(healthUI_Position, true);

        // sfx
        if (movingInSFX)
        {
            GlobalPointer.audioListenerManager.PlaySFX(movingInSFX);
        }
    }

    /// <summary>
    /// Update the moving in state, perform all the operation neccesary during this state
    /// </summary>
    private void UpdateMovingInState()
    {
        // With a negative speed the boss moves left until it reaches or passes xPositionAtStart,
        // then snaps to that x.
        float moveDistance = movingInSpeed * Time.deltaTime;
        Vector3 currentPosition = transform.position;
        currentPosition.x += moveDistance;
        transform.position = currentPosition;

        // validate that we reached or passed destination
        if (transform.position.x <= xPositionAtStart)
        {
            currentPosition.x = xPositionAtStart;
            transform.position = currentPosition;

            EndMovingInState();
        }
    }

    /// <summary>
    /// Called when ending moving in state, adjust variable and change state to next state
    /// </summary>
    private void EndMovingInState()
    {
        healthLogic.SetHealthUIPositionObject(healthUI_Position, false);
        GoToWaitingForAttackState();
    }

    /// <summary>
    /// Begin the waiting for attack state, coresponding enter state function:
    /// GoToWaitingForAttackState
    /// </summary>
    private void GoToWaitingForAttackState()
    {
        currentAttackState = PizzaGuyAttackState.WaitingForAttack;

        animationPlayer.RequestCrossfade(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyIdle, false);

        // reset timer before attack
        timeWaitedBeforeAttack = 0.0f;
    }

    /// <summary>
    /// Update the waiting for attack state, perform all the operation neccesary during this state
    /// </summary>
    private void UpdateWaitingForAttackState()
    {
        // Attacks happen only on the enemy turn. Once the finish line is reached, the next enemy
        // turn sends the boss off screen instead of attacking.
        if (GlobalPointer.battleManager.currentBattleTurn != BattleManagerLogic.BattleTurnType.EnemyTurn)
        {
            return;
        }

        if (finishLineReached == true)
        {
            GlobalPointer.gameCameraMovement.MoveTo(GlobalPointer.obstacleManager.obstacleCameraPosition, GlobalPointer.obstacleManager.obstacleCameraMoveInDuration, UITweener.Method.EaseInOut, false);
            GoToMovingOutState();
        }
        else
        {
            // update timer before attacking
            timeWaitedBeforeAttack += Time.deltaTime;

            // wait for desired time before attacking
            if (timeWaitedBeforeAttack >= timeToWaitBeforeAttack)
            {
                timeWaitedBeforeAttack = 0.0f;

                PizzaGuyAttackState attackToDo = ChooseAttackToDo();

                if (attackToDo == PizzaGuyAttackState.ThrowAttack)
                {
                    GoToThrowAttackState();
                }
                else
                {
                    GoToSuperThrowAttackState();
                }
            }
        }
    }

    /// <summary>
    /// Picks an attack to do
    /// </summary>
    private PizzaGuyAttackState ChooseAttackToDo()
    {
        PizzaGuyAttackState selectedAttack = PizzaGuyAttackState.ThrowAttack;

        // check for to many duplicate attack
        if (numberDuplicateAttack >= maxDuplicateAttackAllowed)
        {
            if (lastAttackType == PizzaGuyAttackState.ThrowAttack)
            {
                selectedAttack = PizzaGuyAttackState.SuperThrowAttack;
            }
            else
            {
                selectedAttack = PizzaGuyAttackState.ThrowAttack;
            }
        }
        else
        {
            float chanceOfSuperAttack = superThrowAttackPercent;
            if (numberDuplicateAttack > 0)
            {
                // Repeats push the odds away from the repeated attack. With 0.5 and 0.25, two
                // throws in a row give a 1.0 super chance, and two super throws give 0.0.
                float incrementalChangeOfSuperAttack = numberDuplicateAttack*superThrowAttackPercentIncrement;
                if (lastAttackType == PizzaGuyAttackState.SuperThrowAttack)
                {
                    incrementalChangeOfSuperAttack *= -1.0f;
                }

                chanceOfSuperAttack += incrementalChangeOfSuperAttack;
            }

            // clamp superattack chance between 0 and 100%
            chanceOfSuperAttack = Mathf.Clamp(chanceOfSuperAttack, 0.0f, 1.0f);

            // randomize
            float randomValue = Random.value;
            if (randomValue < chanceOfSuperAttack)
            {
                selectedAttack = PizzaGuyAttackState.SuperThrowAttack;
            }
            else
            {
                selectedAttack = PizzaGuyAttackState.ThrowAttack;
            }
        }

        // lastAttackType starts as MovingIn, the enum default, so the first pick always begins a
        // run count of 1.
        if (selectedAttack == lastAttackType)
        {
            numberDuplicateAttack++;
        }
        else
        {
            lastAttackType = selectedAttack;
            numberDuplicateAttack = 1;
        }

        return selectedAttack;
    }

    /// <summary>
    /// Begin the Throw Attack state, coresponding enter state function:
    /// GoToThrowAttackState
    /// </summary>
    private void GoToThrowAttackState()
    {

        // The handler is removed again in OnThrowAttackDone, so each activation adds exactly one
        // subscription.
        throwAttackComponent.onAttackDone += OnThrowAttackDone;
        throwAttackComponent.ActivateAttack();

        currentAttackState = PizzaGuyAttackState.ThrowAttack;

    }

    /// <summary>
    /// Update the throw attack state, perform all the operation neccesary during this state
    /// </summary>
    private void UpdateThrowAttack()
    {

    }

    /// <summary>
    /// Called when the throw attack is done, adjust the progression with the attack system
    /// </summary>
    private void OnThrowAttackDone()
    {
        throwAttackComponent.onAttackDone -= OnThrowAttackDone;
        throwAttackComponent.DeactivateAttack();

        GoToEndThrowAttack();
    }

    private void GoToEndThrowAttack()
    {
        if (GlobalPointer.battleManager.isFinalBoss == false)
        {
            // In a regular battle the enemy turn ends now, and a WaitTurn is sent 0.5 seconds
            // later so the attack's effect can be seen.
            GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.EnemyTurn, true);

            // let wait some time at end to check affect of attack
            Invoke("CancelWaitTurnAfterThrowAttack", 0.5f);

            // end throw attack
            GoToWaitingForAttackState();
        }
        else
        {
            // The final boss version does not report turns; it leaves and signals
            // onFinalBossAttackDone.
            GoToMovingOutState();
        }
    }

    private void CancelWaitTurnAfterThrowAttack()
    {
        GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.WaitTurn, false);
    }

    /// <summary>
    /// Begin the Super Throw Attack state, coresponding enter state function:
    /// GoToSuperThrowAttackState
    /// </summary>
    private void GoToSuperThrowAttackState()
    {

        superThrowAttackComponent.onAttackDone += OnSuperThrowAttackDone;
        superThrowAttackComponent.ActivateAttack();

        currentAttackState = PizzaGuyAttackState.SuperThrowAttack;

    }

    /// <summary>
    /// Update the supert hrow attack state, perform all the operation neccesary during this state
    /// </summary>
    private void UpdateSuperThrowAttack()
    {

    }

    /// <summary>
    /// Called when the super throw attack is done, adjust the progression with the attack system
    /// </summary>
    private void OnSuperThrowAttackDone()
    {
        superThrowAttackComponent.onAttackDone -= OnSuperThrowAttackDone;
        superThrowAttackComponent.DeactivateAttack();

        GoToEndSuperThrowAttack();
    }

    private void GoToEndSuperThrowAttack()
    {
        if (GlobalPointer.battleManager.isFinalBoss == false)
        {
            GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.EnemyTurn, true);

            // let wait some time at end to check affect of attack)
            Invoke("CancelWaitTurnAfterSuperThrowAttack", 0.5f);

            // end throw attack
            GoToWaitingForAttackState();
        }
        else
        {
            GoToMovingOutState();
        }
    }

    private void CancelWaitTurnAfterSuperThrowAttack()
    {
        GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.WaitTurn, false);
    }

    /// <summary>
    /// Begin the moving out state, coresponding enter state function:
    /// GoToMovingOutState
    /// </summary>
    private void GoToMovingOutState()
    {
        currentAttackState = PizzaGuyAttackState.MovingOut;

        animationPlayer.RequestCrossfade(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyIdle, false);

        // turn on ui health value
        healthLogic.SetHealthUIPositionObject(healthUI_Position, true);

        // inform anyone waiting for the final boss attack to be done
        if (onFinalBossAttackDone != null)
        {
            onFinalBossAttackDone();
        }
    }

    /// <summary>
    /// Update the moving out state, perform all the operation neccesary during this state
    /// </summary>
    private void UpdateMovingOutState()
    {
        float moveDistance = movingInSpeed * Time.deltaTime;
        // invert value
        moveDistance *= -1.0f;

        Vector3 currentPosition = transform.position;
        currentPosition.x += moveDistance;
        transform.position = currentPosition;

        // validate that we reached or passed destination
        if (transform.position.x >= xPositionOffScreenFinalBoss)
        {
            currentPosition.x = xPositionOffScreenFinalBoss;
            transform.position = currentPosition;

            EndMovingOutState();
        }
    }

    /// <summary>
    /// Called when ending moving out state, adjust variable and change state to next state
    /// </summary>
    private void EndMovingOutState()
    {
        healthLogic.SetHealthUIPositionObject(healthUI_Position, false);

        // In a regular battle without the finish line reached, the state stays MovingOut when it
        // arrives.
        if (GlobalPointer.battleManager.isFinalBoss == true)
        {
            GoToWaitForFinalBossOrder();
        }
        else if (finishLineReached == true)
        {
            currentAttackState = PizzaGuyAttackState.WaitingForFinishLine;
            GlobalPointer.gameManager.BattleSectionDone();
        }
    }

    private void GoToWaitForFinalBossOrder()
    {
        currentAttackState = PizzaGuyAttackState.WaitForFinalBossOrder;

        animationPlayer.StopAllAnimation();

        // store previous position
        waitingForBossOrderPosition = transform.position;

        // set to far off position
        transform.position = GlobalValues.farOffCameraPosition;
    }

    private void UpdateWaitForFinalBossOrder()
    {

    }

    /// <summary>
    /// Called when the final boss is ordering the pizza guy to come in and attack
    /// </summary>
    public override void ReceiveFinalBossOrder()
    {
        // Orders are ignored unless the boss is idle and waiting, so repeated orders do not
        // restart an attack.
        if (currentAttackState == PizzaGuyAttackState.WaitForFinalBossOrder)
        {
            EndWaitForFinalBossOrder();
        }
    }

    private void EndWaitForFinalBossOrder()
    {
        // reset to original position
        transform.position = waitingForBossOrderPosition;

        // reset animation
        animationPlayer.RequestCrossfade(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyIdle, false);

        GoToMovingInState();
    }
    #region IOBstacleAttd
    public override void FinishLineReached()
    {
        finishLineReached = true;
    }

    public override bool IsMovingOut()
    {
        return currentAttackState == PizzaGuyAttackState.MovingOut;
    }
    #endregion
}
