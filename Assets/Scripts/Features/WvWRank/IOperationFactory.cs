/*
 * Creates the WvW rank operations as interfaces: the crystal, own rank info and rank list sources,
 * and the rank register manager.
 */
namespace WvWRank
{
	public interface IOperationFactory
	{
		ICrystalAcquisition CreateCrystalAcquisition();
		IMyRankInfoAcquisition CreateMyRankInfoAcquisition();
		IRankListAcquisition CreateRankListAcquisition();
		IRankRegisterManager CreateRankRegisterManager();
	}
}
