/*
 * Shows a window that lists the given target items as bars, lets the player pick one and view its
 * details, then, after a yes/no confirmation, asks the server to apply the used item to the
 * selected target. Create instantiates the UI and calls Init, which fills lookup tables that were
 * created in Awake. Start builds the bars, selects the first usable one and sets up two focus
 * groups. Each bar click refreshes the detail panels through an asynchronous description load.
 * Every exit path reports through m_Result and then destroys the window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
public class ElementUpgradeWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_LeftTitleLabel;

	[SerializeField]
	private UILabel m_RightTitleLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private UILabel m_UpgradeButtonLabel;

	[SerializeField]
	private UILabel m_TextLabel;

	[SerializeField]
	private UILabel m_MessageTextLabel;

	[SerializeField]
	private DispItemBarBase m_DispItemBar;

	[SerializeField]
	private ItemDescPanel m_ItemDescPanel;

	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel;

	/// <summary>
	/// Filled by InfoUpdate in target order. GetLeftFocusObjList reads it, so it must be filled
	/// before SetFocus runs.
	/// </summary>
	private List<ItemInfoBar> m_BarList;

	private GameObject m_BarPrefab;

	private ItemInfoBar m_SelectBar;

	[SerializeField]
	private UIViewport m_UIEffectCamera;

	private readonly string SELECT_METHOD_NAME = "OnChildClick";

	// UI座標
	private readonly Vector3 DEFAULT_DETAIL_PANEL_POS = new Vector3(260f, 35f, 0f);

	// UIクリップ範囲
	private readonly Vector4 DEFAULT_DETAIL_PANEL_CLIPRANGE = new Vector4(0, 0, 450, 260);

	// 使用アイテム
	private InventoryListResponsePacket.Bag m_UsedItem;

	// 選ばれたアイテム
	private InventoryListResponsePacket.Bag[] m_TargetItems;

	// 選ばれたアイテム
	private InventoryListResponsePacket.Bag? m_SelectItem;

	// 武器ユニークステータスリスト
	private CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos> m_WeaponUniqueInfoList;

	// 防具ユニークステータスリスト
	private CompactDictionary<long, CommonUtilBase.ClothUniqueInfos> m_ClothUniqueInfoList;

	// 詳細表示用情報
	private ItemDescription.ItemDescInfo m_ItemDescInfo;

	// 能力値の更新のために時間を管理する
	private float m_AttDeltaTime = 0f;
	private EquipListResponsePacket m_eqListPacket;
	private UIFocusableComponent m_LeftFocusCom;
	private UIFocusableComponent m_RightFocusCom;
	/// <summary>
	/// Receives NG on exit or back key, and OK after the upgrade result dialog is closed.
	/// </summary>
	private Action<GameConstants.WindowResult> m_Result;

	public static ElementUpgradeWindow Create(Action<GameConstants.WindowResult> res, InventoryListResponsePacket.Bag usedItem, InventoryListResponsePacket.Bag[] targets, CommonUtilBase.WeaponUniqueInfos[] weapons, CommonUtilBase.ClothUniqueInfos[] cloths, EquipListResponsePacket eqListPacket)
	{
		var window = CommonApiBase.CreateUi("ElementUpgradeWindow", "windowUI").GetComponent<ElementUpgradeWindow>();

		window.Init(res, usedItem, targets, weapons, cloths, eqListPacket);
		return window;
	}

	/// <summary>
	/// Init adds to the dictionaries that Awake creates, so Awake must already have run on the
	/// instantiated object.
	/// </summary>
	private void Init(Action<GameConstants.WindowResult> res, InventoryListResponsePacket.Bag usedItem, InventoryListResponsePacket.Bag[] targets, CommonUtilBase.WeaponUniqueInfos[] weapons, CommonUtilBase.ClothUniqueInfos[] cloths, EquipListResponsePacket eqListPacket)
	{
		m_Result = res;
		m_UsedItem = usedItem;
		m_TargetItems = targets;


		// Each target is first matched against weapons by unique number. Only when no weapon
		// matches is it looked up among cloths.
		for (int i = 0; i < m_TargetItems.Length; i++)
		{
			var index = Array.FindIndex(weapons, item => m_TargetItems[i].itemUniqueNo == item.wepPacket.inUniqueNo);// 指定した要素が格納されている位置（インデックス）を返す。

			if (index >= 0)
			{
				m_WeaponUniqueInfoList.Add(m_TargetItems[i].itemUniqueNo, weapons[index]);
			}
			else
			{
				index = Array.FindIndex(cloths, item => m_TargetItems[i].itemUniqueNo == item.clothPacket.inUniqueNo);
				m_ClothUniqueInfoList.Add(m_TargetItems[i].itemUniqueNo, cloths[index]);
			}
		}
		this.m_eqListPacket = eqListPacket;
	}

	protected override void Awake()
	{
		base.Awake();

		GameObject barRoot = GameObject.Find("Bar");

		if (barRoot != null)
		{
			Transform listRoot = barRoot.transform.Find("BarRoot");

			if (listRoot != null)
			{
				Camera childCamera = listRoot.gameObject.GetComponent<Camera>();
				m_UIEffectCamera.sourceCamera = childCamera;
				// For example, an orthographic size of 5 with a viewport height of 0.5 gives a
				// fullSize of 10.
				m_UIEffectCamera.fullSize = childCamera.orthographicSize / childCamera.rect.height;
			}
		}

		m_BarList = new List<ItemInfoBar>();
		m_BarPrefab = Resources.Load("Prefabs/CommonParts/ItemInfoBar") as GameObject;

		m_WeaponUniqueInfoList = new CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos>();
		m_ClothUniqueInfoList = new CompactDictionary<long, CommonUtilBase.ClothUniqueInfos>();

		m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ELEMENT_CLOTH);
		m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ELEMENT_ITEM);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CLOSE);
		m_UpgradeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ELEMENT_CLOTH);
		m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.TXT_SELECT_EDIT_ITEM);
		m_MessageTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TXT_APPAND_ITEM);
        // Clicks on bars in the scroll panel are routed to ClickBar, which handles selection and
        // the detail refresh.
        m_ScrollBarPanel.BarClickFunc = bar => this.ClickBar(bar);
	}

	private void Start()
	{
		// InfoUpdate must run before SetFocus, because the left focus group is built from the bars
		// that InfoUpdate creates.
		InfoUpdate();
		SetFocus();
		UIFocusManager.RequestFocus(m_LeftFocusCom);
	}

	private void Update()
	{
		// Runs every frame on the description cached by DetailUpdate, using a timer that
		// DetailUpdate resets to zero.
		ItemDescription.AttributeTimeUpdate(ref m_ItemDescInfo, ref m_AttDeltaTime, m_ItemDescPanel.Desc);
	}

	private void InfoUpdate()
	{
		// 所持アイテムのバー付加
		InventoryListResponsePacket.Bag[] targetItems = m_TargetItems;

		// 指定したアイテムのids（武器or防具）バーを追加
		for (int i = 0; i < targetItems.Length; i++)
		{
			InventoryListResponsePacket.Bag item = targetItems[i];
			GameObject barObj = CommonApiBase.CreateUi(m_ScrollBarPanel.BarRoot.gameObject, m_BarPrefab, true);
			if (barObj == null)
			{
				// A bar that fails to be created is skipped, so m_BarList can hold fewer bars than
				// there are targets.
				continue;
			}
			ItemInfoBar bar = barObj.GetComponent<ItemInfoBar>();
			var eleData = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
			TransformExtend.SetLocalPosZ(barObj.transform, 0);

			bar.SetLabel(eleData.jpName, string.Empty);
			// Kind 2 bars show armor info and kind 3 bars show weapon info. Bars of any other kind
			// get only their name label.
			if (eleData.itemKind == 2)
			{
				bar.SetArmorInfo(m_ClothUniqueInfoList[item.itemUniqueNo], true);
			}
			else if (eleData.itemKind == 3)
			{
				bar.SetWeaponInfo(m_WeaponUniqueInfoList[item.itemUniqueNo], true);
			}
			bar.IsEquip = true;
			bar.BuffEffectLayer = AvabelLayerMask.inst.UI_EFFECT;

			m_ScrollBarPanel.AddBar(barObj.gameObject);
			m_BarList.Add(bar);
			// The bag must be set before ClickBar below, because ClickBar reads bar.Bag.
			bar.SetBag(item);

			// Only the first bar that ClickBar accepts becomes the initial selection. If that bar
			// is in off mode, m_SelectItem stays null and the next bar is tried.
			if (!m_SelectItem.HasValue)
			{
				ClickBar(barObj);
				m_ScrollBarPanel.ScrollReset();
			}
		}
	}

	private void ClickBar(GameObject barObject)
	{
		ItemInfoBar bar = null;

		if (barObject != null)
		{
			bar = barObject.GetComponent<ItemInfoBar>();
		}
		else
		{
			return;
		}

		if (bar != null)
		{
			// Bars in off mode cannot be selected, and the current selection stays as it is.
			if (bar.IsOffMode == true)
			{
				return;
			}
			// Removes the highlight from the previous bar, so only one bar is highlighted at a
			// time.
			if (m_SelectBar != null)
			{
				m_SelectBar.ChangeColor(false);
			}
			bar.ChangeColor(true);
			m_SelectItem = bar.Bag;
			m_SelectBar = bar;
			DetailUpdate(bar.Bag);
		}
	}

	private void DetailUpdate(InventoryListResponsePacket.Bag item)
	{
		var ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
		ItemElementBase.NewItemKind kind = (ItemElementBase.NewItemKind)ele.itemKind;

		// This name is also used as the target name in the confirmation message built in
		// OnChildClick.
		m_RightTitleLabel.text = ele.jpName;
		if (this.m_eqListPacket != null)
		{
			// Set to the item's position in the equipped unique-number list, or -1 when it is not
			// equipped.
			ItemDescription.CompareEquipSite = System.Array.FindIndex(this.m_eqListPacket.inEquipItemList, eq_uid => item.itemUniqueNo == eq_uid);
		}
		// ローディング表示
		CommonUtilBase.CreateConnectDialog();

		// 詳細表示
		StartCoroutine(ItemDescription.SetDescription(item, 0, descInfo =>
		{
			// 情報のキャッシュ
			m_ItemDescInfo = descInfo;
			// Restarts the attribute timer that Update uses for the newly loaded description.
			m_AttDeltaTime = 0;

			// 説明文を更新
			m_ItemDescPanel.DescText = descInfo.desc;


			// 名前を更新
			m_DispItemBar.NameLabel.text = descInfo.name;

			// 説明文を更新
			m_DispItemBar.ParamLabel.text = descInfo.param;

			// 属性アイコンのパスを保存
			m_DispItemBar.ElementIconPath = descInfo.attIconName;

			// プレビュー追加
			m_DispItemBar.CommonParts.SetDescription(descInfo);

			// アイテムアイコンを更新
			m_DispItemBar.SetItemIcon(ele);

			// ローディング表示を切る
			CommonUtilBase.DeleteConnectDialog();
		}, false, true));
	}

    // 武器・防具の属性付与タスク
    [System.Diagnostics.DebuggerHiddenAttribute]
	private System.Collections.IEnumerator UpgradeTask()
	{
		// The dialog stays visible until the server call completes.
		CommonUtilBase.CreateConnectDialog();
		// Stays START unless the callback sets it. Any value other than SUCCESS shows the failure
		// dialog.
		ServerApiResult s_res = ServerApiResult.START;

		// Sends the selected target's unique number and the used item's item number. m_SelectItem
		// must have a value here.
		yield return CommonApi.WeaponElementStr(
			(ServerApiResult res) =>
			{
				s_res = res;
			},
			m_SelectItem.Value.itemUniqueNo,
			m_UsedItem.itemNo
		);

		CommonUtilBase.DeleteConnectDialog();

		if (s_res == ServerApiResult.SUCCESS)
		{
			OkWindowExec.Create(
				(bool res) =>
				{
					// Reports OK on success as well as on failure, and only after the player
					// closes the result dialog.
					m_Result(GameConstants.WindowResult.OK);
					Destroy(gameObject);
				},
				StringTable.GetStringTable(StringTable.TableData.UPGRADE_SUCCESS),
				StringTable.GetStringTable(StringTable.TableData.UPGRADE_SUCCESS_TITLE)
			);
		}
		else
		{
			OkWindowExec.Create(
				(bool res) =>
				{
					m_Result(GameConstants.WindowResult.OK);
					Destroy(gameObject);
				},
				StringTable.GetStringTable(StringTable.TableData.UPGRADE_FAILER),
				StringTable.GetStringTable(StringTable.TableData.UPGRADE_FAILER_TITLE)
			);
		}
		// Hides the window while the result dialog is open, and its callback then destroys the
		// window.
		gameObject.SetActive(false);
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		if (name != null)
		{
			if (name == "Btn_Exit")
			{
				m_Result(GameConstants.WindowResult.NG);
				Destroy(this.gameObject);
				return;
			}
			// This button starts the upgrade. The confirmation message shows the used item's name
			// and the selected target's name.
			if (name == "Btn_Cancel")
			{
				var eleData = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_UsedItem.itemNo);
                YesNoExec.Create( isOk => {
                    if(isOk){
                        StartCoroutine(UpgradeTask());
                    }
                }, StringTable.GetStringTable(StringTable.TableData.ELEMENT_CLOTH), string.Format(StringTable.GetStringTable(StringTable.TableData.TXT_CONFIRM_APUPGRADE), eleData.jpName, m_RightTitleLabel.text))
                .SetPivot(UIWidget.Pivot.Left);
				// Clicks on objects with any other name are ignored.
				return;
			}
		}
	}

	public override void OnBackKey()
	{
		// The back key is ignored while an overlay panel, such as a confirmation or result dialog,
		// is open.
		if (OverlayUiPanelControl.isExist)
		{
			return;
		}
		m_Result(GameConstants.WindowResult.NG);
		Destroy(this.gameObject);
	}

	private void SetFocus()
	{
		// フォーカス対象リストの生成(バー共通)
		m_LeftFocusCom = UIFocusableComponent.CreateAndSetFocus(
			GetLeftFocusObjList().ToArray(), UIFocusableComponent.OperationMode.P2O1, gameObject);
		m_LeftFocusCom.onSubmitKeyAction = focusedObject =>
		{
			if (focusedObject != null)
			{
				// Pressing submit on an object named Btn_Select moves focus to the right-hand
				// group.
				if (focusedObject.name == "Btn_Select")
				{
					UIFocusManager.RequestFocus(m_RightFocusCom);
				}
			}
		};

		// フォーカス対象リストの生成(個別)
		m_RightFocusCom =
			UIFocusableComponent.CreateAndSetFocus(GetRightFocusObjList().ToArray(),
				UIFocusableComponent.OperationMode.P2O1, gameObject);
		// Cancel returns focus to the bar list and puts the focus cursor back on the selected bar.
		m_RightFocusCom.onCancelKeyAction = () =>
		{
			UIFocusManager.RequestFocus(m_LeftFocusCom);

			// 選択したバーを vs UIFocusableComponent の選択中対象にする
			if (m_SelectBar != null)
				m_LeftFocusCom.SelectObject(m_SelectBar.gameObject, false);
		};
	}


	public List<GameObject> GetLeftFocusObjList()
	{
		List<GameObject> ret = new List<GameObject>();

		foreach (ItemInfoBar bar in m_BarList)
		{
			ret.Add(bar.gameObject);
		}
		// The focusable object is the label's parent, not the label itself. The same holds for the
		// upgrade button below.
		ret.Add(m_CloseButtonLabel.transform.parent.gameObject);
		return ret;
	}

	public List<GameObject> GetRightFocusObjList()
	{
		List<GameObject> ret = new List<GameObject>();

		// The detail panel's focus targets come first, with the upgrade button after them.
		ret.AddRange(m_ItemDescPanel.GetFocusObjList());
		ret.Add(m_UpgradeButtonLabel.transform.parent.gameObject);

		return ret;
	}
}
