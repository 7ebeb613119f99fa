/*
 * Transmission runs as a coroutine reporting a ServerApiResult; message and target_ids are
 * read-write.
 */
using System;
using UnityEngine;

namespace FriendPushNotifications
{
	public interface IPushNotificationsManager
	{
		Coroutine Transmission(Action<ServerApiResult> dst);
		string message { get; set; }
		int[] target_ids { get; set; }
	}
}
