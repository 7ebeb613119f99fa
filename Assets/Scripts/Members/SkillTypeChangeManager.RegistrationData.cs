using System;

namespace ReincarnationBonusSkillChange
{
	public partial class SkillTypeChangeManager
	{
		public event Action<int, ServerApiResult> skill_type_changed;

		/// <summary>The skill picked in the first window and the skill item it is changed to, in one step.</summary>
		public void RegistrationData(int src_skill_item_id, int change_bonus_skill_item_id)
		{
			this.m_src_skill_item_id = src_skill_item_id;
			this.m_change_bonus_skill_item_id = change_bonus_skill_item_id;
		}
	}
}
