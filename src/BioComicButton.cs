/*
 * Shows a comic when the button is clicked, then hands the view back to the HUD. On a click it
 * picks a resource name from bioType, loads the prefab (cached per slot until the object is
 * disabled), instantiates it under GlobalPointer.uiComicPanel, and switches rendering from the HUD
 * cameras to the comic cameras. When the comic screen raises onComicsScreenDone, or when loading
 * fails, endDisplayNextFrame is set. The next Update then destroys the screen, unloads its atlas
 * textures, restores the HUD cameras and returns to WaitingForPress, which lets the next click
 * through.
 */
using UnityEngine;

public class BioComicButton : MonoBehaviour
{
	public enum ComicState
	{
		WaitingForPress,
		DisplayComic,
	}

	public float fadeDuration = 0.3f;
	[HideInInspector]
	public UserDataManager.UnlockedBioType bioType = UserDataManager.UnlockedBioType.SquirtGun;
	public string[] comicResourceName;
	[HideInInspector]
	public ComicState currentState = ComicState.WaitingForPress;
	public Camera hudCamera;
	public Camera comicCamera;

	/// <summary>
	/// UICamera components taken from the two cameras in OnEnable; they are switched on and off
	/// together with their cameras.
	/// </summary>
	private UICamera hudUICamera;
	private UICamera comicUICamera;

	private ComicsScreen currentDisplayedComicsScreen;
	/// <summary>
	/// Kept parallel to comicResourceName and indexed by GetComicIndex; a null entry means that
	/// slot has not been loaded yet.
	/// </summary>
	private GameObject[] loadedComicScreenPrefabs;
	
	/// <summary>
	/// Set when a comic finishes or cannot be shown; Update does the teardown one frame later and
	/// then clears it.
	/// </summary>
	private bool endDisplayNextFrame;

	// Use this for initialization
	void Awake()
	{
	}

	void OnEnable()
	{
		if(hudCamera)
		{
			hudUICamera = hudCamera.GetComponent<UICamera>();
		}
		
		if(comicCamera)
		{
			comicUICamera = comicCamera.GetComponent<UICamera>();
		}

		// The array is rebuilt on every enable, so its length always matches the current
		// comicResourceName.
		loadedComicScreenPrefabs = new GameObject[comicResourceName.Length];
		for(int index = 0; index < loadedComicScreenPrefabs.Length; index++)
		{
			loadedComicScreenPrefabs[index] = null;
		}

		currentState = ComicState.WaitingForPress;
	}

