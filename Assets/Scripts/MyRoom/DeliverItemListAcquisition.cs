/*
 * Builds the list of materials to hand in for the recipe in recipe_id, then adjusts each
 * material's max_deliver_count with two server queries. UpdateTask first creates one bar per
 * recipe material, then applies the delivery-info and item-stack callbacks in order, and calls dst
 * only after both have returned. Set recipe_id before UpdateStart, and read deliver_items only
 * after dst runs.
 */
using System;
using System.Collections;
using UnityEngine;
namespace MyRoom
{
	//MyRoom_DeliverUI_RecipeSelect内の素材一覧作成APIをラップするクラス
	public class DeliverItemListAcquisition : IDeliverItemListAcquisition
	{
		int m_recipe_id;
		DeliverBar.BarMetaData[] m_deliver_items = new DeliverBar.BarMetaData[0];

		public int recipe_id
		{
			get
			{
				return m_recipe_id;
			}
			set
			{
				m_recipe_id = value;
			}
		}

		public DeliverBar.BarMetaData[] deliver_items
		{
			get
			{
				return m_deliver_items;
			}
		}

		//現在のレシピID、所持家具から素材一覧作成を作成する
		public Coroutine UpdateStart(Action dst)
		{
			return CommonUtilBase.StartCoroutine(UpdateTask(dst));
		}

		public IEnumerator UpdateTask(Action dst)
		{
			MyRoomRecipeElement recipe = GlobalResources.GLOBAL_RESOURCES.myRoomRecipeData.Find(m_recipe_id);
			MyRoomRecipeElement.MaterialInfo[] material_items = recipe.material_items;
			int material_count = recipe.material_item_count;
			// The array is rebuilt on each call, so entries from an earlier recipe never remain.
			m_deliver_items = new DeliverBar.BarMetaData[material_count];
			for(int i = 0; i < material_count; ++i)
			{
				MyRoomRecipeElement.MaterialInfo material_item = material_items[i];
				m_deliver_items[i] = new DeliverBar.BarMetaData(material_item.item_id, material_item.item_amount, 0);
			}
			// This is paired with MinusCount below, which runs only after both requests have
			// returned.
			ConnectCounter.GetInstance().PlusCount();
			{ //デリバリー情報取得
				yield return CommonApi.GetMyRoomDeliveryInfo(delegate(MyRoomGetDeliveryInfoResponsePacket response)
				{
					MyRoomDeliveryInfo[] delivery_info_array = response.DeliveryInfoArray;
					int delivery_info_index = Array.FindIndex(delivery_info_array, (MyRoomDeliveryInfo info) => { return info.RecipeId == m_recipe_id; });
					// If the server has no record for this recipe, the bars stay as they were
					// created.
					if(0 <= delivery_info_index)
					{
						MyRoomDeliveryInfo delivery_info = delivery_info_array[delivery_info_index];
						for(int i = 0; i < material_count; ++i)
						{
							// This assumes AmountArray is indexed in the same order as the
							// recipe's materials. For example, a cap of 10 with 4 already
							// delivered leaves 6.
							m_deliver_items[i].max_deliver_count -= delivery_info.AmountArray[i];
						}
					}
				});
			}
			{ //所持数取得
				yield return CommonApi.GetItemStacksStart(delegate(CompactDictionary<int, int> item_stacks)
				{
					DeliverBar.BarMetaData[] deliver_items_copy = m_deliver_items;
					for(int i = 0; i < deliver_items_copy.Length; ++i)
					{
						DeliverBar.BarMetaData deliver_item = deliver_items_copy[i];
						int have_count;
						// An item that is missing from item_stacks leaves have_count at 0, so it
						// is treated as not held.
						item_stacks.TryGetValue(deliver_item.item_id, out have_count);
						if(have_count < deliver_item.max_deliver_count) //所持数が最大配送数未満の場合は所持数で設定
							deliver_item.max_deliver_count = have_count;
					}
				});
			}
			ConnectCounter.GetInstance().MinusCount();
			dst();
		}
	}
}
