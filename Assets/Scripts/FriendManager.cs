/*
 * Keeps the player's incoming party, friend and guild requests in one list per kind, and runs the
 * outgoing friend and party request flows. One instance survives scene loads and is reachable
 * through m_inst. Awake builds the lists and reads the friend cap from constant data, and Start
 * subscribes to server pushes that feed the private ApplyListAdd. Each stored request raises the
 * Apply menu icon, and ApplyListCountCheck drops that icon once all three lists are empty.
 * Outgoing requests are coroutines that open a window, wait for the server's answer, and report
 * through chat or another window only while the field player is unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using Constant;


public partial class FriendManager : MonoBehaviour
{
    /* フレンド最大 */
    public static int FRIEND_MEMBER_MAX = 100;
    /// <summary>
    /// Values double as indexes into ApplyList and are cast to ApplyCheckExec.BarKind in
    /// ApplyListAdd, so their order matters; Max is the number of kinds, used to size and loop over
    /// the lists, and is not a kind itself.
    /// </summary>
    public enum ApplyKind
    {
        Party,
        Friend,
        Guild,
        Max,
    }

    /* フレンド申請データ */
    public class ApplyInfo
    {
        public enum NewOld
        {
            /// <summary>
            /// Every constructor call shown here passes New.
            /// </summary>
            New,
            Old,
        }

        /// <summary>
        /// The guild constructor does not set this, so guild entries keep playerNo 0.
        /// </summary>
        public int playerNo;
        public string name;
        public string message;
        public NewOld newOld;
        public bool guildMasterTrust = false;// ギルドマスタ権限移動信任
        /// <summary>
        /// Stays 0 except for party invites, which carry the party number from the server push.
        /// </summary>
        public long party_no; //パーティに招待
        /* 申請用 */
        public ApplyInfo(int in_playerNo, string in_name, string in_message, NewOld in_newOld)
        {
            playerNo = in_playerNo;
            name = in_name;
            message = in_message;
            newOld = in_newOld;
            guildMasterTrust = false;
            party_no = 0;

        }
        /* パーティ申請用 */
        public ApplyInfo(int in_playerNo, string in_name, string in_message, NewOld in_newOld, long party_no)
        {
            playerNo = in_playerNo;
            name = in_name;
            message = in_message;
            newOld = in_newOld;
            guildMasterTrust = false;
            this.party_no = party_no;

        }
        /// <summary>
        /// Used for guild entries only; playerNo, message and party_no keep their defaults of 0,
        /// null and 0.
        /// </summary>
        public ApplyInfo(string in_name, NewOld in_newOld)
        {
            name = in_name;
            newOld = in_newOld;
            guildMasterTrust = false;
        }
    };

    /// <summary>
    /// Nothing in this class reads or returns these values.
    /// </summary>
    public enum Result
    {
        /// <summary>閉じる</summary>
        Close,
        /// <summary>更新</summary>
        Update,
        /// <summary>戻る</summary>
        Back,
        Success,
    };

    /// <summary>
    /// Holds one inner list per ApplyKind, indexed by (int)kind; it is only built in Awake, so any
    /// access before Awake throws a NullReferenceException.
    /// </summary>
    List<List<ApplyInfo>> ApplyList;//申請リスト
    /// <summary>
    /// Player numbers with a friend request still in flight; friendApplyTask adds before the server
    /// call and removes afterwards, which blocks a second request to the same player meanwhile.
    /// </summary>
    public List<int> ApplySendPlayer;//自身が申請したリスト

    public FriendMenuExec friendMenu;
    public bool windowOpenFlag;
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one published.
    /// </summary>
    public static FriendManager m_inst;

    /* 申請者のプロフィール */
    private GetCharacterProfileRespons.CharacterProfileInfo prof;

    /// <summary>
    /// Starts at the zero file time; nothing in this class reads or updates it.
    /// </summary>
    public DateTime infoGetTime = DateTime.FromFileTime(0L);

    /* 申請の取得 */
    public List<ApplyInfo> GetApplyList(ApplyKind kind)
    {
        // Returns the live inner list rather than a copy, so callers' edits change the manager's
        // state; passing Max throws ArgumentOutOfRangeException.
        return ApplyList[(int)kind];
    }
    /// <summary>
    /// Keeps ordinary guild requests and drops the master trust entry, then clears the pending flag
    /// so a new trust request can be accepted.
    /// </summary>
    public void GuildApplyInfoClear()
    {

        ApplyInfo apply_info = null;

        List<ApplyInfo> applyinfoList = ApplyList[(int)ApplyKind.Guild];
        // A new list is built because removing from applyinfoList inside the foreach would throw
        // an InvalidOperationException.
        List<ApplyInfo> guildlist = new List<ApplyInfo>();
        foreach (var info in applyinfoList)
        {
            apply_info = info;
            if (apply_info.guildMasterTrust == true)
                continue;
            guildlist.Add(apply_info);

        }

        // The guild slot now holds a different list object, so a list obtained earlier through
        // GetApplyList no longer reflects guild changes.
        ApplyList[(int)ApplyKind.Guild] = guildlist;
        m_guild_master_trust = false;
    }

    /// <summary>
    /// ギルドマスタ権限移動信任アリ
    /// </summary>
    /// <returns></returns>
    public bool isGuildMasterTrustApply()
    {
        List<ApplyInfo> applyinfoList = ApplyList[(int)ApplyKind.Guild];

        // Find returns the first matching entry or null, so the result is true exactly when a
        // trust entry is stored.
        var apply_info = applyinfoList.Find(
           info => info.guildMasterTrust
           );

        return apply_info != null ? true : false;
    }
    /* ギルドマスタ権限信任申請中　*/
    private bool m_guild_master_trust = false; //申請中

    void Awake()
    {
        m_inst = this;
        // Keeps the request lists and the subscriptions from Start alive across scene changes.
        DontDestroyOnLoad(gameObject);
        ApplyList = new List<List<ApplyInfo>>();
        for (int i = 0; i < (int)ApplyKind.Max; i++)
        {
            ApplyList.Add(new List<ApplyInfo>());
        }
        ApplySendPlayer = new List<int>();

        // Only the first value is used; int.Parse throws FormatException if it is not an integer,
        // and the default of 100 stays when the entry is missing.
        ConstElement param = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.FRIEND_MAX_MEMBER_CONST_NAME);
        if (param != null)
        {
            FRIEND_MEMBER_MAX = int.Parse(param.value[0]);
        }
    }

    void Start()
    {
        // Server pushes feed the private ApplyListAdd; friend prompts have no party number, so
        // party_no falls back to 0.
        CommonApi.ObserveFriendPromptStart(res =>
        {
            ApplyListAdd(res.charactor_no, res.charactor_name, res.message, ApplyKind.Friend);
        });

        CommonApi.ObservePartyInvitePromptStart(res =>
        {
            ApplyListAdd(res.charactor_no, res.charactor_name, res.message, ApplyKind.Party, res.party_no);
        });
    }

    void Update()
    {
        /* ウィンドウ開けるかどうか */
        if (windowOpenFlag)
        {
            // While the friend window is open, a field change or logout closes it through
            // AllDelete.
            if (UIManager.playerControlPad.IsFieldChange || !NetManager.inst.isLogin)
            {
                AllDelete();
            }
        }
    }

    /// <summary>
    /// The icon goes only when all three lists are empty; for example, one party entry with empty
    /// friend and guild lists keeps it. This method never adds the icon.
    /// </summary>
    public void ApplyListCountCheck()
    {
        if (ApplyList[(int)ApplyKind.Party].Count <= 0)
        {
            if (ApplyList[(int)ApplyKind.Friend].Count <= 0)
            {
                if (ApplyList[(int)ApplyKind.Guild].Count <= 0)
                {
                    MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.Apply);
                }
            }
        }
    }

    /* 全削除 */
    public void AllDelete()
    {
        // Restores the main UI hidden by Create and destroys the menu if present; the request
        // lists are left untouched.
        UIManager.MainUIVisible = true;
        if (friendMenu != null)
        {
            Destroy(friendMenu.gameObject);
            friendMenu = null;
        }
        windowOpenFlag = false;
    }
    /* 強制リスト削除(ギルドマスタ権限移動申請中はキャンセル扱いとし申請リストから申請者は１人になるため削除） */
    public bool GuildChangeMasterForceNoAnswer()
    {
        // Acts only when a trust request is pending: it answers 0 to the server, removes the entry
        // locally and rechecks the icon, returning true; otherwise it does nothing and returns
        // false.
        if (m_guild_master_trust)
        {
            System.Action<ServerApiResult> result_act = delegate (ServerApiResult res)
            {
            };

            // The empty callback ignores the server result, so the local removal below happens
            // without waiting for or checking the answer.
            CommonApi.GuildChangeMasterAns(result_act, 0);
            ApplyListRemoveGuildMaster();
            ApplyListCountCheck();

            return true;
        }
        return false;
    }

    /// <summary>
    /// ギルドマスタ権限移動信任申請リストから削除 
    /// </summary>
    public void ApplyListRemoveGuildMaster()
    {
        List<ApplyInfo> applyList;
        m_guild_master_trust = false;
        applyList = ApplyList[(int)FriendManager.ApplyKind.Guild];
        // With no trust entry, Find gives null and Remove(null) returns false, leaving the list
        // unchanged while the flag is still cleared.
        var apply_info = applyList.Find(
            info => info.guildMasterTrust
            );
        applyList.Remove(apply_info);
    }

    /// <summary>
    /// 強制リスト削除
    /// </summary>
    public void ApplyListReset()
    {
        // Empties every request list and the pending send list, but does not remove the Apply
        // icon; callers needing that must call ApplyListCountCheck.
        m_guild_master_trust = false;
        for (int apply = 0; apply < (int)FriendManager.ApplyKind.Max; apply++)
        {
            ApplyList[apply].Clear();
        }
        if (ApplySendPlayer.Count > 0) { ApplySendPlayer.Clear(); }
    }


    /* 取得 */
    public void Create()
    {
        // Setting windowOpenFlag makes Update watch for a field change or logout and close this
        // menu.
        friendMenu = FriendMenuExec.Create();
        UIManager.MainUIVisible = false;
        windowOpenFlag = true;
    }
    /* リストに追加 */
    void ApplyListAdd(int in_playerNo, string in_name, string in_message, ApplyKind in_applyKind, long party_no = 0)
    {
        // Each incoming request is stored as New; for party invites the party number travels with
        // it.
        FriendManager.ApplyInfo data = new FriendManager.ApplyInfo(in_playerNo, in_name, in_message, FriendManager.ApplyInfo.NewOld.New, party_no);
        System.Action<ServerApiResult> dm_act = delegate (ServerApiResult res)
        {

        };
        string message = string.Empty;
        // A Guild kind matches no case, so its entry is still added, but with message left empty.
        switch (in_applyKind)
        {
            case ApplyKind.Party:
                /* マックス以上の場合申請を拒否 */
                if (ApplyList[(int)in_applyKind].Count >= 10)
                {
                    // Each kind is capped at 10 stored entries: the 11th incoming invite is
                    // declined at once, and nothing is stored or shown.
                    CommonApi.AnswerPartyInviteStart(dm_act, in_playerNo, false);
                    return;
                }
                message = StringTable.GetStringTable(StringTable.TableData.PARTY) + Module.Scan(2839202155) + StringTable.GetStringTable(StringTable.TableData.REGIST_REQUEST);
                break;
            case ApplyKind.Friend:
                /* マックス以上の場合申請を拒否 */
                if (ApplyList[(int)in_applyKind].Count >= 10)
                {
                    CommonApi.AnswerApplicationFriend(dm_act, in_playerNo, false);
                    return;
                }
                /* ブラックリストに入っているか */
                if (BlackListManager.Contains(in_playerNo))
                {
                    // A request from a blacklisted player is declined automatically, even when the
                    // list has room.
                    CommonApi.AnswerApplicationFriend(dm_act, in_playerNo, false);
                    return;
                }
                message = StringTable.GetStringTable(StringTable.TableData.FRIEND_APPLICATION) + Module.Scan(3238958533) + StringTable.GetStringTable(StringTable.TableData.REGIST_REQUEST);
                break;
        }
        // From here on, an accepted request is stored, raises the icon, gets a bar if the check
        // panel exists, and always queues a message.
        ApplyList[(int)in_applyKind].Add(data);

        MenuIconExec.AddIcon(MenuIconDatas.IconKind.Apply);

        /* 申請バー */
        if (ApplyCheckExec.inst != null)
        {
            // This cast relies on ApplyKind and BarKind sharing numbering.
            ApplyCheckExec.inst.AddBar(data, (ApplyCheckExec.BarKind)in_applyKind);
        }
        TweenMessage.AddMessageQueue(new TweenMessage.DispMessage(message, TweenMessage.MessageType.Apply));
    }
    /// <summary>
    /// Guild requests skip the cap and blacklist checks; unlike the private overload, the message
    /// is queued only when no ApplyCheckExec instance exists, and no bar is added.
    /// </summary>
    public void ApplyListAdd(string in_name)
    {
        FriendManager.ApplyInfo data = new FriendManager.ApplyInfo(in_name, FriendManager.ApplyInfo.NewOld.New);
        ApplyList[(int)ApplyKind.Guild].Add(data);

        MenuIconExec.AddIcon(MenuIconDatas.IconKind.Apply);

        if (ApplyCheckExec.inst == null)
        {
            string message = StringTable.GetStringTable(StringTable.TableData.GUILD) + Module.Scan(3882410139) + StringTable.GetStringTable(StringTable.TableData.REGIST_REQUEST);
            TweenMessage.AddMessageQueue(new TweenMessage.DispMessage(message, TweenMessage.MessageType.Apply));
        }
    }
    /// <summary>
    /// Only one master trust request is held at a time; further calls are ignored until
    /// GuildApplyInfoClear, ApplyListRemoveGuildMaster or ApplyListReset clears the flag.
    /// </summary>
    public void ApplyListAddGuildMaster(string in_name)
    {
        FriendManager.ApplyInfo data = null;
        /* 申請中であれば新しい申請は受けない */
        if (m_guild_master_trust == true)
        {
            return;
        }
        m_guild_master_trust = true; //申請中

        data = new FriendManager.ApplyInfo(in_name, FriendManager.ApplyInfo.NewOld.New);
        ApplyList[(int)ApplyKind.Guild].Add(data);
        // Marking after Add still affects the stored entry because the list holds this same
        // object.
        data.guildMasterTrust = true;

        MenuIconExec.AddIcon(MenuIconDatas.IconKind.Apply);

        /* 申請バー */
        if (ApplyCheckExec.inst == null)
        {
            string message = StringTable.GetStringTable(StringTable.TableData.GUILD_MASTER_TRUST) + Module.Scan(3882410139) + StringTable.GetStringTable(StringTable.TableData.REGIST_REQUEST);
            TweenMessage.AddMessageQueue(new TweenMessage.DispMessage(message, TweenMessage.MessageType.Apply));
        }
    }
    /* コルーチン */
    public Coroutine FriendApplyTask(int in_playerNo, string in_name, string in_message, Action act)
    {
        // Runs on this component, so the request flow stops if the manager's object is destroyed
        // or disabled.
        return StartCoroutine(friendApplyTask(in_playerNo, in_name, in_message, act));
    }
    public IEnumerator friendApplyTask(int in_playerNo, string in_name, string in_message, Action act)
    {
        OkWindowExec okWindow = null;
        // Stays 0 unless applyRes runs, so a missing callback falls through to the generic error
        // branch below.
        ServerApiResult result = 0;
        bool resultFlag = false;
        int friendNum = 0;

        System.Action<bool> allResult = delegate (bool res)
        {
            if (act != null)
            {
                act();
            }
        };
        System.Action<FriendInfo[]> listingRes = delegate (FriendInfo[] in_info)
        {
            friendNum = in_info.Length; /* フレンド人数更新 */
        };
        System.Action<ServerApiResult, bool> applyRes = delegate (ServerApiResult apiResult, bool res)
        {
            result = apiResult;
            resultFlag = res;
        };

        /* 申請時のプレイヤー */
        int selfPlayerNo = PlayerController.inst.fieldPlayer.playerNo;

        // The friend count is fetched from the server only when the menu is closed; with the menu
        // open, its FriendNum is used instead.
        if (friendMenu == null)
        {
            /* 最大フレンド人数取得 */
            yield return CommonApi.ListingFriend(listingRes, false);
        }

        // The window opens before the checks, so each early exit shows its reason in it; act is
        // reached only through allResult, which the window receives.
        okWindow = OkWindowExec.Create(allResult, string.Empty, string.Empty);
        if (BlackListManager.Contains(in_playerNo))
        {
            okWindow.SetLabel(StringTable.GetStringTable(StringTable.TableData.RESULT), StringTable.GetStringTable(StringTable.TableData.BLACK_LIST_REGISTE));
            yield break;
        }
        if (friendMenu != null && friendMenu.FriendNum >= FriendManager.FRIEND_MEMBER_MAX)
        {
            okWindow.SetLabel(StringTable.GetStringTable(StringTable.TableData.INFO), StringTable.GetStringTable(StringTable.TableData.FRIEND_OF_COUNT_MAX));
            yield break;
        }
        // For example, with a cap of 100 and 100 friends listed, the request is refused before
        // anything is sent.
        if (friendMenu == null && friendNum >= FriendManager.FRIEND_MEMBER_MAX)
        {
            okWindow.SetLabel(StringTable.GetStringTable(StringTable.TableData.INFO), StringTable.GetStringTable(StringTable.TableData.FRIEND_OF_COUNT_MAX));
            yield break;
        }
        /* 申請済みか */
        for (int i = 0; i < ApplySendPlayer.Count; i++)
        {
            // A request still waiting for an answer to the same player is refused, which avoids
            // sending a duplicate.
            if (in_playerNo == ApplySendPlayer[i])
            {
                okWindow.SetLabel(StringTable.GetStringTable(StringTable.TableData.INFO), StringTable.GetStringTable(StringTable.TableData.FRIEND_APPLY_ALREADY));
                yield break;
            }
        }

        okWindow.SetLabel(StringTable.GetStringTable(StringTable.TableData.INFO), StringTable.GetStringTable(StringTable.TableData.FRIEND_APPLY_SENDING) + Module.Scan(1283031023) + StringTable.GetStringTable(StringTable.TableData.WAIT_ANSWER));

        /* API実行 */
        ApplySendPlayer.Add(in_playerNo);
        // The player is recorded before waiting, so a second call for them during the wait stops
        // at the check above.
        yield return CommonApi.AskApplicationFriend(applyRes, in_playerNo, in_message);

        // Results are shown only if the field player still matches the one captured at the start;
        // otherwise the waiting window is destroyed. In every case the player is removed from
        // ApplySendPlayer afterwards.
        if (selfPlayerNo == PlayerController.inst.fieldPlayer.playerNo && ApplySendPlayer.Count > 0)
        {
            // Acceptance adds a chat line and marks the player as a friend on the minimap; a
            // refusal only adds a chat line.
            if (result == ServerApiResult.SUCCESS && resultFlag)
            {
                Chat.AddMessage(Module.Scan(4168054292), string.Format(StringTable.GetStringTable(StringTable.TableData.MESSAGE_FRIEND_APPLY), in_name), ChatType.SYSTEM);
                MiniMapWindow.inst.AddFriendNo(in_playerNo);
                MiniMapWindow.inst.CheckChangeOPCIcon();
            }
            else if (result == ServerApiResult.SUCCESS && !resultFlag)
            {
                Chat.AddMessage(Module.Scan(2929513598), string.Format(StringTable.GetStringTable(StringTable.TableData.MESSAGE_FRIEND_APPLY_REJECT), in_name), ChatType.SYSTEM);
            }
            else if (result == ServerApiResult.ALREADY_APPLIED)
            {
                // These result windows are created apart from okWindow, which is left as it
                // stands.
                var okGameObject = CommonApiBase.CreateUi(Module.Scan(1190965769), Module.Scan(3459638747));
                var label = okGameObject.GetComponent<OkWindowExec>();
                label.SetLabel(StringTable.GetStringTable(StringTable.TableData.RESULT), StringTable.GetStringTable(StringTable.TableData.FRIEND_APPLY_ALREADY));
            }
            else
            {
                var okGameObject = CommonApiBase.CreateUi(Module.Scan(2852783885), Module.Scan(2413211863));
                var label = okGameObject.GetComponent<OkWindowExec>();
                label.SetLabel(StringTable.GetStringTable(StringTable.TableData.RESULT), string.Format(StringTable.GetStringTable(StringTable.TableData.MESSAGE_FRIEND_APPLY_ERROR), in_name));
            }
        }
        else if (okWindow != null)
        {
            DestroyImmediate(okWindow.gameObject);
        }
        /* 申請登録を消しておく */
        ApplySendPlayer.Remove(in_playerNo);
    }
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
    public Coroutine FriendResult(ServerApiResult in_result, bool in_userResult, int in_playerNo)
    {
        return StartCoroutine(friendResult(in_result, in_userResult, in_playerNo));
    }

    /// <summary>
    /// Fetches the requester's profile for their name, then reports the result the same four ways
    /// as friendApplyTask, without the field player check.
    /// </summary>
    private IEnumerator friendResult(ServerApiResult in_result, bool in_userResult, int in_playerNo)
    {
        /* 申請者のプロフィール */
        yield return CommonApi.GetCharacterProfileStart(delegate (GetCharacterProfileRespons.CharacterProfileInfo in_prof)
        {
            // prof is a shared field, so the name used below is whatever the latest profile
            // callback stored; if it never ran, an earlier profile's name or a null prof is used.
            prof = in_prof;
        }, in_playerNo);

        if (in_result == ServerApiResult.SUCCESS && in_userResult)
        {
            Chat.AddMessage(Module.Scan(651725105), string.Format(StringTable.GetStringTable(StringTable.TableData.MESSAGE_FRIEND_APPLY), prof.character_name), ChatType.SYSTEM);
            MiniMapWindow.inst.AddFriendNo(in_playerNo);
            MiniMapWindow.inst.CheckChangeOPCIcon();
        }
        else if (in_result == ServerApiResult.SUCCESS && !in_userResult)
        {
            Chat.AddMessage(Module.Scan(651725105), string.Format(StringTable.GetStringTable(StringTable.TableData.MESSAGE_FRIEND_APPLY_REJECT), prof.character_name), ChatType.SYSTEM);
        }
        else if (in_result == ServerApiResult.ALREADY_APPLIED)
        {
            /* OKウィンドウ */
            var okGameObject = CommonApiBase.CreateUi(Module.Scan(3018954045), Module.Scan(2413211863));
            var label = okGameObject.GetComponent<OkWindowExec>();
            label.SetLabel(StringTable.GetStringTable(StringTable.TableData.RESULT), StringTable.GetStringTable(StringTable.TableData.FRIEND_APPLY_ALREADY));
        }
        else
        {
            var okGameObject = CommonApiBase.CreateUi(Module.Scan(3115240240), Module.Scan(2727762922));
            var label = okGameObject.GetComponent<OkWindowExec>();
            label.SetLabel(StringTable.GetStringTable(StringTable.TableData.RESULT), string.Format(StringTable.GetStringTable(StringTable.TableData.MESSAGE_FRIEND_APPLY_ERROR), prof.character_name));
        }
    }

    public Coroutine PartyApplyTask(int in_playerNo, string in_name, string in_message, Action act)
    {
        return StartCoroutine(partyApplyTask(in_playerNo, in_name, in_message, act));
    }
    /// <summary>
    /// Follows the friend flow but checks the party size instead of the friend cap, and keeps no
    /// pending list, so repeated invites to one player are not blocked here.
    /// </summary>
    private IEnumerator partyApplyTask(int in_playerNo, string in_name, string in_message, Action act)
    {
        OkWindowExec okWindow = null;
        ServerApiResult result = 0;
        bool resultFlag = false;

        System.Action<ServerApiResult, bool> applyRes = delegate (ServerApiResult apiResult, bool res)
        {
            result = apiResult;
            resultFlag = res;
        };
        System.Action<bool> allResult = delegate (bool res)
        {
            if (act != null)
            {
                act();
            }
        };

        /* 申請時のプレイヤー */
        int selfPlayerNo = PlayerController.inst.fieldPlayer.playerNo;

        /* 申請 */
        okWindow = OkWindowExec.Create(allResult, string.Empty, string.Empty);
        // A full party is reported in the already open window, and no invite is sent.
        if (PartyManager.inst.memberInfoS.Length >= PartyManager.PARTY_MEMBER_MAX)
        {
            okWindow.SetLabel(StringTable.GetStringTable(StringTable.TableData.PARTY_INVITE), StringTable.GetStringTable(StringTable.TableData.INVIT_MAX) + Module.Scan(1975004718) + StringTable.GetStringTable(StringTable.TableData.INVIT_MAX_NOTE));
            yield break;
        }

        okWindow.SetLabel(StringTable.GetStringTable(StringTable.TableData.PARTY_INVITE), StringTable.GetStringTable(StringTable.TableData.PARTY_INVITE_SENDING) + Module.Scan(1283031023) + StringTable.GetStringTable(StringTable.TableData.WAIT_ANSWER));

        yield return CommonApi.AskPartyInviteStart(applyRes, in_playerNo, in_message);

        // If the field player changed while waiting, the window is destroyed and no result is
        // reported.
        if (selfPlayerNo != PlayerController.inst.fieldPlayer.playerNo)
        {
            if (okWindow.gameObject != null)
            {
                DestroyImmediate(okWindow.gameObject);
            }
            yield break;
        }

        // An accepted invite gets no message here; a refusal goes to chat, and any non-SUCCESS
        // result opens a new error window that replaces okWindow.
        if (result == ServerApiResult.SUCCESS && !resultFlag)
        {
            Chat.AddMessage(Module.Scan(651725105), string.Format(StringTable.GetStringTable(StringTable.TableData.MESSAGE_PARTY_APPLY_REJECT), in_name), ChatType.SYSTEM);
        }
        else if (result != ServerApiResult.SUCCESS)
        {
            okWindow = CommonApiBase.CreateUi(Module.Scan(3018954045), Module.Scan(3459638747)).GetComponent<OkWindowExec>();
            okWindow.SetLabel(StringTable.GetStringTable(StringTable.TableData.PARTY_INVITE), StringTable.GetStringTable(StringTable.TableData.INVIT_ERROR));
        }
    }
    /* 入力申請ウィンドウ */
    static public IEnumerator InputApplyMessage(Action<bool, string> result, string title, string dispText1, string dispText2, string buttonText)
    {
        // Static, so it can run without an instance; the caller receives the typed result through
        // the result callback that is handed to FriendInputExec.
        FriendInputExec inputExec = CommonApiBase.CreateUi(Module.Scan(3801310531), Module.Scan(3482287956)).GetComponent<FriendInputExec>();

        // Waits a frame at a time while Unity reports the component as null, then passes the
        // callback and the window texts to it.
        while (!inputExec)
        {
            yield return null;
        }

        inputExec.inputResult = result;
        inputExec.SetWindow(title, dispText1, dispText2, buttonText);
    }
}
