/*
 * Declares ExchangeItemStart, which reports a ServerApiResult and a string, and a write-only
 * exchange id.
 */
using System;
using UnityEngine;

namespace ItemExchange
{
	public interface IItemExchangeManager
	{
		UnityEngine.Coroutine ExchangeItemStart(Action<ServerApiResult, string> dst);
		int item_exchange_id { set; }
	}
}
