/*
 * On click, calls the user data manager's ResetTutorial with the inverse of enabledTutorial, plus
 * true.
 */
using UnityEngine;

public class SettingTutorialButton : MonoBehaviour
{
    public bool enabledTutorial = true;

	// Use this for initialization
	void Start ()
    {
	
	}

    void Update ()
    {
	}

    void OnClick()
    {
        GlobalPointer.userDataManager.ResetTutorial(!enabledTutorial, true);
    }


}
