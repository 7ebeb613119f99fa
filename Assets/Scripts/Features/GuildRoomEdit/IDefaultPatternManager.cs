/*
 * Declares three read-only ints: ceiling, floor and wall.
 */
namespace GuildRoomEdit
{
	public interface IDefaultPatternManager
	{
		int ceiling { get; }
		int floor { get; }
		int wall { get; }
	}
}
