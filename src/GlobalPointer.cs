/*
 * Static lookup for scene objects and their components, reachable from any gameplay code. Most
 * getters work the same way. When the cached static field tests null, the getter searches the
 * scene by tag, takes the component and caches it. For Unity objects, null includes objects
 * destroyed since caching, such as those unloaded with a scene. A failed search returns null and
 * is retried on the next read. Every manager component comes from the one object tagged as game
 * manager, and every runner component comes from the object tagged as player. The plain get/set
 * properties do no lookup and stay null until other code assigns them.
 */
using UnityEngine;

/// <summary>
/// Being static, every cached field outlives scene changes; a stale entry is only replaced when its
/// null test sees that the object was destroyed.
/// </summary>
public static class GlobalPointer
{
    
    #region PRIVATE VAR
    // Manager
    private static ApplicationManagerLogic
        _applicationManager;
    private static UserDataManager
        _userDataManager;
    // Prefab
    private static PrefabContainer _prefabContainer;
    private static PrefabContainer_PC _prefabContainerPC;
    // Camera
    private static Camera
        _gameCamera;
    private static FrustumPlanes
        _gameCameraFrustumPlanes;
    private static Camera
        _environmentCamera;
    private static FrustumPlanes
        _environmentCameraFrustumPlanes;
    private static CameraMovementScript
        _gameCameraMovement;
    private static GameObject
        _farOffscreenObjectContainer;
    private static Transform
        _farOffscreenObjectContainerTransform;
    // Managers
    private static GameObject
        _gameManagerObject;
    private static GameManagerLogic
        _gameManager;
    private static MusicManagerLogic
        _musicManager;
    private static ObstacleManagerLogic
        _obstacleManager;
    private static BattleManagerLogic
        _battleManager;
    private static GameSpeedMananagerLogic
        _gameSpeedManager;
    private static RenderingManager
         _renderingManager;
    // Gameplay 
    private static GameObject
        _runnerObject;
    private static Runner_Manager
        _runnerManager;
    private static Runner_Victory_Manager
        _runnerVictoryManager;
    private static Runner_Obstacle_Manager
        _runnerObstacle;
    private static Runner_Movement
        _runnerMovement;
    private static Runner_Stamina
        _runnerStamina;
    private static Runner_DefenseLogic
        _runnerDefenseLogic;
    private static AudioSource
        _runnerAudio;
    private static Runner_AnimationPlayer
        _runnerAnimationPlayer;
    private static Runner_Attack_FillUp
        _runnerAttackFillUp;
    private static Runner_Choose_Attack
        _runnerChooseAttack;
    private static Runner_Attack_Minigame_Throw
        _runnerAttackMinigameThrow;
    private static Runner_Attack_Minigame_Dash
        _runnerAttackMinigameDash;
    private static Runner_Attack_Minigame_Stomp
        _runnerAttackMinigameStomp;
	// Debug
	private static DebugGameplayOption
		_debugObject = null;
	/// <summary>
	/// Searched by the debug tag on first read. With no such object it returns null and repeats the
	/// tag search on every later read.
	/// </summary>
	public static DebugGameplayOption debugObject
	{
		get
		{
			// Unity's implicit bool is false both for null and for a destroyed component, so a
			// debug object lost with its scene is searched for again.
			if (!_debugObject)
			{
				GameObject gameObject = GameObject.FindGameObjectWithTag(GlobalValues.debugTag);
				if(gameObject)
				{
					_debugObject = gameObject.GetComponent<DebugGameplayOption>();
				}
			}

			return _debugObject;
		}
	}
    #endregion
    

    #region ACCESSOR
    /// <summary>
    /// Plain holder with no lookup; null until some other code assigns it.
    /// </summary>
    public static AudioListenerManager audioListenerManager{get;set;}
    // Manager
    public static ApplicationManagerLogic applicationManager
    {
        get
        {
            // Unlike most getters here, this one never ends with a null result: it finds the
            // tagged object, adds the component if the object lacks it, and creates a new object
            // with that name and tag if none exists.
            if(_applicationManager == null)
            {
                GameObject obj = GameObject.FindGameObjectWithTag(GlobalValues.applicationManagerTag);
                if(obj != null)
                {
                    _applicationManager = obj.GetComponent<ApplicationManagerLogic>();
                }
                
                if(_applicationManager == null)
                {
                    // A tagged object that merely lacks the component is kept, and the component
                    // is added to it rather than to a new object.
                    if(obj == null)
                    {
                        obj = new GameObject(GlobalValues.applicationManagerTag);
                        obj.tag = GlobalValues.applicationManagerTag;
                    }
                    
                    _applicationManager = obj.AddComponent<ApplicationManagerLogic>();
                }
                
                // Runs each time the cache was empty, for found and created objects alike, so the
                // holder persists across scene loads and the cached reference stays valid
                // afterwards.
                GameObject.DontDestroyOnLoad(obj);
            }
            
            return _applicationManager;
        }
    }
    
