/*
 * Shows a detail popup for one item on the crafting screen. Create loads it as a UI prefab, and
 * Awake sets the title, builds the rank icons and creates the item icon that both SetInfo
 * overloads then fill. SetInfo(ele) fills the labels from item master data alone. SetInfo(ele,
 * uniqueID) looks up a held bag entry and, when one exists, fills the labels from a description
 * fetched in a coroutine; otherwise it falls back to SetInfo(ele). Both reset the scroll panel and
 * turn the window collider on only when the detail text is taller than the window.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 錬成　選択アイテム詳細情報 
/// </summary>
public class CreateSelectedItemDetailWindow : UiPanelControl
{
	[SerializeField]
	private UILabel TitleLabel;					//アイテムタイプ名

	[SerializeField]
	private UILabel ItemNameLabel;				//アイテム名

	[SerializeField]
	private UILabel ItemEffectLabel;			//アイテム効果数値（使用アイテムのみ）

	[SerializeField]
	private UISprite ElementIcon;				//属性アイコン（進化素材で属性アイテムだけ）

	[SerializeField]
	private UILabel ItemDetailLabel;			//アイテムの詳細説明

	/// <summary>
	/// Its localScale.y is read as the window height in the overflow check, and its collider is
	/// toggled to allow scrolling.
	/// </summary>
	[SerializeField]
	private GameObject DetailWindow;			//アセットの大きさチェックが必要なのでGameObjectでとる

	[SerializeField]
	private UIGrid m_RankRoot;					//アイテム　レアリティRoot

	[SerializeField]
	private UILabel m_SlashLabel;				//アイテム 可変レア――値リミット表示

	[SerializeField]
	private UIPanel m_ParentPanel;				//ウィンドウが飛び出るので、スクロールビューにする

	[SerializeField]
	private Transform itemIconRoot;

	private List<UISprite> starIconList;		//星5まで使用時の☆アイコン

	/// <summary>
	/// Supplies the rank icons in Awake and the rarity display in both SetInfo paths.
	/// </summary>
	protected ItemBarCommonParts CommonParts;

	private ItemIcon itemIcon;

	/// <summary> 表示するウィンドウの初期座標 </summary>
	private readonly Vector3 DEFAULT_PANEL_POS   = new Vector3(-15, -45, 0);


	/// <summary> 表示するウィンドウのスクロールビュー範囲 </summary>
	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0, 0, 430, 300);

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CreateSelectedItemDetailWindow()
	{
	}

	/// <summary>
	/// インスタンス作成
	/// </summary>
	static public CreateSelectedItemDetailWindow Create()
	{
		// The prefab is instantiated under the UI root, and this component is read from the
		// created object.
		CreateSelectedItemDetailWindow wnd
			= CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH,
						"2dxLib/ViewParts/CreateSelectedItemDetailWindow").GetComponent<CreateSelectedItemDetailWindow>();
		return wnd;
	}

	
	/// <summary>
	///   アクティブになった時に呼ばれる関数.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		//タイトル文字はステータスタイトル
		TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_State);


		// Rank icons are built into m_RankRoot together with the slash label.
		CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);

		// The icon is created once under itemIconRoot and reused by every later SetInfo call.
		itemIcon = ItemIcon.Create(itemIconRoot);
	}

	/// <summary>
	/// データを持たないアイテムの情報をセットする
	///			使用時情報も保持しないのでアイテムを持っていないと表示できない
	/// </summary>
	/// <param name="ele">アイテム情報</param>
	public void SetInfo(ItemElement ele)
	{
		ItemInfo item = new ItemInfo();

		//位置リセット
		m_ParentPanel.transform.localPosition = DEFAULT_PANEL_POS;
		m_ParentPanel.clipRange = DEFAULT_PANEL_CLIPRANGE;



		ItemNameLabel.text = ele.jpName;

		itemIcon.SetItemInfo(ele);
		// Built from 0 and the item number, because this path has no held bag entry to read from.
		item = new ItemInfo(0, ele.itemNo);
		CommonParts.SetInfo(ele, false);

		// Cleared because no held data exists here to give effect values.
		ItemEffectLabel.text = string.Empty;

		//全般で表示できるようにアイテムの説明と使用先の説明をあわせて表示(使用先情報は一般と固有説明文であわせる)
		ItemDetailLabel.text = ele.jpDescription + "\n\n<color=FFAE00FF>アイテム説明は、受取ることにより確認できます。</color>";
		// Status text is appended after the description and notice, using equip element data from
		// CreateWindowManager.
		ItemDetailLabel.text += "\n" + ItemBagUIManager.ItemStatusText(ele, item, default(ItemBagUIManager.EquipStatus), CreateWindowManager.m_inst.GetEquipElementData(), null);

		string elementIconPath = ele.GetFixElementIconPath();

		ElementIcon.spriteName = elementIconPath;
		// Hidden when the path is null or empty.
		ElementIcon.enabled = !string.IsNullOrEmpty(elementIconPath);

		//詳細ウィンドウサイズチェック
		if ((ItemDetailLabel.relativeSize.y * ItemDetailLabel.transform.localScale.y) > (DetailWindow.transform.localScale.y - 10))
		{
			//		スクロール できるようにする
			DetailWindow.GetComponent<Collider>().enabled = true;
		}
		else
		{
			// The collider is on only if label height times scale exceeds window height minus 10;
			// e.g. a label 300 high at scale 1 in a window scaled 280 gives 300 > 270, so
			// scrolling is enabled.
			DetailWindow.GetComponent<Collider>().enabled = false;
		}
	}

	/// <summary>
	/// データを持つアイテムの情報をセットする
	///			アイテムのUniqueIDで入る。アイテム情報や、進捗情報を出力する
	/// </summary>
	/// <param name="ele">アイテム情報</param>
	/// <param name="uniqueID">アイテムのユニークID</param>
	public void SetInfo(ItemElement ele,long uniqueID)
	{
		InventoryListResponsePacket.Bag? item_data = CreateWindowManager.m_inst.GetItemInfo(uniqueID);

		if (!item_data.HasValue)  //こちらに持っているアイテムを渡してる場合と、受取了後のアイテムを持たない場合がある
		{
			// This fallback shows no connect dialog.
			SetInfo(ele);
			return;
		}

		//通信ポップアップ表示
		CommonUtilBase.CreateConnectDialog();

		//位置リセット
		m_ParentPanel.transform.localPosition = DEFAULT_PANEL_POS;
		m_ParentPanel.clipRange = DEFAULT_PANEL_CLIPRANGE;
		// Once the description arrives, the callback fills every label and, as its last step,
		// deletes the connect dialog opened above.
		StartCoroutine(ItemDescription.SetDescription(item_data.Value, 0, (dec) =>
		{
							ItemDetailLabel.text = dec.desc;

							ItemNameLabel.text = dec.name;
							ItemEffectLabel.text = dec.param;

							itemIcon.SetItemInfo(ele);

							// The rarity display comes from the fetched description.
							CommonParts.SetDescription(dec);

		//属性アイコン名が来てたら表示する
		if (dec.attIconName != string.Empty)
							{
								ElementIcon.enabled = true;
								ElementIcon.spriteName = dec.attIconName;
							}
							else
								ElementIcon.enabled = false;

							//詳細ウィンドウサイズチェック
							if ((ItemDetailLabel.relativeSize.y * ItemDetailLabel.transform.localScale.y) > (DetailWindow.transform.localScale.y - 10))
							{
								//		スクロール できるようにする
								DetailWindow.GetComponent<Collider>().enabled = true;
							}
							else
							{
								// Same overflow rule as in SetInfo(ele).
								DetailWindow.GetComponent<Collider>().enabled = false;
							}

		//通信ポップアップ削除
		CommonUtilBase.DeleteConnectDialog();
		}));
	}

	/// <summary>
	/// スクロールビューに含まれるオブジェクトをかえす
	/// </summary>
	/// <returns>含まれるオブジェクトのリスト</returns>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> values = new List<GameObject>();

		// The list holds one object, found by its path under this window's transform.
		values.Add(transform.Find("ParentPanel/Scroll View/Window").gameObject);
		return values;
	}
}
