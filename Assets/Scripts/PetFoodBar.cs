/*
 * Fills and restyles one list row for a pet food item. SetItemInfo looks up the item's master data
 * by item number and fills in the icon, the name, the growth exp from the pet-specific food table
 * and the item count, and the item kind decides rank visibility and the name prefix. SetWeaponInfo
 * and SetArmorInfo then add details from a server packet: the upgrade suffix, status text, slot
 * icons and element icon. The isElement flag records whether an element icon was found, so that
 * EnableStatusInfo can switch between the status view and the exp view. DisableSelect and
 * EnableSelect darken or restore the row, and any description text blocks the status toggle.
 */
using UnityEngine;

/// <summary>
/// エサバー
/// </summary>
public class PetFoodBar : MonoBehaviour
{
    // アイコンに表示するフレーム名
    public const string ICON_FRAME_NAME = "waku";

    /// <summary>
    /// Static readonly, so the path is built once when the type is first used.
    /// </summary>
    public static readonly string resPath = CreatePath.Resource("PetFootBar/PetFoodBar");

    [SerializeField]
    private UILabel labelName;	// アイテム名
    [SerializeField]
    private UILabel labelExp;			// 経験値
	[SerializeField]
    private UILabel labelDesc;			// 説明
	[SerializeField]
	private UILabel labelStatus;	// ステータス
	[SerializeField]
	private UILabel labelItemCount;	// アイテム個数
    [SerializeField]
    private UIGrid rankRoot;            // ランク表示ルート
    [SerializeField]
    private UISprite spriteKeyIcon;		// キーアイコン
    [SerializeField]
    private UISprite spriteBackGround;	// 背景スプライト
    [SerializeField]
    private UILabel spriteEquipMark;	// 装備中スプライト
    [SerializeField]
    private UISprite spriteElementIcon;	// 属性アイコン
    [SerializeField]
    private Transform iconRoot;			// アイコンルート
	/// <summary>
	/// Only SetWeaponInfo and SetArmorInfo set this flag. EnableStatusInfo reads it, so leaving the
	/// status view shows the element icon again only if an icon name was found.
	/// </summary>
	bool isElement = false;				// アイコンの属性表示状態（装備名から属性確定取得の為のフラグ(-_-;)）

    ItemBarCommonParts commonParts;
    InventoryListResponsePacket.Bag m_ItemInfo;
	ItemIcon itemIcon;
    
	void Awake()
    {
        // Awake runs before any Set call, so the rank icons under rankRoot and the item icon under
        // iconRoot exist before SetItemInfo uses them.
        commonParts.GetRankIcon(rankRoot);
		itemIcon = ItemIcon.Create(iconRoot);
    }

    /// <summary>
    /// アイテム情報を取得する
    /// </summary>
    public InventoryListResponsePacket.Bag ItemInfo
    {
        get { return m_ItemInfo; }
    }

    /// <summary>
    /// アイテム情報を設定する
    /// </summary>
    public void SetItemInfo(InventoryListResponsePacket.Bag item, int petId)
    {
        ItemElement element;
        m_ItemInfo = item;

        // This master item row drives the icon, the kind switch and the displayed name.
        element = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
        itemIcon.SetItemInfo(element);

        // These are hidden again on every call, so a reused row does not keep the previous item's
        // key, element or status display.
        spriteElementIcon.enabled = false;
        spriteKeyIcon.enabled = false;
        labelStatus.enabled = false;

        commonParts.SetInfoEx(item);

        // This default name is replaced in each branch of the kind switch below.
        labelName.text = Masterdata.TextFromID(1484951926);

		// 使用状況(笑)
		labelStatus.text = string.Empty;

        // エサの成長経験値
        PetFoodItemElement foodElement = GlobalResources.GLOBAL_RESOURCES.petFoodItemData.Find(item.itemNo, petId);
        // Exp is looked up by both item and pet. If the table has no row for that pair, the
        // formatted value is 0.
        labelExp.text = string.Format(Masterdata.TextFromID(823028544), foodElement != null ? foodElement.exp : 0);

        // Weapons and armour show rank icons and append their master-data parameter text to the
        // status label, which has just been emptied. Every other kind hides the ranks and shows
        // only the plain name.
        switch ((ItemKind)element.itemKind)
		{
		case ItemKind.WEAPON:
			{
                rankRoot.gameObject.SetActive(true);
                labelName.text = element.jpName;

                if (labelStatus != null)
                {
                    labelStatus.text = labelStatus.text + CommonUtil.GetWeaponParamText(null, element);
                }
			}
			break;

		case ItemKind.ARMOR:
			{
                rankRoot.gameObject.SetActive(true);

		        // 固定武装
		        if (element.fixing_owner_flg)
		        {
			        // 名前を修正
                    labelName.text = Masterdata.TextFromID(2744395629) + element.jpName;
		        }
                else
                {
                    // The armour name gets a marker prefix when an unlock character name is found
                    // for released_character_no, or when the item counts as enhanced. Otherwise
                    // the name stands alone.
                    bool isMarked = CommonUtil.GetUnlockEquipLvItemCharaNameFromCharaNo(m_ItemInfo.released_character_no) != string.Empty
                        || CommonUtil.GetItemTypeEnhanced(m_ItemInfo);
                    labelName.text = (isMarked ? Masterdata.TextFromID(2397340294) : string.Empty) + element.jpName;
                }

                if (labelStatus != null)
                {
                    labelStatus.text = labelStatus.text + CommonUtil.GetClothParamText(null, element);
                }
			}
			break;

        default:
            {
                rankRoot.gameObject.SetActive(false);
                labelName.text = element.jpName;
            }
            break;
		}

        // アイテム個数
        if (labelItemCount != null)
        {
            labelItemCount.text = item.itemCount.ToString();
        }
	}

