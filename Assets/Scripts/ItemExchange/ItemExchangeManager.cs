/*
 * Sends an item exchange request for the lineup id set through item_exchange_id and turns the
 * server result into a message for the caller. The id must be set before ExchangeItemStart, since
 * the callback looks it up again to find the exchanged item.
 */
using System;

namespace ItemExchange
{
	public class ItemExchangeManager : IItemExchangeManager
	{
		private int m_item_exchange_id;

		public int item_exchange_id
		{
			set { this.m_item_exchange_id = value; }
		}

		public UnityEngine.Coroutine ExchangeItemStart(Action<ServerApiResult, string> dst)
		{
			// Raised here and lowered first thing in the callback, so the connection counter stays
			// paired per request.
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.ItemExchangeStart((response) =>
			{
				ConnectCounter.GetInstance().MinusCount();

				ServerApiResult result = response.Result;
				// Generic failure text, kept when the item can't be resolved or the result matches
				// no case below.
				string message = StringTable.GetStringTable(StringTable.TableData.ST_DATA_ITEM_EXCHANGE_EXEC_ERROR);
				int item_id = 0;
				ItemExchangeLineupElement item_exchange_data = GlobalResources.GLOBAL_RESOURCES
					.itemExchangeLineupData
					.Find(m_item_exchange_id);

				if (item_exchange_data != null)
				{
					item_id = item_exchange_data.item_id;
				}

				ItemElement item_data = GlobalResources.GLOBAL_RESOURCES
					.itemData
					.find(item_id);

				// Pets are checked before furniture, so an item with both flags gets the pet
				// texts; each PLAYERTEAM_NG text is formatted with the item's jpName.
				if (item_data != null)
				{
					if (item_data.isPet == true)
					{
						if (result == ServerApiResult.ERROR_ITEM_EXCHANGE_PLAYERTEAM_NG)
						{
							message = StringTable.GetStringTable(StringTable.TableData.ST_DATA_ITEM_EXCHANGE_EXEC_PET_NG);
							message = string.Format(message, item_data.jpName);
						}
						else if (result == ServerApiResult.ERROR_ITEM_OVERFLOW)
						{
							message = StringTable.GetStringTable(StringTable.TableData.ST_DATA_ITEM_EXCHANGE_EXEC_PET_OVER_NG);
						}
					}
					else if(item_data.isFurniture == true)
					{
						if (result == ServerApiResult.ERROR_ITEM_EXCHANGE_PLAYERTEAM_NG)
						{
							message = StringTable.GetStringTable(StringTable.TableData.ST_DATA_ITEM_EXCHANGE_EXEC_FURNITURE_NG);
							message = string.Format(message, item_data.jpName);
						}
						else if (result == ServerApiResult.ERROR_ITEM_OVERFLOW)
						{
							message = StringTable.GetStringTable(StringTable.TableData.ST_DATA_ITEM_EXCHANGE_EXEC_FURNITURE_OVER_NG);
						}
					}
					else
					{
						if (result == ServerApiResult.ERROR_ITEM_EXCHANGE_PLAYERTEAM_NG)
						{
							message = StringTable.GetStringTable(StringTable.TableData.ST_DATA_ITEM_EXCHANGE_EXEC_OVER_NG);
							message = string.Format(message, item_data.jpName);
						}
						else if (result == ServerApiResult.ERROR_ITEM_OVERFLOW)
						{
							// For plain items, overflow and ERROR_NOT_ENOUGH_COST_ITEM share one
							// text; pets and furniture leave the latter at the generic message.
							message = StringTable.GetStringTable(StringTable.TableData.ST_DATA_ITEM_EXCHANGE_EXEC_COST_NG);
						}
						else if (result == ServerApiResult.ERROR_NOT_ENOUGH_COST_ITEM)
						{
							message = StringTable.GetStringTable(StringTable.TableData.ST_DATA_ITEM_EXCHANGE_EXEC_COST_NG);
						}
					}
				}

				// A message is passed for every result, success included; the caller decides from
				// result whether to use it.
				dst(result, message);
			}, this.m_item_exchange_id);
		}
	}
}