    public static UserDataManager userDataManager
    {
        get
        {
            // Same find, add or create steps as applicationManager, but without DontDestroyOnLoad.
            // The holder follows normal scene unloading, and a read after it is destroyed searches
            // or creates again.
            if(_userDataManager == null)
            {
                GameObject obj = GameObject.FindGameObjectWithTag(GlobalValues.userDataManagerTag);
                if(obj != null)
                {
                    _userDataManager = obj.GetComponent<UserDataManager>();
                }
                
                if(_userDataManager == null)
                {
                    if(obj == null)
                    {
                        obj = new GameObject(GlobalValues.userDataManagerTag);
                        obj.tag = GlobalValues.userDataManagerTag;
                    }
                    
                    _userDataManager = obj.AddComponent<UserDataManager>();
                }
            }
            
            return _userDataManager;
        }
    }
    
    // Prefab
    public static PrefabContainer prefabContainer
    {
        // Plain pass-through with no lookup; reads before the first assignment give null.
        get{return _prefabContainer;}
        set{_prefabContainer = value;}
    }
    
    public static PrefabContainer_PC prefabContainerPC
    {
        get{return _prefabContainerPC;}
        set{_prefabContainerPC = value;}
    }
    
    // Camera
    public static Camera gameCamera
    {
        get
        {
            // Only searches and never creates. It returns null when no object carries the main
            // camera tag or that object has no Camera, and it retries on each read until one is
            // found.
            if(!_gameCamera)
            {
                GameObject obj = GameObject.FindGameObjectWithTag(GlobalValues.mainCameraTag);
                
                if(obj)
                {
                    _gameCamera = obj.GetComponent<Camera>();
                }
            }
           
            return _gameCamera;
        }
    }
    
    public static FrustumPlanes gameCameraFrustumPlanes
    {
        get
        {
            if(!_gameCameraFrustumPlanes)
            {
                // Dereferences gameCamera without a check, so the main camera must be findable
                // before this is read.
                _gameCameraFrustumPlanes = gameCamera.GetComponent<FrustumPlanes>();
                
                // A missing FrustumPlanes is logged as an error and then added, so callers still
                // receive a component instead of null.
                if(!_gameCameraFrustumPlanes)
                {
                    Debug.LogError("The game camera need to have a FrustumPlanes component");
                    _gameCameraFrustumPlanes = gameCamera.gameObject.AddComponent<FrustumPlanes>();
                }
            }
            
            return _gameCameraFrustumPlanes;
        }
    }
        
    public static Camera environmentCamera
    {
        get
        {
            // Same find-only pattern as gameCamera, using the environment camera tag.
            if(!_environmentCamera)
            {
                GameObject obj = GameObject.FindGameObjectWithTag(GlobalValues.environmentCameraTag);
                
                if(obj)
                {
                    _environmentCamera = obj.GetComponent<Camera>();
                }
            }
           
            return _environmentCamera;
        }
    }
    
    /// <summary>
    /// Plain holder; null until assigned elsewhere.
    /// </summary>
    public static BackgroundViewLogic backgroundView{get;set;}
    
    public static FrustumPlanes environmentCameraFrustumPlanes
    {
        get
        {
            if(!_environmentCameraFrustumPlanes)
            {
                // Dereferences environmentCamera without a check; the environment-tagged camera
                // must exist first.
                _environmentCameraFrustumPlanes = environmentCamera.GetComponent<FrustumPlanes>();
                
                if(!_environmentCameraFrustumPlanes)
                {
                    Debug.LogError("The environment camera need to have a FrustumPlanes component");
                    _environmentCameraFrustumPlanes = environmentCamera.gameObject.AddComponent<FrustumPlanes>();
                }
            }
            return _environmentCameraFrustumPlanes;
        }
    }

    public static CameraMovementScript gameCameraMovement
    {
        get
        {
            // Guarded by gameCamera, so a missing camera yields null rather than an exception. A
            // camera without CameraMovementScript also yields null, looked up again on the next
            // read.
            if(_gameCameraMovement == null && gameCamera){
                _gameCameraMovement = gameCamera.GetComponent<CameraMovementScript>();
            }
            return _gameCameraMovement;
        }
    }
    
