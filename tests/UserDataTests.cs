using UnityEngine;
using Xunit;

public class UserDataTests : PlayerTest
{
	[Fact]
	public void BestTimesAreKeptInPlayerPrefsForTheNextRun()
	{
		Assert.True(GlobalPointer.userDataManager.IsNewHighscore(600, 2, true));
		Assert.Equal(0, GlobalPointer.userDataManager.lastLeaderboardIndexAdded);

		Host.Boot(prefsPath);

		UserDataManager userData = GlobalPointer.userDataManager;
		Assert.Equal("10:00", userData.GetHighscoreString(0));
		Assert.Equal(2, userData.GetHighscoreIconIndex(0));
		Assert.Equal("15:00", userData.GetHighscoreString(1));
		Assert.Equal(string.Empty, userData.GetHighscoreString(2));
	}
}
