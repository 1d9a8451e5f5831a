/*
 * Drives the game-over sequence as a small state machine. ActivateGameOverScreen asks the game
 * manager to pause, hides the HUD, turns on the game-over camera and makes the main camera draw
 * only the player layer on black. Update then steps through DisplayRunOver, FadeScreen and
 * DisplayResults. Each Go-to method sets up a state's UI, and each End method hands over to the
 * next Go-to. Timing uses the real-time delta from IgnoreTimeScale, so the sequence and the
 * hand-driven animation keep advancing whatever Time.timeScale is.
 */
using UnityEngine;

public class GameOverLogic : IgnoreTimeScale
{

    public Animation girlAnimation;
	public Camera mainCamera;
	public Vector3 cameraPosition = new Vector3(4.1f, 2f, -15.5f);

    public Vector3 cameraRotation = new Vector3(0.0f, 0.0f, 0.0f);
    public UIRoot hudRoot;

    public GameObject backToTitleButton;
    public GameObject restartRaceButton;
    public GameObject gameOverTitle;
    public GameObject fadeScreen;
    public GameOverResults resultScreen;

    public float timeBeforeFadeOut = 1.5f;
    public float fadeOutTime = 2.0f;
    /// <summary>
    /// Created when the fade starts and polled in UpdateFadeScreenState; it is only ever assigned
    /// when a fadeScreen exists.
    /// </summary>
    private TweenAlpha fadeScreenAlphaTween;

    /// <summary>
    /// States run in declaration order. In NotActivated, Update only reads the real-time delta and
    /// ignores Escape.
    /// </summary>
    private enum GameOverScreenState { NotActivated, DisplayRunOver, FadeScreen, DisplayResults};
    private GameOverScreenState currentState;
    /// <summary>
    /// Seconds of real time spent in the current state; only DisplayRunOver reads it.
    /// </summary>
    private float timeInState;

    // Use this for initialization
    void Awake()
	{
	}

    /// <summary>
    /// Resets to NotActivated and hides the buttons, title and fade screen, so nothing shows until
    /// ActivateGameOverScreen is called; base.OnEnable still runs IgnoreTimeScale's own enable
    /// handling.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        currentState = GameOverScreenState.NotActivated;

        // Hide all UI Screens
        if (backToTitleButton)
            NGUITools.SetActive(backToTitleButton.gameObject, false);
        if (restartRaceButton)
            NGUITools.SetActive(restartRaceButton.gameObject, false);
        if (gameOverTitle)
            NGUITools.SetActive(gameOverTitle.gameObject, false);
        if (fadeScreen)
            NGUITools.SetActive(fadeScreen.gameObject, false);

