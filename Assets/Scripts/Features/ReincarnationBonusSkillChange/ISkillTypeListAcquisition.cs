/*
 * Skill bar list with a write-only skill item id and an Update.
 */
namespace ReincarnationBonusSkillChange
{
	public interface ISkillTypeListAcquisition
	{
		void Update();
		int skill_item_id { set; }
		SkillBar.BarMetaData[] skill_items { get; }
	}
}
