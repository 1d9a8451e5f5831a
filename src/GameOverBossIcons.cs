/// <summary>
/// Activates boss icons over an inclusive index range: it does nothing on a null or empty array,
/// swaps reversed bounds, and clamps both into the array without deactivating others; for example,
/// (5, 2) on four icons activates indices 2 and 3.
/// </summary>
public class GameOverBossIcons : UnityEngine.MonoBehaviour {
 public UIWidget[] bossIcons;
 
 // activate the display of a series of icons
 public void ActivateIcons(int minIndex, int maxIndex){
  if (bossIcons == null || bossIcons.Length == 0){
   return;
  }
  
  if (minIndex > maxIndex){
   // swap 'em
   int tempIndex = maxIndex;
   maxIndex = minIndex;
   minIndex = tempIndex;
  }
  
  minIndex = UnityEngine.Mathf.Clamp(minIndex, 0, bossIcons.Length - 1);
  maxIndex = UnityEngine.Mathf.Clamp(maxIndex, minIndex, bossIcons.Length - 1);
  
  for (int i=minIndex; i <= maxIndex; i++){
   NGUITools.SetActive(bossIcons[i].gameObject, true);
  }
 }
}
