/*
 * Shows a window for discarding some or all of one inventory stack, then runs the discard through
 * a chain of coroutines. Create instantiates the UI prefab and Init fills the count selector and
 * item bar. A "destroy" click asks a yes/no question; CheckValuableItem then looks up whether the
 * item counts as valuable and may ask again, and DestroyTask sends the dump request and handles
 * the server result. On success it updates any item shortcuts and quest counters that point at the
 * stack. Every path that closes the window reports a WindowResult through the callback given to
 * Create and then destroys the GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemDestroyWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_DestroyButtonLabel;

	[SerializeField]
	private UILabel m_BackButtonLabel;

	[SerializeField]
	private UILabel m_TextLabel;

	[SerializeField]
	private DispItemBarBase m_DispItemBar;

	[SerializeField]
	private CountInput m_CountInput;

	private InventoryListResponsePacket.Bag m_Bag;

	private ItemElement m_Element;

	private System.Action<GameConstants.WindowResult> m_Result;

	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Gates OnBackKey: true while the window's own contents are shown, false from the destroy
	/// click until the player declines the yes/no prompt or an unlisted failure result returns.
	/// </summary>
	private bool isWindowDisp { get; set; }

	/// <summary>
	/// The returned window is already bound to the bag; SetWeaponInfo or SetArmorInfo may then
	/// overwrite the bar texts Init set.
	/// </summary>
	public static ItemDestroyWindow Create(System.Action<GameConstants.WindowResult> res, InventoryListResponsePacket.Bag in_Bag)
	{
		ItemDestroyWindow window = CommonApiBase.CreateUi("UI_ItemWindow", "ItemDestroyWindow").GetComponent<ItemDestroyWindow>();
		window.Init(res, in_Bag);
		return window;
	}

	private void Init(System.Action<GameConstants.WindowResult> res, InventoryListResponsePacket.Bag in_Bag)
	{
		m_Result = res;
		m_Bag = in_Bag;
		// The count range is 1 to itemCount and starts at the full stack, so by default the whole
		// stack is discarded; for example, a stack of 5 offers 1–5 with 5 preselected.
		m_CountInput.MaxCnt = m_Bag.itemCount;
		m_CountInput.MinCnt = 1;
		m_CountInput.NowCnt = m_Bag.itemCount;
		m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Bag.itemNo);
		m_DispItemBar.NameLabel.text = m_Element.jpName;
		// Clears the parameter text, element icon and common parts so a plain item shows only its
		// name and icon; the weapon and armor setters fill these in afterwards.
		m_DispItemBar.ParamLabel.text = string.Empty;
		m_DispItemBar.ElementIconPath = string.Empty;
		m_DispItemBar.CommonParts.Reset();
		m_DispItemBar.SetItemIcon(m_Element);
	}

	public void SetWeaponInfo(CommonUtilBase.WeaponUniqueInfos weapon)
	{
		m_DispItemBar.NameLabel.text = weapon.name;
		m_DispItemBar.ParamLabel.text = weapon.param;
		m_DispItemBar.ElementIconPath = weapon.ElementIconPath;
		m_DispItemBar.CommonParts.SetInfoEx(weapon);
	}

	public void SetArmorInfo(CommonUtilBase.ClothUniqueInfos cloth)
	{
		m_DispItemBar.NameLabel.text = cloth.name;
		m_DispItemBar.ParamLabel.text = cloth.param;
		m_DispItemBar.ElementIconPath = cloth.ElementIconPath;
		m_DispItemBar.CommonParts.SetInfoEx(cloth);
	}

	protected override void Awake()
	{
		base.Awake();
		isWindowDisp = true;
		// The labels depend only on the string table, not on the bag, so they are set here.
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.eNone_334);
		m_DestroyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.eNone_336);
		m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.eNone_1);
		m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.eNone_335);
		SetFocus();
	}

	private IEnumerator DestroyTask()
	{
		InventoryDumpResponsePacket inventoryDumpResPacket = null;
		// The connect dialog covers the exchange; inventoryDumpResPacket is assigned inside the
		// response callback and read once the exchange has yielded.
		CommonUtilBase.CreateConnectDialog();
		yield return NetManager.inst.ExchangePacket<InventoryDumpResponsePacket>(delegate(InventoryDumpResponsePacket dst)
		{
			inventoryDumpResPacket = dst;
		}, new InventoryDumpRequestPacket(m_Bag.itemUniqueNo, (short)m_CountInput.NowCnt));
		CommonUtilBase.DeleteConnectDialog();
		InventoryDumpResponsePacket.Result result = inventoryDumpResPacket.inResult;
		// Each of the three listed refusal results shows an OK message, then reports Cancel and
		// destroys the window once the player acknowledges it.
		if (result == InventoryDumpResponsePacket.Result.eNO_ITEM)
		{
			OkWindowExec.Create(delegate
			{
				m_Result(GameConstants.WindowResult.Cancel);
				Object.DestroyImmediate(base.gameObject);
			}, StringTable.GetStringTable(StringTable.TableData.eNone_298), StringTable.GetStringTable(StringTable.TableData.eNone_311));
			yield break;
		}
		if (result == InventoryDumpResponsePacket.Result.eELEMENT_LEGENDARY_WEAPON)
		{
			OkWindowExec.Create(delegate
			{
				m_Result(GameConstants.WindowResult.Cancel);
				Object.DestroyImmediate(base.gameObject);
			}, StringTable.GetStringTable(StringTable.TableData.eNone_298), StringTable.GetStringTable(StringTable.TableData.eNone_310));
			yield break;
		}
		if (result == InventoryDumpResponsePacket.Result.eELEMENT_SPECIAL_CLOTH)
		{
			OkWindowExec.Create(delegate
			{
				m_Result(GameConstants.WindowResult.Cancel);
				Object.DestroyImmediate(base.gameObject);
			}, StringTable.GetStringTable(StringTable.TableData.eNone_298), StringTable.GetStringTable(StringTable.TableData.eNone_309));
			yield break;
		}
		// Any other non-success result ends the coroutine without calling m_Result or destroying
		// the window; the back key is allowed again so the player can still close it.
		if (result != InventoryDumpResponsePacket.Result.eSUCCESS)
		{
			isWindowDisp = true;
			yield break;
		}
		// Scans every shortcut slot for an item shortcut holding this stack's unique id, because
		// the stack count has just changed on the server.
		ShortcutData[] shortcutData = ShortCutManager.m_inst.myCharaShortcut.shortcutData;
		int setNo = 0;
		while (setNo < shortcutData.Length)
		{
			if (shortcutData[setNo] is ItemShortcutData)
			{
				ItemShortcutData shortcutData2 = (ItemShortcutData)ShortCutManager.m_inst.myCharaShortcut.shortcutData[setNo];
				if (shortcutData2.itemUniqueID == m_Bag.itemUniqueNo)
				{
					// Remaining count after the discard. With itemCount 5 and NowCnt 3, 2 remain,
					// so the slot gets a fresh ItemInfo with amount 2. With NowCnt 5, 0 remain, so
					// the slot is cleared and saved with id 0.
					int n_num = m_Bag.itemCount - m_CountInput.NowCnt;
					if (n_num <= 0)
					{
						shortcutData2.itemUniqueID = 0L;
						shortcutData2.itemInfo = null;
						ShortCutManager.m_inst.ShortcutSave(shortcutData2, ShortcutKind.Item, setNo, shortcutData2.itemUniqueID.ToString());
					}
					else
					{
						ItemInfo itemInfo = new ItemInfo(m_Bag.itemUniqueNo, m_Bag.itemNo, n_num, m_Bag.locked);
						itemInfo.SetInfo(m_Element);
						shortcutData2.itemInfo = itemInfo;
						ShortCutManager.m_inst.myCharaShortcut.ShortcutSet(setNo, shortcutData2);
					}
					ShortCutManager.m_inst.ShortCutButtonUpdate();
				}
			}
			setNo++;
		}
		// The negative delta tells the quest panel that this many of the item number were removed.
		QuestInfoPanelManager.Instance.SetTargetItemInfo(m_Element.itemNo, -m_CountInput.NowCnt);
		QuestInfoPanelManager.Instance.UpdateLabelText();
		// The success message wraps the item name and count in color tags; Yes is reported only
		// after the player dismisses it.
		OkWindowExec.Create(delegate
		{
			m_Result(GameConstants.WindowResult.Yes);
			Object.DestroyImmediate(base.gameObject);
		}, StringTable.GetStringTable(StringTable.TableData.eNone_339), string.Format(StringTable.GetStringTable(StringTable.TableData.eNone_340), string.Concat(new object[5]
		{
			"[AAFF00]",
			m_Element.jpName,
			"[dddddd][cccccc]",
			m_CountInput.NowCnt,
			"[dddddd]"
		})));
	}

	public override void OnChildClick(GameObject component)
	{
		// OnClickTask never yields before its final yield break, so its work completes inside this
		// StartCoroutine call.
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		string compName = component.name;
		if (compName == "destroy")
		{
			YesNoExec.Create(delegate(bool res)
			{
				if (res)
				{
					// The contents stay hidden and isWindowDisp stays false after a yes, because the
					// valuable-item check and the server exchange follow.
					StartCoroutine(CheckValuableItem());
				}
				else
				{
					CommonUtilBase.SetActiveRecursively(base.gameObject, true);
					isWindowDisp = true;
				}
			}, StringTable.GetStringTable(StringTable.TableData.eNone_338), string.Format(StringTable.GetStringTable(StringTable.TableData.eNone_304), string.Concat(new object[5]
			{
				"[AAFF00]",
				m_Element.jpName,
				"[dddddd][cccccc]",
				m_CountInput.NowCnt,
				"[dddddd]"
			})) + string.Empty + StringTable.GetStringTable(StringTable.TableData.eNone_305));
			// Hides the window's children and blocks the back key while the yes/no prompt is up; a
			// "no" answer restores both.
			CommonUtilBase.SetChildActiveRecursively(base.gameObject, false);
			isWindowDisp = false;
		}
		else if (compName == "back")
		{
			ClickBackButton();
		}
		yield break;
	}

	private IEnumerator CheckValuableItem()
	{
		// Converts the single unique id into full item info for the valuable-item finder. The
		// found entry's amount is overwritten with the chosen count so the confirmation shows what
		// will actually be discarded.
		long[] array = new long[1]
		{
			m_Bag.itemUniqueNo
		};
		FullItemInfo[] items = new FullItemInfo[0];
		CommonUtilBase.CreateConnectDialog();
		yield return CommonUtil.ConvertUniqueIdsToFullItemInfos(array, InventoryType.eTYPE_PLAYER, delegate(FullItemInfo[] result)
		{
			ItemFinderDirector itemFinderDirector = new ItemFinderDirector();
			ItemFinder builder = itemFinderDirector.Create(new ValuableItemFinderBuilder());
			items = builder.FindItems(result);
			if (items.Length > 0)
			{
				items[0].item_amount = m_CountInput.NowCnt;
			}
		});
		CommonUtilBase.DeleteConnectDialog();
		// items stays empty when the finder returns nothing, and the discard then proceeds with no
		// second prompt. Declining the valuable-item confirmation reports Cancel and closes the
		// window, as the back button does.
		if (items.Length > 0)
		{
			CommonUtil.CreateValuableItemConfirmationWindow(delegate(ValuableItemConfirmationResult confirmation_result)
			{
				if (confirmation_result == ValuableItemConfirmationResult.Yes)
				{
					StartCoroutine(DestroyTask());
				}
				else
				{
					ClickBackButton();
				}
			}, StringTable.GetStringTable(StringTable.TableData.eNone_4398), StringTable.GetStringTable(StringTable.TableData.eNone_4399), StringTable.GetStringTable(StringTable.TableData.eNone_4400), StringTable.GetStringTable(StringTable.TableData.eNone_336), items, base.gameObject);
		}
		else
		{
			StartCoroutine(DestroyTask());
		}
	}

	private void ClickBackButton()
	{
		m_Result(GameConstants.WindowResult.Cancel);
		Object.DestroyImmediate(base.gameObject);
	}

	public override void OnBackKey()
	{
		if (isWindowDisp)
		{
			m_Result(GameConstants.WindowResult.Cancel);
			Object.DestroyImmediate(base.gameObject);
		}
	}

	private void SetFocus()
	{
		// Focus order is the count input's controls first, then the destroy and back buttons,
		// reached through their labels' parent objects.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.CURSOR_AND_GROUP, base.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.AddRange(m_CountInput.GetFocusObjList());
		list.Add(m_DestroyButtonLabel.transform.parent.gameObject);
		list.Add(m_BackButtonLabel.transform.parent.gameObject);
		return list;
	}
}
