/*
 * Plays a comic as a state machine driven from Update. It fades the screen to black, pauses the
 * game and switches to the comic camera. It then shows the comic prefab selected by the battle
 * manager's nextEnemyIndex. Finally it hides the comic, unpauses, fades back in and tells the game
 * manager through ComicModeDone. Each GoTo method sets the state and does its entry work, each
 * Update method polls for the exit condition, and each End method does the exit work and moves on.
 * Without a panel, a prefab or a ComicsScreen component, the display state ends on its first
 * update and the game resumes without a comic.
 */
using UnityEngine;

public class ComicManagerLogic : MonoBehaviour {
	#region member variables
	public float fadeDuration = 1.0f;
	public float comicStartDelay = 0.3f;
	public string[] comicResourceName;
	
	private ComicState currentState;
	private ComicsScreen currentDisplayedComicsScreen;
	/// <summary>
	/// Set when the comic must close. It is acted on at the next DisplayComic update rather than at
	/// once.
	/// </summary>
	private bool endDisplayNextFrame;
	/// <summary>
	/// Widget of the spawned fade screen; its alpha reaching 1 means the screen is fully black.
	/// </summary>
	private UIWidget fadescreenWidget;
	public UICamera hudUICamera;
	#endregion
	
	#region monobehaviour
	// Use this for initialization
	void Awake () {
	}
	
	void OnEnable() {
		if (!hudUICamera && GlobalPointer.renderingManager.hudCamera) {
			hudUICamera = GlobalPointer.renderingManager.hudCamera.GetComponent<UICamera>();
		}
		endDisplayNextFrame = false;
		GoToFadingToComicState();
	}
	
	void OnDisable() {
		currentState = ComicState.NotEnabled;
		// Turns the HUD camera back on if the comic left it off.
		if (hudUICamera && !hudUICamera.enabled) {
			hudUICamera.enabled = true;
		}
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		switch (currentState) {
		case ComicState.NotEnabled:
			break;
		case ComicState.FadingToComic:
			UpdateFadingToComicState();
			break;
		case ComicState.DisplayComic:
			UpdateDisplayComicState();
			break;
		case ComicState.FadingToGame:
			UpdateFadingToGameState();
			break;
		}
	}
	#endregion
	
	#region state FadingToComic
	void GoToFadingToComicState() {
		currentState = ComicState.FadingToComic;
		FadeScreen fadeScreen = FadeScreen.SpawnFadeScreen(fadeDuration, 0f, FadeScreen.FadeType.TransparentToOpaque, Color.black, false);
		if (fadeScreen) {
			fadescreenWidget = fadeScreen.GetComponentInChildren<UIWidget>();
		}
	}
	
	void UpdateFadingToComicState() {
		// The IsInvoking check stops this per-frame poll from queuing EndFadingToComicState again
		// while the delay runs. Without a widget the delay starts at once.
		if (!IsInvoking("EndFadingToComicState")) {
			if (fadescreenWidget) {
				if (fadescreenWidget.color.a >= 1f) {
					Invoke("EndFadingToComicState", comicStartDelay);
				}
			}
			else {
				Invoke("EndFadingToComicState", comicStartDelay);
			}
		}
	}
	
	void EndFadingToComicState() {
		// The game pauses only after the fade completes, and the HUD camera stays off while the
		// comic camera draws.
		GlobalPointer.gameManager.PauseGame(true, true);
		GlobalPointer.renderingManager.EnableComicCamera(true);
		if (hudUICamera) {
			hudUICamera.enabled = false;
		}
		GoToDisplayComicState();
	}
	
	#endregion
	
