/*
 * Checks that lower times rank first, that a full table drops its last row, and that passing false
 * only reports a result without storing it.
 */
using Xunit;

public class BestTimeTableTests : PlayerTest
{
	[Fact]
	public void ATieRanksAheadAFullTableDropsItsLastRowAndACheckChangesNothing()
	{
		UserDataManager userData = GlobalPointer.userDataManager;
		// With false nothing is stored, so the added index stays -1 and row 1 reads empty.
		Assert.True(userData.IsNewHighscore(900, 1, false));
		Assert.Equal(-1, userData.lastLeaderboardIndexAdded);
		Assert.Equal(string.Empty, userData.GetHighscoreString(1));

		userData.IsNewHighscore(900, 1, true);
		Assert.Equal(0, userData.lastLeaderboardIndexAdded);
		Assert.Equal(1, userData.GetHighscoreIconIndex(0));
		Assert.Equal(2, userData.GetHighscoreIconIndex(1));

		userData.IsNewHighscore(3725, 3, true);
		userData.IsNewHighscore(3000, 3, true);
		Assert.Equal("02:05", userData.GetHighscoreString(3));
		Assert.False(userData.IsNewHighscore(3726, 3, true));
		// 60 takes row 0, pushing 3000 into row 3 and dropping 3725.
		Assert.True(userData.IsNewHighscore(60, 3, true));
		Assert.Equal("01:00", userData.GetHighscoreString(0));
		Assert.Equal("50:00", userData.GetHighscoreString(3));
	}
}
