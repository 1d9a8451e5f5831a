using UnityEngine;

/// <summary>
/// Enables accept only once an icon is picked. Escape picks a default and accepts.
/// </summary>
public class EndGameLeaderboardEntryAcceptButtonLogic : UnityEngine.MonoBehaviour {
 public LeaderboardRunTimeIcon runTimeIconSelected;
 
 public GameObject acceptButtonEnabled; // the object
 public GameObject acceptButtonDisabled; // the object
 
 // Use this for initialization
 void Awake () {
 }
 
 void OnEnable(){
 }
 
 void OnDisable(){
 }
 
 void Start(){
  TestAcceptButtonState();
 }
  // Update is called once per frame
 void Update () {
  // Polled every frame, since an icon click does not notify this script.
  TestAcceptButtonState();
  
  if (UnityEngine.Input.GetKeyDown("escape")){
   if (acceptButtonEnabled && acceptButtonEnabled.GetComponent<EndGameLeaderboardEntryAcceptButton>() && acceptButtonEnabled.GetComponent<EndGameLeaderboardEntryAcceptButton>().endGameManager){
    // we need to change this next frame, since we want this to take effect after we test to see if the quit button is being pressed in the endGameManager
    // essentially, we are down here first, so we override the fact that the quit button is being pressed
    if (runTimeIconSelected.currentSelectedIndex <= 0){
     // Assume that we hit escape because we want to skip to the next screen and we haven't selected the first icon yet, so we default to the blue one
     runTimeIconSelected.currentSelectedIndex = 1;
    }
    acceptButtonEnabled.GetComponent<EndGameLeaderboardEntryAcceptButton>().endGameManager.EndLeaderBoardNameEntryStateNextFrame();
   }
  }
 }
 
 // update the accept/decline buttons
 private void TestAcceptButtonState(){
  
  // Each object is toggled only when its state actually needs to change.
  if (runTimeIconSelected.currentSelectedIndex > 0){
   if (acceptButtonEnabled && !acceptButtonEnabled.gameObject.active){
    NGUITools.SetActive(acceptButtonEnabled.gameObject, true);
   }
   if (acceptButtonDisabled && acceptButtonDisabled.gameObject.active){
    NGUITools.SetActive(acceptButtonDisabled.gameObject, false);
   }
  } else {
   if (acceptButtonEnabled && acceptButtonEnabled.gameObject.active){
    NGUITools.SetActive(acceptButtonEnabled.gameObject, false);
   }
   if (acceptButtonDisabled && !acceptButtonDisabled.gameObject.active){
    NGUITools.SetActive(acceptButtonDisabled.gameObject, true);
   }
  }
 }
}
