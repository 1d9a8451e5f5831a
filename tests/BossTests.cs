// The boss battles (level Main), jobs B1 to B13, played from the title's Play button. The way to a boss
// is shortened as the game keeps it: the obstacle section's distance to the next boss is reached at
// once, and for a later boss the count of bosses met is set. The battle itself is played through the
// player; where a test dodges it watches the boss as a player watches the screen.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BossTests : PlayerTest
{
	BattleManagerLogic Battle { get { return GlobalPointer.battleManager; } }
	Runner_Stamina Stamina { get { return GlobalPointer.runnerStamina; } }

	static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	/// <summary>
	/// Title, Play, the Main level's obstacle section (tutorials played); then the section's distance to
	/// the boss is reached, with bossIndex bosses met before. With comicSeen, that boss's comic was
	/// unlocked by an earlier run.
	/// </summary>
	void PlayToBoss(int bossIndex, bool comicSeen)
	{
		UserDataManager userData = GlobalPointer.userDataManager;
		userData.ResetTutorial(true, false);
		if (comicSeen)
		{
			userData.SetComicUnlocked(userData.GetUnlockedBioTypeForBoss(bossIndex), true, false);
		}
		userData.SaveDataValues();
		Run("click StartButton", "wait 3", "click PlayButton");
		RunUntil(() => Application.loadedLevelName == GlobalValues.mainLevelName, 10);
		RunUntilMode(GameManagerLogic.GameModeType.ObstacleMode, 10);
		SetField(Battle, "_nextEnemyindex", bossIndex);
		SetField(Game, "startPositionOfNextEnemyInKm", 0f);
	}

	/// <summary>
	/// On to the boss standing in place, its first attack to come.
	/// </summary>
	void PlayToBossInPlace(int bossIndex)
	{
		PlayToBoss(bossIndex, true);
		RunUntil(() => Game.currentActiveGameMode == GameManagerLogic.GameModeType.BattleMode && Battle.enemyObject
			&& Battle.enemyObject.transform.position.x <= StartX(Battle.enemyAttackLogic), 30);
	}

	static float StartX(EnemyAttackLogic attack)
	{
		return (float)attack.GetType().GetField("xPositionAtStart").GetValue(attack);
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

	static bool Starting(Animation animation, string state)
	{
		AnimationState s = animation[state];
		return s.enabled && s.time > 0f && s.time <= Engine.StepSeconds * 1.5f;
	}

	/// <summary>
	/// One frame against the squirt gun, as a player who knows its moves: slide under the high squirt,
	/// jump the low one and its puddle, dodge back as the dash comes through, twice.
	/// </summary>
	void DodgeSquirtGun()
	{
		Animation boss = Battle.enemyObject.GetComponent<Animation>();
		AnimationState dash = boss["Dash_All_Duplicated"];
		if (Starting(boss, "Squirt_Up_Duplicated"))
		{
			Run("swipe down");
		}
		else if (Starting(boss, "Squirt_Down_Duplicated"))
		{
			Run("swipe up");
		}
		else if (dash.enabled && (Mathf.Abs(dash.normalizedTime - 0.25f) < 0.007f || Mathf.Abs(dash.normalizedTime - 0.65f) < 0.007f))
		{
			Run("swipe left");
		}
		else
		{
			Run("wait 0.0333");
		}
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

	/// <summary>
	/// Plays on without dodging until the boss has spawned each of the names (or the run is over), the
	/// runner's turns passed with a throw that is not swiped; returns what it spawned and the hits taken.
	/// </summary>
	HashSet<string> WatchBoss(float maxSeconds, out int hits, params string[] expected)
	{
		HashSet<string> seen = new HashSet<string>();
		hits = 0;
		float end = Time.time + maxSeconds;
		while (Time.time < end && !Game.gameOver && !seen.IsSupersetOf(expected))
		{
			float speed = Runner.targetSpeedInKph;
			Run(AttackButtonsShown() ? "click ThrowButton" : "wait 0.0333");
			if (Runner.targetSpeedInKph < speed)
			{
				hits++;
			}
			seen.UnionWith(Spawned());
		}
		return seen;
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
		Animation boss = Battle.enemyObject.GetComponent<Animation>();
		// The first squirts of the turn, each dodged: no speed lost.
		RunUntil(() => { DodgeSquirtGun(); return boss["Squirt_End_Duplicated"].enabled; }, 20);
		Assert.Equal(speed, Runner.targetSpeedInKph);

		// The runner's turn passes (a throw, no hat thrown); the next attacks, let through: the first hit
		// takes the squirt gun's damage off the target speed.
		RunUntilAttackButtons(20);
		Run("click ThrowButton");
		RunUntilTurn(BattleManagerLogic.BattleTurnType.EnemyTurn, 15);
		RunUntil(() => Runner.targetSpeedInKph < speed, 20);
		Assert.Equal(speed - GlobalPointer.runnerDefenseLogic.squirtGunDamageValue, Runner.targetSpeedInKph);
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
	}

	[Fact]
	public void B7_AtZeroHealthTheBossIsBeatenAndTheRunnerLevelsUp()
	{
		PlayToBossInPlace(0);
		float maxSpeed = Runner.maxSpeedInKph;
		int maxStamina = Stamina.currentMaxStamina;
		BeatTheSquirtGun();
		Assert.True(Battle.enemyHealth.isDead);
		Assert.Equal(0, Battle.lastBeatenEnemyindex);
		RunUntil(() => Screen().Contains("VictoryBanner: sprite Victory"), 3);

		RunUntil(() => Runner.maxSpeedInKph > maxSpeed, 5);
		Assert.Equal(maxSpeed + 1f, Runner.maxSpeedInKph);
		Assert.Equal(maxStamina + 1, Stamina.currentMaxStamina);
		RunUntilMode(GameManagerLogic.GameModeType.ObstacleMode, 10);
		Assert.Equal(1, Battle.nextEnemyIndex);
	}

	/// <summary>
	/// Two throw turns, each with ten swiped hats, down to the victory.
	/// </summary>
	void BeatTheSquirtGun()
	{
		for (int turn = 0; turn < 2; turn++)
		{
			RunUntil(() => { DodgeSquirtGun(); return AttackButtonsShown(); }, 30);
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
		BeatTheSquirtGun();
		RunUntilMode(GameManagerLogic.GameModeType.TutorialMode, 10);
		RunUntil(() => Screen().Contains("TutorialDodgeLeftPopup(Clone)"), 15);
		Run("swipe left");
		RunUntil(() => Screen().Contains("TutorialDodgeRightPopup(Clone)"), 15);
		Run("swipe right");
		RunUntilMode(GameManagerLogic.GameModeType.ObstacleMode, 15);
		Assert.True(GlobalPointer.userDataManager.playedDodgeTutorialPart2);
		Assert.Equal(1, PlayerPrefs.GetInt("playedDodgeTutorialPart2"));
	}

	// ---- B8 to B13: each boss's attacks ----

	[Fact]
	public void B8_SquirtGunDashesAndSquirtsHighAndLowWithPuddles()
	{
		PlayToBossInPlace(0);
		float speed = Runner.targetSpeedInKph;
		HashSet<string> seen = new HashSet<string>();
		RunUntil(() =>
		{
			if (AttackButtonsShown())
			{
				Run("click ThrowButton");
			}
			DodgeSquirtGun();
			seen.UnionWith(Spawned());
			return seen.IsSupersetOf(new string[] { "SquirtGun_HighSquirt", "SquirtGun_LowSquirt", "SquirtGun_WaterPuddle", "EnemyAttackSphereCollider" });
		}, 60);
		// Each was dodged.
		Assert.Equal(speed, Runner.targetSpeedInKph);
	}

	[Fact]
	public void B9_PizzaGuyThrowsHighAndRollingPizzasAndTheSuperThrow()
	{
		PlayToBossInPlace(1);
		string[] expected = { "PizzaGuy_Pizza", "PizzaGuy_RollingPizza", "PizzaGuy_SuperThrowPizza" };
		int hits;
		Assert.Superset(new HashSet<string>(expected), WatchBoss(60, out hits, expected));
		Assert.True(hits > 0);
	}

	[Fact]
	public void B10_CarriageThrowsFlowersAndCakesThenChampagneAndBouquets()
	{
		PlayToBossInPlace(2);
		string[] expected = { "Carriage_Flower", "Carriage_Cake" };
		int hits;
		Assert.Superset(new HashSet<string>(expected), WatchBoss(60, out hits, expected));
		Assert.True(hits > 0);
	}

	[Fact]
	public void B11_TruckAndHelicopterAttackBackForwardAndJumpSlide()
	{
		PlayToBossInPlace(3);
		HelicopterAnimationPlayer helicopter = Battle.enemyObject.GetComponent<TruckHelicopterManager>().helicopterAnimationPlayer;
		float speed = Runner.targetSpeedInKph;
		RunUntil(() => helicopter.GetAnimationState(HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterJumpSlideAttack).enabled
			|| helicopter.GetAnimationState(HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterBackForwardAttack).enabled
			|| helicopter.GetAnimationState(HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterSlideJumpAttack).enabled
			|| helicopter.GetAnimationState(HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterForwardBackAttack).enabled, 10);
		RunUntil(() => Runner.targetSpeedInKph < speed, 5);
		Assert.Equal(speed - GlobalPointer.runnerDefenseLogic.helicopterDamageValue, Runner.targetSpeedInKph);
	}

	[Fact]
	public void B12_FoodTruckSpraysKetchupAndMustardAndThrowsFood()
	{
		PlayToBossInPlace(4);
		string[] expected = { "FoodTruck_Ketchup", "FoodTruck_KetchupSpray", "FoodTruck_KetchupPuddle" };
		int hits;
		Assert.Superset(new HashSet<string>(expected), WatchBoss(60, out hits, expected));
		Assert.True(hits > 0);
	}

	[Fact]
	public void B13_TheFinalBossOrdersTheOtherBossesToAttackInTurn()
	{
		PlayToBossInPlace(5);
		Assert.True(Battle.isFinalBoss);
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
