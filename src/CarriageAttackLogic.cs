/*
 * Drives the carriage in battle as a state machine polled from Update. It slides in from off
 * screen and waits for the enemy turn. It then picks one of two attack components and hands
 * control to it, returning to waiting when that attack reports done. The choice is random but
 * biased by how often the same attack has just repeated, with a cap that forces a switch. In a
 * final boss battle the carriage parks far off camera until ReceiveFinalBossOrder, runs one
 * attack, moves out and parks again. After FinishLineReached, the next enemy turn sends it off
 * screen and ends the battle section.
 */
using UnityEngine;

public class CarriageAttackLogic : EnemyAttackLogic
{	
	/*CHANGE START: VALUES FOR THE ENEMY MOVEMENT*/
	public float xPositionOffScreen = 16.0f;
	/// <summary>
	/// Both off-screen x values set where the carriage starts. The final-boss one is also the x
	/// where moving out stops, whatever the battle type.
	/// </summary>
	public float xPositionOffScreenFinalBoss = 16.0f;
	public float xPositionAtStart = 3.5f;
	/// <summary>
	/// Negative, so moving in travels left, and moving out negates it. With the defaults the
	/// carriage covers 16 − 3.5 = 12.5 units at 7 units per second, about 1.8 s.
	/// </summary>
	public float movingInSpeed = -7.0f;
	public float timeToWaitBeforeAttack = 0.1f;
	/// <summary>
	/// Base chance, from 0 to 1, that ChooseAttackToDo picks the champagne and bouquet attack. The
	/// increment shifts this chance once per repeat of the last attack.
	/// </summary>
	public float champBouquetAttackPercent = 0.5f;
	public float champBouquetAttackPercentIncrement = 0.25f;
	public int maxDuplicateAttackAllowed = 3;

	enum CarriageAttackState
	{
		MovingIn,
		WaitingForAttack,
		FlowerCakeAttack,
		ChampBouquetAttack,
		MovingOut,
		WaitForFinalBossOrder,
		WaitingForFinishLine,
	}

	private float timeWaitedBeforeAttack;
	/// <summary>
	/// Starts at its default value, MovingIn, which matches neither attack. The first choice
	/// therefore always takes the else branch and sets numberDuplicateAttack to 1.
	/// </summary>
	private CarriageAttackState lastAttackType;
	private int numberDuplicateAttack = 0;

	private CarriageAttackState currentAttackState;
	
	private CarriageAnimationPlayer animationPlayer;
	private CarriageFlowerCakeAttack flowerCakeAttackComponent;
	private CarriageChampBouquetAttack champBouquetAttackComponent;
	
	public GameObject healthUI_Position;
	private EnemyHealthLogic healthLogic;
	
	private Vector3 waitingForBossOrderPosition;
	private bool finishLineReached = false;
	/*CHANGE END*/
	private void Awake()
	{
		animationPlayer = GetComponent<CarriageAnimationPlayer>();
		flowerCakeAttackComponent = GetComponent<CarriageFlowerCakeAttack>();
		champBouquetAttackComponent = GetComponent<CarriageChampBouquetAttack>();
		healthLogic = GetComponent<EnemyHealthLogic>();
	}
	
	/// <summary>
	/// Runs before Start, so the state and off-screen x are in place before Start enters the
	/// matching state. On the final-boss path, GoToWaitForFinalBossOrder stores this off-screen
	/// position before moving the carriage far off camera.
	/// </summary>
	private void OnEnable()
	{
		if (GlobalPointer.battleManager.isFinalBoss)
		{
			currentAttackState = CarriageAttackState.WaitForFinalBossOrder;
		}
		else
		{
			currentAttackState = CarriageAttackState.MovingIn;
		}
		
		Vector3 startPosition = transform.position;
		if (GlobalPointer.battleManager.isFinalBoss)
		{
			startPosition.x = xPositionOffScreenFinalBoss;
		}
		else
		{
			startPosition.x = xPositionOffScreen;
		}
		transform.position = startPosition;
	}
	
