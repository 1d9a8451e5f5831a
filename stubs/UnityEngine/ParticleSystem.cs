// Stand-in for Unity's ParticleSystem: no particles, only the timing. Once playing the system emits for
// `duration` seconds (forever when `loop`) and its last particles live `startLifetime` more, so IsAlive is
// true for duration + startLifetime (scaled time). Stop ends the emission (the particles already out
// still live startLifetime). With playOnAwake (Unity's default) the system plays when its object becomes
// active (new, instantiated or reactivated). Stop and IsAlive act on the child systems too, as Unity's
// default withChildren does.
using System;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startLifetime = 5f;
		public bool loop = true;
		public bool playOnAwake = true;

		bool emitting;
		float time;
		float particlesEnd;
		int seenFrame = -10;

		public void Stop()
		{
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
			{
				ps.StopSelf();
			}
		}

		public bool IsAlive()
		{
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
			{
				if (ps.AliveSelf())
				{
					return true;
				}
			}
			return false;
		}

		void PlaySelf()
		{
			Sync();
			if (emitting)
			{
				return;
			}
			particlesEnd = Math.Max(particlesEnd - time, startLifetime);
			time = 0f;
			emitting = true;
		}

		void StopSelf()
		{
			Sync();
			if (emitting)
			{
				emitting = false;
				particlesEnd = time + startLifetime;
			}
		}

		bool AliveSelf()
		{
			Sync();
			return Live && (emitting || time < particlesEnd);
		}

		bool Live
		{
			get { return !destroyed && go.activeFlag && !go.isAsset; }
		}

		// A live system not ticked in the last frame (the one before the current frame, or the last frame
		// when called between frames) was inactive until now, or is new: Unity cleared it, and plays it
		// again if playOnAwake.
		void Sync()
		{
			if (!Live)
			{
				return;
			}
			if (seenFrame < (Engine.inFrame ? Time.frameCount - 1 : Time.frameCount))
			{
				emitting = false;
				time = 0f;
				particlesEnd = 0f;
				seenFrame = Time.frameCount;
				if (playOnAwake)
				{
					PlaySelf();
				}
			}
			seenFrame = Time.frameCount;
		}

		internal override void OnEngineFrame()
		{
			Sync();
			time += Time.deltaTime;
			if (emitting)
			{
				if (!loop && time >= duration)
				{
					emitting = false;
					particlesEnd = duration + startLifetime;
				}
				else
				{
					particlesEnd = time + startLifetime;
				}
			}
		}

		internal override void OnCloned()
		{
			emitting = false;
			time = 0f;
			particlesEnd = 0f;
			seenFrame = -10;
		}
	}
}
