// Stand-in for Unity's audio: AudioClip, AudioSource and AudioListener. No sound is made; a source only
// keeps its play state. A source that is playing stays playing for its clip's length (forever when
// looping), counted in unscaled frame time, and holds still while AudioListener.pause is set.
// Pause keeps the position and a later Play resumes from it. Deactivating the object or disabling the
// source stops it, as in Unity.
// Host API (no Unity counterpart): AudioClip.Create(string name, float length) makes a clip of that
// length in seconds.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float lengthSeconds;

		AudioClip()
		{
		}

		public float length
		{
			get { return lengthSeconds; }
		}

		public static AudioClip Create(string name, float length)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.lengthSeconds = length;
			return clip;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;

		bool playing;
		bool paused;
		float position;
		int seenFrame = -10;

		public bool isPlaying
		{
			get
			{
				Sync();
				return playing && Live;
			}
		}

		public void Play()
		{
			Sync();
			if (clip == null || !Live)
			{
				return;
			}
			if (!paused)
			{
				position = 0f;
			}
			paused = false;
			playing = true;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			position = 0f;
		}

		public void Pause()
		{
			Sync();
			if (playing)
			{
				playing = false;
				paused = true;
			}
		}

		// A one-shot does not change the source's own clip or play state.
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		bool Live
		{
			get { return !destroyed && enabled && go.activeFlag && !go.isAsset; }
		}

		// A live source not ticked in the last frame (the one before the current frame, or the last frame
		// when called between frames) was inactive or disabled until now, or is new: Unity stopped it.
		void Sync()
		{
			if (!Live)
			{
				return;
			}
			if (seenFrame < (Engine.inFrame ? Time.frameCount - 1 : Time.frameCount))
			{
				Stop();
			}
			seenFrame = Time.frameCount;
		}

		internal override void OnEngineFrame()
		{
			Sync();
			if (!playing || AudioListener.pause)
			{
				return;
			}
			if (clip == null)
			{
				Stop();
				return;
			}
			position += Engine.StepSeconds;
			if (position >= clip.length)
			{
				if (loop && clip.length > 0f)
				{
					position %= clip.length;
				}
				else
				{
					Stop();
				}
			}
		}

		internal override void OnCloned()
		{
			Stop();
			seenFrame = -10;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;

		internal static void ResetStatics()
		{
			volume = 1f;
			pause = false;
		}
	}
}
