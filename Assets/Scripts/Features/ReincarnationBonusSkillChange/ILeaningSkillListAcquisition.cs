/*
 * Source of a skill bar list, refreshed by a coroutine update that takes a callback.
 */
using System;
using UnityEngine;

namespace ReincarnationBonusSkillChange
{
	public interface ILeaningSkillListAcquisition
	{
		Coroutine UpdateStart(Action dst);
		SkillBar.BarMetaData[] skill_items { get; }
	}
}
