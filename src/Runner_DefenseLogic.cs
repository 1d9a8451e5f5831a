/*
 * Turns each kind of hit on the runner into one path. Each public handler picks a hit animation
 * and one of the damage values and passes them to GotHit. GotHit plays the animation, lowers the
 * runner's target speed and opens a short window in which further hits are ignored. The window is
 * a flag plus a timer: setting the flag resets the timer, Update counts the timer up while the
 * flag is on, and Update clears the flag once timeAllowedBetweenHit has passed. Projectile
 * handlers first copy the projectile's transform and the matching animation state into
 * RunnerProjectileHitAnim before calling GotHit.
 */
using UnityEngine;

public class Runner_DefenseLogic : MonoBehaviour
{
	/////////////////////////////// Params /////////////////////////////////
	public Transform runnerSpineBone;

	/// <summary>
	/// Each damage value is subtracted straight from runnerMovement.targetSpeedInKph, so it is a
	/// loss in km/h for each accepted hit.
	/// </summary>
	public float genericObstacleDamageValue = 2f;
	public float genericEnemyDamageValue = 2f;
	public float squirtGunDamageValue = 1f;
	public float pizzaGuyDamageValue = 1.5f;
	public float carriageDamageValue = 2f;
	public float helicopterDamageValue = 2f;
	public float foodTruckDamageValue = 2f;

	/// <summary>
	/// Seconds after an accepted hit during which further hits are ignored. With 0.25 and frames of
	/// about 0.016 s, the flag clears on the sixteenth frame (0.256 s), since fifteen frames give
	/// only 0.24 s.
	/// </summary>
	public float timeAllowedBetweenHit = 0.25f;

	/////////////////////////////// Private /////////////////////////////////
	Runner_AnimationPlayer runnerAnimationPlayer;
	RunnerProjectileHitAnim runnerProjectileHitAnim;

	float timeSinceLastHit;
	bool _tempHitInvisibility;
	/// <summary>
	/// The setter zeroes timeSinceLastHit only when the value actually changes. Assigning true
	/// while already true does not extend the window, and clearing the flag leaves the timer at
	/// zero for the next hit.
	/// </summary>
	bool tempHitInvisibility {
		get { return _tempHitInvisibility; }
		set { if (_tempHitInvisibility != value) {
				_tempHitInvisibility = value;
				timeSinceLastHit = 0f;
			}
		}
	}

	/////////////////////////////// Editor Function //////////////////////////
	void Awake () {
		runnerAnimationPlayer = GetComponent<Runner_AnimationPlayer>();
		runnerProjectileHitAnim = GetComponent<RunnerProjectileHitAnim>();

		// A missing spine bone is logged and replaced by this object's own transform, so
		// runnerSpineBone is never left null after Awake.
		if (!runnerSpineBone) {
			Debug.LogError("runnerSpineBone not set");
			runnerSpineBone = transform;
		}
	}

	void OnEnable() {
		// Only the timer is reset here and tempHitInvisibility keeps its value. A component
		// disabled in the middle of a window therefore starts a full window from zero when it is
		// enabled again.
		timeSinceLastHit = 0f;
	}

	void OnDisable() {
		timeSinceLastHit = 0f;
	}

	void Start() {
	}

	void Update() {
		if (tempHitInvisibility) {
			timeSinceLastHit += Time.deltaTime;
			if (timeSinceLastHit >= timeAllowedBetweenHit) {
				tempHitInvisibility = false;
			}
		}
	}

	/////////////////////////////// Own Function //////////////////////////
	public void GotHit(Runner_AnimationPlayer.RunnerAnimationType hitAnimToPlay, float domageValue) {
		// A hit counts only outside the window and before game over; otherwise nothing happens,
		// not even the animation.
		if (tempHitInvisibility == false && GlobalPointer.gameManager.gameOver == false) {
			runnerAnimationPlayer.RequestCrossfade(hitAnimToPlay, false);
			// In tutorial and finish-line modes the hit still animates and opens the window, but
			// it costs no speed.
			if (GlobalPointer.gameManager.currentActiveGameMode != GameManagerLogic.GameModeType.TutorialMode 
				&& GlobalPointer.gameManager.currentActiveGameMode != GameManagerLogic.GameModeType.FinishLineMode) {

				// For example, a target of 20 km/h hit by a pizza with the default 1.5 drops to
				// 18.5.
				GlobalPointer.runnerMovement.targetSpeedInKph -= domageValue;
			}
			tempHitInvisibility = true;
		}
	}

