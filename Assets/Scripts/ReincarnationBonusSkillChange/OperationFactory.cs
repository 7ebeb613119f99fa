/*
 * Creates the three operation objects used by the bonus skill change screens, returning a new
 * instance on each call, and is consumed through IOperationFactory by Operations.CreateOperations.
 */
namespace ReincarnationBonusSkillChange
{
	public class OperationFactory : IOperationFactory
	{
		public OperationFactory()
		{
		}


		public ILeaningSkillListAcquisition CreateLeaningBonusSkillListAcquisition() { return new LeaningBonusSkillListAcquisition(); }


		public ISkillTypeListAcquisition CreateSkillTypeListAcquisition() { return new SkillTypeListAcquisition(); }


		public ISkillTypeChangeManager CreateSkillTypeChangeManager() { return new SkillTypeChangeManager(); }
	}
}
