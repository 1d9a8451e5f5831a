/*
 * Owns the scene's cameras: fixes their draw order by depth, builds an off-screen render texture
 * scaled from the screen size, and switches cameras between normal play, comic, end-game,
 * game-over and FX modes. Awake registers the instance in GlobalPointer, then builds the texture
 * and configures every camera. Update rebuilds the texture when the screen size changes and
 * reconfigures the cameras when the size or gameHorizontalFov changes. The private ...Enabled
 * flags record each mode, so reconfiguring restores the current mode rather than the defaults.
 */
using UnityEngine;

public class RenderingManager : MonoBehaviour {

    /// <summary>
    /// Unity draws cameras from lowest to highest depth: the environment and battle background
    /// share depth 1 and draw first, then the game, FX, HUD and overlay cameras, with debug last.
    /// </summary>
    private const int environmentCameraDepth = 1;
    private const int battleBackgroundCameraDepth = 1;
    private const int gameCameraDepth = 2;
    private const int fxCameraDepth = 3;
    private const int hudCameraDepth = 4;
    private const int comicCameraDepth = 5;
    private const int endGameCameraDepth = 6;
    private const int gameOverCameraDepth = 7;
    private const int debugCameraDepth = 8;

    public Camera environmentCamera;
    public Camera battleBackgroundCamera;
    public Camera gameCamera;
    /// <summary>
    /// Horizontal field of view in degrees; ResetCameraMatrices turns it into each camera's
    /// vertical fieldOfView, and Update reapplies it when it changes at run time.
    /// </summary>
    public float gameHorizontalFov = 45.0f;

    public Camera fxCamera;
    private bool fxCameraEnabled;

    public Camera hudCamera;

    public Camera comicCamera;
    private bool comicCameraEnabled;

    public Camera endGameCamera;
    private bool endGameCameraEnabled;

    public Camera gameOverCamera;
    private bool gameOverCameraEnabled;

    public Camera debugCamera;

    /// <summary>
    /// Scale applied to both screen dimensions for fullSizeRt, picked by
    /// GlobalPointer.applicationManager.useAA; 1920x1080 gives 2400x1350 with AA and 1632x918
    /// without.
    /// </summary>
    public float widthMultiplierWithAA = 1.25f;
    public float widthMultiplierWithoutAA = 0.85f;
    /// <summary>
    /// Shared target of the environment, battle background and game cameras while the FX camera is
    /// on; rebuilt after every screen resize.
    /// </summary>
    private RenderTexture fullSizeRt;

    private RenderTexture _smallSizeRt1;
    public RenderTexture smallSizeRt1 {
        get { return _smallSizeRt1; }
        private set { _smallSizeRt1 = value; }
    }

    private RenderTexture _smallSizeRt2;
    public RenderTexture smallSizeRt2 {
        get { return _smallSizeRt2; }
        private set { _smallSizeRt2 = value; }
    }

    /// <summary>
    /// Looked up on this object on first use and cached; Unity's null comparison also treats a
    /// destroyed component as null, so it is looked up again in that case.
    /// </summary>
    private FXCamera _fullscreenEffectCamera;
    public FXCamera fullscreenEffectCamera {
        get {
            if(_fullscreenEffectCamera == null)
            {
                _fullscreenEffectCamera = GetComponent<FXCamera>();
            }
            return _fullscreenEffectCamera;
        }
    }
    /// <summary>
    /// Null whenever the FX camera is off, because the game camera then renders straight to the
    /// screen.
    /// </summary>
    public RenderTexture gameRenderTexture {
        get { return gameCamera.targetTexture; }
    }

    /// <summary>
    /// Screen size and FOV last applied; Update compares them against current values to detect
    /// changes.
    /// </summary>
    private int currentScreenWidthUsed;
    private int currentScreenHeightUsed;
    private float currentHorizontalFov;

    /// <summary>
    /// InitRenderTextures must run before InitialCameraSetup, because the setup assigns fullSizeRt
    /// to cameras. Every camera except debugCamera is used without a null check, so each must be
    /// assigned.
    /// </summary>
    void Awake() {
        GlobalPointer.renderingManager = this;

        environmentCamera.depth = environmentCameraDepth;
        battleBackgroundCamera.depth = battleBackgroundCameraDepth;
        gameCamera.depth = gameCameraDepth;
        comicCamera.depth = comicCameraDepth;
        endGameCamera.depth = endGameCameraDepth;
        gameOverCamera.depth = gameOverCameraDepth;
        hudCamera.depth = hudCameraDepth;
        if(debugCamera != null) {
            debugCamera.depth = debugCameraDepth;
        }
        fxCamera.depth = fxCameraDepth;

        InitRenderTextures();
        InitialCameraSetup();
    }

