using UnityEngine;

/// <summary>
/// Goes to the title through the loader scene instead of loading the title directly.
/// </summary>
public class EndGameLeaderboardEntryQuit : UnityEngine.MonoBehaviour {
 void OnClick () {
  // go back to the title through the loader screen
  LoaderManager.sceneToLoad = LoaderManager.LoadingScene.Title;
  Application.LoadLevel(GlobalValues.loaderScreenLevelName);
 }
}
