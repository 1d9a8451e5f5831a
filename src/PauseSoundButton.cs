/*
 * On click, sets the stored sound flag to this button's enabledSound and saves user data, so on
 * and off buttons share one script.
 */
using UnityEngine;

public class PauseSoundButton : MonoBehaviour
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
