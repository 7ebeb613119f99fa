/*
 * Lists every bag entry of one target item slot as scrollable rows and opens a popup for the row
 * the player picks. Awake creates the row list and loads the row prefab once. InitInfo then
 * destroys the old rows and builds one row per entry from the given select bar. After that it
 * highlights the row that matches the bar's selected ID and resets the scroll position and grid
 * layout. SelectExec hides the select menu and opens either the plain detail popup or the world
 * popup, depending on the row's quest flags. The menu is hidden and shown by toggling its children
 * rather than by destroying it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// クエストアイテム一覧メニュー（一つのターゲットアイテムのクリックしたら表示されるメニュー）
/// </summary>
public class QuestTargetItemListMenu : UiPanelControl
{
    [SerializeField] private UILabel m_titleLabel;
    [SerializeField] private UILabel m_infoLabel;
    [SerializeField] private UIDraggablePanel m_targetItemListBarPanel;
    [SerializeField] private UIGrid m_targetItemListBarGrid;

    /// <summary>
    /// Each row receives this name together with this menu's GameObject, and sends it back through
    /// SendMessage when clicked.
    /// </summary>
    private readonly string SELECT_METHOD_NAME = "OnBarClick";

    // クエスト情報
    private QuestElement m_questElement;
    /// <summary>
    /// Nullable value. It is stored as given and passed to each row and to the world popup.
    /// </summary>
    private QuestAcceptInfo? m_acceptQuestInfo;

    // アイテム一覧バーリスト
    private List<QuestTargetItemListBar> m_targetItemListBarList;

    // アイテム一覧バープレハブ
    private GameObject m_barPrefab;


    protected override void Awake()
    {
        base.Awake();

        //--- 生成
        m_targetItemListBarList = new List<QuestTargetItemListBar>();

        //--- プレハブ読込
        m_barPrefab = Resources.Load("UI/QuestTargetItem/QuestTargetItemListBar") as GameObject;

        // タイトル
        m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.UqTargetitem_0005);
        // 期間
        m_infoLabel.text = StringTable.GetStringTable(StringTable.TableData.UqTargetitem_0006);
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void InitInfo(QuestTargetItemSelectBar _selectBar, QuestElement _questElement, QuestAcceptInfo? _acceptQuestInfo)
    {
        m_questElement = _questElement;
        m_acceptQuestInfo = _acceptQuestInfo;

        // バー削除
        DeleteBar();

        // バー生成
        foreach (QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo info in _selectBar.FinishItemMultiSlotInfo.BagUniqueInfoList)
        {
            // Every row gets the same ItemElement from the slot; only the bag entry differs from
            // row to row.
            CreateBar(_selectBar.FinishItemMultiSlotInfo.ItemElement, info, m_questElement, m_acceptQuestInfo);
        }

        // バー色変更
        foreach (QuestTargetItemListBar bar in m_targetItemListBarList)
        {
            // Colors are applied only after every row exists. Each row compares its own entry ID
            // with the bar's SelectUniqueID.
            bar.ChangeColor(_selectBar.SelectUniqueID);
        }

        // パネルリセット位置
        m_targetItemListBarPanel.ResetPosition();

        // グリッドリポジション
        m_targetItemListBarGrid.Reposition();
    }

    /// <summary>
    /// バー生成
    /// </summary>
    private void CreateBar(ItemElement _itemElement, QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo _uniqueInfo, QuestElement _questElement, QuestAcceptInfo? _acceptQuestInfo)
    {
        // If the prefab failed to load, no rows are created and the list stays empty.
        if (m_barPrefab != null)
        {
            // 生成
            GameObject barObj = ChatWindowExec.CreatePreUI(m_barPrefab, m_targetItemListBarGrid.transform);
            if (barObj != null)
            {
                // Added so that dragging a row scrolls m_targetItemListBarPanel.
                UIDragPanelContents contents = barObj.AddComponent<UIDragPanelContents>();
                contents.draggablePanel = m_targetItemListBarPanel;
                QuestTargetItemListBar bar = barObj.GetComponent<QuestTargetItemListBar>();

                // 情報更新
                bar.InfoUpdate(this.gameObject, SELECT_METHOD_NAME, _itemElement, _uniqueInfo, _questElement, _acceptQuestInfo);

                // リスト追加
                m_targetItemListBarList.Add(bar);
            }
        }
    }

    /// <summary>
    /// バー削除
    /// </summary>
    private void DeleteBar()
    {
        if (m_targetItemListBarList != null)
        {
            for (int i = 0; i < m_targetItemListBarList.Count; i++)
            {
                // DestroyImmediate removes the old rows within this InitInfo call, before the new
                // rows are added and the grid is repositioned.
                UnityEngine.Object.DestroyImmediate(m_targetItemListBarList[i].gameObject);
            }

            m_targetItemListBarList.Clear();
        }
    }

    /// <summary>
    /// ウィンドウを閉じる（非表示にする）
    /// </summary>
    public void WindowOFF()
    {
        // Deactivating instead of destroying keeps the rows and the stored quest data, so WindowON
        // can show the same list again.
        CommonUtilBase.SetChildActiveRecursively(this.gameObject, false);
    }
    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    public void WindowON()
    {
        CommonUtilBase.SetChildActiveRecursively(this.gameObject, true);
    }

    /// <summary>
    /// クエストターゲットアイテム一覧バーをクリックしたときの処理
    /// </summary>
    private void SelectExec(QuestTargetItemListBar _bar)
    {
        //--- ターゲット選択メニュー隠す
        QuestTargetItemSelectMenu.instance.WindowOFF();

        //--- ワールドクエスト・イベント収集クエストの時は挙動を分ける
        if (_bar.isWorldQuest == false && _bar.isEventColQuest == false)
        {
            //--- 生成
            GameObject menuObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UI/QuestTargetItem/PopUpQuestItem");
            QuestTargetItemDetailMenu selectMenu = menuObj.GetComponent<QuestTargetItemDetailMenu>();

            // For a normal quest, the detail popup needs only the item and the chosen bag entry.
            selectMenu.InfoUpdate(_bar.ItemElement, _bar.BagUniqueInfo);
        }
        else
        {
            //--- 生成
            GameObject menuObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UI/QuestTargetItem/PopUpQuestItemWorld");
            QuestWorldItemCountMenu selectMenu = menuObj.GetComponent<QuestWorldItemCountMenu>();

            // For world and event-collection quests, the popup also gets the quest and the accept
            // info stored by InitInfo.
            selectMenu.InfoUpdate(_bar.ItemElement, _bar.BagUniqueInfo, m_questElement, m_acceptQuestInfo);
        }
    }

    /// <summary>
    /// 操作フォーカスのオブジェクトリストを返す
    /// </summary>
    public List<GameObject> GetFocusObjList()
    {
        //--- 生成
        List<GameObject> rtnObjList = new List<GameObject>();
        // The copy is sorted, so the build order of m_targetItemListBarList stays unchanged.
        List<QuestTargetItemListBar> getBarList = new List<QuestTargetItemListBar>();

        //--- バーの取得＆ソート
        getBarList.AddRange(m_targetItemListBarList);

        getBarList.Sort((QuestTargetItemListBar a, QuestTargetItemListBar b) =>
        {
            // Rows are ordered by the names that InfoUpdate gives them, such as "Avatar" or "Item"
            // followed by the ID. String.Compare compares text, not numbers, so "Item10" sorts
            // before "Item9".
            return (String.Compare(a.name, b.name));
        });

        // バーの追加
        foreach (QuestTargetItemListBar bar in getBarList)
        {
            rtnObjList.Add(bar.gameObject);
        }

        return rtnObjList;
    }
}
