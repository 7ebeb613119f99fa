/*
 * Drives one bar of the item warehouse list, showing a single inventory bag entry with its name,
 * count, icon, frame, effect text, lock key and equip mark. Awake finds the child objects and
 * blanks every label, then SetItemInfo (also reached through the Item setter) fills the bar from
 * the master item record. The unique weapon and clothing setters are called afterwards to
 * overwrite name and effect text, and need an item already set. Equipped, locked or
 * non-depositable items dim the bar, and only Clear or ChangeNormalBar brings the normal colours
 * back.
 */
using UnityEngine;
using System;

//このスクリプトは、ストックしているアイテム情報の状態を識別します。

//アイテム倉庫管理画面にあるアイテムバーのコンポーネントにアタッチされます。

public class WarehouseItemBar : MonoBehaviour
{	
	const string FILL_SLOT_ICON  = "Jewel_yellow";
	const string EMPTY_SLOT_ICON = "Jewel_space";

	/// <summary>
	/// DARK_RED colours the E mark while the bar is dimmed, and ChangeNormalBar restores
	/// NORMAL_RED.
	/// </summary>
	readonly Color32 DARK_RED = new Color32(128, 0, 0, 255);
	readonly Color32 NORMAL_RED = new Color32(255, 80, 80, 255);
	/// <summary>
	/// The frame is blue for item kinds 6 and 7 and white for every other kind.
	/// </summary>
	readonly string WAKU_WHITE = "pt_icon_waku_01";
	readonly string WAKU_BLUE = "pt_icon_waku_02";

	//ラベル
	[SerializeField] UILabel				m_SlashLabel;		//！該当アイテム数
	

	[SerializeField] UISprite				m_IconWaku;			//アイテム枠
	[SerializeField] UISlicedSprite			m_KeySprite;		// 鍵アイコン
	[SerializeField] UIGrid					m_RankRoot;			// ランク設定用の親

	[SerializeField] GameObject				m_EffectInputLabel;	//効果説明
	[SerializeField] UISprite				m_ElementIcon;		// 属性アイコン

	public GameObject m_NameInput;		//！アイテム名
	public GameObject m_CountInput;		//！アイテムの数

	/// <summary>
	/// Null means the bar is empty, and Clear sets it back to null.
	/// </summary>
	System.Nullable<InventoryListResponsePacket.Bag> m_Item;	//選択しているアイテム
	
	//UI
	GameObject				m_IconImage;		//！アイテムの画像
	GameObject				m_Back;				//！アイテムの背景
	GameObject				m_EMark;

	bool					m_isEquip;			// 装備しているアイテムなのかどうか
	bool					m_isDeposit;		// 預かりアイテムかどうか

	UILabel					m_NameLabel;		//! アイテム名表示用のラベル
	UILabel					m_CountLabel;		//! 選択しているアイテムの数表示用のラベル
	UILabel					m_EffectLabel;		// 効果説明表示用のラベル
	UISprite				m_IconSprite;		// アイテムのアイコン画像表示用のスプライト

	// 共通
	protected ItemBarCommonParts CommonParts;

	// 装備しているアイテムフラグ
	public bool IsEquip
	{
		get { return m_isEquip; }
		// Setting true dims the bar and shows the E mark, while setting false only hides the mark
		// and leaves the colours dimmed.
		set 
		{ 
			m_isEquip = value;
			IsEMark();		// マーキング確認
		}
	}

	// 預かりアイテムフラグ
	public bool IsDeposit
	{
		get { return m_isDeposit; }
		set { m_isDeposit = value; }
	}

	// 選択しているアイテムのプロパティ
	public System.Nullable<InventoryListResponsePacket.Bag> Item { 
		get { return m_Item; }
		set { SetItemInfo(value); }
	}

	//初期化
	void Awake()
	{
		// Awake depends on the child names "bar_34_01", "icon_waku" and "E_mark", and Find returns
		// null when a child is missing, so the member access throws.
		m_Back			= this.transform.Find("bar_34_01").gameObject;
		m_IconSprite	= this.transform.Find("icon_waku").GetComponent<UISprite>();

		m_Item			= null;

		m_EMark = this.transform.Find("E_mark").gameObject;

		m_NameLabel		= m_NameInput.gameObject.GetComponent<UILabel>();
		m_CountLabel	= m_CountInput.gameObject.GetComponent<UILabel>();
		m_EffectLabel	= m_EffectInputLabel.gameObject.GetComponent<UILabel>();
		m_ElementIcon.enabled = false;
		CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);

