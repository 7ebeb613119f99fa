/*
 * A row in the street-stall purchase list. Assigning Item, or calling SetItemInfo, clears the row,
 * looks up the item definition by item_no in the global item data, and fills the name, count, key
 * icon and ticket icon. Weapons (kind 2) and clothing (kind 3, except sub-kind 4) also get a
 * generic effect text. SetWeaponUniqueInfo and SetClothingUniqueInfo later overwrite the name,
 * effect text and element icon from a response packet through a callback, so Item must be set
 * before either is called. SetNonName turns the row into an empty placeholder and ChangeNormalbar
 * re-enables the labels it hid; IsItemNone records which of the two states the row is in.
 */
using UnityEngine;

/// <summary>
/// 屋台関連 商品リストのバー
/// </summary>
public class StStallBuyItemBar : ItemBarBase 
{
	[SerializeField] private BoxCollider m_Col;

	//アイテムの名前
	[SerializeField] private UILabel m_NameInput;

	//アイテムの個数表示
	[SerializeField] private UILabel m_CountInput;

	//アイテム効果のラベル
	[SerializeField] private UILabel m_EffectInputLabel;

	//価格を表示するラベル
	[SerializeField] private UILabel m_PriceLabelObj;

	//商品の情報を格納する変数
	AuctionDisplayInfo m_Item;

	//アイテムとして設定してある画像
	[SerializeField] private UISprite m_IconImage;

	//先行特典アイコン
	[SerializeField] private UISprite m_TicketIcon;

