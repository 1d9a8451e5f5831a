// Stand-in for Unity's MovieTexture, the desktop's movie: no picture is decoded. Play prints
// "movie: <name> (<duration> s)" (Engine.Output), the console's view of the film, and the movie then plays
// for its duration in real time (Time.realtimeSinceStartup), as the engine plays it whatever the time scale.
// Host API (no Unity counterpart): MovieTexture.Create(string name, float duration, AudioClip audioClip)
// makes a movie of that length in seconds with that sound track.
using System.Globalization;

namespace UnityEngine
{
	public sealed class MovieTexture : Texture
	{
		float durationSeconds;
		AudioClip sound;
		bool playing;
		float startTime;

		MovieTexture()
		{
		}

		public AudioClip audioClip
		{
			get { return sound; }
		}

		public bool isPlaying
		{
			get { return playing && Time.realtimeSinceStartup - startTime < durationSeconds; }
		}

		public void Play()
		{
			Engine.Output("movie: " + name + " (" + durationSeconds.ToString(CultureInfo.InvariantCulture) + " s)");
			playing = true;
			startTime = Time.realtimeSinceStartup;
		}

		public static MovieTexture Create(string name, float duration, AudioClip audioClip)
		{
			MovieTexture movie = new MovieTexture();
			movie.name = name;
			movie.durationSeconds = duration;
			movie.sound = audioClip;
			return movie;
		}
	}
}
