/*
 * Declares UpdateStart with a completion callback, the deliver entries, and a settable recipe_id.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IDeliverItemListAcquisition
	{
		Coroutine UpdateStart(Action dst);
		DeliverBar.BarMetaData[] deliver_items { get; }
		int recipe_id { get; set; }
	}
}
