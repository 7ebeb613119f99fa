/*
 * Shows the recruitment details of one multiplayer evolution dungeon room and lets the player join
 * it or cancel. Init stores the room and starts a coroutine that loads the room details from the
 * server. The response fills the labels from the dungeon table and builds one scrollable bar for
 * each player already in the room. Every frame, Update refreshes the try count and repair time
 * texts through EvolutionDungeonMenuManager. The Join button runs a coroutine that checks the key
 * item, compares the character's dungeon points with the dungeon's DP cost and then asks the
 * server to reserve the room, entering the map on success. m_isBackKey blocks the back key while
 * that sequence runs.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EvolutionDungeonRecruitMenu : UiPanelControl
{
    /// <summary>
    /// Room summary passed to Init; its room_uid is used for the detail request, the reservation
    /// and map entry.
    /// </summary>
    private PvpRoomInfo m_RoomInfo;
    /// <summary>
    /// Bars for the players in the room, in the order of the server's player array; GetFocusObjList
    /// places them between the Cancel and Join buttons.
    /// </summary>
    private List<EvolutionDungeonMenuBar> m_BarList;
    /// <summary>
    /// Dungeon table row found from the room's mission_no in SetRoomtInfo; JoinRoom reads its key
    /// item and DP cost from it.
    /// </summary>
    private EvolutionDungeonElement m_DungeonEle;

    [SerializeField] private ScrollBarPanel m_ScrollBarPanel;
    [SerializeField] private UILabel m_LeftTitleLabel;
    [SerializeField] private UILabel m_RightTitleLabel;
    [SerializeField] private UILabel m_LimitTimeLabel;
    [SerializeField] private UILabel m_LimitTimeValLabel;
    [SerializeField] private UILabel m_JoinNumLabel;
    [SerializeField] private UILabel m_JoinNumValLabel;
    [SerializeField] private UILabel m_SupInspectionLabel;
    [SerializeField] private UILabel m_SupInspectionValLabel;
    [SerializeField] private UILabel m_TryLabel;
    [SerializeField] private UILabel m_TryRepairLabel;
    [SerializeField] private UILabel m_CancelButtonLabel;
    [SerializeField] private UILabel m_JoinButtonLabel;
    [SerializeField] private UILabel m_UseDPLabel;
    [SerializeField] private UILabel m_UseDPValLabel;
    [SerializeField] private UILabel m_KeyItemLabel;
    [SerializeField] private UILabel m_KeyItemValLabel;
    /// <summary>
    /// Click guard: set in OnChildClick only while a connecting dialog exists, and cleared again in
    /// every Update, so at most one click per frame gets through.
    /// </summary>
    private bool m_isClick;

    /// <summary>
    /// False while JoinRoom is running; each exit of that coroutine except a successful entry sets
    /// it back to true.
    /// </summary>
    private bool m_isBackKey = false;
    private UIFocusableComponent m_FocusCom;

    //--------------------------------------
    protected override void Awake()
    {
        base.Awake();
        m_BarList = new List<EvolutionDungeonMenuBar>();
        m_isClick = false;
        //テキスト設定
        SetText();
        // m_BarList must already exist here because GetFocusObjList iterates it; it is still
        // empty, so focus starts with only the Cancel and Join buttons.
        SetFocus();
        m_isBackKey = true;
    }

    /// <summary>
    /// 文字列セット
    /// </summary>
    void SetText()
    {
        m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.invite_request_content);
        m_LimitTimeLabel.text = StringTable.GetStringTable(StringTable.TableData.invite_request_time);
        m_JoinNumLabel.text = StringTable.GetStringTable(StringTable.TableData.invite_request_num);
        m_SupInspectionLabel.text = StringTable.GetStringTable(StringTable.TableData.invite_supposition);
        m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.invite_cancel_button);
        m_JoinButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.invite_do_button);
        m_UseDPLabel.text = StringTable.GetStringTable(StringTable.TableData.invite_use_dp);
        m_KeyItemLabel.text = StringTable.GetStringTable(StringTable.TableData.invite_key_item);
    }

    //--------------------------------------
    void Update()
    {
        // Resetting here limits the click block set by OnChildClick to the rest of the current
        // frame.
        m_isClick = false;
        string countText = string.Empty;
        string timeText = string.Empty;
        // Both strings are filled by reference and then copied to the try labels.
        EvolutionDungeonMenuManager.Instance.TimeUpdate(ref countText, ref timeText);
        m_TryLabel.text = countText;
        m_TryRepairLabel.text = timeText;
    }

    //-----------------------------------
    /// 情報設定
    public void Init(PvpRoomInfo info)
    {
        m_RoomInfo = info;
        // The detail request is asynchronous, so until its response arrives the panel shows only
        // the fixed texts from SetText.
        StartCoroutine(GetRoomDetailInfo(info));
    }

    //---------------------------------------------
    /// ルームデータを取得する
    IEnumerator GetRoomDetailInfo(PvpRoomInfo roomInfo)
    {
        // The connect dialog stays up for the whole request; if the callback gets no value, no
        // labels are filled and no bars are created.
        CommonUtilBase.CreateConnectDialog();

        yield return CommonApi.PvpGetRoomDetailStart
        (
            (arg1) =>
            {
                if (arg1.HasValue)
                {
                    SetRoomtInfo(arg1.Value, roomInfo);
                }
            },
            roomInfo.room_uid
        );

        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    ///  ウインドウデータ設定
    /// </summary>
    /// <param name="detInfo"></param>
    private void SetRoomtInfo(PvpRoomDetailInfo detInfo, PvpRoomInfo roomInfo)
    {
        m_DungeonEle = GlobalResources.GLOBAL_RESOURCES.evoDungeonData.find(roomInfo.mission_no);
        //テキスト更新
        m_LeftTitleLabel.text = m_DungeonEle.dungeon_name;

        // TimeSpan.Hours leaves out whole days, and the fields are not zero-padded: 5400 seconds
        // shows as "1:30:0".
        TimeSpan t = TimeSpan.FromSeconds(m_DungeonEle.limit_time);
        m_LimitTimeValLabel.text = string.Format(("{0}:{1}:{2}"), t.Hours, t.Minutes, t.Seconds);
        m_JoinNumValLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.invite_request_num_val),
            m_DungeonEle.person_num);
        // An empty inspection value falls back to the table's not-set text.
        m_SupInspectionValLabel.text = string.IsNullOrEmpty(m_DungeonEle.supposition_inspection) ? StringTable.GetStringTable(StringTable.TableData.invite_no_set) : m_DungeonEle.supposition_inspection;
        m_UseDPValLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.invite_use_dp_val), m_DungeonEle.use_dp);

        // Not-set is the default. It is replaced by the item name only when a key item number is
        // set and the consume type is miracle_key; other consume types keep the default.
        m_KeyItemValLabel.text = StringTable.GetStringTable(StringTable.TableData.invite_no_set);
        if (m_DungeonEle.key_item_no != 0)
        {
            if (m_DungeonEle.consumeType == EvolutionDungeonElement.ConsumeType.miracle_key)
            {
                ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_DungeonEle.key_item_no);
                m_KeyItemValLabel.text = element.jpName;
            }
        }

        //バー作成
        CreateBar(detInfo.playerInfoS);
    }

    /// <summary>
    /// バー作成
    /// </summary>
    /// <param name="playerInfoAry"></param>
    private void CreateBar(PvpRoomPalyerInfo[] playerInfoAry)
    {
        // Only the list is cleared here; bar objects already on the scroll panel are removed by
        // BarDestroy.
        m_BarList.Clear();
        PvpRoomPalyerInfo info = new PvpRoomPalyerInfo();

        for (int i = 0; i < playerInfoAry.Length; i++)
        {
            info = playerInfoAry[i];
            // Each player gets a new bar instantiated from the prefab path under the UI root.
            EvolutionDungeonMenuBar bar =
                CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, "menu/Category/MultipleClearMenu/RecuriWindowBar",
                    true).GetComponent<EvolutionDungeonMenuBar>();

            string job = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(info.feature_no);
            bar.NameLabel.text = string.Format(("{0}  LV.{1}　{2}"), info.name, info.base_lv, job);
            bar.SetCategoryTag(EvolutionDungeonElement.Tag.none);
            m_ScrollBarPanel.AddBar(bar.gameObject, null);
            m_BarList.Add(bar);
        }

        // The scroll position is reset after all bars have been added.
        m_ScrollBarPanel.ScrollReset(false);

        // The focus parts are rebuilt so that the new bars become focusable between Cancel and
        // Join.
        m_FocusCom.SetParts(GetFocusObjList(), false);
    }

    /// <summary>
    /// バー破棄
    /// </summary>
    private void BarDestroy()
    {
        m_BarList.Clear();
        m_ScrollBarPanel.AllBarDestroy();
    }

    /// <summary>
    /// 子オブジェクトクリック
    /// </summary>
    /// <param name="component"></param>
    public override void OnChildClick(GameObject component)
    {
        if (!m_isClick)
        {
            String arg = component.name;
            // Children are matched by GameObject name; clicks on any other child, such as a player
            // bar, do nothing here.
            if (arg == "JoinButton")
            {
                ClickOKButton();
            }

            if (arg == "CancelButton")
            {
                ClickCancel();
            }
            
            // The guard is set only when a connecting dialog is open, that is, after a button has
            // started a server request.
            if (ConnectingDialogBase.Inst != null)
            {
                m_isClick = true;
            }
        }
    }

    /// <summary>
    /// バックキー
    /// </summary>
    public override void OnBackKey()
    {
        // Ignored while the join sequence is in progress, so the panel cannot be cancelled
        // mid-request.
        if (m_isBackKey == false)
        {
            return;
        }

        ClickCancel();
    }

    /// <summary>
    /// OKボタンクリック
    /// </summary>
    private void ClickOKButton()
    {
        StartCoroutine(JoinRoom());
    }

    //-------------------------------------
    private IEnumerator JoinRoom()
    {
        m_isBackKey = false;

        bool isPossibleTry = false;
        // The manager reports through the callback whether a try is possible; if it is not, the
        // back key is re-enabled and nothing is sent.
        yield return EvolutionDungeonMenuManager.Instance.CheckHaveKeyItem((res) => {
                isPossibleTry = res;
            },
            m_DungeonEle, true
        );
        if (!isPossibleTry)
        {
            m_isBackKey = true;
            yield break;
        }

        //貢献ポイント取得通信リクエスト
        CommonUtilBase.CreateConnectDialog();
        int dungeonPoint = 0;
        // The character's current dungeon points come from inAdventurePoint in the status
        // response.
        yield return NetManager.inst.ExchangePacket((ChrStatResponsePacket obj) =>
        {
            dungeonPoint = obj.inAdventurePoint;
        }, new ChrStatRequestPacket());

        // For example, a cost of 30 against 20 points takes this branch. Without a repair item the
        // panel is hidden and a message is shown; after it closes, the AC shop purchase menu opens
        // only if both platform settings and AcShopManager allow the shop.
        if (m_DungeonEle.use_dp > dungeonPoint)
        {
            CommonUtilBase.DeleteConnectDialog();
            if (EvolutionDungeonMenuManager.Instance.IsHaveRepairItem() == false)
            {
                gameObject.SetActive(false);
                yield return OkWindowExec.Create(
                    (flag) =>
                    {
                        if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop == false)
                        {
                            if (AcShopManager.ignore_ac_shop == false)
                            {
                                AcShopItemBuyMenu.Create(((_res, _bag) =>
                                {
                                    // A cancelled or failed purchase shows this panel again; a
                                    // completed one switches to the DP repair window with the
                                    // returned bag.
                                    if (_res == false)
                                    {
                                        gameObject.SetActive(true);
                                        return;
                                    }
                                    EvolutionDungeonMenuManager.Instance.ChangeDPRepairUseWindow(_bag);
                                }), AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdDungeonPoint,
                                    IndividualWebItemBuyDialog.ProductSituationCodeType.dp_repair,
                                    StringTable.GetStringTable(StringTable.TableData.rec_dp_title));
                            }
                        }
                    },StringTable.GetStringTable(StringTable.TableData.rec_dp_title),
                    StringTable.GetStringTable(StringTable.TableData.rec_dp_massage));
                // The bars are destroyed as soon as the message coroutine returns.
                BarDestroy();
                yield break;
            }

            // With a repair item available, the try-fail window is shown instead of the shop.
            BarDestroy();
            EvolutionDungeonMenuManager.Instance.ChangeTryFailWindow(null, gameObject, true);
            m_isBackKey = true;
            yield break;
        }

        PvpReserveResponsePacket response = null;
        yield return CommonApi.PvpReserveStart((obj) =>
        {
            response = obj;
        }, m_RoomInfo.room_uid);
        CommonUtilBase.DeleteConnectDialog();

        // The reservation result selects one of three outcomes: enter the map, report a character
        // already in a room, or report a general failure.
        ServerApiResult result = response.result;
        if (result == ServerApiResult.OK)
        {
            // The current channel field is recorded as the last entered field before moving into
            // the dungeon map.
            NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;

            CommonApi.PvpEnterMap(m_RoomInfo.room_uid);
            EvolutionDungeonMenuManager.Instance.AllClose();
        }
        else if (result == ServerApiResult.CharacterIsAlready)
        {
            // The server returns the number of the character that already holds an entry, and its
            // name is looked up for the message.
            Int32 statusCharaNo = response.deplicateEntryCharacterNo;
            var ccharacter = CharacterSelectWindow.FindCharacter(statusCharaNo);
            var webControl = OkWindowExec.Create(
                (res) =>
                {
                    return;
                },
                StringTable.GetStringTable(StringTable.TableData.acc_belonging_room_title),
                string.Format(StringTable.GetStringTable(StringTable.TableData.acc_belonging_room_text),
                    statusCharaNo, ccharacter.inCharaName),
                UIWidget.Pivot.Left);

            //ウインドウが閉じるまで待機
            while (webControl != null)
            {
                // Waits one frame at a time until the message window reference becomes null.
                yield return null;
            }

            m_isBackKey = true;
        }
        else
        {
            // Any other result shows a modal failure window and waits until it is hidden, then
            // destroys it and the bars.
            OKWindow window = OKWindow.Create();
            window.SetModal();
            window.SetText(
                StringTable.GetStringTable(StringTable.TableData.invite_join_failed_title),
                StringTable.GetStringTable(StringTable.TableData.invite_join_failed_text));
            window.SetButtonText(StringTable.GetStringTable(StringTable.TableData.acc_return));

            //ウインドウが閉じるまで待機
            while (window.gameObject.activeSelf)
            {
                yield return null;
            }

            Destroy(window.gameObject);
            m_isBackKey = true;
            BarDestroy();
        }
    }

    /// <summary>
    /// キャンセルクリック
    /// </summary>
    private void ClickCancel()
    {
        // The bars are removed before the manager switches back to the main window.
        BarDestroy();
        EvolutionDungeonMenuManager.Instance.ChangeMainWindow(true);
    }

    //---------------------------------------
    /// <summary>
    /// フォーカス設定
    /// </summary>
    private void SetFocus()
    {
        // Focus moves vertically through Cancel, any bars, and then Join.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(),
            UIFocusableComponent.OperationMode.VERTICAL_PRIORITY, gameObject);
    }

    /// <summary>
    /// フォーカス対象リスト(ボタンだけ)作成
    /// </summary>
    /// <returns>フォーカス対象リスト</returns>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> list = new List<GameObject>();
        // Each button is found as the parent object of its label.
        list.Add(m_CancelButtonLabel.transform.parent.gameObject);

        foreach (EvolutionDungeonMenuBar bar in m_BarList)
        {
            list.Add(bar.gameObject);
        }
        list.Add(m_JoinButtonLabel.transform.parent.gameObject);

        return list;
    }
}
