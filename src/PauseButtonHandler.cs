/*
 * Toggles pause through GlobalPointer.gameManager when the button is clicked. The Escape key can
 * only pause, because it is ignored while the game is already paused.
 */
using UnityEngine;

public class PauseButtonHandler : MonoBehaviour {
    

    // Use this for initialization
    void Awake () {}
    void OnEnable () {}
    void OnDisable () {}
    
    void Start () {}
    
    // Update is called once per frame
    void Update () {
        if(Input.GetKeyDown("escape") && !GlobalPointer.gameManager.gamePaused) {
			GlobalPointer.gameManager.PauseGame(!GlobalPointer.gameManager.gamePaused, false);
		}
    }
    
    void OnClick(){
        if(GlobalPointer.gameManager) {
			GlobalPointer.gameManager.PauseGame(!GlobalPointer.gameManager.gamePaused, false);
		}
    }
}
