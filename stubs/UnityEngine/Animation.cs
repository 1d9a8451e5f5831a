// Stand-in for Unity's legacy Animation component, AnimationState, AnimationClip and AnimationEvent. Clips are
// blank placeholders: they move nothing, they only have a name, a length, a wrap mode and events. Each frame
// (Component.OnEngineFrame) every enabled state's time advances by Time.deltaTime x speed; events whose time
// is passed are sent as messages to the Animation's object; a state that plays once is stopped (disabled and
// rewound) at its end, Loop and PingPong go on, ClampForever stays enabled past the end (normalizedTime > 1).
// CrossFade behaves like Play (no blending); queued plays start when the states of their layer have stopped.
// A queued play is a copy in Unity, never the state itself: here a state played at once drops its queued
// plays, so that stopping it later does not start it again.
// The default clip plays on the component's first frame if playAutomatically and nothing was played or
// stopped before.
//
// Host API (the player builds clips in code):
//   AnimationClip clip = new AnimationClip();
//   clip.name = "Run"; clip.length = 1.2f;          // `length` has a setter here (read-only in Unity)
//   clip.wrapMode = WrapMode.Loop;
//   clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "OnStep", intParameter = 1 });
//   animation.AddClip(clip, clip.name); animation.clip = clip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1
	}

	public sealed class AnimationEvent
	{
		public float time { get; set; }

		public string functionName { get; set; }

		public int intParameter { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		internal List<AnimationEvent> events = new List<AnimationEvent>();

		public float length { get; set; }

		public WrapMode wrapMode { get; set; }

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(evt);
			events.Sort((x, y) => x.time.CompareTo(y.time));
		}
	}

	public sealed class AnimationState
	{
		internal Animation owner;
		internal bool hasWrapMode;
		internal WrapMode ownWrapMode;
		// Set when the time was placed (play from the start, rewind, time set): an event exactly there fires.
		internal bool fromStart;
		bool on;
		float timeValue;

		public string name { get; internal set; }

		public AnimationClip clip { get; internal set; }

		public float speed { get; set; } = 1f;

		public float weight { get; set; }

		public int layer { get; set; }

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		public bool enabled
		{
			get { return on; }
			set
			{
				if (value && !on)
				{
					fromStart = true;
				}
				on = value;
			}
		}

		public float time
		{
			get { return timeValue; }
			set
			{
				timeValue = value;
				fromStart = true;
			}
		}

		public float normalizedTime
		{
			get
			{
				float len = length;
				if (len <= 0f)
				{
					return timeValue > 0f ? 1f : 0f;
				}
				return timeValue / len;
			}
			set { time = value * length; }
		}

		// The state's own mode if set, else the clip's, else the Animation's.
		public WrapMode wrapMode
		{
			get
			{
				if (hasWrapMode)
				{
					return ownWrapMode;
				}
				if (clip != null && clip.wrapMode != WrapMode.Default)
				{
					return clip.wrapMode;
				}
				return owner != null ? owner.wrapMode : WrapMode.Default;
			}
			set
			{
				hasWrapMode = true;
				ownWrapMode = value;
			}
		}

		// A fresh state for the same clip and name, as an instantiated copy gets in Unity (runtime values such as
		// time, layer, speed and wrap mode are not serialized).
		// As Unity's TrackedReference: false for null or once its Animation is destroyed.
		public static implicit operator bool(AnimationState s)
		{
			return !ReferenceEquals(s, null) && (ReferenceEquals(s.owner, null) || !s.owner.destroyed);
		}

		internal AnimationState Copy(Animation newOwner)
		{
			return new AnimationState { owner = newOwner, name = name, clip = clip };
		}

		internal void Stop()
		{
			on = false;
			timeValue = 0f;
		}

		// Advances the time by dt, fires the events passed and applies the wrap mode at the end.
		internal void Advance(float dt)
		{
			float prev = timeValue;
			float next = prev + dt;
			bool inclusive = fromStart;
			fromStart = false;
			timeValue = next;
			float len = length;
			WrapMode mode = wrapMode;
			bool wraps = mode == WrapMode.Loop || mode == WrapMode.PingPong;
			if (clip != null && clip.events.Count > 0 && next >= prev)
			{
				FireEvents(prev, next, inclusive, len, mode);
			}
			if (!wraps && mode != WrapMode.ClampForever && next >= len && enabled && timeValue == next)
			{
				Stop();
			}
		}

		void FireEvents(float prev, float next, bool inclusive, float len, WrapMode mode)
		{
			bool wraps = (mode == WrapMode.Loop || mode == WrapMode.PingPong) && len > 0f;
			if (!wraps)
			{
				float end = mode == WrapMode.ClampForever ? next : Math.Min(next, len);
				foreach (AnimationEvent e in clip.events.ToArray())
				{
					if (Passed(e.time, prev, end, inclusive) && e.time <= len)
					{
						owner.Fire(e);
					}
				}
				return;
			}
			int first = (int)Math.Floor(prev / len);
			int last = (int)Math.Floor(next / len);
			for (int cycle = first; cycle <= last; cycle++)
			{
				foreach (AnimationEvent e in clip.events.ToArray())
				{
					float local = mode == WrapMode.PingPong && (cycle & 1) != 0 ? len - e.time : e.time;
					float t = cycle * len + local;
					if (Passed(t, prev, next, inclusive))
					{
						owner.Fire(e);
					}
				}
			}
		}

		static bool Passed(float t, float prev, float next, bool inclusive)
		{
			return (t > prev || (inclusive && t == prev)) && t <= next;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		class Queued
		{
			internal AnimationState state;
		}

		List<AnimationState> states = new List<AnimationState>();
		List<Queued> queue = new List<Queued>();
		AnimationClip defaultClip;
		WrapMode mode;
		// False until the first frame or an explicit play/stop: then playAutomatically has had its chance.
		bool autoPlayDone;

		public bool playAutomatically { get; set; } = true;

		public AnimationCullingType cullingType { get; set; }

		// The default clip; setting one that has no state adds it under the clip's name.
		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && StateOf(value) == null && this[value.name] == null)
				{
					AddClip(value, value.name);
				}
			}
		}

		// Also sets the wrap mode of every existing state, as in Unity.
		public WrapMode wrapMode
		{
			get { return mode; }
			set
			{
				mode = value;
				foreach (AnimationState s in states)
				{
					s.wrapMode = value;
				}
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
				{
					if (s.name == name)
					{
						return s;
					}
				}
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
				{
					if (s.enabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null)
			{
				s = new AnimationState { owner = this, name = newName };
				states.Add(s);
			}
			s.clip = clip;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play()
		{
			if (defaultClip == null)
			{
				return false;
			}
			AnimationState s = StateOf(defaultClip);
			return s != null && Play(s.name, PlayMode.StopSameLayer);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		// Stops the other states of the layer (or all) and enables this one from its current time (a stopped
		// state was rewound to 0).
		public bool Play(string animation, PlayMode mode)
		{
			autoPlayDone = true;
			AnimationState s = this[animation];
			if (s == null)
			{
				return false;
			}
			queue.RemoveAll(q => q.state == s);
			StartState(s, mode == PlayMode.StopAll);
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation, PlayMode.StopSameLayer);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength)
		{
			return CrossFadeQueued(animation, fadeLength, QueueMode.CompleteOthers);
		}

		// PlayNow restarts the state at once; CompleteOthers starts it from 0 once no state of its layer is playing.
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			autoPlayDone = true;
			AnimationState s = this[animation];
			if (s == null)
			{
				return null;
			}
			if (queue == QueueMode.PlayNow)
			{
				s.Stop();
				StartState(s, false);
			}
			else
			{
				this.queue.Add(new Queued { state = s });
				StartQueued();
			}
			return s;
		}

		public void Stop()
		{
			autoPlayDone = true;
			queue.Clear();
			foreach (AnimationState s in states)
			{
				s.Stop();
			}
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
			{
				s.Stop();
			}
		}

		public void Rewind()
		{
			foreach (AnimationState s in states)
			{
				s.time = 0f;
			}
		}

		public void Rewind(string name)
		{
			AnimationState s = this[name];
			if (s != null)
			{
				s.time = 0f;
			}
		}

		// Applies the current pose: nothing to do, clips move nothing.
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return states.ToArray().GetEnumerator();
		}

		internal override void OnEngineFrame()
		{
			if (!autoPlayDone)
			{
				autoPlayDone = true;
				if (playAutomatically && defaultClip != null)
				{
					Play();
				}
			}
			float dt = Time.deltaTime;
			foreach (AnimationState s in states.ToArray())
			{
				if (s.enabled && !destroyed && gameObject.activeFlag)
				{
					s.Advance(dt * s.speed);
				}
			}
			StartQueued();
		}

		// The copy gets its own, fresh states (stopped, at 0) and plays automatically again.
		internal override void OnCloned()
		{
			List<AnimationState> copies = new List<AnimationState>();
			foreach (AnimationState s in states)
			{
				copies.Add(s.Copy(this));
			}
			states = copies;
			queue = new List<Queued>();
			autoPlayDone = false;
		}

		AnimationState StateOf(AnimationClip c)
		{
			foreach (AnimationState s in states)
			{
				if (s.clip == c)
				{
					return s;
				}
			}
			return null;
		}

		void StartState(AnimationState s, bool stopAll)
		{
			foreach (AnimationState other in states)
			{
				if (other != s && (stopAll || other.layer == s.layer))
				{
					other.Stop();
				}
			}
			s.enabled = true;
			s.weight = 1f;
		}

		// Starts, in order, the queued states whose layer has nothing playing.
		void StartQueued()
		{
			foreach (Queued q in queue.ToArray())
			{
				bool busy = false;
				foreach (AnimationState s in states)
				{
					if (s.enabled && s.layer == q.state.layer)
					{
						busy = true;
					}
				}
				if (!busy)
				{
					queue.Remove(q);
					q.state.Stop();
					StartState(q.state, false);
				}
			}
		}

		// Sends the event to the scripts of this object, with the argument each receiving method takes: the event
		// itself or its intParameter (as an int or an enum); any other parameter gets its default.
		internal void Fire(AnimationEvent e)
		{
			GameObject target = gameObject;
			if (target == null || !target.activeFlag || string.IsNullOrEmpty(e.functionName))
			{
				return;
			}
			foreach (Component c in target.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
				{
					continue;
				}
				MethodInfo m = Messages.Find(mb.GetType(), e.functionName);
				if (m == null)
				{
					continue;
				}
				ParameterInfo[] ps = m.GetParameters();
				Messages.Call(mb, e.functionName, ps.Length == 0 ? null : Argument(e, ps[0].ParameterType));
			}
		}

		static object Argument(AnimationEvent e, Type type)
		{
			if (type == typeof(AnimationEvent))
			{
				return e;
			}
			if (type == typeof(int))
			{
				return e.intParameter;
			}
			if (type.IsEnum)
			{
				return Enum.ToObject(type, e.intParameter);
			}
			return null;
		}
	}
}
