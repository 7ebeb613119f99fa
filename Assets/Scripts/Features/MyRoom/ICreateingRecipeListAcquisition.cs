/*
 * Declares UpdateStart with a completion callback, the FurnitureCreatingBar entries, and a
 * read-only int max.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface ICreateingRecipeListAcquisition
	{
		UnityEngine.Coroutine UpdateStart( System.Action dst );
		FurnitureCreatingBar.BarMetaData[] creating_recipes { get; }
		int max { get; }
	}
}
