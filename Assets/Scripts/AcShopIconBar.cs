/*
 * Drives one product entry in a shop icon bar: a name label, a main image, an optional item icon
 * with its frame, and a selection frame, while holding the product's type, ID, prize data, product
 * data and item element for callers. Sizing goes through ImageDimention, which moves the image,
 * frame and child box collider and sets the label's wrap width; SetImg then scales the image to
 * that size. SetLoadingMode shows a spinning placeholder until SetImg replaces it, and Awake hides
 * the icon parts until Element is assigned.
 */
using UnityEngine;

public partial class AcShopIconBar : MonoBehaviour
{
    // アイコンバーのタイプ
    public enum ProductType
    {
        Gacha,
        Item,
        Course,
        Pet,
        WebView
    }

    // UILabel : 商品名
    [SerializeField]
    private UILabel m_NameLabel;

    // UISprite : 画像
    [SerializeField]
    private UISprite m_ImgSprite;

    [SerializeField]
    private TweenRotation m_ImgTweenRota;

    // UISprite : アイテムアイコン
    [SerializeField]
    private UISprite m_IconSprite;

    [SerializeField]
    private UISprite m_IconFrame;

    // UISprite : 枠スプライト
    [SerializeField]
    private UISprite m_Frame;

    /// <summary>
    /// Plain white restores the default tint; the selected tint has alpha 80, so it is translucent.
    /// </summary>
    private readonly Color32 NON_SELECT_COLOR = new Color32 (255, 255, 255, 255);
    private readonly Color32 SELECT_COLOR = new Color32 (84, 255, 0, 80);
    /// <summary>
    /// Mid grey, used on the name label of used items.
    /// </summary>
    private readonly Color32 CLOSE_ITEM_COLOR = new Color32 (128, 128, 128, 255);

    private bool m_isCloseItem;
    private AcShopIconBar.ProductType m_ProductType;
    private int m_ProductID;
    private GachaPrize m_PrizeData;
    private ACShopProductData m_ProductData;
    private ItemElement m_Element;

    // バーの縦横ピクセル数
    private readonly int imgDefW = 200;
    private readonly int imgDefH = 200;
    /// <summary>
    /// Starts at the 200x200 default, so SetImg without a size scales the image to 200x200.
    /// </summary>
    private Vector2 imgDimention = new Vector2(200, 200);

    public AcShopIconBar.ProductType _ProductType {
        get { return m_ProductType; }
        set { m_ProductType = value; }
    }

    public string NameText {
        get { return m_NameLabel.text; }
        set { m_NameLabel.text = value; }
    }

    public int ProductID {
        get { return m_ProductID; }
        set { m_ProductID = value; }
    }

    public GachaPrize PrizeData {
        get { return m_PrizeData; }
        set { m_PrizeData = value; }
    }

    public ACShopProductData ProductData {
        get { return m_ProductData; }
        set { m_ProductData = value; }
    }

    public ItemElement Element {
        get { return m_Element; }
        set {
            m_Element = value;
            // The icon and frame stay hidden (from Awake) unless both a non-null element and an
            // icon sprite are present.
            if (m_Element != null && this.m_IconSprite != null) {
                this.m_IconSprite.enabled = true;
                // The frame takes the icon sprite's atlas as it stands before SetItemSpriteAtlas
                // runs.
                this.m_IconFrame.atlas = this.m_IconSprite.atlas;
                AtlasResources.inst.SetItemSpriteAtlas (this.m_IconSprite, m_Element.iconPath);

                this.m_IconFrame.spriteName = "framewin_white";
                this.m_IconFrame.enabled = true;
            }
        }
    }

    public Vector2 ImageDimention {
        get { return imgDimention; }
        set {
            imgDimention = value;
            // Every assignment immediately re-lays out the sprite, frame, collider and label.
            UpdateDimention(imgDimention);
        }
    }

