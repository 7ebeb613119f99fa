/*
 * Runs the panel for setting up and opening a challenge dungeon room. Create builds the UI and
 * calls Init, which fills the labels from the dungeon element, seeds the level range and recruit
 * count, and builds the organize-type popup. Submits on the three input fields bound and
 * cross-check their values, and the create button runs MakeRoom, which checks the key item and
 * dungeon points, asks the server to open the room, and then EnterRoom moves into the map. These
 * coroutines share m_isBackKey to block the back key while requests run, and m_Result reports OK
 * or TenseiRoomBack just before the panel destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class ChallengeDungeonCreateMenu : UiPanelControl
{

    #region Unity標準

    /// <summary>
    /// Runs when the prefab is instantiated, so before Init: it hooks each input field to this
    /// panel through a UiComponentControl and builds the controller focus list.
    /// </summary>
    protected override void Awake()
    {   
        base.Awake();

        m_LimitLvMinInput.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_LimitLvMaxInput.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_RecruitCountInput.gameObject.AddComponent<UiComponentControl>().panelControll = this;

        SetFocus();
    }
    #endregion
    

    #region ローカル変数

    [SerializeField]
    private GameObject m_LeftDisp;
    [SerializeField]
    private GameObject m_RightDisp;
    [SerializeField]
    private UILabel m_LeftTitleLabel;
    [SerializeField]
    private UILabel m_RightTitleLabel;
    [SerializeField]
    private UILabel m_UseDPLabel;
    [SerializeField]
    private UILabel m_UseDPValLabel;
    [SerializeField]
    private UILabel m_KeyItemLabel;
    [SerializeField]
    private UILabel m_KeyItemValLabel;
    [SerializeField]
    private UILabel m_LimitTimeLabel;
    [SerializeField]
    private UILabel m_LimitTimeValLabel;
    [SerializeField]
    private UILabel m_JoinLabel;
    [SerializeField]
    private UILabel m_JoinValLabel;
    [SerializeField]
    private UILabel m_SupInspectionLabel;
    [SerializeField]
    private UILabel m_SupInspectionValLabel;
    [SerializeField]
    private UILabel m_DpLabel;
    [SerializeField]
    private UILabel m_DpValLabel;
    [SerializeField]
    private UILabel m_DispLabel;
    [SerializeField]
    private UILabel m_RoomNameLabel;
    [SerializeField]
    private UILabel m_LimitLvLabel;
    [SerializeField]
    private UILabel m_LimitNumLabel;
    [SerializeField]
    private GameObject m_CreateButton;
    [SerializeField]
    private GameObject m_BackButton;
    [SerializeField]
    private UILabel m_CreateButtonLabel;
    [SerializeField]
    private UILabel m_BackButtonLabel;
    [SerializeField]
    private PvPopUpList m_PopupList;
    [SerializeField]
    private InputCheck m_LimitLvMinInput;
    [SerializeField]
    private InputCheck m_LimitLvMaxInput;
    [SerializeField]
    private InputCheck m_RecruitCountInput;
    /// <summary>
    /// Four organize-type choices that are always listed; Init may put one more entry ahead of
    /// them, which shifts their popup indices by one.
    /// </summary>
    private readonly string[] PopupStrings = new[]
    {
        StringTable.GetStringTable(3685),
        StringTable.GetStringTable(3686),
        StringTable.GetStringTable(3687),
        StringTable.GetStringTable(3688),
    };
    private ChallengeDungeonElement m_ChalleDunElement;
    /// <summary>
    /// Placeholder bounds; Init overwrites both from the dungeon element and the reincarnation
    /// level cap.
    /// </summary>
    private int m_LimitMinLv = 1;
    private int m_LimitMaxLv = 100;
    /// <summary>
    /// Recruit count not counting the creator; MakeRoom sends m_Amount + 1 as the room size.
    /// </summary>
    private int m_Amount;
    private int m_StartWaitTime;
    /// <summary>
    /// False while a server request is pending; OnBackKey does nothing then.
    /// </summary>
    private bool m_isBackKey;
    private System.Action<GameConstants.WindowResult> m_Result;
    private UIFocusableComponent m_FocusCom;
    #endregion

    #region プロパティ

    /// <summary>
    /// Null when no campaign applies; otherwise it scales the DP cost and supplies the campaign id
    /// sent to the server.
    /// </summary>
    private RoutineCampaignElement campaignElement { get; set; } = null;
    #endregion


    #region static

    /// <summary>
    /// Instantiates the panel prefab under the UI root and initializes it; the callback receives
    /// the outcome before the panel is destroyed.
    /// </summary>
    public static ChallengeDungeonCreateMenu Create(System.Action<GameConstants.WindowResult> in_result,ChallengeDungeonElement in_ele,RoutineCampaignElement campaignElement)
    {
        var menu = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, "Ui_DiningPlaceMenu").GetComponent<ChallengeDungeonCreateMenu>();
        menu.Init(in_result, in_ele, campaignElement);
        return menu;
    }

    #endregion

    void Init(System.Action<GameConstants.WindowResult> in_result,ChallengeDungeonElement in_ele,RoutineCampaignElement _campaignElement)
    {
        m_Result = in_result;

        m_ChalleDunElement = in_ele;

        campaignElement = _campaignElement;

        m_LeftTitleLabel.text = m_ChalleDunElement.dungeon_name;

        m_DispLabel.text = m_ChalleDunElement.dispMessage;

        m_RoomNameLabel.text = StringTable.GetStringTable(3693);
        m_LimitLvLabel.text = StringTable.GetStringTable(3694);
        m_LimitNumLabel.text = StringTable.GetStringTable(3695);

        m_UseDPLabel.text = StringTable.GetStringTable(2930);
        //ダンジョンダイヤ変動対応
        m_UseDPValLabel.text = RoutineCampaignUtil.GetDPValueWithArrow(m_ChalleDunElement.use_dp, campaignElement);

        //鍵を参照する
        var k_item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_ChalleDunElement.key_item_no);

        m_KeyItemLabel.text = StringTable.GetStringTable(2896);
        // A key item number of 0 shows string 2897 instead of an item name, so k_item is only read
        // when a key is required.
        m_KeyItemValLabel.text = m_ChalleDunElement.key_item_no == 0 ? StringTable.GetStringTable(2897) : k_item.jpName;


        m_LimitTimeLabel.text = StringTable.GetStringTable(2920);

        // limit_time is in seconds, e.g. 5400 gives 1 hour, 30 minutes, 0 seconds for the format
        // string.
        System.TimeSpan span = System.TimeSpan.FromSeconds(m_ChalleDunElement.limit_time);

        m_LimitTimeValLabel.text = string.Format(StringTable.GetStringTable(2919), span.Hours, span.Minutes, span.Seconds);



        m_JoinLabel.text = StringTable.GetStringTable(2921);

        m_JoinValLabel.text = string.Format(StringTable.GetStringTable(2875), m_ChalleDunElement.person_num, StringTable.GetStringTable(2040));

        m_SupInspectionLabel.text = StringTable.GetStringTable(2900);
        m_SupInspectionValLabel.text = string.IsNullOrEmpty(m_ChalleDunElement.supposition_inspection) ? StringTable.GetStringTable(2897) : m_ChalleDunElement.supposition_inspection;



        m_DpLabel.text = StringTable.GetStringTable(2871);

        m_DpValLabel.text = string.Format(StringTable.GetStringTable(2885), ChallengeDungeonMenuManager.inst.TryNum, 100);


        var constData = GlobalResources.GLOBAL_RESOURCES.constData;

        var constElement = constData.Find(GameConstants.CHALLE_DUN_START_WAIT_TIME);

        // Uses the first value of the constant entry, falling back to 1800 when the entry is
        // missing.
        m_StartWaitTime = (constElement != null) ? int.Parse(constElement.value[0]) : 1800;

        m_RightDisp.SetActive(false);

        m_RightTitleLabel.text = StringTable.GetStringTable(823);

        List<string> popuptexts = new List<string>();

        // A positive dungeon level limit becomes the lowest allowed minimum level; otherwise the
        // minimum is 1.
        if (m_ChalleDunElement != null && m_ChalleDunElement.lv_limit > 0)
            m_LimitMinLv = m_ChalleDunElement.lv_limit;
        else
            m_LimitMinLv = 1;

        m_LimitMaxLv = ReincarnationUtilBase.GetMaxLevelFromReinCountMax();

        // Only dungeons open to everyone get the extra leading entry, so in guild-only lists index
        // 0 is PopupStrings[0].
        if (!m_ChalleDunElement.isGuildOnly)
            popuptexts.Add(StringTable.GetStringTable(3707));

        popuptexts.AddRange(PopupStrings);

        m_PopupList.items = popuptexts;

        // The first entry starts selected, matching the label shown on the popup.
        m_PopupList.selection = popuptexts[0];
        m_PopupList.textLabel.text = popuptexts[0];

        m_CreateButtonLabel.text = StringTable.GetStringTable(609);

        m_BackButtonLabel.text = StringTable.GetStringTable(1);

        //左の位置移動
        Vector3 createPos = m_CreateButton.transform.localPosition;
        createPos.x = -140f;
        m_CreateButton.transform.localPosition = createPos;

        //右の位置移動
        Vector3 backPos = m_BackButton.transform.localPosition;
        backPos.x = 140f;
        m_BackButton.transform.localPosition = backPos;

        // The creator takes one slot, e.g. person_num 4 gives 3 recruits; the field is prefilled
        // only when that result is above 1.
        m_Amount = m_ChalleDunElement.person_num -1;

        if(m_Amount > 1)
        {
            m_RecruitCountInput.text = m_Amount.ToString();
        }

        m_LimitLvMinInput.text = m_LimitMinLv.ToString();


        m_LimitLvMaxInput.text = m_LimitMaxLv.ToString();

        m_isBackKey = true;

        m_LeftDisp.transform.localPosition = Vector3.zero;
    }

    //入室が許可されたら入室する
    private IEnumerator MakeRoom()
    {
        bool isPossibleTry = false;

        // Stops early when the key item check fails, leaving the panel open with back enabled.
        yield return ChallengeDungeonMenuManager.inst.CheckHaveKeyItem((res) => { isPossibleTry = res; }, m_ChalleDunElement, false);

        if (!isPossibleTry)
        {
            m_isBackKey = true;
            yield break;
        }

        CommonUtilBase.CreateConnectDialog();
        m_isBackKey = false;

        int dungeonPoint = 0;

        // Reads the player's current dungeon points from the character status response.
        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((chrStat) => { dungeonPoint = chrStat.inAdventurePoint; }, new ChrStatRequestPacket());

        CommonUtilBase.DeleteConnectDialog();

        // The campaign multiplier is floored, e.g. use_dp 25 with magnification 0.5 costs 12.
        int useDp = this.campaignElement == null ? m_ChalleDunElement.use_dp : Mathf.FloorToInt(m_ChalleDunElement.use_dp * campaignElement.dpMagnification);

        // Too few points: after the repair window the caller gets OK and the panel closes without
        // creating a room.
        if (dungeonPoint < useDp)
        {
            yield return ChallengeDungeonMenuManager.inst.CreateRepairWindow(gameObject, true);
            m_Result.Invoke(GameConstants.WindowResult.OK);
            Destroy(gameObject);
            yield break;
        }

        CommonUtilBase.CreateConnectDialog();
        MapApiResult result = default(MapApiResult);

        // The selection is matched by text, so the first item equal to it gives the index.
        int organizeType = m_PopupList.items.FindIndex((item) => item == m_PopupList.selection);

        // Shifting guild-only lists by one keeps numbering the same in both cases: the leading
        // entry is 0 and PopupStrings[0] is 1.
        if (m_ChalleDunElement.isGuildOnly)
            organizeType += 1;

        int campaignId = this.campaignElement == null ? 0 : campaignElement.id;

        // Room size includes the creator; campaignId is 0 when no campaign applies.
        yield return CommonApi.ChallengeMakeRoomStart((apiResult) => { result = apiResult; }, m_Amount + 1, m_ChalleDunElement.limit_time, m_StartWaitTime, organizeType.ToString(), string.Empty, FieldVsRule.CHALLENGE_DUNGEON, 1, m_ChalleDunElement.dungeon_id, m_LimitMinLv, m_LimitMaxLv, campaignId);

        CommonUtilBase.DeleteConnectDialog();

        // On failure an error window is shown, and once it closes the panel stays open with back
        // re-enabled so the player can retry.
        if (result != MapApiResult.SUCCESS)
        {
            var second_window = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, "Ui_Window_OneButton");
            var second = second_window.AddComponent<OKWindow>();
            second.SetButtonText(StringTable.GetStringTable(10));
            second.SetText(StringTable.GetStringTable(2121), StringTable.GetStringTable(2121));
            second.SetModal();

            // Waits a frame at a time until the window's object goes inactive.
            while (second_window.activeSelf)
            {
                yield return null;
            }

            DestroyImmediate(second_window);
            m_isBackKey = true;
            yield break;
        }

        GameObject work = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, "Ui_Window_OneButton");
        var menu = work.AddComponent<OKWindow>();
        menu.SetButtonText(StringTable.GetStringTable(10));
        menu.SetText(StringTable.GetStringTable(2935), StringTable.GetStringTable(2936));
        menu.SetModal();

        while (work.activeSelf)
        {
            yield return null;
        }

        DestroyImmediate(work);

        // Set before entering so the flag is already in place when the room is joined.
        CDgnController.m_IsAuthorFirstEnter = true;

        // Organize type 1 is the first PopupStrings entry, whether or not the free entry is
        // present.
        if (organizeType == 1)
            CommonApi.ChatSay(3, StringTable.GetStringTable(3689));

        // Enters the room first, then reports OK and destroys this panel.
        yield return EnterRoom();

        m_isBackKey = true;
        m_Result.Invoke(GameConstants.WindowResult.OK);
        Destroy(gameObject);
    }

    //入室
    private IEnumerator EnterRoom()
    {
        // Stays 0 unless the list callback runs; its first argument becomes the map id passed to
        // PvpEnterMap.
        var room = 0L;

        CommonUtilBase.CreateConnectDialog();

        //戻れなくする
        m_isBackKey = false;

        // The back key is blocked only for the duration of this list request.
        yield return CommonApi.ChallengeListRoomStart((nextPageToken, rooms) => { room = nextPageToken; }, CommonApi.PvpRoomSerchOrganizeType.FULL_LEVEL);

        m_isBackKey = true;

        CommonUtilBase.DeleteConnectDialog();

        CommonApi.PvpEnterMap(room);
    }

    /// <summary>
    /// Runs as a coroutine so MakeRoom can yield on server calls and windows.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }
    private IEnumerator OnClickTask(GameObject component)
    {
        var name = component.name;

        // Buttons are told apart by GameObject name.
        if (name == m_CreateButton.name)
        {
            yield return MakeRoom();
        }
        else if (name == m_BackButton.name)
        {
            // Backing out reports TenseiRoomBack rather than OK.
            m_Result.Invoke(GameConstants.WindowResult.TenseiRoomBack);
            Destroy(gameObject);
        }
    }

    public override void OnChildSubmit(GameObject component)
    {
        // Lower bound for both level inputs: the dungeon's level limit when positive, otherwise 1.
        int amount = (m_ChalleDunElement != null && m_ChalleDunElement.lv_limit > 0) ? m_ChalleDunElement.lv_limit : 1;

        var name = component.name;

        // Fields are identified by comparing the GameObject name to the field name, so the input
        // objects must carry exactly these names.
        if (name == nameof(m_LimitLvMinInput))
        {
            // The upper bound is the reincarnation level cap; a minimum above the current maximum
            // is then pulled down, e.g. 50 with maximum 40 becomes 40.
            m_LimitMinLv = CommonUtilBase.StringToInt(amount, ReincarnationUtilBase.GetMaxLevelFromReinCountMax(), m_LimitLvMinInput.text);

            //下限値＞上限値対応
            if (m_LimitMinLv > m_LimitMaxLv)
            {
                m_LimitMinLv = m_LimitMaxLv;
            }

            // Writes the settled value back so the field shows what will be sent.
            m_LimitLvMinInput.text = m_LimitMinLv.ToString();
        }
        else if (name == nameof(m_LimitLvMaxInput))
        {
            // A maximum below the current minimum is raised to it, keeping minimum at or below
            // maximum.
            m_LimitMaxLv = CommonUtilBase.StringToInt(amount, ReincarnationUtilBase.GetMaxLevelFromReinCountMax(), m_LimitLvMaxInput.text);

            if (m_LimitMaxLv < m_LimitMinLv)
            {
                m_LimitMaxLv = m_LimitMinLv;
            }

            m_LimitLvMaxInput.text = m_LimitMaxLv.ToString();
        }
        else if (name == nameof(m_RecruitCountInput))
        {            
            // Recruits are bounded from 1 to person_num - 1, leaving the creator's slot.
            m_Amount = CommonUtilBase.StringToInt(1, m_ChalleDunElement.person_num -1, m_RecruitCountInput.text);
            m_RecruitCountInput.text = m_Amount.ToString();
        }
    }

    #region UiPanelControl

    /// <summary>
    /// Ignored while another overlay panel is open or a request has disabled back.
    /// </summary>
    public override void OnBackKey()
    {
        //遷移後の画面有無
        if (OverlayUiPanelControl.isExist)
            return;

        //戻る禁止
        if (!m_isBackKey)
            return;

        m_Result.Invoke(GameConstants.WindowResult.TenseiRoomBack);
        Destroy(gameObject);
    }

    #endregion

    #region contorooller

    /// <summary>
    /// Refreshes the try count shown each time the panel is enabled.
    /// </summary>
    private void OnEnable()
    {
        var dpText = m_DpValLabel.text = string.Format(StringTable.GetStringTable(2885), ChallengeDungeonMenuManager.inst.TryNum, 100);
        m_DpValLabel.text = dpText;

    }
    #endregion

    //コントローラのフォーカスリストボタンにフォーカスを設定(デフォルト)
    private void SetFocus()
    {
        // Vertical controller focus over the objects in the order GetFocusListObj returns them.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusListObj().ToArray(),UIFocusableComponent.OperationMode.VERTICAL,this.gameObject);
        // Submitting on the popup builds a second vertical focus list over the labels under its
        // child object, so the controller can move through its entries.
        m_FocusCom.onSubmitKeyAction = (focusedObject) =>
        {
            if (focusedObject == null)
            {
                return;
            }

            // The popup is recognised by GameObject name, so it must be named after this field.
            if (focusedObject.name == nameof(m_PopupList))
            {
                var popup = focusedObject.GetComponent<PvPopUpList>();
                var labelList = popup.mChild.GetComponentsInChildren<UILabel>();

                //新しく生成された子に対してアタッチ
                List<GameObject> goList = new List<GameObject>();
                for (int i = 0; i < labelList.Length; i++)
                {
                    var item = labelList[i];
                    goList.Add(item.gameObject);
                }
                UIFocusableComponent focusable = UIFocusableComponent.CreateAndSetFocus(goList.ToArray(),UIFocusableComponent.OperationMode.VERTICAL, popup.mChild);

            }
        };
    }

    //フォーカスリストに追加するゲームオブジェクトリストを取得する
    private List<GameObject> GetFocusListObj()
    {
        // Order sets controller navigation: back, popup, minimum, maximum, recruit count, create.
        List<GameObject> focusObjs = new List<GameObject>();

        // Button roots are taken as the grandparent of their labels, so the prefab must keep each
        // label two levels under its button.
        focusObjs.Add(m_BackButtonLabel.transform.parent.parent.gameObject);
        focusObjs.Add(m_PopupList.gameObject);
        focusObjs.Add(m_LimitLvMinInput.gameObject);
        focusObjs.Add(m_LimitLvMaxInput.gameObject);
        focusObjs.Add(m_RecruitCountInput.gameObject);
        focusObjs.Add(m_CreateButtonLabel.transform.parent.parent.gameObject);

        return focusObjs;
    }
}