        timeInState = 0.0f;
    }

    void OnDisable()
	{
	}

    public void ActivateGameOverScreen()
    {
        GlobalPointer.gameManager.PauseGame(true, true);

        if (hudRoot)
            NGUITools.SetActive(hudRoot.gameObject, false);

        GlobalPointer.renderingManager.EnabledGameOverCamera(true);

        if (mainCamera)
        {
            // Shifting 1 by the layer index builds a mask with just that bit set; for layer 8 the
            // mask is 256, so only the player layer is drawn over a flat black clear.
            mainCamera.cullingMask = 1 << LayerMask.NameToLayer(GlobalValues.playerLayerName);
            mainCamera.backgroundColor = Color.black;
            mainCamera.clearFlags = CameraClearFlags.Color;
        }

        GoToDisplayRunOverState();
    }

    // Use this for initialization
    void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
        // Unscaled frame time from IgnoreTimeScale, so the states still advance if the pause has
        // scaled time down to zero.
        float timeDelta = UpdateRealTimeDelta();

        // Escape leaves to the title from any active state, and it is checked before the state
        // update, so it fires even on a frame where the state would change.
        if (currentState != GameOverScreenState.NotActivated
            && Input.GetKeyDown("escape"))
        {
            GlobalPointer.gameManager.GoToTitle();
        }


        switch (currentState)
        {
            case GameOverScreenState.DisplayRunOver:
                UpdateDisplayRunOverState(timeDelta);
                break;

            case GameOverScreenState.FadeScreen:
                UpdateFadeScreenState();
                break;

            case GameOverScreenState.DisplayResults:
                UpdateDisplayResultState();
                break;
        }
    }

    private void GoToDisplayRunOverState()
    {
        // Turn on the element
        if (gameOverTitle)
            NGUITools.SetActive(gameOverTitle.gameObject, true);

        // Update State
        currentState = GameOverScreenState.DisplayRunOver;
        timeInState = 0.0f;
    }

    private void UpdateDisplayRunOverState(float timeDelta)
    {
        timeInState += timeDelta;

        // Advance the girl animation manually
        if (girlAnimation)
        {
            // Each enabled clip's time is pushed forward by hand and Sample applies the pose,
            // because normal animation playback follows scaled time.
            foreach (AnimationState state in girlAnimation)
            {
                if (state.enabled)
                {
                    state.time += timeDelta;
                }
            }
            girlAnimation.Sample();
        }


        // With the default 1.5 s and frames of about 0.02 s, the switch happens on the first frame
        // where the total passes 1.5, not exactly at it.
        if (timeInState > timeBeforeFadeOut)
        {
            EndRunOverState();
        }
    }

    private void EndRunOverState()
    {
        GoToFadeScreenState();
    }

    private void GoToFadeScreenState()
    {
        // Turn on screen
        if (fadeScreen)
        {
            NGUITools.SetActive(fadeScreen.gameObject, true);
            // Fades alpha from 0 to 1 over fadeOutTime seconds, linearly and once, on real time so
            // a zero time scale cannot stall it.
            fadeScreenAlphaTween = TweenAlpha.Begin(fadeScreen.gameObject, fadeOutTime, 1.0f);
            fadeScreenAlphaTween.from = 0.0f;
            fadeScreenAlphaTween.ignoreTimeScale = true;
            fadeScreenAlphaTween.method = UITweener.Method.Linear;
            fadeScreenAlphaTween.style = UITweener.Style.Once;
        }

        // Turn on all the buttons 
        if (backToTitleButton)
            NGUITools.SetActive(backToTitleButton.gameObject, true);
        if (restartRaceButton)
            NGUITools.SetActive(restartRaceButton.gameObject, true);

        // Update State
        currentState = GameOverScreenState.FadeScreen;
    }

    private void UpdateFadeScreenState()
    {
        // if the tween is done
        if (!fadeScreenAlphaTween || fadeScreenAlphaTween.tweenFactor >= 1.0f)
        {
            EndFadeScreenState();
        }
    }

    private void EndFadeScreenState()
    {

        if (mainCamera)
        {
            // A culling mask of 0 draws no layers, so the player view behind the results goes
            // away.
            mainCamera.cullingMask = 0;
        }


        if (gameOverTitle)
            NGUITools.SetActive(gameOverTitle.gameObject, false);

        if (fadeScreen)
            NGUITools.SetActive(fadeScreen.gameObject, false);

        GoToDisplayResultState();
    }

    private void GoToDisplayResultState()
    {
        // Results are filled in only when a result screen is assigned, but the state advances
        // either way.
        if (resultScreen)
        {
            resultScreen.ActivateResults();
        }

        currentState = GameOverScreenState.DisplayResults;
    }

    private void UpdateDisplayResultState()
    {

    }

    private void EndDisplayResultState()
    {

    }

    /// <summary>
    /// Time.timeScale is global and survives scene loads, so it is set back to 1 before the loader
    /// scene starts; LoaderManager reads sceneToLoad to pick the next level.
    /// </summary>
    private void Restart()
    {
        Time.timeScale = 1.0f;

        LoaderManager.sceneToLoad = LoaderManager.LoadingScene.MainGame;
        Application.LoadLevel(GlobalValues.loaderScreenLevelName);

    }

    /// <summary>
    /// Same hand-off as Restart, but with the title as the loader's target.
    /// </summary>
    private void GoToMainMenu()
    {
        Time.timeScale = 1.0f;
        LoaderManager.sceneToLoad = LoaderManager.LoadingScene.Title;
        Application.LoadLevel(GlobalValues.loaderScreenLevelName);
    }

}
