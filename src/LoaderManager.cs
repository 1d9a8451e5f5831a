/*
 * Runs the loading scene. Other scripts set the static sceneToLoad, and optionally
 * initialLoadingProgressBar, then load the loader level. Start shows the starting bar value and
 * begins unloading unused assets. Once that finishes, Update starts an async load of the chosen
 * level and moves the bar from the start value toward 1 as it progresses. OnDisable resets both
 * statics, so each load request has to set them again.
 */
using UnityEngine;

public class LoaderManager : MonoBehaviour
{
    /// <summary>
    /// Static so it survives the scene change from whichever script requested the load; any value
    /// other than Title loads the main level.
    /// </summary>
    public static LoadingScene sceneToLoad = LoadingScene.Title;
    public static float initialLoadingProgressBar;

    public UISlider progressBar;

    private AsyncOperation asyncUnloader;
    private AsyncOperation asyncLoader;

    public enum LoadingScene { Title, MainGame};


	// Use this for initialization
	void Awake ()
    {
        // Clamped to 0..1 so the bar's remaining span, 1 minus this, is never negative.
        initialLoadingProgressBar = Mathf.Clamp01(initialLoadingProgressBar);
    }

    void OnEnable()
    {
        ApplicationManagerLogic applicationProbe = GlobalPointer.applicationManager;
        if (applicationProbe != null)
            applicationProbe = null;
    }

    void OnDisable()
    {
        LoaderManager.sceneToLoad = LoadingScene.Title;
        initialLoadingProgressBar = 0.0f;
    }

	// Use this for initialization
	void Start ()
    {
        if (progressBar)
            progressBar.sliderValue = initialLoadingProgressBar;

        // Loading waits until this unload completes; Update polls it.
        asyncUnloader = Resources.UnloadUnusedAssets();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (asyncUnloader != null)
        {
            if (asyncUnloader.isDone)
            {
                asyncUnloader = null;

                switch (sceneToLoad)
                {
                    case LoadingScene.Title:
                        // If the async call returns null, a blocking load is used instead;
                        // asyncLoader then stays null and the bar is no longer updated.
                        asyncLoader = Application.LoadLevelAsync(GlobalValues.titleScreenLevelName);
                        if (asyncLoader == null)
                        {
                            Application.LoadLevel(GlobalValues.titleScreenLevelName);
                        }
                        break;

                    default:
                    case LoadingScene.MainGame:
                        asyncLoader = Application.LoadLevelAsync(GlobalValues.mainLevelName);
                        if (asyncLoader == null)
                        {
                            Application.LoadLevel(GlobalValues.mainLevelName);
                        }
                        break;
                }
            }

            // Nothing else happens on a frame where the unloader is checked, including the frame
            // on which the load starts.
            return;
        }
        else if (asyncLoader != null)
        {
            if (progressBar != null)
            {
                // Maps load progress onto the span above the start value: with start 0.2 and
                // progress 0.5, Lerp gives 0.4, and adding 0.2 gives 0.6.
                float totalProgressBar = Mathf.Lerp(0.0f, 1.0f - LoaderManager.initialLoadingProgressBar, asyncLoader.progress)
                                        + LoaderManager.initialLoadingProgressBar;

                // The bar only moves forward, never back below its current value.
                if (totalProgressBar > progressBar.sliderValue)
                {
                    progressBar.sliderValue = totalProgressBar;
                }
            }
        }
	}
}
