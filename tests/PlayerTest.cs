// Shared by the tests: each test boots a new world through the player, with its own prefs file, and
// drives it with the commands a user types.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class PlayerTest : IDisposable
{
	protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
	protected readonly StringBuilder output = new StringBuilder();

	protected PlayerTest()
	{
		Engine.Output = line => output.AppendLine(line);
		Host.Boot(prefsPath);
	}

	/// <summary>
	/// Feeds the commands to the player; false once the program has ended.
	/// </summary>
	protected bool Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			if (!Host.Command(command))
			{
				return false;
			}
		}
		return true;
	}

	protected string Screen()
	{
		return Host.Show();
	}

	protected GameManagerLogic Game { get { return GlobalPointer.gameManager; } }
	protected Runner_Movement Runner { get { return GlobalPointer.runnerMovement; } }

	/// <summary>
	/// Frames until the condition holds (checked once a frame; it may play a frame itself).
	/// </summary>
	protected void RunUntil(Func<bool> condition, float maxSeconds)
	{
		float end = Time.realtimeSinceStartup + maxSeconds;
		bool met = condition();
		while (!met && Time.realtimeSinceStartup < end)
		{
			Run("wait 0.0333");
			met = condition();
		}
		Assert.True(met, "condition not met within " + maxSeconds + " s");
	}

	protected void RunUntilMode(GameManagerLogic.GameModeType mode, float maxSeconds)
	{
		RunUntil(() => Game.currentActiveGameMode == mode, maxSeconds);
	}

	/// <summary>
	/// A player who looks every quarter second sees a tutorial popup at most that long after it shows:
	/// a swipe then is still in time, and no hit plays.
	/// </summary>
	protected void FollowPopup(string popup, string swipe)
	{
		RunUntil(() => Screen().Contains(popup), 15);
		Run("wait 0.25", "swipe " + swipe);
		for (int frame = 0; frame < 45; frame++)
		{
			Run("wait 0.0333");
			foreach (AnimationState state in GlobalPointer.runnerObject.GetComponent<Animation>())
			{
				Assert.False(state.enabled && state.name.StartsWith("Take"), state.name);
			}
		}
	}

	public void Dispose()
	{
		Engine.Output = Console.WriteLine;
		File.Delete(prefsPath);
		// A script's exception is printed and the frame goes on, as in the engine: no job may raise one.
		Assert.DoesNotContain("Exception:", output.ToString());
	}
}
