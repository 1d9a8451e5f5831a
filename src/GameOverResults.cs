/*
 * Fills in the results panel shown at the end of a run. Awake hides the distance, watch and time
 * widgets. ActivateResults, called by the game-over sequence, lights boss icons from the battle
 * manager's enemy indices, sets the distance bar to the share of the marathon covered and writes
 * the run time as minutes and seconds.
 */
using System;
using UnityEngine;

public class GameOverResults : MonoBehaviour
{
    public GameOverBossIcons disabledBossIcons;
    public GameOverBossIcons enabledBossIcons;
    public GameOverBossIcons checkMarkIcons;
    public GameObject distanceResult;
    public UISprite watchSprite;
    public UILabel runTimeLabel;


	// Use this for initialization
	void Awake ()
	{
        if (distanceResult)
            NGUITools.SetActive(distanceResult.gameObject, false);

        if (watchSprite)
            NGUITools.SetActive(watchSprite.gameObject, false);
        if (runTimeLabel)
            NGUITools.SetActive(runTimeLabel.gameObject, false);

	}
	


    public void ActivateResults()
    {
        // Passes the range from the enemy after the current one to maxNumberOfEnemy-1; for
        // example, with 5 enemies and current index 1 the range is 2 to 4. It is skipped when no
        // enemy is left or the current one is the last.
        if (disabledBossIcons &&
            GlobalPointer.battleManager.enemyLeftCount > 0 
            && (GlobalPointer.battleManager.currentBattleEnemyindex + 1) <= GlobalPointer.battleManager.maxNumberOfEnemy-1)
        {
            disabledBossIcons.ActivateIcons(	Mathf.Max(0, GlobalPointer.battleManager.currentBattleEnemyindex + 1), 
			                                GlobalPointer.battleManager.maxNumberOfEnemy-1);
        }

        // Range 0 to the current enemy index; a negative index skips the call.
        if (enabledBossIcons && GlobalPointer.battleManager.currentBattleEnemyindex >= 0)
        {
            enabledBossIcons.ActivateIcons(0, GlobalPointer.battleManager.currentBattleEnemyindex);
        }
        
        if (checkMarkIcons && GlobalPointer.battleManager.lastBeatenEnemyindex >= 0)
        {
            checkMarkIcons.ActivateIcons(0, GlobalPointer.battleManager.lastBeatenEnemyindex);
        }

        if (distanceResult)
        {
            NGUITools.SetActive(distanceResult.gameObject, true);
            UISlider progressBar = distanceResult.GetComponentInChildren<UISlider>();
            if (progressBar)
            {
                // Fraction of the marathon reached; for example, 21 over 42 puts the bar at 0.5.
                progressBar.sliderValue = GlobalPointer.gameManager.gameEndDistance /GlobalPointer.gameManager.marathonDistanceInKm ;
            }
        }

        if (watchSprite)
            NGUITools.SetActive(watchSprite.gameObject, true);
        if (runTimeLabel)
        {
            NGUITools.SetActive(runTimeLabel.gameObject, true);

            // Only Minutes and Seconds are shown, so whole hours drop out: 3725 seconds prints as
            // 02:05.
            TimeSpan timeBoat = TimeSpan.FromSeconds(GlobalPointer.gameManager.gameEndTime);

            runTimeLabel.text = string.Format("{0:D2}:{1:D2}",
                                        timeBoat.Minutes,
                                        timeBoat.Seconds);
        }

    }
    

}