	private void OnDisable()
	{
	}
	
	private void Start()
	{
		if (GlobalPointer.battleManager.isFinalBoss)
		{
			GoToWaitForFinalBossOrder();
		}
		else
		{
			GoToMovingInState();
		}
	}
	
	private void Update()
	{
		// WaitingForFinishLine has no case, so the carriage does nothing more once it gets there.
		// The two attack updates are empty because the attack components run themselves and call
		// back.
		switch(currentAttackState)
		{
		case CarriageAttackState.MovingIn:
			UpdateMovingInState();
			break;
		case CarriageAttackState.WaitingForAttack:
			UpdateWaitingForAttackState();
			break;
		case CarriageAttackState.FlowerCakeAttack:
			UpdateFlowerCakeAttack();
			break;
		case CarriageAttackState.ChampBouquetAttack:
			UpdateChampagneBouquetAttack();
			break;
		case CarriageAttackState.MovingOut:
			UpdateMovingOutState();
			break;
		case CarriageAttackState.WaitForFinalBossOrder:
			UpdateWaitForFinalBossOrder();
			break;
		}
	}
	
	/*CHANGE START: SOUND EFFECT */
	public AudioClip movingInSFX;

	private void GoToMovingInState()
	{
		currentAttackState = CarriageAttackState.MovingIn;
		healthLogic.SetHealthUIPositionObject(healthUI_Position, true);

		if (movingInSFX)
		{
			GlobalPointer.audioListenerManager.PlaySFX(movingInSFX);
		}
	}
	/*CHANGE END*/
	
	private void UpdateMovingInState()
	{
		float xMovement = movingInSpeed * Time.deltaTime;
		
		Vector3 newPosition = transform.position;
		newPosition.x += xMovement;
		transform.position = newPosition;
		
		// Snapping to xPositionAtStart keeps a long frame from carrying the carriage past its stop
		// point.
		if (transform.position.x <= xPositionAtStart)
		{
			newPosition.x = xPositionAtStart;
			transform.position = newPosition;
			EndMovingInState();
		}
	}
	
	private void EndMovingInState()
	{
		healthLogic.SetHealthUIPositionObject(healthUI_Position, false);

		GoToWaitingForAttackState();
	}

	private void GoToWaitingForAttackState()
	{
		currentAttackState = CarriageAttackState.WaitingForAttack;
		
		animationPlayer.RequestCrossfade(CarriageAnimationPlayer.CarriageAnimationType.CarriageIdle, false);
		
		timeWaitedBeforeAttack = 0;
	}
	
	private void UpdateWaitingForAttackState()
	{
		// Nothing advances outside the enemy turn, so the wait timer counts only enemy-turn time.
		if (GlobalPointer.battleManager.currentBattleTurn != BattleManagerLogic.BattleTurnType.EnemyTurn)
			return;
		
		// This is checked before the attack timer, so after the finish line the carriage leaves on
		// its next turn instead of attacking. The camera is sent to the obstacle camera position
		// as it goes.
		if (finishLineReached)
		{
			GlobalPointer.gameCameraMovement.MoveTo(GlobalPointer.obstacleManager.obstacleCameraPosition, GlobalPointer.obstacleManager.obstacleCameraMoveInDuration, UITweener.Method.EaseInOut, false);
			GoToMovingOutState();
			return;
		}
		
		timeWaitedBeforeAttack += Time.deltaTime;
		
		if (timeWaitedBeforeAttack >= timeToWaitBeforeAttack)
		{
			timeWaitedBeforeAttack = 0;
			// ChooseAttackToDo also updates the repeat count, so it must be called exactly once
			// for each attack that actually starts.
			CarriageAttackState newAttackState = ChooseAttackToDo();
			if (newAttackState == CarriageAttackState.FlowerCakeAttack)
				GoToFlowerCakeAttackState();
			else
				GoToChampagneBouquetAttackState();
		}
	}
	
