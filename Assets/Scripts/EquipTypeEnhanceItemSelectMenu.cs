/*
 * Runs the window for choosing which equipment to enhance. Create instantiates the UI prefab and
 * stores the selection callback, Awake sets the localized labels, and the InitInfo coroutine
 * rebuilds the scroll list from EquipTypeEnhanceManager's item list. It adds one bar per item
 * whose isTypeEnhanceEnable flag is set, or a single placeholder bar when none qualify. A click on
 * an item bar passes its parts to the callback and then moves the manager to EnhanceTypeSelect,
 * while the close button or the back key moves it to Close. The back key does nothing while the
 * list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 装備強化　強化対象選択ウィンドウ.
/// </summary>
public class EquipTypeEnhanceItemSelectMenu : UiPanelControl
{
	//=========================================================================
	// inspectorに表示するフィールド群
	//=========================================================================

	[SerializeField] private UILabel m_leftTitleLabel;
	[SerializeField] private UILabel m_rightTitleLabel;
	[SerializeField] private UILabel m_closeButtonLabel;

	[SerializeField] private ItemDescPanel m_itemDescPanel;
	[SerializeField] private ScrollBarPanel m_ScrollBarPanel;

	//=========================================================================
	//	フィールド(メンバ変数)定義群
	//=========================================================================

	/// <summary>
	/// 強化する装備を選択した際に呼ばれるコールバック.
	/// </summary>
	private Action<EquipListResponsePacket.EquipParts> m_Result;

	/// <summary>
	/// Filled only through the CreateAndSetBar callback in CreateBar; InitInfo checks it to tell an
	/// empty list, and GetFocusObjList reads it for focus order.
	/// </summary>
	private List<ItemBarBase> m_BarList = new List<ItemBarBase>();

	/// <summary>
	/// バックキーを無視するかどうかのフラグ
	/// </summary>
	private	bool m_backEventSkip = false;

	/// <summary>
	/// UIを作る
	/// </summary>
	public static EquipTypeEnhanceItemSelectMenu Create(Action<EquipListResponsePacket.EquipParts> in_result)
	{
		var winObj		= CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "BladeApp/ui/EquipTypeEnhanceItemSelectMenu");

		var ctrl = winObj.GetComponent<EquipTypeEnhanceItemSelectMenu>();
		ctrl.m_Result = in_result;
		return ctrl;
	}

	protected override void Awake()
	{
		base.Awake();

		// The close button's parent object forwards its clicks here, to OnChildClick, and the same
		// parent object is what GetFocusObjList adds for focus.
		m_closeButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_leftTitleLabel.text	= StringTable.GetStringTable(StringTable.TableData.EQUIP_TYPE_ENHANCE_TITLE_LEFT);
		m_rightTitleLabel.text	= StringTable.GetStringTable(StringTable.TableData.EQUIP_TYPE_ENHANCE_TITLE_RIGHT);
		m_closeButtonLabel.text	= StringTable.GetStringTable(StringTable.TableData.COMMON_CLOSE);
	}


	#region itembar

	private void CreateBar(EquipTypeEnhanceManager.EquipItemInfo equipItemInfo)
	{
		Action<ItemBarBase, int> setListItem = (bar, idx) =>
		{
			bar.SetItem(equipItemInfo.Bag.Value);
			if (equipItemInfo.ClothInfo != null)
			{
				bar.SetClothUniqueInfo(equipItemInfo.Bag.Value, equipItemInfo.ClothInfo);
			}
			if (equipItemInfo.WeaponInfo != null)
			{
				bar.SetWeaponUniqueInfo(equipItemInfo.Bag.Value, equipItemInfo.WeaponInfo);
			}
			// The marker component carries the parts value, so OnClickTask can tell item bars
			// apart and learn which part was chosen.
			bar.gameObject.AddComponent<EquipTypeEnhanceItemSelectBar>().EquipParts = equipItemInfo.EquipParts;

			var slot = (int)equipItemInfo.EquipParts;
			// Prefixes the numeric parts value, so a bar for parts value 3 is renamed "3_" plus
			// its old name.
			bar.gameObject.name = slot.ToString() + "_" + bar.gameObject.name;
		};

		Action<List<ItemBarBase>> angleBarClickCallback = bars =>
		{
			m_BarList.AddRange(bars);
		};

		// Count 1 creates a single bar for this item; InitInfo calls this once per qualifying
		// entry.
		m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>(setListItem, angleBarClickCallback, 1, ItemBarBase.ResPath, this);
	}

	/// <summary>
	/// 強化対象がないときのダミー表示
	/// </summary>
	private void CreateNullBar()
	{
		Action<NameBar, int> setListItem = (bar, idx) =>
		{
			bar.NameText = StringTable.GetStringTable(StringTable.TableData.ETC1_EQUIP_TYPE_ENHANCE_ITEMLIST_NULL);
			// Takes only "_" with no parts number, and gets no marker component, so clicking it
			// does nothing.
			bar.gameObject.name = "_" + bar.gameObject.name;
		};

		// Left empty so the placeholder never enters m_BarList: it gets no focus, and the back key
		// stays suppressed.
		Action<List<NameBar>> angleBarClickCallback = bars =>
		{
		};

		m_ScrollBarPanel.CreateAndSetBar<NameBar>(setListItem, angleBarClickCallback, 1, NameBar.ResPath, this);
	}
	#endregion

	/// <summary>
	/// 強化対象リストを初期化する.
	/// </summary>
	/// <returns></returns>
	public System.Collections.IEnumerator InitInfo()
	{
		//バックキー押下による画面遷移を抑止する.
		m_backEventSkip		= true;

		m_itemDescPanel.DescText	= "" + StringTable.GetStringTable( StringTable.TableData.EQUIP_TYPE_ENHANCE_DESC ) + "\n";

		// The old bars and list are cleared first, so running InitInfo again does not duplicate
		// entries.
		m_ScrollBarPanel.AllBarDestroy();

		m_BarList.Clear();

		//		強化対象一覧表示
		var itemList				= EquipTypeEnhanceManager.inst.EquipItemList;

		for (var i = 0; i < itemList.Length; i++)
		{
			var data				= itemList[i];

			if( data.isTypeEnhanceEnable == true)
			{
				CreateBar( data );
			}
		}

		// If m_BarList is still empty after the loop, the placeholder is shown and m_backEventSkip
		// stays true from the start of this method.
		if( m_BarList.Count <= 0)
		{
			CreateNullBar();
		}
		else
		{
			m_backEventSkip		= false;
		}

		// Runs after the list is built, so the new bars are in the focus list.
		SetFocus();

		yield break;
	}

	/// <summary>
	/// 画面を閉じる
	/// </summary>
	private void WindowClose()
	{
		EquipTypeEnhanceManager.inst.ChangeState(EquipTypeEnhanceManager.State.Close);
	}

	/// <summary>
	/// 強化方法選択画面に遷移
	/// </summary>
	/// <param name="parts"></param>
	private void ChangeEnhanceTypeSelectWindow( EquipListResponsePacket.EquipParts parts )
	{
		//	確定ボタンで呼ばれるコールバック
		m_Result( parts );

		// 装備強化　強化方法選択ウィンドウを開く
		EquipTypeEnhanceManager.inst.ChangeState( EquipTypeEnhanceManager.State.EnhanceTypeSelect );
	}

	/// <summary>
	/// 選択要素が押された場合の処理
	/// </summary>
	/// <param name="component"></param>
	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	/// <summary>
	/// 選択要素が押された場合の処理
	/// </summary>
	/// <param name="component"></param>
	/// <returns></returns>
	private System.Collections.IEnumerator OnClickTask( GameObject component )
	{
		// 選択ボックスをクリック
		var squre				= component.GetComponent<EquipTypeEnhanceItemSelectBar>();
		// The close button is checked by name before the marker, so it closes the window even if
		// it were to carry a marker.
		if (component.name == "TipsCloseButton")
		{
			WindowClose();
		}
		else if( squre != null)
		{
			ChangeEnhanceTypeSelectWindow( squre.EquipParts );
		}

		yield break;
	}

	/// <summary>
	/// バックキーが押された場合の処理.
	/// 強化対象が無い場合は無視する
	/// </summary>
	public override void OnBackKey()
	{
		while (true)
		{
			// When skipping, break leaves the loop and the method ends without closing.
			if (m_backEventSkip)
			{
				break;
			}
			WindowClose();
			return;
		}
	}

	public GameObject[] GetFocusObjList()
	{
		var focusObjs = new List<GameObject>();

		foreach (var b in m_BarList)
		{
			focusObjs.Add(b.gameObject);
		}

		// Order sets focus order: item bars, then the description panel's objects, then the close
		// button last.
		focusObjs.AddRange(m_itemDescPanel.GetFocusObjList());
		while (true)
		{
			focusObjs.Add(m_closeButtonLabel.transform.parent.gameObject);
			break;
		}
		return focusObjs.ToArray();
	}

	/// UIFocusableComponentにスクロールバー, バーのリストをわたす.
	/// 背景等のBGCLOSEの登録は、BGのBoxColliderの登録等で行う＝そもそもクリックできないのでOnChildClickが呼ばれない.
	void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(), UIFocusableComponent.OperationMode.MARKER, gameObject);
	}
}