    public static GameObject farOffscreenObjectContainer
    {
        get
        {
            // Never searched for, only created. Because it is not kept across loads, a container
            // destroyed with its scene is replaced by a fresh one at the same far-off position on
            // the next read.
            if (!_farOffscreenObjectContainer)
            {
                _farOffscreenObjectContainer = new GameObject("OffScreen_Objects");
                _farOffscreenObjectContainer.transform.position = GlobalValues.farOffCameraPosition;
            }
            return _farOffscreenObjectContainer;
        }
    }

    public static Transform farOffscreenObjectContainerTransform
    {
        get
        {
            if (!_farOffscreenObjectContainerTransform)
            {
                // Reading farOffscreenObjectContainer here recreates the container when needed. A
                // destroyed container's Transform also tests false, so this cache refreshes
                // together with it.
                _farOffscreenObjectContainerTransform = farOffscreenObjectContainer.transform;
            }
            return _farOffscreenObjectContainerTransform;
        }
    }

    /// <summary>
    /// These HUD and UI references do no lookup; each is null until other code assigns it, so
    /// readers must tolerate null.
    /// </summary>
    public static UIRoot hudRoot {get;set;}
    public static UISlider hudSpeedBar {get;set;} 
    public static UISprite hudSpeedBarGlow {get;set;} 
    public static UIFilledSprite hudSpeedTargetBar {get;set;}
    public static UILabel hudTimeDisplay {get;set;}
    public static UISlider hudDistanceBar {get;set;}
    public static UISlider hudEnemyHealthBar { get; set; }
    public static UIFilledSprite hudEnemyHealthTargetBar { get; set; }
    public static ChooseAttackButtons hudChooseAttackButtons { get; set; }
    public static MaxDamagePopup hudMaxDamagePopup { get; set; }
    public static UIThrowMinigame hudThrowMinigame { get; set; }
    public static UIDashAttackMinigame hudDashAttackMinigame { get; set; }
    public static UIStompAttackMinigame hudStompAttackMinigame { get; set; }
    public static VS_Manager hudVS { get; set; }
    public static PauseMenu uiPauseMenu {get;set;}
    public static PauseButtonHandler uiPauseMenuButton {get;set;}
    public static BattleBackground battleBackground {get;set;}
    public static UIPanel uiComicPanel {get;set;}
	public static EndGameLogic uiEndGameLogic {get;set;}
    
    /// <summary>
    /// Plain holder, assigned elsewhere; null until then.
    /// </summary>
    public static GestureManagerLogic gestureManager {get;set;}
    
    // Mananger
    public static GameObject gameManagerObject
    {
        get
        {
            // Tag searches only see active objects, so the game manager object must be active when
            // this is first read.
            if(_gameManagerObject == null)
            {
                // All five manager getters below read their component from this one object.
                _gameManagerObject = GameObject.FindWithTag(GlobalValues.gameManagerTag);
            }
            
            return _gameManagerObject;
        }
    }
    
    public static GameManagerLogic gameManager
    {
        get
        {   
            // A component is cached only when the holder exists and carries it; otherwise null is
            // returned and the lookup runs again on the next read. The music, obstacle, battle and
            // game speed getters follow the same rule.
            if(_gameManager == null && gameManagerObject)
            {
                _gameManager = gameManagerObject.GetComponent<GameManagerLogic>();
            }
            
            return _gameManager;
        }
    }

    public static MusicManagerLogic musicManager
    {
        get
        {   
            if(_musicManager == null && gameManagerObject)
            {
                _musicManager = gameManagerObject.GetComponent<MusicManagerLogic>();
            }
            
            return _musicManager;
        }
    }
    
    public static ObstacleManagerLogic obstacleManager
    {
        get
        {
            if(_obstacleManager == null && gameManagerObject)
            {
                _obstacleManager = gameManagerObject.GetComponent<ObstacleManagerLogic>();
            }
            
            return _obstacleManager;
        }
    }

    public static BattleManagerLogic battleManager
    {
        get
        {
            if(_battleManager == null && gameManagerObject)
            {
                _battleManager = gameManagerObject.GetComponent<BattleManagerLogic>();
            }
            
            return _battleManager;
        }
    }
    
    public static GameSpeedMananagerLogic gameSpeedManager
    {
        get
        {
            if(_gameSpeedManager == null && gameManagerObject)
            {
                _gameSpeedManager = gameManagerObject.GetComponent<GameSpeedMananagerLogic>();
            }
            
            return _gameSpeedManager;
        }
    }
    
	public static RenderingManager renderingManager
	{
		get
		{
			// Never looked up: the setter must run before the first read. An early read logs an
			// error and still returns null.
			if(!_renderingManager)
			{
				Debug.LogError("Make sure the rendering manager script is running first!");
			}
			
			return _renderingManager;
		}

		set
		{
			// The only way this reference gets filled.
			_renderingManager = value;
		}
	}

