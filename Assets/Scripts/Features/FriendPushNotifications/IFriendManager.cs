/*
 * Update runs as a coroutine taking a callback; friend_infos exposes friend bar metadata.
 */
using System;
using UnityEngine;

namespace FriendPushNotifications
{
	public interface IFriendManager
	{
		Coroutine Update(Action dst);
		FriendBar.BarMetaData[] friend_infos { get; }
	}
}
