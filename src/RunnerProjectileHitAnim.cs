/*
 * Driven by animation events, spawns a throw-away prop (pizza, flower, sauce bottle, hot dog or
 * pretzel) that follows a bone of the hit animation. The public last-hit fields supply the prop
 * type and the pose of the hit. The spawn event first returns any prop still held to the
 * projectile pool, then spawns the prop matching the type at the recorded position, rotation and
 * scale and attaches it to its bone. The despawn event pools every prop still held. Once the hit
 * animation state is disabled, LateUpdate releases held props to move off screen on their own
 * instead of pooling them.
 */
using UnityEngine;

public class RunnerProjectileHitAnim : MonoBehaviour
{
    /// <summary>
    /// Chooses which prop the next spawn event creates; it is reset to None after every spawn
    /// event, so a repeated event without a new hit only clears old props.
    /// </summary>
    [HideInInspector] public ProjectileHitType lastProjectileHitType;
    [HideInInspector] public Vector3 lastProjectileHitPosition;
    [HideInInspector] public Quaternion lastProjectileHitRotation;
    [HideInInspector] public Vector3 lastProjectileHitScale;
    /// <summary>
    /// When assigned and disabled, LateUpdate treats the hit animation as finished; while it is
    /// null, LateUpdate releases nothing.
    /// </summary>
    [HideInInspector] public AnimationState hitAnimState;

    public Transform throwAwayPizzaBone;
    public PizzaGuyThowAwayPizza throwAwayPizzaPrefab;
    /// <summary>
    /// Each prop kind has a single slot, so at most one prop of each kind is held at a time; a
    /// non-null slot means this component will still pool or release it.
    /// </summary>
    private PizzaGuyThowAwayPizza spawnedThrowAwayPizza;

    public Transform throwAwayFlowerBone;
    public CarriageThrowAwayFlower throwAwayFlowerPrefab;
    private CarriageThrowAwayFlower spawnedThrowAwayFlower;

    public Transform throwAwaySauceBone;
    public FoodTruckThrowAwaySauce sauceBottlePrefab;
    private FoodTruckThrowAwaySauce spawnedSauceBottle;

    public Transform throwAwayHotDogBone;
    public FoodTruckThrowAwayHotDog hotDogPrefab;
    private FoodTruckThrowAwayHotDog spawnedHotDog;

    public Transform throwAwayPretzelBone;
    public FoodTruckThrowAwayPretzel pretzelPrefab;
    private FoodTruckThrowAwayPretzel spawnedPretzel;

    // Animation Events
    private void AnimationEvent_SpawnThrowAwayProjectile()
    {
        // Pooling any prop still held first means a new spawn never leaves an earlier prop
        // stranded on its bone.
        AnimationEvent_DespawnThrowAwayProjectile();

        // None, or any value without a case, spawns nothing.
        switch (lastProjectileHitType)
        {
            case ProjectileHitType.Pizza:
                SpawnThrowAwayPizza();
                break;
            case ProjectileHitType.Flower:
                SpawnThrowAwayFlower();
                break;
            case ProjectileHitType.Sauce:
                SpawnThrowAwaySauce();
                break;
            case ProjectileHitType.HotDog:
                SpawnThrowAwayHotDog();
                break;
            case ProjectileHitType.Pretzel:
                SpawnThrowAwayPretzel();
                break;
        }

        lastProjectileHitType = ProjectileHitType.None;
    }
    private void AnimationEvent_DespawnThrowAwayProjectile()
    {
        if (spawnedThrowAwayPizza)
        {
            PoolManager.Pools[GlobalValues.projectileSpawnPool].Despawn(spawnedThrowAwayPizza.transform);
            // Clearing the slot after despawning keeps a second despawn event, or LateUpdate, from
            // acting on the pooled instance again.
            spawnedThrowAwayPizza = null;
        }

        if (spawnedThrowAwayFlower)
        {
            PoolManager.Pools[GlobalValues.projectileSpawnPool].Despawn(spawnedThrowAwayFlower.transform);
            spawnedThrowAwayFlower = null;
        }

        if (spawnedSauceBottle)
        {
            PoolManager.Pools[GlobalValues.projectileSpawnPool].Despawn(spawnedSauceBottle.transform);
            spawnedSauceBottle = null;
        }

        if (spawnedHotDog)
        {
            PoolManager.Pools[GlobalValues.projectileSpawnPool].Despawn(spawnedHotDog.transform);
            spawnedHotDog = null;
        }

        if (spawnedPretzel)
        {
            PoolManager.Pools[GlobalValues.projectileSpawnPool].Despawn(spawnedPretzel.transform);
            spawnedPretzel = null;
        }
    }

