/*
 * Shows the attack choice buttons while enabled and hides them when disabled, starting out
 * disabled, and forwards any choice other than None to the runner manager.
 */
using UnityEngine;

public class Runner_Choose_Attack : MonoBehaviour {

	void Awake () {
		this.enabled = false;
	}
	void Start () {
	}
	
	void OnEnable () {
		if(GlobalPointer.hudChooseAttackButtons){
			GlobalPointer.hudChooseAttackButtons.DisplayButtons();
		}
	}
	void OnDisable () {
		if(GlobalPointer.hudChooseAttackButtons){
			GlobalPointer.hudChooseAttackButtons.HideButtons();
		}
	}
	
	void Update () {
	}
	
	public void AttackChoice (GlobalValues.RunnerAttackType attackTypeChoosen) {
		// None is ignored, which leaves the choice open.
		if(attackTypeChoosen != GlobalValues.RunnerAttackType.RunnerAttackTypeNone){
			GlobalPointer.runnerManager.OnChooseAttackDone(attackTypeChoosen);
		}
	}
}
