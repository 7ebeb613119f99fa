/*
 * Creates the two skill list sources and the skill type change manager, as interfaces.
 */
namespace ReincarnationBonusSkillChange
{
	public interface IOperationFactory
	{
		ILeaningSkillListAcquisition CreateLeaningBonusSkillListAcquisition();
		ISkillTypeChangeManager CreateSkillTypeChangeManager();
		ISkillTypeListAcquisition CreateSkillTypeListAcquisition();
	}
}
