/*
 * Opens the sale confirmation prompt for a set of furniture. It fills in the summed sell price and
 * a list of names, and keeps the callback that receives the player's answer.
 */
using System;
using GuildRoom;
using UnityEngine;

namespace MyRoom
{
	public class FurnitureSaleConfirmationWindow : GuildRoom.FurnitureSaleConfirmationWindow
	{
		public FurnitureSaleConfirmationWindow()
		{
		}

		public static FurnitureSaleConfirmationWindow Create(Action<bool> dst, GuildRoom.Furniture[] furnitures)
		{
			FurnitureSaleConfirmationWindow component = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwp<string>(3089083801u)).GetComponent<FurnitureSaleConfirmationWindow>();
			component.SetFurnitures(furnitures);
			component.call_back = dst;
			return component;
		}

		public override void SetFurnitures(GuildRoom.Furniture[] furnitures)
		{
			int totalSellPrice = 0;
			string furnitureNames = string.Empty;
			// Furniture whose item_element is null adds neither price nor name; prices 100 and 250
			// give 350. Each name is followed by the same separator string.
			for (int i = 0; i < furnitures.Length; i++)
			{
				ItemElement item_element = furnitures[i].item_element;
				if (item_element != null)
				{
					totalSellPrice += item_element.sellPrice;
					furnitureNames = furnitureNames + item_element.jpName + Module.gwp<string>(1975004718u);
				}
			}

			this.total_value_label_text = string.Format(StringTable.GetStringTable((StringTable.TableData)5073), totalSellPrice);
			this.furnitures_label_text = furnitureNames;
		}
	}
}
