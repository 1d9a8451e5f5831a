using UnityEngine;

/// <summary>
/// The movie scene's only script: plays the intro movie full screen, then goes on to the title
/// through the loader scene.
/// </summary>
public class MoviePlayer : MonoBehaviour {

	public string introMovieName = "Intro.mp4";

	void Start()
	{
		// The engine holds the game while the movie plays, so the next Update comes after its end.
		Handheld.PlayFullScreenMovie(introMovieName,
		                             Color.black,
		                             FullScreenMovieControlMode.CancelOnInput,
		                             FullScreenMovieScalingMode.AspectFill);

		// The title then skips its own movie state.
		GlobalPointer.userDataManager.alreadyPlayedIntroMovie = true;
	}

	void Update()
	{
		LoaderManager.sceneToLoad = LoaderManager.LoadingScene.Title;
		Application.LoadLevel(GlobalValues.loaderScreenLevelName);
	}
}
