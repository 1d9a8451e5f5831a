/*
 * Registers itself as GlobalPointer.prefabContainerPC in Awake, so other scripts reach its seven
 * tutorial popup prefabs through that shared reference; a later instance would replace it.
 */
using UnityEngine;

public class PrefabContainer_PC : MonoBehaviour {
	public SimpleAnimatedSpritePopup tutorialThrowPopupPrefab;
	public SimpleAnimatedSpritePopup tutorialDashPopupPrefab;
	public SimpleAnimatedSpritePopup tutorialStompPopupPrefab;
	public SimpleAnimatedSpritePopup tutorialJumpPopupPrefab;
	public SimpleAnimatedSpritePopup tutorialSlidePopupPrefab;
	public SimpleAnimatedSpritePopup tutorialDodgeLeftPopupPrefab;
	public SimpleAnimatedSpritePopup tutorialDodgeRightPopupPrefab;
	
	private void Awake() {
		GlobalPointer.prefabContainerPC = this;
	}
	
	private void OnEnable() {
	
	}
	
	private void OnDisable() {
	
	}
}
