using UnityEngine;

/// <summary>
/// Keeps a row of pooled background swatches scrolling along x, replacing the oldest one with a new
/// one at the end, and cycles Park, ParkToTown, Town, TownToPark.
/// </summary>
public class BackgroundManagerLogic : MonoBehaviour {
	
	#region member variables
	public SwatchBasicLife[] swatchParkPrefabs;
	public SwatchBasicLife[] swatchParkToTownPrefabs;
	public SwatchBasicLife[] swatchTownPrefabs;
	public SwatchBasicLife[] swatchTownToParkPrefabs;
	
	private System.Collections.Generic.List<SwatchBasicLife> currentSwatchList;
	/// <summary>
	/// Also the number of swatches spawned on enable, so it sets how far ahead the row extends.
	/// </summary>
	private int maxSwatchCountActive = 5;
	
	private float timeInCurrentSwatchType;
	/// <summary>
	/// Seconds spent in Park or Town before switching to the matching transition type.
	/// </summary>
	private float maxTimeInEachSwatchType = 7.0f;
	private SwatchType _currentSwatchType;
	#endregion
	
	#region properties
	
	//When we change swatch type, reset the time we will spend generating the current swatch type (in case we return to same swatch type)
	SwatchType currentSwatchType {
		get {
			return _currentSwatchType;
		}
		set { 
			_currentSwatchType = value;
			timeInCurrentSwatchType = 0.0f;
		}
	}
	#endregion
	
	#region monobehaviour
	// Use this for initialization
	void Awake () {
		if (swatchParkPrefabs == null || swatchParkPrefabs.Length == 0) {
			Debug.LogError("swatchParkPrefabs array cannot be empty!");
		}
		if (swatchParkToTownPrefabs == null || swatchParkToTownPrefabs.Length == 0) {
			Debug.LogError("swatchParkToTownPrefabs cannot be empty!");
		}
		if (swatchTownPrefabs == null || swatchTownPrefabs.Length == 0) {
			Debug.LogError("swatchTownPrefabs array cannot be empty!");
		}
		if (swatchTownToParkPrefabs == null || swatchTownToParkPrefabs.Length == 0) {
			Debug.LogError("swatchTownToParkPrefabs cannot be empty!");
		}
		
		currentSwatchList = new System.Collections.Generic.List<SwatchBasicLife>();
		currentSwatchList.Capacity = maxSwatchCountActive;
		
		// SwatchTypeCount is excluded by Random.Range's exclusive upper bound, so the start can be
		// any of the four types, transitions included.
		currentSwatchType = (SwatchType)Random.Range(0, (int)SwatchType.SwatchTypeCount);
	}
	
	void OnEnable() {
		// Each call places the new swatch right after the previous one, so this builds a row of
		// maxSwatchCountActive swatches.
		for (int i = 0; i < maxSwatchCountActive; i++) {
			AddNewSwatch();
		}
	}
	
