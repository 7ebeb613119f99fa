/*
 * Declares a void Update and an array of RaceBar entries.
 */
namespace MobBook
{
	public interface IRaceListAcquisition
	{
		void Update();
		RaceBar.BarMetaData[] races { get; }
	}
}
