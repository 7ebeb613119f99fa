/*
 * Declares UpdateStart with a completion callback, a settable category_id, and the prducts
 * entries.
 */
using GuildRoom;
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IFurnitureProductListAcquisition
	{
		Coroutine UpdateStart(Action dst);
		int category_id { get; set; }
		FurnitureBuyBar.BarMetaData[] prducts { get; }
	}
}