	void OnDisable() {
		// Removing from the end avoids shifting the list on each removal.
		while (currentSwatchList.Count > 0) {
			RemoveSwatchAtIndex(currentSwatchList.Count-1);
		}
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	//We will need to move the geometry, then remove/add swatches as needed from the list
	void LateUpdate () {
		if (GlobalPointer.gameManager.currentActiveGameMode == GameManagerLogic.GameModeType.BattleMode && !GlobalPointer.hudVS.IsActive()) {
			//we are in battle mode and currently not doing the preliminary VS animation. So do not move sprites
			return;
		}
		
		// Background speed may be negative; the sign decides which way swatches scroll, and the
		// oldest swatch at index 0 is the one expected to leave view first.
		float deltaDistance = GlobalPointer.gameSpeedManager.GetBackgroundSpeed() * Time.deltaTime;
		
		for (int i = 0; i < currentSwatchList.Count; i++) {
			Vector3 position = currentSwatchList[i].cachedTransform.position;
			position.x += deltaDistance;
			currentSwatchList[i].cachedTransform.position = position;
		}
		
		//newest stuff should always be added to the end, no need to check if new stuff should spawn except for cleanup of oldest item if necessary
		//If the first item in the current swatch list is not visible, then remove it.
		if (currentSwatchList.Count > 0 && !GlobalUtils.IsObjectVisibleByCamera(currentSwatchList[0].collider, GlobalPointer.environmentCameraFrustumPlanes)) {
			// Removing one and adding one keeps the list at a fixed count, so at most one swatch
			// is replaced per frame.
			RemoveSwatchAtIndex(0);
			AddNewSwatch();
		}
		
		// Transition types last for exactly one swatch, because AddNewSwatch switches straight to
		// Town or Park after spawning one, so they need no timer.
		if (currentSwatchType != SwatchType.ParkToTown && currentSwatchType != SwatchType.TownToPark) {
			//only update the timer if we are not in either of the transition types
			timeInCurrentSwatchType += Time.deltaTime;
		}
		
		if (timeInCurrentSwatchType > maxTimeInEachSwatchType) {
			//change to next swatch type
			
			//cycle is: Park -> ParkToTown -> Town -> TownToPark -> Park
			switch (currentSwatchType) {
			case SwatchType.Park:
				currentSwatchType = SwatchType.ParkToTown;
				break;
			// Only reachable if the timer ran out while a transition type was still pending, which
			// the timer guard above normally prevents.
			case SwatchType.ParkToTown:
				Debug.LogError("This swatch state should not happen");
				currentSwatchType = SwatchType.Town;
				break;
			case SwatchType.Town:
				currentSwatchType = SwatchType.TownToPark;
				break;
			case SwatchType.TownToPark:
				Debug.LogError("This swatch state should not happen");
				currentSwatchType = SwatchType.Park;
				break;
			default:
				// SwatchTypeCount falls here and is mapped to Town.
				currentSwatchType = SwatchType.Town;
				break;
			}
		}
	}
	
	#endregion
	
	private void RemoveSwatchAtIndex(int index) {
		SwatchBasicLife swatch = currentSwatchList[index];
		currentSwatchList.RemoveAt(index);
		
		if (swatch) {
			// The swatch is removed from the list even when the object is gone, so the list never
			// keeps a destroyed entry.
			PoolManager.Pools[GlobalValues.backgroundSpawnPool].Despawn(swatch.cachedTransform);
		}
	}
	
	private Transform GetNextSwatchTransform(SwatchBasicLife[] swatchPrefabs) {
		// Throws if the array is empty; Awake only logs that case and does not stop it.
		int randomPrefab = Random.Range(0, swatchPrefabs.Length);
		Transform retVal = swatchPrefabs[randomPrefab].transform;

		return retVal;
	}
	
	private void AddNewSwatch() {
		
		Transform prefabSwatchTransform;
		
		switch (currentSwatchType) {
		case SwatchType.Park:
			prefabSwatchTransform = GetNextSwatchTransform(swatchParkPrefabs);
			break;
		case SwatchType.ParkToTown:
			prefabSwatchTransform = GetNextSwatchTransform(swatchParkToTownPrefabs);
			// A transition is used for one swatch only; setting the property also resets the type
			// timer.
			currentSwatchType = SwatchType.Town;
			break;
		case SwatchType.Town:
			prefabSwatchTransform = GetNextSwatchTransform(swatchTownPrefabs);
			break;
		case SwatchType.TownToPark:
			prefabSwatchTransform = GetNextSwatchTransform(swatchTownToParkPrefabs);
			currentSwatchType = SwatchType.Park;
			break;
		default:
			prefabSwatchTransform = GetNextSwatchTransform(swatchParkPrefabs);
			break;
		}
		
		Transform swatchTransform = PoolManager.Pools[GlobalValues.backgroundSpawnPool].Spawn(prefabSwatchTransform, prefabSwatchTransform.position, prefabSwatchTransform.rotation);
		SwatchBasicLife swatch = swatchTransform.GetComponent<SwatchBasicLife>();
		
		// The first swatch keeps the prefab's own position, and later ones are laid end to end
		// from the last one in the list.
		if (currentSwatchList.Count > 0) {
			SwatchBasicLife lastDespawnedSwatch = currentSwatchList[currentSwatchList.Count-1];
			Vector3 newPosition = lastDespawnedSwatch.transform.position;
			SwatchSize swatchSize = lastDespawnedSwatch.GetComponent<SwatchSize>();
			if (swatchSize) {
				// Without SwatchSize, renderer bounds are used instead, which may not match the
				// intended tiling width.
				newPosition.x += swatchSize.width;
			}
			else {
				Debug.LogError(lastDespawnedSwatch.name + " does not have a SwatchSize component!");
				newPosition.x += lastDespawnedSwatch.renderer.bounds.size.x;
			}
			swatch.transform.position = newPosition;
		}
		currentSwatchList.Add(swatch);
	}
	
	#region enums
	private enum SwatchType {
		Park = 0,
		ParkToTown,
		Town,
		TownToPark,
		SwatchTypeCount,
	}
	#endregion
}
