/*
 * Shows the details of one shop-box entry with a quantity picker, then claims the chosen count
 * from the server by mail id. Create builds the prefab and keeps the parent ShopBoxWindow. Bags
 * must be set before SetInfo, because SetInfo reads owned counts through GetItemNum. Clicking the
 * receipt button runs ReceiptTask, which calls the server and, on timeout, starts itself again
 * through ReceiptRetryExec, sharing m_RetryCount across attempts. Each outcome opens an OK window,
 * and several of them ask the parent window to refresh through InfoUpdate when closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// しょップボックス詳細ウィンドウ
/// </summary>
public class ShopBoxDetailWindow :UiPanelControl
{
	//	ラベル
	[SerializeField]
	UILabel m_TitleLabel;               //タイトルラベル
    [SerializeField]
	UILabel m_ReceiptButtonLabel;
	[SerializeField]
	UILabel m_CountTextLabel;
	[SerializeField]
	UILabel m_TextLabel;
	[SerializeField]
	DispItemBarBase m_DispItemBar;		//アイテムバー
	[SerializeField]
	ItemDescPanel m_ItemDescPanel;      //説明表示パネル
	[SerializeField]
	CountInput m_CountInput;            //数量入力
	private ShopBoxWindow.ShopBoxItemInfo m_ItemInfo;
	/// <summary>
	/// Counts consecutive timeout retries; it is set back to 0 on success or after the third retry
	/// also times out.
	/// </summary>
	private int m_RetryCount = 0;

	public virtual bool isReceiving
	{
		get;
		protected set;
	}

	//プロパティ
	private InventoryListResponsePacket.Bag[] bags;
	public InventoryListResponsePacket.Bag[] Bags { set { this.bags = value; } }

	private ShopBoxWindow shopBoxWindow;

	/// <summary>
	/// Linear search over bags that returns the count of the first bag whose itemNo matches, or 0
	/// when none matches; bags must not be null.
	/// </summary>
	private int GetItemNum(int item_no)
	{
		foreach (var bag in bags)
		{
			if(item_no==bag.itemNo)
				return bag.itemCount;
		}
		return 0;
	}

	/// <summary>
	/// Instantiates the detail prefab and keeps the parent window so receipt results can refresh it
	/// later.
	/// </summary>
	public static ShopBoxDetailWindow Create(ShopBoxWindow bag)
	{
		var obj = CommonApiBase.CreateUi(UiPrefabPaths.SHOP_BOX, UiPrefabPaths.DETAIL_DIR);
		var script = obj.GetComponent<ShopBoxDetailWindow>();
		script.shopBoxWindow = bag;
		script.transform.SetLocalPosZ(0.0f);
		return script;
	}

	#region API, UI Utility
	protected override void Awake()
	{
		base.Awake();
		m_ReceiptButtonLabel.text = StringTable.GetStringTable(StringTable.TableData._2544);
		m_CountTextLabel.text = StringTable.GetStringTable(StringTable.TableData._801);
	}
	#endregion

	/// <summary>
	/// 情報設定
	/// </summary>
	/// <param name="info"></param>
	public void SetInfo(ShopBoxWindow.ShopBoxItemInfo info)
	{
		m_ItemInfo = info;
		var element = m_ItemInfo.element;
		m_TitleLabel.text = element.jpName;
		// Limits the amount to what still fits in the stack, e.g. item_count 10, maxStack 99,
		// owned 95 gives min(10, 4) = 4.
		int can_get_num = Mathf.Min(m_ItemInfo.item_count, element.maxStack - GetItemNum(element.itemNo));
		m_CountInput.MinCnt = 1;
		// Keeps the maximum at least 1 even when the stack is already full, e.g. owned 99 gives 0,
		// which becomes 1, so MinCnt never exceeds MaxCnt.
		m_CountInput.MaxCnt = Mathf.Max(1, can_get_num);
		m_CountInput.NowCnt = m_ItemInfo.item_count;
		m_ItemDescPanel.DescText = element.jpDescription + "\n" + ItemBagUIManager.ItemStatusText(element, null, null, null, null);
		m_DispItemBar.NameLabel.text = element.jpName;
		m_DispItemBar.ParamLabel.text = ItemBagUIManager.ItemEffectGet(element);
		m_DispItemBar.SetItemIcon(element);
		// Cleared first so only the branch below can give the bar an element icon.
		m_DispItemBar.ElementIconPath = string.Empty;
		m_DispItemBar.CommonParts.SetInfo(element, true);
		// Item kind 2, and kind 3 other than subkinds 4 and 42, get a slot icon and, when a path
		// exists, an element icon.
		if (element.itemKind == 2 ||
		    (element.itemKind == 3 && element.itemsubKind != 4 && element.itemsubKind != 42))
		{
			m_DispItemBar.CommonParts.SetSlotIcon(element.slot_cap, 0);
			var element_icon_path = element.GetFixElementIconPath();
			if (string.IsNullOrEmpty(element_icon_path) == false)
			{
				m_DispItemBar.ElementIcon.enabled = true;
				m_DispItemBar.ElementIconPath = element_icon_path;
			}
		}
		m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData._2553);
		// For pets the description is emptied and later filled by the coroutine callback, and the
		// icon comes from the pet data instead of the item.
		if (element.isPet)
		{
			m_ItemDescPanel.DescText = string.Empty;
			m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData._2569);
			var pet_data = new PetData();
			pet_data.pet_no = element.generalValue1;
			pet_data.st_lv = 1;			//同一レベルを使用
			var pet_param = GlobalResources.GLOBAL_RESOURCES.petsData.find(element.generalValue1);
			if (pet_param != null)
			{
				AtlasResources.inst.SetItemSpriteAtlas(m_DispItemBar.IconSprite, pet_param.icon_path);
				m_DispItemBar.IconWaku.atlas = m_DispItemBar.IconSprite.atlas;
			}
			//オススメパラメータメッセージ
			StartCoroutine(PetStatusWindow.GetStatusText(text =>
			{
				m_ItemDescPanel.DescText = text;
			}, pet_data));
		}
		// Checked after the pet branch, so if both flags are set the furniture text wins.
		if (element.isFurniture)
		{
			m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData._2570);
		}
	}

	/// <summary>
	/// リトライを挟む
	/// </summary>
	/// <returns></returns>
	IEnumerator ReceiptTask()
	{
		var element = m_ItemInfo.element;
		OkWindowExec ok_window = null;
		// Stays true until a path below ends the task; on a timeout retry it is not reset here, so
		// it stays true while the retried task runs.
		isReceiving = true;
		CommonUtilBase.CreateConnectDialog();
		ServerApiResult s_res = ServerApiResult.ERROR;
		// s_res is written by the callback and keeps ERROR if the callback never sets it.
		yield return
			CommonApi.MailGainItemStart(res => { s_res = res; }, MailGroup.SHOP, m_ItemInfo.mail_id,
				                            m_CountInput.NowCnt);

		if (s_res == ServerApiResult.OK)
		{
			m_RetryCount = 0;
			// Only item kind 1 updates the quest target count before the quest labels are
			// refreshed.
			if (element.itemKind == 1)
			{
				QuestInfoPanelManager.Instance.SetTargetItemInfo(element.itemNo, m_CountInput.NowCnt);
			}
			QuestInfoPanelManager.Instance.UpdateLabelText();
			ok_window = OkWindowExec.Create(
				res =>
				{
					StartCoroutine(shopBoxWindow.InfoUpdate());
				}, StringTable.GetStringTable(StringTable.TableData._2547),
				string.Format(StringTable.GetStringTable(StringTable.TableData._1052), element.jpName + "×" + m_CountInput.NowCnt), false, true);
			// Waits until the OK window reference compares equal to null, meaning the window is
			// gone, and only then removes the connect dialog.
			yield return new WaitWhile(() => ok_window != null);
			CommonUtilBase.DeleteConnectDialog();
			if (element.isShortCut == 1)
			{
				yield return ShortCutManager.m_inst.ItemShortCutUpdate(element.itemNo);
			}
			isReceiving = false;
			yield break;
		}

		// On failure the connect dialog is removed before any error window opens.
		CommonUtilBase.DeleteConnectDialog();
		if (s_res == ServerApiResult.TIMEOUT)
		{
			// One original call plus up to three retries, so the error window appears only when
			// the fourth call times out.
			if (m_RetryCount < 3)
			{
				m_RetryCount++;
				// The retry runs as a separate coroutine, so this one ends here and any caller
				// waiting on it continues while the retry is still pending.
				StartCoroutine(ReceiptRetryExec(5));
				yield break;
			}
			m_RetryCount = 0;
			ok_window = OkWindowExec.Create(res => { },
			                    StringTable.GetStringTable(StringTable.TableData._2549),
			                    StringTable.GetStringTable(StringTable.TableData._2551), false, true);
		}
		else if (s_res == ServerApiResult.NOT_ENOUGH_NECKLACE ||
		    s_res == ServerApiResult.NOT_ENOUGH_RING ||
		    s_res == ServerApiResult.NOT_ENOUGH_WRIST ||
		    s_res == ServerApiResult.NOT_ENOUGH_EARRING)
		{
			// Specific result codes are checked before the item-type fallbacks; these shortage
			// results refresh the parent list when the window closes.
			ok_window = OkWindowExec.Create(
				(res) =>
				{
					StartCoroutine(shopBoxWindow.InfoUpdate());
				}, StringTable.GetStringTable(StringTable.TableData._2547),
				string.Format(StringTable.GetStringTable(StringTable.TableData._3895), element.jpName), false, true);
		}
		else if (s_res == ServerApiResult.NOT_ENOUGH_ITEM)
		{
			ok_window = OkWindowExec.Create(
				(res) =>
				{
					StartCoroutine(shopBoxWindow.InfoUpdate());
				}, StringTable.GetStringTable(StringTable.TableData._2547),
				string.Format(StringTable.GetStringTable(StringTable.TableData._2562), element.jpName), false, true);
		}
		else if(s_res == ServerApiResult.NOT_ENOUGH_FURNITURE)
		{
			ok_window = OkWindowExec.Create(res => { },
			                    StringTable.GetStringTable(StringTable.TableData._2549),
			                    StringTable.GetStringTable(StringTable.TableData._2552), false, true);
		}
		else if(s_res == ServerApiResult.VOICE_MAX)
		{
			ok_window = OkWindowExec.Create(
				res => 
				{
					StartCoroutine(shopBoxWindow.InfoUpdate());
				}, StringTable.GetStringTable(StringTable.TableData._2547),
				string.Format(StringTable.GetStringTable(StringTable.TableData._2571), element.jpName),false,true);
		}
		else if (element.isPet)
		{
			// Any remaining error is shown by item type, checked in the order pet, voice,
			// furniture, then a generic message.
			ok_window = OkWindowExec.Create(res => { },
			                    StringTable.GetStringTable(StringTable.TableData._2549),
			                    StringTable.GetStringTable(StringTable.TableData._3896), false, true);
		}
		else if (element.isVoice)
		{
			ok_window = OkWindowExec.Create(res => { },
			                    StringTable.GetStringTable(StringTable.TableData._2549),
			                    StringTable.GetStringTable(StringTable.TableData._2571), false, true);
		}
		else if (element.isFurniture)
		{
			ok_window = OkWindowExec.Create(res => { },
			                    StringTable.GetStringTable(StringTable.TableData._2549),
			                    StringTable.GetStringTable(StringTable.TableData._2572), false, true);
		}
		else
		{
			ok_window = OkWindowExec.Create(res => { },
			                    StringTable.GetStringTable(StringTable.TableData._2549),
			                    StringTable.GetStringTable(StringTable.TableData._1663), false, true);
		}

		if (ok_window != null)
		{
			yield return new WaitWhile(() => ok_window != null);
		}
		isReceiving = false;
	}

	/// <summary>
	/// リトライ処理
	/// </summary>
	/// <returns></returns>
	IEnumerator ReceiptRetryExec(int time)
	{
		// Shows the connect dialog during the wait of time seconds (5 from ReceiptTask) before the
		// next attempt.
		CommonUtilBase.CreateConnectDialog();
		yield return new WaitForSeconds(time);
		StartCoroutine(ReceiptTask());
	}
	#region event handle
	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	/// <summary>
	/// ボタンのClick
	/// </summary>
	/// <param name="component">The component.</param>
	/// <returns></returns>
	IEnumerator OnClickTask(GameObject component)
	{
		var name = component.name;
		// Only the child named "button receipt" starts a receipt; clicks on other children do
		// nothing.
		if (name == "button receipt")
		{
			yield return ReceiptTask();
		}
	}
	#endregion
	/// <summary>
	/// Lists focusable objects in order: description panel, count input, then the receipt button,
	/// found as the parent of its label.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		var tmp = new List<GameObject>();
		tmp.AddRange(m_ItemDescPanel.GetFocusObjList());
		tmp.AddRange(m_CountInput.GetFocusObjList());
		tmp.Add(m_ReceiptButtonLabel.transform.parent.gameObject);
		return tmp;
	}
}
