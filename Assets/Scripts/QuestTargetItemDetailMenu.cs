/*
 * Shows the detail popup for one bag entry of a quest target item and lets the player either
 * choose that entry or go back. Awake fills the fixed labels and sets up focus over the select and
 * back buttons. InfoUpdate must then be called with the item and its bag entry, which it stores
 * and renders. Clicks on child buttons run through a coroutine. "Select" passes the stored entry's
 * unique ID to the select menu singleton, and both buttons and the back key close through
 * WindowClose, which refreshes that menu and destroys this popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// クエストターゲットアイテム詳細メニュー
/// </summary>
public class QuestTargetItemDetailMenu : UiPanelControl
{
    [SerializeField] private UILabel m_titleLabel;
    [SerializeField] private UILabel m_infoLabel;
    [SerializeField] private UILabel m_selectLabel;
    [SerializeField] private UILabel m_backLabel;
    [SerializeField] private UILabel m_itemNameLabel;
    [SerializeField] private UILabel m_itemEffectLabel;
    [SerializeField] private UISprite m_itemSprite;
    [SerializeField] private UISprite m_frameSprite;
    [SerializeField] private UILabel m_itemDetailLabel;
    [SerializeField] private UISprite m_elementIcon;
    [SerializeField] private UIGrid m_rankRoot;
    [SerializeField] private UILabel m_slashLabel;

    // パネル情報
    private ItemElement m_itemElement;
    /// <summary>
    /// Set by InfoUpdate and read by OnClickTask when Select is pressed, so InfoUpdate has to run
    /// before any click is handled.
    /// </summary>
    private QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo m_uniqueInfo;


    // 定属性
    protected ItemBarCommonParts CommonParts;


    protected override void Awake()
    {
        base.Awake();

        // タイトル
        m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.UqTargetitem_0008);

        // 届け先
        m_infoLabel.text = StringTable.GetStringTable(StringTable.TableData.UqTargetitem_0009);

        // 選択する
        m_selectLabel.text = StringTable.GetStringTable(StringTable.TableData.UqTargetitem_0010);

        // 戻る
        m_backLabel.text = StringTable.GetStringTable(StringTable.TableData.UqTargetitem_0011);

        // 操作フォーカス変更
        SetFocus();
    }

    /// <summary>
    /// 情報更新
    /// </summary>
    public void InfoUpdate(ItemElement _itemElement, QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo _uniqueInfo)
    {
        m_itemElement = _itemElement;
        m_uniqueInfo = _uniqueInfo;

        // ランク表示
        CommonParts.GetRankIcon(m_rankRoot, m_slashLabel);

        // アイテム名
        m_itemNameLabel.text = QuestUtil.ConvertTargetItemName(m_itemElement, m_uniqueInfo);

        // 属性アイコン
        m_elementIcon.enabled = (m_uniqueInfo.ElementIconPath != string.Empty);
        // The icon is disabled when the path is empty, but the atlas call still runs with that
        // same path.
        AtlasResources.inst.SetItemSpriteAtlas(m_elementIcon, m_uniqueInfo.ElementIconPath);

        // アイテム画像
        AtlasResources.inst.SetItemSpriteAtlas(m_itemSprite, m_itemElement.iconPath);

        // 特性
        m_itemEffectLabel.text = QuestUtil.ConvertTargetItemListEffect(m_itemElement, m_uniqueInfo);

        // 枠
        m_frameSprite.enabled = (m_itemElement.isAvatarWeapon == true || m_itemElement.isAvatarArmor == true);

        // 説明
        m_itemDetailLabel.text = QuestUtil.ConvertTargetItemDetail(m_uniqueInfo);

        // 所持数
        CommonParts.SetInfoEx(m_uniqueInfo);
    }

    /// <summary>
    /// ウィンドウを閉じる
    /// </summary>
    private void WindowClose()
    {
        //--- 選択バー表示更新
        QuestTargetItemSelectMenu.instance.SelectUpdate();

        // Every close path goes through here: the back button, the select button and the back key.
        // The select menu's bars are refreshed first, and then the whole popup object is
        // destroyed.
        Destroy(this.gameObject);
    }



    /// <summary>
    /// 子コンポーネントのクリック
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }
    /// <summary>
    /// クリック時処理
    /// </summary>
    private IEnumerator OnClickTask(GameObject component)
    {
        // Buttons are told apart by the clicked GameObject's name. Any name other than "Back" or
        // "Select" does nothing, and the coroutine simply ends.
        string clickName = component.name;

        //--- 戻る
        if (clickName == "Back")
        {
            // 押下時
            UI_DEF.setButtonPush();

            // 終了
            WindowClose();

            yield break;
        }

        //--- 選択する
        if (clickName == "Select")
        {
            // 押下時
            UI_DEF.setButtonPush();

            // The choice is recorded before WindowClose runs, so the SelectUpdate call inside it
            // already sees the new unique ID.
            QuestTargetItemSelectMenu.instance.SelectUniqueID(m_uniqueInfo.UniqueID);

            // 終了
            WindowClose();
            yield break;
        }
    }

    /// <summary>
    /// 戻る
    /// </summary>
    public override void OnBackKey()
    {
        // 終了
        WindowClose();
    }

    /// <summary>
    /// フォーカスの制御を行う
    /// </summary>
    private void SetFocus()
    {
        // The focus targets are the parents of the select and back labels, meaning the button
        // objects rather than the labels themselves, in the order they are added.
        List<GameObject> focusObj = new List<GameObject>();

        focusObj.Add(this.transform.Find("").gameObject);

        // 選択するボタン
        focusObj.Add(m_selectLabel.transform.parent.gameObject);

        // 戻るボタン
        focusObj.Add(m_backLabel.transform.parent.gameObject);

        // メニューのフォーカスを変更
        UIFocusableComponent.CreateAndSetFocus(focusObj.ToArray(), UIFocusableComponent.OperationMode.Menu, this.gameObject);
    }

}
