/*
 * Builds a category select window by calling the builder's steps in fixed order, then returns the
 * finished window.
 */
using UnityEngine;

namespace MyRoom
{
public class FurnitureCategorySelectWindowDirector
{
	public FurnitureCategorySelectWindowDirector()
	{
	}

	public FurnitureCategorySelectWindow Create(IFurnitureCategorySelectWindowBuilder builder)
	{
		builder.CreateWindow();
		builder.SetFurnitureCategories();
		builder.SetCancelButtonCommand();
		builder.SetOKButtonCommand();
		return builder.GetWindow();
	}
}
}
