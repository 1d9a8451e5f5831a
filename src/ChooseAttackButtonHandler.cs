using UnityEngine;

/// <summary>
/// Forwards a button click to the runner's attack chooser with this button's attack type.
/// </summary>
public class ChooseAttackButtonHandler : MonoBehaviour {
    public GlobalValues.RunnerAttackType attackType;
    

    // Use this for initialization
    void Awake () {}
    void OnEnable () {}
    void OnDisable () {}
    
    void Start () {}
    
    // Update is called once per frame
    void Update () {}
    
    void OnClick(){
        if(GlobalPointer.runnerChooseAttack) {
            GlobalPointer.runnerChooseAttack.AttackChoice(attackType);
        }
    }
}