        // Runner
    public static GameObject runnerObject
    {
        get
        {
            if(_runnerObject == null)
            {
                // Every runner getter below reads its component from this player-tagged object.
                _runnerObject = GameObject.FindWithTag(GlobalValues.playerTag);
            }
            
            return _runnerObject;
        }
    }
    
    public static Runner_Manager runnerManager
    {
        get
        {
            // Like the manager getters, a missing runner or component returns null, and the lookup
            // repeats on each read until it succeeds.
            if(_runnerManager == null && runnerObject)
            {
                _runnerManager = runnerObject.GetComponent<Runner_Manager>();
            }
            
            return _runnerManager;
        }
    }
    
    public static Runner_Victory_Manager runnerVictoryManager
    {
        get
        {
            if(_runnerVictoryManager == null && runnerObject)
            {
                _runnerVictoryManager = runnerObject.GetComponent<Runner_Victory_Manager>();
            }
            
            return _runnerVictoryManager;
        }
    }
    
    public static Runner_Obstacle_Manager runnerObstacle
    {
        get
        {
            if(_runnerObstacle == null && runnerObject)
            {
                _runnerObstacle = runnerObject.GetComponent<Runner_Obstacle_Manager>();
            }
            
            return _runnerObstacle;
        }
    }
    
    public static Runner_Movement runnerMovement
    {
        get
        {
            if(_runnerMovement == null && runnerObject)
            {
                _runnerMovement = runnerObject.GetComponent<Runner_Movement>();
            }
            
            return _runnerMovement;
        }
    }
    
    public static Runner_Stamina runnerStamina
    {
        get
        {
            if(_runnerStamina == null && runnerObject)
            {
                _runnerStamina = runnerObject.GetComponent<Runner_Stamina>();
            }
            
            return _runnerStamina;
        }
    }
    
    public static Runner_DefenseLogic runnerDefenseLogic
    {
        get
        {
            if(_runnerDefenseLogic == null && runnerObject)
            {
                // The truck's jump-slide attack calls into this component when the helicopter
                // touches a player bone, so it must be on the player-tagged object.
                _runnerDefenseLogic = runnerObject.GetComponent<Runner_DefenseLogic>();
            }
            
            return _runnerDefenseLogic;
        }
    }
    
    public static AudioSource runnerAudio
    {
        get
        {
            if(_runnerAudio == null && runnerObject)
            {
                // If the runner carries several AudioSources, GetComponent returns just one of
                // them.
                _runnerAudio = runnerObject.GetComponent<AudioSource>();
            }
            
            return _runnerAudio;
        }
    }
    
    public static Runner_AnimationPlayer runnerAnimationPlayer
    {
        get
        {
            if(_runnerAnimationPlayer == null && runnerObject)
            {
                _runnerAnimationPlayer = runnerObject.GetComponent<Runner_AnimationPlayer>();
            }
            
            return _runnerAnimationPlayer;
        }
    }
    
    public static Runner_Attack_FillUp runnerAttackFillUp
    {
        get
        {
            if(_runnerAttackFillUp == null && runnerObject)
            {
                _runnerAttackFillUp = runnerObject.GetComponent<Runner_Attack_FillUp>();
            }
            
            return _runnerAttackFillUp;
        }
    }

    public static Runner_Choose_Attack runnerChooseAttack
    {
        get
        {
            if (_runnerChooseAttack == null && runnerObject)
            {
                _runnerChooseAttack = runnerObject.GetComponent<Runner_Choose_Attack>();
            }
            return _runnerChooseAttack;
        }
    }
        
    public static Runner_Attack_Minigame_Throw runnerAttackMinigameThrow
    {
        get
        {
            if (_runnerAttackMinigameThrow == null && runnerObject)
            {
                _runnerAttackMinigameThrow = runnerObject.GetComponent<Runner_Attack_Minigame_Throw>();
            }
            return _runnerAttackMinigameThrow;
        }
    }
        
    public static Runner_Attack_Minigame_Dash runnerAttackMinigameDash
    {
        get
        {
            if (_runnerAttackMinigameDash == null && runnerObject)
            {
                _runnerAttackMinigameDash = runnerObject.GetComponent<Runner_Attack_Minigame_Dash>();
            }
            return _runnerAttackMinigameDash;
        }
    }
        
    public static Runner_Attack_Minigame_Stomp runnerAttackMinigameStomp
    {
        get
        {
            if (_runnerAttackMinigameStomp == null && runnerObject)
            {
                _runnerAttackMinigameStomp = runnerObject.GetComponent<Runner_Attack_Minigame_Stomp>();
            }
            return _runnerAttackMinigameStomp;
        }
    }
    #endregion
}
