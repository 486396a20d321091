// Stand-in for Unity's ParticleSystem (with its main and emission modules, MinMaxCurve, MinMaxGradient). No particle is
// drawn; the system keeps its settings and plays in game time: Play starts it, Stop ends it, and a system that does not
// loop ends by itself after duration + start lifetime.
using System;

namespace UnityEngine
{
	public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }
	public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }
	public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
	public enum ParticleSystemSimulationSpace { Local, World, Custom }
	public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
	public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }

	public struct MinMaxCurve
	{
		public ParticleSystemCurveMode mode { get; set; }
		public float constant { get { return constantMax; } set { constantMax = value; constantMin = value; } }
		public float constantMin { get; set; }
		public float constantMax { get; set; }
		public float curveMultiplier { get; set; }
		public AnimationCurve curve { get; set; }
		public AnimationCurve curveMin { get; set; }
		public AnimationCurve curveMax { get; set; }

		public MinMaxCurve(float constant) : this() { mode = ParticleSystemCurveMode.Constant; this.constant = constant; curveMultiplier = 1f; }
		public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; }
		public MinMaxCurve(float multiplier, AnimationCurve curve) : this() { mode = ParticleSystemCurveMode.Curve; curveMultiplier = multiplier; this.curve = curve; }

		public float Evaluate(float time) { return Evaluate(time, 1f); }
		public float Evaluate(float time, float lerpFactor)
		{
			switch (mode)
			{
				case ParticleSystemCurveMode.TwoConstants: return Mathf.Lerp(constantMin, constantMax, lerpFactor);
				case ParticleSystemCurveMode.Curve: return curve != null ? curve.Evaluate(time) * curveMultiplier : 0f;
				case ParticleSystemCurveMode.TwoCurves:
					return Mathf.Lerp(curveMin != null ? curveMin.Evaluate(time) : 0f, curveMax != null ? curveMax.Evaluate(time) : 0f, lerpFactor) * curveMultiplier;
				default: return constantMax;
			}
		}
		public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
	}

	public class GradientColorKey { }

	public class Gradient
	{
		/// <summary>
		/// Always white whatever the time, unlike Unity, which blends the gradient's keys at that
		/// time.
		/// </summary>
		public Color Evaluate(float time) { return Color.white; }
	}

	public struct MinMaxGradient
	{
		public ParticleSystemGradientMode mode { get; set; }
		public Color color { get { return colorMax; } set { colorMax = value; colorMin = value; } }
		public Color colorMin { get; set; }
		public Color colorMax { get; set; }
		public Gradient gradient { get; set; }
		public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; this.color = color; }
		public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }
		/// <summary>
		/// Returns color (colorMax) in every mode, so a TwoColors, Gradient or RandomColor setting
		/// is never blended or sampled here, unlike Unity.
		/// </summary>
		public Color Evaluate(float time) { return color; }
		public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
	}

	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		// Settings (Unity's defaults for a new system).
		internal float m_Duration = 5f;
		internal bool m_Loop = true;
		internal bool m_PlayOnAwake = true;
		internal MinMaxCurve m_StartLifetime = 5f, m_StartSpeed = 5f, m_StartSize = 1f, m_StartDelay = 0f, m_StartRotation = 0f, m_Gravity = 0f;
		internal MinMaxGradient m_StartColor = Color.white;
		internal float m_SimulationSpeed = 1f;
		internal int m_MaxParticles = 1000;
		internal ParticleSystemSimulationSpace m_SimulationSpace;
		internal ParticleSystemScalingMode m_ScalingMode = ParticleSystemScalingMode.Local;
		internal ParticleSystemStopAction m_StopAction;
		internal bool m_EmissionEnabled = true;
		internal MinMaxCurve m_RateOverTime = 10f, m_RateOverDistance = 0f;

		// Playback state.
		bool m_Playing, m_Paused;
		float m_Start, m_PausedAt;

		float Elapsed { get { return ((m_Paused ? m_PausedAt : Time.time) - m_Start) * m_SimulationSpeed; } }
		float Life { get { return m_StartLifetime.mode == ParticleSystemCurveMode.TwoConstants ? m_StartLifetime.constantMax : m_StartLifetime.constant; } }

		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Paused) return false;
				if (!m_Loop && Elapsed >= m_StartDelay.constant + m_Duration + Life) m_Playing = false;
				return m_Playing;
			}
		}
		public bool isEmitting { get { return isPlaying && m_EmissionEnabled && (m_Loop || Elapsed < m_StartDelay.constant + m_Duration); } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !isPlaying && !m_Paused; } }
		public bool IsAlive() { return isPlaying || m_Paused; }
		/// <summary>
		/// withChildren is ignored here, unlike Unity, which also counts a child system that is
		/// still alive.
		/// </summary>
		public bool IsAlive(bool withChildren) { return IsAlive(); }
		/// <summary>
		/// An estimate, not a count: rate times min(elapsed, lifetime), at least 1 and at most
		/// maxParticles while emitting, else 0. For example, rate 10 with 0.35 s elapsed gives 3.
		/// Unity counts live particles, which linger after emission ends until they die.
		/// </summary>
		public int particleCount { get { return isEmitting ? Math.Min(m_MaxParticles, Math.Max(1, (int)(m_RateOverTime.constant * Math.Min(Elapsed, Life)))) : 0; } }
		public float time
		{
			get
			{
				if (!m_Playing && !m_Paused) return 0f;
				float e = Math.Max(0f, Elapsed - m_StartDelay.constant);
				return m_Loop ? (m_Duration > 0f ? e % m_Duration : 0f) : Math.Min(e, m_Duration);
			}
			set { m_Start = (m_Paused ? m_PausedAt : Time.time) - value / (m_SimulationSpeed != 0f ? m_SimulationSpeed : 1f); }
		}
		public uint randomSeed { get; set; }
		public bool useAutoRandomSeed { get; set; } = true;

		// Pre-2018 properties the game uses.
		public float duration { get { return m_Duration; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public float startLifetime { get { return m_StartLifetime.constant; } set { m_StartLifetime = value; } }
		public float startSpeed { get { return m_StartSpeed.constant; } set { m_StartSpeed = value; } }
		public float startSize { get { return m_StartSize.constant; } set { m_StartSize = value; } }
		public float startDelay { get { return m_StartDelay.constant; } set { m_StartDelay = value; } }
		public float startRotation { get { return m_StartRotation.constant; } set { m_StartRotation = value; } }
		public Color startColor { get { return m_StartColor.color; } set { m_StartColor = value; } }
		public float gravityModifier { get { return m_Gravity.constant; } set { m_Gravity = value; } }
		public float playbackSpeed { get { return m_SimulationSpeed; } set { m_SimulationSpeed = value; } }
		public float emissionRate { get { return m_RateOverTime.constant; } set { m_RateOverTime = value; } }
		public bool enableEmission { get { return m_EmissionEnabled; } set { m_EmissionEnabled = value; } }
		public int maxParticles { get { return m_MaxParticles; } set { m_MaxParticles = value; } }

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			if (!m_Playing || m_Paused)
			{
				if (m_Paused) { m_Start += Time.time - m_PausedAt; m_Paused = false; }
				else m_Start = Time.time;
				m_Playing = true;
			}
			if (withChildren) foreach (var ps in Children()) ps.Play(false);
		}
		public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			// stopBehavior only reaches the children, and the system stops at once, so IsAlive
			// turns false straight away. In Unity, StopEmitting leaves particles already emitted
			// alive until their lifetime ends.
			m_Playing = false; m_Paused = false;
			if (withChildren) foreach (var ps in Children()) ps.Stop(false, stopBehavior);
		}
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Time.time; }
			if (withChildren) foreach (var ps in Children()) ps.Pause(false);
		}
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren)
		{
			if (withChildren) foreach (var ps in Children()) ps.Clear(false);
		}
		/// <summary>
		/// Emits nothing and changes no state, unlike Unity, which spawns count particles at once.
		/// </summary>
		public void Emit(int count) { }
		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart) { Simulate(t, withChildren, restart, true); }
		public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
		{
			// The system is left paused, t seconds further on.
			float s = m_SimulationSpeed != 0f ? m_SimulationSpeed : 1f;
			float e = restart || (!m_Playing && !m_Paused) ? 0f : Elapsed;
			m_PausedAt = Time.time;
			m_Start = m_PausedAt - (e + t) / s;
			m_Playing = true; m_Paused = true;
			if (withChildren) foreach (var ps in Children()) ps.Simulate(t, false, restart, fixedTimeStep);
		}

		ParticleSystem[] Children()
		{
			var all = GetComponentsInChildren<ParticleSystem>(true);
			return Array.FindAll(all, p => p != this);
		}

		public struct MainModule
		{
			readonly ParticleSystem m_Ps;
			internal MainModule(ParticleSystem ps) { m_Ps = ps; }
			public float duration { get { return m_Ps.m_Duration; } set { m_Ps.m_Duration = value; } }
			public bool loop { get { return m_Ps.m_Loop; } set { m_Ps.m_Loop = value; } }
			public bool playOnAwake { get { return m_Ps.m_PlayOnAwake; } set { m_Ps.m_PlayOnAwake = value; } }
			public MinMaxCurve startLifetime { get { return m_Ps.m_StartLifetime; } set { m_Ps.m_StartLifetime = value; } }
			public float startLifetimeMultiplier { get { return m_Ps.m_StartLifetime.constant; } set { var c = m_Ps.m_StartLifetime; c.constant = value; m_Ps.m_StartLifetime = c; } }
			public MinMaxCurve startSpeed { get { return m_Ps.m_StartSpeed; } set { m_Ps.m_StartSpeed = value; } }
			public MinMaxCurve startSize { get { return m_Ps.m_StartSize; } set { m_Ps.m_StartSize = value; } }
			public MinMaxCurve startDelay { get { return m_Ps.m_StartDelay; } set { m_Ps.m_StartDelay = value; } }
			public MinMaxCurve startRotation { get { return m_Ps.m_StartRotation; } set { m_Ps.m_StartRotation = value; } }
			public MinMaxGradient startColor { get { return m_Ps.m_StartColor; } set { m_Ps.m_StartColor = value; } }
			public MinMaxCurve gravityModifier { get { return m_Ps.m_Gravity; } set { m_Ps.m_Gravity = value; } }
			public float simulationSpeed { get { return m_Ps.m_SimulationSpeed; } set { m_Ps.m_SimulationSpeed = value; } }
			public int maxParticles { get { return m_Ps.m_MaxParticles; } set { m_Ps.m_MaxParticles = value; } }
			public ParticleSystemSimulationSpace simulationSpace { get { return m_Ps.m_SimulationSpace; } set { m_Ps.m_SimulationSpace = value; } }
			public ParticleSystemScalingMode scalingMode { get { return m_Ps.m_ScalingMode; } set { m_Ps.m_ScalingMode = value; } }
			public ParticleSystemStopAction stopAction { get { return m_Ps.m_StopAction; } set { m_Ps.m_StopAction = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem m_Ps;
			internal EmissionModule(ParticleSystem ps) { m_Ps = ps; }
			public bool enabled { get { return m_Ps.m_EmissionEnabled; } set { m_Ps.m_EmissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get { return m_Ps.m_RateOverTime; } set { m_Ps.m_RateOverTime = value; } }
			/// <summary>
			/// Replaces the whole rate with a constant of that value, so a curve or two-constant
			/// rate loses its mode. In Unity the multiplier only scales the rate.
			/// </summary>
			public float rateOverTimeMultiplier { get { return m_Ps.m_RateOverTime.constant; } set { m_Ps.m_RateOverTime = value; } }
			public MinMaxCurve rateOverDistance { get { return m_Ps.m_RateOverDistance; } set { m_Ps.m_RateOverDistance = value; } }
			public MinMaxCurve rate { get { return m_Ps.m_RateOverTime; } set { m_Ps.m_RateOverTime = value; } }
		}
	}

	public class ParticleSystemRenderer : Renderer
	{
		public Mesh mesh { get; set; }
		public float minParticleSize { get; set; }
		public float maxParticleSize { get; set; } = 0.5f;
	}
}
