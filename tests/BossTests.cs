using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class BossTests : PlayerTest
{
	readonly ITestOutputHelper log;

	public BossTests(ITestOutputHelper log)
	{
		this.log = log;
	}

	GameManagerLogic Game { get { return GlobalPointer.gameManager; } }
	BattleManagerLogic Battle { get { return GlobalPointer.battleManager; } }

	void RunUntil(Func<bool> condition, float maxSeconds)
	{
		for (float t = 0; t < maxSeconds && !condition(); t += Engine.StepSeconds)
		{
			Run("wait 0.0333");
		}
		Assert.True(condition(), "condition not met within " + maxSeconds + " s");
	}

	static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	/// <summary>
	/// From the title into the Main level, then on to the boss of that index: the obstacle section's
	/// distance to the boss and the beaten bosses' count set as the game keeps them.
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
		RunUntil(() => Game.currentActiveGameMode == GameManagerLogic.GameModeType.ObstacleMode, 10);
		SetField(Battle, "_nextEnemyindex", bossIndex);
		SetField(Game, "startPositionOfNextEnemyInKm", 0f);
	}

	string State()
	{
		return Time.time.ToString("0.0") + " " + Game.currentActiveGameMode + " " + Battle.currentBattleTurn + " " + (Battle.enemyObject ? Battle.enemyObject.transform.position.x.ToString("0.0") + " hp " + Battle.enemyHealth.currentHealth : "-") + " speed " + GlobalPointer.runnerMovement.targetSpeedInKph + " stamina " + GlobalPointer.runnerStamina.currentStamina;
	}

	string Hud()
	{
		return (GlobalPointer.hudDashAttackMinigame.gameObject.active ? " dashthumb " + GlobalPointer.hudDashAttackMinigame.thumbSprite.transform.localPosition.x : "")
			+ (GlobalPointer.hudStompAttackMinigame.gameObject.active ? " stomp " + GlobalPointer.hudStompAttackMinigame.progressBar.sliderValue : "") + " ts " + Time.timeScale;
	}

	static bool Starting(Animation animation, string state)
	{
		AnimationState s = animation[state];
		return s.enabled && s.time > 0f && s.time <= Engine.StepSeconds * 1.5f;
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	public void Scratch(int index)
	{
		PlayToBoss(index, true);
		RunUntil(() => Game.currentActiveGameMode == GameManagerLogic.GameModeType.BattleMode, 60);
		System.Collections.Generic.HashSet<string> seen = new System.Collections.Generic.HashSet<string>();
		float t0 = Time.time;
		while (Time.time < t0 + 40 && !Game.gameOver)
		{
			float before = GlobalPointer.runnerMovement.targetSpeedInKph;
			Run("wait 0.0333");
			foreach (string pool in new string[] { GlobalValues.projectileSpawnPool, GlobalValues.fxSpawnPool, GlobalValues.playerFxSpawnPool, GlobalValues.projectorSpawnPool, GlobalValues.colliderSpawnPool })
			{
				foreach (Transform child in PoolManager.Pools[pool].group)
				{
					if (child.gameObject.active && seen.Add(pool + ":" + child.name)) log.WriteLine(State() + " spawned " + pool + ":" + child.name);
				}
			}
			if (GlobalPointer.runnerMovement.targetSpeedInKph != before)
			{
				string anim = "";
				foreach (Runner_AnimationPlayer.RunnerAnimationType t in Enum.GetValues(typeof(Runner_AnimationPlayer.RunnerAnimationType)))
				{
					if (t.ToString().StartsWith("TakeHit") && GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(t)) anim += t + " ";
				}
				log.WriteLine(State() + " HIT " + anim);
			}
			if (GlobalPointer.runnerChooseAttack.enabled && GlobalPointer.hudChooseAttackButtons.throwButton.gameObject.active)
			{
				Run("click ThrowButton");
			}
		}
		log.WriteLine(State());
		log.WriteLine(output.ToString());
	}
}