		m_NameLabel.text		= string.Empty;
		m_IconSprite.spriteName	= "pt_icon_soubi_bukigazou_0000";
		m_isEquip				= false;//装備しているかのフラグ
		CommonUtilBase.SetActiveRecursively(m_EMark, false);
		m_CountLabel.text		= string.Empty;
		m_EffectLabel.text		= string.Empty;
		// 預かりアイテム
		IsDeposit				= true;
	}

	// アイテム情報をセットする
	public void SetItemInfo(System.Nullable<InventoryListResponsePacket.Bag> in_Item)
	{
		m_Item = in_Item; 
		// エレメントアイコンOFF
		m_ElementIcon.enabled = false;

		// アイテムが存在しない場合はクリアする
		if (!m_Item.HasValue)
		{
			Clear();
			return;
		}
	
		ItemElement masterItem =  GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.Value.itemNo);
		CommonParts.SetInfoEx(in_Item.Value);

		// Kind 2 fills the effect text through SetWeaponInfo and kind 3 through SetClothingInfo,
		// while other kinds leave the previous effect text in place.
		byte itemKind = (byte)masterItem.itemKind;
		if (itemKind == 2)
		{ 
			// 武器の処理
			SetWeaponInfo();
		}
		else if(itemKind == 3)
		{
			// 防具の処理
			SetClothingInfo();
		}

		AtlasResources.inst.SetItemSpriteAtlas(m_IconSprite, masterItem.iconPath);
		// The frame borrows the icon's atlas, so both frame sprite names must exist in whatever
		// atlas the item icon uses.
		m_IconWaku.atlas = m_IconSprite.atlas;

		// アイテムの種類で枠を切り替える
		if (masterItem.itemKind == 7 || masterItem.itemKind == 6)
		{
			m_IconWaku.spriteName = WAKU_BLUE;
		}
		else
		{
			m_IconWaku.spriteName = WAKU_WHITE;
		}

		// 名前設定
		m_NameLabel.text = masterItem.jpName;
		m_CountLabel.text = m_Item.Value.itemCount.ToString();

		// 預けられないアイテムの場合は背景を黒くする
		if (masterItem.isDeposit == 0)
		{
			ChangeDarkBar();
			m_isDeposit = false;
		}

		// ロック中の場合は鍵アイコンを表示して背景を黒くする
		if (m_Item.HasValue)
		{
			// A locked item shows the key and is also treated as not depositable.
			if (m_Item.Value.locked)
			{
				m_KeySprite.enabled = true;
				ChangeDarkBar();
				m_isDeposit = false;
			}
			else
			{
				m_KeySprite.enabled = false;
			}
		}
	}

	public System.Nullable<InventoryListResponsePacket.Bag> GetItem()
	{
		return m_Item;
	}

	// 武器の表示データ
	void SetWeaponInfo()
	{
		string effectText = string.Empty;
		InventoryListResponsePacket.Bag item = m_Item.Value;
		// Only non-unique entries (itemUniqueNo 0) get master-based text, and unique ones stay
		// empty until the unique info setters run.
		if (item.itemUniqueNo == 0)
		{
			ItemElement masterItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.Value.itemNo);
			effectText += CommonUtil.GetWeaponParamText(null, masterItem, null);
		}
		m_EffectLabel.text = effectText;
	}

	// 防具の表示データ
	void SetClothingInfo()
	{
		string effectText = string.Empty;
		InventoryListResponsePacket.Bag item = m_Item.Value;
		if (item.itemUniqueNo == 0)
		{
			ItemElement masterItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.Value.itemNo);
			effectText += CommonUtil.GetClothParamText(null, masterItem);
		}
		m_EffectLabel.text = effectText;
	}

	// 装備フラグ ON/OFF 処理
	public void IsEMark()
	{
		if (m_isEquip)
		{
			ChangeDarkBar();
			m_EMark.SetActive(true);
		}
		else
		{
			m_EMark.SetActive(false);
		}
	}

	/// <summary>
	/// Each time the bar is re-enabled, the E mark and key are re-applied from the current flags,
	/// and with no item the key keeps its current state.
	/// </summary>
	private void OnEnable()	
	{
		IsEMark();
		if (m_Item.HasValue)
		{
			if (m_Item.Value.locked)
			{
				m_KeySprite.enabled = true;
			}
			else
			{
				m_KeySprite.enabled = false;
			}
		}
	}

	// ユニーク情報をセット
	public void SetWeaponUniqueInfo(ItemInfoWeaponResponsePacket packet)
	{
		// m_Item must hold a value, or Value throws InvalidOperationException. The callback
		// replaces name and effect text and shows the element icon only for a non-empty path.
		CommonUtil.GetWeaponUniqueInfo(m_Item.Value,packet, (param) =>
		{
			m_NameInput.GetComponent<UILabel>().text = param.name;
			m_EffectLabel.text = param.param;
			if(param.ElementIconPath != string.Empty)
			{
				m_ElementIcon.enabled = true;
				m_ElementIcon.spriteName = param.ElementIconPath;
			}
			else
			{
				m_ElementIcon.enabled = false;
			}

			CommonParts.SetSlotIcon(param);
		}, true);
	}

	// ユニーク情報をセット
	public void SetClothingUniqueInfo(ItemInfoClothingResponsePacket packet)
	{
		CommonUtil.GetClothUniqueInfo(m_Item.Value, packet, (param) =>
		{
			m_NameInput.GetComponent<UILabel>().text = param.name;
			m_EffectLabel.text = param.param;
			if (param.ElementIconPath != string.Empty)
			{
				m_ElementIcon.enabled = true;
				m_ElementIcon.spriteName = param.ElementIconPath;
			}
			else
			{
				m_ElementIcon.enabled = false;
			}

			CommonParts.SetSlotIcon(param);
		}, true);
	}

