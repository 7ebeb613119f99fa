/*
 * Static coroutines on CommonApi that send game-server requests and pass the results to a dst
 * callback. Most of them follow one pattern: load a prefab from Resources under Prefab/Network,
 * instantiate it, usually keep it across scene loads, fill a request object, store a lambda in the
 * static APIResponse<T>.complete_callback for the response type, call Send on the prefab's
 * component, and finish after a frame. So dst runs from that stored callback and not at the end of
 * the coroutine, and methods that share a response type share one callback slot. A few methods
 * chain several requests instead: course-based page limits, shortcut page clamping saved to
 * PlayerPrefs, avatar setup from equipment and bag lists, and a come-back check gated by static
 * flags.
 */
using System.Security.Cryptography;
using System;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public partial class CommonApi : CommonUtil
{
    ///////////////////////// server
	public static IEnumerator GetInventoryItemListForEquipmentInfo(MonoBehaviour parent, System.Action<int> dst)
	{
        // isAuth is true when no auth login is active. In that case this method opens an auth
        // session around its requests and closes it at the end. A session that was already open is
        // left alone.
        bool isAuth = !NetManager.inst.isAuthLogin;
        if (isAuth)
        {
            yield return NetManager.inst.StartAuth();
        }
        // Default of 3 pages, kept if the course-type callback never runs.
        int pageMax = 3;
        // Yielding the nested IEnumerator runs it inside this coroutine. If its callback fires
        // during that run, pageMax is already set before UpdateCourseInfo starts.
        yield return MyPageCourseInfo.GetEnableCourseType_1Day((int ret) => {
            var constData = GlobalResources.GLOBAL_RESOURCES.constData;
            const string FuncName = "MyPageCourseInfo::RequestCourseType";
            // When the constant entry exists, its value array supplies two page limits as strings:
            // index 0 for the normal case and index 1 for the multi-course case. int.Parse throws
            // if either is not a whole number, and a shorter array throws on indexing. Without the
            // entry, the 3 and 5 defaults apply.
            var constElem = constData.Find(FuncName);
            int normalPageMax = 3;
            int multiPageMax = 5;
            if (constElem != null)
            {
                normalPageMax = int.Parse(constElem.value[0]);
                multiPageMax = int.Parse(constElem.value[1]);
            }

            // 複数受講の期間だった場合、ページ数アップ
            if (MyPageCourseInfo.IsCouseType_All_(ret))
            {
                // Example: with entry values "3" and "5", a ret that IsCouseType_All_ accepts
                // gives pageMax 5, and any other ret gives 3.
                pageMax = multiPageMax;
            }
            else
            {
                pageMax = normalPageMax;
            }
        }, AccountInfo.inst.user_course_types);
        // UpdateCourseInfo runs on parent and its bool result is ignored. The yield only makes dst
        // wait until that refresh completes.
        yield return parent.StartCoroutine(MyPageCourseInfo.UpdateCourseInfo((bool obj) =>
        {
        }, parent));

        // Closes the auth session only when this method opened it.
        if (isAuth)
        {
            NetManager.inst.EndAuth();
        }
        // dst receives whatever pageMax the course callback left, or 3 if it never ran.
        dst.Invoke(pageMax);
    }

    ///////////////////////// server
    public static IEnumerator GetInventoryItemListForShortCut(MonoBehaviour parent, System.Action<int> dst)
    {
        // Clamps the saved shortcut page limits to ret, the enabled course value. A lowered limit
        // is written to PlayerPrefs and pushed to ShortCutManager when an instance exists. Limits
        // are only ever lowered here: if ret is at least the saved value, nothing is written. dst
        // is called from inside the callback with the normal shortcut limit.
        yield return MyPageCourseInfo.GetEnableCourseType_1Day((int ret) => {
            int loadShortcutPage = LoadShortcutPage(); // お気に入り登録ページ上限

            // 通常登録可能番号
            if (ret < loadShortcutPage)
            {
                // Example: a saved limit of 4 with ret 2 becomes 2, which is stored under
                // ShortCutPage. A saved limit of 2 with ret 4 stays 2, and nothing is written.
                loadShortcutPage = ret;
                PlayerPrefs.SetInt("ShortCutPage", loadShortcutPage);
                if (ShortCutManager.m_inst != null)
                {
                    ShortCutManager.m_inst.NormalShortCutPageMax = loadShortcutPage;
                }
            }

            // 表情登録可能番号
            int shortcutPageMax = LoadEmotionShortcutPage();
            // The emotion shortcut limit is clamped the same way and stored under EmoShortCutPage,
            // but it is not passed to dst.
            if (ret < shortcutPageMax)
            {
                shortcutPageMax = ret;
                PlayerPrefs.SetInt("EmoShortCutPage", shortcutPageMax);
                if (ShortCutManager.m_inst != null)
                {
                    ShortCutManager.m_inst.EmoShortCutPageMax = shortcutPageMax;
                }
            }
            // dst receives the normal shortcut limit after clamping.
            dst.Invoke(loadShortcutPage);
        }, AccountInfo.inst.user_course_types);
    }

    ///////////////////////// server
	public static IEnumerator GetReleaseEnableState(System.Action<bool> dst)
	{
        // Stays false when the profile callback does not run.
        var isRelease = false;
        // Reads the main player's number, so NetManager.inst.mainPlayer must be set before this
        // call.
        yield return GetCharacterProfileStart(profile => 
        {
            isRelease = profile.release_enabled;
        }, NetManager.inst.mainPlayer.playerNo);

		// dst runs after the profile coroutine ends, with the value the callback stored.
		dst.Invoke(isRelease);
	}

    /// <summary>
    /// Sends a character reset for playerNo through the EventCharacterReset_ver2 prefab. dst
    /// receives only the result member of the response.
    /// </summary>
    public static IEnumerator CharacterReset(byte playerNo, Action<ServerApiResult> dst )
    {
        // Instantiate returns a UnityEngine.Object, hence the cast. DontDestroyOnLoad keeps the
        // request object alive across scene loads.
        var Obj = Instantiate(Resources.Load("Prefab/Network/EventCharacterReset_ver2"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        EventCharacterResetRequest resetRequest = new EventCharacterResetRequest();

        resetRequest.player_no = playerNo;
        // complete_callback is a static member of APIResponse<T>, so there is one per response
        // type. It is set before Send so that it is in place whenever the response handler calls
        // it.
        APIResponse<EventCharacterResetResponse>.complete_callback
            = (response) =>
            {
                dst(response.result);
            };
        eventObj.GetComponent<EventCharacterReset_ver2>().Send(resetRequest);
        // The coroutine ends on the next frame whatever the response. dst is called from the
        // callback, so finishing a yield on this method does not by itself mean the result has
        // arrived.
        yield return null;
    }

    //キャラ状態のリセット
    public static IEnumerator CharacterEquipSetup(System.Action dst)
    {
        // With no player controller, the method ends at once and dst is never called.
        if (PlayerController.inst == null) {
            yield break;
        }

        // Both start null and stay null if their request's callback does not run. They are passed
        // to SetAvatarTask as they are.
        EquipListResponsePacket equip_response = null;
        InventoryListResponsePacket.Bag[] bag_items = null;

        // The equipment list is fetched first, then the inventory, one after the other.
        yield return GetEquipList(list => {
            equip_response = list;
        });

        // Only the inBag part of the inventory response is kept for avatar setup.
        yield return GetInventoryItemListStart(list =>
        {
            bag_items = list.inBag;
        });

        // SetAvatarTask runs on the player controller, which is cast to FieldPlayerController. The
        // cast throws InvalidCastException for any other controller type.
        yield return PlayerController.inst.StartCoroutine(AvatarUtil.SetAvatarTask((FieldPlayerController)PlayerController.inst, equip_response, bag_items));

        // dst runs only after the avatar task has completed.
        dst.Invoke();
    }

    ////////////////////////////////////////////////// クリスタルケース

    public static IEnumerator CrystalCaseCrystallize(int inventory, int CrystalCaseInventory, System.Action<ServerApiResult> dst)
    {
        // Uses the same prefab-request pattern as CharacterReset, with a crystallize request.
        var Obj = Instantiate(Resources.Load("Prefab/Network/CrystalCaseCrystallize_ver2"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        CrystalCaseCrystallizeRequest request = new CrystalCaseCrystallizeRequest();

        // inventory goes into itemId and CrystalCaseInventory into CrystalCaseItemInventoryId.
        request.itemId = inventory;
        request.CrystalCaseItemInventoryId = CrystalCaseInventory;
        APIResponse<CrystalCaseCrystallizeResponse>.complete_callback
            = (response) =>
            {
                dst(response.result);
            };
        eventObj.GetComponent<CrystalCaseCrystallize_ver2>().Send(request);
        yield return null;
    }

    //クリスタルケース返品
    public static IEnumerator CrystalCaseRestore(int inventory, int bag, System.Action<ServerApiResult> dst)
    {
        // Same prefab-request pattern, with a restore request built from an inventory id and a bag
        // id.
        var Obj = Instantiate(Resources.Load("Prefab/Network/CrystalCaseRestore_ver2"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        CrystalCaseRestoreRequest resetRequest = new CrystalCaseRestoreRequest();

        // The inventory parameter fills both CrystalCaseItemInventoryId and itemId. bag fills
        // bagId.
        resetRequest.CrystalCaseItemInventoryId = inventory;
        resetRequest.bagId = bag;
        resetRequest.itemId = inventory;
        APIResponse<CrystalCaseRestoreResponse>.complete_callback
            = (response) =>
            {
                dst(response.result);
            };
        eventObj.GetComponent<CrystalCaseRestore_ver2>().Send(resetRequest);
        yield return null;
    }

    //クリスタルケースリスト
    public static IEnumerator RequestCrystalCaseList(int c_type, System.Action<InventoryListResponsePacket.Bag[], int > dst)
    {
        // c_type is the only request field.
        var Obj = Instantiate(Resources.Load("Prefab/Network/CrystalCaseList_ver2"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        CrystalCaseListRequest request = new CrystalCaseListRequest();

        request.c_type = c_type;
        APIResponse<CrystalCaseListResponse>.complete_callback
            = (response) =>
            {
                // dst gets the bag entries from dataS together with the case capacity.
                dst(response.dataS, response.capacity);
            };
        eventObj.GetComponent<CrystalCaseList_ver2>().Send(request);
        yield return null;
    }

    // クリスタルケースに入庫できるか判定するメソッド
    public static IEnumerator RequestCrystalCaseListIsAddStatus(List<int> items, System.Action<CrystalCaseGetAddStatusResponse> dst)
    {
        // Asks whether the given item ids can be added to the crystal case. dst receives the whole
        // response.
        var Obj = Instantiate(Resources.Load("Prefab/Network/CrystalCaseGetAddStatus_ver2"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        CrystalCaseGetAddStatusRequest request = new CrystalCaseGetAddStatusRequest();

        // items must not be null, since ToArray is called on it. The list is copied into an array
        // for the request.
        request.items = items.ToArray();
        APIResponse<CrystalCaseGetAddStatusResponse>.complete_callback
            = (response) =>
            {
                dst(response);
            };
        eventObj.GetComponent<CrystalCaseGetAddStatus_ver2>().Send(request);
        yield return null;
    }

    /// <summary>
    /// Requests team details for ownerPlayerNo. Unlike the other requests here, the prefab instance
    /// is not passed to DontDestroyOnLoad, so Unity destroys it when a scene load replaces the
    /// scene it is in.
    /// </summary>
    public static IEnumerator GetDiveTeamInfo(int ownerPlayerNo, System.Action<NicoTeamGetTeamDetailResponse> dst)
    {
        var Obj = Instantiate(Resources.Load("Prefab/Network/NicoTeamGetTeamDetail_ver2"));
        var eventObj = (GameObject)Obj;
        var request = new NicoTeamGetTeamDetailRequest { owner_player_no = ownerPlayerNo };

        APIResponse<NicoTeamGetTeamDetailResponse>.complete_callback
            = (NicoTeamGetTeamDetailResponse response) => { dst(response); };

        eventObj.GetComponent<NicoTeamGetTeamDetail_ver2>().Send(request);
        yield return null;
    }

    /// <summary>webセットアップ用認証Cookie情報を取得する(ログインはなしにしてください)</summary>
    public static IEnumerator RequestAuthenticationCookie(System.Action<AuthenticationCookieResponse.AuthenticationCookieInfo> dst)
    {
        // Sends with no request object. dst receives only the info member of the response.
        var Obj = Instantiate(Resources.Load("Prefab/Network/AuthenticationCookie"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        APIResponse<AuthenticationCookieResponse>.complete_callback
            = (AuthenticationCookieResponse response) => { dst(response.info); };
        eventObj.GetComponent<AuthenticationCookie>().Send();
        yield return null;
    }

    /// <summary>webセットアップ用認証シード情報を取得する</summary>
    public static IEnumerator RequestAuthenticationSeed(System.Action<AuthenticationSeedResponse.AuthenticationSeedInfo> dst)
    {
        // Same as the cookie request but for the seed. dst receives only the response's info
        // member.
        var Obj = Instantiate(Resources.Load("Prefab/Network/AuthenticationSeed"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        APIResponse<AuthenticationSeedResponse>.complete_callback
            = (AuthenticationSeedResponse response) => { dst(response.info); };
        eventObj.GetComponent<AuthenticationSeed>().Send();
        yield return null;
    }
    ////////////////////////////////////////////////// ギルド

    public static IEnumerator RequestGuildRecruitListRecommended(System.Action<GuildRecruitListRespons.GuildRecruitInfo[]> dst)
    {
        // No request object is built. dst receives the infoS array of the recommended recruit
        // response.
        var Obj = Instantiate(Resources.Load("Prefab/Network/GuildRecruitListRecommended_ver2"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);

        APIResponse<GuildRecruitListRecommendedRespons>.complete_callback
            = (GuildRecruitListRecommendedRespons response) => { dst(response.infoS); };
        eventObj.GetComponent<GuildRecruitListRecommended_ver2>().Send();
        yield return null;
    }

    /// <summary>
    /// mail is the only request field, and dst receives only the result.
    /// </summary>
    public static IEnumerator RequestGuilAllMailPost(string mail, System.Action<ServerApiResult> dst)
    {
        var Obj = Instantiate(Resources.Load("Prefab/Network/GuilAllMailPost"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);

        GuilAllMailRequestPacket RequestParam = new GuilAllMailRequestPacket();

        RequestParam.mail = mail;

        APIResponse<GuilAllMailResponsePacket>.complete_callback
            = (GuilAllMailResponsePacket response) => { dst(response.result); };
        eventObj.GetComponent<GuilAllMailPost>().Send(RequestParam);
        yield return null;
    }

    /// <summary>
    /// playerNo holds every destination player number, sent as destPlayerNoS with one subject and
    /// body for all of them.
    /// </summary>
    public static IEnumerator RequestMailMultiPost(int[] playerNo, string subject, string mail, System.Action<ServerApiResult> dst)
    {
        var Obj = Instantiate(Resources.Load("Prefab/Network/FriendMailMultiPost_ver2"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);

        FriendMailMultiPostRequestPacket RequestParam = new FriendMailMultiPostRequestPacket();

        RequestParam.destPlayerNoS = playerNo;
        RequestParam.subject = subject;
        RequestParam.mail = mail;

        APIResponse<FriendMailMultiPostResponsePacket>.complete_callback
            = (FriendMailMultiPostResponsePacket response) => { dst(response.result); };
        eventObj.GetComponent<FriendMailMultiPost_ver2>().Send(RequestParam);
        yield return null;
    }
    /// <summary>
    /// Sends with no request object. dst receives the voice_id array.
    /// </summary>
    public static IEnumerator RequestVoiceData(System.Action<int[]> dst)
    {
        var Obj = Instantiate(Resources.Load("Prefab/Network/VoiceList"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);

        APIResponse<AccountVoiceListResponsePacket>.complete_callback
            = (AccountVoiceListResponsePacket response) => { dst(response.voice_id); };
        eventObj.GetComponent<AccountVoiceList>().Send();
        yield return null;
    }
    /// <summary>
    /// Same shape as the voice request. dst receives the emotion_id array.
    /// </summary>
    public static IEnumerator RequestEmotionData(System.Action<int[]> dst)
    {
        var Obj = Instantiate(Resources.Load("Prefab/Network/EmotionData"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);

        APIResponse<AccountEmotionListResponsePacket>.complete_callback
            = (AccountEmotionListResponsePacket response) => { dst(response.emotion_id); };
        eventObj.GetComponent<AccountEmotionList>().Send();
        yield return null;
    }
    /**
	 * @brief   リーグ3v3/1v1 初期化 API
	 * @param   dst (LeagueDataInitResponse obj)
	 * @return  無し
	 * @note    指定したシーズン、リーグ番号のデータをセットアップする
	 **/
    public static IEnumerator LeagueDataInit(int season, int rule, System.Action<LeagueDataInitResponse> dst)
    {
        // season and rule are copied into season and rule_type. Each league call below that takes
        // these two parameters fills its request the same way.
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeagueDataInit"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeagueDataInitRequest request = new LeagueDataInitRequest();

        request.season = season;
        request.rule_type = rule;
        APIResponse<LeagueDataInitResponse>.complete_callback
            = (LeagueDataInitResponse response) => { dst(response); };
        eventObj.GetComponent<LeagueDataInit>().Send(request);
        yield return null;
    }

	/**
     * @brief   リーグ3v3/1v1 プレイヤー状態取得 API
     * @param   dst (LeagueStatusGetResponse obj)
     * @return  無し
     * @note    指定したシーズン、リーグ番号のプレイヤー状態を取得する
     **/
    public static IEnumerator LeagueStatusGet(int season, int rule, System.Action<LeagueStatusGetResponse> dst)
    {
        // Same shape as LeagueDataInit, with the status request and response types.
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeagueStatusGet"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeagueStatusGetRequest request = new LeagueStatusGetRequest();

        request.season = season;
        request.rule_type = rule;
        APIResponse<LeagueStatusGetResponse>.complete_callback
            = (LeagueStatusGetResponse response) => { dst(response); };
        eventObj.GetComponent<LeagueStatusGet>().Send(request);
        yield return null;
    }

    /**
	 * @brief   グランドリーグ プレイヤー状態取得 API
	 * @param   dst (LeagueStatusGetResponse obj)
	 * @return  無し
	 * @note    指定したシーズンのプレイヤー状態を取得する
	 **/
    public static IEnumerator LeagueGvStatusGet(int season, int rule_type, System.Action<LeagueGvStatusGetResponse> dst)
    {
        // Grand league status has its own request and response types but uses the same season and
        // rule_type fields.
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeagueGvStatusGet"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeagueGvStatusGetRequest request = new LeagueGvStatusGetRequest();

        request.season = season;
        request.rule_type = rule_type;
        APIResponse<LeagueGvStatusGetResponse>.complete_callback
            = (LeagueGvStatusGetResponse response) => { dst(response); };
        eventObj.GetComponent<LeagueGvStatusGet>().Send(request);
        yield return null;
    }

    /**
	 * @brief   リーグ3v3/1v1 プレイヤー登録 API
	 * @param   dst (LeagueEntryResponse obj)
	 * @return  無し
	 * @note    指定したシーズン、リーグ番号のプレイヤー登録を行う
	 **/
    public static IEnumerator LeagueEntryPlayer(int season, int rule, System.Action<LeagueEntryResponse> dst)
    {
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeagueEntry"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeagueEntryRequest request = new LeagueEntryRequest();

        request.season = season;
        request.rule_type = rule;
        APIResponse<LeagueEntryResponse>.complete_callback
            = (LeagueEntryResponse response) => { dst(response); };
        eventObj.GetComponent<LeagueEntry>().Send(request);
        yield return null;
    }

    /**
	 * @brief   リーグ3v3/1v1 プレイヤー登録キャンセル API
	 * @param   dst (LeagueEntryCancelResponse obj)
	 * @return  無し
	 * @note    指定したシーズン、リーグ番号のプレイヤー登録キャンセルを行う
	 **/
    public static IEnumerator LeagueEntryCancelPlayer(int season, int rule, System.Action<LeagueEntryCancelResponse> dst)
    {
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeagueEntryCancel"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeagueEntryCancelRequest request = new LeagueEntryCancelRequest();

        request.season = season;
        request.rule_type = rule;
        APIResponse<LeagueEntryCancelResponse>.complete_callback
            = (LeagueEntryCancelResponse response) => { dst(response); };
        eventObj.GetComponent<LeagueEntryCancel>().Send(request);
        yield return null;
    }

    /**
	 * @brief   リーグ3v3/1v1 プレイヤー一覧を取得 API
	 * @param   dst (LeaguePvRankingResponse obj)
	 * @return  プレイヤー一覧情報
	 * @note 	指定したシーズン、リーグ番号のプレイヤー一覧リスト
	 **/
    public static IEnumerator LeaguePvRankingList(int season, int rule, System.Action<LeaguePvRankingResponse> dst)
    {
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeaguePvRanking"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeaguePvRankingRequest request = new LeaguePvRankingRequest();

        request.season = season;
        request.rule_type = rule;
        APIResponse<LeaguePvRankingResponse>.complete_callback
            = (LeaguePvRankingResponse response) => { dst(response); };
        eventObj.GetComponent<LeaguePvRanking>().Send(request);
        yield return null;
    }

    /**
	 * @brief   グランドリーグ プレイヤー一覧を取得 API
	 * @param   dst (LeaguePvRankingResponse obj)
	 * @return  プレイヤー一覧情報
	 * @note 	指定したシーズン、リーグ番号のプレイヤー一覧リスト
	 **/
    public static IEnumerator LeagueGvPvRankingList(int season, PlayerControllerBase.ControllerCategory category, System.Action<LeagueGvRankingResponse> dst)
    {
        // The category enum is sent as its int value in client_category, not as a rule type.
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeagueGvRanking"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeagueGvRankingRequest request = new LeagueGvRankingRequest();

        request.season = season;
        request.client_category = (int)category;
        APIResponse<LeagueGvRankingResponse>.complete_callback
            = (LeagueGvRankingResponse response) => { dst(response); };
        eventObj.GetComponent<LeagueGvRanking>().Send(request);
        yield return null;
    }

    /**
	 * @brief   リーグ3v3のみ 指定ページのプレイヤー一覧を取得 API
	 * @param   dst (LeaguePvRankingResponse obj)
	 * @return  プレイヤー一覧情報
	 * @note 	指定したシーズン、リーグ番号のプレイヤー一覧リスト
	 **/
    public static IEnumerator LeaguePvGetPageRankingList(int season, int rule, int page, int limit, System.Action<LeaguePvRankingResponse> dst)
    {
        // Uses the LeaguePvRanking prefab and the LeaguePvRankingResponse callback slot, like
        // LeaguePvRankingList, and adds page and limit. Calling either one assigns the slot the
        // other one uses.
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeaguePvRanking"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeaguePvRankingRequest request = new LeaguePvRankingRequest();

        request.season = season;
        request.rule_type = rule;
        request.page = page;
        request.limit = limit;
        APIResponse<LeaguePvRankingResponse>.complete_callback
            = (LeaguePvRankingResponse response) => { dst(response); };
        eventObj.GetComponent<LeaguePvRanking>().Send(request);
        yield return null;
    }

    /**
	 * @brief   リーグ参加プレイヤーリストの自分の順位を取得 API
	 * @param   dst (LeagueListEntryResponse obj)
	 * @return  プレイヤー一覧情報
	 * @note 	指定したシーズン、リーグ番号のプレイヤー一覧が自分含み100位はどに表示されるプレイヤーが取得される
	 **/
    public static IEnumerator LeagueListEntryMe(int season, int rule, System.Action<LeagueListEntryResponse> dst)
    {
        // Same season and rule_type request shape. dst receives the entry list response whole.
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeagueListEntry"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeagueListEntryRequest request = new LeagueListEntryRequest();

        request.season = season;
        request.rule_type = rule;
        APIResponse<LeagueListEntryResponse>.complete_callback
            = (LeagueListEntryResponse response) => { dst(response); };
        eventObj.GetComponent<LeagueListEntry>().Send(request);
        yield return null;
    }

    /**
	 * @brief   リーグマッチング情報を取得 API
	 * @param   dst (LeagueMatchingInfoResponse obj)
	 * @return  指定したシーズン、リーグ番号の情報
	 * @note 	選択したシーズン、リーグ番号のマッチング情報が取得される
	 **/
    public static IEnumerator LeagueMatchingInfo(int season, int rule, System.Action<LeagueMatchingInfoResponse> dst)
    {
        // Same season and rule_type request shape, with the matching-info types.
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeagueMatchingInfo"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeagueMatchingInfoRequest request = new LeagueMatchingInfoRequest();

        request.season = season;
        request.rule_type = rule;
        APIResponse<LeagueMatchingInfoResponse>.complete_callback
            = (LeagueMatchingInfoResponse response) => { dst(response); };
        eventObj.GetComponent<LeagueMatchingInfo>().Send(request);
        yield return null;
    }

    /**
	 * @brief   リーグ3v3/1v1 プレイヤー結果情報を取得 API
	 * @param   dst (LeagueResultGetResponse obj)
	 * @return  無し
	 * @note    指定したシーズン、リーグ番号のプレイヤー状態を取得する
	 **/
    public static IEnumerator LeagueResultGet(int season, int rule, System.Action<LeagueResultGetResponse> dst)
    {
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeagueResultGet"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeagueResultGetRequest request = new LeagueResultGetRequest();

        request.season = season;
        request.rule_type = rule;
        APIResponse<LeagueResultGetResponse>.complete_callback
            = (LeagueResultGetResponse response) => { dst(response); };
        eventObj.GetComponent<LeagueResultGet>().Send(request);
        yield return null;
    }

    /**
	 * @brief   グランドリーグ 結果情報を取得 API
	 * @param   dst (LeagueResultGetResponse obj)
	 * @return  無し
	 * @note    指定したシーズンのプレイヤー状態を取得する
	 **/
    public static IEnumerator LeagueGvResultGet(int season, int rule, System.Action<LeagueResultGetResponse> dst)
    {
        // Builds a grand league request but registers the callback under LeagueResultGetResponse,
        // the same slot LeagueResultGet uses.
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeagueGvResultGet"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeagueGvResultGetRequest request = new LeagueGvResultGetRequest();

        request.season = season;
        request.rule_type = rule;
        APIResponse<LeagueResultGetResponse>.complete_callback
            = (LeagueResultGetResponse response) => { dst(response); };
        eventObj.GetComponent<LeagueGvResultGet>().Send(request);
        yield return null;
    }

    /**
	 * @brief   グランドリーグ 初期化 API
	 * @param   dst (LeagueGvDataInitResponse obj)
	 * @return  無し
	 * @note    指定したシーズンのデータをセットアップする
	 **/
    public static IEnumerator LeagueGvDataInit(int season, System.Action<LeagueGvDataInitResponse> dst)
    {
        // Only season is set on this request.
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeagueGvDataInit"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeagueGvDataInitRequest request = new LeagueGvDataInitRequest();

        request.season = season;
        APIResponse<LeagueGvDataInitResponse>.complete_callback
            = (LeagueGvDataInitResponse response) => { dst(response); };
        eventObj.GetComponent<LeagueGvDataInit>().Send(request);
        yield return null;
    }

    /**
	 * @brief   グランドリーグ 参加登録 API
	 * @param   dst (LeagueGvEntryReadyResponse obj)
	 * @return  無し
	 * @note    指定したシーズンの参加登録を行う
	 **/
    public static IEnumerator LeagueGvEntryReady(int season, int player_client_type, int etcClient, System.Action<LeagueGvEntryReadyResponse> dst)
    {
        // season, player_client_type and etcClient are copied into the request unchanged.
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeagueGvEntryReady_ver2"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeagueGvEntryReadyRequest request = new LeagueGvEntryReadyRequest();

        request.season = season;
        request.player_client_type = player_client_type;
        request.etcClient = etcClient;
        APIResponse<LeagueGvEntryReadyResponse>.complete_callback
            = (LeagueGvEntryReadyResponse response) => { dst(response); };
        eventObj.GetComponent<LeagueGvEntryReady_ver2>().Send(request);
        yield return null;
    }

    /**
	 * @brief   グランドリーグ 参加登録キャンセル API
	 * @param   dst (LeagueGvEntryReadyCancelResponse obj)
	 * @return  無し
	 * @note    指定したシーズンの参加登録キャンセルを行う
	 **/
    public static IEnumerator LeagueGvEntryReadyCancel(int season, System.Action<LeagueGvEntryReadyCancelResponse> dst)
    {
        // Only season is set, in the same way as in LeagueGvDataInit.
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeagueGvEntryReadyCancel"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeagueGvEntryReadyCancelRequest request = new LeagueGvEntryReadyCancelRequest();

        request.season = season;
        APIResponse<LeagueGvEntryReadyCancelResponse>.complete_callback
            = (LeagueGvEntryReadyCancelResponse response) => { dst(response); };
        eventObj.GetComponent<LeagueGvEntryReadyCancel>().Send(request);
        yield return null;
    }

    /**
	 * @brief   グランドリーグ 完全プレーヤーの数を取得する API
	 * @param   dst (LeagueGvEntryReadyInfoResponse obj)
	 * @return  無し
	 * @note    指定したシーズンの数を取得
	 **/
    public static IEnumerator LeagueGvEntryReadyInfo(System.Action<LeagueGvEntryReadyInfoResponse> dst)
    {
        // The request is sent as constructed, with no fields set here.
        var Obj = Instantiate(Resources.Load("Prefab/Network/LeagueGvEntryReadyInfo"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        LeagueGvEntryReadyInfoRequest request = new LeagueGvEntryReadyInfoRequest();

        APIResponse<LeagueGvEntryReadyInfoResponse>.complete_callback
            = (LeagueGvEntryReadyInfoResponse response) => { dst(response); };
        eventObj.GetComponent<LeagueGvEntryReadyInfo>().Send(request);
        yield return null;
    }
    ////////////////////////////////////////////////// PvPマッチング

    public static IEnumerator RequestPvListRoom(System.Action<long, PvpRoomInfo[]> dst)
    {
        // Ends with yield break right after Send instead of waiting a frame. dst gets
        // reserve_map_uid and the room array.
        var Obj = Instantiate(Resources.Load("Prefab/Network/PvpListRoom_ver2"));
        var eventObj = (GameObject)Obj;
        GameObject.DontDestroyOnLoad(eventObj);
        var request = new PvpListRoomRequestPacket();
        APIResponse<PvpListRoomResponsePacket>.complete_callback = (response =>
        {
            dst(response.reserve_map_uid, response.infoS);
        });
        eventObj.GetComponent<PvpListRoom_ver2>().Send(request);
        yield break;
    }

	/// <summary>
	/// Values run in order from NONE = 0, so MATCHING is 1, MATCHED 2, JOIN_ROOM 3, SET_INROOM 4
	/// and MAX 5.
	/// </summary>
	public enum MatchingState
	{
		NONE = 0
		, MATCHING
		, MATCHED
		, JOIN_ROOM
		, SET_INROOM
		, MAX
	}

    public delegate void ResponseCallBack(long rid, string[] members);

    public static UnityAction eraseBGMChangeEvent;

    public static UnityAction eraseRoomMemberUpdated;

    /// <summary>
    /// Four flags, all false at start. ComeBackCheck below reads and sets only index 0 and never
    /// resets it.
    /// </summary>
    public static bool[] isReceived_ComeBackCheck = { false, false, false, false };

    /// <summary>
    /// Fills slot 0 of a four-slot result array through the single-response ComeBackCheck overload,
    /// but only while flag 0 is false. The other three slots stay null.
    /// </summary>
    public static IEnumerator ComeBackCheck(System.Action<ComeBackCheckResponsePacket[]> dst)
    {
        int now = 0;
        ComeBackCheckResponsePacket[] checkResponse = new ComeBackCheckResponsePacket[4];

		// lobbyサーバー
        if (!CommonApi.isReceived_ComeBackCheck[0])
            yield return CommonApi.ComeBackCheck(ret => { checkResponse[now] = ret; CommonApi.isReceived_ComeBackCheck[0] = true; });
        // The callback captures the variable now and not its value, so the slot it writes is the
        // value of now when the callback runs.
        ++now;

        // 受信待ち
		yield return CommonApi.WaitFor(() => { return (CommonApi.isReceived_ComeBackCheck[0]); });
        // If flag 0 was already true on entry, no request is sent and every slot passed to dst is
        // null.
        dst(checkResponse);
    }
}
