/*
 * Fills in and drives the pop-up that reports a newly made item and offers two follow-up buttons.
 * Create builds the window from its prefab and stores the caller's callback. Awake then fills in
 * the fixed button texts, sets up the rank display, sets keyboard focus and makes the item icon.
 * The caller next calls LabelSet to fill in the item data. It may then call WindowReposition to
 * make room for a tall message, and CategoryButtonOff or OneMoreButtonOff to leave a single
 * centred button. A button click or the back key reports a WindowResult through the callback and
 * then destroys the window at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 錬成成功ウィンドウの操作クラス
/// </summary>
public class CreateSuccessWindow : UiPanelControl
{
    /// <summary>
    /// 大きいサイズのテキスト幅
    /// </summary>
    const float TEXT_LIMIT_SIZE_Y = 75.0f;

    /// <summary>
    /// タイトルラベル
    /// </summary>
    [SerializeField]
    private UILabel TitleLabel;

    /// <summary>
    /// 説明ラベル
    /// </summary>
    [SerializeField]
    private UILabel MessageLabel;

    /// <summary>
    /// アイテム名ラベル
    /// </summary>
    [SerializeField]
    private UILabel ItemNameLabel;

    /// <summary>
    /// もう一回ボタンラベル
    /// </summary>
    [SerializeField]
    private UILabel OneMoreButtonLabel;

    /// <summary>
    /// カテゴリーに戻るボタンラベル
    /// </summary>
    [SerializeField]
    private UILabel CategoryButtonLabel;

    /// <summary>
    /// アイテムアイコン
    /// </summary>
    [SerializeField]
    private UISprite ItemTexture;

    /// <summary>
    /// フレーム
    /// </summary>
    [SerializeField]
    private UISprite FrameTexture;

    /// <summary>
    /// 背景テクスチャ
    /// </summary>
    [SerializeField]
    private UISlicedSprite Background;

    /// <summary>
    /// Frame1012の全体バー
    /// アイコン画像、入手数、調整等を行う
    /// </summary>
    [SerializeField]
    private Transform ItemBar;

    /// <summary>
    /// もう一回ボタンのTransform
    /// 表示位置を変えられるように
    /// </summary>
    [SerializeField]
    private Transform OneMoreButtonTr;

    /// <summary>
    /// カテゴリーに戻るボタンTransform
    /// </summary>
    [SerializeField]
    private Transform CategoryButtonTr;

    /// <summary>
    /// タイトルバー
    /// タイトルの近くにありメッセージが2行改行された場合、
    /// 見た目の都合上下に下げる必要があるので
    /// </summary>
    [SerializeField]
    private Transform TitleBar;

    /// <summary>
    /// エレメントアイコン
    /// </summary>
    [SerializeField]
    private UISprite m_ElementIcon;

    /// <summary>
    /// レアリティ表示のルート
    /// </summary>
    [SerializeField]
    UIGrid m_RankRoot;

    /// <summary>
    /// アイテム数とエレメント数のスラッシュ記号
    /// </summary>
    [SerializeField]
    UILabel m_SlashLabel;

    /// <summary>
    /// アイテムアイコン表示ルート
    /// </summary>
    [SerializeField]
    private Transform itemIconRoot;

    /// <summary>
    /// 共通部品の操作クラス
    /// </summary>
    ItemBarCommonParts CommonParts;

    /// <summary>
    /// 結果受け取り
    /// </summary>
    private Action<GameConstants.WindowResult> result;

    /// <summary>
    /// Created once in Awake under itemIconRoot; LabelSet only updates its contents, so the window
    /// can be reused without making new icons.
    /// </summary>
    private ItemIcon itemIcon;

    /// <summary>
    /// もう一回ボタンのラベルテキスト
    /// </summary>
    public string OneMoreButtonLabeltext { set { OneMoreButtonLabel.text = value; } }


    /// <summary>
    /// 生成
    /// </summary>
    public static CreateSuccessWindow Create(Action<GameConstants.WindowResult> res)
    {
        // The callback is stored only after CreateUi returns, so it is not yet set while the
        // component's Awake runs.
        var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.CREATESUCCESS_PATH).GetComponent<CreateSuccessWindow>();
        window.result = res;
        return window;
    }

    /// <summary>
    /// The base Awake runs first, then the fixed button texts are set. SetFocus needs both button
    /// labels assigned, because it uses their parent objects as the buttons.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        OneMoreButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CREATE_2S);
        CategoryButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CREATE_2S_1);

        CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);

        // Starts hidden; LabelSet shows it only for items that have a fixed element.
        m_ElementIcon.enabled = false;

        SetFocus();

        // The icon is parented to itemIconRoot, so it takes that root's place in the layout.
        itemIcon = ItemIcon.Create(itemIconRoot);
    }

    /// <summary>
    /// ラベルの設定
    /// すべて上書きは行わず、それぞれ必要な箇所だけ変更する感じで
    /// 　※複製で使いまわすため
    /// </summary>
    /// <param name="title">タイトル文言</param>
    /// <param name="message">説明文言</param>
    /// <param name="productItem">生産対象となるアイテム情報クラス</param>
    /// <param name="productNum">アイテムの所持数</param>
    public void LabelSet(string title, string message, ItemElement productItem, int productNum)
    {
        TitleLabel.text = title;
        // The message text is inserted at {0}. For example, with message "3" the label reads the
        // RECORD_06 text, then "3", a space, the item's jpName and the CREATE_7S_1 text.
        MessageLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.RECORD_06) + "{0}" + " " + productItem.jpName + StringTable.GetStringTable(StringTable.TableData.CREATE_7S_1), message);
        // The count is appended straight after the CREATE_7S_2 text, e.g. name + separator + "5".
        ItemNameLabel.text = productItem.jpName + StringTable.GetStringTable(StringTable.TableData.CREATE_7S_2) + productNum;

        itemIcon.SetItemInfo(productItem);

        CommonParts.SetInfo(productItem, false);

        // 属性取得
        ItemElementFixEquipElement fixEquipElement = productItem.GetElementFixEquipElement();

        // When there is no fixed element, the icon is disabled explicitly. Otherwise a reused
        // window would keep showing the previous item's element.
        if (fixEquipElement != null)
        {
            m_ElementIcon.enabled = true;
            m_ElementIcon.spriteName = fixEquipElement.GetElementIconPath();
        }
        else
        {
            m_ElementIcon.enabled = false;
        }
    }

    /// <summary>
    /// ウィンドウの表示位置を調整する
    /// </summary>
    public void WindowReposition()
    {
        float relativeSizeTextSubtraction;

        // The message's displayed height is its relative size times its vertical scale. The layout
        // changes only when this height exceeds TEXT_LIMIT_SIZE_Y (75).
        float messageFontLimitWidth = MessageLabel.relativeSize.y * MessageLabel.transform.localScale.y;
        // 本来は2.0。だが上下に均等に伸縮しているかを確認したのでそのように設定
        if(messageFontLimitWidth > TEXT_LIMIT_SIZE_Y)
        {
            // Half of the excess height is used, because the layout grows up and down by the same
            // amount. For example, a height of 95 gives an excess of 20 and a shift of 10. The
            // background's y scale grows by 10, the title, title bar and message move up 10, and
            // the item bar and both buttons move down 10.
            relativeSizeTextSubtraction = (messageFontLimitWidth - TEXT_LIMIT_SIZE_Y) * 0.5f;

            // 背景を差に合わせて広げて
            Vector3 backgroundScale = Background.transform.localScale;
            // Each step adds the shift to the current scale or position, so every call to
            // WindowReposition applies the offsets again.
            Background.transform.localScale = new Vector3(backgroundScale.x,backgroundScale.y + relativeSizeTextSubtraction, backgroundScale.z);

            // 各テキストも差に合わせて上に上げる感じで
            Vector3 titleLabelPos = TitleLabel.transform.localPosition;
            TitleLabel.transform.localPosition = new Vector3(titleLabelPos.x, titleLabelPos.y + relativeSizeTextSubtraction, titleLabelPos.z);    //TITLE
            
            titleLabelPos = TitleBar.localPosition;
            TitleBar.localPosition = new Vector3(titleLabelPos.x, titleLabelPos.y + relativeSizeTextSubtraction, titleLabelPos.z);              //TitleBar
            
            titleLabelPos = MessageLabel.transform.localPosition;
            MessageLabel.transform.localPosition = new Vector3(titleLabelPos.x, titleLabelPos.y + relativeSizeTextSubtraction, titleLabelPos.z);//MessageLabel

            titleLabelPos = ItemBar.localPosition;
            ItemBar.localPosition = new Vector3(titleLabelPos.x, titleLabelPos.y - relativeSizeTextSubtraction, titleLabelPos.z);              //ItemBar

            titleLabelPos = OneMoreButtonTr.localPosition;
            OneMoreButtonTr.localPosition = new Vector3(titleLabelPos.x, titleLabelPos.y - relativeSizeTextSubtraction, titleLabelPos.z);      //OneMoreButtonBar

            titleLabelPos = CategoryButtonTr.localPosition;
            CategoryButtonTr.localPosition = new Vector3(titleLabelPos.x, titleLabelPos.y - relativeSizeTextSubtraction, titleLabelPos.z);      //CategoryButtonBar
        }
    }

    /// <summary>
    /// カテゴリーに戻るボタンの非アクティブ化
    /// </summary>
    public void CategoryButtonOff()
    {
        // Only x is reset to 0, which centres the remaining button while keeping any vertical
        // shift that WindowReposition already applied.
        CategoryButtonTr.gameObject.SetActive(false);

        Vector3 oneMoreButtonPos = OneMoreButtonTr.localPosition;
        OneMoreButtonTr.localPosition = new Vector3(0.0f, oneMoreButtonPos.y, oneMoreButtonPos.z);
    }

    /// <summary>
    /// もう一回ボタンの非アクティブ化
    /// </summary>
    public void OneMoreButtonOff()
    {
        // This mirrors CategoryButtonOff: the category button keeps its y and z but moves to x =
        // 0.
        OneMoreButtonTr.gameObject.SetActive(false);

        Vector3 categoryButtonPos = CategoryButtonTr.localPosition;
        CategoryButtonTr.localPosition = new Vector3(0.0f, categoryButtonPos.y, categoryButtonPos.z);
    }

    /// <summary>
    /// ボタン押下時の処理
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        // 名前の切り分け
        var targetName = component.name;

        // もう一回ボタンを押した
        if (targetName == GameConstants.CREATESUCCESS_ONEMORE_PATH)
        {
            // コールバック
            result(GameConstants.WindowResult.ButtonOne);

            // The callback runs before the window is destroyed, so it can still read the window's
            // state. Clicks whose object name matches neither button path are ignored.
            DestroyImmediate(gameObject);
        }

        // カテゴリに戻るボタンを押した
        if (targetName == GameConstants.CREATESUCCESS_CATEGORY_PATH)
        {
            // コールバック
            result(GameConstants.WindowResult.ButtonTwo);

            // Reports ButtonTwo, the only path that does, and then removes the window at once.
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// バック処理
    /// </summary>
    public override void OnBackKey()
    {
        // コールバック
        result(GameConstants.WindowResult.ButtonOne);

        // The back key reports the same ButtonOne result as the one-more button.
        DestroyImmediate(gameObject);
    }
    #region private method

    /// <summary>
    /// ボタンフォーカスの設定
    /// </summary>
    void SetFocus()
    {
        // The focusable buttons are the parents of the two button labels, added in the order
        // one-more first, then category.
        List<GameObject> buttons = new List<GameObject>();

        buttons.Add(OneMoreButtonLabel.transform.parent.gameObject);
        buttons.Add(CategoryButtonLabel.transform.parent.gameObject);

        // The window's own gameObject is passed along with the two buttons and the AbsoluteX mode.
        UIFocusableComponent.CreateAndSetFocus(buttons.ToArray(), UIFocusableComponent.OperationMode.AbsoluteX, gameObject);
    }
    #endregion private method
}
