/// <summary>
/// Drives one icon widget built from three sprites: the item picture, a frame drawn from the same
/// atlas, and a background that is tinted by element for astra items. Create instantiates the
/// prefab under a parent and returns its component. Callers then pick a content setter for an item,
/// a pet or a fixed icon, which loads the picture and chooses the frame sprite. NonItemState and
/// NormalState switch the sprites' visibility. astraColor keeps the background tint so that
/// SetNormalColor and SetDarkColor can restore or dim it after the icon has been recoloured.
/// </summary>
public class ItemIcon : UnityEngine.MonoBehaviour
{
	[UnityEngine.SerializeField] private UISprite _itemSprite;
	[UnityEngine.SerializeField] private UISprite _frameSprite;
	[UnityEngine.SerializeField] private UISprite astraBGSprite;
	private UnityEngine.Color astraColor = UnityEngine.Color.white;

	public UnityEngine.GameObject itemSpriteObj
	{
		get { return this._itemSprite.gameObject; }
	}

	public UISprite itemSprite
	{
		get { return this._itemSprite; }
		set { this._itemSprite = value; }
	}

	public UISprite frameSprite
	{
		get { return this._frameSprite; }
		set { this._frameSprite = value; }
	}

	public static ItemIcon Create(UnityEngine.Transform parent)
	{
		UnityEngine.GameObject itemIconObj = null;

		UnityEngine.GameObject itemIconTmp = (UnityEngine.GameObject)UnityEngine.Resources.Load("Prefabs/module/fix_header/ItemIcon");
		itemIconObj = UnityEngine.Object.Instantiate(itemIconTmp);
		// Passing false keeps the prefab's local position, rotation and scale relative to the new
		// parent instead of preserving its world placement.
		itemIconObj.transform.SetParent(parent, false);

		return itemIconObj.GetComponent<ItemIcon>();
	}

	/// <summary>
	/// アイテムアイコン設定
	/// </summary>
	public void SetItemInfo(ItemElement itemInfo)
	{
		// No item (DispItemBarBase.SetItemDescInfo of an emptied bar): the icon shows none.
		if (itemInfo == null)
		{
			NonItemState();
			return;
		}
		// NormalState switches all three sprites on, including the astra background, so the branch
		// below must hide that background again for items that are not astra.
		NormalState();

		SetIcon(itemInfo.iconPath);

		// Resetting the tint here keeps a previous astra item's colour from coming back through
		// SetNormalColor or SetDarkColor.
		this.astraColor = UnityEngine.Color.white;
		if (!itemInfo.isAstra)
		{
			this.astraBGSprite.enabled = false;
		}
		else
		{
			this.astraBGSprite.enabled = true;
			this.SetAstraElementColor(itemInfo);
		}
		SetFrame(itemInfo.isAvatar);
	}

	/// <summary>
	/// ペットアイコン設定
	/// </summary>
	public void SetPetIcon(PetsElement petInfo)
	{
		NormalState();

		SetIcon(petInfo.icon_path);

		this.astraColor = UnityEngine.Color.white;
		this.astraBGSprite.enabled = false;
		SetFrame(false);
	}

	/// <summary>
	/// 画像を設定
	/// </summary>
	public void SetIcon(string iconPath)
	{
        AtlasResources.inst.SetItemSpriteAtlas(_itemSprite, iconPath);

        // The frame reuses the atlas that AtlasResources picked for this path, so the frame sprite
        // names set later must exist in that atlas.
        this._frameSprite.atlas = this._itemSprite.atlas;
	}

	/// <summary>
	/// 画像を設定
	/// </summary>
	/// <param name="iconPath">画像ファイルのパス</param>
	public void SetIcon(UIAtlas atlas, string iconPath)
	{
		this._itemSprite.atlas = atlas;
		this._itemSprite.spriteName = iconPath;
		this._frameSprite.atlas = atlas;
	}

	//アバター以外のアイコン（blank_avatar_m）に設定する
	public void SetNonAvatarIcon()
	{
		SetIcon("ITEM_ICON_TYPE_017");  //blank_avatar_m
		SetFrame(true);
	}

    //魔石のアイコンに設定する
    public void SetMagicStone()
    {
        SetIcon("ITEM_ICON_TYPE_019");
        // This only hides the background; the frame sprite and astraColor stay as earlier calls
        // left them.
        this.astraBGSprite.enabled = false;
    }

    //ガチャ券のアイコンに設定する
    public void SetGachaTicket()
    {
        SetIcon("special_gacha_ticket");
        this.astraBGSprite.enabled = false;
    }

    /// <summary>
    /// 枠画像設定
    /// </summary>
    /// <param name="isAvatar">アバターかどうか</param>
    private void SetFrame(bool isAvatar)
	{
		this._frameSprite.spriteName = isAvatar ? "icon_frame_avatar_01_m" : "icon_frame_common_01_m";
	}

	private void SetAstraElementColor(ItemElement itemInfo)
	{
		this.astraBGSprite.color = CommonUtil.GetAstraElementColor(itemInfo);
		// Stored so that SetNormalColor and SetDarkColor can rebuild the background tint after
		// SetColor changes the other sprites.
		this.astraColor = this.astraBGSprite.color;
	}

	/// <summary>
	/// アイテムアイコンオブジェクトを表示するかどうか
	/// </summary>
	public void SetIconEnable(bool isEnable)
	{
		this.gameObject.SetActive(isEnable);
	}

	/// <summary>
	/// 非表示のアイテムアイコンにセットする
	/// </summary>
	public void NonItemState()
	{
		// The placeholder icon and common frame are set before hiding, so a later NormalState
		// without new content shows them instead of the previous item.
		SetNonItemIcon();
		this._itemSprite.enabled = false;
		this._frameSprite.enabled = false;
		this.astraBGSprite.enabled = false;
	}

	/// <summary>
	/// 非表示用のアイテム画像を設定
	/// </summary>
	public void SetNonItemIcon()
	{
		SetIcon("ITEM_ICON_NONE");
		this._frameSprite.spriteName = "icon_frame_common_01_m";
	}

	/// <summary>
	/// 通常のアイテムアイコンにセットする
	/// </summary>
	public void NormalState()
	{
		this._itemSprite.enabled = true;
		this._frameSprite.enabled = true;
		this.astraBGSprite.enabled = true;
	}

	public void SetColor(ref UnityEngine.Color setColor)
	{
		this.itemSprite.color = setColor;
		this.frameSprite.color = setColor;
		// This re-enables the frame even after NonItemState has hidden it.
		this.frameSprite.enabled = true;
	}
	public void SetColor(UnityEngine.Color setColor)
	{
		this.SetColor(ref setColor);
	}

	public void SetNormalColor()
	{
		this.SetColor(UnityEngine.Color.white);
		this.astraBGSprite.color = this.astraColor;
	}

	public void SetDarkColor()
	{
		this.SetColor(UnityEngine.Color.gray);
		// The result is the average of the stored tint and gray. For example, red (1,0,0,1)
		// becomes (0.75,0.25,0.25,1).
		this.astraBGSprite.color = this.astraColor * 0.5f + UnityEngine.Color.gray * 0.5f;
	}
}
