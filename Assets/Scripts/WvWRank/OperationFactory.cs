/*
 * Supplies concrete implementations of the four rank operation interfaces, and each call returns a
 * new instance rather than a shared one.
 */
namespace WvWRank
{
	public class OperationFactory : IOperationFactory
	{
		public IRankListAcquisition CreateRankListAcquisition()
		{
			return new RankListAcquisition();
		}

		public ICrystalAcquisition CreateCrystalAcquisition()
		{
			return new CrystalAcquisition();
		}

		public IMyRankInfoAcquisition CreateMyRankInfoAcquisition()
		{
			return new MyRankInfoAcquisition();
		}

		public IRankRegisterManager CreateRankRegisterManager()
		{
			return new RankRegisterManager();
		}
	}
}
