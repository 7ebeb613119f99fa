/*
 * Common base that the debug driver finds and feeds with the current state and the remaining whole
 * seconds.
 */
using UnityEngine;
using UnityEngine.Assertions;

namespace Designer
{
	/// <summary>
	/// 各エフェクトの基底クラスです。
	/// </summary>
	public abstract class PvpStageEffect : MonoBehaviour
	{
		public abstract void UpdatePvState(PvController.PvState pvState, int remainingTimeSeconds);
	}
}
