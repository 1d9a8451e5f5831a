/*
 * Runs the food truck's turn-based attack cycle as a state machine that Update steps. As a normal
 * enemy the truck drives in to its start x and waits for the enemy turn. It then picks a sauce or
 * food attack and hands control to that attack component. When the component reports it is done,
 * the truck ends the turn and waits again, and once the finish line is reached it drives out and
 * reports the battle section done. As the final boss it parks far off camera until
 * ReceiveFinalBossOrder, then drives in, attacks once, drives out and parks again.
 */
using UnityEngine;

public class FoodTruckAttackLogic : EnemyAttackLogic
{
    // Enum //
    private enum FoodTruckAttackState
    {
        MovingIn = 0,
        WaitingForAttack,
        SauceAttack,
        FoodAttack,
        MovingOut,
        WaitForFinalBossOrder,
        WaitingForFinishLine
    }

    // Variables //
    #region Movement values
    public float xPositionOffScreen = 16.0f;
    public float xPositionOffScreenFinalBoss = 16.0f;
    public float xPositionAtStart = 7.0f;
    /// <summary>
    /// Negative, so moving in lowers x. With the defaults the truck goes from 16 to 7 at 7 units
    /// per second, which takes about 1.3 seconds. Moving out uses the same magnitude with the sign
    /// flipped.
    /// </summary>
    public float movingInSpeed = -7.0f;
    #endregion

    private float timeWaitedBeforeAttack;
    public float timeToWaitBeforeAttack = 0.1f;
    /// <summary>
    /// Base chance of choosing the food attack. ChooseAttackToDo shifts it by
    /// foodAttackPercentIncrement for each repeat of the last attack, then clamps it to 0..1.
    /// </summary>
    public float foodAttackPercent = 0.5f;
    public float foodAttackPercentIncrement = 0.25f;
    public int maxDuplicateAttackAllowed = 3;
    /// <summary>
    /// Starts at the enum default MovingIn. The first choice therefore always counts as a new
    /// attack and sets numberDuplicateAttack to 1.
    /// </summary>
    private FoodTruckAttackState lastAttackType;
    private int numberDuplicateAttack;

    private FoodTruckAttackState currentAttackState;

    #region Component references
    private FoodTruckAnimationPlayer animationPlayer;
    private FoodTruckSauceAttack sauceAttackComponent;
    private FoodTruckFoodAttack foodAttackComponent;
    #endregion

    public GameObject healthUI_Position;
    private EnemyHealthLogic healthLogic;

    #region Unity
    private void Awake()
    {
        animationPlayer = GetComponent<FoodTruckAnimationPlayer>();
        sauceAttackComponent = GetComponent<FoodTruckSauceAttack>();
        foodAttackComponent = GetComponent<FoodTruckFoodAttack>();
        healthLogic = GetComponent<EnemyHealthLogic>();
    }

    private void OnEnable()
    {
        // Runs on every enable, but only resets the state and the x position. The transitions that
        // also toggle the health UI, play sound or park the truck run from Start, which runs once.
        if (GlobalPointer.battleManager.isFinalBoss) {
            currentAttackState = FoodTruckAttackState.WaitForFinalBossOrder;
        }
        else {
            currentAttackState = FoodTruckAttackState.MovingIn;
        }

        Vector3 pos = transform.position;
        if (GlobalPointer.battleManager.isFinalBoss) {
            pos.x = xPositionOffScreenFinalBoss;
        }
        else {
            pos.x = xPositionOffScreen;
        }
        transform.position = pos;
    }

    private void OnDisable()
    {

    }

    private void Start()
    {
        if (GlobalPointer.battleManager.isFinalBoss) {
            GoToWaitForFinalBossOrder();
        }
        else {
            GoToMovingInState();
        }
    }

