/*
 * Hides or shows a fixed set of objects for the leaderboard panel, then refreshes the UIPanel on
 * the same object so the change is drawn.
 */
using UnityEngine;

public class LeaderboardTitleScreenPanel : MonoBehaviour
{
    public GameObject[] objectToHideArray;
    private UIPanel uiPanel;

    // Use this for initialization
    void Awake ()
    {
        uiPanel = GetComponent<UIPanel>();
    }

    public void Hide()
    {
        // An empty or missing array skips straight to the refresh.
        if (objectToHideArray != null && objectToHideArray.Length > 0)
        {
            foreach (GameObject currentObject in objectToHideArray)
            {
                NGUITools.SetActive(currentObject, false);
            }
        }

        // Refresh makes the panel rebuild its draw calls after its children change.
        if (uiPanel)
            uiPanel.Refresh();
    }

    public void UnHide()
    {
        if (objectToHideArray != null && objectToHideArray.Length > 0)
        {
            foreach (GameObject currentObject in objectToHideArray)
            {
                NGUITools.SetActive(currentObject, true);
            }
        }

        if (uiPanel)
            uiPanel.Refresh();
    }
}
