/*
 * Runs one battle section. When the component is enabled it spawns the next enemy from a list of
 * resource prefab names, caches that enemy's components, and alternates turns between the enemy
 * and the runner, with optional wait turns in between. Other code calls BattleTurnDone when a turn
 * ends. Whenever an enemy turn would start, the currentBattleTurn setter checks the enemy's
 * health; at zero or below it records the win and reports to the game manager instead of changing
 * turn. Disabling schedules the enemy's destruction two seconds later, and a later enable or spawn
 * runs that pending destruction at once. Each successful spawn advances to the next array entry.
 */
using UnityEngine;

public class BattleManagerLogic : MonoBehaviour
{
	#region Member Variables
	public string[] enemyPrefabResourceNames;
	
	//state variables
	private GameManagerLogic gameManager;
	/// <summary>
	/// Index into enemyPrefabResourceNames of the enemy to spawn next. It is only incremented,
	/// after a successful spawn.
	/// </summary>
	private int _nextEnemyindex = 0;
	/// <summary>
	/// -1 means no enemy has been beaten yet. EnemyDefeated copies currentBattleEnemyindex into it.
	/// </summary>
	private int _lastBeatenEnemyindex = -1;
	private int _currentBattleEnemyindex = -1;
	private BattleTurnType _currentBattleTurn;
	#endregion
	
	#region Member Properties
	public int nextEnemyIndex
	{
		get { return _nextEnemyindex; }
		private set { _nextEnemyindex = value; }
	}
	
	public int lastBeatenEnemyindex
	{
		get { return _lastBeatenEnemyindex; }
		private set { _lastBeatenEnemyindex = value; }
	}
	
	public int currentBattleEnemyindex
	{
		get { return _currentBattleEnemyindex; }
		private set { _currentBattleEnemyindex = value; }
	}
	
	//True if the current enemy is a final boss type.
	public bool isFinalBoss {
		get {
			if (!enemyBattleManagerInfo) {
				return false;
			}
			return enemyBattleManagerInfo.bossType == EnemyBattleManagerInfo.BossType.FinalBoss;
		}
	}
	
	public int enemyLeftCount {
		get {
			// Example: with 5 names and nextEnemyIndex 2, 3 enemies are left. Max keeps the count
			// from going negative.
			int enemyLeftCount = enemyPrefabResourceNames.Length - nextEnemyIndex;
			enemyLeftCount = Mathf.Max(0, enemyLeftCount);
			return enemyLeftCount;
		}
	}
	
	public int maxNumberOfEnemy {
		get {
			return enemyPrefabResourceNames.Length;
		}
	}
	#endregion
	
	#region Member Components
	public GameObject enemyObject { get; private set; }
	public EnemyHealthLogic enemyHealth { get; private set; }
	public EnemyAttackLogic enemyAttackLogic { get; private set; }
	public EnemyDefenseLogic enemyDefenseLogic { get; private set; }
	public EnemyAnimationPlayer enemyAnimationPlayer { get; private set; }
	public EnemyBattleManagerInfo enemyBattleManagerInfo { get; private set; }
	
	
	/// <summary>
	/// Fallback camera position, used only when the spawned enemy has no EnemyBattleManagerInfo;
	/// otherwise that component's cameraPositionAtStart is returned.
	/// </summary>
	Vector3 _enemyCameraPosition = new Vector3(1.95f , 1.15f, -9.75f);
	public Vector3 enemyCameraPosition {
		get {
			Vector3 position = _enemyCameraPosition;
			if (enemyBattleManagerInfo) {
				position = enemyBattleManagerInfo.cameraPositionAtStart;
			}
			return position;
		}
		private set {
			_enemyCameraPosition = value;
		}
	}
			
	
	
	#endregion
	
	#region Member Properties
	//state variables
	public enum BattleTurnType
	{
		WaitTurn = 0,
		RunnerTurn,
		EnemyTurn,
	};
	
	public BattleTurnType currentBattleTurn {
		get {
			return _currentBattleTurn; 
		}
		private set {
			// Starting an enemy turn against an enemy with no health left ends the battle instead.
			// EnemyDefeated runs and _currentBattleTurn keeps its old value. A null enemyHealth
			// skips the check.
			if (value == BattleTurnType.EnemyTurn && enemyHealth && enemyHealth.currentHealth <= 0) {
				EnemyDefeated();
			}
			else {
				_currentBattleTurn = value;
			}
		}
	}
	
	/// <summary>
	/// Turn to resume when a WaitTurn finishes. It is set only when BattleTurnDone is called with
	/// requestWait.
	/// </summary>
	BattleTurnType nextBattleTurnAfterWait { get; set; }
	#endregion
	
	#region Member Functions	
	// Use this for initialization
	void Awake () {
		gameManager = this.GetComponent<GameManagerLogic>();
	}
	