	void OnEnable () {
	    
	}
    void OnDisable () {
	    
	}
	void Start () {
	    
	}
	
    /// <summary>
    /// A resize rebuilds the texture and forces a camera reset so the cameras stop pointing at the
    /// released texture; an FOV change alone only resets the cameras.
    /// </summary>
    void Update() {
        bool resetCamera = false;

        if(currentScreenWidthUsed != Screen.width || currentScreenHeightUsed != Screen.height) {
            InitRenderTextures();
            resetCamera = true;
        } else if(currentHorizontalFov != gameHorizontalFov) {
            resetCamera = true;
        }

        if(resetCamera) {
            Debug.Log("Reseting camera setup");
            InitialCameraSetup();
        }
    }

    /// <summary>
    /// Reads GlobalPointer.applicationManager, so that must be set before this manager's Awake. The
    /// int casts truncate: a 1366-wide screen without AA gives 1161.1, stored as 1161.
    /// </summary>
    private void InitRenderTextures() {
        if(fullSizeRt != null) {
            fullSizeRt.Release();
        }

        float widthMultiplier;
        if(GlobalPointer.applicationManager.useAA) {
            widthMultiplier = widthMultiplierWithAA;
        } else {
            widthMultiplier = widthMultiplierWithoutAA;
        }
        int rtWidth = (int)(Screen.width * widthMultiplier);
        int rtHeight = (int)(Screen.height * widthMultiplier);
        fullSizeRt = CreateRenderTexture(rtWidth, rtHeight, 24, RenderTextureFormat.Default);

        currentScreenWidthUsed = Screen.width;
        currentScreenHeightUsed = Screen.height;
    }

    /// <summary>
    /// Create allocates the texture at once; its name shows its size, e.g. "2400x1350 RT".
    /// </summary>
    private RenderTexture CreateRenderTexture(int width, int height, int depth, RenderTextureFormat format) {
        RenderTexture rt = new RenderTexture(width, height, depth, format);
        rt.isCubemap = false;
        rt.useMipMap = false;
        rt.filterMode = FilterMode.Bilinear;
        rt.Create();
        rt.name = width + "x" + height + " RT";
        return rt;
    }

    /// <summary>
    /// Reapplies each camera's target, clear mode and projection from the cached mode flags, so it
    /// can run again after a resize without changing which overlay shows. The environment and
    /// battle background clear to a solid colour, and the game camera clears nothing, so it draws
    /// over them. The enabled states of the game, HUD and world cameras are left as they are.
    /// </summary>
    private void InitialCameraSetup() {
        environmentCamera.targetTexture = fxCameraEnabled ? fullSizeRt : null;
        environmentCamera.clearFlags = CameraClearFlags.SolidColor;
        ResetCameraMatrices(environmentCamera);

        battleBackgroundCamera.targetTexture = fxCameraEnabled ? fullSizeRt : null;
        battleBackgroundCamera.clearFlags = CameraClearFlags.SolidColor;
        ResetCameraMatrices(battleBackgroundCamera);

        gameCamera.targetTexture = fxCameraEnabled ? fullSizeRt : null;
        gameCamera.clearFlags = CameraClearFlags.Nothing;
        ResetCameraMatrices(gameCamera);

        // The FX camera culls every layer (mask 0) and clears to white, so it draws no scene
        // objects itself.
        fxCamera.targetTexture = null;
        fxCamera.orthographic = true;
        fxCamera.clearFlags = CameraClearFlags.SolidColor;
        fxCamera.backgroundColor = Color.white;
        fxCamera.cullingMask = 0;
        ResetCameraMatrices(fxCamera);
        fxCamera.enabled = fxCameraEnabled;

        comicCamera.targetTexture = null;
        comicCamera.clearFlags = CameraClearFlags.SolidColor;
        ResetCameraMatrices(comicCamera);
        comicCamera.enabled = comicCameraEnabled;

        endGameCamera.targetTexture = null;
        endGameCamera.clearFlags = CameraClearFlags.SolidColor;
        ResetCameraMatrices(endGameCamera);
        endGameCamera.enabled = endGameCameraEnabled;

        gameOverCamera.targetTexture = null;
        gameOverCamera.clearFlags = CameraClearFlags.Nothing;
        ResetCameraMatrices(gameOverCamera);
        gameOverCamera.enabled = gameOverCameraEnabled;

        hudCamera.targetTexture = null;
        // Clearing only depth keeps the colour already drawn below, while HUD objects are not
        // hidden by the scene's depth values.
        hudCamera.clearFlags = CameraClearFlags.Depth;
        ResetCameraMatrices(hudCamera);

        if(debugCamera != null) {
            debugCamera.targetTexture = null;
            debugCamera.clearFlags = CameraClearFlags.Nothing;
            ResetCameraMatrices(debugCamera);
        }

        // Recorded so Update stops resetting once this FOV has been applied.
        currentHorizontalFov = this.gameHorizontalFov;
    }

