using UnityEngine;

/// <summary>
/// Spawns and owns the helicopter that fights alongside the truck, and exposes its parts to the
/// other truck scripts.
/// </summary>
public class TruckHelicopterManager : MonoBehaviour
{
	#region PUBLIC VAR
	public GameObject helicopterPrefab = null;
	#endregion
	
	
	#region PRIVATE VAR
	private GameObject				spawnedHelicopter = null;
	#endregion
	
	#region ACCESSOR
	//The transform of the spawned helicopter.
    private Transform _helicopterTransform;
    /// <summary>
    /// Null until OnEnable has spawned the helicopter.
    /// </summary>
    public  Transform  helicopterTransform
	{
        get 
		{
			return _helicopterTransform;
		}
		private set
		{
		    _helicopterTransform = value;
		}
	}
	
	 //The transform of the helicopter's collider.
    private Transform _helicopterColliderTransform;
    /// <summary>
    /// The transform of the first collider found on the helicopter or its children.
    /// </summary>
    public  Transform  helicopterColliderTransform
	{
        get 
		{
			return _helicopterColliderTransform;
		}
		private set
		{
		    _helicopterColliderTransform = value;
		}
	}
	
	 //The animation player for the helicopter.
    private HelicopterAnimationPlayer _helicopterAnimationPlayer;
    public  HelicopterAnimationPlayer  helicopterAnimationPlayer
	{
        get 
		{
			return _helicopterAnimationPlayer;
		}
		private set
		{
		    _helicopterAnimationPlayer = value;
		}
	}
	
	 //The physics delegate for the helicopter.
    private PhysicsDelegate _helicopterPhysicsDelegate;
    public  PhysicsDelegate  helicopterPhysicsDelegate
	{
        get 
		{
			return _helicopterPhysicsDelegate;
		}
		private set
		{
		    _helicopterPhysicsDelegate = value;
		}
	}
	
	 //The animation event delegate for the helicopter.
    private HelicoperAnimationEventDelegate _helicoperAnimEventDelegate;
    public  HelicoperAnimationEventDelegate  helicoperAnimEventDelegate
	{
        get 
		{
			return _helicoperAnimEventDelegate;
		}
		private set
		{
		    _helicoperAnimEventDelegate = value;
		}
	}
	#endregion
	
	
	#region UNITY LOOP
	void Awake () 
	{
	}
	
	
	/// <summary>
	/// Each enable spawns a new helicopter and replaces the stored references; nothing here
	/// destroys the earlier one when disabled, so a disable and re-enable leaves the first one
	/// behind.
	/// </summary>
	void OnEnable()
	{
		//Spawn the helicopter prefab at this location.
		spawnedHelicopter = Instantiate(helicopterPrefab, transform.position, Quaternion.Euler(Vector3.zero)) as GameObject;
		
		//Get the transform.
		helicopterTransform = spawnedHelicopter.transform;
		
		//Get the animation player off the helicopter.
		helicopterAnimationPlayer = spawnedHelicopter.GetComponent<HelicopterAnimationPlayer>();
		
		//Get the physics delegate - this is the gameobject that sits on the bone.
		helicopterPhysicsDelegate = spawnedHelicopter.GetComponentInChildren<PhysicsDelegate>();

		// Attack scripts subscribe to this delegate's front and back attack events.
		helicoperAnimEventDelegate = spawnedHelicopter.GetComponentInChildren<HelicoperAnimationEventDelegate>();
		
		//Get the collider associated.
		Collider colliderObject = spawnedHelicopter.GetComponentInChildren<Collider>();
		//Get the transform for the collider.
		helicopterColliderTransform = colliderObject.transform;
	}
	
	
	void OnDisable()
	{
	}
	
	
	void OnDestroy()
	{
		// The helicopter is a separate object, so it must be destroyed explicitly along with the
		// truck.
		Destroy(spawnedHelicopter);
	}
	
	
	void Start () 
	{
	}
	
	void Update () 
	{
		
	}
	#endregion
}
