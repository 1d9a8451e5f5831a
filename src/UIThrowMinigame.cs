/*
 * Shows a throw counter label as current / maximum. Other code sets the two counts through
 * SetThrowCount and SetMaxThrowCount, and each call refreshes the label. Activating or
 * deactivating the minigame resets both counts to zero.
 */
using UnityEngine;

public class UIThrowMinigame : MonoBehaviour {
	[HideInInspector]
	public int currentThrowCount;
	
	private int currentMaxThrowCount;
	
	public UILabel throwCountLabel;
	
    // Use this for initialization
    void Awake () {}
    void OnEnable () {}
    void OnDisable () {}
    
    void Start () {}
    
    // Update is called once per frame
    void Update () {}
	
	private void ResetMinigame(){
		currentThrowCount = 0;
		currentMaxThrowCount = 0;
		
		refreshThrowCountLabel();
	}
	
	public void ActivateMinigame() {
		ResetMinigame();
		
		NGUITools.SetActive(gameObject, true);
	}
	
	public void DeactivateMinigame() {
		ResetMinigame();
		
		NGUITools.SetActive(gameObject, false);
	}
	
	public void SetMaxThrowCount(int throwCount) {
		currentMaxThrowCount = throwCount;
		
		refreshThrowCountLabel();
	}
	
	public void SetThrowCount(int throwCount) {
		currentThrowCount = throwCount;
		
		refreshThrowCountLabel();
	}
	
	private void refreshThrowCountLabel() {
		if(throwCountLabel) {
			// D2 pads each count to two digits, so 3 of 10 shows as "03 / 10". Values above 99
			// print in full.
			throwCountLabel.text = currentThrowCount.ToString("D2") + " / " + currentMaxThrowCount.ToString("D2");
		}
	}
}
