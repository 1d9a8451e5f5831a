using UnityEngine;

public class Runner_Attack_FillUp : MonoBehaviour {
    
	void Awake() {}
	void OnEnable() {}
	void OnDisable(){}
	
	// Use this for initialization
	void Start() {}
	
	// Update is called once per frame
	void Update () {
        // Fires every frame for as long as the runner's turn lasts, not just once.
        if ( GlobalPointer.battleManager.currentBattleTurn == BattleManagerLogic.BattleTurnType.RunnerTurn )
        {
            GlobalPointer.runnerManager.OnAttackMeterFilledUp();
        }
	}

}
