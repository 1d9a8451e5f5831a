/*
 * A pooled hat projectile that moves in a straight line every frame and returns itself to the
 * projectile pool once its renderer leaves the camera frustum. On its first trigger contact with
 * an enemy-tagged collider, it reports the hit to the throw minigame, spawns an optional hit
 * effect and despawns.
 */
using UnityEngine;

public class NormalHatProjectile : MonoBehaviour
{
    public Transform hitEffectPrefab;
    public bool asCollided = false;

	public float hatSpeed = 5f;

    private Transform cachedTransform;
    private MeshRenderer cachedMeshRenderer;

    /// <summary>
    /// The setter normalizes this, so (3, 4, 0) is stored as (0.6, 0.8, 0) and the hat moves
    /// hatSpeed units per second whatever magnitude is assigned; a zero vector stays zero and the
    /// hat does not move.
    /// </summary>
    private Vector3 _throwDirection = new Vector3(1, 0, 0);
    public Vector3 throwDirection
    {
        get { return _throwDirection; }
        set { _throwDirection = value.normalized; }
    }

    private void Awake()
    {
        cachedTransform = GetComponent<Transform>();
        cachedMeshRenderer = GetComponentInChildren<MeshRenderer>();
    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {

    }

    private void OnSpawned(string poolName)
    {
        // Pooled instances are reused, so the direction and the hit flag go back to their defaults
        // on each spawn.
        throwDirection = new Vector3(1, 0, 0);
        asCollided = false;
    }

    private void OnDespawned(bool preload)
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!IsOnScreen())
        {
            PoolManager.Pools[GlobalValues.projectileSpawnPool].Despawn(cachedTransform);
            return;
        }

        Vector3 movement = transform.position;
        movement += throwDirection * hatSpeed * Time.deltaTime;

        transform.position = movement;
    }

    private bool IsOnScreen()
    {
        // A missing renderer counts as off screen, so such a hat is despawned on its first Update.
        if (!cachedMeshRenderer)
        {
            return false;
        }

        return GlobalUtils.IsObjectVisibleByCamera(cachedMeshRenderer.bounds, GlobalPointer.gameCameraFrustumPlanes);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (asCollided)
        {
            return;
        }

        if (other.tag == GlobalValues.enemyTag)
        {
            // Set first so that later trigger contacts are ignored until OnSpawned clears the
            // flag.
            asCollided = true;
            GlobalPointer.runnerAttackMinigameThrow.OnHatHitEnemy(other, false);

            if (hitEffectPrefab)
            {
                Vector3 hitPosition = other.ClosestPointOnBounds(cachedTransform.position);
                PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectPrefab, hitPosition, hitEffectPrefab.transform.rotation);
            }

            PoolManager.Pools[GlobalValues.projectileSpawnPool].Despawn(cachedTransform);
        }
    }
}
