/*
 * Drives a runner's Animation component. It maps each enum value to a clip name, sets layers and
 * wrap modes once in Awake, and sends every play request through a crossfade. Awake also adds a
 * "_2" copy of each of the eight dodge, jump and slide clips. A new dodge can then fade in on
 * whichever state is free while the other still plays. Dodges are refused while a blocking state
 * is early in its playback or looping. A dodge started unqueued stops the run clip and is tracked,
 * and Update fades back to the stored run type once every tracked state is nearly done. Update
 * also switches skin quality on slow CPUs depending on the game mode, and the event handlers at
 * the end either end the countdown or spawn pooled effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Runner_AnimationPlayer : MonoBehaviour {
	

	// ----------------------------------------------------------------------------------------------------
	// Animation enum types
	// ----------------------------------------------------------------------------------------------------
	public enum RunnerAnimationType {
		/// <summary>
		/// Only the switch in GetAnimationName gives these values meaning; nothing here depends on
		/// their numbers or order.
		/// </summary>
		Race_Start_Loop = 0,
		Race_Start,
		Run,
		Sprint,
		DodgeBackward,
		DodgeBackwardAtSlowSpeed,
		DodgeForward,
		DodgeForwardAtSlowSpeed,
		Jump,
		JumpAtSlowSpeed,
		Slide,
		SlideAtSlowSpeed,
		TakeHitSquirtShoot,
		TakeHitSquirtShootDown,
		TakeHitSquirtDashFront,
		TakeHitSquirtDashBack,
		TakeHitDrop,
		TakeHitBossDrop,
		TakeHitSlide,
		TakeHitPizzaThrow,
		TakeHitFlowerThrow,
		TakeHitHotDogThrow,
		Stomp_Start,
		Stomp_Fail,
		Stomp_Attack,
		ThrowStart,
		ThrowLoop,
		ThrowEndFast,
		DashStart,
		DashLoop,
		DashFail,
		DashAttack,
		DefeatedStart,
		DefeatedLoop,
		FightVictoryStart,
		FightVictoryLoop,
		FightVictoryEnd,
		FinishLine
	}
	// ----------------------------------------------------------------------------------------------------

	// Animation state componentes
	AnimationState[] dodgeMoveAnimStates = null;
	/// <summary>
	/// Filled in Awake with the 28 states that are neither run nor dodge states; any one of them
	/// that is enabled and either under maxNormalizedTimeToBlockAnims or looping makes
	/// IsDodgeMoveAllowed refuse dodges.
	/// </summary>
	AnimationState[] animStatesNotAllowingDodgeMove = null;
	/// <summary>
	/// Cached in Awake and dereferenced by nearly every method, so calls made before Awake has run
	/// fail on a null reference.
	/// </summary>
	Animation animationComponent = null;
	/// <summary>
	/// Dodge states started without queueing; Update empties the list and fades back to the run
	/// clip once each entry is disabled or past 0.95 normalized time.
	/// </summary>
	List<AnimationState> animStatesListToWaitBeforeRun;

	/// <summary>
	/// The run clip the runner falls back to; SetCurrentRunType only stores Race_Start_Loop,
	/// Race_Start, Run or Sprint here.
	/// </summary>
	RunnerAnimationType currentRunAnimType = RunnerAnimationType.Race_Start_Loop;

	/// <summary>
	/// Optional; Update only changes its skin quality when it is assigned and the CPU is flagged
	/// slow.
	/// </summary>
	public SkinnedMeshRenderer skinnedMesh;

	// Suffix of the extra animation states we create for dodge/move animations.
	string animationStateBufferExtension = "_2";

	// We can request new dodge animations to interrupt any of 
	// this animations as long as we didn't played more than this 
	// normalized value from the anim.
	float maxNormalizedTimeToBlockAnims = 0.6f;



	// Animation's name retriever
	public string GetAnimationName(RunnerAnimationType animType) {
		// Fallback for an integer cast outside the enum, since every declared value has a case
		// below; unlike every case, it has no "_Duplicated" suffix.
		string animationName = "Run";

		// These names must match states on the Animation component, because Awake dereferences the
		// states it looks up with them when setting layers and wrap modes.
		switch(animType) {
			case RunnerAnimationType.Race_Start_Loop:
				animationName = "Race_Start_Loop_Duplicated";
				break;
			case RunnerAnimationType.Race_Start:
				animationName = "Race_Start_Duplicated";
				break;
			case RunnerAnimationType.Run:
				animationName = "Run_Duplicated";
				break;
			case RunnerAnimationType.Sprint:
				animationName = "Run_Sprint_Duplicated";
				break;
			case RunnerAnimationType.DodgeBackward:
				animationName = "Dodge_Backward_Duplicated";
    			break;
    		case RunnerAnimationType.DodgeBackwardAtSlowSpeed:
				animationName = "Dodge_Backward_Slow_Duplicated";
    			break;
			case RunnerAnimationType.DodgeForward:
				animationName = "Dodge_Forward_Duplicated";
    			break;
    		case RunnerAnimationType.DodgeForwardAtSlowSpeed:
				animationName = "Dodge_Forward_Slow_Duplicated";
    			break;
    		case RunnerAnimationType.Jump:
				animationName = "Jump_Duplicated";
    			break;
    		case RunnerAnimationType.JumpAtSlowSpeed:
				animationName = "Jump_Slow_Duplicated";
    			break;
    		case RunnerAnimationType.Slide:
				animationName = "Slide_Duplicated";
    			break;
    		case RunnerAnimationType.SlideAtSlowSpeed:
				animationName = "Slide_Slow_Duplicated";
    			break;
    		case RunnerAnimationType.TakeHitSquirtShoot:
				animationName = "Takehit_SquirtShoot_Duplicated";
    			break;
    		case RunnerAnimationType.TakeHitSquirtShootDown:
				animationName = "Takehit_SquirtShoot_Down_Duplicated";
    			break;
    		case RunnerAnimationType.TakeHitSquirtDashFront:
				animationName = "Takehit_SquirtDash_Front_Duplicated";
    			break;
    		case RunnerAnimationType.TakeHitSquirtDashBack:
				animationName = "Takehit_SquirtDash_Back_Duplicated";
    			break;
    		case RunnerAnimationType.TakeHitDrop:
				animationName = "Takehit_Drop_Duplicated";
    			break;
    		case RunnerAnimationType.TakeHitBossDrop:
				animationName = "TakeHit_BossDrop_Duplicated";
				break;
    		case RunnerAnimationType.TakeHitSlide:
				animationName = "Takehit_Slide_Duplicated";
    			break;
    		case RunnerAnimationType.TakeHitPizzaThrow:
				animationName = "TakeHit_PizzaThrown_Duplicated";
    			break;
    		case RunnerAnimationType.TakeHitFlowerThrow:
				animationName = "TakeHit_FlowersThrown_Duplicated";
    			break;
    		case RunnerAnimationType.TakeHitHotDogThrow:
				animationName = "TakeHit_HotDogThrown_Duplicated";
    			break;
    		case RunnerAnimationType.Stomp_Start:
				animationName = "Stomp_Start_Duplicated";
    			break;
    		case RunnerAnimationType.Stomp_Fail:
				animationName = "Stomp_Fail_Duplicated";
    			break;
    		case RunnerAnimationType.Stomp_Attack:
				animationName = "Stomp_Attack_Duplicated";
    			break;
    		case RunnerAnimationType.ThrowStart:
				animationName = "Throw_Start_Duplicated";
    			break;
    		case RunnerAnimationType.ThrowLoop:
				animationName = "Throw_Loop_Duplicated";
    			break;
    		case RunnerAnimationType.ThrowEndFast:
				animationName = "Throw_End_Fast_Duplicated";
    			break;
    		case RunnerAnimationType.DashStart:
				animationName = "Dash_Start_Duplicated";
    			break;
    		case RunnerAnimationType.DashLoop:
				animationName = "Dash_Loop_Duplicated";
    			break;
    		case RunnerAnimationType.DashFail:
				animationName = "Dash_Fail_Duplicated";
    			break;
    		case RunnerAnimationType.DashAttack:
				animationName = "Dash_Attack_Duplicated";
    			break;
    		case RunnerAnimationType.DefeatedStart:
				animationName = "Defeated_Start_Duplicated";
    			break;
    		case RunnerAnimationType.DefeatedLoop:
				animationName = "Defeated_Loop_Duplicated";
				break;
			case RunnerAnimationType.FightVictoryStart:
				animationName = "FightVictory_Start_Duplicated";
				break;
			case RunnerAnimationType.FightVictoryLoop:
				animationName = "FightVictory_Loop_Duplicated";
    			break;
			case RunnerAnimationType.FightVictoryEnd:
				animationName = "FightVictory_End_Duplicated";
    			break;
			case RunnerAnimationType.FinishLine:
					animationName = "FinishLine_Duplicated";
				break;
			default:
				break;
		}

		return animationName;
	}

	// Check if dodge anim is playing
	public bool IsDodgeAnimationPlaying(string animName) {
		// Either the original state or its "_2" copy may be the one running, so both are checked;
		// e.g. "Jump_Duplicated" is not playing, then "Jump_Duplicated_2" is tried.
		bool isPlaying = animationComponent.IsPlaying(animName);
		if (!isPlaying) {
			isPlaying = animationComponent.IsPlaying(animName + animationStateBufferExtension);
		}

		return isPlaying;
	}

	// Check if animation is playing
	public bool IsAnimationPlaying(RunnerAnimationType animType) {
		bool isPlaying = false;
		// The eight dodge types each have two states, so they go through the two-name check; every
		// other type has one state, which is checked by name.
		switch(animType) {
			case RunnerAnimationType.DodgeBackward:
			case RunnerAnimationType.DodgeBackwardAtSlowSpeed:
			case RunnerAnimationType.DodgeForward:
			case RunnerAnimationType.DodgeForwardAtSlowSpeed:
			case RunnerAnimationType.Jump:
			case RunnerAnimationType.JumpAtSlowSpeed:
			case RunnerAnimationType.Slide:
			case RunnerAnimationType.SlideAtSlowSpeed:
				isPlaying = IsDodgeAnimationPlaying(GetAnimationName(animType));
				break;
			default:
				isPlaying = animationComponent.IsPlaying(GetAnimationName(animType));
				break;
		}

		return isPlaying;
	}

	// Get the specified animation state
	public AnimationState GetAnimationState(RunnerAnimationType animType) {
		AnimationState animationState = null;
		// For a dodge type this is always the original state, never its "_2" copy.
		animationState = animationComponent[GetAnimationName(animType)];

		return animationState;
	}

	// Set the current run type and setup cross fade
	public void SetCurrentRunType(RunnerAnimationType runType) {
		// Asking for the type already stored does nothing, so the running clip is not faded in
		// again.
		if (currentRunAnimType == runType) {
			return;
		}

		// Non-run types are ignored, so currentRunAnimType only ever holds one of the four run
		// types.
		if(runType != RunnerAnimationType.Race_Start_Loop && 
		   runType != RunnerAnimationType.Race_Start && 
		   runType != RunnerAnimationType.Run && 
		   runType != RunnerAnimationType.Sprint) {
			return;
		}

		// Coming out of Race_Start, the new run clip is queued so it begins after Race_Start ends
		// instead of cutting it off.
		if(currentRunAnimType == RunnerAnimationType.Race_Start) {
			RequestCrossfade(runType, true);
		}
		else if(IsAnimationPlaying(currentRunAnimType)) {
			// If the current run clip is not playing (e.g. a dodge stopped it), only the type is
			// stored, and Update or PlayCurrentRunAnim starts it later.
			RequestCrossfade(runType, false);
		}

		// Stored even when no crossfade was requested, so later fallbacks use the new type.
		currentRunAnimType = runType;
	}

	// Stop current run animation
	public void StopCurrentRunAnim() {
		// Stops only the stored run type's state, and only if it is playing.
		if(IsAnimationPlaying(currentRunAnimType)) {
			animationComponent.Stop(GetAnimationName(currentRunAnimType));
		}
	}

	// Play current run animation
	public void PlayCurrentRunAnim() {
		// A run type is never a dodge move, so this always reaches the 0.05 second unqueued
		// crossfade.
		RequestCrossfade(currentRunAnimType, false);
	}

	// Reference the animation component
	void Awake() {
		// The legacy Component shortcut to this object's Animation component.
		animationComponent = animation;

		// Dodge/Move anim states
		List<AnimationState> dodgeStates = new List<AnimationState>();
		// The eight originals are collected first and then turned into pairs by the loop below.
		dodgeStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.DodgeBackward)]);
		dodgeStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.DodgeBackwardAtSlowSpeed)]);
		dodgeStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.DodgeForward)]);
		dodgeStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.DodgeForwardAtSlowSpeed)]);
		dodgeStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.Jump)]);
		dodgeStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.JumpAtSlowSpeed)]);
		dodgeStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.Slide)]);
		dodgeStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.SlideAtSlowSpeed)]);

		dodgeMoveAnimStates = dodgeStates.ToArray(); 
		// The list is emptied so it can be reused for the paired array.
		dodgeStates.Clear();

		for (int i = 0; i < dodgeMoveAnimStates.Length; i++) {
			AnimationState dodgeAnim = dodgeMoveAnimStates[i];
			// E.g. "Slide_Duplicated" becomes "Slide_Duplicated_2".
			string name = dodgeAnim.name + animationStateBufferExtension;

			// Registers the same clip under a second name, giving a separate state with its own
			// time and weight.
			animationComponent.AddClip(dodgeAnim.clip, name);
			AnimationState dodgeAnimBuffer = animationComponent[name];

			dodgeStates.Add(dodgeAnim);
			dodgeStates.Add(dodgeAnimBuffer);
		}

		// Now 16 entries, each original followed by its copy, so IsDodgeMove and
		// IsPlayingDodgeMove see both states of every pair.
		dodgeMoveAnimStates = dodgeStates.ToArray();


		// AnimStates that block DodgeMove anims
		List<AnimationState> animStates = new List<AnimationState>();
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.Race_Start)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.Race_Start_Loop)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.TakeHitSquirtShoot)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.TakeHitSquirtShootDown)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.TakeHitSquirtDashFront)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.TakeHitSquirtDashBack)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.TakeHitDrop)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.TakeHitBossDrop)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.TakeHitSlide)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.TakeHitPizzaThrow)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.TakeHitFlowerThrow)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.TakeHitHotDogThrow)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.Stomp_Start)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.Stomp_Fail)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.Stomp_Attack)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.ThrowStart)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.ThrowLoop)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.ThrowEndFast)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.DashStart)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.DashLoop)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.DashFail)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.DashAttack)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.DefeatedStart)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.DefeatedLoop)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.FightVictoryStart)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.FightVictoryLoop)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.FightVictoryEnd)]);
		animStates.Add(animationComponent[GetAnimationName(RunnerAnimationType.FinishLine)]);

		// Built after the dodge copies, but the copies are not in this list, so a dodge never
		// blocks another dodge here.
		animStatesNotAllowingDodgeMove = animStates.ToArray();

		animStatesListToWaitBeforeRun = new List<AnimationState>();

		// Set everything as blocking
		foreach (AnimationState state in animationComponent) {
			// Runs after the AddClip loop so the "_2" copies also land on layer 5, above the run
			// layer 0.
			state.layer = 5;
		}

		// Set run animations
		animationComponent[GetAnimationName(RunnerAnimationType.Race_Start)].layer = 0;
		// With Race_Start set just above, the four run states sit on layer 0, so any layer 5 state
		// overrides them while it plays.
		animationComponent[GetAnimationName(RunnerAnimationType.Race_Start_Loop)].layer = 0;
		animationComponent[GetAnimationName(RunnerAnimationType.Run)].layer = 0;
		animationComponent[GetAnimationName(RunnerAnimationType.Sprint)].layer = 0;

		// Set Defeated animations
		animationComponent[GetAnimationName(RunnerAnimationType.DefeatedStart)].layer = 10;
		// Layer 10 puts the defeat clips above every other state.
		animationComponent[GetAnimationName(RunnerAnimationType.DefeatedLoop)].layer = 10;

		// Set wrap mode
		animationComponent[GetAnimationName(RunnerAnimationType.DefeatedStart)].wrapMode = WrapMode.ClampForever;
		// Loop states never finish on their own; IsDodgeMoveAllowed treats any enabled looping
		// blocker as blocking no matter how far it has played.
		animationComponent[GetAnimationName(RunnerAnimationType.Race_Start_Loop)].wrapMode = WrapMode.Loop;
		animationComponent[GetAnimationName(RunnerAnimationType.Run)].wrapMode = WrapMode.Loop;
		animationComponent[GetAnimationName(RunnerAnimationType.Sprint)].wrapMode = WrapMode.Loop;
		animationComponent[GetAnimationName(RunnerAnimationType.ThrowLoop)].wrapMode = WrapMode.Loop;
		animationComponent[GetAnimationName(RunnerAnimationType.DashLoop)].wrapMode = WrapMode.Loop;
		animationComponent[GetAnimationName(RunnerAnimationType.DefeatedLoop)].wrapMode = WrapMode.Loop;
		animationComponent[GetAnimationName(RunnerAnimationType.FightVictoryStart)].wrapMode = WrapMode.ClampForever;
		animationComponent[GetAnimationName(RunnerAnimationType.FightVictoryLoop)].wrapMode = WrapMode.Loop;
		animationComponent[GetAnimationName(RunnerAnimationType.FightVictoryEnd)].wrapMode = WrapMode.ClampForever;
		animationComponent[GetAnimationName(RunnerAnimationType.FinishLine)].wrapMode = WrapMode.ClampForever;
	
		// Set run animation as the current one
		animationComponent.Play(GetAnimationName(RunnerAnimationType.Race_Start_Loop));
		// Matches the clip just started, so SetCurrentRunType and the wait in Update begin from
		// Race_Start_Loop.
		currentRunAnimType = RunnerAnimationType.Race_Start_Loop;
	}

	// Use this for initialization
	void Start() {}
	
	// Update is called once per frame
	void Update () {
		// Skin quality is only managed when the application flags a slow CPU and a mesh is
		// assigned.
		if(GlobalPointer.applicationManager.slowCPU && skinnedMesh) {
			// In the two battle modes the skin is raised to two bones only while the global
			// setting is one bone; in other modes Auto lets it follow the global setting again.
			if(GlobalPointer.gameManager.currentActiveGameMode == GameManagerLogic.GameModeType.BattleMode ||
				GlobalPointer.gameManager.currentActiveGameMode == GameManagerLogic.GameModeType.BattleModeToFinishMode) {
			
				if(skinnedMesh.quality != SkinQuality.Bone2 && 
					QualitySettings.blendWeights == BlendWeights.OneBone) {
					skinnedMesh.quality = SkinQuality.Bone2;
				}
			}
			else {
				if(skinnedMesh.quality != SkinQuality.Auto) {

					skinnedMesh.quality = SkinQuality.Auto;
				}
			}
		}

		// Fallback to the run clip after an unqueued dodge.
		if(animStatesListToWaitBeforeRun.Count > 0) {
			bool allAnimFinished = true;
			for(int i = 0; i < animStatesListToWaitBeforeRun.Count; ++i) {
				// A disabled state counts as done; e.g. an enabled Jump at 0.5 keeps the wait
				// going, and at 0.96 it no longer holds it.
				if(animStatesListToWaitBeforeRun[i].enabled && 
					animStatesListToWaitBeforeRun[i].normalizedTime < 0.95f) {

					allAnimFinished = false;
				}
			}

			if(allAnimFinished) {
				// Cleared before the crossfade so the return to the run clip happens once per
				// wait.
				animStatesListToWaitBeforeRun.Clear();
				// Uses the string overload directly, so the dodge checks are skipped and the
				// stored run clip fades in over 0.05 seconds.
				RequestCrossfade(GetAnimationName(currentRunAnimType), false, 0.05f);
			}
		}
	}

	// Stop animations
	public void StopAnimation(RunnerAnimationType animType) {
		// For a dodge type this stops the original state only, not its "_2" copy.
		animationComponent.Stop(GetAnimationName(animType));
	}

	/// <summary>
	/// Public entry for play requests; it returns false only when a dodge move is refused, in which
	/// case nothing is played.
	/// </summary>
	public bool RequestCrossfade(RunnerAnimationType animType, bool queued) {
		bool success = false;

		// Matches against original names only, so exactly the eight dodge, jump and slide types
		// take this branch.
		if(IsDodgeMove(animType)) {
			if(IsDodgeMoveAllowed()) {
				// Chooses between the original and its "_2" copy so the new dodge gets its own
				// state.
				string animationName = GetDodgeAnimNameToPlay(GetAnimationName(animType));
				success = RequestCrossfade(animationName, queued, 0.05f);

				// Only unqueued dodges stop the run clip and are waited on; a queued dodge leaves
				// the run clip playing.
				if(!queued && success) {
					animationComponent.Stop(GetAnimationName(currentRunAnimType));

					// The state chosen to play is tracked, the "_2" copy when it is the one chosen.
					animStatesListToWaitBeforeRun.Add(animationComponent[animationName]);
				}
			}
		}
		else {
			// Non-dodge requests are never refused and always use a 0.05 second fade.
			success = RequestCrossfade(GetAnimationName(animType), queued, 0.05f);
		}

		return success;
	}

	/// <summary>
	/// success is set without any condition, so the public overload's result depends only on its
	/// dodge checks; the 0.2 second default is not used by the shown callers.
	/// </summary>
	bool RequestCrossfade(string animationName, bool queued = false, float crossfadeTime = 0.2f) {
		bool success = false;

		if(!queued) {
			animationComponent.CrossFade(animationName, crossfadeTime);
		}
		else {
			// Queued crossfades start only after the other animations finish, instead of fading in
			// at once.
			animationComponent.CrossFadeQueued(animationName, crossfadeTime);
		}
		success = true;

		return success;
	}

	/// <summary>
	/// True when any of the 16 dodge states is enabled and has played less than 0.6 of its length.
	/// </summary>
	bool IsPlayingDodgeMove() {
		bool isPlayingDodgeMove = false;

		foreach (AnimationState dodgeAnim in dodgeMoveAnimStates) {
			if(dodgeAnim.enabled) {
				if(dodgeAnim.normalizedTime < maxNormalizedTimeToBlockAnims) {
					isPlayingDodgeMove = true;
					break;
				}
			}
		}

		return isPlayingDodgeMove;
	}

	/// <summary>
	/// Copies end in "_2" and never equal an enum's name, so only the eight originals can match;
	/// the name is looked up again on each iteration.
	/// </summary>
	bool IsDodgeMove(RunnerAnimationType animType) {
		bool isDodgeMove = false;
		foreach (AnimationState dodgeAnim in dodgeMoveAnimStates) {
			if(dodgeAnim.name == GetAnimationName(animType)) {
				isDodgeMove = true;
				break;
			}
		}

		return isDodgeMove;
	}

	/// <summary>
	/// Blocks when any listed state is enabled and is either early or looping; e.g. TakeHitDrop at
	/// 0.4 blocks and at 0.7 allows, while an enabled ThrowLoop always blocks. The run states are
	/// not listed, so running never blocks a dodge.
	/// </summary>
	bool IsDodgeMoveAllowed() {
		bool isAllowed = true;
		foreach (AnimationState blockingAnimState in animStatesNotAllowingDodgeMove) {
			if(blockingAnimState.enabled) {
				if(blockingAnimState.normalizedTime < maxNormalizedTimeToBlockAnims || 
					blockingAnimState.wrapMode == WrapMode.Loop) {

					isAllowed = false;
					break;
				}
			}
		}

		return isAllowed;
	}

	/// <summary>
	/// Returns the original when it is idle, and the copy when only the original is busy. When both
	/// are busy it returns whichever is further along; e.g. original at 0.3 and copy at 0.8 gives
	/// the copy.
	/// </summary>
	string GetDodgeAnimNameToPlay(string dodgeAnimName) {
		AnimationState originalAnim = animationComponent[dodgeAnimName];
		if(originalAnim.enabled) {
			AnimationState duplicateAnim = animationComponent[dodgeAnimName + animationStateBufferExtension];
			if(duplicateAnim.enabled) {
				if(duplicateAnim.normalizedTime > originalAnim.normalizedTime) {
					originalAnim = duplicateAnim;
				}
			}
			else {
				originalAnim = duplicateAnim;
			}
		}

		return originalAnim.name;
	}


	// RUNNER ANIMS
	void AnimationEvent_StartRacing() {
		// Ends the countdown mode through the game manager.
		GlobalPointer.gameManager.EndCountdownMode();
	}

	/// <summary>
	/// The prefab must carry a SpawnPoolObject; without one an error is logged and nothing spawns.
	/// </summary>
	void AnimationEvent_SpawnEffect(GameObject objectPrefab) {
		SpawnPoolObject objectToSpawn = objectPrefab.GetComponent<SpawnPoolObject>();
		if(objectToSpawn) {
			// Every effect from this handler goes to the player effects pool.
			string spawnPoolName = GlobalValues.playerFxSpawnPool;
			SpawnObject(objectToSpawn, spawnPoolName);
		}
		else {
			Debug.LogError(objectPrefab + " need an SpawnPoolObject object component to spawn it");
		}
	}

	void SpawnObject(SpawnPoolObject spawnObjectPrefab, string spawnPoolName) {
		if (spawnObjectPrefab) {
			Transform spawnObjectTransform = spawnObjectPrefab.transform;
			
			// The prefab's own stored position and rotation are used, not the runner's.
			PoolManager.Pools[spawnPoolName].Spawn(spawnObjectTransform, 
													spawnObjectTransform.position, 
													spawnObjectTransform.rotation);
		}
	}

}
