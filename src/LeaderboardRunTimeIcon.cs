/*
 * Shows one widget from iconArray, chosen by index, by enabling it and disabling all the others.
 */
using UnityEngine;

public class LeaderboardRunTimeIcon : MonoBehaviour
{
    public UIWidget[] iconArray;

    /// <summary>
    /// Index of the shown icon; it is set through SetIconIndex and reapplied in OnEnable.
    /// </summary>
    [HideInInspector]
    public int currentSelectedIndex;

	// Use this for initialization
	void Awake ()
	{
	}

    void OnEnable()
    {
        if (iconArray != null && iconArray.Length > 0)
        {
            foreach (UIWidget currentWidget in iconArray)
            {
                currentWidget.enabled = false;
            }

            // Expects currentSelectedIndex to be within the array; it is 0 unless set, so the
            // first icon shows by default.
            iconArray[currentSelectedIndex].enabled = true;
        }
    }

    void OnDisable()
    {
    }

    // Use this for initialization
    void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    public void SetIconIndex(int iconIndex)
    {
        // An index at or past the array length is ignored, and the previous selection stays.
        if (iconArray != null && iconIndex < iconArray.Length)
        {
            for (int i = 0; i < iconArray.Length; i++)
            {
                if (i == iconIndex) 
                {
                    iconArray[i].enabled = true;
                }
                else
                {
                    iconArray[i].enabled = false;
                }
            }

            this.currentSelectedIndex = iconIndex;
        }

    }
}
