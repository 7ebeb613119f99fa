/*
 * Holds the lineup bars of one category together with the player's item stacks fetched from the
 * server. Initialize fetches the stacks and must finish before FilteringCategory, which builds
 * bars for a category and fills each bar's owned count of its cost item; UpdateStart fetches the
 * stacks again and refreshes those counts on the current bars.
 */
using System;

namespace ItemExchange
{
	public class ItemListAcquisition : IItemListAcquisition
	{
		private LineupBar.BarMetaData[] m_itmes = new LineupBar.BarMetaData[0];
		private CompactDictionary<int, int> m_item_stacks = new CompactDictionary<int, int>();

		public LineupBar.BarMetaData[] items
		{
			get { return this.m_itmes; }
		}

		public UnityEngine.Coroutine Initialize(Action dst)
		{
			// Cleared before the request, so items stays empty until a category is filtered.
			this.m_itmes = new LineupBar.BarMetaData[0];

			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.GetItemStacksStart((itemStacks) =>
			{
				ConnectCounter.GetInstance().MinusCount();
				this.m_item_stacks = itemStacks;
				dst();
			});
		}

		public void FilteringCategory(int category_id)
		{
			ItemExchangeLineupElement[] item_exchange_element = GlobalResources.GLOBAL_RESOURCES
				.itemExchangeLineupData
				.FindAll(category_id);

			int count = item_exchange_element.Length;
			this.m_itmes = new LineupBar.BarMetaData[count];
			for (int i = 0; i < count; i++)
			{
				ItemExchangeLineupElement current_item_exchange_element = item_exchange_element[i];
				int value = 0;
				this.m_item_stacks.TryGetValue(current_item_exchange_element.cost_item_id, out value);
				this.m_itmes[i] = new LineupBar.BarMetaData(current_item_exchange_element, value);
			}
		}

		public UnityEngine.Coroutine UpdateStart(Action dst)
		{
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.GetItemStacksStart((itemStacks) =>
			{
				ConnectCounter.GetInstance().MinusCount();
				this.m_item_stacks = itemStacks;

				// Counts are written onto the existing bars instead of rebuilding them, so the
				// current category's list is kept.
				LineupBar.BarMetaData[] metaDatas = this.m_itmes;
				for (int index = 0; index < metaDatas.Length; ++index)
				{
					LineupBar.BarMetaData metaData = metaDatas[index];
					int value = 0;
					this.m_item_stacks.TryGetValue(metaData.cost_item_no, out value);
					metaData.cost_item_possession_count = value;
				}

				dst();
			});
		}
	}
}
