// Stands in for the Unity engine's animation: Animation plays named clips on the game clock (a clip with no
// length ends at once), AnimationCurve evaluates its keys, Animator holds parameters and states.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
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

	public sealed class AnimationState
	{
		internal float startedAt = -1f;

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
		public float length => clip != null ? clip.length : 0f;

		// A state stands for its clip where a clip is asked for, and is true while it exists.
		public static implicit operator AnimationClip(AnimationState s) => s?.clip;
		public static implicit operator bool(AnimationState s) => s != null;

		public float time
		{
			get { return startedAt < 0f ? 0f : (Time.time - startedAt) * speed; }
			set { startedAt = Time.time - (speed == 0f ? 0f : value / speed); }
		}

		internal bool Playing
		{
			get
			{
				WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : clip != null ? clip.wrapMode : WrapMode.Default;
				return enabled && (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || time < length);
			}
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		[SerializeField] AnimationClip m_Animation;
		[SerializeField] AnimationClip[] m_Animations = new AnimationClip[0];
		readonly List<AnimationState> states = new List<AnimationState>();

		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public AnimationCullingType cullingType { get; set; }

		public AnimationClip clip
		{
			get { return m_Animation; }
			set { m_Animation = value; }
		}

		AnimationState Find(string name)
		{
			AnimationState s = states.Find(x => x.name == name);
			if (s == null)
			{
				AnimationClip c = Array.Find(m_Animations, x => x != null && x.name == name) ?? (m_Animation != null && m_Animation.name == name ? m_Animation : null);
				if (c != null)
				{
					s = new AnimationState { name = name, clip = c, wrapMode = wrapMode };
					states.Add(s);
				}
			}
			return s;
		}

		public AnimationState this[string name] => Find(name);

		public bool isPlaying => states.Exists(s => s.Playing);

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.Playing;
		}

		public bool Play()
		{
			return m_Animation != null && Play(m_Animation.name);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		/// <summary>
		/// The mode is ignored here; Unity's Play(PlayMode) uses it to pick which other animations
		/// stop.
		/// </summary>
		public bool Play(PlayMode mode)
		{
			return Play();
		}

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = Find(animation);
			if (s == null)
			{
				return false;
			}
			foreach (AnimationState other in states)
			{
				if (mode == PlayMode.StopAll || other.layer == s.layer)
				{
					other.enabled = false;
				}
			}
			s.enabled = true;
			s.time = 0f;
			return true;
		}

		/// <summary>
		/// fadeLength is ignored, so the clip switches at once, where Unity blends over fadeLength
		/// seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			Play(animation, mode);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			return PlayQueued(animation, queue, mode);
		}

		/// <summary>
		/// Unity waits for the others to finish and returns a new duplicate of the state. This stub
		/// plays at once and returns the clip's own state.
		/// </summary>
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			Play(animation, mode);
			return Find(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.enabled = false;
			}
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null)
			{
				s.enabled = false;
			}
		}

		public void Rewind()
		{
			foreach (AnimationState s in states)
			{
				s.time = 0f;
			}
		}

		/// <summary>
		/// Empty in this stub; Unity applies each animation's current state to the object.
		/// </summary>
		public void Sample()
		{
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = wrapMode });
		}

		public void RemoveClip(string clipName)
		{
			states.RemoveAll(s => s.name == clipName);
		}

		public AnimationClip GetClip(string name)
		{
			return Find(name)?.clip;
		}

		/// <summary>
		/// Counts only states made so far. A clip in m_Animations that no call has looked up is
		/// left out, unlike Unity, which counts every clip on the component.
		/// </summary>
		public int GetClipCount()
		{
			return states.Count;
		}

		public IEnumerator GetEnumerator()
		{
			foreach (AnimationClip c in m_Animations)
			{
				if (c != null)
				{
					Find(c.name);
				}
			}
			return states.ToArray().GetEnumerator();
		}
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate,
		BasedOnRenderers
	}

	[Serializable]
	public struct Keyframe
	{
		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] List<Keyframe> m_Curve = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return m_Curve.ToArray(); }
			set
			{
				m_Curve = new List<Keyframe>(value ?? new Keyframe[0]);
				m_Curve.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length => m_Curve.Count;
		public Keyframe this[int index] => m_Curve[index];

		// Cubic Hermite between keys, held flat outside them.
		public float Evaluate(float time)
		{
			if (m_Curve.Count == 0)
			{
				return 0f;
			}
			if (time <= m_Curve[0].time)
			{
				return m_Curve[0].value;
			}
			Keyframe last = m_Curve[m_Curve.Count - 1];
			if (time >= last.time)
			{
				return last.value;
			}
			int i = m_Curve.FindIndex(k => k.time > time);
			Keyframe a = m_Curve[i - 1], b = m_Curve[i];
			float dt = b.time - a.time;
			float t = (time - a.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tangent = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
	}
}
