/*
 * Forwards clicks on this object to the assigned bio screen panel's next handler, and logs an
 * error on Awake if no panel is set.
 */
using UnityEngine;

public class BioNextButton : MonoBehaviour
{
	public BioScreenPanel bioScreenPanel;
	
	void Awake()
	{	
		if(!bioScreenPanel)
		{
			Debug.LogError("bioScreenPanel need to be set!", gameObject);
		}
	}

	void OnClick()
	{	
		if(bioScreenPanel)
		{
			bioScreenPanel.BioNextButtonPressed();
		}
	}
}
