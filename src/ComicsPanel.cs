/// <summary>
/// Registers this object's UIPanel as GlobalPointer.uiComicPanel during Awake.
/// </summary>
public class ComicsPanel : UnityEngine.MonoBehaviour {
 void Awake(){
  GlobalPointer.uiComicPanel = GetComponent<UIPanel>();
 }
}
