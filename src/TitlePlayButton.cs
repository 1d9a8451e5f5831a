/*
 * Starts play on click through the title manager. With no manager assigned, which Awake reports as
 * an error, it falls back to loading the main game through the loader scene directly.
 */
using UnityEngine;

public class TitlePlayButton : MonoBehaviour
{

	public TitleScreenManager titleManager ;

	// Use this for initialization
	void Awake ()
	{
		if (!titleManager) 
		{
			Debug.LogError("titleManager need to be set!", gameObject);
		}


	}

    void OnClick()
    {
        if (titleManager)
        {
            titleManager.PlayButtonPressed();
        }
        else
        {
            LoaderManager.sceneToLoad = LoaderManager.LoadingScene.MainGame;
            Application.LoadLevel(GlobalValues.loaderScreenLevelName);
        }
    }
}