    /// <summary>
    /// Offsets are half the growth beyond 200, rightward for width and downward for height, so the
    /// top-left stays put. For 300x250: positionX = 50, positionY = -25; sprite and frame move to
    /// (50, -25), the frame scales to 300x250, and the collider gets that size and centre.
    /// </summary>
    private void UpdateDimention(Vector2 dimention)
    {
        float positionX = 0.0f;
        float positionY;

        // （通常のアイコン表示では）横幅が変わるので合わせて位置を端にオフセット
        if (dimention.x != imgDefW)
            positionX = (dimention.x - imgDefW) / 2.0f;

        // アイコンの縦幅が変わるので合わせて位置も下にオフセットしていく
        positionY = 0.0f;
        if (dimention.y != imgDefH)
            positionY = -(dimention.y - imgDefH) / 2.0f;

        if (m_ImgSprite != null)
            m_ImgSprite.transform.localPosition = new Vector3(positionX, positionY, 0.0f);

        // 枠の位置もサイズもオフセットする
        if( m_Frame != null)
        {
            m_Frame.transform.localPosition = new Vector3(positionX, positionY, 0.0f);
            m_Frame.transform.localScale = new Vector3(dimention.x, dimention.y, 1.0f);
        }

        // The first BoxCollider under this object is resized so the touch area matches the drawn
        // size.
        var boxCollider = GetComponentInChildren<BoxCollider>();
        boxCollider.size = new Vector3(dimention.x, dimention.y, 1);
        boxCollider.center = new Vector3(positionX, positionY, 0.0f);

        // 注意書きのTextが折り返されるようにする
        this.m_NameLabel.lineWidth = (int)dimention.x;
    }

    /// <summary>
    /// Icon and frame start hidden; the Element setter turns them on.
    /// </summary>
    void Awake()
    {
        if (m_IconSprite != null)
            m_IconSprite.enabled = false;
        if (m_IconFrame != null)
            m_IconFrame.enabled = false;
    }

    /**
     * 画像指定
     * @param atlas アトラス
     * @param sp_name スプライト名
     */
    public void SetImg(UIAtlas atlas, string sp_name, int w, int h)
    {
        // The size is set first because the other overload reads imgDimention for the sprite's
        // scale.
        this.ImageDimention = new Vector2(w, h);
        this.SetImg(atlas, sp_name);
    }

    public void SetImg(UIAtlas atlas, string sp_name)
    {
        this.m_ImgSprite.atlas = atlas;
        this.m_ImgSprite.spriteName = sp_name;
        this.m_ImgSprite.transform.localScale = new Vector3(imgDimention.x, imgDimention.y, 1f);

        // Stops the spinner left running by SetLoadingMode and clears its rotation so the image is
        // upright.
        if (m_ImgTweenRota != null)
            m_ImgTweenRota.enabled = false;

        this.m_ImgSprite.transform.localRotation = Quaternion.identity;
    }

    public void SetLoadingMode()
    {
        this.m_ImgSprite.atlas = AtlasResources.inst.main_atlas1;
        this.m_ImgSprite.spriteName = "loading_cogwheel";
        // Fixed 80x80, independent of ImageDimention.
        this.m_ImgSprite.transform.localScale = new Vector3(80f, 80f, 1f);

        if (m_ImgTweenRota != null)
            m_ImgTweenRota.enabled = true;

        this.m_ImgSprite.transform.localRotation = Quaternion.identity;
    }

    public void ChangeColor(bool isSelect)
    {
        if (this.m_ImgSprite == null)
            return;

        if (isSelect)
        {
            // Replaces the main image sprite, not m_Frame, so any image from SetImg is
            // overwritten.
            m_ImgSprite.spriteName = "frame_07_06"; // 選択されたときのフレーム
            m_ImgSprite.color = this.SELECT_COLOR;
        }
        else
        {
            m_ImgSprite.spriteName = "frame_07_01"; // デフォルト時のフレーム
            m_ImgSprite.color = this.NON_SELECT_COLOR;
        }
    }

    // 使用済みアイテムフラグをセットする
    public void SetCloseItem()
    {
        m_isCloseItem = true;
        // Greys only the name label; the image keeps its colour.
        m_NameLabel.color = this.CLOSE_ITEM_COLOR;
    }

    // 色を初期化する
    public void ResetSelectColor()
    {
        m_isCloseItem = false;
        // Restores the label to white and clears the used flag.
        m_NameLabel.color = this.NON_SELECT_COLOR;
    }
}
