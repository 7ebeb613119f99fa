/*
 * Runs the panel where the player picks an enhancement type for the equipment item held by
 * EquipTypeEnhanceManager. Create instantiates the prefab and stores the result callback. InitInfo
 * then rebuilds the bar list, with a no-change bar first and one bar per element whose type
 * matches a monster race, and shows the selected item. Clicks come through OnChildClick and are
 * routed by object name. A bar click updates the cost display and OK-button state. OK passes the
 * chosen element to the callback and moves the manager to Confirm, while Cancel or the back key
 * returns to item selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EquipTypeEnhanceTypeSelectMenu : UiPanelControl
{
	#region UI Components

	[SerializeField]
	private UILabel m_leftTitleLabel;
	[SerializeField]
	private UILabel m_rightTitleLabel;
	[SerializeField]
	private UILabel m_typeEnhanceDescLabel;
	[SerializeField]
	private UILabel m_costMatetialLabel;
	[SerializeField]
	private UILabel m_costMatetialTitleLabel;
	[SerializeField]
	private UILabel m_costMoneyLabel;
	[SerializeField]
	private UILabel m_costMoneyTitleLabel;

	[SerializeField]
	private UILabel m_okButtonLabel;
	[SerializeField]
	private UILabel m_closeButtonLabel;

	[SerializeField]
	private MatDispPanel m_matDispPanel;
	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel;
	[SerializeField]
	private GameObject m_itemBarBaseCreatePoint;
	[SerializeField]
	private UIButton m_okButton;
	[SerializeField]
	private UISprite m_okButtonBack;

	#endregion UI Components

	/// <summary>
	/// Callback set by Create; receives the selected element (null for the no-change bar) when the
	/// player confirms.
	/// </summary>
	private Action<ItemTypeEnhanceElement> m_Result;
	/// <summary>
	/// True while InitInfo rebuilds the list, so OnBackKey ignores the back key during that time.
	/// </summary>
	private bool m_backEventSkip;

	private UIFocusableComponent m_FocusCom;

	private ItemBarBase m_itemBarBaseObject;

	/// <summary>
	/// Bars in the order they were added; index 0 is the no-change bar, which InitInfo selects by
	/// default.
	/// </summary>
	private List<NameBar> m_BarList = new List<NameBar>();
	private readonly Color32 ON_BUTTON_COLOR = new Color32(255, 255, 255, 255);
	private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

	/// <summary>
	/// Set in ClickBar: true only when both the item cost and the money cost can be met.
	/// </summary>
	private bool m_enhanceEnable;
	private ItemTypeEnhanceElement m_selectTypeEnhanceEle;

	public static EquipTypeEnhanceTypeSelectMenu Create(Action<ItemTypeEnhanceElement> in_result)
	{
		GameObject prefab = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "EquipTypeEnhanceTypeSelectMenu");
		EquipTypeEnhanceTypeSelectMenu copy = prefab.GetComponent<EquipTypeEnhanceTypeSelectMenu>();
		copy.m_Result = in_result;
		return copy;
	}

	protected override void Awake()
	{
		base.Awake();

		m_leftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Message_xfera);
		m_typeEnhanceDescLabel.text = StringTable.GetStringTable(StringTable.TableData.EnhanceType_Desc);
		m_costMatetialTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.EnhanceEquip_Title_2);
		m_costMatetialLabel.text = StringTable.GetStringTable(StringTable.TableData.Enhance_Mate);
		m_costMoneyTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.EnhanceEquip_Title_1);
		m_okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Menu_Ok);
		m_closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Menu_Close);

		m_itemBarBaseObject = ItemBarBase.Create();
		m_itemBarBaseObject.transform.parent = m_itemBarBaseCreatePoint.transform;
		m_itemBarBaseObject.transform.localPosition = Vector3.zero;
		m_itemBarBaseObject.transform.localScale = new Vector3(1f, 1f, 1f);

		// The OK and close buttons sit two levels above their labels; the added UiComponentControl
		// registers this panel as their panel control, and OnChildClick switches on the names
		// OkButton and CancelButton.
		m_okButtonLabel.transform.parent.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_closeButtonLabel.transform.parent.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
	}

	public IEnumerator InitInfo()
	{
		m_backEventSkip = true;

		// Clearing both the scroll panel and the list keeps m_BarList matching the shown bars when
		// InitInfo runs again.
		m_ScrollBarPanel.AllBarDestroy();
		m_BarList.Clear();
		// The no-change bar is created before the element bars so it becomes m_BarList[0].
		CreateNullBar();

		var data = GlobalResources.GLOBAL_RESOURCES.itemTypeEnhanceData.elements;

		for (int i = 0; i < data.Length; i++)
		{
			var ele = data[i];
			CreateBar(ele);
		}

		var info = EquipTypeEnhanceManager.inst.SelectEquipItem;
		m_itemBarBaseObject.SetItem(info.Bag.Value);
		if (info.WeaponInfo != null)
		{
			m_itemBarBaseObject.SetWeaponUniqueInfo(info.Bag.Value, info.WeaponInfo);
		}
		if (info.ClothInfo != null)
		{
			m_itemBarBaseObject.SetClothUniqueInfo(info.Bag.Value, info.ClothInfo);
		}

		m_backEventSkip = false;
		// Selecting the first bar makes the labels and OK button show the no-change choice from
		// the start.
		ClickBar(m_BarList[0]);
		SetFocus();
		yield break;
	}

	private void CreateBar(ItemTypeEnhanceElement ele)
	{
		// Elements whose type byte has no monster race entry are skipped and get no bar.
		var race = GlobalResources.GLOBAL_RESOURCES.monsterRaceData.find((byte)ele.type);
		if (race != null)
		{
			m_ScrollBarPanel.CreateAndSetBar<NameBar>((bar, idx) =>
			{
				bar.transform.localScale = new Vector3(0.8f, 1f, 1f);
				bar.NameText = race.name;
				bar.gameObject.AddComponent<EquipTypeEnhanceTypeSelectBar>().ItemTypeEnhanceElement = ele;
				// Prefixing the element id gives each bar object a name that identifies its
				// element.
				bar.gameObject.name = ele.id + ":" + bar.gameObject.name;
			}, list =>
			{
				// Appends the created bars to m_BarList so ClickBar and the focus list can reach
				// them.
				m_BarList.AddRange(list.ToArray());
			}, 1, NameBar.ResPath, this);
		}
	}

	private void CreateNullBar()
	{
		m_ScrollBarPanel.CreateAndSetBar<NameBar>((bar, idx) =>
		{
			bar.transform.localScale = new Vector3(0.8f, 1f, 1f);
			bar.NameText = StringTable.GetStringTable(StringTable.TableData.EnhanceType_Select_DonntChange);
			bar.gameObject.AddComponent<EquipTypeEnhanceTypeSelectBar>().ItemTypeEnhanceElement = null;
			bar.gameObject.name = "A" + bar.gameObject.name;
		}, list =>
		{
			m_BarList.AddRange(list.ToArray());
		}, 1, NameBar.ResPath, this);
	}

	private void ClickBar(NameBar typeBar)
	{
		if (typeBar == null)
		{
			return;
		}

		// Every bar is reset before the clicked one is highlighted, so only one bar looks
		// selected.
		foreach (var bar in m_BarList)
		{
			bar.ChangeNormalColor();
		}
		typeBar.ChangeSelectColor();

		var eleBar = typeBar.gameObject.GetComponent<EquipTypeEnhanceTypeSelectBar>();
		var ele = eleBar.ItemTypeEnhanceElement;

		var costStr = string.Empty;
		var countStr = string.Empty;
		// Called even for the no-change bar (ele null); it fills the cost and count strings by
		// ref, and its result feeds m_enhanceEnable.
		var enableEnhance = EquipTypeEnhanceManager.inst.GetCostItemString(ele, ref costStr, ref countStr);
		m_matDispPanel.CountLabel.text = countStr;

		var isSelect = (ele != null);

		// The right title changes only for a real type; picking the no-change bar leaves the
		// previous title in place.
		if (isSelect)
		{
			m_rightTitleLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EnhanceType_Title2), typeBar.NameText);
		}

		m_matDispPanel.DescText = costStr;
		m_costMoneyLabel.text = EquipTypeEnhanceManager.inst.GetCostMoneyString();

		// Example: enough materials but too little money gives false, so ClickOK shows the
		// cannot-change message instead of confirming.
		m_enhanceEnable = enableEnhance && EquipTypeEnhanceManager.inst.isEnableCostMoney();

		var btnColor = isSelect ? ON_BUTTON_COLOR : OFF_BUTTON_COLOR;
		// The no-change bar disables the OK collider and greys the button with OFF_BUTTON_COLOR;
		// any element restores white, even when m_enhanceEnable is false.
		m_okButton.GetComponent<Collider>().enabled = isSelect;
		m_okButton.defaultColor = btnColor;
		m_okButtonLabel.color = btnColor;
		m_okButtonBack.color = btnColor;

		m_selectTypeEnhanceEle = ele;
	}

	private void ClickOK()
	{
		if (!m_enhanceEnable)
		{
			// Hides this panel while the message window is open; the window's callback shows it
			// again.
			gameObject.SetActive(false);
			OkWindowExec.Create(_ret =>
			{
				gameObject.SetActive(true);
			}, StringTable.GetStringTable(StringTable.TableData.Message_xfera), StringTable.GetStringTable(StringTable.TableData.EnhanceType_DontChange));
			return;
		}

		ChangeEnhanceTypeConfirmWindow();
	}

	private void WindowClose()
	{
		EquipTypeEnhanceManager.inst.ChangeState(EquipTypeEnhanceManager.State.EquipItemSelect);
	}

	private void ChangeEnhanceTypeConfirmWindow()
	{
		// The callback runs before the state change, so the receiver has the element before the
		// manager moves to Confirm.
		m_Result(m_selectTypeEnhanceEle);
		EquipTypeEnhanceManager.inst.ChangeState(EquipTypeEnhanceManager.State.Confirm);
	}

	public override void OnChildClick(GameObject component)
	{
		// The handlers run in the coroutine's first step, since it only yields once, at the end.
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		var name = component.name;

		switch (name)
		{
			case "OkButton":
				ClickOK();
				break;

			case "CancelButton":
				WindowClose();
				break;

			default:
				// Any other clicked object is treated as a bar only if it carries a NameBar
				// component.
				var bar = component.GetComponent<NameBar>();
				if (bar != null)
				{
					ClickBar(bar);
				}
				break;
		}
		yield break;
	}

	public override void OnBackKey()
	{
		// Back presses during InitInfo are dropped so the panel cannot close while the list is
		// being rebuilt.
		if(m_backEventSkip)
		{
			return;
		}

		WindowClose();
	}

	public GameObject[] GetFocusObjList()
	{
		var objs = new List<GameObject>();

		foreach (var bar in m_BarList)
		{
			objs.Add(bar.gameObject);
		}

		objs.AddRange(m_matDispPanel.GetFocusObjList());

		// The focus order is bars, then material panel objects, then the close and OK buttons;
		// these are the same button objects given UiComponentControl in Awake.
		objs.Add(m_closeButtonLabel.transform.parent.parent.gameObject);
		objs.Add(m_okButtonLabel.transform.parent.parent.gameObject);

		return objs.ToArray();
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(), UIFocusableComponent.OperationMode.MOVE_ONLY, gameObject);
		// When submit is pressed on a bar with a real element, focus jumps to the OK button; on
		// the no-change bar or any other object, focus stays where it is.
		m_FocusCom.onSubmitKeyAction = (focusedObject) =>
		{
			if (focusedObject != null)
			{
				var bar = focusedObject.GetComponent<EquipTypeEnhanceTypeSelectBar>();
				if (bar != null)
				{
					if (bar.ItemTypeEnhanceElement != null)
					{
						m_FocusCom.SelectObject(m_okButtonLabel.transform.parent.parent.gameObject, false);
					}
				}
			}
		};
	}
}
