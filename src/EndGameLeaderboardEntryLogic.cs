using UnityEngine;

public class EndGameLeaderboardEntryLogic : UnityEngine.MonoBehaviour {
 public LeaderboardRunTimeIcon runTimeIcon;
 public LeaderboardCurrentRunTime runTime;
 
 public void SaveHighscore(){
  if (runTimeIcon && runTime){
   // Forces the index to at least 1, so a score is never stored with the "none" index.
   runTimeIcon.currentSelectedIndex = Mathf.Max(1, runTimeIcon.currentSelectedIndex); // in case we didn't have a chance to pick one (user hits escape), pick one
   // in point of fact, we should never get in here without the index being initialized, because the accept/decline buttons functionality would activate if we didn't pick an icon
   
   // now add in the time and icon into the highscore manager
   GlobalPointer.userDataManager.IsNewHighscore((int)runTime.currentSetTime, runTimeIcon.currentSelectedIndex, true);
  }
 }
}
