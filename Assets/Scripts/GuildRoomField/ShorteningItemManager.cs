/*
 * Tracks how many of a configured set of items the player holds in the garage and in the bag. The
 * constructor reads the item ids from a const-data list. Update runs UpdateTask on the given
 * MonoBehaviour, which reseeds one entry per id, merges the garage listing and then the inventory
 * bag listing, and finally calls the callback. item and items expose the merged results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoomField
{
	public class ShorteningItemManager : IShorteningItemManager
	{
		public ShorteningItemManager
		(
			string const_id,
			MonoBehaviour behaviour
		)
		{
			m_behaviour = behaviour;			

			// An element whose first value is empty or does not parse keeps its slot's default of
			// 0, so m_item_ids always has one slot per const element.
			ConstElement[] elements = GlobalResources.GLOBAL_RESOURCES.constData.FindList(const_id).ToArray();
			m_item_ids = new int[elements.Length];
			for ( int i = elements.Length - 1; 0 <= i; i-- ) 
			{
				if ( string.IsNullOrEmpty(elements[i].value[0]) )
				{
					continue;
				}

				if ( int.TryParse(elements[i].value[0], out m_item_ids[i]) )
				{
					continue;
				}
			}
		}

		public int[] item_ids => m_item_ids;
		public ShorteningBar.BarMetaData[] items => m_items.ToArray();
		public ShorteningBar.BarMetaData item
		{
			get
			{
				// Before any update, or when no ids were configured, callers get a zeroed entry
				// instead of an index error.
				if ( m_items.Count < 1 )
				{
					var meta_data = new ShorteningBar.BarMetaData();
					meta_data.item_id = 0;
					meta_data.uid_bag = 0;
					meta_data.uid_garage = 0;
					meta_data.amount_bag = 0;
					meta_data.amount_garage = 0;
					meta_data.locked = false;
					return meta_data;
				}
				return m_items[0];
			}
		}
		public Coroutine Update( System.Action dst )
		{
			return m_behaviour.StartCoroutine(UpdateTask(dst));
		}
		public IEnumerator UpdateTask( System.Action dst )
		{
			Coroutine coroutine;

			// The counter is raised before the two requests and lowered only after both have been
			// yielded on.
			ConnectCounter.GetInstance().PlusCount();
			{
				m_items.Clear();
				// Seeding one zero-count entry per configured id means ids the player doesn't own
				// still appear, with amounts of 0.
				m_items.AddRange(System.Array.ConvertAll<int, ShorteningBar.BarMetaData>(m_item_ids, item => new ShorteningBar.BarMetaData() { item_id = item }));
			}
			coroutine = CommonApi.ListupGarageStart
			(
				(InventoryListResponsePacket.Bag[] items, int amount) => 
				{
					for ( int i = 0; i < items.Length; i++ )
					{
						var item = items[i];
						int index;
						index = System.Array.FindIndex(m_item_ids, id => id == item.itemNo);
						if ( 0 <= index )
						{
							index = m_items.FindIndex(meta_data => meta_data.item_id == item.itemNo);
							if ( 0 <= index )
							{
								m_items[index].uid_garage = item.itemUniqueNo;
								m_items[index].locked = item.locked;
								// Stacks of the same id add up: garage stacks of 3 and 4 give
								// amount_garage 7, while uid_garage and locked take the last
								// stack's values.
								m_items[index].amount_garage += item.itemCount;
								continue;
							}
							m_items.Add(new ShorteningBar.BarMetaData() 
							{
								item_id = item.itemNo, 
								uid_garage = item.itemUniqueNo, 
								amount_garage = item.itemCount
							});
						}
					}
				}
			);
			yield return coroutine;

			coroutine = CommonApi.GetInventoryItemListStart
			(
				(InventoryListResponsePacket packet) => 
				{
					InventoryListResponsePacket.Bag[] items = packet.inBag;
					for ( int i = 0; i < items.Length; i++ )
					{
						var item = items[i];
						int index;
						index = System.Array.FindIndex(m_item_ids, id => id == item.itemNo);
						if ( 0 <= index )
						{
							index = m_items.FindIndex(meta_data => meta_data.item_id == item.itemNo);
							if ( 0 <= index )
							{
								m_items[index].uid_bag = item.itemUniqueNo;
								// This overwrites the locked value set in the garage pass, so for
								// an id found in both listings the bag's value is kept.
								m_items[index].locked = item.locked;
								m_items[index].amount_bag += item.itemCount;
								continue;
							}
							m_items.Add(new ShorteningBar.BarMetaData() 
							{
								item_id = item.itemNo, 
								uid_bag = item.itemUniqueNo, 
								amount_bag = item.itemCount
							});
						}
					}
				}
			);
			yield return coroutine;
			ConnectCounter.GetInstance().MinusCount();

			// The callback runs only after both listings have been merged.
			dst();
		}

		MonoBehaviour m_behaviour;
		int[] m_item_ids = new int[0];
		List<ShorteningBar.BarMetaData> m_items = new List<ShorteningBar.BarMetaData>();
	}
}
