/*
 * Sends the player to the guild house entrance by raising the connection counter, starting the
 * layout API, and lowering the counter and changing map in its callback.
 */
using System;
using UnityEngine;

namespace  GuildRoomEdit
{
	public class GoGuildRoomManager : IGoGuildRoomManager
	{
		private static Action<ServerApiResult> _onDialogClosedOk;

		// ギルドハウス入口に飛ぶ
		public void GoGuildRoom()
		{
			ConnectCounter.GetInstance().PlusCount();
			// The callback is created once and stored in a static field, then reused on later
			// calls.
			if (ReferenceEquals(_onDialogClosedOk, null))
			{
				_onDialogClosedOk = (ServerApiResult result) =>
				{
					ConnectCounter.GetInstance().MinusCount();
					CommonApi.MapChangeInConstElement(Module.gwo<string>(1800540644u), 0);
				};
			}
			CommonApi.GuildRoomHouseLayoutStart(_onDialogClosedOk, false);
		}
	}
}
