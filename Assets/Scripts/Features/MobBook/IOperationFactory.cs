/*
 * Declares one factory method for each MobBook acquisition interface: the element, field and race
 * lists, the full mob list, and the mob lists filtered by element, field or race.
 */
namespace MobBook
{
	public interface IOperationFactory
	{
		IElementListAcquisition CreateElementListAcquisition();
		IFieldListAcquisition CreateFieldListAcquisition();
		IFilteringElementMobListAcquisition CreateFilteringElementMobListAcquisition();
		IFilteringFieldMobListAcquisition CreateFilteringFieldMobListAcquisition();
		IFilteringRaceMobListAcquisition CreateFilteringRaceMobListAcquisiton();
		IMobListAcquisiton CreateMobListAcquisition();
		IRaceListAcquisition CreateRaceListAcquisition();
	}
}