    /// <summary>
    /// Swaps between the comic view and normal play: enabling hides the world and HUD cameras, and
    /// disabling restores them. The stored flag lets InitialCameraSetup keep the choice.
    /// </summary>
    public void EnableComicCamera(bool enable) {
        gameCamera.enabled = !enable;
        battleBackgroundCamera.enabled = !enable;
        environmentCamera.enabled = !enable;
        hudCamera.enabled = !enable;
        comicCamera.enabled = enable;
        this.comicCameraEnabled = this.comicCamera.enabled;
    }

    /// <summary>
    /// Same swap as EnableComicCamera, but for the end-game camera.
    /// </summary>
    public void EnableEndGameCamera(bool enable) {
        gameCamera.enabled = !enable;
        battleBackgroundCamera.enabled = !enable;
        environmentCamera.enabled = !enable;
        hudCamera.enabled = !enable;
        endGameCamera.enabled = enable;
        this.endGameCameraEnabled = this.endGameCamera.enabled;
    }

    /// <summary>
    /// Unlike the two methods above, this leaves gameCamera as it is; because gameOverCamera clears
    /// nothing, it draws over whatever the lower-depth cameras produced. Enabling also turns off
    /// the comic and end-game overlays and their flags, and disabling does not turn them back on.
    /// </summary>
    public void EnabledGameOverCamera(bool enable) {
        battleBackgroundCamera.enabled = !enable;
        environmentCamera.enabled = !enable;
        hudCamera.enabled = !enable;

        if(enable) {
            if(this.comicCamera.enabled) {
                this.comicCamera.enabled = false;
                this.comicCameraEnabled = this.comicCamera.enabled;
            }

            if(this.endGameCamera.enabled) {
                this.endGameCamera.enabled = false;
                this.endGameCameraEnabled = this.endGameCamera.enabled;
            }
        }

        gameOverCamera.enabled = enable;
        this.gameOverCameraEnabled = this.gameOverCamera.enabled;
    }

    /// <summary>
    /// Acts only when the state changes. While FX is on, the world cameras render into fullSizeRt
    /// instead of the screen; turning it off sends them back to the screen.
    /// </summary>
    public void EnableFxCamera(bool enable) {
        if(fxCamera.enabled != enable) {
            fxCamera.enabled = enable;
            environmentCamera.targetTexture = enable ? fullSizeRt : null;
            battleBackgroundCamera.targetTexture = enable ? fullSizeRt : null;
            gameCamera.targetTexture = enable ? fullSizeRt : null;
            this.fxCameraEnabled = this.fxCamera.enabled;
        }
    }

    /// <summary>
    /// Restores Unity's automatic aspect and matrices, then sets the vertical fieldOfView to the
    /// horizontal value divided by aspect; 45 at 16:9 (aspect 1.778) gives about 25.3.
    /// </summary>
    private void ResetCameraMatrices(Camera cameraToReset) {
        cameraToReset.ResetAspect();
        cameraToReset.ResetProjectionMatrix();
        cameraToReset.ResetWorldToCameraMatrix();
        cameraToReset.fieldOfView = gameHorizontalFov / cameraToReset.aspect; //Using HORIZONTAL FOV!
    }
}
