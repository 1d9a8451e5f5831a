/*
 * On click, writes this button's enabledSound into the stored sound flag and saves user data, so
 * one script serves both on and off buttons.
 */
using UnityEngine;

public class SettingSoundButton : MonoBehaviour
{
    public bool enabledSound = true;

	// Use this for initialization
	void Start ()
    {
	
	}

    void Update ()
    {
	}

    void OnClick()
    {
        GlobalPointer.userDataManager.soundIsOn = enabledSound;
        GlobalPointer.userDataManager.SaveDataValues();
    }


}
