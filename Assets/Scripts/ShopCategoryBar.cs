/*
 * Shows one shop category as a bar with a name label, a highlightable back sprite and an icon
 * inside a frame sprite. Awake caches the label, back and icon components, so the setters and
 * public methods must run after it. Setting Mane fills the per-instance cloth-name table from the
 * manager's text dictionary. Setting Category then picks the label text and frame sprite from the
 * category's main and sub kind. Select and NonSelect toggle the highlight, while SetIconPath loads
 * the icon and gives its atlas to the frame.
 */
using UnityEngine;

public class ShopCategoryBar : MonoBehaviour
{



    /// <summary>
    /// Manager whose m_TextDict supplies texts; the weapon-pack, armor-select and fallback branches
    /// of SetBarInfo dereference it, so it must be assigned before Category.
    /// </summary>
    private ShopWindowManager m_Mane;

    private ShopWindowManager.ShopCategoryInfo m_ShopCategoryInfo;

    [SerializeField]
    private GameObject		m_Back;

    [SerializeField]
    private GameObject		m_NameLabelObj;

    private ItemElementBase.NewItemSubKind			m_Category;
    private UILabel			m_NameLabel;
    private UISlicedSprite	m_Sprite;

    [SerializeField]
    private GameObject      m_Icon;

    private UISprite        m_IconSprite;

    [SerializeField]
    private UISprite        m_IconWaku;                         // 背景

    /// <summary>
    /// Fallback names indexed by sub kind minus one, so only sub kinds whose integer value is 1 to
    /// 5 land inside the array. SetText overwrites these literals once Mane is set, and each bar
    /// holds its own array.
    /// </summary>
    private string[]		CLOTH_NAME = {
        "新衣装",
        "シャツ",
		"パンツ",
		"ステッキ",
		"靴",
	};

    private readonly string WAKU_WHITE = "com_waku06"; // カテゴリーの白背景
    private readonly string WAKU_BLUE = "com_waku_tucibue"; // カテゴリーの青背景

