////////////////
//
//Script to contain information in a component of the battle prototype object, so that these values can be used
//by the battle manager to set camera positions and actions on startup.
//
///////////////
using UnityEngine;

public class EnemyBattleManagerInfo : MonoBehaviour 
{	
	/// <summary>
	/// Fixed set of boss kinds that the battle manager reads from the battle prototype.
	/// </summary>
	public enum BossType {
		SquirtGun,
		PizzaGuy,
		Carriage,
		TruckHelicopter,
		FoodTruck,
		FinalBoss
	}
	
	public BossType bossType;
		
	/// <summary>
	/// Local camera position used when the battle starts. It can be edited in the inspector.
	/// </summary>
	public Vector3 cameraPositionAtStart = new Vector3(1.95f, 1.15f, -9.75f);
	
	public Vector3 dashAttackLastCameraPositionDelta = new Vector3(0, 0, 0);
}
