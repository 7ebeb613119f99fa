/*
 * Declares Initialize and UpdateStart, both coroutines with completion callbacks, filtering by
 * category id, and the lineup entries.
 */
using System;
using UnityEngine;

namespace ItemExchange
{
	public interface IItemListAcquisition
	{
		void FilteringCategory(int category_id);
		UnityEngine.Coroutine Initialize(Action dst);
		UnityEngine.Coroutine UpdateStart(Action dst);
		LineupBar.BarMetaData[] items { get; }
	}
}
