/*
 * Drives a popup that sets how many of one stored item to pass on, and lets the player lock or
 * unlock that item. Init fills the count limits, lock visuals and description; Start labels the
 * buttons and wires focus navigation, using text from the manager, which must be assigned first.
 * OK hides the window and hands the item and count to the manager's DrawerTask. The Lock button
 * confirms, calls the server and reports the result. Cancel and the back key return through
 * ChangeToMain(false). m_isBackKey gates the back key: OnEnable turns it on and PushOK turns it
 * off.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class WarehouseDrawerCountWindow : UiPanelControl
{
	enum BUTTON_KIND
	{
		UP,
		DOWN
	}

	[SerializeField] private CountInput m_CountInput = null;
	[SerializeField] private UISprite m_KeySprite = null;
	[SerializeField] private DispItemBarBase m_DispBar = null;
	[SerializeField] private UILabel m_LockButtonLabel = null;
	[SerializeField] private UILabel m_OKButtonLabel = null;
	[SerializeField] private UISprite m_OKButtonSprite = null;
	[SerializeField] private ItemDescPanel m_ItemDescPanel = null;

	WarehouseWindowManager m_Mane = null;

	private const string BLUE_COLOR = "[4CCCFF]";

	ItemElement					m_ItemInfo = null;
	InventoryListResponsePacket.Bag m_Item = default(InventoryListResponsePacket.Bag);
	string							m_Description = "";
	bool							m_isThumbPush = false;
	int							m_WeightMax;
	int							m_NowWeight;
	int							m_BagNowFrame;
	public const float			COUNT_INTERVAL_TIME_NORMAL = 0.25f;
	public const float			COUNT_INTERVAL_TIME_FAST = 0.05f;
	/// <summary>
	/// Blocks the back key while a drawer request is in progress; it is set again whenever the
	/// window is re-enabled.
	/// </summary>
	bool			m_isBackKey = false;

	ItemDescription.ItemDescInfo	m_ItemDescInfo;

	float							m_attDeltaTime = 0.0f;

	protected override void Awake()
	{
		base.Awake();

		m_isBackKey = true;

		//最初の状態として、とりあえず個数を1にしておく。nullにしておくと、値を渡してないよって画面に出て見苦しい
		m_CountInput.MinCnt = 1;
		m_CountInput.MaxCnt = 1;
		m_CountInput.NowCnt = 1;
	}

	public WarehouseWindowManager Manager
	{
		get
		{
			return m_Mane;
		}
		set
		{
			m_Mane = value;
		}
	}

	/// <summary>
	/// Gathers every object focus can land on: the description panel's and count input's own
	/// objects, plus the lock and OK buttons, all found by child name.
	/// </summary>
	List<GameObject> GetFocusObjList()
	{
		var TargetList = new List<GameObject>();

		TargetList.AddRange(this.m_ItemDescPanel.GetFocusObjList());
		TargetList.AddRange(this.m_CountInput.GetFocusObjList());
		TargetList.Add(m_LockButtonLabel.transform.parent.gameObject);
		TargetList.Add(transform.Find("LockButton").gameObject);
		TargetList.Add(transform.Find("OKButton").gameObject);
		return TargetList;
	}

	void SetText()
	{
		//テキスト変更
		transform.Find("UpArrow").GetComponent<UILabel>().text = m_Mane.m_TextDict[(int)WarehouseWindowMain.TEXT_DATA.NUM];
		transform.Find("DownArrow").GetComponent<UILabel>().text = m_Mane.m_TextDict[(int)WarehouseWindowMain.TEXT_DATA.NUM_DOWN];
		transform.Find("LockButton/LockButton1").GetComponent<UILabel>().text = m_Mane.m_TextDict[(int)WarehouseWindowMain.TEXT_DATA.LOCK];
		transform.Find("OKButton/OKButton1").GetComponent<UILabel>().text = m_Mane.m_TextDict[(int)WarehouseWindowMain.TEXT_DATA.OK];
	}

	void Start()
	{
		SetText();

		var focusObjList = this.GetFocusObjList();
		// The link elements below pair the up arrow, down arrow and input with the description
		// collider and lock button, link the lock button back to the input, and link OK to the
		// lock button.
		var focusable = UIFocusableComponent.CreateAndSetFocus(focusObjList.ToArray(), UIFocusableComponent.OperationMode.LINK_ITEM_LINK_ELEM, this.gameObject);

		GameObject OKButton = this.transform.Find("OKButton").gameObject;

		focusable.AddItemLinkElem(new UIFocusableItemLinkElem(this.m_CountInput.UpArrowObj, this.m_ItemDescPanel.ColObj, m_LockButtonLabel.transform.parent.gameObject, null, null));
		focusable.AddItemLinkElem(new UIFocusableItemLinkElem(this.m_CountInput.DownArrowObj, this.m_ItemDescPanel.ColObj, m_LockButtonLabel.transform.parent.gameObject, null, null));
		focusable.AddItemLinkElem(new UIFocusableItemLinkElem(this.m_CountInput.InputObj, this.m_ItemDescPanel.ColObj, m_LockButtonLabel.transform.parent.gameObject, null, null));
		focusable.AddItemLinkElem(new UIFocusableItemLinkElem(m_LockButtonLabel.transform.parent.gameObject, this.m_CountInput.InputObj, null, null, null));
		focusable.AddItemLinkElem(new UIFocusableItemLinkElem(OKButton, m_LockButtonLabel.transform.parent.gameObject, null, null, null));
	}

	//アイテム変更
	public void SetItemElement(ItemElement in_Element)
	{
		m_ItemInfo = in_Element;
	}

	/// <summary>
	/// Both button coroutines run on GameSystem.inst because this object is deactivated here, and
	/// Unity neither starts nor keeps coroutines on an inactive object.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		switch (component.name)
		{
			case "LockButton":
				GameSystem.inst.StartCoroutine(this.ClickLock());
				this.gameObject.SetActive(false);
				break;
			case "OKButton":
				this.gameObject.SetActive(false);
				GameSystem.inst.StartCoroutine(this.PushOK());
				break;
			case "CancelButton":
				PushCancel();
				break;
		}
	}

	public override void OnBackKey()
	{
		if (m_isBackKey)
			PushCancel();
	}

	/// <summary>
	/// Toggles the item's lock after a yes/no prompt whose text depends on the current lock state.
	/// Answering No re-shows this window, and answering Yes always ends by returning to the main
	/// view.
	/// </summary>
	IEnumerator ClickLock()
	{
		string	Message = "";
		if (!m_Item.locked) {
			Message = string.Format(StringTable.GetStringTable(StringTable.TableData.ConfirmLimitName), m_DispBar.NameLabel.text) + "[-] " + StringTable.GetStringTable(StringTable.TableData.ConfirmLimit);
		} else {
			Message = string.Format(StringTable.GetStringTable(StringTable.TableData.Limited), m_DispBar.NameLabel.text);
		}
		
		var yesNoObj = CommonApiBase.CreateUi("CommonWindow", "YesNoWindow");
		var yesNoWindow = yesNoObj.AddComponent< YesNoWindow >();
		yesNoWindow.SetText(StringTable.GetStringTable(StringTable.TableData.LOCK), Message);
		yesNoWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.OK_YES), StringTable.GetStringTable(StringTable.TableData.NO));
		yesNoWindow.SetModal();
		while (yesNoObj.activeSelf) yield return null;

		// The result is read before Destroy, since the window component goes with its object.
		bool work_result = yesNoWindow.m_result;
		Destroy(yesNoObj);
		if (!work_result)
		{
			this.gameObject.SetActive(true);
			yield break;
		}

		// Stays Error unless the callback reports back, so a request that never answers shows the
		// failure text.
		var res = ServerApiResult.Error;

		yield return CommonApi.ItemLockStart(
			result => { res = result; }
		,	m_Item.itemUniqueNo
		,	!m_Item.locked
		);

		var okObj = CommonApiBase.CreateUi("CommonWindow", "OKWindow");
		var okWindow = okObj.AddComponent< OKWindow >();
		okWindow.SetModal();
		if (res == ServerApiResult.OK)
		{
			// m_Item.locked is never updated here, so it still holds the state from before the
			// request: true means the lock was just removed.
			if (m_Item.locked)
			{
				okWindow.SetText(StringTable.GetStringTable(StringTable.TableData.LOCK), string.Format(StringTable.GetStringTable(StringTable.TableData.LimitCanceled), m_DispBar.NameLabel.text));
			}
			else
			{
				okWindow.SetText(StringTable.GetStringTable(StringTable.TableData.LOCK), string.Format(StringTable.GetStringTable(StringTable.TableData.LimitSet), m_DispBar.NameLabel.text));
			}
		}
		else
		{
			okWindow.SetText(StringTable.GetStringTable(StringTable.TableData.LOCK), StringTable.GetStringTable(StringTable.TableData.LimitFailed));
		}

		while (okObj.activeSelf) yield return null;

		Destroy(okWindow.gameObject);
		GameSystem.inst.StartCoroutine(m_Mane.ChangeToMain(true));
	}

	IEnumerator PushOK()
	{
		// A locked item can't be passed on; Init also greys out and disables the OK button for it.
		if (m_Item.locked)
			yield break;

		ButtonOnOff(false);

		yield return GameSystem.inst.StartCoroutine(Manager.DrawerTask(m_Item, m_ItemInfo, m_CountInput.NowCnt));
	}

	void PushCancel()
	{
		GameSystem.inst.StartCoroutine(m_Mane.ChangeToMain(false));
	}

	public void SetManeger(WarehouseWindowManager in_Mane)
	{
		m_Mane = in_Mane;
	}

	/// <summary>
	/// Sets the count range from the stored amount, capped by the stack limit and by room left in a
	/// matching bag stack. The lock state picks the button visuals.
	/// </summary>
	public void Init(InventoryListResponsePacket.Bag in_item, ref InventoryListResponsePacket.Bag[] bag)
	{
		m_Item = in_item;

		int cnt = int.MinValue;
		m_ItemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find(in_item.itemNo);
		m_CountInput.MaxCnt = in_item.itemCount;
		m_CountInput.NowCnt = in_item.itemCount;
		m_CountInput.MinCnt = 1;
		// Stack limits of 99 or more get the course bonus. For example, maxStack 99 with a bonus
		// of 20 gives cnt 119, so a stored count of 150 is capped at 119.
		cnt = m_ItemInfo.maxStack + (m_ItemInfo.maxStack >= 99 ? MyPageCourseInfo.GetBagItemStackAddValue(AccountInfo.inst.user_course_types) : 0);

		if (cnt < m_CountInput.MaxCnt)
		{
			CountInput inputx = m_CountInput;
			m_CountInput.MaxCnt = cnt; 
			inputx.NowCnt = cnt;
		}

		// Only the first bag entry with the same item number is checked. Non-stacking items
		// (maxStack 1) keep the per-item cap.
		foreach (var bag_item in bag)
		{
			if (m_Item.itemNo != bag_item.itemNo)
			{
				continue;
			}

			if (this.m_ItemInfo.maxStack == 1)
			{
				break;
			}

			// A bag entry that already holds the full cap or more leaves the limit at one stack.
			if (bag_item.itemCount < cnt && cnt < m_CountInput.NowCnt + bag_item.itemCount)
			{
				CountInput input = m_CountInput;
				m_CountInput.MaxCnt = cnt - bag_item.itemCount;
				input.NowCnt = cnt - bag_item.itemCount;
			}
			break;
		}

		if (in_item.locked)
		{
			this.m_OKButtonSprite.color = Color.gray;
			this.m_OKButtonLabel.color = Color.gray;
			this.m_OKButtonSprite.transform.parent.GetComponent<Collider>().enabled = false;
			this.m_LockButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UNLOCK);
			this.m_KeySprite.enabled = true;
		}
		else
		{
			this.m_OKButtonLabel.color = Color.white;
			this.m_OKButtonSprite.color = Color.white;
			this.m_OKButtonSprite.transform.parent.GetComponent<Collider>().enabled = true;
			this.m_LockButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.LOCK);
			this.m_KeySprite.enabled = false;
		}

		DescSet();
	}

	/// <summary>
	/// Loads the description asynchronously. The callback fills the panel text and item bar and
	/// resets the attribute timer.
	/// </summary>
	void DescSet()
	{
		StartCoroutine(
			ItemDescription.SetDescription(
				m_Item,
				0,
				(ItemDescription.ItemDescInfo descInfo) =>
				{
					m_ItemDescInfo = descInfo;
					m_attDeltaTime = 0.0f;
					this.m_ItemDescPanel.DescText = descInfo.desc;
					m_DispBar.SetItemDescInfo(
						descInfo,
						GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo)
					);
				}
			)
		);
	}

	/// <summary>
	/// Re-enables the back key whenever the window is shown again, for example after a declined
	/// lock prompt.
	/// </summary>
	void OnEnable()
	{
		ButtonOnOff(true);
	}

	void ButtonOnOff(bool isFlag)
	{
		m_isBackKey = isFlag;
	}

	public void SetPos(Vector3 in_Pos)
	{
		transform.localPosition = new Vector3(in_Pos.x, in_Pos.y, in_Pos.z);
	}
}