	//価格
	int m_Price;
	//商品が選択されていないかどうか
	bool m_isItemNone;
	/// <summary>
	/// リストに出てくる商品を選択したときの判断するint型変数の値
	/// </summary>
	public int BarID { get; set; }
	/// <summary>
	/// バーが空の状態 商品が選択されていないかどうか
	/// </summary>
	public bool IsItemNone
	{
		get { return this.m_isItemNone; }
	}
	/// <summary>
	/// バーに表示する金額
	/// </summary>
	public int Price
	{
		get { return this.m_Price; }
		set 
		{
			this.m_Price = value;
			// Setting Price also rewrites the label as the amount formatted by CommonUtil followed
			// by text-table entry 3650, so StreetStallManager.inst must exist before the first
			// assignment.
			this.m_PriceLabelObj.text = CommonUtil.GetTextOfMoneyAmount(this.m_Price, true) + StreetStallManager.inst.m_TextDict[3650];
		}
	}
	/// <summary>
	/// バーに表示する金額
	/// </summary>
	public string PriceLabelText
	{
		set 
		{
			// This writes the label directly and leaves m_Price unchanged, so Price and the
			// displayed text can differ afterwards.
			this.m_PriceLabelObj.text = value;
		}
	}
	/// <summary>
	/// AuctionDisplayInfoを元にItemElementを構成し、商品の情報を書き換える
	/// </summary>
	public AuctionDisplayInfo Item 
	{
		get { return this.m_Item; }
		// Setting Item runs the full SetItemInfo refresh instead of only storing the value.
		set { this.SetItemInfo(value); }
	}
	/// <summary>
	/// 起床時に呼ばれる。初期化処理
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.m_Price = 0;
		// The ticket icon starts hidden; SetItemInfo shows it only when premium_buyer_flg is true.
		this.m_TicketIcon.enabled = false;
	}
	/// <summary>
	/// アイテムに関係する情報をアイテムの種類に合わせて受け取ってきたAuctionDisplayInfoを元に調整する
	/// </summary>
	/// <param name="in_Item"></param>
	public void SetItemInfo(AuctionDisplayInfo in_Item)
	{
		ItemElement ItemInfo = null;
		// The labels and element icon are cleared first so a reused row keeps no text from its
		// previous item; items that are neither weapons nor clothing end with an empty effect
		// label.
		this.m_EffectInputLabel.text = string.Empty;
		this.m_CountInput.text = string.Empty;
		this.m_NameInput.text = string.Empty;
		this.m_ElementIcon.enabled = false;
		// アイテム情報の設定.
		this.m_Item = in_Item;
		// The lookup result is used without a null check, so item_no must exist in the global item
		// data.
		ItemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.m_Item.item_no);
		this.m_KeySprite.enabled = false;
		CommonParts.Reset();
		this.m_NameInput.text = ItemInfo.jpName;
		byte itemKind = (byte)ItemInfo.itemKind;
		// Clothing with sub-kind 4 skips the effect text, matching SetClothingUniqueInfo, which
		// also blanks the effect for that sub-kind.
		if (itemKind == 2)
		{
			this.SetWeaponInfo();
		}
		else if (itemKind == 3 && ItemInfo.itemsubKind != 4)
		{
			this.SetClothingInfo();
		}
		this.itemIcon.SetItemInfo(ItemInfo);
		this.m_CountInput.text = this.m_Item.current_item_count.ToString();
		if(this.m_Item.has_password){
			this.m_KeySprite.enabled = true;
		}else{//パスワードがかかっていなかったとき 
			this.m_KeySprite.enabled = false;
		}
		this.m_TicketIcon.enabled = in_Item.premium_buyer_flg;
	}
	/// <summary>
	///  商品の情報を返す
	/// </summary>
	/// <returns></returns>
	public AuctionDisplayInfo GetItem()
	{
		return m_Item;
	}
	/// <summary>
	/// 武器情報の調整
	/// </summary>
	private void SetWeaponInfo()
	{
		string effectText = string.Empty;
		// Generic parameter text is built only when item_uid is 0; for any other item_uid the
		// effect label is left empty here.
		if (this.m_Item.item_uid == 0L)
		{
			ItemElement ItemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.m_Item.item_no);
			effectText += CommonUtil.GetWeaponParamText(null, ItemInfo, null);
		}
		this.m_EffectInputLabel.GetComponent<UILabel>().text = effectText;
	}
	/// <summary>
	/// 服情報の調整
	/// </summary>
	private void SetClothingInfo()
	{
		string effectText = string.Empty;
		// As with weapons, a nonzero item_uid leaves the effect label empty at this step.
		if (this.m_Item.item_uid == 0L)
		{
			ItemElement ItemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.m_Item.item_no);
			effectText += CommonUtil.GetClothParamText(null, ItemInfo);
		}
		this.m_EffectInputLabel.text = effectText;
	}
	/// <summary>
	/// 武器の情報の調整
	/// </summary>
	/// <param name="packet"></param>
	public void SetWeaponUniqueInfo(ItemInfoWeaponResponsePacket packet)
	{
		ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.m_Item.item_no);
		// The stored item is copied into an inventory bag so the shared CommonUtil helper can
		// combine it with the packet; m_Item must already be set.
		InventoryListResponsePacket.Bag bag = new InventoryListResponsePacket.Bag();
		bag.itemNo = this.m_Item.item_no;
		bag.itemUniqueNo = this.m_Item.item_uid;
		bag.uneven_reduce = this.m_Item.uneven_type;
		CommonParts.SetInfo(ele, false);
		this.itemIcon.SetItemInfo(ele);
		// The name, effect, element icon and slot icons are written inside the callback; the
		// element icon is shown only when the returned path is non-empty.
		CommonUtil.GetWeaponUniqueInfo(bag, packet, delegate(CommonUtilBase.WeaponUniqueInfos weaponInfo)
		{
			this.m_NameInput.text = weaponInfo.name;
			this.m_EffectInputLabel.text = weaponInfo.param;
			if (!string.Empty.Equals(weaponInfo.ElementIconPath))
			{
				this.m_ElementIcon.enabled = true;
				this.m_ElementIcon.spriteName = weaponInfo.ElementIconPath;
			}
			else
			{
				this.m_ElementIcon.enabled = false;
			}
			CommonParts.SetSlotIcon(weaponInfo);
		}, true);
	}
	/// <summary>
	/// 服の情報調整
	/// </summary>
	/// <param name="packet"></param>
	public void SetClothingUniqueInfo(ItemInfoClothingResponsePacket packet)
	{
		ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.m_Item.item_no);
		InventoryListResponsePacket.Bag bag = new InventoryListResponsePacket.Bag();
		bag.itemNo = this.m_Item.item_no;
		bag.itemUniqueNo = this.m_Item.item_uid;
		bag.uneven_reduce = this.m_Item.uneven_type;
		CommonParts.SetInfo(ele, false);
		this.itemIcon.SetItemInfo(ele);
		CommonUtil.GetClothUniqueInfo(bag, packet, delegate(CommonUtilBase.ClothUniqueInfos clothInfo)
		{
			this.m_NameInput.text = clothInfo.name;
			// Sub-kind 4 clothing gets an empty effect label even when the packet supplies
			// parameter text.
			if (ele.itemsubKind != 4)
			{
				this.m_EffectInputLabel.text = clothInfo.param;
			}
			else
			{
				this.m_EffectInputLabel.text = string.Empty;
			}
			if (!string.Empty.Equals(clothInfo.ElementIconPath))
			{
				this.m_ElementIcon.enabled = true;
				this.m_ElementIcon.spriteName = clothInfo.ElementIconPath;
			}
			else
			{
				this.m_ElementIcon.enabled = false;
			}
			CommonParts.SetSlotIcon(clothInfo);
		}, true);
	}
	/// <summary>
	/// 空のバーを作る
	/// </summary>
	public void SetNonName()
	{
		this.itemIcon.SetNonItemIcon();
		this.m_KeySprite.enabled = false;
		this.m_TicketIcon.enabled = false;
		if (this.m_ElementIcon != null)
		{
			this.m_ElementIcon.enabled = false;
		}
		// The effect, count and price labels are hidden rather than cleared; ChangeNormalbar
		// re-enables them but leaves the name and icons, which SetItemInfo resets.
		this.m_EffectInputLabel.enabled = false;
		this.m_CountInput.enabled = false;
		this.NonSelect();
		this.m_NameInput.text = StreetStallManager.inst.m_TextDict[132];
		this.m_isItemNone = true;
		CommonParts.Reset();
		this.m_PriceLabelObj.enabled = false;
	}
	/// <summary>
	/// バーを通常状態にする
	/// </summary>
	public void ChangeNormalbar()
	{
		this.itemIcon.NormalState();
		this.m_PriceLabelObj.enabled = true;
		this.m_CountInput.enabled = true;
		this.m_EffectInputLabel.enabled = true;
		this.m_isItemNone = false;
	}
	/// <summary>
	/// バーを選択状態にする
	/// </summary>
	public void Select()
	{
		// Only the background sprite and colour change; IsItemNone and the row's contents stay as
		// they are.
		this.m_BackSprite.spriteName = SELECT_SPRITE;
		this.m_BackSprite.color = SELECT_COLOR;
	}
	/// <summary>
	/// バーを選択されていない状態にする
	/// </summary>
	public void NonSelect()
	{
		this.m_BackSprite.spriteName = NON_SELECT_SPRITE;
		this.m_BackSprite.color = NON_SELECT_COLOR;
	}
}
