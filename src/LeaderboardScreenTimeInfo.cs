/*
 * Fills one leaderboard row on enable: the score text and icon for timeIndex from the user data
 * manager, plus a glow when this row is the most recently added entry.
 */
using UnityEngine;

public class LeaderboardScreenTimeInfo : MonoBehaviour
{
    public UILabel timeLabel;

    public LeaderboardRunTimeIcon timeIcon;
    public UIWidget glowSprite;
    public int timeIndex;

	// Use this for initialization
	void Awake ()
	{
	}

    void OnEnable()
    {
        if (timeLabel)
            timeLabel.text = GlobalPointer.userDataManager.GetHighscoreString(timeIndex);

        if (timeIcon)
            timeIcon.SetIconIndex(GlobalPointer.userDataManager.GetHighscoreIconIndex(timeIndex));

        if (glowSprite)
        {
            // Only the row whose index equals lastLeaderboardIndexAdded glows; every other row
            // turns its glow off, so reopening the screen refreshes it.
            if (timeIndex == GlobalPointer.userDataManager.lastLeaderboardIndexAdded)
                glowSprite.enabled = true;
            else
                glowSprite.enabled = false;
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
}
