using UnityEngine;

/// <summary>
/// Runs the dodge tutorial; GameManagerLogic enables it only in tutorial mode. Part 1 (first run)
/// and part 2 (after the first boss) are each a list of steps: a step spawns its own obstacle off
/// camera, shows the matching swipe popup as the obstacle comes near, and waits for it to pass the
/// runner. After the last step the part is marked played and saved, and the game goes on to the
/// obstacle section.
/// </summary>
public class TutorialManagerLogic : MonoBehaviour
{
	public enum TutorialPopupType
	{
		Jump,
		Slide,
		DodgeLeft,
		DodgeRight,
	}

	[System.Serializable]
	public class TutorialStep
	{
		public Transform obstaclePrefab;
		public TutorialPopupType popupType;
		// How near along x the obstacle comes before its popup shows: a swipe made then is in time
		public float popupDistanceFromRunner = 2.5f;
	}

	public TutorialStep[] part1Steps;
	public TutorialStep[] part2Steps;

	public float timeBeforeFirstStep = 1.0f;
	public float timeBetweenSteps = 1.0f;
	// Distance along x past the runner after which a step is over
	public float distancePastRunnerToEndStep = 4.0f;
	public float popupDisplayTime = 1.5f;

	bool runningPart2;
	TutorialStep[] currentSteps;
	int currentStepIndex;
	Transform spawnedObstacle;
	bool popupShown;
	float timeBeforeNextStep;

	void Awake()
	{
	}

	void OnEnable()
	{
		// Part 1 is played first; the game manager comes back here after the first boss for part 2
		runningPart2 = GlobalPointer.userDataManager.playedDodgeTutorialPart1;
		currentSteps = runningPart2 ? part2Steps : part1Steps;
		currentStepIndex = -1;
		spawnedObstacle = null;
		timeBeforeNextStep = timeBeforeFirstStep;
	}

	void OnDisable()
	{
		spawnedObstacle = null;
	}

	// Update is called once per frame
	void Update()
	{
		if (!spawnedObstacle)
		{
			timeBeforeNextStep -= Time.deltaTime;
			if (timeBeforeNextStep <= 0)
			{
				GoToNextStep();
			}
			return;
		}

		float obstacleDistanceToRunner = spawnedObstacle.position.x - GlobalPointer.runnerObject.transform.position.x;

		if (!popupShown)
		{
			if (obstacleDistanceToRunner < currentSteps[currentStepIndex].popupDistanceFromRunner)
			{
				ShowPopup(currentSteps[currentStepIndex].popupType);
				popupShown = true;
			}
		}
		// A despawned obstacle has passed too
		else if (!spawnedObstacle.gameObject.active || -obstacleDistanceToRunner > distancePastRunnerToEndStep)
		{
			spawnedObstacle = null;
			timeBeforeNextStep = timeBetweenSteps;
		}
	}

	void GoToNextStep()
	{
		currentStepIndex++;
		if (currentSteps == null || currentStepIndex >= currentSteps.Length)
		{
			EndTutorial();
			return;
		}

		Transform obstaclePrefab = currentSteps[currentStepIndex].obstaclePrefab;
		if (obstaclePrefab)
		{
			Vector3 spawnPosition = obstaclePrefab.position;
			spawnPosition.x = GlobalValues.xPositiveValueOffCamera;
			spawnedObstacle = PoolManager.Pools[GlobalValues.obstacleSpawnPool].Spawn(obstaclePrefab, spawnPosition, obstaclePrefab.rotation);
		}
		popupShown = false;
	}

	void ShowPopup(TutorialPopupType popupType)
	{
		Transform attachParent = GlobalPointer.prefabContainer.tutorialPopupAttachParent;

		// The PC container's own popups come first; otherwise the popup is loaded by name
		if (GlobalPointer.prefabContainerPC)
		{
			SimpleAnimatedSpritePopup.InstantiatePopup(GetPopupPrefab(popupType), popupDisplayTime, true, attachParent);
		}
		else
		{
			SimpleAnimatedSpritePopup.LoadPopup(GetPopupResourceName(popupType), popupDisplayTime, true, attachParent);
		}
	}

	SimpleAnimatedSpritePopup GetPopupPrefab(TutorialPopupType popupType)
	{
		PrefabContainer_PC prefabContainerPC = GlobalPointer.prefabContainerPC;
		switch (popupType)
		{
		case TutorialPopupType.Jump:
			return prefabContainerPC.tutorialJumpPopupPrefab;
		case TutorialPopupType.Slide:
			return prefabContainerPC.tutorialSlidePopupPrefab;
		case TutorialPopupType.DodgeLeft:
			return prefabContainerPC.tutorialDodgeLeftPopupPrefab;
		default:
			return prefabContainerPC.tutorialDodgeRightPopupPrefab;
		}
	}

	string GetPopupResourceName(TutorialPopupType popupType)
	{
		PrefabContainer prefabContainer = GlobalPointer.prefabContainer;
		switch (popupType)
		{
		case TutorialPopupType.Jump:
			return prefabContainer.tutorialJumpPopupResourceName;
		case TutorialPopupType.Slide:
			return prefabContainer.tutorialSlidePopupResourceName;
		case TutorialPopupType.DodgeLeft:
			return prefabContainer.tutorialDodgeLeftPopupResourceName;
		default:
			return prefabContainer.tutorialDodgeRightPopupResourceName;
		}
	}

	void EndTutorial()
	{
		if (runningPart2)
		{
			GlobalPointer.userDataManager.playedDodgeTutorialPart2 = true;
		}
		else
		{
			GlobalPointer.userDataManager.playedDodgeTutorialPart1 = true;
		}
		GlobalPointer.userDataManager.SaveDataValues();

		GlobalPointer.gameManager.EndTutorialMode();
	}
}