	/// <summary>
	/// With the defaults 0.5 and 0.25: after one flower-cake attack the chance is 0.5 + 1 × 0.25 =
	/// 0.75. After two champagne-bouquet attacks it is 0.5 − 2 × 0.25 = 0, which clamps to 0 and
	/// forces flower cake. Once one attack has run maxDuplicateAttackAllowed times (3), the other
	/// is forced and the count resets to 1.
	/// </summary>
	private CarriageAttackState ChooseAttackToDo()
	{
		CarriageAttackState attackToDo = CarriageAttackState.FlowerCakeAttack;

		if (numberDuplicateAttack >= maxDuplicateAttackAllowed)
		{
			if (lastAttackType == CarriageAttackState.FlowerCakeAttack)
				attackToDo = CarriageAttackState.ChampBouquetAttack;
			else
				attackToDo = CarriageAttackState.FlowerCakeAttack;
		}
		else
		{
			float champBouquetAppearPercent = champBouquetAttackPercent;
			if(numberDuplicateAttack > 0)
			{
				float additionalChampBouquetPercent = numberDuplicateAttack * champBouquetAttackPercentIncrement;
				if(lastAttackType == CarriageAttackState.ChampBouquetAttack)
				{
					additionalChampBouquetPercent *= -1.0f;
				}
				champBouquetAppearPercent += additionalChampBouquetPercent;
			}
			champBouquetAppearPercent = Mathf.Clamp(champBouquetAppearPercent, 0.0f, 1.0f);
			float randomNumber = Random.value;

			if(randomNumber < champBouquetAppearPercent)
				attackToDo = CarriageAttackState.ChampBouquetAttack;
			else
				attackToDo = CarriageAttackState.FlowerCakeAttack;
		}

		if(attackToDo == lastAttackType)
		{
			numberDuplicateAttack++;
		}
		else
		{
			lastAttackType = attackToDo;
			numberDuplicateAttack = 1;
		}
		
		return attackToDo;
	}
	
	private void GoToFlowerCakeAttackState()
	{
		// The handler is subscribed before ActivateAttack, so it is in place however soon the
		// attack finishes. The handler removes itself, so subscriptions do not pile up across
		// attacks.
		flowerCakeAttackComponent.onAttackDone += OnFlowerCakeAttackDone;
		flowerCakeAttackComponent.ActivateAttack();
		
		currentAttackState = CarriageAttackState.FlowerCakeAttack;
	}
	
	private void UpdateFlowerCakeAttack()
	{
	}
	
	private void OnFlowerCakeAttackDone()
	{
		flowerCakeAttackComponent.onAttackDone -= OnFlowerCakeAttackDone;

		flowerCakeAttackComponent.DeactivateAttack();
		
		GoToEndFlowerCakeAttack();
	}
	
