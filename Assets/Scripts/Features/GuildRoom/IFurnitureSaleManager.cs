/*
 * Declares Sell, a coroutine that reports a ServerApiResult, and a settable Furniture array.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
	public interface IFurnitureSaleManager
	{
		Coroutine Sell(Action<ServerApiResult> dst);
		Furniture[] furnitures { get; set; }
	}
}
