/*
 * Shows the game's end time as mm:ss on the UILabel of the same object. OnEnable reads it once,
 * and Update re-reads it each frame, rewriting the label only when the value has changed.
 */
using System;
using UnityEngine;

public class LeaderboardCurrentRunTime : MonoBehaviour
{
    /// <summary>
    /// Last end time written to the label; Update compares it with the game manager's value each
    /// frame.
    /// </summary>
    public float currentSetTime
    {
        get;
        private set;
    }

    private UILabel timeLabel;


	// Use this for initialization
	void Awake ()
	{
        // The label may be missing, so every write checks it first.
        timeLabel = GetComponent<UILabel>();
	}

    void OnEnable()
    {
        currentSetTime = GlobalPointer.gameManager.gameEndTime;

        TimeSpan timeBoat = TimeSpan.FromSeconds(currentSetTime);

        if (timeLabel)
        {
            timeLabel.text = string.Format("{0:D2}:{1:D2}",
                timeBoat.Minutes,
                timeBoat.Seconds);
        }
    }

    void OnDisabled()
    {
    }

    // Use this for initialization
    void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Mathf.Approximately treats nearly equal floats as equal, so only a real change reformats
        // the text.
        if (!Mathf.Approximately(currentSetTime, GlobalPointer.gameManager.gameEndTime))
        {
            currentSetTime = GlobalPointer.gameManager.gameEndTime;

            TimeSpan timeBoat = TimeSpan.FromSeconds(currentSetTime);

            if (timeLabel)
            {
                timeLabel.text = string.Format("{0:D2}:{1:D2}",
                    timeBoat.Minutes,
                    timeBoat.Seconds);
            }

        }
	}
}
