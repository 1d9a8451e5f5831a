public class CreditScreenEmailButton : UnityEngine.MonoBehaviour {
 void OnClick(){
  // don't think we can get a callback when the user hits back from clicking this link
  // at that point, we can turn back on the wheel support
  UnityEngine.Application.OpenURL("mailto:support@studio.example?subject=Support%20request&body=" );
 }
}
