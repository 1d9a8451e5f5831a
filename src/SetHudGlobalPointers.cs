/*
 * Publishes the HUD references set in the inspector through GlobalPointer's static fields. It then
 * hides the damage popup, the attack buttons, the minigames, the pause menu and the VS view, so
 * the HUD starts in its idle state.
 */
using UnityEngine;

public class SetHudGlobalPointers : MonoBehaviour {
	
	public UIRoot rootUI;
	
	public UISlider speedBarSlider;
	public UISprite speedBarGlow;
	public UIFilledSprite speedTargetBar;
	public UILabel timeDisplayLabel;
	
	public UISlider distanceBarSlider;
	
	public UISlider enemyHealthBar;
	public UIFilledSprite enemyHealthTargetBar;
	
	public MaxDamagePopup maxDamagePopup;
	
	public ChooseAttackButtons chooseAttackButtons;
	public UIThrowMinigame throwAttackMinigame;
	public UIDashAttackMinigame dashAttackMinigame;
	public UIStompAttackMinigame stompAttackMinigame;
	
	public VS_Manager vsManager;
	
	public PauseMenu pauseMenuUI;
	public PauseButtonHandler pauseMenuButton;
	
	/// <summary>
	/// Running in Awake lets other scripts read these pointers from their Start, because Awake of
	/// objects loaded with the scene runs before any Start.
	/// </summary>
	void Awake()
	{
		// Every field is copied even when it is unassigned, so an empty inspector slot overwrites
		// any earlier pointer with null.
		GlobalPointer.hudRoot = rootUI;
		
		GlobalPointer.hudSpeedBar = speedBarSlider;
		GlobalPointer.hudSpeedBarGlow = speedBarGlow;
		GlobalPointer.hudSpeedTargetBar = speedTargetBar;
		GlobalPointer.hudTimeDisplay = timeDisplayLabel;
		
		GlobalPointer.hudDistanceBar = distanceBarSlider;
		
		GlobalPointer.hudEnemyHealthBar = enemyHealthBar;
		GlobalPointer.hudEnemyHealthTargetBar = enemyHealthTargetBar;
		
		GlobalPointer.hudMaxDamagePopup = maxDamagePopup;
		
		GlobalPointer.hudChooseAttackButtons = chooseAttackButtons;
		GlobalPointer.hudThrowMinigame = throwAttackMinigame;
		GlobalPointer.hudDashAttackMinigame = dashAttackMinigame;
		GlobalPointer.hudStompAttackMinigame = stompAttackMinigame;
		
		GlobalPointer.hudVS = vsManager;
		
		GlobalPointer.uiPauseMenu = pauseMenuUI;
		GlobalPointer.uiPauseMenuButton = pauseMenuButton;
		
		// Each hide step reads the global back and is skipped when its reference is unassigned.
		if(GlobalPointer.hudMaxDamagePopup)
		{
			NGUITools.SetActive(GlobalPointer.hudMaxDamagePopup.gameObject, false);
		}

		// The attack buttons and the minigames are hidden through their own methods rather than by
		// deactivating their objects.
		if(GlobalPointer.hudChooseAttackButtons)
		{
			GlobalPointer.hudChooseAttackButtons.HideButtons();
		}
		
		if(GlobalPointer.hudThrowMinigame)
		{
			GlobalPointer.hudThrowMinigame.DeactivateMinigame();
		}
		if(GlobalPointer.hudDashAttackMinigame)
		{
			GlobalPointer.hudDashAttackMinigame.DeactivateMinigame();
		}
		
		if(GlobalPointer.hudStompAttackMinigame)
		{
			GlobalPointer.hudStompAttackMinigame.DeactivateMinigame();
		}
		
		if(GlobalPointer.uiPauseMenu)
		{
			NGUITools.SetActive(GlobalPointer.uiPauseMenu.gameObject, false);
		}
		
		if(GlobalPointer.hudVS)
		{
			NGUITools.SetActive(GlobalPointer.hudVS.gameObject, false);
		}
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

	void Update ()
	{
		
	}
}
