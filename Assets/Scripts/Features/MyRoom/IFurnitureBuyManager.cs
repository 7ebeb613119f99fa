/*
 * Declares BuyStart, which reports a ServerApiResult, and a settable int id.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IFurnitureBuyManager
	{
		Coroutine BuyStart(Action<ServerApiResult> dst);
		int id { get; set; }
	}
}