    private void Update()
    {
        switch (currentAttackState) {
        case FoodTruckAttackState.MovingIn:
            UpdateMovingInState();
            break;
        case FoodTruckAttackState.WaitingForAttack:
            UpdateWaitingForAttackState();
            break;
        case FoodTruckAttackState.SauceAttack:
            UpdateSauceAttack();
            break;
        case FoodTruckAttackState.FoodAttack:
            UpdateFoodAttack();
            break;
        case FoodTruckAttackState.MovingOut:
            UpdateMovingOutState();
            break;
        case FoodTruckAttackState.WaitForFinalBossOrder:
            UpdateWaitForFinalBossOrder();
            break;
        default:
            break;
        }
    }
    private void LateUpdate()
    {
    }
    #endregion

    #region Moving In (share with moving out)
    #region Moving In
    private void GoToMovingInState()
    {
        currentAttackState = FoodTruckAttackState.MovingIn;
        // Passes true while the truck travels and false once it stops. EndMovingInState and
        // EndMovingOutState make the matching false call.
        healthLogic.SetHealthUIPositionObject(healthUI_Position, true);
        if (movingInSFX) {
            GlobalPointer.audioListenerManager.PlaySFX(movingInSFX);
        }
    }

    private void UpdateMovingInState()
    {
        float xSpeed = movingInSpeed * Time.deltaTime;

        Vector3 pos = transform.position;
        pos.x += xSpeed;
        transform.position = pos;

        // One frame's step can pass the start position, so x is snapped back to it before waiting
        // begins.
        if (transform.position.x <= xPositionAtStart) {
            pos.x = xPositionAtStart;
            transform.position = pos;
            EndMovingInState();
        }
    }

    private void EndMovingInState()
    {
        healthLogic.SetHealthUIPositionObject(healthUI_Position, false);
        GoToWaitingForAttackState();
    }
    #endregion

    #region Moving Out
    private void GoToMovingOutState()
    {
        currentAttackState = FoodTruckAttackState.MovingOut;
        animationPlayer.RequestCrossfade(FoodTruckAnimationPlayer.FoodTruckAnimationType.FoodTruckeIdle, false);
        healthLogic.SetHealthUIPositionObject(healthUI_Position, true);
        // This callback fires as soon as the move out begins, before the truck has left the
        // screen.
        if (onFinalBossAttackDone != null) {
            onFinalBossAttackDone();
        }
    }

    private void UpdateMovingOutState()
    {
        // Negating movingInSpeed makes x grow. The stop point is xPositionOffScreenFinalBoss in
        // both modes, not xPositionOffScreen.
        float xSpeed = movingInSpeed * Time.deltaTime;
        xSpeed *= -1;
        Vector3 pos = transform.position;
        pos.x += xSpeed;
        transform.position = pos;

        if (transform.position.x >= xPositionOffScreenFinalBoss) {
            pos.x = xPositionOffScreenFinalBoss;
            transform.position = pos;
            EndMovingOutState();
        }
    }

    private void EndMovingOutState()
    {
        healthLogic.SetHealthUIPositionObject(healthUI_Position, false);
        // A normal enemy only enters MovingOut after finishLineReached is set, so its finish-line
        // branch is the one taken. WaitingForFinishLine has no case in Update, so the truck then
        // stays idle.
        if (GlobalPointer.battleManager.isFinalBoss) {
            //This is the final boss, go in waiting mode
            GoToWaitForFinalBossOrder();
        }
        else {
            // This is normal enemy
            if (finishLineReached) {
                currentAttackState = FoodTruckAttackState.WaitingForFinishLine;
                GlobalPointer.gameManager.BattleSectionDone();
            }
        }
    }
    #endregion
    #endregion

    #region WaitingForAttack
    private void GoToWaitingForAttackState()
    {
        currentAttackState = FoodTruckAttackState.WaitingForAttack;
        animationPlayer.RequestCrossfade(FoodTruckAnimationPlayer.FoodTruckAnimationType.FoodTruckeIdle, false);
        timeWaitedBeforeAttack = 0.0f;
    }

