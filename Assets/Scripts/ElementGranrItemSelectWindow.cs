/*
 * Modal window for choosing one inventory bag from a scrolling list of bars, with a detail pane
 * for the chosen item's name, description and icon. Awake sets the labels, loads the bar prefab
 * and routes scroll-panel bar clicks to SelectExec. SelectExec recolors the old and new bars,
 * stores the bag and element, and refreshes the detail pane through DetailUpdate. DetailUpdate
 * enables the enter button for a real bag and disables and greys it for a null one. Cancel and the
 * back key report m_DefSelectBag through the result callback, enter reports m_SelectBag, and every
 * close path then destroys the window.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class ElementGranrItemSelectWindow : UiPanelControl
{
	[SerializeField]
	private UILabel		m_LeftTitleLabel;		// 左タイトル
	[SerializeField]
	private UILabel		m_RightTitleLabel;		// 右タイトル
	[SerializeField]
	private UILabel		m_CloseButtonLabel;		// 閉じるボタンのテキスト
	[SerializeField]
	private UILabel		m_EnterButtonLabel;		// 確定のテキスト
	[SerializeField]
	private GameObject	m_EnterButtonObj;		// 確定
	[SerializeField]
	private UISlicedSprite	m_EnterButtonBack;		// 確定背景

	[SerializeField]
	private UILabel m_ItemNameLabel	= null;	//アイテム名
	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel = null;
	private List<ElementGranrUseItemBar> m_BarList = null;
	private GameObject m_BarPrefab = null;
	private ElementGranrUseItemBar m_SelectBar = null;			// 現在選択しているバー
	[SerializeField]
	private ItemDescPanel m_ItemDescPanel = null;
	/// <summary>
	/// Returned through m_Result on cancel or back key, so closing without confirming hands back
	/// this bag.
	/// </summary>
	private InventoryListResponsePacket.Bag? m_DefSelectBag = null;
	/// <summary>
	/// Bag of the currently selected bar, returned on enter; it may be null for a bar that has no
	/// bag.
	/// </summary>
	private InventoryListResponsePacket.Bag? m_SelectBag = null;
	private ItemElement	m_Element = null;
	/// <summary>
	/// Result callback; each close path invokes it once, just before destroying the window.
	/// </summary>
	private Action<InventoryListResponsePacket.Bag?> m_Result;

	private readonly string	SELECT_METHOD_NAME = "OnRankUpStatus_Select";

	/// <summary>
	/// Grey tint for the enter button's background and label while the button is disabled.
	/// </summary>
	private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

	private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-12.5f, -55f, 0.0f);
	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0f, 0f, 450f, 320f);

	// フォーカス制御用
	private UIFocusableComponent m_FocusCom = null;

	[SerializeField]
	private Transform				itemIconRoot		= null;	//アイコン格納するGameObject
	private ItemIcon					itemIcon			= null;	//格納したアイコンスクリプト

	/// <summary>
	/// 生成
	/// </summary>
	public static ElementGranrItemSelectWindow Create(Action<InventoryListResponsePacket.Bag?> res,
		InventoryListResponsePacket.Bag[] in_items, InventoryListResponsePacket.Bag? in_selectItem)
	{
		// Instantiates the window prefab and runs Init with the callback, bags and current
		// selection before handing the window back.
		ElementGranrItemSelectWindow ret = CommonApiBase.CreateUi("Element/Panel_ElementGranrItemSelect", "Prefab/UI/Element/Panel_Element")
			.GetComponent<ElementGranrItemSelectWindow>();

		// 初期化
		ret.Init(res, in_items, in_selectItem);
		
		return ret;
	}

	protected override void Awake()
	{
		base.Awake();

		m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.SELECT);
		m_EnterButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.DECIDE);

		m_BarPrefab = (GameObject)Resources.Load("Prefab/UI/Element/GranrItemBar");

		m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TABLE_ID_LIST_TITLE2);

		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CLOSE);

		m_BarList = new List<ElementGranrUseItemBar>();

		// 選択されたバーを記憶し、軸を表示
		m_ScrollBarPanel.BarClickFunc	=	(bar)=>
		{
			// Clicks on anything without an ElementGranrUseItemBar component are ignored.
			ElementGranrUseItemBar select = bar.GetComponent<ElementGranrUseItemBar>();

			if(select != null)
			{
				SelectExec(select);
			}
		};

		itemIcon = ItemIcon.Create(itemIconRoot);
	}

	/// <summary>
	/// 選択されたボタン
	/// </summary>
	private void SelectExec(ElementGranrUseItemBar bar)
	{
		// 前のボタンの色を元に戻す
		if(m_SelectBar != null)
		{
			// Only one bar stays highlighted, because the previous bar is reset before the new one
			// is colored.
			m_SelectBar.ChangeColor(false);
		}

		// 色変更
		bar.ChangeColor(true);

		// 選択バーの変更
		m_SelectBag = bar.Bag;
		m_Element = bar.Element;

		// 記憶
		m_SelectBar = bar;

		// 詳細欄に更新
		DetailUpdate(m_SelectBag, m_Element);

		// Focus moves to the enter button only when the bar holds a bag, since a null bag leaves
		// that button disabled.
		if(m_SelectBag != null)
		{
			if(m_FocusCom != null)
			{
				// 決定ボタンにフォーカスを合わせる
				m_FocusCom.SelectObject(m_EnterButtonObj, false);
			}
		}
	}

	/// <summary>
	/// 詳細の更新
	/// </summary>
	private void DetailUpdate(InventoryListResponsePacket.Bag? in_item, ItemElement in_ele)
	{
		// 通信ダイアログ生成
		CommonUtilBase.CreateConnectDialog();

		InventoryListResponsePacket.Bag tmp_info = new InventoryListResponsePacket.Bag();
		// The description lookup needs a concrete Bag. For a null selection, one is built from the
		// element's item number with zero unique number and count, which means in_ele must be
		// non-null in that case.
		if(in_item != null)
		{
			tmp_info = in_item.Value;

			m_EnterButtonObj.GetComponent<Collider>().enabled = true;
			// 色変更
			m_EnterButtonBack.color = Color.white;
			// 色変更
			m_EnterButtonLabel.color = Color.white;
		}
		// nullの時、情報を弄る
		else
		{
			tmp_info.itemUniqueNo = 0;
			tmp_info.itemNo = in_ele.itemNo;
			tmp_info.itemCount = 0;
			tmp_info.locked = false;
			m_EnterButtonObj.GetComponent<Collider>().enabled = false;

			m_EnterButtonBack.color = OFF_BUTTON_COLOR;
			m_EnterButtonLabel.color = OFF_BUTTON_COLOR;
		}

		// The connect dialog opened above is deleted only inside this callback, after the name,
		// text and icon are set.
		StartCoroutine(ItemDescription.SetDescription(tmp_info, 0,
			( dec ) => {
				m_ItemDescPanel.DescText = dec.desc;
				m_ItemNameLabel.text = dec.name;
				// 詳細アイテムの画像変更
				itemIcon.SetItemInfo(in_ele);
				// 通信破棄
				CommonUtilBase.DeleteConnectDialog();
			}
		));
	}

	/// <summary>
	/// ボタンが押された時に動く
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		// コネクト中なら飛ばす
		if(ConnectingDialogBase.IsExist)
		{
			// Button clicks are dropped while any connecting dialog exists.
			return;
		}


		// Buttons are told apart by GameObject name: ButtonCancel returns the default bag and
		// Button01 the current selection. Any other name does nothing.
		string name = component.name;

		// ボタン処理ごとの処理
		if(name == "ButtonCancel")
		{
			m_Result(m_DefSelectBag);
			// 破棄
			DestroyImmediate(gameObject);
		}
		else if(name == "Button01")
		{
			m_Result(m_SelectBag);
			// 破棄
			DestroyImmediate(gameObject);
		}
	}

	/// <summary>
	/// Android戻るキー対応
	/// </summary>
	public override void OnBackKey()
	{
		// The back key is ignored while an overlay panel is open; otherwise it behaves like
		// cancel.
		if(OverlayUiPanelControl.isExist)
		{
			return;
		}

		m_Result(m_DefSelectBag);
		// 破棄
		DestroyImmediate(gameObject);
	}

	/// <summary>
	/// フォーカス設定
	/// </summary>
	private void SetFocus()
	{
		// フォーカス影設定
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.Skew, gameObject);
	}

	/// <summary>
	/// 注視クラス用リスト取得関数
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		// Focus order is the bars in list order, then the close button (the close label's parent),
		// then the description panel's own targets, then the enter button.
		List<GameObject> ret = new List<GameObject>();

		foreach(ElementGranrUseItemBar item in m_BarList)
		{
			ret.Add(item.gameObject);
		}

		// The close button is reached through its label's parent, so the label must stay a direct
		// child of the button object.
		ret.Add(m_CloseButtonLabel.transform.parent.gameObject);

		ret.AddRange(m_ItemDescPanel.GetFocusObjList());

		ret.Add(m_EnterButtonObj);

		return ret;
	}
}
