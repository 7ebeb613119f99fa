/*
 * Plays, cross-fades or stops clips on a Unity Animation component as the timetable base class
 * hands it entries, and puts back the component's own default clip when no entry applies.
 * ChangeEntry records the applied clip name, and ChangeDefault checks it so it resets only once
 * after an entry has run.
 */
using System;
using UnityEngine;

namespace Designer
{
	/// <summary>
	/// アニメーションをタイムテーブル制御するクラスです。
	/// </summary>
	public class PvpAnimationController : PvpTimetableEffect<PvpAnimationController.TimetableEntry>
	{
		#region static
		[Serializable]
		public struct TimetableEntry : IPvpTimetableEntry
		{
			int IPvpTimetableEntry.StartTimeSeconds { get { return startTimeSeconds; } }

			[DelayedAttribute]
			public int startTimeSeconds;

			[DelayedAttribute]
			public string animationClipName;

			[DelayedAttribute]
			public float fadeLengthSeconds;

			public bool syncStartTime;
		}
		#endregion

		#region Serialize Fields
		[Header("Targets")]

		[SerializeField]
		private Animation animationComponent;
		#endregion

		#region Private Members
		private string currentClipName;
		#endregion


		protected override void ChangeEntry(TimetableEntry entry, int remainingTimeSeconds)
		{
			if (string.IsNullOrEmpty(entry.animationClipName))
			{
				animationComponent.Stop();
			}
			else
			{
				// Remaining time counts down, so this is how many seconds have passed since the
				// entry started: an entry starting at 60 seen at 55 gives 5.
				int overlappedTimeSeconds = entry.startTimeSeconds - remainingTimeSeconds;

				// With 5 seconds passed, an 8-second fade cross-fades over the last 3 seconds,
				// while a 2-second fade has already finished and the clip plays at once.
				if (entry.fadeLengthSeconds > overlappedTimeSeconds)
				{
					animationComponent.CrossFade(entry.animationClipName, entry.fadeLengthSeconds - overlappedTimeSeconds);
				}
				else
				{
					animationComponent.Play(entry.animationClipName);
				}

				if (entry.syncStartTime)
				{
					var clip = animationComponent[entry.animationClipName];

					if (clip)
					{
						// Jumps the clip ahead by the seconds already passed, so a late start
						// still matches the timetable.
						clip.time = overlappedTimeSeconds;
					}
				}
			}

			// A stop entry stores an empty string, not null, so ChangeDefault still treats it as
			// something to undo.
			currentClipName = entry.animationClipName ?? string.Empty;
		}


		protected override void ChangeDefault()
		{
			// Null means no entry has run since the last reset, so the default state is already in
			// place.
			if (currentClipName == null) return;

			var animation = animationComponent;

			animation.Stop();

			if (animation.clip && animation.playAutomatically)
			{
				animation.Play(animation.clip.name);
			}

			currentClipName = null;
		}
	}
}
