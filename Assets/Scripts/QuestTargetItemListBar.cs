/*
 * Shows one row of the target item list: an item plus one bag entry for it. InfoUpdate stores the
 * click receiver, the method name, the item, the entry and the quest's world and event-collection
 * flags, then fills the labels and sprites. It also renames the GameObject from the entry, which
 * the owning list later uses to sort rows. A click sends the stored method name to the receiver,
 * with this row as the argument. ChangeColor highlights the row only when its entry's unique ID
 * matches the selected ID.
 */
using UnityEngine;


/// <summary>
/// クエストターゲットアイテム一覧バー
/// </summary>
public class QuestTargetItemListBar : MonoBehaviour
{
    [SerializeField] private UILabel m_itemNameLabel;
    [SerializeField] private UILabel m_itemEffectLabel;
    [SerializeField] private UISlicedSprite m_backSprite;
    [SerializeField] private UISprite m_itemSprite;
    [SerializeField] private UISprite m_frameSprite;
    [SerializeField] private UISprite m_elementIcon;
    [SerializeField] private UIGrid m_rankRoot;
    [SerializeField] private UILabel m_slashLabel;

    // イベントオブジェクト
    private GameObject m_eventObj;
    // イベント名
    private string m_eventName = string.Empty;

    // パネル情報
    private ItemElement m_itemElement;
    /// <summary>
    /// Exposed through BagUniqueInfo so that the owning menu can open a popup for exactly this
    /// entry after a click.
    /// </summary>
    private QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo m_uniqueInfo;

    // ワールドクエストか
    private bool m_worldQuest;
    // イベント収集クエストか
    private bool m_eventColQuest;

    // 定属性
    protected ItemBarCommonParts CommonParts;


    /// <summary>
    /// アイテム
    /// </summary>
    public ItemElement ItemElement
    {
        get { return m_itemElement; }
    }

    /// <summary>
    /// 選択したアイテムの一意ID
    /// </summary>
    public QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo BagUniqueInfo
    {
        get { return m_uniqueInfo; }
    }

    /// <summary>
    /// ワールドクエストか
    /// </summary>
    public bool isWorldQuest
    {
        get { return m_worldQuest; }
    }

    /// <summary>
    /// イベント収集クエスト
    /// </summary>
    public bool isEventColQuest
    {
        get { return m_eventColQuest; }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        // ランク表示
        CommonParts.GetRankIcon(m_rankRoot, m_slashLabel);
    }

    /// <summary>
    /// 情報更新
    /// </summary>
    public void InfoUpdate(GameObject _eventObj, string _eventName, ItemElement _itemElement, QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo _uniqueInfo, QuestElement _questElement, QuestAcceptInfo? _acceptQuestInfo)
    {
        m_eventObj = _eventObj;
        m_eventName = _eventName;
        m_itemElement = _itemElement;
        m_uniqueInfo = _uniqueInfo;
        m_worldQuest = _questElement.isWorldQuest;
        // These two flags choose which effect text is built below. Through isWorldQuest and
        // isEventColQuest, they also let the list menu choose which popup to open.
        m_eventColQuest = _questElement.isEventColQuest;

        // アイテム名
        m_itemNameLabel.text = QuestUtil.ConvertTargetItemName(m_itemElement, m_uniqueInfo);

        // 属性アイコン
        m_elementIcon.enabled = (m_uniqueInfo.ElementIconPath != string.Empty);
        // In this row the sprite name is assigned directly, while the detail popup loads the same
        // path through AtlasResources.
        m_elementIcon.spriteName = m_uniqueInfo.ElementIconPath;

        // アイテム画像
        AtlasResources.inst.SetItemSpriteAtlas(m_itemSprite, m_itemElement.iconPath);

        // 特性
        if (m_worldQuest == false && m_eventColQuest == false)
        {
            m_itemEffectLabel.text = QuestUtil.ConvertTargetItemListEffect(m_itemElement, m_uniqueInfo);
        }
        else
        {
            // For world or event-collection quests, the conversion also receives the quest and the
            // nullable accept info passed in by the list menu.
            m_itemEffectLabel.text = QuestUtil.ConvertWorldTargetItemListEffect(m_itemElement, m_uniqueInfo, _questElement, _acceptQuestInfo);
        }

        // 枠
        m_frameSprite.spriteName = ((m_itemElement.isAvatarWeapon == true || m_itemElement.isAvatarArmor == true) == true) ? QuestUtil.WEAPON_ARMOR : QuestUtil.NORMAL_ITEM;

        // 所持数
        CommonParts.SetInfoEx(m_uniqueInfo);


        // 名前
        this.gameObject.name = ((m_uniqueInfo.isGarage == true) ? "Avatar" : "Item") + m_uniqueInfo.UniqueID.ToString();
    }

    /// <summary>
    /// 色変更
    /// </summary>
    public void ChangeColor(long _selectUniqueID)
    {
        // The highlight flag is true only on an exact ID match. For example, with a selected ID of
        // 42, only the row whose UniqueID is 42 is highlighted.
        QuestUtil.ChangeBarSpriteColor(((m_uniqueInfo.UniqueID == _selectUniqueID) ? true : false), m_backSprite);
    }

    /// <summary>
    /// クリック時処理
    /// </summary>
    private void OnClick()
    {
        // The receiver stays null until InfoUpdate has run, so clicks before then are ignored.
        if (m_eventObj != null)
        {
            // With DontRequireReceiver, no error is raised if no component on the receiver has a
            // method with this name.
            m_eventObj.SendMessage(m_eventName, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
