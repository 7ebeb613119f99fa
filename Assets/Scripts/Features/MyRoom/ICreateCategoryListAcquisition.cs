/*
 * Declares UpdateStart with a completion callback and a write-only recipe category. It also
 * exposes read-only categories, delivery recipe ints, the housing level and the material items.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface ICreateCategoryListAcquisition
	{
		UnityEngine.Coroutine UpdateStart( System.Action dst );
		FurnitureCategoryBar.BarMetaData[] categories { get; }
		MyRoomRecipeCategoryElement.CATEGORY category { set; }
		int[] delivery_recipes { get; }
		int housing_level { get; }
		MyRoomRecipeElement.MaterialInfo[] items { get; }
	}
}