	#region state DisplayComic
	void GoToDisplayComicState() {
		currentState = ComicState.DisplayComic;
		endDisplayNextFrame = false;
		if (!GlobalPointer.uiComicPanel) {
			endDisplayNextFrame = true;
		}
		else {
			//Instantiate prefab from battlemanager nextenemyindex
			GameObject comicsScreenObject = null;
			
			// A null array or a nextEnemyIndex past its end means no comic is shown.
			if (comicResourceName != null && GlobalPointer.battleManager.nextEnemyIndex < comicResourceName.Length) {
				comicsScreenObject = Instantiate(Resources.Load(comicResourceName[GlobalPointer.battleManager.nextEnemyIndex], typeof(GameObject))) as GameObject;
			}
			
			if (comicsScreenObject) {
				//Fix the UIAtlas textures so they are treated as the right sprite size!
				currentDisplayedComicsScreen = comicsScreenObject.GetComponent<ComicsScreen>();
				if (currentDisplayedComicsScreen != null) {
					UISprite[] sprites = currentDisplayedComicsScreen.GetComponentsInChildren<UISprite>();
					foreach (UISprite sprite in sprites) {
						Texture2D tempSpriteTexture = sprite.atlas.spriteMaterial.mainTexture as Texture2D;
						sprite.atlas.spriteMaterial.mainTexture = null;
						sprite.atlas.spriteMaterial.mainTexture = tempSpriteTexture;
					}
					
					currentDisplayedComicsScreen.transform.parent = GlobalPointer.uiComicPanel.transform;
					currentDisplayedComicsScreen.transform.localPosition = Vector3.zero;
					currentDisplayedComicsScreen.transform.localRotation = Quaternion.identity;
					currentDisplayedComicsScreen.transform.localScale = Vector3.one;
					// OnComicsScreenDone unsubscribes itself, so this manager reacts to the
					// screen's done event at most once.
					currentDisplayedComicsScreen.onComicsScreenDone += OnComicsScreenDone;
				}
				else {
				Destroy(comicsScreenObject);
				endDisplayNextFrame = true;
				}
			}
			else {
				endDisplayNextFrame = true;
			}
		}
	}
	
	void UpdateDisplayComicState() {
		if (endDisplayNextFrame) {
			EndDisplayComicState();
		}
	}
	
	void OnComicsScreenDone() {
		currentDisplayedComicsScreen.onComicsScreenDone -= OnComicsScreenDone;
		endDisplayNextFrame = true;
	}
	
	void EndDisplayComicState() {
		if (currentDisplayedComicsScreen != null) {
			//Clean up the textures too!
			UISprite[] sprites = currentDisplayedComicsScreen.GetComponentsInChildren<UISprite>();
			foreach (UISprite sprite in sprites) {
				Texture2D tempSpriteTexture = sprite.atlas.spriteMaterial.mainTexture as Texture2D;
				// Each sprite's atlas texture is unloaded before the comic object is destroyed, so
				// the comic's textures do not stay in memory.
				Resources.UnloadAsset(tempSpriteTexture);
			}
			
			Destroy(currentDisplayedComicsScreen.gameObject);
			currentDisplayedComicsScreen = null;
		}
		GoToFadingToGameState();
	}
	#endregion
	
	#region state FadingToGame
	void GoToFadingToGameState() {
		currentState = ComicState.FadingToGame;
		GlobalPointer.renderingManager.EnableComicCamera(false);
		if (hudUICamera) {
			hudUICamera.enabled = true;
		}
	}

	/// <summary>
	/// Returns to the game on the first update of this state, without waiting on any fade.
	/// </summary>
	void UpdateFadingToGameState() {
		EndFadingToGameState();
	}
	
	void EndFadingToGameState() {
		GlobalPointer.gameManager.PauseGame(false, true);
		// The fade from black starts as the game unpauses, and the game manager is then told the
		// comic is over.
		FadeScreen.SpawnFadeScreen(fadeDuration, 0f, FadeScreen.FadeType.OpaqueToTransparent, Color.black, true);
		GlobalPointer.gameManager.ComicModeDone();
	}
	
	#endregion
	
	private enum ComicState
	{
		NotEnabled = 0,
		FadingToComic,
		DisplayComic,
		FadingToGame,
	}
}
