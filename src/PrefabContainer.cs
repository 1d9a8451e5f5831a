/*
 * Registers itself in GlobalPointer on Awake so other scripts can reach the scene's fade screen,
 * text popup, tutorial popup parent and resource names, and the enemy attack collider delegate.
 */
using UnityEngine;

public class PrefabContainer : MonoBehaviour {
	public FadeScreen fadeScreen;
	public SimpleDisplayTextPopup simpleDisplayTextPopup;
	public Transform tutorialPopupAttachParent;
	public string tutorialJumpPopupResourceName;
	public string tutorialSlidePopupResourceName;
	public string tutorialDodgeLeftPopupResourceName;
	public string tutorialDodgeRightPopupResourceName;
	public string tutorialThrowPopupResourceName;
	public string tutorialDashPopupResourceName;
	public string tutorialStompPopupResourceName;
	public PhysicsDelegate enemyAttackSphereColliderDelegate;  	// Used by the enemies to detect runner attacks
	
	private void Awake() {
		// A later instance's Awake would replace this reference.
		GlobalPointer.prefabContainer = this;
	}
	
	private void OnEnable() {
	
	}
	
	private void OnDisable() {
	
	}
	
	void Start () {
	
	}
}