    private void SpawnThrowAwayPizza()
    {
        // Without a bone to follow, no prop is spawned, though the caller still resets the hit
        // type afterwards.
        if (throwAwayPizzaBone)
        {
            Transform pizzaTrans = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(throwAwayPizzaPrefab.transform, lastProjectileHitPosition, lastProjectileHitRotation);

            if (pizzaTrans)
            {
                // Spawn takes only position and rotation, so the recorded scale is applied
                // afterwards.
                pizzaTrans.localScale = lastProjectileHitScale;
                spawnedThrowAwayPizza = pizzaTrans.GetComponent<PizzaGuyThowAwayPizza>();
                // The prop tracks this bone from here on, until LateUpdate or the despawn event
                // ends it.
                spawnedThrowAwayPizza.transformToFollow = throwAwayPizzaBone;
            }
        }
    }
    private void SpawnThrowAwayFlower()
    {
        if (throwAwayFlowerBone)
        {
            Transform flowerTrans = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(throwAwayFlowerPrefab.transform, lastProjectileHitPosition, lastProjectileHitRotation);

            if (flowerTrans)
            {
                flowerTrans.localScale = lastProjectileHitScale;
                spawnedThrowAwayFlower = flowerTrans.GetComponent<CarriageThrowAwayFlower>();
                spawnedThrowAwayFlower.transformToFollow = throwAwayFlowerBone;
            }
        }
    }
    private void SpawnThrowAwaySauce()
    {
        if (throwAwaySauceBone)
        {
            Transform sauceTrans = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(sauceBottlePrefab.transform, lastProjectileHitPosition, lastProjectileHitRotation);

            if (sauceTrans)
            {
                sauceTrans.localScale = lastProjectileHitScale;
                spawnedSauceBottle = sauceTrans.GetComponent<FoodTruckThrowAwaySauce>();
                spawnedSauceBottle.transformToFollow = throwAwaySauceBone;
            }
        }
    }
    private void SpawnThrowAwayHotDog()
    {
        if (throwAwayHotDogBone)
        {
            Transform hotdogTrans = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(hotDogPrefab.transform, lastProjectileHitPosition, lastProjectileHitRotation);

            if (hotdogTrans)
            {
                hotdogTrans.localScale = lastProjectileHitScale;
                spawnedHotDog = hotdogTrans.GetComponent<FoodTruckThrowAwayHotDog>();
                spawnedHotDog.transformToFollow = throwAwayHotDogBone;
            }
        }
    }
    private void SpawnThrowAwayPretzel()
    {
        if (throwAwayPretzelBone)
        {
            Transform pretzelTrans = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(pretzelPrefab.transform, lastProjectileHitPosition, lastProjectileHitRotation);

            if (pretzelTrans)
            {
                pretzelTrans.localScale = lastProjectileHitScale;
                spawnedPretzel = pretzelTrans.GetComponent<FoodTruckThrowAwayPretzel>();
                spawnedPretzel.transformToFollow = throwAwayPretzelBone;
            }
        }
    }

    // Make sure spawned projectiles no longer follow anything once the hit animation has stopped.
    private void LateUpdate()
    {
        // The disabled hit animation state is the only stop signal read here; it is checked every
        // frame, after animation has been applied.
        if (hitAnimState && !hitAnimState.enabled)
        {
            if (spawnedThrowAwayPizza)
            {
                spawnedThrowAwayPizza.transformToFollow = null;
                spawnedThrowAwayPizza.forceTranslateOffScreen = true;
                // Unlike the despawn event, this does not return the prop to the pool; dropping
                // the reference leaves it to its own off-screen movement, and a later despawn
                // event will no longer pool it.
                spawnedThrowAwayPizza = null;
            }

            if (spawnedThrowAwayFlower)
            {
                spawnedThrowAwayFlower.transformToFollow = null;
                spawnedThrowAwayFlower.forceTranslateOffScreen = true;
                spawnedThrowAwayFlower = null;
            }

            if (spawnedSauceBottle)
            {
                spawnedSauceBottle.transformToFollow = null;
                spawnedSauceBottle.forceTranslateOffScreen = true;
                spawnedSauceBottle = null;
            }

            if (spawnedHotDog)
            {
                spawnedHotDog.transformToFollow = null;
                spawnedHotDog.forceTranslateOffScreen = true;
                spawnedHotDog = null;
            }

            if (spawnedPretzel)
            {
                spawnedPretzel.transformToFollow = null;
                spawnedPretzel.forceTranslateOffScreen = true;
                spawnedPretzel = null;
            }
        }
    }

    /// <summary>
    /// None marks that no prop is pending; each other value maps to one of the five prop kinds
    /// handled above.
    /// </summary>
    public enum ProjectileHitType
    {
        None,
        Pizza,
        Flower,
        Sauce,
        HotDog,
        Pretzel
    }
}
