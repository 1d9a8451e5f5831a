/*
 * Shows the sprite while sound is off in the user data and hides it while sound is on, calling
 * SetActive only when the sprite's state differs.
 */
using UnityEngine;

public class SoundOffSprite : MonoBehaviour {
	
	public UISprite soundSprite;
	
	void Awake()
	{
	}
	
	void OnEnable()
	{
	}
	
	void OnDisabled()
	{
	}
	
	void Start ()
	{
	}
	
	void Update ()
	{
		if(soundSprite)
		{
			if(!soundSprite.gameObject.active && !GlobalPointer.userDataManager.soundIsOn)
			{
				NGUITools.SetActive(soundSprite.gameObject, true);
			}
			else if(soundSprite.gameObject.active && GlobalPointer.userDataManager.soundIsOn)
			{
				NGUITools.SetActive(soundSprite.gameObject, false);
			}
		}
	}
}