	void OnEnable() {
		float enemySpawnDelay = 0.0f;
		// A delayed DestroyEnemy from OnDisable may still be pending; running it now removes the
		// old enemy before the new one spawns.
		if (IsInvoking("DestroyEnemy")) {
			CancelInvoke("DestroyEnemy");
			DestroyEnemy();
		}
		if (IsInvoking("SpawnNextEnemy")) {
			CancelInvoke("SpawnNextEnemy");
		}
		// Invoke defers the spawn even with a zero delay, so the EnemyTurn below is assigned while
		// no enemy components are cached and the health check cannot trigger.
		Invoke("SpawnNextEnemy", enemySpawnDelay);
		
		currentBattleTurn = BattleTurnType.EnemyTurn;
	}
	
	void OnDisable() {
		// Destruction waits two seconds. A re-enable or SpawnNextEnemy within that time cancels
		// the timer and destroys the enemy immediately.
		Invoke("DestroyEnemy", 2f);
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	#endregion
	
	private void EnemyDefeated() {
		lastBeatenEnemyindex = currentBattleEnemyindex;
		BattleDone();
	}
	
	private void SpawnNextEnemy() {
		if (IsInvoking("DestroyEnemy")) {
			CancelInvoke("DestroyEnemy");
			DestroyEnemy();
		}
		
		// Past the last name nothing spawns and the cached components stay null, so isFinalBoss is
		// false and enemyCameraPosition returns the fallback.
		if (nextEnemyIndex < enemyPrefabResourceNames.Length) {
			enemyObject = Instantiate(Resources.Load(enemyPrefabResourceNames[nextEnemyIndex], typeof(GameObject))) as GameObject;
			
			enemyHealth = enemyObject.GetComponent<EnemyHealthLogic>();
			enemyAttackLogic = enemyObject.GetComponent<EnemyAttackLogic>();
			enemyDefenseLogic = enemyObject.GetComponent<EnemyDefenseLogic>();
			enemyAnimationPlayer = enemyObject.GetComponent<EnemyAnimationPlayer>();
			enemyBattleManagerInfo = enemyObject.GetComponent<EnemyBattleManagerInfo>();
			
			// Records which array entry is now fighting before nextEnemyIndex advances;
			// EnemyDefeated later copies this into lastBeatenEnemyindex.
			_currentBattleEnemyindex = nextEnemyIndex;
			nextEnemyIndex++;
			
			GlobalPointer.gameCameraMovement.MoveTo(enemyCameraPosition, 0f, UITweener.Method.Linear);
		}
	}
	
	private void DestroyEnemy() {
		if (enemyObject) {
			Destroy(enemyObject);
			// Unloading after Destroy lets Unity free assets that are no longer referenced, such
			// as the prefab loaded through Resources.Load.
			Resources.UnloadUnusedAssets();
			enemyObject = null;
			
			enemyHealth = null;
			enemyAttackLogic = null;
			enemyDefenseLogic = null;
			enemyAnimationPlayer = null;
			enemyBattleManagerInfo = null;
		}
	}
	
	private void BattleDone() {
		gameManager.BattleSectionDone();
	}
	
	/// <summary>
	/// With requestWait the battle enters WaitTurn and remembers the opposite side; a later call
	/// with WaitTurn and no wait hands over to that side. Example: EnemyTurn done with a wait gives
	/// WaitTurn, then WaitTurn done gives RunnerTurn. A mismatched typeDone is logged but still
	/// processed.
	/// </summary>
	public void BattleTurnDone(BattleTurnType typeDone, bool requestWait) {
		if (typeDone != currentBattleTurn) {
			Debug.LogError("" + typeDone + " != " + currentBattleTurn + " in BattleTurnDone(...)");
		}
		
		if (requestWait) {
			currentBattleTurn = BattleTurnType.WaitTurn;
			switch(typeDone) {
			// A WaitTurn that requests another wait leaves nextBattleTurnAfterWait unchanged.
			case BattleTurnType.WaitTurn:
				break;
			case BattleTurnType.EnemyTurn:
				nextBattleTurnAfterWait = BattleTurnType.RunnerTurn;
				break;
			case BattleTurnType.RunnerTurn:
				nextBattleTurnAfterWait = BattleTurnType.EnemyTurn;
				break;
			default:
				Debug.LogError("Unknown type (" + typeDone + ") in BattleTurnDone(...)");
				nextBattleTurnAfterWait = BattleTurnType.EnemyTurn;
				break;
			}
		}
		else {
			switch(typeDone) {
			case BattleTurnType.WaitTurn:
				currentBattleTurn = nextBattleTurnAfterWait;
				break;
			case BattleTurnType.EnemyTurn:
				currentBattleTurn = BattleTurnType.RunnerTurn;
				break;
			case BattleTurnType.RunnerTurn:
				currentBattleTurn = BattleTurnType.EnemyTurn;
				break;
			default:
				Debug.LogError("Unknown type (" + typeDone + ") in BattleTurnDone(...)");
				currentBattleTurn = BattleTurnType.EnemyTurn;
				break;
			}
		}
	}
}
