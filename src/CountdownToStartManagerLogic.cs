/*
 * Each time it is enabled, spawns a countdown popup from the popup pool. When the popup reports
 * that it has finished, switches the runner animation to the race start. Disabling unsubscribes
 * the handler and returns the popup to the pool.
 */
using UnityEngine;

public class CountdownToStartManagerLogic : MonoBehaviour
{
	CountdownPopup spawnedCountdownHud;
	public CountdownPopup countdownHud;
	
	#region monobehaviour
	// Use this for initialization
	void Awake ()
	{
	}
	
	void OnEnable() {
		// Needs both a prefab and a HUD root; otherwise no popup appears and OnCountdownDone never
		// runs.
		if (countdownHud != null && GlobalPointer.hudRoot) {
			Transform spawnHudTransform = PoolManager.Pools[GlobalValues.popupSpawnPool].Spawn(countdownHud.transform, countdownHud.transform.position, countdownHud.transform.rotation);
			if (spawnHudTransform)
			{
				spawnedCountdownHud = spawnHudTransform.GetComponent<CountdownPopup>();
				spawnedCountdownHud.onCoutdownDone += OnCountdownDone;
			}
		}
	}
	
	void OnDisable() {
		if (spawnedCountdownHud) {
			spawnedCountdownHud.onCoutdownDone -= OnCountdownDone;
			PoolManager.Pools[GlobalValues.popupSpawnPool].Despawn(spawnedCountdownHud.transform);
		}
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	#endregion
	
	void OnCountdownDone() {
		if (GlobalPointer.runnerAnimationPlayer) {
			GlobalPointer.runnerAnimationPlayer.SetCurrentRunType(Runner_AnimationPlayer.RunnerAnimationType.Race_Start);
		}
	}
}