    /// <summary>
    /// アイテム情報を設定する
    /// </summary>
    public void SetWeaponInfo(InventoryListResponsePacket.Bag item, ItemInfoWeaponResponsePacket packet)
	{
		ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
		itemIcon.SetItemInfo(element);

        // 強化値
        if (packet.inUpgradeCount != 0)
        {
            // The name is extended, not replaced, so this builds on whatever the label last held.
            // For example, "Sword" with inUpgradeCount 3 becomes "Sword+3".
            labelName.text = labelName.text + "+" + packet.inUpgradeCount;
        }

		// ステータス表示
        if (labelStatus != null)
        {
		    labelStatus.text = CommonUtil.GetWeaponParamText(packet, null);
        }

        // 強化済み
        if (CommonUtil.GetItemTypeEnhanced(item))
        {
            // 名前を差し替
            labelName.text = Masterdata.TextFromID(2397340294) + labelName.text + Masterdata.TextFromID(1484951926);
        }

		// The slot count is forced to 0 when the master item has a slot_cap of 0, and is the
		// packet's slot_cap otherwise. For example, a master slot_cap of 0 and a packet value of 2
		// gives 0.
		commonParts.SetSlotIcon(packet, item.monster_type, (element != null && element.slot_cap==0) ? 0 : (int)packet.slot_cap);

        // 属性設定
        var element_type = CommonUtil.GetElemntType(packet.element_no);
        // The fixed icon path from master data is preferred. When it is null or empty, the icon
        // comes from the packet's element_no. An empty final name hides the sprite and clears
        // isElement.
        string element_icon_name = element.GetFixElementIconPath();

		// 装備名から属性が特定できない場合には、属性アイコンを表示
        if (string.IsNullOrEmpty(element_icon_name))
        {
            element_icon_name = CommonUtil.GetElementIconName(packet.element_no);
        }

		// 属性が見つからない時
        if (element_icon_name == string.Empty)
        {
            // 属性表失敗
            isElement = false;
            spriteElementIcon.enabled = isElement;
        }
		else
		{
			// 属性表示開始
			isElement = true;
            spriteElementIcon.enabled = isElement;
			spriteElementIcon.spriteName = element_icon_name;
		}
    }

    /// <summary>
    /// アイテム情報を設定する
    /// </summary>
    public void SetArmorInfo(InventoryListResponsePacket.Bag item, ItemInfoClothingResponsePacket packet)
    {
        // Unlike SetWeaponInfo, this reapplies the common bag info and always shows the rank
        // icons.
        commonParts.SetInfoEx(item);

        ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
        itemIcon.SetItemInfo(element);

        rankRoot.gameObject.SetActive(true);

        // 強化値
        if (packet.inUpgradeCount != 0)
        {
            labelName.text = labelName.text + "+" + packet.inUpgradeCount;
        }

		// ステータス更新
        if (labelStatus != null)
        {
		    labelStatus.text = CommonUtil.GetClothParamText(packet, null);
        }

		// 強化済み
		if (CommonUtil.GetItemTypeEnhanced(item))
		{
			// 名前を差し替え様
			labelName.text = Masterdata.TextFromID(2632389955) + labelName.text + Masterdata.TextFromID(4065301959);
		}

        commonParts.SetSlotIcon(packet, item.monster_type, (element != null && element.slot_cap == 0) ? 0 : (int)packet.slot_cap);

        // 属性設定
        var element_type = CommonUtil.GetElemntType(packet.element_no);
        string element_icon_name = element.GetFixElementIconPath();

        // 装備名から属性が特定できない場合には、属性アイコンを表示
        if (string.IsNullOrEmpty(element_icon_name))
        {
            element_icon_name = CommonUtil.GetElementIconName(packet.element_no);
        }

        if (element_icon_name == string.Empty)
        {
			// 失敗
			isElement = false;
            spriteElementIcon.enabled = isElement;
        }
		else
		{
			// 属性表示開始
			isElement = true;
            spriteElementIcon.enabled = isElement;
			spriteElementIcon.spriteName = element_icon_name;
		}
    }

