/*
 * Declares filtering by byte race id, a write-only source mob list and a mobs array.
 */
namespace MobBook
{
	public interface IFilteringRaceMobListAcquisition
	{
		void FilteringRace(byte race_id);
		IMobListAcquisiton all_mob_list_acquisition { set; }
		MobBar.BarMetaData[] mobs { get; }
	}
}
