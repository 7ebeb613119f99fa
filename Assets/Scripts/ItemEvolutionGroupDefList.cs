/*
 * Builds a flat table that maps each item on an evolution recipe chain to the chain's base item.
 * It then answers whether two items share a base, or whether an item appears in the table at all.
 * Only recipes that pass is_origin_check, are of EVOLUTION type and are permitted for the locale
 * are used. From each of those, only the first product and the first material count.
 */
using System.Collections.Generic;

public class ItemEvolutionGroupDefList : List<ItemEvolutionGroupDef>
{
	public static ItemEvolutionGroupDefList Create(GlobalResources gr)
	{
		int element_count = gr.clientRecipesData.element_count;
		ClientRecipesElement[] elements = gr.clientRecipesData.elements;
		// Maps a product item number to its recipe; when several recipes make the same product,
		// only the first in table order is kept.
		CompactDictionary<int, ClientRecipesElement> compactDictionary = new CompactDictionary<int, ClientRecipesElement>(gr.clientRecipesData.element_count);
		for (int i = 0; i < element_count; i++)
		{
			ClientRecipesElement clientRecipesElement = elements[i];
			if (clientRecipesElement.is_origin_check && clientRecipesElement.recipeType == ClientRecipesElement.RecipeType.EVOLUTION && clientRecipesElement.isPermitLocale && !compactDictionary.ContainsKey(clientRecipesElement.createProductInfos[0].item_no))
			{
				compactDictionary.Add(clientRecipesElement.createProductInfos[0].item_no, clientRecipesElement);
			}
		}
		ItemEvolutionGroupDefList itemEvolutionGroupDefList = new ItemEvolutionGroupDefList();
		itemEvolutionGroupDefList.Capacity = compactDictionary.Count;
		for (int j = 0; j < element_count; j++)
		{
			ClientRecipesElement clientRecipesElement2 = elements[j];
			if (!clientRecipesElement2.is_origin_check || clientRecipesElement2.recipeType != ClientRecipesElement.RecipeType.EVOLUTION || !clientRecipesElement2.isPermitLocale)
			{
				continue;
			}
			ClientRecipesElement element_a = clientRecipesElement2;
			ClientRecipesElement next;
			// Walks back through the recipes whose product is the current material until it
			// reaches a material that no recipe makes. E.g. with recipes A→B and B→C, starting
			// from B→C leads to B→C's material B, then to A→B, so C gets base A.
			while (compactDictionary.TryGetValue(element_a.createMaterialInfos[0].item_no, out next))
			{
				element_a = next;
			}
			itemEvolutionGroupDefList.Add(new ItemEvolutionGroupDef(clientRecipesElement2.createProductInfos[0].item_no, element_a.createMaterialInfos[0].item_no));
			// The chain's first recipe also records its own material under the base, so the base
			// item itself is listed, e.g. (A, A) alongside (B, A).
			if (clientRecipesElement2 == element_a)
			{
				itemEvolutionGroupDefList.Add(new ItemEvolutionGroupDef(clientRecipesElement2.createMaterialInfos[0].item_no, element_a.createMaterialInfos[0].item_no));
			}
		}
		return itemEvolutionGroupDefList;
	}

	public static bool IsSameGroup(int item_no_a, int item_no_b, ItemEvolutionGroupDefList list)
	{
		ItemEvolutionGroupDef groupDefA = list.Find((ItemEvolutionGroupDef groupDef) => groupDef.item_no == item_no_a);
		ItemEvolutionGroupDef groupDefB = list.Find((ItemEvolutionGroupDef groupDef) => groupDef.item_no == item_no_b);
		// Find returns a default entry with base 0 for an unlisted item, so an unlisted item is
		// never in the same group as anything.
		if (groupDefA.base_item_no > 0 && groupDefB.base_item_no > 0)
		{
			return groupDefA.base_item_no == groupDefB.base_item_no;
		}
		return false;
	}

	public static bool IsExistSameGroup(int item_no, ItemEvolutionGroupDefList list)
	{
		// Base items count too, through the entries added for each chain's first recipe.
		return list.FindIndex((ItemEvolutionGroupDef groupDef) => groupDef.item_no == item_no) >= 0;
	}
}
