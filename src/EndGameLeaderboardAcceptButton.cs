using UnityEngine;

/// <summary>
/// Escape works the same as clicking the button.
/// </summary>
public class EndGameLeaderboardAcceptButton : UnityEngine.MonoBehaviour {
 void Update(){
  if (UnityEngine.Input.GetKeyDown("escape")){
   // back out of the game when we hit escape; go straight back to the title
   GlobalPointer.gameManager.GoToTitle();
  }
 }
 
 void OnClick () {
  GlobalPointer.gameManager.GoToTitle();
 }
}
