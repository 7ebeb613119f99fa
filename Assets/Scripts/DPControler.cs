/*
 * Holds the player's DP, the time until DP is fully restored and the repair items the player owns,
 * and formats them for display. These fields are filled only by running the coroutines UpdateDP
 * and UpdateItem; until then DP is 0, the time is zero and the list is empty. UpdateDP combines a
 * server stats reply with game constants, and UpdateItem matches bag and garage items against
 * repair item numbers from the constants.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DPControler
{
	public const int DP_MAX = 100;

	private List<InventoryListResponsePacket.Bag> m_RepairItemList;
	private int m_DP;
	private System.TimeSpan m_RepairTime;

	public int DP => GetDP();
	public TimeSpan RepairTime => GetRepairTime();
	public List<InventoryListResponsePacket.Bag> RepairItemList => GetRepairItemList();

	public bool IsHaveRepairItem
	{
		get
		{
			return m_RepairItemList != null && m_RepairItemList.Count > 0;
		}
	}

	public bool IsDPMax
	{
		get
		{
			return m_DP == DP_MAX;
		}
	}

	public DPControler()
	{
		m_DP = 0;
		m_RepairTime = TimeSpan.Zero;
		m_RepairItemList = new List<InventoryListResponsePacket.Bag>();
	}

	public int GetDP()
	{
		return m_DP;
	}

	public TimeSpan GetRepairTime()
	{
		return m_RepairTime;
	}

	public string GetDPString()
	{
		return string.Format(StringTable.GetStringTable(StringTable.TableData.ST_UI_ADVENTURE_POINT), m_DP);
	}

	public string GetRepairTimeString()
	{
		return string.Format(StringTable.GetStringTable(StringTable.TableData.ST_UI_ADVENTURE_HEAL_TIME) + "：", "" + m_RepairTime.Hours.ToString(), m_RepairTime.Minutes);
	}

	public List<InventoryListResponsePacket.Bag> GetRepairItemList()
	{
		return m_RepairItemList;
	}

	//DP関係のデータを更新する
	public System.Collections.IEnumerator UpdateDP()
	{
		// Both constants are parsed from the text of their first value, so a non-numeric value
		// throws here before the request is sent.
		var maxDP = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DP_MAX).value[0]);
		var repairTime = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DP_REPAIR_TIME).value[0]);

		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(x =>
		{
			m_DP = x.inAdventurePoint;

			//ここから回復終了までの時間を計測
			//最大DPまで回復するときにどれだけの時間がかかるか計算
			var count = maxDP - 1 - m_DP;
			// Example: with maxDP 100, repairTime 5 and DP 40, count is 59 and time is 295
			// minutes, added to the heal time in the reply; at DP 100 count is -1, so time is
			// clamped to 0.
			int time = count * repairTime;
			if(time < 0)
			{
				time = 0;
			}
			//回復までの時間に加算
			m_RepairTime = x.inAdventureHealTime + TimeSpan.FromMinutes(time);
		}, new ChrStatRequestPacket());
	}

	//所持アイテム情報を格納する
	public System.Collections.IEnumerator UpdateItem()
	{
		// Clearing first stops repeated calls from adding duplicates, and leaves the list empty
		// while the requests below are pending.
		m_RepairItemList.Clear();

		List<InventoryListResponsePacket.Bag> bagItemList = new List<InventoryListResponsePacket.Bag>();

		yield return CommonApi.GetInventoryItemListStart(inventory =>
		{
			foreach (InventoryListResponsePacket.Bag bag in inventory.inBag)
			{
				bagItemList.Add(bag);
			}
		});

		yield return CommonApi.ListupGarageStart((garageItems, garageMax) =>
		{
			foreach (var bag in garageItems)
			{
				bagItemList.Add(bag);
			}
		});

		List<int> itemNoList = new List<int>();
		List<ConstElement> hpItemList = GlobalResources.GLOBAL_RESOURCES.constData.FindList(GameConstants.DUNGEON_POINT_REPAIR_ITEM);

		//"DUNGEON_POINT_REPAIR_ITEN_01~30"から回復アイテムのデータベース参照数値を取得する
		if (hpItemList != null)
		{
			for (int i = 0; i < hpItemList.Count; i++)
			{
				if (hpItemList[i].value[0] != null)
				{
					itemNoList.Add(int.Parse(hpItemList[i].value[0]));
				}
			}
		}

		//指定のアイテムを持っていたらリストにそのアイテムを登録する
		for (; ; )
		{
			// An item is added once per matching number, so a number listed twice adds it twice;
			// the break makes the outer loop run once.
			foreach (var x in bagItemList)
			{
				foreach (int itemNo in itemNoList)
				{
					if (itemNo == x.itemNo)
					{
						m_RepairItemList.Add(x);
					}
				}
			}
			break;
		}
	}

}
