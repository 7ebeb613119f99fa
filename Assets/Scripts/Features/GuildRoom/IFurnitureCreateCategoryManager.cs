/*
 * Declares UpdateCategories, a coroutine with a completion callback, and a read-only array of
 * category bar entries.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
	public interface IFurnitureCreateCategoryManager
	{
		Coroutine UpdateCategories(Action dst);
		CategoryBar.BarMetaData[] categories { get; }
	}
}