	/// <summary>
	/// 存在しない
	/// </summary>
    public void SetNotExist(string str)
    {
        // Hides each part of the row, including the item icon and the ranks, so that only
        // labelDesc shows the given message in white.
        labelDesc.enabled = false;
        rankRoot.gameObject.SetActive(false);
        labelItemCount.enabled = false;
        labelExp.enabled = false;
        labelName.enabled = false;
        labelStatus.enabled = false;
        spriteKeyIcon.enabled = false;
        spriteElementIcon.enabled = false;
        itemIcon.SetIconEnable(false);
        labelDesc.enabled = true;
        labelDesc.text = str;
        labelDesc.color = Color.white;
    }

	/// <summary>
	/// 選択不可
	/// </summary>
    public void DisableSelect(string reason)
    {
        // The reason text becomes labelDesc.text. When it is non-empty, EnableStatusInfo returns
        // early until EnableSelect clears it.
        ChangeDarkBar();
        labelDesc.enabled = true;
        labelDesc.text = reason;
        labelDesc.color = Color.cyan;
    }

	/// <summary>
	/// 選択可
	/// </summary>
    public void EnableSelect()
    {
        ChangeNormal();
        // The description text is cleared along with hiding it, so EnableStatusInfo works again.
        labelDesc.enabled = false;
        labelDesc.text = string.Empty;
    }

	/// <summary>
	/// ステータス表示
	/// </summary>
	public void EnableStatusInfo(bool isView)
	{
		// Any description, whether a not-exist message or a disable reason, freezes the current
		// layout.
		if (!string.IsNullOrEmpty(labelDesc.text))
		{
			return;
		}

		// With no status text, exp is shown whatever isView is, and the element icon and ranks
		// stay hidden.
		if (string.IsNullOrEmpty(labelStatus.text))
		{
			labelStatus.enabled = false;
			labelExp.enabled = true;
			spriteElementIcon.enabled = false;
			rankRoot.gameObject.SetActive(false);
			return;
		}

		// isView true shows the status and hides exp, the element icon and the ranks. isView false
		// reverses this, but the element icon returns only when isElement is set.
		labelStatus.enabled = isView;
		labelExp.enabled = !isView;
		spriteElementIcon.enabled = isElement && !isView;
        rankRoot.gameObject.SetActive(!isView);
	}
	

	/// <summary>
	/// ダークなバーに変更
	/// </summary>
	private void ChangeDarkBar()
	{
		// Grays the texts and icons, and turns the background black and the equip mark dark red.
		spriteBackGround.color = Color.black;
		labelName.color = Color.gray;
        labelExp.color = Color.gray;
        labelItemCount.color = Color.gray;
        itemIcon.SetColor(Color.gray);
        spriteElementIcon.color = Color.gray;
        spriteEquipMark.GetComponent<UILabel>().color = new Color32(128, 0, 0, 255);
        commonParts.ChangeColor(Color.gray);
    }

	/// <summary>
	/// 通常のバーに変更
	/// </summary>
    public virtual void ChangeNormal()
	{
        // Virtual, so derived rows can restyle. The null checks let it run on rows where the key
        // icon, count or status label is not assigned.
        labelName.color = Color.white;
        labelExp.color = Color.white;
        if (spriteKeyIcon != null)
        {
            spriteKeyIcon.color = Color.white;
        }
        if (labelItemCount != null)
        {
            labelItemCount.color = Color.white;
        }
        if (labelStatus != null)
        {
            labelStatus.color = Color.white;
        }
        itemIcon.SetColor(Color.white);
        spriteElementIcon.color = Color.white;
        commonParts.ChangeColor(Color.white);
    }
}