	public void ObstacleBasicHit(Runner_AnimationPlayer.RunnerAnimationType runnerAnimToPlay) {
		switch (runnerAnimToPlay) {
		// From an obstacle, the squirt-shoot-down animation takes genericEnemyDamageValue; every
		// other animation takes genericObstacleDamageValue.
		case Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtShootDown:
			GotHit(runnerAnimToPlay, genericEnemyDamageValue);
			break;
		default:
			GotHit(runnerAnimToPlay, genericObstacleDamageValue);
			break;
		}
		// The obstacle bookkeeping runs whether or not GotHit accepted the hit. It runs only while
		// the runner obstacle component is enabled, which Runner_Manager does in tutorial and
		// obstacle modes.
		if (GlobalPointer.runnerObstacle.enabled == true) GlobalPointer.runnerObstacle.OnHitByObstacle();
	}

	/// <summary>
	/// fromBack picks the back or front dash reaction; both helicopter handlers use the same pair.
	/// </summary>
	public void SquirtGunDashAttackHit(bool fromBack) {
		GotHit(fromBack ? Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashBack : Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashFront, squirtGunDamageValue);
	}

	public void SquirtGunWaterAttackHit() {
		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtShoot, squirtGunDamageValue);
	}

	public void SquirtGunWaterPuddleHit() {
		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtShootDown, squirtGunDamageValue);
	}

	/// <summary>
	/// The pizza's world position, rotation and lossyScale, together with the TakeHitPizzaThrow
	/// animation state, are stored before GotHit runs. This puts them in place when the hit
	/// animation starts, and they are written even when GotHit then ignores the hit.
	/// </summary>
	public void PizzaGuyPizzaThrowAttackHit(Transform pizzaTransform) {
		runnerProjectileHitAnim.lastProjectileHitType = RunnerProjectileHitAnim.ProjectileHitType.Pizza;
		runnerProjectileHitAnim.lastProjectileHitPosition = pizzaTransform.position;
		runnerProjectileHitAnim.lastProjectileHitRotation = pizzaTransform.rotation;
		runnerProjectileHitAnim.lastProjectileHitScale = pizzaTransform.lossyScale;
		runnerProjectileHitAnim.hitAnimState = runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.TakeHitPizzaThrow);

		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitPizzaThrow, pizzaGuyDamageValue);
	}
	/// <summary>
	/// A rolling pizza reuses the front dash reaction, so no projectile data is recorded.
	/// </summary>
	public void PizzaGuyPizzaRollAttackHit() {
		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashFront, pizzaGuyDamageValue);
	}
	/// <summary>
	/// Records the projectile the same way as the pizza throw, but pairs it with the
	/// TakeHitBossDrop state. The bouquet, pretzel and both bottle handlers follow this pattern,
	/// each with its own projectile type.
	/// </summary>
	public void PizzaGuySuperThrowAttackHit(Transform pizzaTransform) {
		runnerProjectileHitAnim.lastProjectileHitType = RunnerProjectileHitAnim.ProjectileHitType.Pizza;
		runnerProjectileHitAnim.lastProjectileHitPosition = pizzaTransform.position;
		runnerProjectileHitAnim.lastProjectileHitRotation = pizzaTransform.rotation;
		runnerProjectileHitAnim.lastProjectileHitScale = pizzaTransform.lossyScale;
		runnerProjectileHitAnim.hitAnimState = runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.TakeHitBossDrop);

		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitBossDrop, pizzaGuyDamageValue);
	}

	/// <summary>
	/// The flower has its own TakeHitFlowerThrow state. The cake and champagne hits below reuse the
	/// dash-front and squirt-shoot reactions and record no projectile.
	/// </summary>
	public void CarriageFlowerAttackHit(Transform flowerTransform) {
		runnerProjectileHitAnim.lastProjectileHitType = RunnerProjectileHitAnim.ProjectileHitType.Flower;
		runnerProjectileHitAnim.lastProjectileHitPosition = flowerTransform.position;
		runnerProjectileHitAnim.lastProjectileHitRotation = flowerTransform.rotation;
		runnerProjectileHitAnim.lastProjectileHitScale = flowerTransform.lossyScale;
		runnerProjectileHitAnim.hitAnimState = runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.TakeHitFlowerThrow);

		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitFlowerThrow, carriageDamageValue);
	}
	public void CarriageCakeAttackHit() {
		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashFront, carriageDamageValue);
	}
	public void CarriageChampagneAttackHit() {
		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtShoot, carriageDamageValue);
	}
	public void CarriageBouquetAttackHit(Transform bouquetTransform) {
		runnerProjectileHitAnim.lastProjectileHitType = RunnerProjectileHitAnim.ProjectileHitType.Flower;
		runnerProjectileHitAnim.lastProjectileHitPosition = bouquetTransform.position;
		runnerProjectileHitAnim.lastProjectileHitRotation = bouquetTransform.rotation;
		runnerProjectileHitAnim.lastProjectileHitScale = bouquetTransform.lossyScale;
		runnerProjectileHitAnim.hitAnimState = runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.TakeHitBossDrop);

		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitBossDrop, carriageDamageValue);
	}

	public void HelicopterBackForwardAttackHit(bool fromBack) {
		GotHit(fromBack ? Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashBack : Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashFront, helicopterDamageValue);
	}
	public void HelicopterJumpSlideAttackHit(bool fromBack) {
		GotHit(fromBack ? Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashBack : Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashFront, helicopterDamageValue);
	}

	/// <summary>
	/// The hot dog is the only food-truck projectile with its own throw animation. Every food-truck
	/// hit costs foodTruckDamageValue.
	/// </summary>
	public void FoodTruckHotDogAttackHit(Transform hotDogTransform) {
		runnerProjectileHitAnim.lastProjectileHitType = RunnerProjectileHitAnim.ProjectileHitType.HotDog;
		runnerProjectileHitAnim.lastProjectileHitPosition = hotDogTransform.position;
		runnerProjectileHitAnim.lastProjectileHitRotation = hotDogTransform.rotation;
		runnerProjectileHitAnim.lastProjectileHitScale = hotDogTransform.lossyScale;
		runnerProjectileHitAnim.hitAnimState = runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.TakeHitHotDogThrow);
		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitHotDogThrow, foodTruckDamageValue);
	}
	public void FoodTruckIceCreamAttackHit() {
		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashFront, foodTruckDamageValue);
	}
	public void FoodTruckPretzelAttackHit(Transform pretzelTransform) {
		runnerProjectileHitAnim.lastProjectileHitType = RunnerProjectileHitAnim.ProjectileHitType.Pretzel;
		runnerProjectileHitAnim.lastProjectileHitPosition = pretzelTransform.position;
		runnerProjectileHitAnim.lastProjectileHitRotation = pretzelTransform.rotation;
		runnerProjectileHitAnim.lastProjectileHitScale = pretzelTransform.lossyScale;
		runnerProjectileHitAnim.hitAnimState = runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.TakeHitBossDrop);
		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitBossDrop, foodTruckDamageValue);
	}
	/// <summary>
	/// Spray hits play the standing squirt reaction and puddle hits play the downward one, the same
	/// pairing the squirt gun handlers use.
	/// </summary>
	public void FoodTruckKetckupSprayHit() {
		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtShoot, foodTruckDamageValue);
	}
	public void FoodTruckKetckupPuddleHit() {
		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtShootDown, foodTruckDamageValue);
	}
	public void FoodTruckKetckupBottleHit(Transform sauceTransform) {
		runnerProjectileHitAnim.lastProjectileHitType = RunnerProjectileHitAnim.ProjectileHitType.Sauce;
		runnerProjectileHitAnim.lastProjectileHitPosition = sauceTransform.position;
		runnerProjectileHitAnim.lastProjectileHitRotation = sauceTransform.rotation;
		runnerProjectileHitAnim.lastProjectileHitScale = sauceTransform.lossyScale;
		runnerProjectileHitAnim.hitAnimState = runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.TakeHitBossDrop);
		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitBossDrop, foodTruckDamageValue);
	}
	public void FoodTruckMustardSprayHit() {
		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtShoot, foodTruckDamageValue);
	}
	public void FoodTruckMustardPuddleHit() {
		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtShootDown, foodTruckDamageValue);
	}
	public void FoodTruckMustardBottleHit(Transform sauceTransform) {
		runnerProjectileHitAnim.lastProjectileHitType = RunnerProjectileHitAnim.ProjectileHitType.Sauce;
		runnerProjectileHitAnim.lastProjectileHitPosition = sauceTransform.position;
		runnerProjectileHitAnim.lastProjectileHitRotation = sauceTransform.rotation;
		runnerProjectileHitAnim.lastProjectileHitScale = sauceTransform.lossyScale;
		runnerProjectileHitAnim.hitAnimState = runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.TakeHitBossDrop);
		GotHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitBossDrop, foodTruckDamageValue);
	}
}
