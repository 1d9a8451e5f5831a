/*
 * Keeps a row of StaminaBox slots in step with the runner's stamina. Start spawns one box per
 * possible stamina point, activates the boxes within the current maximum and fills those within
 * the current stamina. LateUpdate then compares the runner's values with the last indices it saw,
 * activating new slots and emptying or filling only the boxes whose state changed.
 */
using UnityEngine;

public class StaminaCounter : MonoBehaviour {

	public StaminaBox staminaBoxPrefab;
	public float deltaBetweenBoxes = 30.0f;
	private int currentAmountOfStaminaBox;
	
	/// <summary>
	/// Index of the last full box and of the last activated box; -1 means there is none.
	/// </summary>
	private int lastFullStaminaIndex;
	private int lastActivatedIndex;
	
	private StaminaBox[] staminaBoxArray;
	
	void Awake()
	{
		
	}
	
	void OnEnable()
	{
		
	}
	
	void OnDisable()
	{

	}
	
	void Start ()
	{
		if(GlobalPointer.runnerStamina == null)
		{
			return;
		}
		
		staminaBoxArray = new StaminaBox[GlobalPointer.runnerStamina.maxPossibleStamina];
		
		currentAmountOfStaminaBox = 0;
		for(int i = 0; i < GlobalPointer.runnerStamina.maxPossibleStamina; i++)
		{
			// currentAmountOfStaminaBox grows only when a spawn succeeds, so it sets both the
			// array slot and the x spacing: the third box sits at 2 * 30 = 60.
			staminaBoxArray[currentAmountOfStaminaBox] = SpawnNewStaminaBox(StaminaBox.staminaBoxState.Full);
			
			if(staminaBoxArray[currentAmountOfStaminaBox] != null)
			{
				currentAmountOfStaminaBox++;
			}
		}
		
		lastActivatedIndex = GlobalPointer.runnerStamina.currentMaxStamina - 1;
		lastFullStaminaIndex = GlobalPointer.runnerStamina.currentStamina - 1;
		for(int i = 0; i <= lastActivatedIndex; i++)
		{
			staminaBoxArray[i].ActivateBox((i <= lastFullStaminaIndex)? StaminaBox.staminaBoxState.Full : StaminaBox.staminaBoxState.Empty);
		}
	}

	void Update ()
	{
		
	}
	
	void LateUpdate()
	{
		if(GlobalPointer.runnerStamina == null)
		{
			return;
		}
		
		if(GlobalPointer.runnerStamina.currentMaxStamina > lastActivatedIndex + 1)
		{
			int lastActivatedBeforeInc = lastActivatedIndex;
			
			lastActivatedIndex = GlobalPointer.runnerStamina.currentMaxStamina - 1;
			
			// Boxes gained through a raised maximum start Empty; a lowered maximum never
			// deactivates boxes here.
			for(int i = lastActivatedBeforeInc + 1; i <= lastActivatedIndex; i++)
			{
				staminaBoxArray[i].ActivateBox(StaminaBox.staminaBoxState.Empty);
			}
		}
		
		// Clamped at -1, so zero or negative stamina means no full box. For example, stamina
		// dropping from 5 to 3 gives an index of 2 against 4, so boxes 3 and 4 turn Empty.
		int newMaxFullStaminaIndex = Mathf.Max(-1, GlobalPointer.runnerStamina.currentStamina - 1);
		
		if(newMaxFullStaminaIndex < lastFullStaminaIndex)
		{
			for(int i = newMaxFullStaminaIndex + 1; i <= lastFullStaminaIndex; i++)
			{
				staminaBoxArray[i].SetBoxState(StaminaBox.staminaBoxState.Empty);
			}
		}
		else if(newMaxFullStaminaIndex > lastFullStaminaIndex)
		{
			for(int i = lastFullStaminaIndex + 1; i <= newMaxFullStaminaIndex; i++)
			{
				staminaBoxArray[i].SetBoxState(StaminaBox.staminaBoxState.Full);
			}
		}
		
		lastFullStaminaIndex = newMaxFullStaminaIndex;
	}
	
	private StaminaBox SpawnNewStaminaBox(StaminaBox.staminaBoxState initialBoxState)
	{
		if(staminaBoxPrefab)
		{
			Transform spawnedTransform = PoolManager.Pools[GlobalValues.staminaHudBoxSpawnPool].Spawn (	staminaBoxPrefab.transform,
		                                                             Vector3.zero,
		                                                             Quaternion.identity);
			if(spawnedTransform)
			{
				Vector3 newLocalPosition = spawnedTransform.localPosition;
				newLocalPosition.x = currentAmountOfStaminaBox * deltaBetweenBoxes;
				
				spawnedTransform.transform.localPosition = newLocalPosition;

				StaminaBox staminaBox = (StaminaBox)spawnedTransform.GetComponent<StaminaBox>();
				
				return staminaBox;
			}
		}
		
		return null;
	}
}
