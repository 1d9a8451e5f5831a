// Stand-in for Unity's MonoBehaviour: script messages found by name (see Messages below), Invoke timers
// on scaled time (they fire even while the component is disabled or its object inactive), and coroutines
// (yield null / WaitForSeconds / WaitForEndOfFrame / nested IEnumerator / Coroutine / AsyncOperation),
// which stop when the object is deactivated or destroyed. The frame loop itself is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool live;
		internal bool deferred;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.timeD + time });
		}

		public void CancelInvoke()
		{
			Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		}

		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.method == methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeFlag)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = this;
			co.routine = routine;
			Engine.coroutines.Add(co);
			co.Advance();
			return co;
		}

		internal void StopCoroutines()
		{
			foreach (Coroutine co in Engine.coroutines)
			{
				if (ReferenceEquals(co.owner, this))
				{
					co.finished = true;
				}
			}
			Engine.coroutines.RemoveAll(co => ReferenceEquals(co.owner, this));
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait
		{
			Frame, Seconds, EndOfFrame, Child, Async
		}

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool finished;
		internal Wait wait;
		internal int resumeFrame;
		internal double resumeTime;
		internal Coroutine child;
		internal Coroutine waiter;
		internal AsyncOperation operation;

		internal bool Ready
		{
			get
			{
				switch (wait)
				{
					case Wait.Frame:
						return Time.frameCount >= resumeFrame;
					case Wait.Seconds:
						return Engine.timeD >= resumeTime - 1e-6;
					case Wait.Child:
						return child == null || child.finished;
					case Wait.Async:
						return operation.isDone;
					default:
						return false;
				}
			}
		}

		// Runs the routine up to its next yield and records what it waits for.
		internal void Advance()
		{
			if (finished)
			{
				return;
			}
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Engine.ReportException(e);
				more = false;
			}
			if (finished)
			{
				return;
			}
			if (!more)
			{
				Finish();
				return;
			}
			object y = routine.Current;
			child = null;
			if (y is WaitForSeconds)
			{
				wait = Wait.Seconds;
				resumeTime = Engine.timeD + ((WaitForSeconds)y).seconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				wait = Wait.EndOfFrame;
			}
			else if (y is Coroutine || y is IEnumerator)
			{
				wait = Wait.Child;
				child = y as Coroutine ?? owner.StartCoroutine((IEnumerator)y);
				if (child != null && !child.finished)
				{
					child.waiter = this;
				}
			}
			else if (y is AsyncOperation)
			{
				wait = Wait.Async;
				operation = (AsyncOperation)y;
			}
			else
			{
				wait = Wait.Frame;
				resumeFrame = Time.frameCount + 1;
			}
		}

		void Finish()
		{
			finished = true;
			Engine.coroutines.Remove(this);
			Coroutine w = waiter;
			waiter = null;
			if (w != null && !w.finished && w.child == this)
			{
				w.Advance();
			}
		}
	}

	// Finds script messages by name (any visibility, inherited too, 0 or 1 parameter) and calls them.
	internal static class Messages
	{
		static Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo Find(Type type, string name)
		{
			Dictionary<string, MethodInfo> methods;
			if (!cache.TryGetValue(type, out methods))
			{
				methods = new Dictionary<string, MethodInfo>();
				cache[type] = methods;
			}
			MethodInfo found;
			if (methods.TryGetValue(name, out found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			methods[name] = found;
			return found;
		}

		// Calls the message on one behaviour; false if it has no such method.
		internal static bool Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null)
			{
				return false;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				object a = arg;
				if (a == null && ps[0].ParameterType.IsValueType)
				{
					a = Activator.CreateInstance(ps[0].ParameterType);
				}
				args = new object[] { a };
			}
			try
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator && mb.go.activeFlag)
				{
					mb.StartCoroutine((IEnumerator)result);
				}
			}
			catch (TargetInvocationException e)
			{
				Engine.ReportException(e.InnerException);
			}
			return true;
		}

		// SendMessage: every MonoBehaviour of an active object, enabled or not.
		internal static bool Send(GameObject go, string name, object arg)
		{
			if (!go.activeFlag || go.destroyed)
			{
				return false;
			}
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed)
				{
					received |= Call(mb, name, arg);
				}
			}
			return received;
		}
	}
}
