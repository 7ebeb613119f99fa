/*
 * Provides static CommonApi helpers of two kinds: server calls, and option settings stored on the
 * device. Most server calls give a request packet to NetManager.inst.ExchangePacket. Their
 * response lambda passes either the whole response or one field of it to the caller's dst
 * callback, and the Coroutine is returned so callers can yield on it. Most option loaders read
 * PlayerPrefsUtil under a key returned by a Module method, and first write a default when that key
 * is absent, so every later read returns a stored value. Most boolean options are stored as ints
 * and read as true only when the value is exactly 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class CommonApi : CommonUtil
{
    /*
    GAME_GACHALIST_LINEUP
    ガチャラインアップ取得

    	要求パケット['gacha_no']
    */
    [System.Obsolete]
    public static Coroutine GameGachaListLineupStart(System.Action<int[]> dst, int gacha_no)
    {
        // The response lambda keeps only the card numbers and drops the other fields of each
        // lineup entry.
        return NetManager.inst.ExchangePacket<GameGachaListLineupResponse>(response =>
        {
            // The output array has the same length and order as response.ret.array, so list[i] is
            // the cardNo of entry i; for example, three entries give a three-element array.
            int[] list = new int[response.ret.array.Length];
            for(int i = 0; i < response.ret.array.Length; ++i)
            {
                list[i] = response.ret.array[i].cardNo;
            }

            dst(list);
            return;
        }, new GameGachaListLineupRequestPacket(gacha_no));
    }


    /*
    GAME_GACHALIST_LINEUP
    ガチャラインアップ取得2

    	要求パケット['gacha_no']
    */
    public static Coroutine GameGachaListLineupStart_New(System.Action<GameGachaListLineupResponse.LineupData[]> dst, int gacha_no)
    {
        // This variant passes whole LineupData entries from response.ret.res, where the obsolete
        // method passes only the card numbers taken from response.ret.array.
        return NetManager.inst.ExchangePacket<GameGachaListLineupResponse>(response =>
        {
            var rers = new List<GameGachaListLineupResponse.LineupData>();
            // When res is null, the list stays empty, so dst receives a zero-length array rather
            // than null.
            if (response.ret.res != null)
            {
                for (int i = 0; i < response.ret.res.Length; ++i)
                {
                    rers.Add(response.ret.res[i]);
                }
            }
            // ToArray gives dst an array separate from the response, so later changes to rers or
            // res do not show through it.
            dst(rers.ToArray());
            return;
        }, new GameGachaListLineupRequestPacket(gacha_no));
    }

    /// <summary>
    /// last_history_no is sent as the command argument that follows the first string; this method
    /// does not use it in any other way.
    /// </summary>
    public static Coroutine GetRecentChatLog(System.Action<ServerApiResult> dst, long last_history_no)
    {
        return GameCommandApi.CallCommand(result =>
        {
            // A null result (command failed) is turned into an Error result, so dst is always
            // called.
            if (result == null)
            {
                dst(ServerApiResult.Error);
                return;
            }

            // The first result element must be a numeric string; int.Parse throws otherwise, and
            // the parsed code is cast straight to ServerApiResult without a range check.
            dst((ServerApiResult)int.Parse((string)result[0]));

        }, Module.gwm<string>(972267400u), last_history_no);
    }


    /*
    魔宝石による強化

    	要求パケット['target_item_unique_id']
    	            ['enhance_type_id']
    */
    public static Coroutine ItemTypeEnhances(System.Action<ServerApiResult> dst, long targetItemUniqueID, int enhanceTypeID)
    {
        // ret is passed to the caller unchanged, so this method itself never reports success or
        // failure; dst receives whatever ServerApiResult the server returned.
        return NetManager.inst.ExchangePacket<ItemTypeEnhancesResponse>(response =>
        {
            dst(response.ret);
            return;
        }, new ItemTypeEnhancesRequestPacket(targetItemUniqueID, enhanceTypeID));
    }

    public static IEnumerator GetShortcutPageMax(System.Action<int> dst, MonoBehaviour parent)
    {
        yield break;
    }

    public static int LoadShortcutPage()
    {
        // A stored value of 0 is handled the same as a missing value, so the fallback below runs
        // in both cases.
        int page = PlayerPrefsUtil.GetInt(Module.gwl<string>(3521775114u));
        if (0 == page)
        {
            // The const data element is used as the default only when it exists, and only its
            // first value entry is read.
            ConstElement ele = GlobalResources.GLOBAL_RESOURCES.constData.GetElement(Module.gwm<string>(1137829852u));
            if (ele != null)
            {
                // int.Parse throws if the first entry is not a whole number, and value[0] throws
                // if the value list is empty.
                page = int.Parse(ele.value[0]);
            }
            else
            {
                // When no const element is found, the page count falls back to 3.
                page = 3;
            }

            // The resolved page is stored with SetInt under the key from Module.gwp, and the same
            // value is returned.
            PlayerPrefsUtil.SetInt(Module.gwp<string>(3120780851u), page);
        }

        return page;
    }

    public static int LoadEmotionShortcutPage()
    {
        // This works like LoadShortcutPage, but it reads and writes under one key, so after the
        // first call the stored non-zero value is returned without a const data lookup.
        int page = PlayerPrefsUtil.GetInt(Module.gwm<string>(157320536u));
        if (0 == page)
        {
            ConstElement ele = GlobalResources.GLOBAL_RESOURCES.constData.GetElement(Module.gwl<string>(2669831854u));
            if (ele != null)
            {
                page = int.Parse(ele.value[0]);
            }
            else
            {
                page = 3;
            }

            // Writing back under the key that was read ensures the next call finds a non-zero
            // value, unless the const data itself gave 0.
            PlayerPrefsUtil.SetInt(Module.gwm<string>(157320536u), page);
        }

        return page;
    }

    public static Coroutine UpdateShortcutPageMax(System.Action<int> dst, MonoBehaviour parent)
    {
        // The enumerator runs on parent, so it stops if parent is destroyed or its GameObject is
        // deactivated; the lambda only forwards to dst whatever GetShortcutPageMax reports.
        return parent.StartCoroutine(GetShortcutPageMax(result =>
        {
            dst(result);
        }, parent));
    }


    public static bool LoadEmotionShortcutIconEnable()
    {
        string key = Module.gwp<string>(2197920810u);

        // The HasKey check writes the default only on first use; after that, a value the user
        // saved is never overwritten here.
        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }

        // Any stored value other than 1 reads as false, so 0, 2 and -1 all disable the option.
        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static bool LoadQuestAcceptIconEnable()
    {
        string key = Module.gwm<string>(539775890u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static bool LoadHomeReturnIconEnable()
    {
        string key = Module.gwn<string>(161872612u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static bool LoadPortraitChatIconEnable()
    {
        string key = Module.gwl<string>(1179857024u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static IEnumerator LoadProfileInspectionReleaseEnable(System.Action<bool> dst)
    {
        // As an iterator method, none of this body runs until the caller starts enumerating it;
        // dst is then called during the first MoveNext, before the enumerator ends.
        string key = Module.gwk(6);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }

        // This option is read with GetBool instead of the == 1 comparison the other boolean
        // loaders use.
        dst(PlayerPrefsUtil.GetBool(key));
        yield break;
    }

    public static bool LoadMyLifeBarEnable()
    {
        string key = Module.gwl<string>(958660446u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static bool LoadLifeBarIconEnable()
    {
        string key = Module.gwn<string>(2509740474u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }
        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static bool LoadPartyBarEnable()
    {
        string key = Module.gwp<string>(2307798252u);
        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }
        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static bool LoadShowDropEnable()
    {
        string key = Module.gwn<string>(394676476u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            // This option defaults to 0, so it reads as off until it is set to 1.
            PlayerPrefsUtil.SetInt(key, 0);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static bool LoadUserRaidNotifyEnable()
    {
        string key = Module.gwn<string>(1817709876u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static bool LoadGuerrillaQuestNotifyEnable()
    {
        string key = Module.gwl<string>(3556038064u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static bool LoadSiegeNotifyEnable()
    {
      string key = Module.gwn<string>(2694172203u);

      if (!PlayerPrefsUtil.HasKey(key))
      {
        PlayerPrefsUtil.SetInt(key, 1);
      }

      return PlayerPrefsUtil.GetInt(key) == 1;
    }

    /// <summary>
    /// プッシュ通知受信状態の取得
    /// </summary>
    /// <returns>0=全てオフ, 1=全ての通知を受け取る, 2=通知受け取らない時間帯, 3=その他</returns>
    public static int LoadUserPushNotifyReceiveType()
    {
        // The push notification mode is stored as an int, and 3 is written when no value exists
        // yet.
        string key = Module.gwp<string>(167049165u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 3);
        }

        // The raw stored int is returned without a range check, so a value outside 0 to 3 reaches
        // the caller unchanged.
        return PlayerPrefsUtil.GetInt(key);
    }

    public static bool LoadInspectionDispEnable()
    {
        string key = Module.gwn<string>(1636640204u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    /// <summary>
    /// スクリーンショットのモンスター、NPC名表示有効無効
    /// </summary>
    public static bool LoadScreenshotNPCMonsterNameEnable()
    {
        string key = Module.gwp<string>(1138771951u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            // Monster and NPC names in screenshots default to off, while the screenshot log and
            // shutter sound below default to on.
            PlayerPrefsUtil.SetInt(key, 0);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    /// <summary>
    /// スクリーンショットログ表示有効無効
    /// </summary>
    public static bool LoadScreenshotLogEnable()
    {
        string key = Module.gwl<string>(3628823658u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    /// <summary>
    /// スクリーンショットシャッター音有効無効
    /// </summary>
    public static bool LoadScreenshotShutterSoundEnable()
    {
        string key = Module.gwm<string>(3468581553u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static bool LoadBlackListDispSettingEnable()
    {
        string key = Module.gwm<string>(2417172289u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            // The blacklist display setting defaults to 0, which reads as false.
            PlayerPrefsUtil.SetInt(key, 0);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static bool LoadGuideLineDipsEnable()
    {
        string key = Module.gwn<string>(3823267616u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }
        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static bool LoadMissionDispEnbale()
    {
        string key = Module.gwp<string>(3538629552u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static bool LoadQuestInfoDispEnbale()
    {
        string key = Module.gwo<string>(4161278876u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }
        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    /// <summary>
    /// チャット発言時にチェック画面を表示するか
    /// </summary>
    public static bool LoadChatCheckSettingEnable()
    {
        string key = Module.gwn<string>(957714714u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            // The chat check screen defaults to off, so it appears only after this value has been
            // set to 1.
            PlayerPrefsUtil.SetInt(key, 0);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static bool LoadShortCutIconType()
    {
        // The result is a bool even though the name refers to a type: a stored 1 selects one icon
        // type, and any other value selects the other.
        string key = Module.gwo<string>(3093971144u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 0);
        }

        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    /// <summary>
    /// チャットログ分散表示有効無効
    /// </summary>
    public static bool LoadChatLogType()
    {
        // The split chat log display defaults to 0, which reads as false.
        string key = Module.gwm<string>(4100066504u);
        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 0);
        }
        return (PlayerPrefsUtil.GetInt(key) == 1);
    }

    public static int LoadMenuType()
    {
        string key = Module.gwo<string>(3916418450u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            // The default for a missing key comes from LoadDefaultMenuType, so changing that
            // method changes the initial menu type for users who have no stored value.
            PlayerPrefsUtil.SetInt(key, LoadDefaultMenuType());
        }

        return PlayerPrefsUtil.GetInt(key);
    }

    public static int LoadSalonIsFirst()
    {
        string key = Module.gwl<string>(2541299442u);

        if (!PlayerPrefsUtil.HasKey(key))
        {
            // The stored int is returned as-is rather than as a bool, so callers can check it
            // against more than two values.
            PlayerPrefsUtil.SetInt(key, 0);
        }

        return PlayerPrefsUtil.GetInt(key);
    }

    public static int LoadDefaultMenuType()
    {
        // The default menu type is a constant 0, and it is used only when the menu type key is
        // missing.
        return 0;
    }

    public static int LoadSkillBoostSetting()
    {
        // The skill boost setting shares its key with SetSkillBoostSetting and defaults to 1 when
        // that key is missing.
        string key = Module.gwm<string>(1352742541u);
        if (!PlayerPrefsUtil.HasKey(key))
        {
            PlayerPrefsUtil.SetInt(key, 1);
        }
        return PlayerPrefsUtil.GetInt(key);
    }

    public static void SetSkillBoostSetting(int settingID)
    {
        // Any int is stored without validation, and LoadSkillBoostSetting returns it unchanged on
        // the next read.
        PlayerPrefsUtil.SetInt(Module.gwm<string>(1352742541u), settingID);
        return;
    }

    /// <summary>
    /// イベント専用アバター設定リセット
    /// </summary>
    public static Coroutine EventCharacterReset(System.Action<ServerApiResult> dst)
    {
        return NetManager.inst.ExchangePacket<EventCharacterResetResponse>(result =>
        {
            dst(result.ret);
            return;
        }, new EventCharacterResetRequestPacket());
    }

    /// <summary>
    /// プレイヤーのアバター情報を更新します
    /// </summary>
    public static IEnumerator UpdatePlayerAvater(System.Action dst)
    {
        // dst is called during the first MoveNext of the enumerator, so nothing happens if the
        // caller never iterates it.
        dst();
        yield break;
    }

    /// <summary>
    /// 共通ウィンドウを作成するための機能を提供します
    /// </summary>
    /// <param name="builder">ウィンドウ情報の構築機能</param>
    /// <returns>作成したウィンドウ</returns>
    public static ICommonWindow CreateCommonWindow(ICommonWindowBuilder builder)
    {
        // A new director is created for each call, so no director state is shared between windows;
        // the returned window is whatever Create builds from builder.
        CommonWindowDirector director = new CommonWindowDirector();
        return director.Create(builder);
    }

    /// <summary>
    /// クリスタルケースへ回収
    /// </summary>
    public static Coroutine CrystalCaseCrystallizeStart(System.Action<ServerApiResult> dst, long item_uid, int amount, InventoryType src_inventory, long cost_item_uid)
    {
        return NetManager.inst.ExchangePacket<CrystalCaseCrystallizeResponse>(result =>
        {
            // The crystallize and restore calls each pass only the result code to dst, and the
            // caller has to fetch the updated state separately if it needs it.
            dst(result.ret);
            return;
        }, new CrystalCaseCrystallizeRequestPacket(item_uid, amount, src_inventory, cost_item_uid));
    }

    /// <summary>
    /// クリスタルケースから復元
    /// </summary>
    public static Coroutine CrystalCaseRestoreStart(System.Action<ServerApiResult> dst, long item_uid, int amount, InventoryType dst_inventory, long cost_item_uid)
    {
        return NetManager.inst.ExchangePacket<CrystalCaseRestoreResponse>(result =>
        {
            dst(result.ret);
            return;
        }, new CrystalCaseRestoreRequestPacket(item_uid, amount, dst_inventory, cost_item_uid));
    }

	/// <summary>
    /// クリスタルケースの一覧取得
    /// </summary>
	public static Coroutine ListupCrystalCaseStart(System.Action<InventoryListResponsePacket.Bag[], int> dst)
    {
        return NetManager.inst.ExchangePacket<CrystalCaseListResponse>(result =>
        {
            // The callback receives two values from one response: the bag array and the
            // restoration cost.
            dst(result.ret.bag, result.ret.restoration_cost);
            return;
        }, new CrystalCaseListRequestPacket());
    }

    /// <summary>
    /// クリスタルケースの追加タイマー取得開始
    /// </summary>
    public static Coroutine CrystalCaseGetAddStatusStart(System.Action<CrystalCaseGetAddStatusResponse> dst)
    {
        return NetManager.inst.ExchangePacket<CrystalCaseGetAddStatusResponse>(result =>
        {
            // The whole response object is passed through, leaving it to the caller to interpret
            // the timer fields.
            dst(result);
            return;
        }, new CrystalCaseGetAddStatusRequestPacket());
    }

    /// <summary>
    /// [ニコ生連携]入部したチームの詳細情報取得リクエスト
    /// </summary>
    public static Coroutine GetNicoTeamDetailList(System.Action<NicoTeamGetTeamDetailResponse> dst)
    {
        return NetManager.inst.ExchangePacket<NicoTeamGetTeamDetailResponse>(result =>
        {
            // The full response object is passed to dst without being checked or unpacked.
            dst(result);
        }, new NicoTeamGetTeamDetailRequestPacket());
    }

    /// <summary>
    /// 認証Cookieの有効判定と認証済みIDの取得
    /// </summary>
    public static Coroutine IsAuthenticationCookie(System.Action<AuthenticationCookieResponse.AuthenticationCookieInfo> dst, string cookie)
    {
        return NetManager.inst.ExchangePacket<AuthenticationCookieResponse>(result =>
        {
            // Only the cookie info held in ret is passed on, and the response wrapper is dropped.
            dst(result.ret);
        }, new AuthenticationCookieRequestPacket(cookie));
    }

    public static Coroutine AuthenticationSeed(System.Action<AuthenticationSeedResponse.AuthenticationSeedInfo> dst)
    {
        return NetManager.inst.ExchangePacket<AuthenticationSeedResponse>(result =>
                {
                    // Only the seed info held in ret is passed to dst.
                    dst(result.ret);
                }, new AuthenticationSeedRequestPacket());
    }

    /// <summary>
    /// おすすめのギルド募集一覧を取得
    /// </summary>
	public static Coroutine GuildListRecruitRecommended(System.Action<GuildRecruitListRespons.GuildRecruitInfo[]> dst)
    {
        return NetManager.inst.ExchangePacket<GuildRecruitListRecommendedRespons>(result =>
        {
            // The recommended list reuses the GuildRecruitInfo element type of the general recruit
            // list response, so callers can handle both lists in the same way.
            dst(result.ret);
        }, new GuildRecruitListRecommendedRequestPacket());
    }

  /// <summary>
  /// 仲間一括メール
  /// </summary>
  public static Coroutine GuildAllMail(System.Action<ServerApiResult> dst, string title, string message)
  {
    return NetManager.inst.ExchangePacket<GuilAllMailResponsePacket>(response =>
    {
      // A single request carries one title and message for all recipients, and dst receives one
      // result code for the whole send.
      dst(response.ret);
      return;
    }, new GuilAllMailRequestPacket(title, message));
  }

  /// <summary>
  /// 複数にメールを送信する
  /// </summary>
  public static Coroutine FriendMailMultiPost(System.Action<ServerApiResult> dst, int[] send_list, string title, string message)
  {
    return NetManager.inst.ExchangePacket<FriendMailMultiPostResponsePacket>(response =>
    {
      // Every id in send_list gets the same title and message, and dst receives one result code
      // for the whole batch rather than one per recipient.
      dst(response.ret);
      return;
    }, new FriendMailMultiPostRequestPacket(send_list, title, message));
  }

  /// <summary>
  /// 購入しているボイスリスト
  /// </summary>
  public static Coroutine AccountVoiceList(System.Action<int[]> dst)
  {
    return NetManager.inst.ExchangePacket<AccountVoiceListResponsePacket>(response =>
    {
      // The id array from ret is passed to dst directly, without being copied or filtered.
      dst(response.ret);
      return;
    }, new AccountVoiceListRequestPacket());
  }

  /// <summary>
  /// 購入しているエモーションリスト
  /// </summary>
  public static Coroutine AccountEmotionListRequestPacket(System.Action<int[]> dst)
  {
    return NetManager.inst.ExchangePacket<AccountEmotionListResponsePacket>(response =>
    {
      dst(response.ret);
      return;
    }, new AccountEmotionListRequestPacket());
  }

  /// <summary>
  /// ボイス再生リクエスト
  /// </summary>
  public static void SendPlayVoice(int voice_id)
  {
    // This sends the command without a callback, so the caller is not told whether the voice
    // request succeeded.
    GameCommandApi.RequestCommand(Module.gwn<string>(1909033369u), voice_id);
  }
}
