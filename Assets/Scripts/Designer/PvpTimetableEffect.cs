/*
 * Picks which entry of a per-phase timetable is active for a countdown time and tells the subclass
 * through ChangeEntry or ChangeDefault. UpdatePvState maps the state to a timetable. A phase
 * change runs a full search in ChangeTimetable; otherwise UpdateTime steps forward from
 * currentIndex. Both searches assume entries are ordered by falling StartTimeSeconds, because the
 * time counts down. currentTimetableId and currentIndex carry the state between calls.
 */
using UnityEngine;

namespace Designer
{
	/// <summary>
	/// タイムテーブル制御の基底クラスです。
	/// </summary>
	public abstract class PvpTimetableEffect<T> : PvpStageEffect where T : IPvpTimetableEntry
	{
		#region Serialize Fields
		[Header("Timetables")]
		[SerializeField]
		protected T[] waitingTimetable = emptyTimetable;

		[SerializeField]
		protected T[] playingTimetable = emptyTimetable;

		[SerializeField]
		protected T[] exitingTimetable = emptyTimetable;
		#endregion


		#region Protected Members
		/// <summary>
		/// One shared empty array, so timetables left unset are never null.
		/// </summary>
		protected static readonly T[] emptyTimetable = new T[0];

		protected PvpTimetableId currentTimetableId;

		protected abstract void ChangeDefault();

		protected abstract void ChangeEntry(T entry, int remainingTimeSeconds);
		#endregion


		/// <summary>
		/// -1 means no entry of the current timetable has been applied yet.
		/// </summary>
		protected int currentIndex = -1;


		public sealed override void UpdatePvState(PvController.PvState pvState, int remainingTimeSeconds)
		{
			var timetableId = GetTimetableIdFor(pvState);

			if (timetableId != currentTimetableId)
			{
				ChangeTimetable(timetableId, remainingTimeSeconds);
			}
			else
			{
				UpdateTime(remainingTimeSeconds);
			}
		}


		public void ChangeTimetable(PvpTimetableId timetableId, int remainingTimeSeconds)
		{
			T[] timetable;
			int nextTimetableId;

			var index = -1;
			T entry = default(T);
			var found = false;

			timetable = GetTimetableFor(timetableId);

			// 時間を遡りながら検索
			for (var i = timetable.Length - 1; i >= 0; i--)
			{
				// Searching from the end, the first entry that starts at or above the remaining
				// time is the latest one already reached. With starts 120, 60, 30 and 45
				// remaining, this gives index 1.
				if (timetable[i].StartTimeSeconds >= remainingTimeSeconds)
				{
					index = i;
					entry = timetable[i];
					found = true;
					break;
				}
			}

			// ハズレを引いたら１つ遡る。
			if (!found)
			{
				// If nothing here has started, the last entry of the nearest earlier non-empty
				// phase carries over. The search stops before 0, so the None timetable is never
				// searched.
				for (nextTimetableId = (int)timetableId - 1; nextTimetableId > 0; nextTimetableId--)
				{
					timetable = GetTimetableFor((PvpTimetableId)nextTimetableId);

					if (timetable.Length > 0)
					{
						entry = timetable[timetable.Length - 1];
						found = true;
						break;
					}
				}
			}

			if (found)
			{
				// A carried-over entry leaves the index at -1 and gets 0 rather than this phase's
				// time.
				ChangeEntry(entry, index < 0 ? 0 : remainingTimeSeconds);
			}
			else
			{
				ChangeDefault();
			}

			currentTimetableId = timetableId;

			// After a carry-over, the index stays -1 so UpdateTime starts checking from this
			// timetable's first entry.
			currentIndex = index;
		}


		public void UpdateTime(int remainingTimeSeconds)
		{
			var timetable = GetTimetableFor(currentTimetableId);
			var index = currentIndex;
			var nextIndex = currentIndex + 1;

			// 時間を進みながら検索
			while (nextIndex < timetable.Length)
			{
				// Stops at the first entry not yet reached. If several are passed at once, only
				// the last is applied: from index 0 with starts 120, 60, 30 and 25 remaining, it
				// jumps to index 2.
				if (timetable[nextIndex].StartTimeSeconds < remainingTimeSeconds)
				{
					break;
				}
				else
				{
					index = nextIndex;
					nextIndex++;
				}
			}

			if (index != currentIndex)
			{
				var entry = timetable[index];

				ChangeEntry(entry, remainingTimeSeconds);
			}

			currentIndex = index;
		}


		#region Protected Methods
		protected PvpTimetableId GetTimetableIdFor(PvController.PvState pvState)
		{
			switch (pvState)
			{
			case PvController.PvState.Non: return PvpTimetableId.None;
			case PvController.PvState.Create: return PvpTimetableId.Waiting;
			case PvController.PvState.Waiting: return PvpTimetableId.Waiting;
			case PvController.PvState.Stundby: return PvpTimetableId.Waiting;
			case PvController.PvState.Playing: return PvpTimetableId.Playing;
			case PvController.PvState.End: return PvpTimetableId.Exiting;
			case PvController.PvState.ExitWait: return PvpTimetableId.Exiting;
			}

			// Any other state is treated as None.
			return PvpTimetableId.None;
		}


		protected T[] GetTimetableFor(PvpTimetableId timetableId)
		{
			switch (timetableId)
			{
			case PvpTimetableId.Waiting: return waitingTimetable;
			case PvpTimetableId.Playing: return playingTimetable;
			case PvpTimetableId.Exiting: return exitingTimetable;
			}

			return emptyTimetable;
		}
		#endregion
	}
}
