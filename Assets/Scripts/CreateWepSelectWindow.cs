/*
 * Shows a paged, scrollable list of the player's unlocked weapons and passes the one the user
 * picks on to a type-selection step. Awake sets the labels, creates empty lists and the
 * type-select window, and builds keyboard focus. Init then gathers weapons from the warehouse and
 * the bag and creates a fixed pool of MAX_BAR bars. It also sets page 1, computes the page count
 * and fills the bars, then refills them on every page change. The chosen bar number lives in
 * m_NowBar, which BarClick sets, ClickOK reads and each refill resets to 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CreateWepSelectWindow : UiPanelControl
{
	private CreateWepTypeSelectWindow m_TypeSel;

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_OKLabel;

	[SerializeField]
	private UILabel m_BackLabel;

	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel;

	[SerializeField]
	private UIDraggablePanel m_ParentPanel;

	[SerializeField]
	private BarPageControl m_barPageControl;

	private const string SELECT_METHOD_NAME = "BarClick";
	private const float WINDOW_HALF_SIZE = 200f;
	private const int MAX_BAR = 10;

	private List<CreateMaterialBar> m_MatBarList;
	/// <summary>
	/// Bar number of the current selection; 0 is the unselected state that UpdateMatBar restores
	/// with BackColorCheck(0).
	/// </summary>
	private int m_NowBar;

	private UIFocusableComponent m_FocusCom;

	private List<InventoryListResponsePacket.Bag> m_weaponList;

	protected override void Awake()
	{
		base.Awake();

		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_CREATE_WEAPONSELECT_TITLE);
		m_OKLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_CREATE_SELECT_OK_LABEL);
		m_BackLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_COMMON_BACK_LABEL);

		m_MatBarList = new List<CreateMaterialBar>();
		m_weaponList = new List<InventoryListResponsePacket.Bag>();

		m_TypeSel = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UI_CreateWindow03", true, true).GetComponent<CreateWepTypeSelectWindow>();

		// At this point m_MatBarList is still empty, so the first focus set holds only the OK and
		// Back buttons; UpdateMatBar replaces the parts once bars exist.
		SetFocus();
	}

	public void Init()
	{
		CreateWeaponList();
		CreateBar();
		m_barPageControl.NowPage = 1;
		// The page count needs the final weapon count, so it is computed only after
		// CreateWeaponList has run.
		m_barPageControl.CalcMaxPage(m_weaponList.Count, MAX_BAR);

		UpdateMatBar();
		// The callback is attached after the first fill and ignores the page index it receives,
		// because UpdateMatBar reads the page from m_barPageControl itself.
		m_barPageControl.UpdateFunc = (idx =>
		{
			UpdateMatBar();
		});
	}

	public override void OnChildClick(GameObject component)
	{
		var name = component.name;

		if (name == null)
		{
			return;
		}

		if (name == GameConstants.OK_BUTTON_TEXT)
		{
			ClickOK();
		}
		else if (name == GameConstants.BACK_BUTTON_TEXT)
		{
			ClickBackButton();
		}
	}

	public override void OnBackKey()
	{
		ClickBackButton();
	}

	private void ClickBackButton()
	{
		// Bars are destroyed and the list cleared before closing, so reopening needs Init again to
		// rebuild them.
		m_ScrollBarPanel.AllBarDestroy();
		m_MatBarList.Clear();
		GameSystem.inst.StartCoroutine(CreateWepTypeManager.inst.Close());
	}

	private void ClickOK()
	{
		// If no bar's MyNo equals m_NowBar, as when nothing was chosen, this freshly constructed
		// Bag is what gets passed on.
		var bag = new InventoryListResponsePacket.Bag();
		foreach (CreateMaterialBar bar in m_MatBarList)
		{
			if (bar.MyNo != m_NowBar)
			{
				continue;
			}
			bag = bar.BagItem;
			break;
		}
		CreateWepTypeManager.inst.ChangeTypeSelect(bag, true);
	}

	private void BarClick(int in_no)
	{
		m_NowBar = in_no;

		foreach (CreateMaterialBar bar in m_MatBarList)
		{
			bar.BackColorCheck(in_no);
		}
	}

	// 武器の最小情報のリスト作成
	private void CreateWeaponList()
	{
		// The list is rebuilt from scratch on each call; warehouse weapons go first, then bag
		// weapons, and locked items are skipped in both.
		if (m_weaponList.Count > 0)
		{
			m_weaponList.Clear();
		}

		InventoryListResponsePacket.Bag[] data = CreateWindowManager.m_inst.GetWarehouseItems();

		for (int i = 0; i < data.Length; i++)
		{
			InventoryListResponsePacket.Bag data1 = data[i];
			ItemElement ele1 = GlobalResources.GLOBAL_RESOURCES.itemData.find(data1.itemNo);
			if (ele1.itemKind == ItemElementBase.ITEMKIND.WEAPON && !data1.locked)
			{
				m_weaponList.Add(data1);
			}
		}

		data = CreateWindowManager.m_inst.GetBagItems();

		foreach (InventoryListResponsePacket.Bag data2 in data)
		{
			ItemElement ele2 = GlobalResources.GLOBAL_RESOURCES.itemData.find(data2.itemNo);
			if (ele2.itemKind == ItemElementBase.ITEMKIND.WEAPON && !data2.locked)
			{
				m_weaponList.Add(data2);
			}
		}
	}

	private void CreateBar()
	{
		m_ScrollBarPanel.AllBarDestroy();
		m_MatBarList.Clear();

		//スクロールバー作成
		m_ScrollBarPanel.CreateAndSetBar<CreateMaterialBar>(
			(bar, idx) =>
			{
				var drag = bar.gameObject.AddComponent<UIDragPanelContents>();
				drag.draggablePanel = m_ParentPanel;
			},
			(bars) =>
			{
				// The panel supplies the created bars through this callback, and that list
				// replaces the one cleared above.
				m_MatBarList = bars;
			},
			MAX_BAR,
			GameConstants.UI_PART_PATH_CREATE_COM_SELECT,
			this
		);
	}

	//スクロールバー更新
	private void UpdateMatBar()
	{
		if (m_weaponList.Count <= 0)
		{
			for (int i = 0; i < m_MatBarList.Count; i++)
			{
				m_MatBarList[i].gameObject.SetActive(false);
			}
			return;
		}

		// The bar pool is reused across pages. For example, with NowPageAsIdx 2 and 23 weapons,
		// dataIdx starts at 20, so bars 0–2 show weapons 20–22 and bars 3–9 are hidden.
		int dataIdx = m_barPageControl.NowPageAsIdx * MAX_BAR;

		for (int barIdx = 0; barIdx < m_MatBarList.Count; barIdx++, dataIdx++)
		{
			//武器情報の取得
			CommonUtilBase.WeaponUniqueInfos info = default(CommonUtilBase.WeaponUniqueInfos);

			if (dataIdx >= m_weaponList.Count)
			{
				m_MatBarList[barIdx].gameObject.SetActive(false);
				continue;
			}

			m_MatBarList[barIdx].gameObject.SetActive(true);

			var data = m_weaponList[dataIdx];

			//武器の能力情報の取得
			ItemInfoWeaponResponsePacket weapon = CreateWindowManager.m_inst.GetWeaponUniqueInfo(data.itemUniqueNo);
			// info keeps its default value unless the callback assigns it. The flag passed to
			// SetInfo is true only when the assigned unlimitLvCharaName is non-empty.
			CommonUtil.GetWeaponUniqueInfo(data, weapon,
				(uniqueInfo) =>
				{
					info = uniqueInfo;
				}, true);

			ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(data.itemNo);

			m_MatBarList[barIdx].SetInfo(
				gameObject,
				GameConstants.UI_PART_PATH_CREATE_SELECT_BAR,
				ele,
				barIdx,
				data.itemCount,
				WINDOW_HALF_SIZE,
				info.unlimitLvCharaName != string.Empty,
				data);

			// The same bag plus its fetched weapon data are bundled so the bar can show the
			// weapon's details.
			CreateMaterialSelectWindow.WeaponItemInfo _info = new CreateMaterialSelectWindow.WeaponItemInfo();

			_info.bag = data;
			_info.effect = weapon;

			m_MatBarList[barIdx].SetWeaponInfo(_info, ele, data, false);
		}

		//未選択状態に戻す
		foreach (CreateMaterialBar bar in m_MatBarList)
		{
			bar.BackColorCheck(0);
		}

		//ページを移動したときにページを上に戻す
		m_NowBar = 0;
		// Moving to another page clears the selection and scrolls back to the top, so a bar number
		// from the old page cannot stay selected.
		m_ScrollBarPanel.ScrollReset(false);

		// The visible bars change with each page, so the focus targets are rebuilt to match them.
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	//スクロールバー作成
	private void CreateMaterialBar(ItemElement ele, int index, InventoryListResponsePacket.Bag item)
	{
		GameObject bar = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UI_CreateMaterialSelectBar", true);

		CommonUtilBase.WeaponUniqueInfos info = default(CommonUtilBase.WeaponUniqueInfos);

		//武器の能力情報の取得
		ItemInfoWeaponResponsePacket weapon = CreateWindowManager.m_inst.GetWeaponUniqueInfo(item.itemUniqueNo);
		CommonUtil.GetWeaponUniqueInfo(item, weapon,
			(uniqueInfo) =>
			{
				info = uniqueInfo;
			}, true);

		// The weapon info above is fetched even when creating the bar failed; a null bar just ends
		// here without being added.
		if (bar == null)
		{
			return;
		}

		var drag = bar.AddComponent<UIDragPanelContents>();
		drag.draggablePanel = m_ParentPanel;

		var CreatMaterialBar = bar.GetComponent<CreateMaterialBar>();

		CreatMaterialBar.SetInfo(
			gameObject,
			GameConstants.UI_PART_PATH_CREATE_SELECT_BAR,
			ele,
			index,
			item.itemCount,
			WINDOW_HALF_SIZE,
			info.unlimitLvCharaName != string.Empty,
			item);

		CreateMaterialSelectWindow.WeaponItemInfo _info = new CreateMaterialSelectWindow.WeaponItemInfo();

		_info.bag = item;
		_info.effect = weapon;

		CreatMaterialBar.SetWeaponInfo(_info, ele, item, false);

		m_MatBarList.Add(CreatMaterialBar);
		m_ScrollBarPanel.AddBar(bar, null);

		bar.SetActive(false);
		bar.SetActive(true);
	}

	//Focus設定
	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SELECT, gameObject);

		//決定ボタン
		m_FocusCom.onSubmitKeyAction = (focusedObject =>
		{
			if (focusedObject == null)
			{
				return;
			}

			var name = focusedObject.name;

			if (name == null)
			{
				return;
			}

			if (name == GameConstants.OK_BUTTON_TEXT)
			{
				// The submit key acts only when the OK button is focused, and selects that
				// button's object.
				m_FocusCom.SelectObject(m_OKLabel.transform.parent.gameObject, false);
			}
		});

		//キャンセルボタン
		m_FocusCom.onCancelKeyAction = (() =>
		{
			// The cancel key always selects the Back button's object, whatever has focus.
			m_FocusCom.SelectObject(m_BackLabel.transform.parent.gameObject, false);
		});
	}

	//フォーカスのリスト
	private List<GameObject> GetFocusObjList()
	{
		// Order is bars first, then OK, then Back; the buttons are the labels' parent objects.
		List<GameObject> focusObjs = new List<GameObject>();

		foreach (CreateMaterialBar bar in m_MatBarList)
		{
			focusObjs.Add(bar.gameObject);
		}

		focusObjs.Add(m_OKLabel.transform.parent.gameObject);
		focusObjs.Add(m_BackLabel.transform.parent.gameObject);

		return focusObjs;
	}
}
