/*
 * Declares filtering by field number, a write-only source mob list, mobs and register_count.
 */
namespace MobBook
{
	public interface IFilteringFieldMobListAcquisition
	{
		void FilteringField(int field_no);
		IMobListAcquisiton all_mob_list_acquisition { set; }
		MobBar.BarMetaData[] mobs { get; }
		int register_count { get; }
	}
}
