// The boss battles (level Main), jobs B1 to B13, played from the title's Play button. The way to a boss
// is shortened as a level designer would: the level's list of bosses holds only the one under test, and
// the time before the boss is none, so it comes as the obstacle section starts. The battle itself is
// played through the player; where a test dodges, it reads the boss's move off the screen and watches
// what the boss throws.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BossTests : PlayerTest
{
	BattleManagerLogic Battle { get { return GlobalPointer.battleManager; } }
	Runner_Stamina Stamina { get { return GlobalPointer.runnerStamina; } }

	/// <summary>
	/// Title, Play (tutorials played), the Main level with the boss of that index (Bosses.ResourceNames)
	/// as its only one and the runner starting at full speed, on to the end of the countdown, where the
	/// section ends at once into the boss. With comicSeen, the first boss's comic was unlocked before.
	/// </summary>
	void PlayToBoss(int bossIndex, bool comicSeen)
	{
		UserDataManager userData = GlobalPointer.userDataManager;
		userData.ResetTutorial(true, false);
		if (comicSeen)
		{
			userData.SetComicUnlocked(userData.GetUnlockedBioTypeForBoss(0), true, false);
		}
		userData.SaveDataValues();
		Run("click StartButton", "wait 3", "click PlayButton");
		RunUntil(() => Application.loadedLevelName == GlobalValues.mainLevelName, 10);
		Battle.enemyPrefabResourceNames = new string[] { Bosses.ResourceNames[bossIndex] };
		// A collider in its pool from before the boss, as an earlier battle leaves it.
		Transform collider = PoolManager.Pools[GlobalValues.colliderSpawnPool].Spawn(GlobalPointer.prefabContainer.enemyAttackSphereColliderDelegate.transform);
		PoolManager.Pools[GlobalValues.colliderSpawnPool].Despawn(collider);
		Game.minTimeBeforeBoss = 0f;
		GlobalPointer.gameSpeedManager.initialPlayerSpeed = Runner.maxSpeedInKph;
		RunUntilMode(GameManagerLogic.GameModeType.TransitionToBattleMode, 10);
	}

	/// <summary>
	/// On to the boss come in and standing still, its first attack to come.
	/// </summary>
	void PlayToBossInPlace(int bossIndex)
	{
		PlayToBoss(bossIndex, true);
		float x = float.MaxValue;
		RunUntil(() =>
		{
			float last = x;
			x = Battle.enemyObject ? Battle.enemyObject.transform.position.x : float.MaxValue;
			return Game.currentActiveGameMode == GameManagerLogic.GameModeType.BattleMode && x < 10f && x == last;
		}, 30);
	}

	void RunUntilTurn(BattleManagerLogic.BattleTurnType turn, float maxSeconds)
	{
		RunUntil(() => Battle.currentBattleTurn == turn, maxSeconds);
	}

	/// <summary>
	/// The runner's turn, with its attack buttons shown.
	/// </summary>
	bool AttackButtonsShown()
	{
		return GlobalPointer.runnerChooseAttack.enabled && Screen().Contains("ThrowButton: sprite ThrowButton");
	}

	void RunUntilAttackButtons(float maxSeconds)
	{
		RunUntil(AttackButtonsShown, maxSeconds);
	}

	/// <summary>
	/// The names of the objects the battle's pools hold active now.
	/// </summary>
	static IEnumerable<string> Spawned()
	{
		foreach (string pool in new string[] { GlobalValues.projectileSpawnPool, GlobalValues.colliderSpawnPool })
		{
			foreach (Transform child in PoolManager.Pools[pool].group)
			{
				if (child.gameObject.active)
				{
					yield return child.name.Replace("(Clone)", "");
				}
			}
		}
	}

	// ---- a player who knows the bosses' moves ----

	// What comes at the runner from the boss, and its swipe once it is within 2.5 of the runner.
	static readonly Dictionary<string, string> Incoming = new Dictionary<string, string>
	{
		{ "PizzaGuy_Pizza", "down" }, { "PizzaGuy_RollingPizza", "up" }, { "Carriage_Flower", "down" },
		{ "Carriage_Cake", "up" }, { "FoodTruck_HotDog", "down" }, { "FoodTruck_IceCream", "up" },
	};

	// What the boss throws up to fall just behind or just ahead of the runner: dodged away from it once
	// it has fallen to y 3.
	static readonly string[] Drops =
	{
		"PizzaGuy_SuperThrowPizza", "Carriage_Bouquet", "FoodTruck_Ketchup", "FoodTruck_Mustard", "FoodTruck_Pretzel",
	};

	// What reaches the runner straight out of the boss (sprays) or passes through its place (the
	// helicopter): the boss's clip, the time in it to swipe, the swipe.
	static readonly object[] ClipMoves =
	{
		"Squirt_Up_Duplicated", 0.02f, "down", "Squirt_Down_Duplicated", 0.02f, "up",
		"Dash_All_Duplicated", 0.6f, "left", "Dash_All_Duplicated", 1.1f, "left",
		"ChampBouquet_Champagne_Duplicated", 0.3f, "down",
		"SauceAttack_Duplicated", 0.45f, "down", "SauceAttack_Duplicated", 1.25f, "up",
		"SauceAttack_Duplicated", 5.05f, "down", "SauceAttack_Duplicated", 5.85f, "up",
		"Jump_Slide_Duplicated", 0.3f, "up", "Jump_Slide_Duplicated", 1.1f, "down",
		"Slide_Jump_Duplicated", 0.3f, "down", "Slide_Jump_Duplicated", 1.1f, "up",
		"Back_Forward_Duplicated", 0.3f, "left", "Back_Forward_Duplicated", 1.1f, "right",
		"Forward_Back_Duplicated", 0.3f, "right", "Forward_Back_Duplicated", 1.1f, "left",
	};

	static readonly Regex BossMove = new Regex(@"  Boss_\w+\(Clone\) \(world\): .*, plays (\w+) at ([\d.]+) s");
	HashSet<Transform> swiped = new HashSet<Transform>();

	/// <summary>
	/// The swipe due now against the boss, if any.
	/// </summary>
	string DueSwipe()
	{
		foreach (Transform t in PoolManager.Pools[GlobalValues.projectileSpawnPool].group)
		{
			string name = t.name.Replace("(Clone)", "");
			Vector3 p = t.position;
			if (!t.gameObject.active)
			{
				swiped.Remove(t);
			}
			else if (!swiped.Contains(t) && (Incoming.ContainsKey(name) && p.x < 2.5f
				|| System.Array.IndexOf(Drops, name) >= 0 && Mathf.Abs(Mathf.Abs(p.x) - 0.45f) < 0.01f && p.y < 3f))
			{
				swiped.Add(t);
				return Incoming.ContainsKey(name) ? Incoming[name] : p.x < 0f ? "right" : "left";
			}
		}
		// The boss's move as the screen shows it, and how far into it.
		Match move = BossMove.Match(Screen());
		for (int i = 0; move.Success && i < ClipMoves.Length; i += 3)
		{
			float into = float.Parse(move.Groups[2].Value, CultureInfo.InvariantCulture);
			float at = (float)ClipMoves[i + 1];
			if ((string)ClipMoves[i] == move.Groups[1].Value && into >= at && into < at + 2f * Engine.StepSeconds)
			{
				return (string)ClipMoves[i + 2];
			}
		}
		return null;
	}

	/// <summary>
	/// One frame of play against the boss, as a player who knows its moves.
	/// </summary>
	void DodgeStep()
	{
		string swipe = DueSwipe();
		Run(swipe != null ? "swipe " + swipe : "wait 0.0333");
	}

	/// <summary>
	/// What hit the runner, if a hit starts this frame: the runner's hit clip, what fell on it (for a
	/// drop) and the boss's clips playing.
	/// </summary>
	string HitStarting()
	{
		foreach (AnimationState s in GlobalPointer.runnerObject.GetComponent<Animation>())
		{
			if (s.name.StartsWith("Take") && s.enabled && s.time > 0f && s.time <= Engine.StepSeconds * 1.5f)
			{
				string hit = s.name + " " + GlobalPointer.runnerObject.GetComponent<RunnerProjectileHitAnim>().lastProjectileHitType;
				foreach (AnimationState b in Battle.enemyObject.GetComponent<Animation>())
				{
					hit += b.enabled ? " " + b.name : "";
				}
				return hit;
			}
		}
		return null;
	}

	/// <summary>
	/// Plays on until done (or the time is up), the runner's turns passed with a stomp left to fail (or
	/// a rest), the boss's attacks dodged or let through. Adds what the boss sent (its projectiles by
	/// name and its clips) and the hits taken.
	/// </summary>
	void Fight(bool dodge, float maxSeconds, System.Func<bool> done, HashSet<string> sent, List<string> hits)
	{
		float end = Time.time + maxSeconds;
		while (Time.time < end && !Game.gameOver && !done())
		{
			string swipe = dodge ? DueSwipe() : null;
			string screen = AttackButtonsShown() ? Screen() : "";
			Run(screen.Contains("RestButton: sprite") ? "click RestButton" : screen != "" ? "click StompButton"
				: swipe != null ? "swipe " + swipe : "wait 0.0333");
			sent.UnionWith(Spawned());
			foreach (AnimationState s in Battle.enemyObject.GetComponent<Animation>())
			{
				if (s.enabled)
				{
					sent.Add(s.name);
				}
			}
			string hit = HitStarting();
			if (hit != null)
			{
				hits.Add(hit);
			}
		}
	}

	/// <summary>
	/// Against the boss in place, in view with its health bar full: dodged as a player who knows its
	/// moves, it sends each of the things and none hits, up to the runner's turn after the last; then,
	/// god mode holding the speed, each of its attacks let through hits: for each of attackHits, some
	/// hit has all its parts (split at '+').
	/// </summary>
	void EachAttackHitsAndIsDodged(int bossIndex, string[] things, params string[] attackHits)
	{
		PlayToBossInPlace(bossIndex);
		Assert.Contains("EnemyHealthBarFill: sprite EnemyHealthBarFill, fill 1.00", Screen());
		float speed = Runner.targetSpeedInKph;
		HashSet<string> sent = new HashSet<string>();
		List<string> hits = new List<string>();
		Fight(true, 150, () => sent.IsSupersetOf(things) && AttackButtonsShown(), sent, hits);
		Assert.Superset(new HashSet<string>(things), sent);
		Assert.Empty(hits);
		Assert.Equal(speed, Runner.targetSpeedInKph);

		Run("key escape", "wait 0.1", "click GodModeCheckbox", "click ResumeButton");
		System.Predicate<string> hitBy(string attack)
		{
			return hit => System.Array.TrueForAll(attack.Split('+'), part => hit.Contains(part));
		}
		Fight(false, 150, () => System.Array.TrueForAll(attackHits, attack => hits.Exists(hitBy(attack))), sent, hits);
		Assert.True(System.Array.TrueForAll(attackHits, attack => hits.Exists(hitBy(attack))), string.Join("\n", hits));
	}

	// ---- B1 to B7 ----

	[Fact]
	public void B1_TheSectionEndsIntoTheComicTheVsScreenAndTheBossAtFullHealth()
	{
		PlayToBoss(0, false);
		RunUntilMode(GameManagerLogic.GameModeType.ComicMode, 5);
		RunUntil(() => Screen().Contains("ComicSquirtGunPage1: sprite ComicSquirtGunPage1"), 5);
		RunUntilMode(GameManagerLogic.GameModeType.VsScreenMode, 15);
		RunUntil(() => Screen().Contains("VS_SquirtGun: sprite VS_SquirtGun"), 5);
		Assert.Contains("VS_Runner: sprite VS_Runner", Screen());

		RunUntilMode(GameManagerLogic.GameModeType.BattleMode, 10);
		RunUntil(() => Battle.enemyObject && Battle.enemyObject.transform.position.x <= 3.5f, 5);
		Assert.Equal("Boss_SquirtGun(Clone)", Battle.enemyObject.name);
		Assert.Contains("EnemyHealthBar: slider 1.00", Screen());
		Assert.DoesNotContain("VS_SquirtGun", Screen());

		// Met once, its comic is unlocked and saved: the next run goes straight to the VS screen.
		Host.Boot(prefsPath);
		Assert.True(GlobalPointer.userDataManager.IsComicUnlocked(UserDataManager.UnlockedBioType.SquirtGun));
		Assert.True(GlobalPointer.userDataManager.IsBioUnlocked(UserDataManager.UnlockedBioType.SquirtGun));
		PlayToBoss(0, false);
		RunUntil(() => Game.currentActiveGameMode != GameManagerLogic.GameModeType.ObstacleMode, 2);
		RunUntil(() => Game.currentActiveGameMode != GameManagerLogic.GameModeType.TransitionToBattleMode, 2);
		Assert.Equal(GameManagerLogic.GameModeType.VsScreenMode, Game.currentActiveGameMode);
	}

	[Fact]
	public void B2_TheRightSwipeDodgesTheBossAttackAndAHitLowersTheSpeed()
	{
		PlayToBossInPlace(0);
		float speed = Runner.targetSpeedInKph;
		// The boss's first turn let through: the first hit takes the squirt gun's damage off the target speed.
		RunUntil(() => Runner.targetSpeedInKph < speed, 20);
		Assert.Equal(speed - GlobalPointer.runnerDefenseLogic.squirtGunDamageValue, Runner.targetSpeedInKph);

		// The runner's turn passes (a throw, no hat thrown); the next turn, each attack dodged as the
		// screen shows it: no speed lost.
		RunUntilAttackButtons(30);
		Run("click ThrowButton");
		RunUntilTurn(BattleManagerLogic.BattleTurnType.EnemyTurn, 15);
		speed = Runner.targetSpeedInKph;
		RunUntil(() => { DodgeStep(); return AttackButtonsShown(); }, 30);
		Assert.Equal(speed, Runner.targetSpeedInKph);
	}

	[Fact]
	public void B3_TheAttackButtonsFollowStaminaAndTheChoiceCostsIt()
	{
		PlayToBossInPlace(0);
		RunUntilAttackButtons(20);
		// Full stamina: the three attacks offered, rest not.
		Assert.Equal(10, Stamina.currentStamina);
		string screen = Screen();
		Assert.Contains("DashButton: sprite DashButton", screen);
		Assert.Contains("StompButton: sprite StompButton", screen);
		Assert.Contains("RestButtonDisabled: sprite RestButtonDisabled", screen);
		Assert.DoesNotContain("RestButton: sprite", screen);

		Run("click StompButton");
		Assert.Equal(10 - Stamina.stompAttackStaminaCost, Stamina.currentStamina);
		Assert.DoesNotContain("ThrowButton", Screen());

		// The stomp played out untouched, the boss's turn, then rest is offered and gives stamina back.
		RunUntilTurn(BattleManagerLogic.BattleTurnType.EnemyTurn, 10);
		RunUntilAttackButtons(30);
		Assert.Contains("RestButton: sprite RestButton", Screen());
		Run("click RestButton");
		Assert.Equal(10 - Stamina.stompAttackStaminaCost + Stamina.restStaminaAmountRecoved, Stamina.currentStamina);
		Run("wait 0.6");
		Assert.Equal(BattleManagerLogic.BattleTurnType.EnemyTurn, Battle.currentBattleTurn);
	}

	[Fact]
	public void B4_SwipedHatsHitTheBossAndTheTenthGivesTheCriticalThrow()
	{
		PlayToBossInPlace(0);
		RunUntilAttackButtons(20);
		Run("click ThrowButton");
		RunUntil(() => Screen().Contains("ThrowCount: \"00 / 10\""), 3);
		for (int i = 0; i < 5; i++)
		{
			Run("swipe right");
		}
		RunUntil(() => Screen().Contains("ThrowCount: \"05 / 10\""), 2);
		SquirtGun_DefenseLogic defense = (SquirtGun_DefenseLogic)Battle.enemyDefenseLogic;
		Assert.Equal(100f - 5 * defense.hatAttackDamageValue, Battle.enemyHealth.currentHealth);
		Assert.Contains("EnemyHealthBarFill: sprite EnemyHealthBarFill, fill 0.60", Screen());

		for (int i = 0; i < 6; i++)
		{
			Run("swipe right");
		}
		// Ten hits: the critical hat flies, hits at the critical multiplier and shows the max damage popup.
		RunUntil(() => !GlobalPointer.hudThrowMinigame.gameObject.active, 2);
		Assert.Equal(100f - 10 * defense.hatAttackDamageValue, Battle.enemyHealth.currentHealth);
		Assert.Contains("MaxDamageBanner: sprite MaxDamage", Screen());
		RunUntil(() => Battle.enemyHealth.currentHealth < 20f, 6);
		Assert.Equal(20f - defense.hatAttackDamageValue * defense.criticalhitMultiplier, Battle.enemyHealth.currentHealth);
	}

	/// <summary>
	/// Taps when the dash minigame's thumb is at each zone's critical middle (or at the given offset).
	/// </summary>
	void PlayDash(float firstTapAt)
	{
		RunUntil(() => Screen().Contains("DashThumb: sprite DashThumb"), 5);
		Run("wait " + firstTapAt, "tap", "wait 1.933", "tap", "wait 1.933", "tap");
	}

	[Fact]
	public void B5_TapsInTheZonesDealTheCriticalDashAndAMissFails()
	{
		PlayToBossInPlace(0);
		RunUntilAttackButtons(20);
		Run("click DashButton");
		PlayDash(1.3f);
		SquirtGun_DefenseLogic defense = (SquirtGun_DefenseLogic)Battle.enemyDefenseLogic;
		RunUntil(() => Battle.enemyHealth.currentHealth < 100f, 3);
		Assert.Equal(100f - defense.dashAttackDamageValue * defense.criticalhitMultiplier, Battle.enemyHealth.currentHealth);
		Assert.Contains("MaxDamageBanner", Screen());

		// Next turn: the first tap comes before the zone, and the dash fails.
		RunUntilTurn(BattleManagerLogic.BattleTurnType.EnemyTurn, 10);
		float health = Battle.enemyHealth.currentHealth;
		RunUntilAttackButtons(30);
		Run("click DashButton");
		RunUntil(() => Screen().Contains("DashThumb: sprite DashThumb"), 5);
		Run("wait 0.3", "tap");
		Assert.DoesNotContain("DashThumb", Screen());
		Assert.True(GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.DashFail));
		RunUntilTurn(BattleManagerLogic.BattleTurnType.EnemyTurn, 10);
		Assert.Equal(health, Battle.enemyHealth.currentHealth);
	}

	/// <summary>
	/// Taps to keep the stomp bar near target until the minigame closes.
	/// </summary>
	void PlayStomp(float target)
	{
		RunUntil(() => GlobalPointer.hudStompAttackMinigame.gameObject.active, 2);
		while (GlobalPointer.hudStompAttackMinigame.gameObject.active)
		{
			Run(GlobalPointer.hudStompAttackMinigame.progressBar.sliderValue < target ? "tap" : "wait 0.0333");
		}
	}

	[Fact]
	public void B6_TheStompLandsWithTheBarInItsZoneAndFailsOtherwise()
	{
		PlayToBossInPlace(0);
		RunUntilAttackButtons(20);
		Run("click StompButton");
		Assert.Contains("StompBar: slider 0.00", Screen());
		PlayStomp(0.65f);
		SquirtGun_DefenseLogic defense = (SquirtGun_DefenseLogic)Battle.enemyDefenseLogic;
		RunUntil(() => Battle.enemyHealth.currentHealth < 100f, 3);
		Assert.Equal(100f - defense.stompAttackDamageValue, Battle.enemyHealth.currentHealth);
		Assert.Equal(1f, Time.timeScale);

		// Next turn: a few taps only, the bar falls back short of the zone.
		RunUntilTurn(BattleManagerLogic.BattleTurnType.EnemyTurn, 10);
		float health = Battle.enemyHealth.currentHealth;
		RunUntilAttackButtons(30);
		Run("click StompButton", "tap", "tap", "tap");
		RunUntil(() => GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.Stomp_Fail), 5);
		RunUntilTurn(BattleManagerLogic.BattleTurnType.EnemyTurn, 10);
		Assert.Equal(health, Battle.enemyHealth.currentHealth);

		// Paused as the next stomp starts and restarted: the run starts again, the stomp's bar closed
		// on the way with nothing raised.
		RunUntilAttackButtons(30);
		Run("click StompButton", "key escape", "click RestartButton");
		RunUntil(() => Application.loadedLevelName == GlobalValues.mainLevelName && Game.currentActiveGameMode == GameManagerLogic.GameModeType.CountdownMode, 10);
	}

	[Fact]
	public void B7_AtZeroHealthTheBossIsBeatenAndTheRunnerLevelsUp()
	{
		PlayToBossInPlace(0);
		float maxSpeed = Runner.maxSpeedInKph;
		int maxStamina = Stamina.currentMaxStamina;
		BeatTheSquirtGun(true);
		Assert.True(Battle.enemyHealth.isDead);
		Assert.Equal(0, Battle.lastBeatenEnemyindex);
		RunUntil(() => Screen().Contains("VictoryBanner: sprite Victory"), 3);

		RunUntil(() => Runner.maxSpeedInKph > maxSpeed, 5);
		Assert.Equal(maxSpeed + 1f, Runner.maxSpeedInKph);
		Assert.Equal(maxStamina + 1, Stamina.currentMaxStamina);
		RunUntilMode(GameManagerLogic.GameModeType.ObstacleMode, 10);
		Assert.Equal(1, Battle.nextEnemyIndex);
		// The battle's fade and banner are gone with the battle.
		Assert.DoesNotContain("VictoryBanner", Screen());
		Assert.DoesNotContain("BattleFade", Screen());
	}

	/// <summary>
	/// Two throw turns, each with ten swiped hats, down to the victory; the boss's attacks dodged or let
	/// through.
	/// </summary>
	void BeatTheSquirtGun(bool dodge)
	{
		for (int turn = 0; turn < 2; turn++)
		{
			RunUntil(() => { if (dodge) { DodgeStep(); } return AttackButtonsShown(); }, 30);
			Run("click ThrowButton");
			RunUntil(() => Screen().Contains("ThrowCount"), 3);
			for (int i = 0; i < 10 && GlobalPointer.hudThrowMinigame.gameObject.active; i++)
			{
				Run("swipe right");
			}
		}
		RunUntilMode(GameManagerLogic.GameModeType.FightVictoryMode, 10);
	}

	[Fact]
	public void AfterTheFirstBossTheTutorialPart2ShowsTheDodgesAndSavesItsFlag()
	{
		PlayToBossInPlace(0);
		GlobalPointer.userDataManager.playedDodgeTutorialPart2 = false;
		// Come at 8 kph, the squirt gun's attacks let through: part 2 comes at the low speed they leave.
		Runner.currentSpeedInKph = Runner.targetSpeedInKph = 8f;
		BeatTheSquirtGun(false);
		RunUntilMode(GameManagerLogic.GameModeType.TutorialMode, 10);
		Assert.InRange(Runner.currentSpeedInKph, 3f, 4f);
		FollowPopup("TutorialDodgeLeftPopup(Clone)", "left");
		FollowPopup("TutorialDodgeRightPopup(Clone)", "right");
		RunUntilMode(GameManagerLogic.GameModeType.ObstacleMode, 15);
		Assert.True(GlobalPointer.userDataManager.playedDodgeTutorialPart2);
		Assert.Equal(1, PlayerPrefs.GetInt("playedDodgeTutorialPart2"));
	}

	[Fact]
	public void OnlyTheTaughtDodgeClearsTheBalloonAndTheApple()
	{
		foreach (bool taught in new bool[] { true, false })
		{
			Host.Boot(prefsPath);
			Run("click StartButton", "wait 3", "click PlayButton");
			RunUntil(() => Application.loadedLevelName == GlobalValues.mainLevelName, 10);
			// The first run's tutorial made of part 2's steps: the lamp post's balloon lands just ahead of
			// the runner, the apple tree's apple just behind it.
			TutorialManagerLogic tutorial = (TutorialManagerLogic)UnityEngine.Object.FindObjectsOfType(typeof(TutorialManagerLogic))[0];
			tutorial.part1Steps = tutorial.part2Steps;
			foreach (string popup in new string[] { "TutorialDodgeLeftPopup", "TutorialDodgeRightPopup" })
			{
				RunUntil(() => Screen().Contains(popup + "(Clone)"), 20);
				Run("swipe " + ((popup == "TutorialDodgeLeftPopup") == taught ? "left" : "right"));
				bool hit = false;
				for (int frame = 0; frame < 45; frame++)
				{
					Run("wait 0.0333");
					hit |= GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.TakeHitDrop);
				}
				Assert.Equal(!taught, hit);
			}
		}
	}

	// ---- B8 to B13: each boss's attacks ----

	[Fact]
	public void B8_SquirtGunDashesAndSquirtsHighAndLowWithPuddles()
	{
		EachAttackHitsAndIsDodged(0, new string[] { "SquirtGun_HighSquirt", "SquirtGun_LowSquirt", "SquirtGun_WaterPuddle", "EnemyAttackSphereCollider" },
			"Takehit_SquirtShoot+Squirt_Up", "Takehit_SquirtShoot+Squirt_Down", "Takehit_SquirtDash_Front", "Takehit_SquirtDash_Back");
	}

	[Fact]
	public void B9_PizzaGuyThrowsHighAndRollingPizzasAndTheSuperThrow()
	{
		EachAttackHitsAndIsDodged(1, new string[] { "PizzaGuy_Pizza", "PizzaGuy_RollingPizza", "PizzaGuy_SuperThrowPizza" },
			"TakeHit_PizzaThrown", "Takehit_SquirtDash_Front+Attack_Throw_Roll", "TakeHit_BossDrop_Duplicated Pizza");
	}

	[Fact]
	public void B10_CarriageThrowsFlowersAndCakesThenChampagneAndBouquets()
	{
		EachAttackHitsAndIsDodged(2, new string[] { "Carriage_Flower", "Carriage_Cake", "Carriage_ChampagneSpray", "Carriage_Bouquet" },
			"TakeHit_FlowersThrown", "Takehit_SquirtDash_Front+FlowerCake_Cake", "Takehit_SquirtShoot+ChampBouquet_Champagne",
			"TakeHit_BossDrop_Duplicated Flower");
	}

	[Fact]
	public void B11_TruckAndHelicopterAttackBackForwardAndJumpSlide()
	{
		EachAttackHitsAndIsDodged(3, new string[] { "Back_Forward_Duplicated", "Forward_Back_Duplicated", "Jump_Slide_Duplicated", "Slide_Jump_Duplicated" },
			"Back_Forward", "Forward_Back", "Jump_Slide", "Slide_Jump");
	}

	[Fact]
	public void B12_FoodTruckSpraysKetchupAndMustardAndThrowsFood()
	{
		EachAttackHitsAndIsDodged(4, new string[] { "FoodTruck_KetchupSpray", "FoodTruck_KetchupSprayDown", "FoodTruck_Ketchup",
			"FoodTruck_MustardSpray", "FoodTruck_MustardSprayDown", "FoodTruck_Mustard", "FoodTruck_HotDog", "FoodTruck_IceCream", "FoodTruck_Pretzel" },
			"Takehit_SquirtShoot+SauceAttack", "TakeHit_BossDrop_Duplicated Sauce", "TakeHit_HotDogThrown",
			"Takehit_SquirtDash_Front+FoodAttack", "TakeHit_BossDrop_Duplicated Pretzel");
	}

	[Fact]
	public void B13_TheFinalBossOrdersTheOtherBossesToAttackInTurn()
	{
		PlayToBossInPlace(5);
		Assert.True(Battle.isFinalBoss);
		Assert.Contains("EnemyHealthBarFill: sprite EnemyHealthBarFill, fill 1.00", Screen());
		// The minions wait off screen; each order brings one in to attack, then it goes back out.
		List<string> attackers = new List<string>();
		float speed = Runner.targetSpeedInKph;
		RunUntil(() =>
		{
			foreach (EnemyAttackLogic minion in UnityEngine.Object.FindObjectsOfType(typeof(EnemyAttackLogic)))
			{
				if (!(minion is FinalBossAttackLogic) && minion.transform.position.x < 10f && !attackers.Contains(minion.name))
				{
					attackers.Add(minion.name);
				}
			}
			Run(AttackButtonsShown() ? "click ThrowButton" : "wait 0.0333");
			return attackers.Count >= 2 || Game.gameOver;
		}, 60);
		Assert.Equal(2, attackers.Count);
		Assert.True(Runner.targetSpeedInKph < speed);
		Assert.Equal(100f, Battle.enemyHealth.currentHealth);
	}
}
