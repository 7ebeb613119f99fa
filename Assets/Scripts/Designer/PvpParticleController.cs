/*
 * Drives a ParticleSystem from timetable entries through the shared base class. Each entry names
 * one of four actions, and the reset restores the system's scene-start behaviour.
 */
using System;
using UnityEngine;

namespace Designer
{
	/// <summary>
	/// パーティクルをタイムテーブル制御するクラスです。
	/// </summary>
	public class PvpParticleController : PvpTimetableEffect<PvpParticleController.TimetableEntry>
	{
		#region static
		public enum ParticleAction { Play, Pause, Stop, StopAndClear }

		[Serializable]
		public struct TimetableEntry : IPvpTimetableEntry
		{
			int IPvpTimetableEntry.StartTimeSeconds { get { return startTimeSeconds; } }

			[DelayedAttribute]
			public int startTimeSeconds;

			public ParticleAction action;
		}
		#endregion

		#region Serialize Fields
		[Header("Targets")]
		[SerializeField]
		private ParticleSystem particleSystemComponent;
		#endregion


		protected override void ChangeDefault()
		{
			var particleSystem = particleSystemComponent;

			particleSystem.Stop();
			// Clear removes particles still alive after Stop, so nothing is left over. The system
			// then restarts only if it is set to play on awake.
			particleSystem.Clear();

			if (particleSystem.main.playOnAwake)
			{
				particleSystem.Play();
			}
		}


		protected override void ChangeEntry(TimetableEntry entry, int remainingTimeSeconds)
		{
			var particleSystem = particleSystemComponent;

			var action = entry.action;

			// The remaining time is not used, so an action applies the same way however late it is
			// reached.
			switch (action)
			{
			case ParticleAction.Play:
				particleSystem.Play();
				break;

			case ParticleAction.Pause:
				particleSystem.Pause();
				break;

			case ParticleAction.Stop:
				particleSystem.Stop();
				break;

			case ParticleAction.StopAndClear:
				particleSystem.Stop();
				particleSystem.Clear();
				break;
			}
		}
	}
}
