using UnityEngine;

public class TitleScreenPanel : MonoBehaviour
{
	public GameObject[] objectToHideArray;
	public GameObject titleObject;
	public GameObject copyrightObject;
	public GameObject pcQuitButton;
	
	private UIPanel uiPanel;

	void Awake()
	{
		uiPanel = GetComponent<UIPanel>();
	}

	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}

	void Start ()
	{
	}

	public void Hide(bool hideTitleScreen)
	{
		if (objectToHideArray != null && objectToHideArray.Length > 0)
		{
			foreach (GameObject objItem in objectToHideArray)
			{
				NGUITools.SetActive(objItem, false);
			}
		}

		if (hideTitleScreen)
		{
			if (titleObject)
			{
				NGUITools.SetActive(titleObject, false);
			}
			
			if (copyrightObject)
			{
				NGUITools.SetActive(copyrightObject, false);
			}
		}

        if (pcQuitButton)
        {
            NGUITools.SetActive(pcQuitButton, false);
        }
		
		// The refresh runs last, after every activation change, so the UIPanel is updated with the
		// final set of active widgets.
		if (uiPanel)
		{
			uiPanel.Refresh();
		}
	}
	
	public void UnHide()
	{
		if (objectToHideArray != null && objectToHideArray.Length > 0)
		{
			foreach (GameObject objItem in objectToHideArray)
			{
				NGUITools.SetActive(objItem, true);
			}
		}
		
		if (titleObject)
		{
			NGUITools.SetActive(titleObject, true);
		}
		
		if (copyrightObject)
		{
			NGUITools.SetActive(copyrightObject, true);
		}
		
		if (pcQuitButton)
		{
			NGUITools.SetActive(pcQuitButton, true);
		}
		
		if (uiPanel)
		{
			uiPanel.Refresh();
		}
	}
}