    private void UpdateWaitingForAttackState()
    {
        // Nothing advances outside the enemy turn, and timeWaitedBeforeAttack keeps its value
        // until the enemy turn comes.
        if( GlobalPointer.battleManager.currentBattleTurn != BattleManagerLogic.BattleTurnType.EnemyTurn )
            return;

        if( finishLineReached )
        {
            // With the finish line reached, the truck skips attacking: the camera moves to the
            // obstacle view and the truck drives out.
            GlobalPointer.gameCameraMovement.MoveTo( GlobalPointer.obstacleManager.obstacleCameraPosition, GlobalPointer.obstacleManager.obstacleCameraMoveInDuration, UITweener.Method.EaseInOut );
            GoToMovingOutState();
            return;
        }

        timeWaitedBeforeAttack += Time.deltaTime;
        // After 0.1 seconds (the default) of enemy turn, the timer resets and one attack starts.
        // The state change keeps this method from running again until that attack ends.
        if( timeWaitedBeforeAttack >= timeToWaitBeforeAttack )
        {
            timeWaitedBeforeAttack = 0.0f;
            FoodTruckAttackState attackType = ChooseAttackToDo();
            if( attackType == FoodTruckAttackState.SauceAttack )
            {
                GoToSauceAttackState();
            }
            else
            {
                GoToFoodAttackState();
            }
        }
    }

    private FoodTruckAttackState ChooseAttackToDo()
    {
        FoodTruckAttackState attackToDo = FoodTruckAttackState.SauceAttack;

        // With the defaults 0.5 and 0.25: after one sauce attack the food chance is 0.75, and
        // after two it is 1.0. After one food attack it is 0.25, and after two it is 0.0. At a
        // streak of 3 or more the other attack is forced outright.
        if (numberDuplicateAttack >= maxDuplicateAttackAllowed) {
            // The same attack has happened too much, do the othe attack
            if (lastAttackType == FoodTruckAttackState.SauceAttack) {
                attackToDo = FoodTruckAttackState.FoodAttack;
            }
            else {
                attackToDo = FoodTruckAttackState.SauceAttack;
            }
        }
        else {
            float percentToChooseFood = foodAttackPercent;
            if (numberDuplicateAttack > 0) {
                float percentAmountToAdd = numberDuplicateAttack * foodAttackPercentIncrement;
                if (lastAttackType == FoodTruckAttackState.FoodAttack) {
                    percentAmountToAdd *= -1.0f;
                }
                percentToChooseFood += percentAmountToAdd;
            }
            percentToChooseFood = Mathf.Clamp(percentToChooseFood, 0, 1.0f);
            float valueChosen = Random.value;
            if (valueChosen < percentToChooseFood) {
                attackToDo = FoodTruckAttackState.FoodAttack;
            }
            else {
                attackToDo = FoodTruckAttackState.SauceAttack;
            }
        }

        // Repeating the last attack increments the streak; switching attacks resets it to 1 for
        // the new attack.
        if (attackToDo == lastAttackType) {
            numberDuplicateAttack++;
        }
        else {
            lastAttackType = attackToDo;
            numberDuplicateAttack = 1;
        }

        return attackToDo;
    }
    #endregion
    #region SauceAttack
    private void GoToSauceAttackState()
    {
        // Added here and removed in OnSauceAttackDone, so each attack has one handler attached and
        // the callback runs once per attack.
        sauceAttackComponent.onAttackDone += OnSauceAttackDone;
        sauceAttackComponent.ActivateAttack();
        currentAttackState = FoodTruckAttackState.SauceAttack;
    }

    private void UpdateSauceAttack()
    {

    }

    private void OnSauceAttackDone()
    {
        sauceAttackComponent.onAttackDone -= OnSauceAttackDone;
        sauceAttackComponent.DeactivateAttack();
        GoToEndSauceAttack();
    }

