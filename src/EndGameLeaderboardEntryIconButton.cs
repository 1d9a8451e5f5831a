using UnityEngine;

/// <summary>
/// Each button stands for one icon index. Only the button whose index is selected keeps its glow.
/// </summary>
public class EndGameLeaderboardEntryIconButton : UnityEngine.MonoBehaviour {
 public LeaderboardRunTimeIcon selectedIcon;
 public UIWidget glowSprite;
 
 /// <summary>
 /// Start at 1, since 0 or below means nothing is selected.
 /// </summary>
 public int selectedIndex = 1; // which index does this represent
 
 // Use this for initialization
 void Awake () {
 }
 
 void OnEnable(){
  if (glowSprite){
   glowSprite.enabled = false;
  }
 }
 
 void OnDisable(){
 }
 
 void Start(){
  // hide the glow sprites
  if (glowSprite){
   NGUITools.SetActive(glowSprite.gameObject, false);
   glowSprite.enabled = false;
  }
 }
  // Update is called once per frame
 void Update () {
  // update the glowSprite
  if (glowSprite && glowSprite.gameObject.active && selectedIcon && selectedIcon.currentSelectedIndex != selectedIndex){
   NGUITools.SetActive(glowSprite.gameObject, false);
   glowSprite.enabled = false;
  }
 }
 
 void OnClick(){
  if (selectedIcon){
   selectedIcon.SetIconIndex(selectedIndex);
   
   // show the glow
   if (glowSprite){
    NGUITools.SetActive(glowSprite.gameObject, true);
    glowSprite.enabled = true;
   }
  }
 }
}
