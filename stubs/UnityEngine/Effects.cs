// Stands in for the Unity engine's ParticleSystem, AudioSource and AudioListener: they hold what the code sets
// and play on the game clock; nothing is drawn or heard.
using System;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		float startedAt = -1f;
		bool paused;
		Particle[] particles = new Particle[0];

		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public Vector3 rotation3D { get; set; }
		}

		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool playOnAwake
			{
				get { return system.playOnAwake; }
				set { system.playOnAwake = value; }
			}

			public bool loop
			{
				get { return system.loop; }
				set { system.loop = value; }
			}

			public float duration => system.duration;
		}

		public MainModule main => new MainModule(this);
		public Vector3 startRotation3D { get; set; }
		public float gravityModifier { get; set; }

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float playbackSpeed { get; set; } = 1f;
		public int particleCount => particles.Length;

		public int GetParticles(Particle[] target)
		{
			int n = Math.Min(target.Length, particles.Length);
			Array.Copy(particles, target, n);
			return n;
		}

		public void SetParticles(Particle[] source, int size)
		{
			particles = new Particle[size];
			Array.Copy(source, particles, size);
		}
		public bool isStopped => !isPlaying && !paused;
		public bool isPlaying => startedAt >= 0f && !paused && (loop || Time.time - startedAt < duration);

		public float time
		{
			get { return startedAt < 0f ? 0f : Time.time - startedAt; }
			set { startedAt = Time.time - value; }
		}

		public void Play() => Play(true);

		public void Play(bool withChildren)
		{
			if (!paused)
			{
				startedAt = Time.time;
			}
			paused = false;
			if (withChildren)
			{
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
				{
					if (p != this)
					{
						p.Play(false);
					}
				}
			}
		}

		public void Stop() => Stop(true);

		public void Stop(bool withChildren)
		{
			startedAt = -1f;
			paused = false;
			if (withChildren)
			{
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
				{
					if (p != this)
					{
						p.Stop(false);
					}
				}
			}
		}

		public void Pause() => paused = startedAt >= 0f;
		public void Pause(bool withChildren) => Pause();
		/// <summary>
		/// Leaves the particle array as it is, while Unity's Clear removes every live particle.
		/// </summary>
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) => time = t;
		public void Simulate(float t, bool withChildren, bool restart) => time = restart ? t : time + t;
		public bool IsAlive() => isPlaying;
		public bool IsAlive(bool withChildren) => isPlaying;
		/// <summary>
		/// Adds no particles, so particleCount stays the same, unlike Unity's Emit, which creates
		/// count particles at once.
		/// </summary>
		public void Emit(int count) { }
	}

	public sealed class AudioSource : Behaviour
	{
		float startedAt = -1f;
		bool paused;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }
		public int priority { get; set; } = 128;
		public float maxDistance { get; set; } = 500f;
		public bool isPlaying => startedAt >= 0f && !paused && (loop || clip == null || clip.length <= 0f || Time.time - startedAt < clip.length);

		public float time
		{
			get { return startedAt < 0f ? 0f : Time.time - startedAt; }
			set { startedAt = Time.time - value; }
		}

		public void Play()
		{
			startedAt = Time.time;
			paused = false;
		}

		/// <summary>
		/// Starts at once and ignores the delay, which Unity counts in samples before playback
		/// begins.
		/// </summary>
		public void Play(ulong delay) => Play();
		public void PlayDelayed(float delay) => startedAt = Time.time + delay;
		public void Stop() => startedAt = -1f;
		public void Pause() => paused = true;

		/// <summary>
		/// Plays nothing, with or without a clip, unlike Unity's PlayOneShot, which plays the clip
		/// once alongside the source's own clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}
	}

	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
