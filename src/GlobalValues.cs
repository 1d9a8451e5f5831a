/*
 * Shared constants and static settings: unit conversions, tag and layer names, identifiers for
 * PoolManager.Pools, scene names, off-camera positions, and enums for attack and enemy animation
 * types. The string fields are static rather than const, so code can reassign them at run time.
 */
using UnityEngine;

public static class GlobalValues
{	
	/// <summary>
	/// The factor is rounded: 10 miles converts to 16 km.
	/// </summary>
	public const float kilometerPerMile = 1.6f; //k = 5/8 m, or m = 8/5 k
	public const int secondsPerHour = 3600; //60s*60m*1h
	/// <summary>
	/// At 100 units per km, one unit is 10 meters.
	/// </summary>
	public const float xAxisUnitPerKm = 100f; //100 units represent 1km
	
	#region Game Tag Constants
	public static string debugTag = "DEBUG"; //Is used for debug objects and messages
	
	//Manager tags
	public static string audioListernerTag = "AudioListenerManager";
	public static string applicationManagerTag = "ApplicationManager";
	public static string userDataManagerTag = "UserDataManager";
	
	//game related tags
	public static string mainCameraTag = "MainCamera";
	public static string environmentCameraTag = "EnvironmentCamera";
	public static string playerTag = "Player";
	public static string playerAreaTag = "PlayerArea";
	/// <summary>
	/// FinishLineManagerLogic compares trigger colliders against this tag to end finish-line mode.
	/// </summary>
	public static string playerBoneTag = "PlayerBones";
	public static string enemyTag = "Enemy";
	public static string obstacleTag = "Obstacle";
	public static string obstacleDetectionTag = "ObstacleDetection";
	public static string gameManagerTag = "GameManager";
	public static string gestureManagerTag = "GestureManager";
	public static string floorColliderTag = "FloorCollider";
	#endregion
	
	
	#region Game Layer Constants
	public static string playerLayerName = "Runner";
	public static string backgroundLayerName = "Background";
	public static string enemyLayerName = "Enemy";
	#endregion
	
	//Game Pool Manager Identifiers
	public static string obstacleSpawnPool = "ObstaclePool";
	public static string obstacleDetectionSpawnPool = "ObstacleDetectionPool";
	/// <summary>
	/// Keys into PoolManager.Pools. The background and finish line managers spawn from
	/// backgroundSpawnPool, and the countdown popup from popupSpawnPool.
	/// </summary>
	public static string backgroundSpawnPool = "BackgroundPool";
	public static string playerFxSpawnPool = "PlayerFXPool";
	public static string fxSpawnPool = "FXPool";
	public static string projectileSpawnPool = "ProjectilePool";
	public static string criticalAttackSpawnPool = "CriticalAttackPool";
	public static string colliderSpawnPool = "ColliderPool";
	public static string mainHudSpawnPool = "MainHUDPool";
	public static string popupSpawnPool = "PopupPool";
	public static string battlePopupSpawnPool = "BattlePopupPool";
	public static string staminaHudBoxSpawnPool = "StaminaHudBoxPool";
	public static string projectorSpawnPool = "ProjectorPool";
	
	//Game level names
	public static string loaderScreenLevelName = "Loader";
	public static string titleScreenLevelName = "Title";
	public static string mainLevelName = "Main";
	
	//Game Variables
	public static bool displayInMiles = true;
	public static float xPositiveValueOffCamera = 16.0f;
	public static float xNegativeValueOffCamera = -16.0f;
	public static Vector3 farOffCameraPosition = new Vector3(1000f, 1000f, -1000f);
	
	/// <summary>
	/// RunnerAttackTypeNone is 0, so a default-initialized field of this type reads as no attack.
	/// </summary>
	public enum RunnerAttackType
	{
		RunnerAttackTypeNone = 0,
		RunnerAttackTypeRest,
		RunnerAttackTypeThrow,
		RunnerAttackTypeDash,
		RunnerAttackTypeStomp,
	}

	public enum AttackType
	{
		AttackTypeLowStamina = 0,
		AttackTypeMediumStamina,
	}
	
	public enum GenericEnemyAnimationType
	{
		EnemyPreAttackLoopAnim = 0,
		EnemyAttackAnim,
		EnemyGotHitAnim,
		EnemyDefeatedAnim,
		EnemyDefeatedLoopAnim,
	};
}
