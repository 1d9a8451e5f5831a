using UnityEngine;

/// <summary>
/// Clicking only flags the change. EndGameLogic moves to the next state during its own Update.
/// </summary>
public class EndGameLeaderboardEntryAcceptButton : UnityEngine.MonoBehaviour {
 public EndGameLogic endGameManager;
 
 void OnClick () {
  // we need to kickoff the next phase; display the leaderboard
  endGameManager.EndLeaderBoardNameEntryStateNextFrame();
 }
}
