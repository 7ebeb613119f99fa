/*
 * Declares a void Update, the field entries and a write-only field mob list.
 */
namespace MobBook
{
	public interface IFieldListAcquisition
	{
		void Update();
		IFilteringFieldMobListAcquisition field_mob_list { set; }
		FieldBar.BarMetaData[] fields { get; }
	}
}
