/*
 * Forwards a click to the title screen manager's settings back handler. Awake logs an error if no
 * manager is assigned, and a click then does nothing.
 */
using UnityEngine;

public class SettingBackButton : MonoBehaviour
{
	public TitleScreenManager titleManager ;

	// Use this for initialization
	void Awake ()
	{
		if (!titleManager) 
		{
			Debug.LogError("titleManager need to be set!", gameObject);
		}
	}
	
    void OnClick()
    {
        if (titleManager)
        {
            titleManager.SettingBackButtonPressed();
        }
    }
}