    private void GoToEndSauceAttack()
    {
        if (!GlobalPointer.battleManager.isFinalBoss) {
            // This is a normal enemy
            GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.EnemyTurn, true);
            // The enemy turn is reported done first, then the wait turn 0.5 seconds later. Invoke
            // finds the method by its name string, so renaming CancelWaitTurnAfterSauceAttack
            // makes the call silently do nothing.
            Invoke("CancelWaitTurnAfterSauceAttack", 0.5f);
            // Waiting resumes at once, but UpdateWaitingForAttackState does nothing until the
            // battle manager reports the enemy turn again.
            GoToWaitingForAttackState();
        }
        else {
            // The final boss need to do different things on the end of this attack /
            GoToMovingOutState();
        }
    }

    private void CancelWaitTurnAfterSauceAttack()
    {
        GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.WaitTurn, false);
    }
    #endregion

    #region FoodAttack
    private void GoToFoodAttackState()
    {
        foodAttackComponent.onAttackDone += OnFoodAttackDone;
        foodAttackComponent.ActivateAttack();
        currentAttackState = FoodTruckAttackState.FoodAttack;
    }

    private void UpdateFoodAttack()
    {

    }

    private void OnFoodAttackDone()
    {
        foodAttackComponent.onAttackDone -= OnFoodAttackDone;
        foodAttackComponent.DeactivateAttack();
        GoToEndFoodAttack();
    }

    private void GoToEndFoodAttack()
    {
        if (!GlobalPointer.battleManager.isFinalBoss) {
            // This is a normal enemy
            GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.EnemyTurn, true);
            // Same turn handoff as after the sauce attack: enemy turn done now, and wait turn done
            // 0.5 seconds later through the name-based call to CancelWaitTurnAfterFoodAttack.
            Invoke("CancelWaitTurnAfterFoodAttack", 0.5f);
            GoToWaitingForAttackState();
        }
        else {
            // The final boss need to do different things on the end of this attack
            GoToMovingOutState();
        }
    }

    private void CancelWaitTurnAfterFoodAttack()
    {
        GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.WaitTurn, false);
    }
    #endregion

    #region FinalBossSpecial logic
    private Vector3 waitingForBossOrderPosition;
    private void GoToWaitForFinalBossOrder()
    {
        currentAttackState = FoodTruckAttackState.WaitForFinalBossOrder;
        animationPlayer.StopAllAnimation();
        // Saves the current off-screen spot, set in OnEnable or reached when moving out, then
        // parks the truck far from the camera. EndWaitForFinalBossOrder restores the saved spot
        // before moving in.
        waitingForBossOrderPosition = transform.position;
        transform.position = GlobalValues.farOffCameraPosition;
    }

    private void UpdateWaitForFinalBossOrder()
    {

    }

    public override void ReceiveFinalBossOrder()
    {
        // Orders that arrive in any other state, such as during an attack or while moving, are
        // ignored.
        if( currentAttackState == FoodTruckAttackState.WaitForFinalBossOrder )
        {
            EndWaitForFinalBossOrder();
        }
    }

    private void EndWaitForFinalBossOrder()
    {
        transform.position = waitingForBossOrderPosition;
        animationPlayer.RequestCrossfade(FoodTruckAnimationPlayer.FoodTruckAnimationType.FoodTruckeIdle, false);
        GoToMovingInState();
    }
    #endregion

    #region Finish line
    private bool finishLineReached;
    public override void FinishLineReached()
    {
        // Only sets the flag. It takes effect at the next enemy-turn tick of
        // UpdateWaitingForAttackState, so an attack already under way finishes first.
        finishLineReached = true;
    }
	
	public override bool IsMovingOut()
	{
		return currentAttackState == FoodTruckAttackState.MovingOut;
	}
    #endregion

    #region Sounds
    public AudioClip movingInSFX;
    #endregion
}
