using UnityEngine;

/// <summary>
/// Plays the level's sound effects, and keeps every sound silent while the user's sound option is
/// off. Registers itself with GlobalPointer, which holds no other way to find it.
/// </summary>
public class AudioListenerManager : MonoBehaviour
{
	public float initialSFXVolume = 1.0f;

	private AudioSource sfxSource;

	void Awake()
	{
		GlobalPointer.audioListenerManager = this;
		sfxSource = gameObject.AddComponent<AudioSource>();
		ApplySoundOption();
	}

	void OnDestroy()
	{
		if (GlobalPointer.audioListenerManager == this)
		{
			GlobalPointer.audioListenerManager = null;
		}
	}

	void Update()
	{
		ApplySoundOption();
	}

	void ApplySoundOption()
	{
		AudioListener.volume = GlobalPointer.userDataManager.soundIsOn ? 1.0f : 0.0f;
	}

	public void PlaySFX(AudioClip clip)
	{
		if (clip)
		{
			sfxSource.PlayOneShot(clip, initialSFXVolume);
		}
	}
}
