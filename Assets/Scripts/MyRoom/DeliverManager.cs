using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace MyRoom
{
	//捨てる依頼を実行するクラス
	public class DeliverManager : IDeliverManager
	{
		int m_recipe_id;
		int m_item_id;
		int m_item_amount;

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

		public int item_id
		{
			get
			{
				return m_item_id;
			}
			set
			{
				m_item_id = value;
			}
		}

		public int item_amount
		{
			get
			{
				return m_item_amount;
			}
			set
			{
				m_item_amount = value;
			}
		}

		//依頼を送る
		public Coroutine DeliverStart(Action<ServerApiResult> dst)
		{
			return CommonUtilBase.StartCoroutine(DeliverTask(dst));
		}

		/// <summary>
		/// Collects the item's stacks from the bag first and then from the garage until item_amount
		/// is covered. It sends the delivery only when enough items were found. If not, dst
		/// receives INVALID.
		/// </summary>
		public IEnumerator DeliverTask(Action<ServerApiResult> dst)
		{
			//捨てるアイテムのリストを作成
			List<MyRoomDeliveryItemInfo> delivery_items = new List<MyRoomDeliveryItemInfo>();
			int deliver_count = 0;

			ServerApiResult server_api_result = ServerApiResult.INVALID;

			ConnectCounter.GetInstance().PlusCount();

			//まず所持数から依頼一覧を作成する
			yield return CommonApi.GetInventoryItemListStart(delegate(InventoryListResponsePacket response)
			{
				InventoryListResponsePacket.Bag[] inBag = response.inBag;
				foreach(InventoryListResponsePacket.Bag bag in inBag)
				{
					int item_count = bag.itemCount;
					if((bag.itemNo == m_item_id) && (1 <= item_count) && (deliver_count < m_item_amount))
					{
						// This caps the stack at what is still needed. For example, with
						// item_amount 5 and bag stacks of 3 and 4, the stacks take 3 and then 2.
						item_count = Mathf.Min(m_item_amount - deliver_count, item_count);
						deliver_count += item_count;
						delivery_items.Add(new MyRoomDeliveryItemInfo(bag.itemUniqueNo, item_count));
					}
				}
			});

			//依頼個数に足りない場合は倉庫から追加する
			if(m_item_amount > deliver_count)
			{
				yield return CommonApi.ListupGarageStart(delegate(InventoryListResponsePacket.Bag[] garageBags, int garageMax)
				{
					foreach(InventoryListResponsePacket.Bag garage_item in garageBags)
					{
						int item_count = garage_item.itemCount;
						if((garage_item.itemNo == m_item_id) && (1 <= item_count) && (deliver_count < m_item_amount))
						{
							item_count = Mathf.Min(m_item_amount - deliver_count, item_count);
							deliver_count += item_count;
							delivery_items.Add(new MyRoomDeliveryItemInfo(garage_item.itemUniqueNo, item_count));
						}
					}
				});
			}

			//依頼をおくる
			if(m_item_amount <= deliver_count)
			{
				yield return CommonApi.MyRoomDeliveryItem(delegate(ServerApiResult result)
				{
					server_api_result = result;
				}, m_recipe_id, delivery_items.ToArray());
			}
			ConnectCounter.GetInstance().MinusCount();

			// This also runs when no request was sent. In that case it logs the partial list that
			// was gathered.
			if(server_api_result != ServerApiResult.NOT_ERROR)
			{
				string log = string.Empty;
				foreach(MyRoomDeliveryItemInfo delivery_item in delivery_items)
				{
					log = log + string.Format(@"UniqueItemId:{0}, Count:{1}\n", delivery_item.UniqueItemId, delivery_item.ItemCount);
				}
				CommonUtilBase.Print(log);
			}

			dst(server_api_result);
		}
	}
}
