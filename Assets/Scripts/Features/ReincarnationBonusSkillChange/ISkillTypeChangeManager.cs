using System;
using UnityEngine;

namespace ReincarnationBonusSkillChange
{
	public interface ISkillTypeChangeManager
	{
		Coroutine ChangeSkillTypeStart(Action<ServerApiResult, string> dst);
		int change_bonus_skill_item_id { set; }
		int src_skill_item_id { get; set; }
		long use_item_uid { set; }
		/// <summary>Raised when a skill type change has been answered: the new skill item id and the result.</summary>
		event Action<int, ServerApiResult> skill_type_changed;
		/// <summary>Registers the skill to change and the skill item it becomes.</summary>
		void RegistrationData(int src_skill_item_id, int change_bonus_skill_item_id);
	}
}
