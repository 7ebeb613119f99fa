/*
 * Shows the guild room creation dialog. It reads the required guild rank and guild points from
 * constant data, fetches the guild's info from the server, and fills the labels with the
 * requirements and current values. Create instantiates the panel and stores the result callback.
 * Awake fills the static text, hides every label and starts Initialize, which shows the labels
 * again once the data arrives. The create button is disabled unless the player is leader or
 * sub-leader and both requirements are met. Create and Back each report a result through the
 * callback and then destroy the panel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

// ギルドルーム設立
public class GuildRoomCreateExec : UiPanelControl
{
    /// --------------------------------------------------------------------
    /// 定数
    /// --------------------------------------------------------------------
    // オフ状態のボタン色
    private readonly Color32 OFF_BUTTON_COLOR = new Color32(141, 141, 141, 255);
    // OFF状態のラベル色
    private readonly string OFF_LABEL_COLOR = "[8D8DFF]";
    /// ラベル名
    private enum LABEL_NAME
    {
        /// <summary>
        /// Values index m_wordingLabels, so the inspector array must list its labels in this order;
        /// MAX is not used as an index here.
        /// </summary>
        WINDOW_TITLE = 0,           // ウィンドウタイトル
        EXPLANATION_1_,             // ギルドルームの設立に必要な情報(ギルドランク)
        EXPLANATION_2_,             // ギルドルームの設立に必要な情報(ギルドポイント)
        EXPLANATION_3_,             // ギルドルームの設立に必要な情報(ギャラクシルレリキューム)
        CONDITIONS_1_,              // 設立条件(ギルドランク)
        CONDITIONS_2_,              // 設立条件(ギルドポイント)
        CONDITIONS_3_,              // 設立条件(ギャラクシルレリキューム)
        CONDITIONS_CONTENT_1_,      // 設立条件内容(ギルドランク)
        CONDITIONS_CONTENT_2_,      // 設立条件内容(ギルドポイント)
        CONDITIONS_CONTENT_3_,      // 設立条件内容(ギャラクシルレリキューム)
        CREATE,                     // 設立
        CANCEL,                     // 戻る
        MAX,
    };
    /// --------------------------------------------------------------------
    /// インスペクタ設定
    /// --------------------------------------------------------------------
    [SerializeField]
    private GameObject m_createButton;      // 設立ボタン
    [SerializeField]
    private UISlicedSprite m_createButtonBack;      // 設立ボタン背景
    [SerializeField]
    private GameObject m_BackButton;        // 戻るボタン
    [SerializeField]
    private UILabel[] m_wordingLabels;      // ラベル名

    /// --------------------------------------------------------------------
    /// メンバ変数
    /// --------------------------------------------------------------------
    private System.Action<GuildManager.Result> m_result;
    private string m_guildName = string.Empty;
    private UIFocusableComponent focus;

    /// --------------------------------------------------------------------
    /// 生成
    /// --------------------------------------------------------------------
    public static GuildRoomCreateExec Create(System.Action<GuildManager.Result> result)
    {
        GuildRoomCreateExec wnd = CommonApiBase.CreateUi(ResourcePath.GUILD_MANAGER_UI_PATH, "GuildRoomCreateDialog")
            .GetComponent<GuildRoomCreateExec>();
        wnd.transform.localPosition = Vector3.zero;
        wnd.transform.AddLocalPosZ(-3f);
        // The callback is set only here, so panels must be made through Create before any button
        // or back key invokes m_result.
        wnd.m_result = result;
        return wnd;
    }

    /// --------------------------------------------------------------------
    /// 起動コールバック
    /// --------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();
        // Every label stays hidden until Initialize has the guild data, so half-filled text is
        // never shown.
        for (int i = 0; i < this.m_wordingLabels.Length; i++)
        {
            this.m_wordingLabels[i].enabled = false;
        }
        // ウィンドウタイトル
        this.m_wordingLabels[(int)LABEL_NAME.WINDOW_TITLE].text = StringTable.GetStringTable(StringTable.TableData.GUILDROOM_CREATE_TITLE);
        // 説明1,3
        this.m_wordingLabels[(int)LABEL_NAME.EXPLANATION_1_].text = StringTable.GetStringTable(StringTable.TableData.GUILDROOM_CREATE_EXPLANATION_1_);
        this.m_wordingLabels[(int)LABEL_NAME.EXPLANATION_3_].text = StringTable.GetStringTable(StringTable.TableData.GUILDROOM_CREATE_EXPLANATION_3_);
        // 条件1~3
        this.m_wordingLabels[(int)LABEL_NAME.CONDITIONS_1_].text = StringTable.GetStringTable(StringTable.TableData.GUILDROOM_CREATE_CONDITIONS_1_);
        this.m_wordingLabels[(int)LABEL_NAME.CONDITIONS_2_].text = StringTable.GetStringTable(StringTable.TableData.GUILDROOM_CREATE_CONDITIONS_2_);
        this.m_wordingLabels[(int)LABEL_NAME.CONDITIONS_3_].text = StringTable.GetStringTable(StringTable.TableData.GUILDROOM_CREATE_CONDITIONS_3_);
        // ラベル 設立
        this.m_wordingLabels[(int)LABEL_NAME.CREATE].text = StringTable.GetStringTable(StringTable.TableData.GUILDROOM_CREATE_CREATE);
        // ラベル 戻る
        this.m_wordingLabels[(int)LABEL_NAME.CANCEL].text = StringTable.GetStringTable(StringTable.TableData.GUILDROOM_CREATE_CANCEL);

        // Initialize runs as a coroutine because it waits on the guild info request.
        StartCoroutine(this.Initialize());
    }

    /// 初期化
    private IEnumerator Initialize()
    {
        // These locals are captured by the request callback below and read after the yield, once
        // the callback has filled them.
        ConstElement rankCost, pointCost;
        int needGuildRank, needGuildPoint;
        bool bLeader = false;
        long guildPoint = 0;
        int guildRank = 0;
        // If a constant is not found, the fallback numbers in the next lines are used as
        // requirements; int.Parse throws if value[0] is not an integer.
        var status = PlayerController.inst.playerStatus;

        /////////////////////////////////////////////////////////////////
        // 消費P
        // 設立ギルドランクデータ
        rankCost = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.GUILD_ROOM_CREATE_RANK);
        // 設立ギルドポイントデータ
        pointCost = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.GUILD_ROOM_CREATE_GP);
        // 設立に必要な最低ギルドランク
        needGuildRank = (rankCost != null) ? int.Parse(rankCost.value[0]) : 999;
        // 設立に必要な最低ギルドポイント
        needGuildPoint = (pointCost != null) ? int.Parse(pointCost.value[0]) : 99999;
        /////////////////////////////////////////////////////////////////
        // ギルドデータ読み込み
        CommonUtilBase.CreateConnectDialog();
        // The callback sets rank, points and leader status; bLeader becomes true only when the
        // player's charaNo appears in the member list and the player is the guild leader or has
        // sub_leader_flg equal to 1.
        yield return CommonApi.GetGuildInfoStart(delegate (GuildInfo info, GuildMemberInfo[] member)
            {
                this.m_guildName = info.name;
                guildRank = info.lv;
                guildPoint = info.deliveryPoint;
                for (int i = 0; i < member.Length; i++)
                {
                    if (member[i].charactor_no == status.charaNo)
                    {
                        if (info.leader_no == status.charaNo)
                            bLeader = true;
                        else if (member[i].sub_leader_flg == 1)
                            bLeader = true;
                        break;
                    }
                }
            }, 0, true
        );
        CommonUtilBase.DeleteConnectDialog();

        ///////////////////////////////////////////////////////////////////

        // ラベル表示
        for (int i = 0; i < this.m_wordingLabels.Length; i++)
        {
            this.m_wordingLabels[i].enabled = true;
        }

        // 表示更新
        this.m_wordingLabels[(int)LABEL_NAME.CONDITIONS_CONTENT_1_].text = guildRank.ToString();
        // EXPLANATION_2_ gets the required rank and CONDITIONS_CONTENT_2_ the required points,
        // while CONDITIONS_CONTENT_3_ shows the guild's current points in the same format.
        this.m_wordingLabels[(int)LABEL_NAME.EXPLANATION_2_].text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILDROOM_CREATE_EXPLANATION_2_), needGuildRank);
        this.m_wordingLabels[(int)LABEL_NAME.CONDITIONS_CONTENT_2_].text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILDROOM_CREATE_2), needGuildPoint);
        this.m_wordingLabels[(int)LABEL_NAME.CONDITIONS_CONTENT_3_].text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILDROOM_CREATE_2), guildPoint);

        // ボタンの状態反映
        bool bEnable = true;
        // Any single failed check disables creation; the checks do not return early, so the rank
        // and point rows are both recoloured when both fail.
        if (!bLeader)
        {
            bEnable = false;
        }
        // 条件を満たしていない項目はOFF色に
        if (needGuildRank > guildRank)
        {
            bEnable = false;
            // For example, a required rank of 5 against a guild rank of 3 gives 5 > 3, so the
            // label becomes the OFF_LABEL_COLOR tag string followed by "3".
            this.m_wordingLabels[(int)LABEL_NAME.CONDITIONS_CONTENT_1_].text = this.OFF_LABEL_COLOR + guildRank.ToString();
        }
        if (needGuildPoint > guildPoint)
        {
            bEnable = false;
            this.m_wordingLabels[(int)LABEL_NAME.CONDITIONS_CONTENT_3_].text = this.OFF_LABEL_COLOR +
                string.Format(StringTable.GetStringTable(StringTable.TableData.GUILDROOM_CREATE_2), guildPoint);
        }
        // Turning off the collider stops clicks on the create button, and the grey colour on its
        // background and label marks it as unavailable.
        if (!bEnable)
        {
            this.m_createButton.GetComponent<Collider>().enabled = false;
            this.m_createButtonBack.color = this.OFF_BUTTON_COLOR;
            this.m_wordingLabels[(int)LABEL_NAME.CREATE].color = this.OFF_BUTTON_COLOR;
        }

        // フォーカス
        SetFocus();
    }

    /// --------------------------------------------------------------------
    /// 子供のボタンが押されたら
    /// --------------------------------------------------------------------
    public override void OnChildClick(GameObject component)
    {
        // Each click starts its own coroutine; names other than CreateButton and BackButton do
        // nothing.
        StartCoroutine(this.OnClickTask(component));
    }

    private IEnumerator OnClickTask(GameObject component)
    {
        //////////////////////////////////////////
        switch (component.name)
        {
            case "CreateButton":
                yield return this.GuildRoomCreateTask();
                break;
            case "BackButton":
                this.m_result.Invoke(GuildManager.Result.Back);
                // The callback runs before DestroyImmediate, so it fires while this panel still
                // exists.
                DestroyImmediate(this.gameObject);
                break;
        }
    }
    /// <summary>
    /// The back key behaves like BackButton: it reports Back and destroys the panel at once.
    /// </summary>
    public override void OnBackKey()
    {
        this.m_result.Invoke(GuildManager.Result.Back);
        DestroyImmediate(this.gameObject);
    }
    /// ギルドルーム設立
    public IEnumerator GuildRoomCreateTask()
    {
        CommonUtilBase.CreateConnectDialog();
        // The open request is started without being yielded, so the panel hides, reports Close and
        // destroys itself without waiting for the server's reply.
        CommonApi.GuildRoomOpenStart();
        CommonUtilBase.SetActiveRecursively(this.gameObject, false);
        this.m_result.Invoke(GuildManager.Result.Close);

        //////////////////////////////////////////
        DestroyImmediate(this.gameObject);
        yield break;
    }

    /////////////////////////////////////////////////////////
    private void SetFocus()
    {
        // Called at the end of Initialize, after the button state is set, with create first and
        // back second as the focus candidates.
        focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SELECT_TOP_LEFT, this.gameObject);
    }

    /////////////////////////////////////////////////////////
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> list = new List<GameObject>();

        list.Add(m_createButton);
        list.Add(m_BackButton);

        return list;
    }
}