	void OnDisable()
	{
		for(int index = 0; index < loadedComicScreenPrefabs.Length; index++)
		{
			loadedComicScreenPrefabs[index] = null;
		}
		
		currentDisplayedComicsScreen = null;
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{		
		// The teardown also runs when no screen was created (failed load), in which case it only
		// restores the cameras and the state.
		if(endDisplayNextFrame)
		{
			// Destroy loaded comic panel
			if(currentDisplayedComicsScreen)
			{
				UISprite[] allSprites = currentDisplayedComicsScreen.comicSprites;
				
				// Remove reference of comic panel to avoid issue during destory
				Texture2D[] atlasTextures = new Texture2D[allSprites.Length];
				for(int index = 0; index < allSprites.Length; index++)
				{
					// Each atlas texture is captured before the sprite references are dropped and
					// the screen is destroyed, so it can still be unloaded afterwards.
					atlasTextures[index] = allSprites[index].atlas.spriteMaterial.mainTexture as Texture2D;
					allSprites[index] = null;
				}

				// Delete comics screen
				Destroy(currentDisplayedComicsScreen.gameObject);
				currentDisplayedComicsScreen = null;

				// Unload Texture to free memory
				for(int index = 0; index < atlasTextures.Length; index++)
				{
					Resources.UnloadAsset(atlasTextures[index]);
					atlasTextures[index] = null;
				}
			}
			
			// Got to pause main menu
			endDisplayNextFrame = false;
			if(hudCamera)
			{
				hudCamera.enabled = true;
			}
			if(hudUICamera)
			{
				hudUICamera.enabled = true;
			}
			
			if(comicCamera)
			{
				comicCamera.enabled = false;
			}
			if(comicUICamera)
			{
				comicUICamera.enabled = false;
			}
			
			currentState = ComicState.WaitingForPress;
		}
	}

	void OnClick()
	{
		// Clicks are ignored while a comic is showing, and also when either camera or the comic
		// panel root is missing.
		if(hudCamera && comicCamera && GlobalPointer.uiComicPanel && currentState == ComicState.WaitingForPress)
		{
			// Load and display screen
			if(comicResourceName == null || comicResourceName.Length == 0)
			{
				// End comic display right away
				return;
			}

			// Find index
			int comicIndex = GetComicIndex();
					
			GameObject prefabToUse = loadedComicScreenPrefabs[comicIndex];
			GameObject comicScreenPanel = null;

			// Load comics if not already loaded
			if(prefabToUse == null)
			{	
				// Resources.Load yields null for a missing name; the failure is then handled by
				// the endDisplayNextFrame branch below.
				prefabToUse = Resources.Load(comicResourceName[comicIndex], typeof(GameObject)) as GameObject;
			
				if(prefabToUse)
				{
					loadedComicScreenPrefabs[comicIndex] = prefabToUse;
				}
			}
			
			if(prefabToUse)
			{
				comicScreenPanel = Instantiate(prefabToUse) as GameObject;	
			}
			
			if(comicScreenPanel)
			{
				// Add it, test it, and move it around
				currentDisplayedComicsScreen = comicScreenPanel.GetComponent<ComicsScreen>();
				if(currentDisplayedComicsScreen != null)
				{
					// Reset all sprite to force a new sprite material texture instead of 
					// using the shared material
					UISprite[] allSprites = currentDisplayedComicsScreen.comicSprites;
					foreach(UISprite aSprite in allSprites)
					{
						Texture2D mainTexture = aSprite.atlas.spriteMaterial.mainTexture as Texture2D;
						aSprite.atlas.spriteMaterial.mainTexture = null;
						aSprite.atlas.spriteMaterial.mainTexture = mainTexture;
					}
					
					// Parenting first and then resetting the local transform places the comic at
					// the root's origin, unrotated and at unit scale.
					comicScreenPanel.transform.parent = GlobalPointer.uiComicPanel.transform;
					comicScreenPanel.transform.localPosition = Vector3.zero;
					comicScreenPanel.transform.localRotation = Quaternion.identity;
					comicScreenPanel.transform.localScale = Vector3.one;
					
					// This handler is removed again in OnComicsScreenDone, so one screen triggers
					// one teardown.
					currentDisplayedComicsScreen.onComicsScreenDone += OnComicsScreenDone;
					currentState = ComicState.DisplayComic;
					
					// Go to comic camera
					if(hudCamera)
					{
						hudCamera.enabled = false;
					}
					if(hudUICamera)
					{
						hudUICamera.enabled = false;
					}
					if(comicCamera)
					{
						comicCamera.enabled = true;
					}
					if(comicUICamera)
					{
						comicUICamera.enabled = true;
					}
				}
				else
				{
					// A prefab without a ComicsScreen component is discarded at once, and the
					// camera and state reset happens next frame.
					Destroy(comicScreenPanel);
					endDisplayNextFrame = true;
				}
			}
			else
			{
				endDisplayNextFrame = true;
			}
		}
	}

	/// <summary>
	/// Maps the bio type to a comic slot; any type not listed falls back to 0. The result is
	/// clamped to the last valid slot, so with 4 resource names FinalBoss (5) becomes 3.
	/// </summary>
	int GetComicIndex()
	{
		int comicIndex = 0;
		switch (bioType)
		{
		case UserDataManager.UnlockedBioType.SquirtGun:
			comicIndex = 0;
			break;
			
		case UserDataManager.UnlockedBioType.PizzaGuy:
			comicIndex = 1;
			break;
			
		case UserDataManager.UnlockedBioType.Carriage:
			comicIndex = 2;
			break;
			
		case UserDataManager.UnlockedBioType.Helicopter:
			comicIndex = 3;
			break;
			
		case UserDataManager.UnlockedBioType.FoodTruck:
			comicIndex = 4;
			break;
			
		case UserDataManager.UnlockedBioType.FinalBoss:
			comicIndex = 5;
			break;
		}

		return Mathf.Clamp(comicIndex, 0, comicResourceName.Length-1);
	}
	
	public void OnComicsScreenDone()
	{
		// Teardown is only scheduled while a comic is displayed; calls in any other state do
		// nothing.
		if(currentState == ComicState.DisplayComic)
		{
			// To avoid alot of switching camera issues, let's delete the panel next frame
			currentDisplayedComicsScreen.onComicsScreenDone -= OnComicsScreenDone;
			endDisplayNextFrame = true;
		}
	}
}