#region セット関連

	/// <summary>
	/// Turns the bar into a plain text row by hiding the count object recursively and the key.
	/// </summary>
	public void SetNonName(string text)
	{
		CommonUtilBase.SetActiveRecursively(m_CountLabel.gameObject, false);
		m_KeySprite.enabled = false;
		m_NameLabel.text	= text;
	}


	/// <summary>
	/// The background goes black, the E mark dark red, and every other part and the rank icons
	/// gray.
	/// </summary>
	void ChangeDarkBar()
	{
		m_Back.GetComponent<UISprite>().color = Color.black;
		m_EMark.GetComponent<UILabel>().color = DARK_RED;
		m_NameLabel.color = Color.gray;
		m_CountLabel.color = Color.gray;
		m_IconSprite.color = Color.gray;
		m_IconWaku.color = Color.gray;
		m_EffectLabel.color = Color.gray;
		m_KeySprite.color = Color.gray;
		RankIconsColorChange(Color.gray);
	}

	public void ChangeNormalBar()
	{
		m_Back.GetComponent<UISprite>().color = Color.white;
		m_NameLabel.color = Color.white;
		m_CountLabel.color = Color.white;
		m_IconSprite.color = Color.white;
		m_IconWaku.color = Color.white;
		m_KeySprite.color = Color.white;
		m_EffectLabel.color = Color.white;
		m_EMark.GetComponent<UILabel>().color = NORMAL_RED;
		RankIconsColorChange(Color.white);
	}

	void RankIconsColorChange(Color32 color)
	{
		CommonParts.ChangeColor(color);
	}

	/// <summary>
	/// Colours are reset before the state, so a dimmed bar is fully restored before it is reused.
	/// </summary>
	public void Clear()
	{
		ChangeNormalBar();

		m_NameLabel.text = string.Empty;
		// アイテム情報クリア
		m_Item = null;
		//　装備状態クリア
		m_isEquip = false;
		//　預かりアイテム
		m_isDeposit = true;
		// 所持数クリア
		m_CountLabel.text = string.Empty;
		// 効果説明クリア
		m_EffectLabel.text = string.Empty;
		// アイコンクリア
		m_IconSprite.atlas = AtlasResources.inst.item_atlas1;
		// The empty-slot icon is taken from item_atlas1 regardless of which atlas the last item
		// used.
		m_IconSprite.spriteName = "pt_icon_equip_jewel_space";

		m_EMark.SetActive(false);
		m_KeySprite.enabled = false;
		CommonParts.Reset();
	}
#endregion
}
