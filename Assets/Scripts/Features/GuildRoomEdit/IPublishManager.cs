using MyRoom;
using System;
using UnityEngine;

namespace GuildRoomEdit
{
	/// <summary>
	/// Declares Publish, a coroutine that reports a ServerApiResult through its callback.
	/// </summary>
	public interface IPublishManager
	{
		UnityEngine.Coroutine Publish(Action<ServerApiResult> dst);
	}
}
