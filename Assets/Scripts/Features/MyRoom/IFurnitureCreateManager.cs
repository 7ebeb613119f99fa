/*
 * Declares CreateStart, which reports a ServerApiResult and a bool, and a settable recipe_id.
 */
using GuildRoom;
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IFurnitureCreateManager
	{
		Coroutine CreateStart(Action<ServerApiResult, bool> dst);
		int recipe_id { get; set; }
	}
}
