/*
 * Groups the skill list acquisition, skill type list acquisition and skill type change objects in
 * one holder so both selection screens can share the same instances.
 */
namespace ReincarnationBonusSkillChange
{
	public class Operations
	{
		public ILeaningSkillListAcquisition leaning_bonus_skill_list_acquisition { get; set; }
		public ISkillTypeListAcquisition skill_type_list_acquisition { get; set; }
		public ISkillTypeChangeManager skill_type_change_manager { get; set; }


		/// <summary>
		/// Replaces all three properties with fresh objects from the factory; until this runs they
		/// are null, and objects taken from an earlier call keep their own state.
		/// </summary>
		public void CreateOperations(IOperationFactory factory)
		{
			leaning_bonus_skill_list_acquisition = factory.CreateLeaningBonusSkillListAcquisition();
			skill_type_list_acquisition = factory.CreateSkillTypeListAcquisition();
			skill_type_change_manager = factory.CreateSkillTypeChangeManager();
		}
	}
}
