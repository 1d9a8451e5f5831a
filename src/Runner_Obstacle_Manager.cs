/*
 * Counts obstacles dodged in a row. Entering a trigger tagged with the detection tag starts an
 * encounter; a hit reported through OnHitByObstacle while inside it marks the encounter as failed.
 * Exiting the trigger either extends the streak or resets it. Update awards the stamina bonus and
 * a popup when the streak reaches the next threshold in streakCounts.
 */
using UnityEngine;

public class Runner_Obstacle_Manager : MonoBehaviour
{
	private int obstacleStreakCount;
	private int numberObstacleDodged;
	private int numberObstacleEncountered;
	private bool insideAnObstacleDetectionTrigger;
	private bool gotHit;
	public int[] streakCounts;
	public int[] streakBonus;
	private int nextStreakTest;
	public float streakPopupTime = 1f;

	void Awake()
	{
		if(streakCounts == null || streakCounts.Length == 0 || streakBonus == null || streakBonus.Length == 0)
		{
			Debug.LogError("streakCounts or streakBonus array not set", gameObject);
		}

		if(streakCounts.Length != streakBonus.Length)
		{
			Debug.LogError("streakCounts and streakBonus array sre not the same length", gameObject);
		}

		ResetValues();
	}

	void OnEnable()
	{
		ResetValues();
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
		// Checks one threshold per frame in array order. With counts {5,10} and bonuses {1,2}, the
		// fifth dodge shows "X5" and adds 1 stamina, and the next bonus waits for 10.
		if(streakCounts!=null && nextStreakTest < streakCounts.Length && obstacleStreakCount >= streakCounts[nextStreakTest])
		{
			// Display feedback for streak
			SimpleDisplayTextPopup.SpawnPopup(GlobalValues.popupSpawnPool, "X"+obstacleStreakCount, streakPopupTime, Vector3.zero);

			// Give bonus
			GlobalPointer.runnerStamina.IncreaseStamina(streakBonus[nextStreakTest]);

			nextStreakTest++;
		}
	}

	void ResetValues()
	{
		obstacleStreakCount = 0;
		numberObstacleDodged = 0;
		numberObstacleEncountered = 0;
		nextStreakTest = 0;

		// Safety code
		insideAnObstacleDetectionTrigger = false;
		gotHit = false;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == GlobalValues.obstacleDetectionTag)
		{
			insideAnObstacleDetectionTrigger = true;
			gotHit = false;
			numberObstacleEncountered++;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == GlobalValues.obstacleDetectionTag)
		{
			// A hit also resets the threshold index, so the bonuses can be earned again on a new
			// streak.
			if(!gotHit)
			{
				obstacleStreakCount++;
				numberObstacleDodged++;
			}
			else
			{
				// Reset streak
				obstacleStreakCount = 0;
				nextStreakTest = 0;
			}
			
			insideAnObstacleDetectionTrigger = false;
			gotHit = false;
		}
	}
	
	public void OnHitByObstacle()
	{
		// Hits outside a detection trigger are ignored and do not break the streak.
		if(insideAnObstacleDetectionTrigger)
		{
			gotHit = true;
		}
	}
}
