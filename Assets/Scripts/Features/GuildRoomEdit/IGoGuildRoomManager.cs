using GuildRoom;

namespace GuildRoomEdit
{
	/// <summary>
	/// Declares GoGuildRoom, a void call that takes no arguments.
	/// </summary>
	public interface IGoGuildRoomManager
	{
		void GoGuildRoom();
	}
}
