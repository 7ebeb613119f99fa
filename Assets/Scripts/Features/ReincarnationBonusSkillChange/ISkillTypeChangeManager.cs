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
	}
}
