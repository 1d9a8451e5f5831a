/*
 * Shows one pooled text popup at a time. SpawnPopup refuses while the static currentSpawnedPopup
 * is set, OnSpawned sets it and records the pool name, and OnDespawned clears it. The next popup
 * can therefore appear only after PopupDone returns this one to the pool it came from.
 */
using UnityEngine;

public class SimpleDisplayTextPopup : MonoBehaviour {
	
	public UILabel textLabel;
	
	private string spawnedPoolName;
	
	void OnSpawned(string poolName)
	{
		spawnedPoolName = poolName;
		
		currentSpawnedPopup = this;
	}
	
	void OnDespawned(bool preload)
	{
		if(IsInvoking ("PopupDone"))
		{
			CancelInvoke ("PopupDone");
		}
		
		if(currentSpawnedPopup)
		{
			currentSpawnedPopup = null;
		}
	}
	
	public void SetText(string textToDisplay)
	{
		if (textLabel)
		{
			textLabel.text = textToDisplay;
		}
	}
	
	public void SetStayAliveTime(float stayAliveTime)
	{
		if(IsInvoking ("PopupDone"))
		{
			CancelInvoke ("PopupDone");
		}
		
		if(stayAliveTime < 0)
		{
			stayAliveTime = 0;
		}
		
		Invoke ("PopupDone", stayAliveTime);
	}
	
	void PopupDone()
	{
		PoolManager.Pools[spawnedPoolName].Despawn(transform);
	}
	
	static SimpleDisplayTextPopup currentSpawnedPopup = null;
	
	public static SimpleDisplayTextPopup SpawnPopup(string spawnPoolName, string textToDisplay, float displayDuration, Vector3 localTransformPosition)
	{
		SimpleDisplayTextPopup simpleDisplayTextPopupPrefab = GlobalPointer.prefabContainer.simpleDisplayTextPopup;
		
		// Returns null when the prefab is missing or a popup is still showing; the new request is
		// dropped, not queued.
		if (simpleDisplayTextPopupPrefab == null || currentSpawnedPopup)
		{
			return null;
		}
		
		SimpleDisplayTextPopup returnPopup = null;
		
		Transform spawnedTransform = PoolManager.Pools[spawnPoolName].Spawn (	simpleDisplayTextPopupPrefab.transform,
		                                                             simpleDisplayTextPopupPrefab.transform.position,
		                                                             simpleDisplayTextPopupPrefab.transform.rotation);
		if (spawnedTransform)
		{
			returnPopup = (SimpleDisplayTextPopup)spawnedTransform.GetComponent<SimpleDisplayTextPopup>();
			
			returnPopup.SetText(textToDisplay);
			
			returnPopup.SetStayAliveTime(displayDuration);
			
			// The caller's local position replaces the prefab position that was used at spawn.
			spawnedTransform.localPosition = localTransformPosition;
		}
		
		return returnPopup;
	}
}
