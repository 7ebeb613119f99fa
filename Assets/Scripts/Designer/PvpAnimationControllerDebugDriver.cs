/*
 * Simulates a match countdown so stage effects can be tested without a match. While isPlaying is
 * set, it counts currentTime down and moves through None, Waiting, Playing and Exiting using the
 * configured durations, stopping at Exiting. Whenever the phase or the whole second changes, it
 * sends the matching PvState and the remaining seconds to each PvpStageEffect collected in
 * OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Designer
{
	/// <summary>
	/// 各エフェクトのデバッグドライバクラスです。
	/// </summary>
	public class PvpAnimationControllerDebugDriver : MonoBehaviour
	{
		#region Serialize Fields
		[Header("Status")]
		[SerializeField]
		private bool isPlaying = false;

		[SerializeField]
		private PvpTimetableId currentTimetable;

		[SerializeField]
		private float currentTime;

		[Header("Transitions"),SerializeField]
		private int waitingTime = 30 * 60;

		[SerializeField]
		private int playingTime = 3 * 60;

		[SerializeField]
		private int exitingTime = 0;
		#endregion


		#region Private Members
		private PvpTimetableId lastTimetable;

		private float lastTime;

		private	PvpStageEffect[] stageEffects;
		#endregion


		#region Unity Messages
		private void OnEnable()
		{
			// Collected once here, so effects created after enabling receive no updates until the
			// driver is re-enabled.
			stageEffects = FindObjectsOfType<PvpStageEffect>();
		}


		private void OnDisable()
		{
			stageEffects = null;
		}


		private void Update()
		{
			if (isPlaying)
			{
				currentTime -= Time.deltaTime;

				switch (currentTimetable)
				{
				case PvpTimetableId.None:
					// The cast truncates, so the phase switches as soon as the time drops below
					// one second, for example 0.7 becomes 0.
					if ((int)currentTime <= 0)
					{
						currentTimetable = PvpTimetableId.Waiting;
						currentTime = waitingTime;
					}
					break;

				case PvpTimetableId.Waiting:
					if ((int)currentTime <= 0)
					{
						currentTimetable = PvpTimetableId.Playing;
						currentTime = playingTime;
					}
					break;

				case PvpTimetableId.Playing:
					if ((int)currentTime <= 0)
					{
						currentTimetable = PvpTimetableId.Exiting;
						currentTime = exitingTime;
					}
					break;

				case PvpTimetableId.Exiting:
					break;
				}
			}

			// Comparing whole seconds limits updates to at most one per second or phase change.
			if (currentTimetable != lastTimetable || (int)currentTime != (int)lastTime)
			{
				var pvState = PvController.PvState.Non;
				var timetableId = currentTimetable;

				switch (timetableId)
				{
				case PvpTimetableId.None:
					pvState = PvController.PvState.Non;
					break;

				case PvpTimetableId.Waiting:
					pvState = PvController.PvState.Waiting;
					break;

				case PvpTimetableId.Playing:
					pvState = PvController.PvState.Playing;
					break;

				case PvpTimetableId.Exiting:
					pvState = PvController.PvState.End;
					break;
				}

				foreach (var stageEffect in stageEffects)
				{
					// After a phase change, or when the second goes up (a new phase's duration or
					// a value edited in the Inspector), each effect first gets Non, so the next
					// call forces a full timetable search instead of a forward step.
					if (currentTimetable != lastTimetable || (int)currentTime > (int)lastTime)
					{
						stageEffect.UpdatePvState(PvController.PvState.Non, (int)currentTime);
					}

					stageEffect.UpdatePvState(pvState, (int)currentTime);
				}

				lastTimetable = currentTimetable;
				lastTime = currentTime;
			}
		}
		#endregion
	}
}