	private void GoToEndFlowerCakeAttack()
	{
		// A final boss carriage ends its single attack by moving out, instead of ending the turn
		// itself.
		if (GlobalPointer.battleManager.isFinalBoss)
		{
			GoToMovingOutState();
			return;
		}
		
		// The enemy turn is reported done at once. Half a second later, a WaitTurn done with false
		// is reported. Meanwhile the carriage goes straight back to waiting, where the turn check
		// holds it until the next enemy turn.
		GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.EnemyTurn, true);
		Invoke("CancelWaitTurnAfterFlowerCakeAttack", 0.5f);
		GoToWaitingForAttackState();
	}
	
	private void CancelWaitTurnAfterFlowerCakeAttack()
	{
		GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.WaitTurn, false);
	}
	
	private void GoToChampagneBouquetAttackState()
	{
		champBouquetAttackComponent.onAttackDone += OnChampagneBouquetAttackDone;
		champBouquetAttackComponent.ActivateAttack();
		
		currentAttackState = CarriageAttackState.ChampBouquetAttack;
	}

	private void UpdateChampagneBouquetAttack()
	{
	}
	
	private void OnChampagneBouquetAttackDone()
	{
		champBouquetAttackComponent.onAttackDone -= OnChampagneBouquetAttackDone;

		champBouquetAttackComponent.DeactivateAttack();
		
		GoToEndChampagneBouquetAttack();
	}
	
	private void GoToEndChampagneBouquetAttack()
	{
		if (GlobalPointer.battleManager.isFinalBoss)
		{
			GoToMovingOutState();
			return;
		}
		
		GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.EnemyTurn, true);
		Invoke("CancelWaitTurnAfterChampagneBouquetAttack", 0.5f);
		GoToWaitingForAttackState();
	}
	
	private void CancelWaitTurnAfterChampagneBouquetAttack()
	{
		GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.WaitTurn, false);
	}
	
	private void GoToMovingOutState()
	{
		currentAttackState = CarriageAttackState.MovingOut;
		
		animationPlayer.RequestCrossfade(CarriageAnimationPlayer.CarriageAnimationType.CarriageIdle, false);
		healthLogic.SetHealthUIPositionObject(healthUI_Position, true);

		// Raised on every move out, including the one after the finish line, whenever something is
		// subscribed.
		if (onFinalBossAttackDone != null)
		{
			onFinalBossAttackDone();
		}
	}
	
	private void UpdateMovingOutState()
	{
		// Same speed magnitude as moving in, reversed to head right. It stops at
		// xPositionOffScreenFinalBoss in every battle type.
		float xMovement = movingInSpeed * Time.deltaTime;
		xMovement *= -1.0f;
		
		Vector3 newPosition = transform.position;
		newPosition.x += xMovement;
		transform.position = newPosition;
		
		if (transform.position.x >= xPositionOffScreenFinalBoss)
		{
			newPosition.x = xPositionOffScreenFinalBoss;
			transform.position = newPosition;
			EndMovingOutState();
		}
	}
	
	private void EndMovingOutState()
	{
		healthLogic.SetHealthUIPositionObject(healthUI_Position, false);

		// A final boss carriage parks for the next order. After the finish line, the state becomes
		// WaitingForFinishLine, which Update ignores, and the game manager is told the battle
		// section is done.
		if (GlobalPointer.battleManager.isFinalBoss)
		{
			GoToWaitForFinalBossOrder();
		}
		else if (finishLineReached)
		{
			currentAttackState = CarriageAttackState.WaitingForFinishLine;
			GlobalPointer.gameManager.BattleSectionDone();
		}
	}
	
	private void GoToWaitForFinalBossOrder()
	{
		currentAttackState = CarriageAttackState.WaitForFinalBossOrder;
		
		animationPlayer.StopAllAnimation();
		
		waitingForBossOrderPosition = transform.position;
		// The off-screen position is kept so EndWaitForFinalBossOrder can put the carriage back
		// there before it moves in again.
		transform.position = GlobalValues.farOffCameraPosition;
	}

	private void UpdateWaitForFinalBossOrder()
	{
	}
	
	public override void ReceiveFinalBossOrder()
	{
		// Orders that arrive in any other state are ignored, so an order mid-attack does not
		// restart the approach.
		if (currentAttackState == CarriageAttackState.WaitForFinalBossOrder)
		{
			EndWaitForFinalBossOrder();
		}
	}
	
	private void EndWaitForFinalBossOrder()
	{
		transform.position = waitingForBossOrderPosition;
		
		animationPlayer.RequestCrossfade(CarriageAnimationPlayer.CarriageAnimationType.CarriageIdle, false);
		
		GoToMovingInState();
	}

	public override void FinishLineReached()
	{
		finishLineReached = true;
	}
	
	/// <summary>
	/// True only during MovingOut, and false again once the carriage parks or reaches
	/// WaitingForFinishLine.
	/// </summary>
	public override bool IsMovingOut()
	{
		return currentAttackState == CarriageAttackState.MovingOut;
	}
}
