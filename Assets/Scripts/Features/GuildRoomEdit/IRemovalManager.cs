using GuildRoom;
using System;

namespace GuildRoomEdit
{
	/// <summary>
	/// Declares Removal, a void call with a completion callback, and a settable Furniture.
	/// </summary>
	public interface IRemovalManager
	{
		void Removal(Action dst);
		Furniture furniture { get; set; }
	}
}
