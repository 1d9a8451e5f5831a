using UnityEngine;

/// <summary>
/// The movie scene's only script: plays the intro movie (shown by the scene's screen, whose material
/// holds it) with its sound, then goes on to the title through the loader scene.
/// </summary>
public class MoviePlayer : MonoBehaviour {

	public MovieTexture introMovie;

	void Start()
	{
		introMovie.Play();
		AudioSource sound = GetComponent<AudioSource>();
		sound.clip = introMovie.audioClip;
		sound.Play();

		// The title then skips its own movie state.
		GlobalPointer.userDataManager.alreadyPlayedIntroMovie = true;
	}

	void Update()
	{
		if (!introMovie.isPlaying)
		{
			LoaderManager.sceneToLoad = LoaderManager.LoadingScene.Title;
			Application.LoadLevel(GlobalValues.loaderScreenLevelName);
		}
	}
}