    private readonly string SELECT_SPRITE_NAME = "get_back1";
    private readonly string DEFAULT_SPRITE_NAME = "main_14";
    /// <summary>
    /// Green tint at alpha 80 of 255, so the selected back is drawn about 31 percent opaque.
    /// </summary>
    private readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 80);
    private readonly Color DEFAULT_COLOR = Color.white;


    /// <summary>
    /// Caches the components that Category, Select, NonSelect and SetIconPath write to, so none of
    /// them may be called before Awake.
    /// </summary>
    private void Awake()
    {
        m_NameLabel = m_NameLabelObj.GetComponent<UILabel>();
        m_Sprite = m_Back.GetComponent<UISlicedSprite>();
        m_IconSprite = m_Icon.GetComponent<UISprite>();
    }


    public ShopWindowManager.ShopCategoryInfo Category
    {
        get { return m_ShopCategoryInfo; }
        // Each assignment rebuilds the label text and frame sprite at once, so a later change to
        // Mane does not refresh a name that is already set.
        set
        {
            m_ShopCategoryInfo = value;
            SetBarInfo(m_ShopCategoryInfo);
        }
    }

    public UILabel NameLabel
    {
        get { return m_NameLabel; }
    }


    public ShopWindowManager Mane
    {
        get { return m_Mane; }
        // Assigning the manager also rewrites CLOTH_NAME, so the fallback names come from the
        // manager only if this runs before Category.
        set
        {
            m_Mane = value;

            SetText();
        }
    }

    /// <summary>
    /// The first four entries come from the manager's dictionary, and the fifth from the same
    /// string-table entry that SetBarInfo uses for helmets.
    /// </summary>
    private void SetText()
    {
        CLOTH_NAME[0] = m_Mane.m_TextDict[(int)eTEXT_ID.CLOTH_NAME0];
        CLOTH_NAME[1] =  m_Mane.m_TextDict[(int)eTEXT_ID.CLOTH_NAME1];
        CLOTH_NAME[2] =  m_Mane.m_TextDict[(int)eTEXT_ID.CLOTH_NAME2];
        CLOTH_NAME[3] =  m_Mane.m_TextDict[(int)eTEXT_ID.CLOTH_NAME3];
        CLOTH_NAME[4] = StringTable.GetStringTable(StringTable.TableData.UI_250);
    }



    // Use this for initialization
    void Start ()
	{
	}

    // Update is called once per frame
    void Update ()
	{
	}
	
	/// <summary>
	/// Swaps the back to the highlight sprite and tint; NonSelect restores the defaults, and
	/// neither touches the label or icon.
	/// </summary>
	public void Select()
	{
        m_Sprite.spriteName = SELECT_SPRITE_NAME;
		m_Sprite.color						= SELECT_COLOR;
	}


	public void NonSelect()
	{
        m_Sprite.spriteName = DEFAULT_SPRITE_NAME;
		m_Sprite.color						= DEFAULT_COLOR;
    }


	/// <summary>
	/// Only the frame sprite name and the label text change here; the icon image is set separately
	/// through SetIconPath.
	/// </summary>
	private void SetBarInfo( ShopWindowManager.ShopCategoryInfo info )
	{
        // カテゴリー名を確定する

        string category_name = "";

        if ( info.mainKind == ItemElementBase.NewItemKind.KIND_ARMOR )
        {
            // アーマー
            if ( info.subKind == ItemElementBase.NewItemSubKind.KIND_HELMET )
            {
                // ヘルメット
                category_name = StringTable.GetStringTable(StringTable.TableData.UI_250);
                m_IconWaku.spriteName = WAKU_WHITE;

            }
            else
            if ( info.subKind == ItemElementBase.NewItemSubKind.KIND_BODY )
            {
                // 体
                category_name = StringTable.GetStringTable( StringTable.TableData.UI_266 );
                m_IconWaku.spriteName = WAKU_WHITE;
            }
            else
            if ( info.subKind == ItemElementBase.NewItemSubKind.KIND_GUN )
            {
                // 銃
                category_name = StringTable.GetStringTable( StringTable.TableData.UI_269 );
                m_IconWaku.spriteName = WAKU_WHITE;
            }
            else
            if (info.subKind == ItemElementBase.NewItemSubKind.KIND_HEROIN_COSTUME)
            {
                // 衣装
                category_name = StringTable.GetStringTable( StringTable.TableData.UI_270 );
                m_IconWaku.spriteName = WAKU_WHITE;
            }
            else
            if ( info.subKind == ItemElementBase.NewItemSubKind.KIND_MEAT )
            {
                // 肉
                category_name = StringTable.GetStringTable( StringTable.TableData.UI_271 );
                m_IconWaku.spriteName = WAKU_WHITE;
            }
            else
            if ( info.subKind == ItemElementBase.NewItemSubKind.KIND_FACE )
            {
                // 顔
                category_name = StringTable.GetStringTable( StringTable.TableData.UI_284 );
                m_IconWaku.spriteName = WAKU_WHITE;
            }
            else
            {
                // Fallback for any other armor sub kind. For example, an integer value of 3 reads
                // CLOTH_NAME[2], the third cloth name.
                category_name = CLOTH_NAME[(int)info.subKind - 1];
                m_IconWaku.spriteName = WAKU_WHITE;
            }

        }
        else
        if ( info.mainKind == ItemElementBase.NewItemKind.KIND_WEAPON )
        {
            // ウエポン
            category_name = GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.find( (int)info.subKind ).weaponCategoryName;
            m_IconWaku.spriteName = WAKU_WHITE;
            
        }
        else
        if ( info.mainKind == ItemElementBase.NewItemKind.KIND_FUKUBUKURO )
        {
            // 福袋
            category_name = m_Mane.m_TextDict[(int)eTEXT_ID.FUKUBUKURO_PREFIX] + "/" + 
                GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.find( (int)info.subKind ).weaponCategoryName;
            // A pack shows the manager's pack prefix, a slash and the weapon category name, and
            // uses the blue frame where plain weapons use white.
            m_IconWaku.spriteName = WAKU_BLUE;

        }
        else
        if ( info.mainKind == ItemElementBase.NewItemKind.KIND_ARMOR_SELECT )
        {
            // アーマー（衣装選択）

            // 下地を青に
            m_IconWaku.spriteName = WAKU_BLUE;

            // Matches the same sub kinds as the armor branch, but every name gets the manager's
            // category prefix and a slash, and the frame is blue for all. There is no helmet case,
            // so helmets reach the CLOTH_NAME fallback below.
            if ( info.subKind == ItemElementBase.NewItemSubKind.KIND_BODY )
            {
                // 体
                category_name = m_Mane.m_TextDict[(int)eTEXT_ID.ITEM_CATEGORY_PREFIX] + "/" + StringTable.GetStringTable( StringTable.TableData.UI_266 );
            }
            else
            if ( info.subKind == ItemElementBase.NewItemSubKind.KIND_GUN )
            {
                // 銃
                category_name = m_Mane.m_TextDict[(int)eTEXT_ID.ITEM_CATEGORY_PREFIX] + "/" + StringTable.GetStringTable( StringTable.TableData.UI_269 );
            }
            else
            if ( info.subKind == ItemElementBase.NewItemSubKind.KIND_HEROIN_COSTUME )
            {
                // 衣装
                category_name = m_Mane.m_TextDict[(int)eTEXT_ID.ITEM_CATEGORY_PREFIX] + "/" + StringTable.GetStringTable( StringTable.TableData.UI_270 );
            }
            else
            if ( info.subKind == ItemElementBase.NewItemSubKind.KIND_MEAT )
            {
                // 肉
                category_name = m_Mane.m_TextDict[(int)eTEXT_ID.ITEM_CATEGORY_PREFIX] + "/" + StringTable.GetStringTable( StringTable.TableData.UI_271 );
            }
            else
            if ( info.subKind == ItemElementBase.NewItemSubKind.KIND_FACE )
            {
                // 顔
                category_name = m_Mane.m_TextDict[(int)eTEXT_ID.ITEM_CATEGORY_PREFIX] + "/" + StringTable.GetStringTable( StringTable.TableData.UI_284 );
            }
			else
            {
                // Same index rule as the armor fallback: the sub kind's integer value minus one
                // selects the CLOTH_NAME entry.
                category_name = m_Mane.m_TextDict[(int)eTEXT_ID.ITEM_CATEGORY_PREFIX] + "/" + CLOTH_NAME[(int)info.subKind - 1];
            }


        }
        else
        {
            // Any main kind not matched above shows the manager's generic category text with the
            // white frame.
            category_name = m_Mane.m_TextDict[(int)eTEXT_ID.OTHER_CATEGORY];
            m_IconWaku.spriteName = WAKU_WHITE;
        }

        // 名前を設定
        m_NameLabel.text = category_name;


	}


    // カテゴリーの画像を設定する
    public void SetIconPath(string iconPath)
    {
        AtlasResources.inst.SetItemSpriteAtlas(m_IconSprite,iconPath);
        // The frame sprite names chosen in SetBarInfo are looked up in this atlas, so the frame
        // shows correctly only after an icon is set and only if that atlas holds those names.
        m_IconWaku.atlas = m_IconSprite.atlas;   // waku はsprite名固定で切り替える
    }

}
