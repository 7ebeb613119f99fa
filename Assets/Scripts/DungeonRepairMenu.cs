/*
 * Runs a dungeon-repair prompt that ends by reporting whether the item configured for this
 * platform is available, then destroys itself. Create builds the UI and stores the callback, and
 * Start launches InitInfo. InitInfo checks ownership through CheckHaveOpenItem, then either asks a
 * yes/no confirmation or opens a buy dialog and rechecks after a purchase. Every exit goes through
 * WindowClose, which invokes the callback once and then destroys the object.
 */
using System;
using System.Collections;
using UnityEngine;

public class DungeonRepairMenu : MonoBehaviour
{
	private Action<bool, int> m_Result;

	private InventoryListResponsePacket.Bag[] Bag => QuestOrderCategoryMenu.instance.Bag;

	private InventoryListResponsePacket.Bag[] Garage => QuestOrderCategoryMenu.instance.Garage;

	public static DungeonRepairMenu Create(Action<bool, int> in_result)
	{
		DungeonRepairMenu menu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "MenuDungeon/DungeonRepairMenu").GetComponent<DungeonRepairMenu>();
		// WindowClose invokes this callback unconditionally, so it is assigned here, before Start
		// can run.
		menu.m_Result = in_result;
		return menu;
	}

	private void Start()
	{
		StartCoroutine(InitInfo());
	}

	private IEnumerator InitInfo()
	{
		AvabelSetting avabelSetting = AvabelSetting.Instance;
		int itemNo = avabelSetting.GetDataOnPlatform().ACShopItemIdDungeonPoint;
		// A non-positive item id is treated as unavailable, so the menu closes with false at once.
		if (itemNo <= 0)
		{
			WindowClose(isOk: false, itemNo);
			yield break;
		}
		bool isHaveItem = false;
		yield return CheckHaveOpenItem(delegate(bool res)
		{
			isHaveItem = res;
		}, itemNo);
		if (isHaveItem)
		{
			ItemElement itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
			YesNoExec.Create(delegate(bool _res)
			{
				if (_res)
				{
					WindowClose(isOk: true, itemNo);
				}
				else
				{
					WindowClose(isOk: false, itemNo);
				}
			}, StringTable.GetStringTable((StringTable.TableData)2911), StringTable.GetStringTable((StringTable.TableData)3168) + itemData.jpName, true);
			yield break;
		}
		DungeonRepairItemBuyDialog.Create(delegate(GameConstants.WindowResult res)
		{
			// Any result other than CANCEL or CLOSE is taken as a purchase, so ownership is
			// rechecked and that outcome becomes the result.
			if (res != GameConstants.WindowResult.CANCEL && res != GameConstants.WindowResult.CLOSE)
			{
				StartCoroutine(CheckHaveOpenItem(delegate(bool have_item)
				{
					WindowClose(have_item, itemNo);
				}, itemNo));
			}
			else if (res == GameConstants.WindowResult.CANCEL)
			{
				WindowClose(isOk: false, itemNo);
			}
			else if (res == GameConstants.WindowResult.CLOSE)
			{
				WindowClose(isOk: false, itemNo);
			}
		});
	}

	private void WindowClose(bool isOk, int item_no)
	{
		m_Result(isOk, item_no);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private IEnumerator CheckHaveOpenItem(Action<bool> result, int itemNo)
	{
		Action<bool> action = result;
		CommonUtilBase.CreateConnectDialog();
		MailInfo? mailInfo = null;
		// Takes the first normal-group mail carrying at least one of the item and claims one unit
		// before the bag check, so an item waiting in mail counts as owned.
		yield return CommonApi.MailLoadListStart(delegate(MailInfo[] mails)
		{
			foreach (MailInfo mail in mails)
			{
				if (mail.appended_item_no == itemNo && mail.appended_item_count > 0)
				{
					mailInfo = mail;
					break;
				}
			}
		}, MailGroup.NORMAL);
		if (mailInfo.HasValue)
		{
			yield return CommonApi.MailGainItemStart(delegate
			{
			}, MailGroup.NORMAL, mailInfo.Value.mail_no, 1);
		}
		bool inBag = false;
		// Only inBag is scanned, so copies held in the garage do not count.
		yield return CommonApi.GetInventoryItemListStart(delegate(InventoryListResponsePacket inventory)
		{
			InventoryListResponsePacket.Bag[] bags = inventory.inBag;
			foreach (InventoryListResponsePacket.Bag bag in bags)
			{
				if (bag.itemNo == itemNo)
				{
					inBag = true;
					break;
				}
			}
		});
		CommonUtilBase.DeleteConnectDialog();
		if (inBag)
		{
			action(obj: true);
		}
		else
		{
			action(obj: false);
		}
	}
}
