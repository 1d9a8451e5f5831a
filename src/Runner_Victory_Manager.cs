/// <summary>
/// Plays the post-fight victory sequence as a four-state machine that restarts on each enable.
/// Starting waits for the start animation while the camera moves and the battle background fades.
/// Looping plays the loop animation with the victory text for victoryLoopTime. Leveling raises max
/// speed and max stamina and waits out the speed bar tween. Ending waits for the end animation,
/// then resumes running and notifies the game manager. Looping and Leveling end through Invoke
/// timers, while Starting and Ending poll the animation in Update.
/// </summary>
public class Runner_Victory_Manager : UnityEngine.MonoBehaviour
{
	enum VictoryState
	{
		Starting,
		Looping,
		Leveling,
		Ending,
	}
	private VictoryState currentState;

	public float victoryLoopTime = 3.0f;
	public UnityEngine.Vector3 victoryCameraPosition = new UnityEngine.Vector3(2, 1.3f, -10);
	public UnityEngine.Vector3 victoryCameraRotation = new UnityEngine.Vector3(0, 0, 0);
	
	void Awake()
	{
	}

	void OnEnable()
	{
		GoToStartingState();
	}

	void OnDisable()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		switch(currentState)
		{
			case VictoryState.Starting:
				UpdateStartingState();
				break;
			case VictoryState.Looping:
				UpdateLoopingState();
				break;
			case VictoryState.Leveling:
				UpdateLevelingState();
				break;
			case VictoryState.Ending:
				UpdateEndingState();
				break;
		}
	}
	
	void GoToStartingState()
	{
		currentState = VictoryState.Starting;
		
		// Get ready for animation
		UnityEngine.AnimationState animationState = GlobalPointer.runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.FightVictoryStart);
		// The animation is rewound so the normalizedTime check in UpdateStartingState does not see
		// a finished earlier play and end the state at once.
		animationState.normalizedTime = 0f;

		GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.FightVictoryStart, false);

		GlobalPointer.runnerAnimationPlayer.StopCurrentRunAnim();

		// Move Camera
		GlobalPointer.battleBackground.FadeOut(animationState.length);

		// The background fade and the camera move take the start animation's length, so they
		// finish together with it.
		GlobalPointer.gameCameraMovement.MoveTo(victoryCameraPosition, animationState.length, UITweener.Method.EaseInOut);
		GlobalPointer.gameCameraMovement.RotateTo(victoryCameraRotation, 0.5f, UITweener.Method.EaseInOut);
	}
	
	void UpdateStartingState()
	{
		// Wait for startup animation to end
		UnityEngine.AnimationState animationState = GlobalPointer.runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.FightVictoryStart);
		if(animationState.normalizedTime >= 1)
		{
			// Done fadding in
			EndStartingState();
		}
	}
	
	void EndStartingState()
	{
		GoToLoopingState();
	}

	void GoToLoopingState()
	{
		// A zero or negative loop time skips the loop and the victory text and goes straight to
		// leveling.
		if(victoryLoopTime > 0)
		{
			currentState = VictoryState.Looping;

			GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.FightVictoryLoop, false);

			GlobalPointer.battleBackground.DisplayVictoryText(0.2f);

			Invoke ("EndLoopingState", victoryLoopTime);
		}
		else
		{
			GoToLevelingState();
		}
	}
	
	void UpdateLoopingState()
	{
	}
	
	void EndLoopingState()
	{
		GoToLevelingState();
	}

	void GoToLevelingState()
	{
		// Increase max speed first for 'animation'
		float targetSpeedRatio = GlobalPointer.runnerMovement.targetSpeedInKph / GlobalPointer.runnerMovement.maxSpeedInKph;
		GlobalPointer.runnerMovement.maxSpeedInKph += 1;
		GlobalPointer.runnerMovement.targetSpeedInKph = targetSpeedRatio * GlobalPointer.runnerMovement.maxSpeedInKph;

		GlobalPointer.runnerStamina.IncreaseMaxStamina(1);

		currentState = VictoryState.Leveling;
		
		// The wait matches the speed bar tween started by the maxSpeedInKph setter.
		Invoke ("EndLevelingState", GlobalPointer.runnerMovement.speedBarLevelingDuration);

	}
	
	void UpdateLevelingState()
	{
	}
	
	void EndLevelingState()
	{
		GoToEndingState();
	}

	void GoToEndingState()
	{
		currentState = VictoryState.Ending;

		// Get ready for animation
		UnityEngine.AnimationState animationState = GlobalPointer.runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.FightVictoryEnd);
		animationState.normalizedTime = 0f;

		GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.FightVictoryEnd, false);

		GlobalPointer.battleBackground.HideVictoryText(0.2f);
	}
	
	void UpdateEndingState()
	{
		// Wait for ending animation to end
		UnityEngine.AnimationState animationState = GlobalPointer.runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.FightVictoryEnd);
		if(animationState.normalizedTime >= 1)
		{
			EndEndingState();
		}
	}
	
	void EndEndingState()
	{
		// Returns the runner to the run animation before handing control back to the game manager.
		GlobalPointer.runnerAnimationPlayer.StopAnimation(Runner_AnimationPlayer.RunnerAnimationType.FightVictoryEnd);
		GlobalPointer.runnerAnimationPlayer.PlayCurrentRunAnim();
		
		GlobalPointer.gameManager.RunnerVictoryModeDone();
	}
}
