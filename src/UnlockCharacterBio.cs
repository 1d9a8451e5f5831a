/*
 * On Start, unlocks the bio for bioType after first flagging it to be shown as new, and also
 * unlocks its comic; each step runs only if that item is not yet unlocked.
 */
using UnityEngine;

public class UnlockCharacterBio : MonoBehaviour {
	
	public UserDataManager.UnlockedBioType bioType;
	
	void Start ()
	{
		if(!GlobalPointer.userDataManager.IsBioUnlocked(bioType))
		{
			GlobalPointer.userDataManager.SetDisplayNewBioAuraIndex(bioType);
			
			GlobalPointer.userDataManager.SetBioUnlocked(bioType, true, true);
		}
		
		if(!GlobalPointer.userDataManager.IsComicUnlocked(bioType))
		{
			GlobalPointer.userDataManager.SetComicUnlocked(bioType, true, true);
		}
	}
	
	void Update ()
	{
		
	}
}
