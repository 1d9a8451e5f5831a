 /// <summary>
 /// Sends the credits back button's click to the title manager.
 /// </summary>
 public class CreditScreenBackButton : UnityEngine.MonoBehaviour {
 public TitleScreenManager titleManager;
  
 // Use this for initialization
 void Awake(){
  // make sure everything is hooked up
  if (!titleManager){
   // The click does nothing without a manager.
   UnityEngine.Debug.LogError("titleManager need to be set!", this.gameObject);
  }
 }
 
 void OnClick(){
  if (titleManager){
   titleManager.CreditBackButtonPressed();
  }
 }
}
