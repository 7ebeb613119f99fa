/*
 * Declares a settable frame_index and a settable selected Facility.
 */
namespace GuildRoom
{
	public interface ISelectFacilityManager
	{
		int frame_index { get; set; }
		Facility select_facility { get; set; }
	}
}
