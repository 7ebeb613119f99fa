/*
 * Declares filtering by ElementType, a write-only source mob list and a read-only mobs array.
 */
namespace MobBook
{
	public interface IFilteringElementMobListAcquisition
	{
		void FilteringElement(ElementType element_type);
		IMobListAcquisiton all_mob_list_acquisition { set; }
		MobBar.BarMetaData[] mobs { get; }
	}
}
