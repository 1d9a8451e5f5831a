/*
 * Chooses whether the environment camera object or the 2D battle camera object is active from the
 * current game mode, and registers itself as GlobalPointer.backgroundView on Awake. UpdateView
 * runs on enable, on Start and every frame, so the choice follows mode changes.
 */
using UnityEngine;

public class BackgroundViewLogic : MonoBehaviour 
{
	public GameObject EnvironmentCamera;
	public GameObject Battle_2D_Camera;
	
	private void Awake() 
	{
		GlobalPointer.backgroundView = this;
	}
	
	private void OnEnable() 
	{
		UpdateView();
	}
	
	private void OnDisable() 
	{
		
	}
		
	// Use this for initialization
	private void Start () {
		UpdateView();
	}
	
	// Update is called once per frame
	private void Update () {
		UpdateView();
	}
	
	private void UpdateView() 
	{
		if(ShowBattleBackground()) 
		{
			// Each toggle checks the current active flag first, so an object already in the wanted
			// state is left alone each frame.
			if(EnvironmentCamera && EnvironmentCamera.active) {
				EnvironmentCamera.SetActiveRecursively(false);
			}
			
			if(Battle_2D_Camera && !Battle_2D_Camera.active) {
				Battle_2D_Camera.SetActiveRecursively(true);
			}
		}
		else 
		{
			if(EnvironmentCamera && !EnvironmentCamera.active) {
				EnvironmentCamera.SetActiveRecursively(true);
			}
			
			if(Battle_2D_Camera && Battle_2D_Camera) {
				Battle_2D_Camera.SetActiveRecursively(false);
			}
		}
	}
	
	private bool ShowBattleBackground() 
	{
		bool result = false;
		
		if(GlobalPointer.gameManager) 
		{
			GameManagerLogic.GameModeType currentMode = GlobalPointer.gameManager.currentActiveGameMode;
			
			// Short-circuiting means hudVS is read only in BattleMode and battleManager only in
			// BattleModeToFinishMode, so those pointers must be set in those modes; a missing
			// gameManager simply yields false.
			if( (currentMode == GameManagerLogic.GameModeType.BattleMode && !GlobalPointer.hudVS.IsActive()) ||
				(currentMode == GameManagerLogic.GameModeType.BattleModeToFinishMode && !GlobalPointer.battleManager.enemyAttackLogic.IsMovingOut()) ||
				(currentMode == GameManagerLogic.GameModeType.FightVictoryMode) )
			{
				result = true;
			}
		}
		
		return result;
	}
}
