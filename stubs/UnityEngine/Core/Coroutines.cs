// Stand-in for Unity's coroutines and yield instructions (Coroutine, YieldInstruction, WaitForSeconds, WaitForSecondsRealtime,
// WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil, WaitWhile, CustomYieldInstruction, AsyncOperation) and for
// MonoBehaviour.Invoke: the engine loop resumes them once a frame, after Update, by game time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// The engine loop here has no step after FixedUpdate for this. A coroutine that yields it
	/// resumes with the plain waits, after the next frame's Update, not right after FixedUpdate as
	/// in Unity.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float m_Until;
		public WaitForSecondsRealtime(float time) { m_Until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	/// A scene load or other background job; done when the engine loop has carried it out.
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		public bool isDone { get { return m_Done; } }
		/// <summary>
		/// Progress is only ever 0 or 1 in this stub, where Unity reports values in between while a
		/// load runs.
		/// </summary>
		public float progress { get { return m_Done ? 1f : 0f; } }
		public int priority { get; set; }
		/// <summary>
		/// The engine loop here never reads allowSceneActivation. A queued load finishes at the end
		/// of the frame even when this is false, where Unity holds the load unfinished until it is
		/// set back to true.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal object m_Wait;        // what the routine waits for
		internal int m_Frame;          // the first frame it may resume in
		internal float m_Until;        // WaitForSeconds: game time to resume at
		internal bool m_Done;
		internal Coroutine() { }
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> s_All = new List<Coroutine>();
		static int s_EndOfFrameDone = -1;   // the frame whose end-of-frame step has begun

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (owner.m_Destroyed || owner.m_GameObject.m_IsAsset || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			c.m_Stack.Push(routine);
			s_All.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_All)
			{
				if (c.m_Owner == (object)owner && !c.m_Done && match(c)) c.m_Done = true;
			}
		}

		/// Runs the routine up to its next yield and notes what it waits for.
		static void Step(Coroutine c)
		{
			while (!c.m_Done)
			{
				if (c.m_Stack.Count == 0) { Finish(c); return; }
				IEnumerator e = c.m_Stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					c.m_Done = true;
					return;
				}
				if (c.m_Done) return;
				if (!more) { c.m_Stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.m_Stack.Push(nested); continue; }
				c.m_Wait = y;
				int frame = EngineLoop.FrameCount;
				c.m_Frame = frame + 1;
				if (y is WaitForSeconds w) c.m_Until = Time.time + w.m_Seconds;
				else if (y is WaitForEndOfFrame) c.m_Frame = s_EndOfFrameDone == frame ? frame + 1 : frame;
				else if (y is Coroutine) c.m_Frame = frame;
				return;
			}
		}

		/// A routine that ends lets one that waits for it go on at once, as in Unity.
		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			for (int i = 0; i < s_All.Count; i++)
			{
				Coroutine w = s_All[i];
				if (!w.m_Done && w.m_Wait == (object)c && !w.m_Owner.m_Destroyed && w.m_Owner.m_GameObject.activeInHierarchy) Step(w);
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (EngineLoop.FrameCount < c.m_Frame || (c.m_Wait is WaitForEndOfFrame) != endOfFrame) return false;
			try
			{
				switch (c.m_Wait)
				{
					case WaitForSeconds _: return Time.time >= c.m_Until;
					case Coroutine other: return other.m_Done;
					case CustomYieldInstruction custom: return !custom.keepWaiting;
					case AsyncOperation op: return op.isDone;
					default: return true;
				}
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				c.m_Done = true;
				return false;
			}
		}

		/// Resumes the coroutines whose wait is over: after Update, or (endOfFrame) the WaitForEndOfFrame ones.
		internal static void Resume(bool endOfFrame)
		{
			if (endOfFrame) s_EndOfFrameDone = EngineLoop.FrameCount;
			for (int i = 0; i < s_All.Count; i++)
			{
				Coroutine c = s_All[i];
				if (c.m_Done) continue;
				if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy) { c.m_Done = true; continue; }
				if (Ready(c, endOfFrame)) Step(c);
			}
			s_All.RemoveAll(c => c.m_Done);
		}
	}

	internal static class Invokes
	{
		class Call { public MonoBehaviour owner; public string name; public float time; public float rate; public bool cancelled; }
		static readonly List<Call> s_All = new List<Call>();

		internal static void Add(MonoBehaviour owner, string name, float delay, float rate)
		{
			s_All.Add(new Call { owner = owner, name = name, time = Time.time + delay, rate = rate });
		}

		internal static void Cancel(MonoBehaviour owner, string name)
		{
			foreach (Call c in s_All)
			{
				if (c.owner == (object)owner && (name == null || c.name == name)) c.cancelled = true;
			}
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return s_All.Exists(c => !c.cancelled && c.owner == (object)owner && (name == null || c.name == name));
		}

		internal static void Run()
		{
			Call[] due = s_All.FindAll(c => !c.cancelled && c.time <= Time.time).ToArray();
			Array.Sort(due, (a, b) => a.time.CompareTo(b.time));
			foreach (Call c in due)
			{
				if (c.cancelled) continue;
				if (c.owner.m_Destroyed) { c.cancelled = true; continue; }
				if (c.rate > 0f) c.time += c.rate; else c.cancelled = true;
				Messages.CallByName(c.owner, c.name);
			}
			s_All.RemoveAll(c => c.cancelled || c.owner.m_Destroyed);
		}
	}
}
