/*
 * Forwards an NGUI click to the title manager's SettingButtonPressed. Awake logs an error when no
 * manager is set.
 */
using UnityEngine;

public class TitleSettingButton : MonoBehaviour
{
	public TitleScreenManager titleManager;

	void Awake()
	{
		if (! titleManager)
		{
			Debug.LogError("titleManager need to be set!", gameObject);
		}
	}
	
	void OnClick()
	{
		if (titleManager)
		{
			titleManager.SettingButtonPressed();
		}
	}
}
