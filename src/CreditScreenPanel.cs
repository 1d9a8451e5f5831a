/// <summary>
/// Shows or hides the credits objects. The UIPanel is optional, and Refresh only runs when one is
/// present.
/// </summary>
public class CreditScreenPanel : UnityEngine.MonoBehaviour {
 public UnityEngine.GameObject[] objectToHideArray;
 
 private UIPanel uiPanel;
 
 // Use this for initialization
 void Awake(){
  // in a panel, so we are optional; unlike in BioScreenPanel where we required the anchor to attach the prefabs
  uiPanel = GetComponent<UIPanel>();
 }
 
 public void Hide(){
  if (objectToHideArray != null && objectToHideArray.Length > 0){
   foreach (UnityEngine.GameObject obj in objectToHideArray){
    NGUITools.SetActive(obj, false);
   }
  }
  // Forces NGUI to redraw after objects are toggled.
  if (uiPanel){
   uiPanel.Refresh();
  }
 }
 
 public void UnHide(){
  if (objectToHideArray != null && objectToHideArray.Length > 0){
   foreach (UnityEngine.GameObject obj in objectToHideArray){
    NGUITools.SetActive(obj, true);
   }
  }
  if (uiPanel){
   uiPanel.Refresh();
  }
 }
}
