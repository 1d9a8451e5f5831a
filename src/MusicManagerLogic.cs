using UnityEngine;

/// <summary>
/// Plays the level's music in a loop while enabled and while the user's sound option is on.
/// </summary>
public class MusicManagerLogic : MonoBehaviour
{
	public AudioClip music;

	private AudioSource musicSource;
	private bool paused;

	void Awake()
	{
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.clip = music;
		musicSource.loop = true;
	}

	void OnDisable()
	{
		musicSource.Stop();
	}

	void Update()
	{
		bool soundIsOn = GlobalPointer.userDataManager.soundIsOn;
		musicSource.mute = !soundIsOn;
		if (soundIsOn && !paused && !musicSource.isPlaying)
		{
			musicSource.Play();
		}
	}

	public void PauseAudio()
	{
		paused = true;
		musicSource.Pause();
	}

	public void UnPauseAudio()
	{
		paused = false;
	}

	public void ResetAudio()
	{
		paused = false;
		musicSource.Stop();
	}
}
