// Stand-in for Unity's animation classes: Keyframe/AnimationCurve (evaluated for real, Hermite as in Unity), Animator
// (keeps its parameters and the state last played; a state runs in game time, one second a loop, scaled by speed),
// AnimatorStateInfo, RuntimeAnimatorController, legacy Animation/AnimationState, AnimationClip.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Animation types that hold state without posing anything: curves evaluate their keys, while
	/// Animator and legacy Animation only track parameters, the current state and elapsed game
	/// time, and never move a transform.
	/// </summary>
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
		public float inWeight { get; set; }
		public float outWeight { get; set; }
		public int tangentMode { get; set; }

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) : this()
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
			inWeight = outWeight = 1f / 3f;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve() { m_Keys = new Keyframe[0]; }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public WrapMode preWrapMode { get; set; }
		public WrapMode postWrapMode { get; set; }

		/// A copy of the keys, sorted by time (as Unity keeps them).
		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set
			{
				var k = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
				Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
				m_Keys = k;
			}
		}
		public int length { get { return m_Keys.Length; } }
		public Keyframe this[int index] { get { return m_Keys[index]; } }

		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		public int AddKey(Keyframe key)
		{
			foreach (var k in m_Keys) if (k.time == key.time) return -1;
			var list = new List<Keyframe>(m_Keys) { key };
			list.Sort((a, b) => a.time.CompareTo(b.time));
			m_Keys = list.ToArray();
			return list.FindIndex(k => k.time == key.time);
		}
		public int MoveKey(int index, Keyframe key)
		{
			var list = new List<Keyframe>(m_Keys);
			list.RemoveAt(index);
			m_Keys = list.ToArray();
			return AddKey(key);
		}
		public void RemoveKey(int index)
		{
			var list = new List<Keyframe>(m_Keys);
			list.RemoveAt(index);
			m_Keys = list.ToArray();
		}
		/// <summary>
		/// The weight argument is ignored here, unlike Unity, which uses it to smooth the tangents;
		/// here both tangents become the slope between the neighbouring keys, and the first and
		/// last keys are left unchanged.
		/// </summary>
		public void SmoothTangents(int index, float weight)
		{
			if (index <= 0 || index >= m_Keys.Length - 1) return;
			var k = (Keyframe[])m_Keys.Clone();
			Keyframe a = k[index - 1], c = k[index + 1];
			float t = (c.value - a.value) / (c.time - a.time);
			k[index].inTangent = t; k[index].outTangent = t;
			m_Keys = k;
		}

		public float Evaluate(float time)
		{
			var k = m_Keys;
			if (k.Length == 0) return 0f;
			if (k.Length == 1) return k[0].value;
			float start = k[0].time, end = k[k.Length - 1].time, span = end - start;
			if (time < start) time = Wrap(time, start, span, preWrapMode);
			else if (time > end) time = Wrap(time, start, span, postWrapMode);
			if (time <= start) return k[0].value;
			if (time >= end) return k[k.Length - 1].value;
			int i = 1;
			while (i < k.Length - 1 && k[i].time < time) i++;
			Keyframe k0 = k[i - 1], k1 = k[i];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float u = (time - k0.time) / dt, u2 = u * u, u3 = u2 * u;
			return (2f * u3 - 3f * u2 + 1f) * k0.value + (u3 - 2f * u2 + u) * dt * k0.outTangent
				+ (-2f * u3 + 3f * u2) * k1.value + (u3 - u2) * dt * k1.inTangent;
		}
		static float Wrap(float time, float start, float span, WrapMode mode)
		{
			if (span <= 0f) return start;
			switch (mode)
			{
				case WrapMode.Loop: return start + Mathf.Repeat(time - start, span);
				case WrapMode.PingPong: return start + Mathf.PingPong(time - start, span);
				default: return time;
			}
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
			float t = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
		public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
		{
			return new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
		}
	}

	/// Internal helpers shared by the animation stand-ins.
	static class AnimHash
	{
		static readonly uint[] s_Table = MakeTable();
		static uint[] MakeTable()
		{
			var t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			return t;
		}
		public static uint Crc32(byte[] data, int offset, int count, uint crc = 0)
		{
			crc ^= 0xFFFFFFFFu;
			for (int i = offset; i < offset + count; i++) crc = s_Table[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
		public static readonly Dictionary<int, string> Names = new Dictionary<int, string>();
		public static int Hash(string name)
		{
			if (name == null) name = "";
			var b = System.Text.Encoding.UTF8.GetBytes(name);
			int h = (int)Crc32(b, 0, b.Length);
			lock (Names) Names[h] = name;
			return h;
		}
	}

	public class RuntimeAnimatorController : Object
	{
		/// <summary>
		/// This is always empty in this stub, unlike Unity, which lists the clips that the
		/// controller uses.
		/// </summary>
		public AnimationClip[] animationClips { get { return new AnimationClip[0]; } }
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
	}

	public struct AnimatorStateInfo
	{
		internal int m_Name, m_Path, m_Tag;
		internal float m_Time, m_Length, m_Speed;
		internal bool m_Loop;

		public bool IsName(string name)
		{
			int h = Animator.StringToHash(name);
			return h == m_Name || h == m_Path;
		}
		public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_Tag; }
		public int fullPathHash { get { return m_Path; } }
		public int nameHash { get { return m_Path; } }
		public int shortNameHash { get { return m_Name; } }
		public int tagHash { get { return m_Tag; } }
		public float normalizedTime { get { return m_Time; } }
		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } }
		/// <summary>
		/// This is fixed at 1 in this stub, unlike Unity, which reports the speed multiplier
		/// parameter.
		/// </summary>
		public float speedMultiplier { get { return 1f; } }
		public bool loop { get { return m_Loop; } }
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; set; }
		public float weight { get; set; }
	}

	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	public class AnimatorControllerParameter
	{
		public string name { get; set; }
		public int nameHash { get { return Animator.StringToHash(name); } }
		public AnimatorControllerParameterType type { get; set; }
		public float defaultFloat { get; set; }
		public int defaultInt { get; set; }
		public bool defaultBool { get; set; }
	}

	/// Keeps its parameters and the state last played. With no state machine, a played state runs in game time while
	/// the Animator is enabled and active: normalizedTime grows by speed per second (a state is taken as one second long).
	public class Animator : Behaviour
	{
		const float StateLength = 1f;
		// Copied on write, so a copy made by Instantiate never shares changes with its original.
		Dictionary<int, object> m_Params = new Dictionary<int, object>();
		Dictionary<int, int> m_ParamTypes = new Dictionary<int, int>();
		RuntimeAnimatorController m_Controller = new RuntimeAnimatorController { name = "Controller" };
		int m_StateName, m_StatePath;
		float m_StateTime;
		float m_LastTime = float.NaN;
		float m_Speed = 1f;

		public static int StringToHash(string name) { return AnimHash.Hash(name); }

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set
			{
				m_Controller = value;
				// A new controller starts again from its default state with default parameters.
				m_Params = new Dictionary<int, object>();
				m_ParamTypes = new Dictionary<int, int>();
				m_StateName = m_StatePath = 0;
				m_StateTime = 0f;
				m_LastTime = Time.time;
			}
		}
		public float speed { get { return m_Speed; } set { Sync(); m_Speed = value; } }
		public float playbackTime { get; set; }
		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public bool keepAnimatorControllerStateOnDisable { get; set; }
		public bool isInitialized { get { return m_Controller != null; } }
		public bool hasBoundPlayables { get { return m_Controller != null; } }
		public int layerCount { get { return m_Controller != null ? 1 : 0; } }
		/// <summary>
		/// This counts only the parameters that have been set since the last controller change,
		/// unlike Unity, which counts every parameter that the controller declares.
		/// </summary>
		public int parameterCount { get { return m_Params.Count; } }
		public Avatar avatar { get; set; }
		public AnimatorControllerParameter[] parameters
		{
			get
			{
				var list = new List<AnimatorControllerParameter>();
				foreach (var kv in m_Params)
				{
					string n; AnimHash.Names.TryGetValue(kv.Key, out n);
					var p = new AnimatorControllerParameter { name = n ?? "", type = (AnimatorControllerParameterType)m_ParamTypes[kv.Key] };
					if (kv.Value is float f) p.defaultFloat = f; else if (kv.Value is int i) p.defaultInt = i; else if (kv.Value is bool b) p.defaultBool = b;
					list.Add(p);
				}
				return list.ToArray();
			}
		}

		void Sync()
		{
			float now = Time.time;
			if (!float.IsNaN(m_LastTime) && m_Controller != null && enabled && gameObject != null && gameObject.activeInHierarchy)
				m_StateTime += (now - m_LastTime) * m_Speed / StateLength;
			m_LastTime = now;
		}
		/// Advances the state by deltaTime seconds of game time.
		public void Update(float deltaTime) { Sync(); m_StateTime += deltaTime * m_Speed / StateLength; }
		public void Rebind() { m_StateName = m_StatePath = 0; m_StateTime = 0f; m_LastTime = Time.time; }

		void SetParam(int id, object value, AnimatorControllerParameterType type)
		{
			var d = new Dictionary<int, object>(m_Params); d[id] = value; m_Params = d;
			var t = new Dictionary<int, int>(m_ParamTypes); t[id] = (int)type; m_ParamTypes = t;
		}
		T GetParam<T>(int id)
		{
			object v;
			if (m_Params.TryGetValue(id, out v))
			{
				if (v is T tv) return tv;
				try { return (T)Convert.ChangeType(v, typeof(T)); } catch { }
			}
			return default(T);
		}

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { SetParam(id, value, AnimatorControllerParameterType.Float); }
		/// <summary>
		/// The damping is ignored in this stub, so the value applies at once, unlike Unity, which
		/// moves the parameter toward it over dampTime.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
		public void SetFloat(int id, float value, float dampTime, float deltaTime) { SetFloat(id, value); }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { return GetParam<float>(id); }
		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { SetParam(id, value, AnimatorControllerParameterType.Int); }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { return GetParam<int>(id); }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { SetParam(id, value, AnimatorControllerParameterType.Bool); }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return GetParam<bool>(id); }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		/// <summary>
		/// With no state machine, nothing consumes a trigger, so it stays true until ResetTrigger,
		/// unlike Unity, which clears it when a transition uses it.
		/// </summary>
		public void SetTrigger(int id) { SetParam(id, true, AnimatorControllerParameterType.Trigger); }
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { SetParam(id, false, AnimatorControllerParameterType.Trigger); }
		public bool IsParameterControlledByCurve(string name) { return false; }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			Sync();
			string name;
			lock (AnimHash.Names) AnimHash.Names.TryGetValue(stateNameHash, out name);
			int shortHash = stateNameHash, pathHash = stateNameHash;
			if (name != null)
			{
				string shortName = name.StartsWith("Base Layer.", StringComparison.Ordinal) ? name.Substring("Base Layer.".Length) : name;
				shortHash = StringToHash(shortName);
				pathHash = StringToHash("Base Layer." + shortName);
			}
			bool same = shortHash == m_StateName && pathHash == m_StatePath;
			m_StateName = shortHash;
			m_StatePath = pathHash;
			// As in Unity, playing the current state again without a time lets it go on.
			if (!float.IsNegativeInfinity(normalizedTime)) m_StateTime = normalizedTime;
			else if (!same) m_StateTime = 0f;
		}
		public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0f) { Play(stateName, layer, fixedTime / StateLength); }
		/// <summary>
		/// The crossfades play the target state at once, ignoring the duration, unlike Unity, which
		/// blends over it. IsInTransition is therefore always false.
		/// </summary>
		public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName, layer); }
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { Play(stateName, layer, normalizedTimeOffset); }
		public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { Play(stateHashName, layer, normalizedTimeOffset); }
		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1) { Play(stateName, layer); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Sync();
			// The reported loop is always false, and the length is always one second, whatever
			// clip Unity would play.
			return new AnimatorStateInfo { m_Name = m_StateName, m_Path = m_StatePath, m_Time = m_StateTime, m_Length = StateLength, m_Speed = m_Speed, m_Loop = false };
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
		public bool IsInTransition(int layerIndex) { return false; }
		public bool HasState(int layerIndex, int stateID) { return m_Controller != null; }
		public float GetLayerWeight(int layerIndex) { return layerIndex == 0 ? 1f : 0f; }
		public void SetLayerWeight(int layerIndex, float weight) { }
		public string GetLayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : ""; }
		public int GetLayerIndex(string layerName) { return layerName == "Base Layer" ? 0 : -1; }
		public void StopPlayback() { }
		public void StartPlayback() { }
	}

	public class Avatar : Object { }

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }
		public bool isLooping { get { return wrapMode == WrapMode.Loop; } }
		public Bounds localBounds { get; set; }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which poses the GameObject at the given time.
		/// </summary>
		public void SampleAnimation(GameObject go, float time) { }
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationState
	{
		internal Animation m_Owner;
		internal float m_Start = float.NaN;
		public bool enabled { get; set; }
		public float weight { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float speed { get; set; } = 1f;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public int layer { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float time
		{
			get { return enabled && !float.IsNaN(m_Start) ? (Time.time - m_Start) * speed : 0f; }
			set { m_Start = Time.time - (speed != 0f ? value / speed : 0f); }
		}
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
		/// Playing from Play until Stop; a clip of known length that does not loop ends after its length.
		internal bool Playing
		{
			get
			{
				if (!enabled) return false;
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : (m_Owner != null ? m_Owner.wrapMode : WrapMode.Default);
				if (w == WrapMode.Default && clip != null) w = clip.wrapMode;
				if (length > 0f && (w == WrapMode.Once || w == WrapMode.Default) && time >= length) { enabled = false; return false; }
				return true;
			}
		}
	}

	/// Legacy Animation: keeps its clips and which of them play.
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }
		public AnimationCullingType cullingType { get; set; }
		public Bounds localBounds { get; set; }

		List<AnimationState> States()
		{
			// A copy made by Instantiate gets its own states.
			if (m_States.Count > 0 && m_States[0].m_Owner != this)
			{
				var list = new List<AnimationState>();
				foreach (var s in m_States) list.Add(new AnimationState { m_Owner = this, clip = s.clip, name = s.name, wrapMode = s.wrapMode, speed = s.speed, layer = s.layer });
				m_States = list;
			}
			if (clip != null && m_States.Find(s => s.name == clip.name) == null)
				m_States.Add(new AnimationState { m_Owner = this, clip = clip, name = clip.name });
			return m_States;
		}

		public AnimationState this[string name] { get { return States().Find(s => s.name == name); } }
		public bool isPlaying { get { foreach (var s in States()) if (s.Playing) return true; return false; } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.Playing; }
		public bool Play() { return clip != null ? Play(clip.name) : false; }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			var st = this[animation];
			if (st == null) return false;
			// The mode is ignored: every other state stops, whatever its layer, unlike Unity,
			// where StopSameLayer leaves other layers playing.
			foreach (var s in States()) if (s != st) s.enabled = false;
			st.enabled = true;
			st.time = 0f;
			return true;
		}
		/// <summary>
		/// This plays at once and returns the named state itself, unlike Unity, which waits for the
		/// others to finish and returns a new queued copy.
		/// </summary>
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { Play(animation); return this[animation]; }
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); }
		/// <summary>
		/// The weight and fade length are ignored, and the other states stop, unlike Unity, which
		/// blends this animation in alongside them.
		/// </summary>
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) { Play(animation); }
		public void Stop() { foreach (var s in States()) s.enabled = false; }
		public void Stop(string name) { var s = this[name]; if (s != null) s.enabled = false; }
		public void Rewind() { foreach (var s in States()) s.time = 0f; }
		public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0f; }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which applies the current states to the object
		/// at once.
		/// </summary>
		public void Sample() { }
		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			States().Add(new AnimationState { m_Owner = this, clip = clip, name = newName });
		}
		public void RemoveClip(string clipName) { States().RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { States().RemoveAll(s => s.clip == clip); }
		public int GetClipCount() { return States().Count; }
		public AnimationClip GetClip(string name) { var s = this[name]; return s != null ? s.clip : null; }
		public IEnumerator GetEnumerator() { return States().ToArray().GetEnumerator(); }
	}

	public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }
}
