/*
 * A confirmation submenu for applying a type enhancement to a selected equipment item. Awake fills
 * the fixed label texts from the string table, hooks up both buttons, places an item bar under the
 * create point and sets up focus. InitInfo then reads the chosen enhancement element and item from
 * EquipTypeEnhanceManager.inst and shows the race name, the item and its costs. Confirming sends a
 * server request and shows the result in a window. Cancel or the back key returns the manager to
 * type selection. m_backEventSkip blocks the back key while InitInfo runs and from a confirm until
 * its result window is answered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EquipTypeEnhanceConfirmMenu : UiPanelControl
{
	[SerializeField]
	private UILabel m_leftTitleLabel;

	[SerializeField]
	private UILabel m_rightTitleLabel;

	[SerializeField]
	private UILabel m_selectTypeDescLabel;

	[SerializeField]
	private UILabel m_selectTypeLabel;

	[SerializeField]
	private UILabel m_selectTypeTitleLabel;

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
	private GameObject m_itemBarBaseCreatePoint;

	private bool m_backEventSkip;

	private ItemBarBase m_itemBarBaseObject;

	public static EquipTypeEnhanceConfirmMenu Create()
	{
		return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefabs/submenu/pfb_Submenu_EquipType_Enhance_Confirm_Menu").GetComponent<EquipTypeEnhanceConfirmMenu>();
	}

	protected override void Awake()
	{
		base.Awake();
		m_leftTitleLabel.text = StringTable.GetStringTable(4379u);
		m_rightTitleLabel.text = StringTable.GetStringTable(4374u);
		m_selectTypeDescLabel.text = StringTable.GetStringTable(4375u);
		m_selectTypeTitleLabel.text = StringTable.GetStringTable(4376u);
		m_costMatetialLabel.text = StringTable.GetStringTable(2228u);
		m_costMatetialTitleLabel.text = StringTable.GetStringTable(2227u);
		m_costMoneyTitleLabel.text = StringTable.GetStringTable(2229u);
		m_okButtonLabel.text = StringTable.GetStringTable(4377u);
		m_closeButtonLabel.text = StringTable.GetStringTable(2u);
		// The buttons are the labels' parent objects. Each gets a UiComponentControl that points
		// back at this panel, which ties the buttons to OnChildClick.
		m_okButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_closeButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_itemBarBaseObject = ItemBarBase.Create();
		// The bar is parented first, then its local position and scale are reset. This places it
		// exactly at the create point whatever transform the created bar had.
		m_itemBarBaseObject.transform.parent = m_itemBarBaseCreatePoint.transform;
		m_itemBarBaseObject.transform.localPosition = Vector3.zero;
		m_itemBarBaseObject.transform.localScale = new Vector3(1f, 1f, 1f);
		SetFocus();
	}

	public IEnumerator InitInfo()
	{
		m_backEventSkip = true;
		ItemTypeEnhanceElement element = EquipTypeEnhanceManager.inst.SelectTypeEnhanceEle;
		// The element's type is cast to byte to look up a monster race, and that race's name is
		// shown as the selected type.
		MonsterRaceElement raceElement = GlobalResources.GLOBAL_RESOURCES.monsterRaceData.find((byte)element.type);
		m_selectTypeLabel.text = raceElement.name;
		EquipTypeEnhanceManager.EquipItemInfo equipItemInfo = EquipTypeEnhanceManager.inst.SelectEquipItem;
		m_itemBarBaseObject.SetItem(equipItemInfo.Bag.Value);
		// The weapon and cloth blocks are independent checks, so an item can get neither, one or
		// both extra info sets after SetItem.
		if (equipItemInfo.WeaponInfo != null)
		{
			m_itemBarBaseObject.SetWeaponUniqueInfo(equipItemInfo.Bag.Value, equipItemInfo.WeaponInfo);
		}
		if (equipItemInfo.ClothInfo != null)
		{
			m_itemBarBaseObject.SetClothUniqueInfo(equipItemInfo.Bag.Value, equipItemInfo.ClothInfo);
		}
		string viewText = string.Empty;
		string costNumString = string.Empty;
		// The returned flag is not used here; only the two ref strings reach the material panel.
		bool isNeedItem = EquipTypeEnhanceManager.inst.GetCostItemString(element, ref viewText, ref costNumString);
		m_matDispPanel.CountLabel.text = costNumString;
		m_matDispPanel.DescText = viewText;
		m_costMoneyLabel.text = EquipTypeEnhanceManager.inst.GetCostMoneyString();
		m_backEventSkip = false;
		yield break;
	}

	private IEnumerator ClickOK()
	{
		ItemTypeEnhanceElement element = EquipTypeEnhanceManager.inst.SelectTypeEnhanceEle;
		EquipTypeEnhanceManager.EquipItemInfo equipItemInfo = EquipTypeEnhanceManager.inst.SelectEquipItem;
		string subMessage = StringTable.GetStringTable(4368u);
		m_backEventSkip = true;
		// All child objects are hidden during the request. The OK-window callback shows them again
		// whatever the outcome.
		CommonUtilBase.SetChildActiveRecursively(base.gameObject, state: false);
		CommonUtilBase.CreateConnectDialog();
		// Result starts as ERROR, so if the callback never assigns a value, the request is treated
		// as failed.
		ServerApiResult result = ServerApiResult.ERROR;
		yield return CommonApi.ItemTypeEnhances(delegate(ServerApiResult apiResult)
		{
			result = apiResult;
		}, equipItemInfo.Bag.Value.itemUniqueNo, element.id);
		CommonUtilBase.DeleteConnectDialog();
		string noticeMessage = string.Empty;
		if (result == ServerApiResult.SUCCESS)
		{
			ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(equipItemInfo.Bag.Value.itemNo);
			// The success text takes the item's jpName and the race name already shown in
			// m_selectTypeLabel by InitInfo.
			noticeMessage = string.Format(StringTable.GetStringTable(4378u), itemElement.jpName, m_selectTypeLabel.text);
			// The shortcut and quest-info refreshes are started as separate coroutines and are not
			// awaited before the result window appears.
			CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.AllItemShortCutUpdate());
			CommonUtilBase.StartCoroutine(QuestInfoPanelManager.Instance.UpdateTargetInfo(null, false));
		}
		else
		{
			noticeMessage = StringTable.SystemUI1;
		}
		OkWindowExec.Create(delegate(bool _ret)
		{
			m_backEventSkip = false;
			if (result == ServerApiResult.SUCCESS)
			{
				// On success the children are shown again before the panel itself is deactivated,
				// so it comes back intact if it is reused. The manager then moves to ReInit.
				CommonUtilBase.SetChildActiveRecursively(base.gameObject, state: true);
				base.gameObject.SetActive(false);
				ChangeReInitEquipItemSelectWindow();
			}
			else
			{
				CommonUtilBase.SetChildActiveRecursively(base.gameObject, state: true);
			}
		}, subMessage, noticeMessage);
	}

	private void ClickCancel()
	{
		EquipTypeEnhanceManager.inst.ChangeState(EquipTypeEnhanceManager.State.EnhanceTypeSelect);
	}

	private void ChangeReInitEquipItemSelectWindow()
	{
		EquipTypeEnhanceManager.inst.ChangeState(EquipTypeEnhanceManager.State.ReInit);
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		string buttonName = component.name;
		// Buttons are told apart by GameObject name. Any other name does nothing.
		if (buttonName == "pfb_CommonButton_Cancel")
		{
			ClickCancel();
		}
		else if (buttonName == "pfb_CommonButton_EquipTypeEnhance_Confirm")
		{
			StartCoroutine(ClickOK());
		}
		yield break;
	}

	public override void OnBackKey()
	{
		if (!m_backEventSkip)
		{
			ClickCancel();
		}
	}

	public GameObject[] GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		// Focus order is the material panel's objects first, then close, then OK.
		focusObjs.AddRange(m_matDispPanel.GetFocusObjList());
		focusObjs.Add(m_closeButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_okButtonLabel.transform.parent.gameObject);
		return focusObjs.ToArray();
	}

	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(), UIFocusableComponent.OperationMode.UNIFORM, base.gameObject);
	}
}
