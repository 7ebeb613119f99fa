/*
 * Declares UpdateStart with a completion callback, a settable int category, and the recipe
 * entries.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IRecipeListAcquisition
	{
		Coroutine UpdateStart( Action dst);
		int category { get; set; }
		RecipeBar.BarMetaData[] recipes { get; }
	}
}
