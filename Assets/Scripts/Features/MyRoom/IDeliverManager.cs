/*
 * Declares DeliverStart, which reports a ServerApiResult, and a settable item amount, item id and
 * recipe id.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IDeliverManager
	{
		Coroutine DeliverStart(Action<ServerApiResult> dst);
		int item_amount { get; set; }
		int item_id { get; set; }
		int recipe_id { get; set; }
	}
}
