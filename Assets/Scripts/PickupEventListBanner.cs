/*
 * Fills a pickup list banner with an image downloaded from the element's banner URL, or with a
 * text title when there is no URL or the download fails. SetInfo picks which path to take. The
 * image path runs as a coroutine that reports success through a callback, and a false result makes
 * the label visible again and falls back to the text setup. An atlas built from the downloaded
 * texture is flagged so that OnDestroy releases it and clears the sprite's reference.
 */
using UnityEngine;
using System.Globalization;

/// <summary>
/// ピックアップ一覧バナー用
/// </summary>
public class PickupEventListBanner : MonoBehaviour
{
    #region メンバ変数
    [SerializeField]
    private UILabel textLabel;          //文字表示ラベル
    [SerializeField]
    private UISprite spriteImage;       //スプライト画像
    private int npcNo;                  //NPC番号
    /// <summary>
    /// Set only after a downloaded image has been turned into an atlas, so OnDestroy deletes only
    /// an atlas this banner built itself.
    /// </summary>
    private bool isCloseAndDeleteAtlas; //アトラスを削除する

    private static readonly string BANNER_SPRITE_NAME = Module.gwn<string>(216625741u);
    private static readonly string BANNER_ATLAS_NAME = Module.gwo<string>(4187015244u);
    #endregion

    #region Unity Method
    /// <summary>
    /// NPC番号
    /// </summary>
    public int NpcNo { get { return npcNo; } set { npcNo = value; } }

    /// <summary>
    /// 文字バナー用セット
    /// </summary>
    /// <param name="element"></param>
    public void SetInfo(PickupEventElement element)
    {
        //画像のセットアップ
        if (false == string.IsNullOrEmpty(element.bannerImageURL))
        {
            ImageSetup(element);
        }
        //文字
        else
        {
            TextSetup(element);
        }

        // Stored after either path has started, so NpcNo is available at once even while the image
        // is still loading.
        this.npcNo = element.npcNo;
    }
    /// <summary>
    /// ImageSetup
    /// </summary>
    /// <param name="element"></param>
    private void ImageSetup (PickupEventElement element)
    {
        // Hidden up front so the label does not show over the image while it downloads; the
        // failure callback turns it back on.
        this.textLabel.gameObject.SetActive(false);

        this.StartCoroutine(this.SetBannerImage(res => 
        {
            //失敗したら文字
            if (false == res)
            {
                this.textLabel.gameObject.SetActive(true);
                this.TextSetup(element);
            }
        }, element.bannerImageURL));
    }
    /// <summary>
    /// 画像を設定する
    /// </summary>
    /// <param name="callBack"></param>
    /// <param name="bannerImageURL"></param>
    private System.Collections.IEnumerator SetBannerImage(System.Action<bool> callBack, string bannerImageURL)
    {
        if (string.IsNullOrEmpty(bannerImageURL))
        {
            callBack(false);
            yield break;
        }

        // 画像取得
        Texture2D img = null;
        string wwwError = null;

        // The callback only copies its results into locals, which are read once the yield hands
        // control back to this coroutine.
        yield return WWWUtil.LoadWWW(
            (error, texture) =>
            {
                img = texture;
                wwwError = error;
            },
            bannerImageURL,
            new byte[1],
            new System.Collections.Generic.Dictionary<string, string>()
            {
                { Module.gwp<string>(3033099841u), Module.gwo<string>(1984877223u) }
            },
            30f,
            6
        );

        // 取得できなかった
        if (wwwError != null || img == null)
        {
            callBack(false);
            yield break;
        }
        this.isCloseAndDeleteAtlas = true;

        this.spriteImage.spriteName = BANNER_SPRITE_NAME;
        // The texture becomes a one-sprite atlas under fixed names, and the local reference is
        // dropped afterwards; the atlas itself is released in OnDestroy.
        this.spriteImage.atlas = UIUtil.CreateAtlas(img, BANNER_ATLAS_NAME, BANNER_SPRITE_NAME);
        img = null;

        callBack(true);
    }
    /// <summary>
    /// 文字バナー用セットアップ
    /// </summary>
    /// <param name="element"></param>
    private void TextSetup(PickupEventElement element)
    {
        //タイトルなし
        if (true == string.IsNullOrEmpty(element.title))
        {
            // An empty title shows the default table string and returns before SetTitleSize, so
            // titleSize has no effect in that case.
            this.textLabel.text = StringTable.GetStringTable( StringTable.TableData.PICKUP_EVENT_LIST_BANNER_DEFAULT_TITLE);
            return;
        }

        //タイトルサイズが設定されていたら倍率変更
        this.SetTitleSize(element.titleSize);

        //タイトル
        this.textLabel.text = element.title;
    }
    /// <summary>
    /// 文字サイズを設定変更する
    /// </summary>
    public void SetTitleSize(string setSize)
    {
        // A null, empty or unparseable size returns without touching the transform. Parsing uses
        // the invariant culture, so "1.5" reads the same on any device locale and gives an X and Y
        // scale of 1.5; Z is left as it is.
        float size = 0;
        //文字の大きさが設定されていたら変更する
        if (false == string.IsNullOrEmpty(setSize))
        {
            //文字列変換 変換できなければ変更しない
            if (false == float.TryParse(setSize, NumberStyles.Float, CultureInfo.InvariantCulture, out size))
            {
                return;
            }
        }
        else
        {
            return;
        }

        //大きさ設定
        this.textLabel.transform.SetLocalScaleX(size);
        this.textLabel.transform.SetLocalScaleY(size);
    }
    /// <summary>
    /// 破棄時に自動で使用されているテクスチャを破棄する処理
    /// </summary>
    private void OnDestroy()
    {
        if (false == this.isCloseAndDeleteAtlas)
        {
            return;
        }

        if (null != spriteImage)
        {
            if (null != spriteImage.atlas)
            {
                // The atlas is deleted first and then the sprite's reference is nulled, so the
                // sprite does not keep pointing at a deleted atlas.
                UIUtil.DeleteAtlas(spriteImage.atlas);
            }
            spriteImage.atlas = null;
        }
    }
    #endregion
}
