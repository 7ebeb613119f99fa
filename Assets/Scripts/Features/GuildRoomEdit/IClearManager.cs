/*
 * Declares Clear, a void call that takes a completion callback.
 */
using GuildRoom;
using System;

namespace GuildRoomEdit
{
	public interface IClearManager
	{
		void Clear(Action dst);
	}
}
