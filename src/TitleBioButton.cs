/*
 * A title-screen button that calls the manager's bio handler on click and shows or hides itself
 * depending on whether a new bio is flagged. With displayWhenGlow set, it shows only while
 * displayNewBioAuraIndex is 0 or more; without it, only while that index is negative. The check
 * runs on enable and on every frame.
 */
using UnityEngine;

public class TitleBioButton : MonoBehaviour
{
    public TitleScreenManager titleManager;
	// Use this for initialization
	void Awake ()
	{
		if (!titleManager) 
		{
			Debug.LogError("titleManager need to be set!", gameObject);
		}
	}

    public bool displayWhenGlow;
    private UIPanel parentPanel;
    public UISprite backgroundButton;
    /// <summary>
    /// Switched together with the background sprite, so a hidden button cannot be clicked.
    /// </summary>
    private BoxCollider hitCollider;

    void OnEnable()
    {
        parentPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        hitCollider = GetComponent<BoxCollider>();

        TestEnabled();
    }

    void OnDisable()
    {
    }


    void Update()
    {
        TestEnabled();
    }

    private void TestEnabled()
    {
        bool needUpdate = false;

        // A non-negative index counts as a pending new bio; each branch acts only when the sprite
        // disagrees with the wanted state, so repeat frames change nothing.
        if (GlobalPointer.userDataManager.displayNewBioAuraIndex >= 0)
        {
            if (displayWhenGlow && !backgroundButton.enabled)
            {
                backgroundButton.enabled = true;
                hitCollider.enabled = true;
                needUpdate = true;
            }
            else if (!displayWhenGlow && backgroundButton.enabled)
            {
                backgroundButton.enabled = false;
                hitCollider.enabled = false;
                needUpdate = true;
            }
        }
        else
        {
            if (displayWhenGlow && backgroundButton.enabled)
            {
                backgroundButton.enabled = false;
                hitCollider.enabled = false;
                needUpdate = true;
            }
            else if (!displayWhenGlow && !backgroundButton.enabled)
            {
                backgroundButton.enabled = true;
                hitCollider.enabled = true;
                needUpdate = true;
            }
        }

        // Refreshes only on a change, so the panel is not rebuilt every frame.
        if (parentPanel && needUpdate)
        {
            parentPanel.Refresh();
        }

    }

    void OnClick()
    {
        if (titleManager)
        {
            titleManager.BioButtonPressed();
        }
    }
}
