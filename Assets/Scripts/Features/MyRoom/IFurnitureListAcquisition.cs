/*
 * Declares UpdaetStart, a coroutine with a completion callback, and GuildRoom furniture bar
 * entries.
 */
using GuildRoom;
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IFurnitureListAcquisition
	{
		UnityEngine.Coroutine UpdaetStart(System.Action dst);
		GuildRoom.FurnitureBar.BarMetaData[] furnitures { get; }
	}
}
