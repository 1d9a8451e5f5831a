using UnityEngine;

public class ClearUserDataButton : MonoBehaviour{
	
	// Use this for game initialization
	void Awake () {
	}
	
	// Use this for be called every time this script attach is activated
	void OnEnable () {

	}
	
	// Use this for be called every time this script attach is deactivated
	void OnDisable () {

	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// NGUI sends OnClick, and each click resets the saved player data right away.
	/// </summary>
	void OnClick(){
		
		GlobalPointer.userDataManager.ResetDataValues();
	}
}
