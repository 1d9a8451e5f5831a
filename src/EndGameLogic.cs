/// <summary>
/// Runs the end of game as a state machine: fade, then name entry, then leaderboard. All timing
/// uses real time because the game is paused.
/// </summary>
public class EndGameLogic : UnityEngine.MonoBehaviour {
 public UIWidget fadeScreen;
 public UICamera endGameUICamera;
 public UIPanel endGameBackgroundPanel;
 
 public EndGameLeaderboardEntryLogic leaderboardEntry;
 public UIPanel leaderboardEntryPanel;
 
 public LeaderboardScreen leaderboardScreen;
 public UIPanel leaderboardScreenPanel;
 
 public UIWidget tintScreen;
 
 private enum EndGameState {
  NotActivated,
  DisplayFadeScreen,
  TweenFadeScreen,
  LeaderBoardNameEntry,
  LeaderBoard
 }
 
 private EndGameState currentState;
 private float entryTimeInState;
 public float fadeScreenDuration = 0.5f;
 public float fadeScreenAlphaTweenDuration = 1.0f;
 public float waitTimeBeforeLeaderboard = 2.0f;
 
 /// <summary>
 /// Set by a click and acted on in Update, so the state changes outside the click callback.
 /// </summary>
 private bool endLeaderBoardNameEntryStateNextFrame;
 
 void Awake(){
  GlobalPointer.uiEndGameLogic = this;
 }
 
 void OnEnable(){
  currentState = EndGameState.NotActivated;
  
  // The end-game UI camera stays off until ActivateEndGame runs.
  endGameUICamera.enabled = false;
 }
 
 void OnDisable(){
 }
 
 // Use this for initialization
 void Start () {
  // Hide the full screen fade
  if (fadeScreen){
   NGUITools.SetActive(fadeScreen.gameObject, false);
  }
  
  if (tintScreen){
   NGUITools.SetActive(tintScreen.gameObject, false);
  }
  
  // Hide the leaderboard entry and leaderboard
  if (leaderboardEntry){
   NGUITools.SetActive(leaderboardEntry.gameObject, false);
  }
  if (leaderboardScreen){
   NGUITools.SetActive(leaderboardScreen.gameObject, false);
  }
 }
 
 /// <summary>
 /// Pauses the game first, so everything after this step runs in real time.
 /// </summary>
 public void ActivateEndGame(){
  // first, pause the game
  GlobalPointer.gameManager.PauseGame(true, true);
  
  GlobalPointer.renderingManager.EnableEndGameCamera(true);
  
  endGameUICamera.enabled = true;
  
  // Do we have a screen to fade out?
  if (fadeScreen){
   GoToDisplayFadeScreenState();
  } else {
   // Go straight to the leaderboard name entry
   GoToLeaderBoardNameEntryState();
  }
 }
 
 // Update is called once per frame
 void Update () {  
  switch (currentState){
   case EndGameState.DisplayFadeScreen:
    UpdateDisplayFadeScreenState();
    break;
   case EndGameState.TweenFadeScreen:
    UpdateTweenFadeScreenState();
    break;
   case EndGameState.LeaderBoardNameEntry:
    UpdateLeaderBoardNameEntryState();
    break;
   case EndGameState.LeaderBoard:
    UpdateLeaderBoardState();
    break;
  }
 }
 
 private void GoToDisplayFadeScreenState(){
  // Only applies if we have a fadeScreen to show
  NGUITools.SetActive(fadeScreen.gameObject, true);
  // The screen starts fully opaque white and is later tweened to alpha 0.
  fadeScreen.color = UnityEngine.Color.white;
  
  entryTimeInState = UnityEngine.Time.realtimeSinceStartup;
  currentState = EndGameState.DisplayFadeScreen;
  
  if (endGameBackgroundPanel){
   endGameBackgroundPanel.Refresh();
  }
 }
 
 private void UpdateDisplayFadeScreenState(){
  // With a duration of 0.5, the fade tween starts 0.5 s after entering this state.
  if (UnityEngine.Time.realtimeSinceStartup - entryTimeInState > fadeScreenDuration){
   EndDisplayFadeScreenState();
  }
 }
 
 private void EndDisplayFadeScreenState(){
  // start fading it out
  GoToTweenFadeScreenState();
 }
 
 private void GoToTweenFadeScreenState(){
  TweenAlpha fadeScreenTween = TweenAlpha.Begin(fadeScreen.gameObject, fadeScreenAlphaTweenDuration, 0.0f);
  // set to ignoreTimeScale since we are paused
  fadeScreenTween.method = UITweener.Method.Linear;
  // The tween has to ignore time scale. While the game is paused it would never progress
  // otherwise.
  fadeScreenTween.ignoreTimeScale = true;
  
  entryTimeInState = UnityEngine.Time.realtimeSinceStartup;
  currentState = EndGameState.TweenFadeScreen;
 }
 
 private void UpdateTweenFadeScreenState(){
  // With the defaults, name entry starts 1.0 + 2.0 = 3 s after the tween began.
  if (UnityEngine.Time.realtimeSinceStartup - entryTimeInState > fadeScreenAlphaTweenDuration + waitTimeBeforeLeaderboard){
   EndTweenFadeScreenState();
  }
 }
 
 private void EndTweenFadeScreenState(){
  // go straight to the next state
  GoToLeaderBoardNameEntryState();
 }
 
 private void GoToLeaderBoardNameEntryState(){
  if (fadeScreen){
   NGUITools.SetActive(fadeScreen.gameObject, false);
  }
  
  if (tintScreen){
   NGUITools.SetActive(tintScreen.gameObject, true);
  }
  
  if (leaderboardEntry){
   NGUITools.SetActive(leaderboardEntry.gameObject, true);
  }
  currentState = EndGameState.LeaderBoardNameEntry;
  
  // reset the flag
  endLeaderBoardNameEntryStateNextFrame = false;
  
  if (endGameBackgroundPanel){
   endGameBackgroundPanel.Refresh();
  }
  
  if (leaderboardEntryPanel){
   leaderboardEntryPanel.Refresh();
  }
 }
 
 private void UpdateLeaderBoardNameEntryState(){
  if (endLeaderBoardNameEntryStateNextFrame){
   EndLeaderBoardNameEntryState();
  }
 }

 public void EndLeaderBoardNameEntryStateNextFrame(){
  // we have to do this asynchronously; calling OnClick right now results in the Update frame order having the display of LeaderBoardState first; then the state updates, which the leaderboardEntryPanel can't handle
  endLeaderBoardNameEntryStateNextFrame = true;
 }
 
 private void EndLeaderBoardNameEntryState(){
  // Guards against a repeat or out-of-state call, so the high score is saved only once.
  if (currentState == EndGameState.LeaderBoardNameEntry){
   // save the highscore and current time/run icon
   if (leaderboardEntry){
    leaderboardEntry.SaveHighscore();
   }
   
   // after this state, go directly to the leaderboard
   GoToLeaderBoardState();
  }
 }
 
 private void GoToLeaderBoardState(){
  if (leaderboardEntry){
   NGUITools.SetActive(leaderboardEntry.gameObject, false);
  }

  if (leaderboardScreen){
   NGUITools.SetActive(leaderboardScreen.gameObject, true);
  }
  currentState = EndGameState.LeaderBoard;
  
  // force the redraw
  if (leaderboardEntryPanel){
   leaderboardEntryPanel.Refresh();
  }
  
  if (leaderboardScreenPanel){
   leaderboardScreenPanel.Refresh();
  }
 }
 
 private void UpdateLeaderBoardState(){
 }
 
 private void EndLeaderBoardState(){
 }
}
