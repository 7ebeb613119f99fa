using GuildRoom;
using System;

namespace GuildRoomEdit
{
	/// <summary>
	/// Declares Reset, a void call that takes a completion callback.
	/// </summary>
	public interface IResetManager
	{
		void Reset(Action dst);
	}
}
