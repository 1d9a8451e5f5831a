/*
 * Shows the attack-choice panel with rest, throw, dash and stomp buttons, each in an enabled or
 * disabled variant chosen from the runner's stamina. DisplayButtons activates this object and the
 * configured extra objects. After 0.1 seconds, delayedButtonActivation reads
 * GlobalPointer.runnerStamina and activates one variant for each action. HideButtons deactivates
 * the whole object. Buttons are only activated one by one; they are hidden together by
 * deactivating the parent.
 */
using UnityEngine;

public class ChooseAttackButtons : MonoBehaviour {
    public GameObject[] objectToActivateAtStart;
    public UIImageButton throwButton;
    public UIImageButton throwDisabledButton;
    public UIImageButton dashButton;
    public UIImageButton dashDisabledButton;
    public UIImageButton stompButton;
    public UIImageButton stompDisabledButton;
    public UIImageButton restButton;
    public UISprite restButtonDisabled;

    // Use this for initialization
    void Awake () {}
    void OnEnable () {}
    void OnDisable () {}
    
    void Start () {}
    
    // Update is called once per frame
    void Update () {}
    
    public void DisplayButtons(){
        NGUITools.SetActiveSelf(this.gameObject, true);
        
        foreach(GameObject item in objectToActivateAtStart) {
            NGUITools.SetActiveSelf(item, true);
        }
        
        // The call is made by method name, so renaming delayedButtonActivation breaks it without
        // any compile error.
        this.Invoke("delayedButtonActivation", 0.1f);
    }
    
    void delayedButtonActivation() {
        Runner_Stamina runnerStamina = GlobalPointer.runnerStamina;
        // Rest is offered only when stamina is below the maximum. At full stamina the disabled
        // rest sprite is shown instead.
        if(runnerStamina.currentStamina >= runnerStamina.currentMaxStamina){
            
            if(restButtonDisabled) {
                NGUITools.SetActive(restButtonDisabled.gameObject, true);
            }
        } 
        else {
            if(restButton) {
                NGUITools.SetActive(restButton.gameObject, true);
            }
        }
        
        // Each attack compares current stamina with its own cost, and an equal value counts. With
        // stamina 10 and a throw cost of 10, the usable throw button is shown.
        if(runnerStamina.currentStamina >= runnerStamina.throwAttackStaminaCost) {
            if(throwButton) {
                NGUITools.SetActive(throwButton.gameObject, true);
            }
        }
        else {
            if(throwDisabledButton) {
                NGUITools.SetActive(throwDisabledButton.gameObject, true);
            }
        }
        
        if(runnerStamina.currentStamina >= runnerStamina.dashAttackStaminaCost) {
            if(dashButton) {
                NGUITools.SetActive(dashButton.gameObject, true);
            }
        }
        else {
            if(dashDisabledButton) {
                NGUITools.SetActive(dashDisabledButton.gameObject, true);
            }
        }
        
        if(runnerStamina.currentStamina >= runnerStamina.stompAttackStaminaCost) {
            if(stompButton) {
                NGUITools.SetActive(stompButton.gameObject, true);
            }
        }
        else {
            if(stompDisabledButton) {
                NGUITools.SetActive(stompDisabledButton.gameObject, true);
            }
        }
    }
    
    public void HideButtons(){
        // Deactivating this root hides every child button at once.
        NGUITools.SetActive(gameObject, false);
    }
}
