/*
 * Declares UpdateStart with a completion callback and an array of FurnitureCategoryBar entries.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IFurnitureCategoryListAcquisition
	{
		Coroutine UpdateStart(Action dst);
		FurnitureCategoryBar.BarMetaData[] categories { get; }
	}
}
