/*
 * Wraps client-to-server calls as static helpers that return a Unity Coroutine and hand their
 * result to a caller-supplied callback, usually named dst. Most helpers build a request packet and
 * pass it to NetManager.inst.ExchangePacket, or to ExchangePacketWithDialog, which also takes a
 * cancel action; the response callback then picks out one field or converts the reply with
 * ApiResult(). Others go through GameCommandApi.CallCommand and parse the returned string fields,
 * with field 0 read by int.Parse. The map resource loader collects asset paths from a
 * MobfieldInResponse, fills one shared dictionary from load callbacks and waits on a polled flag
 * before handing the dictionary over. Offline connection picks a newer or an older authentication
 * flow; the older one authenticates, queues a hand-built packet unit, waits for its reply and
 * decodes it through a NetJobController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public partial class CommonApi : CommonUtil
{
    /// <summary>ヘアサロンでの容姿の変更</summary>
    public static Coroutine HairSalonModify(Action<ServerApiResult> dst, ushort hairType, byte hairColor, byte skinColor, short faceType, bool useMakeupStone)
    {
        // The response callback converts the reply with ApiResult(), so dst only ever sees the
        // result code and never the response packet itself.
        return NetManager.inst.ExchangePacket<HairSalonModifyResponse>(response => dst(response.ApiResult()), new HairSalonModifyRequest(hairType, hairColor, skinColor, faceType, useMakeupStone));
    }

    /// <summary>アイテム図鑑　詳細</summary>
    public static Coroutine CollectBookAnalyze(Action<CollectBookAnalyzeResponse.Info> dst, long target_item_uid)
    {
        // The item is identified by its unique id (a long); dst receives only detail_info from the
        // reply.
        return NetManager.inst.ExchangePacket<CollectBookAnalyzeResponse>(response => dst(response.detail_info), new CollectBookAnalyzeRequest(target_item_uid));
    }

    /// <summary>アイテム図鑑一覧</summary>
    public static Coroutine CollectBookGetDisplayList(Action<CollectBookDisplayListResponse.CollectBookItemInfo[]> dst, int target_character_id, int list_start, byte limit)
    {
        // list_start and limit page through the list; limit is a byte, so one request can ask for
        // at most 255 entries.
        return NetManager.inst.ExchangePacket<CollectBookDisplayListResponse>(response => dst(response.item_list), new CollectBookDisplayListRequest(target_character_id, list_start, limit));
    }

    /// <summary>簡易版アイテム図鑑一覧</summary>
    public static Coroutine CollectBookGetDisplayListShort(Action<CollectBookDisplayListShortResponse.CollectBookItemInfo[]> dst, int target_character_id, int list_start, byte limit)
    {
        return NetManager.inst.ExchangePacket<CollectBookDisplayListShortResponse>(response => dst(response.item_list), new CollectBookDisplayListShortRequest(target_character_id, list_start, limit));
    }

    /// <summary>簡易版アイテム図鑑一覧（待機ダイアログ付き）</summary>
    public static Coroutine CollectBookGetDisplayListShort_WaitDialog(Action<CollectBookDisplayListShortResponse.CollectBookItemInfo[]> dst, Action cancel, int target_character_id, int list_start, byte limit)
    {
        // Sends the same request as the plain short-list call, but through
        // ExchangePacketWithDialog, which also receives the cancel action; dst still gets only
        // item_list.
        return NetManager.inst.ExchangePacketWithDialog<CollectBookDisplayListShortResponse>(response => dst(response.item_list), cancel, new CollectBookDisplayListShortRequest(target_character_id, list_start, limit));
    }

    /// <summary>公開範囲を設定</summary>
    public static Coroutine CollectBookPermissionSet(Action<ServerApiResult> dst, CollectBookPermissionGetResponse.AccessPermission permission)
    {
        return NetManager.inst.ExchangePacket<CollectBookPermissionSetResponse>(response => dst(response.ApiResult()), new CollectBookPermissionSetRequest(permission));
    }

    /// <summary>現在の公開範囲取得</summary>
    public static Coroutine CollectBookPermissionGet(Action<ServerApiResult, CollectBookPermissionGetResponse.AccessPermission> dst,int target_character_id)
    {
        // dst receives both the result code and accessPermission from the same reply, so the
        // caller can check the code before trusting the permission value.
        return NetManager.inst.ExchangePacket<CollectBookPermissionGetResponse>(response => dst(response.ApiResult(), response.accessPermission), new CollectBookPermissionGetRequest(target_character_id));
    }

    /// <summary>論文をアイテム図鑑へ登録</summary>
    public static Coroutine CollectBookRegisterPaper(Action<ServerApiResult> dst, long paper_uid, int target_item_id)
    {
        return NetManager.inst.ExchangePacket<CollectBookRegisterPaperResponse>(response => dst(response.ApiResult()), new CollectBookRegisterPaperRequest(paper_uid, target_item_id));
    }

    /// <summary>アイテムの登録論文状態を取得</summary>
    public static Coroutine CollectBookGetPaperRegisteredId(Action<ServerApiResult, int> dst,long registered_paper_uid)
    {
        // dst gets the result code together with registered_item_id, both read from one response.
        return NetManager.inst.ExchangePacket<CollectBookGetPaperResisteredIdResponse>(
            response => dst(response.ApiResult(), response.registered_item_id), new CollectBookGetPaperResisteredIdRequest(registered_paper_uid));
    }

    /// <summary>マップリソースローダ</summary>
    public static Coroutine LoadMapResourceStart(Action<CompactDictionary<string, UnityEngine.Object>> dst, MobfieldInResponse mobfieldin, bool test_only)
    {
        // Passes an empty extra-path array, so the extra-path loop in the task runs zero times.
        return StartCoroutine(LoadMapResourceTask(dst, mobfieldin, test_only, new string[] { }));
    }
    public static Coroutine LoadMapResourceStart(Action<CompactDictionary<string, UnityEngine.Object>> dst, MobfieldInResponse mobfieldin, bool test_only, string[] add_resource_paths)
    {
        // add_resource_paths must not be null when a real load runs, because the task reads its
        // Length.
        return StartCoroutine(LoadMapResourceTask(dst, mobfieldin, test_only, add_resource_paths));
    }
    public static IEnumerator LoadMapResourceTask(Action<CompactDictionary<string, UnityEngine.Object>> dst, MobfieldInResponse mobfieldin, bool test_only, string[] add_resource_paths)
    {
        // One dictionary is shared by every load callback, and the same instance is what dst
        // finally receives.
        var resources = new CompactDictionary<string, UnityEngine.Object>();
        // With test_only set, nothing is loaded and no frame is yielded: the coroutine skips
        // straight to the final dst call with the empty dictionary on its first step.
        if (!test_only)
        {
            // With IgnoreAssetLoad set, dst gets the empty dictionary at once and the coroutine
            // ends; the Increment calls and the wait loop are both skipped.
            if (AvabelSetting.Instance.IgnoreAssetLoad)
            {
                dst(resources);
                yield break;
            }
            else
            {
                // Prefix.Call is invoked with the Increment value before any load starts; a
                // matching Increment call follows once the wait loop below sees its flag.
                Prefix.Call("カウンタ0$@@", (int)EnumResourceLoadExecute.Increment);

                // Each LoadResource only starts a load; an entry appears in the dictionary
                // whenever its callback runs, so the order of these calls does not fix when
                // entries arrive.
                LoadResource(resources, mobfieldin.field_info.terrain);
                LoadResource(resources, mobfieldin.field_info.map_panels_asset);
                // One load per player entry's form and one per structure's object_id; repeated
                // paths write the same key, so duplicates end up as a single entry.
                for (int i = 0; i < mobfieldin.pl_info.Length; ++i)
                {
                    LoadResource(resources, mobfieldin.pl_info[i].form);
                }
                for (int i = 0; i < mobfieldin.structure_info.Length; ++i)
                {
                    LoadResource(resources, mobfieldin.structure_info[i].object_id);
                }
                // lopass_info is optional; when it is null, its panel asset and entrance effects
                // are not requested at all.
                if (mobfieldin.lopass_info != null) {
                    LoadResource(resources, mobfieldin.lopass_info.map_panels_asset);
                    for (int i = 0; i < mobfieldin.lopass_info.entrance_effects.Length; ++i) {
                        LoadResource(resources, mobfieldin.lopass_info.entrance_effects[i].asset_id);
                    }
                }
                for(int i=0;i<add_resource_paths.Length;++i)
                {
                    LoadResource(resources, add_resource_paths[i]);
                }
            }

            // Checks the flag once every two frames; the loop has no other exit, so dst is not
            // called until the Prefix.Call query returns true.
            while (true)
            {
                yield return null;
                yield return null;
                if (Prefix.Call<EnumResourceLoadExecute, bool>("カウンタ1$@@", EnumResourceLoadExecute.GetExecuteFlag))
                {
                    // The second Increment call is made only after the flag is seen, immediately
                    // before leaving the loop.
                    Prefix.Call("カウンタ0$@@", (int)EnumResourceLoadExecute.Increment);
                    break;
                }
            }
        }
        // Reached on the test_only path with an empty dictionary and on the loading path after the
        // wait loop.
        dst(resources);
    }
    private static void LoadResource(CompactDictionary<string, UnityEngine.Object> resources, string path)
    {
        // Stores the loaded object under the path the callback reports (p), not the requested
        // path; a later callback for the same key overwrites the earlier object.
        AssetBundleManager.LoadResourceStart((p, l) => { resources[p] = l; }, path);
    }
    public static IEnumerator LoadMapScene(Action<GameObject> dst, string path, MonoBehaviour owner)
    {
        // Waits for the load task to finish, then clones the loaded object; because of the as
        // cast, dst receives null when the clone is not a GameObject.
        yield return StartCoroutine(AssetBundleManager.LoadResourceTask((p, l) => dst(Instantiate(l) as GameObject), path));
    }

    public static Coroutine RandomCharaGetStart(System.Action<RandomCharaListGetResponsePacket.Element[]> dst)
    {
        // dst receives the attribute array from the reply.
        return NetManager.inst.ExchangePacket<RandomCharaListGetResponsePacket>(response => dst(response.attribute), new RandomCharaListGetRequestPacket());
    }

    /// <summary>じゅでる(C0)の残り時間取得</summary>
    public static Coroutine GetJuelRestTimeStart(System.Action<int> dst)
    {
        // The command answers with string fields; field 0 goes through int.Parse, which throws
        // FormatException on non-numeric text, so dst runs only for a numeric reply.
        return GameCommandApi.CallCommand(
            resArray => {
                dst(int.Parse(resArray[0]));
            }, Prefix.Call<string>("呪@@>呪@足クヲビス代セ[トタ十サ3体シ1厚List棒課完_第マモ供木ムツ"));
    }

    #region オフライン

    /// <summary>
    /// サーバに接続
    /// </summary>
    public static IEnumerator OfflineConnectTask<T>(Action<T> dst, AccountInfo accinfo, RequestPacket request) where T : ResponsePacket
    {
        // This method is not an iterator, so the flow is chosen when it is called, not when the
        // returned enumerator is first advanced; the caller still has to run the enumerator, as
        // the shop helpers do with StartCoroutine.
        if (!AvabelSetting.Instance.IgnoreNeoAuthLogin) {
            return NeoOfflineConnectTask<T>(dst, accinfo, request);
        } else {
            return OldOfflineConnectTask<T>(dst, accinfo, request);
        }
    }

    /// <summary>
    /// Neo認証機能ありオフライン接続
    /// </summary>
    public static IEnumerator NeoOfflineConnectTask<T>(Action<T> dst, AccountInfo accinfo, RequestPacket request) where T : ResponsePacket
    {
        // The reply is cast with (T), so a response of another type throws InvalidCastException
        // inside the callback instead of reaching dst.
        yield return StartCoroutine(AccountManager.OfflineConnectTask(accinfo, request, response => dst((T)response)));
    }

    /// <summary>
    /// 旧認証のオフライン接続
    /// </summary>
    public static IEnumerator OldOfflineConnectTask<T>(Action<T> dst, AccountInfo info, RequestPacket request) where T : ResponsePacket
    {
        // This unit carries both the outgoing request and the reply; the auth callback fills and
        // queues it, and the polling loop below watches unit.end.
        NetworkUnit unit = new NetworkUnit();
        unit.clientIpAddress = info.ipAddress;
        //サーバ設定とユーザ領域設定
        NetManager.inst.partition.ServerURL = info.serverURL;
        // The server URL and account token are set on the partition before authentication begins,
        // so CompleteAuth runs against them.
        NetManager.inst.partition.SetAccountToken(info.account_token);
        // These three locals are written by the auth callback and read after it returns;
        // authSucceeded stays false when the callback rejects the error code.
        bool authSucceeded = false;
        IEnumerator refreshTask = null;
        bool endRefreshToken = false;
        //認証開始 accinf.ipaddressは未使用の模様
        yield return StartCoroutine(NetAuthManager.inst.CompleteAuth(info.address.Split('/'), info.account_token, response => {
            // Only the no-error and the two expiry codes continue; any other code is recorded as a
            // common error, the response goes to dst, and the callback returns without setting
            // authSucceeded, so the coroutine stops at the check below without a second dst call.
            switch (response.token.errCode) {
                case ServerToken.E_NOERR:
                case ServerToken.E_EXPIRED_SESSION:
                case ServerToken.E_LOGINEXPIRED:    // トークンの有効期限が切れているのでリストアを促す
                    break;
                default:
                    response.SetCommonError(response.token.errCode);
                    dst(response as T);
                    return;
            }
            // The packet buffer is cleared and the battle time set before the unit is queued; the
            // battle time goes back to null once the reply has arrived.
            NetManager.inst.netPacketBuffer.ClearBuffer(true);
            NetManager.inst.SetBattleTime(info.battleTime);
            //パケット作ってネットユニットに何か入れる。ここはTriggerExchangePacket呼べばよさそうだけど。。
            unit.chNo = response.ChannelId;
            unit.head.command = request.command;
            unit.head.size = (int)request.GetByteSize();
            // The writer holds one byte for packet_kind plus the request body; a 12-byte body
            // gives a 13-byte writer with the kind byte first.
            ClientNetworkWriter writer = new ClientNetworkWriter(1 + unit.head.size);
            writer.Write((byte)request.packet_kind);
            request.WriteBuffer(writer);
            unit.SetBuffer(writer.ToArray());
            NetKeyFilter.DecipherKeyGeneration();
            //ユニット格納
            NetManager.inst.netPacketBuffer.commandQueue.Enqueue(unit);
            // For the two expiry codes, a refresh operation is prepared here but not started; its
            // completion callback sets endRefreshToken, which the outer coroutine waits on.
            if (response.token.errCode != ServerToken.E_NOERR) {
                var opRefreshToken = response.token.RefreshTokenAndApikey();
                //リフレッシュ更新クエリ発行
                refreshTask = opRefreshToken(err => { endRefreshToken = true; });
            }
            // Set even when a refresh is pending, because the unit is already queued by this
            // point.
            authSucceeded = true;
        }));
        if (!authSucceeded)
        {
            yield break;
        }
        // The refresh runs only after CompleteAuth has returned; the wait loop has no other exit,
        // so it continues until the refresh callback fires.
        if (refreshTask != null) {
            StartCoroutine(refreshTask);
            //待つ
            while (!endRefreshToken) {
                yield return null;
            }
        }
        // memberCheck is set again on every frame until the unit reports end; pBSize is then taken
        // from the length of the received data.
        while (true)
        {
            NetManager.inst.netPacketBuffer.memberCheck = true;
            if (unit.end)
            {
                unit.pBSize = unit.recieveData.Length;
                break;
            }
            yield return null;
        }
        //API終わったんで
        NetManager.inst.SetBattleTime(null);
        //データが来てないならセット
        if (NetManager.inst.netPacketBuffer.headerBack == null)
        {
            NetManager.inst.netPacketBuffer.headerBack = unit.head;
        }
        // result stays null unless the job callback delivers a response that is a T, so dst can
        // receive null.
        T result = null;
        NetJobController controller = new NetJobController();
        // The job reads the unit through the shared packet buffer and maps error codes through
        // ErrorCodeTable.inst.GetCommonError.
        controller.AddJob(
            JobParam.FromUnitReader(
                NetManager.inst.netPacketBuffer,
                unit,
                response => result = response as T,
                ErrorCodeTable.inst.GetCommonError
            )
        );
        //一度目の読み込みを行う
        while (controller.DoNetJob())
        {
            yield return null;
        }
        //ファイルパケット対策にもう一度
        while (controller.DoNetJob())
        {
            yield return null;
        }
        // dst is called exactly once on this path, after both read passes have finished.
        dst(result);
    }

    // オフライン時のゲーム復帰コマンド呼び出し
    public static Coroutine OfflineReviveStart(Action<bool> dst)
    {
        // dst gets true only when field 0 is exactly "1"; any other text, including "0" or an
        // empty string, gives false.
        return GameCommandApi.CallCommand(resArray => dst(resArray[0] == "1"), Prefix.Call<string>("復帰"));
    }

    [Obsolete("廃止予定です。ShopProductConsumeAtOfflineStartByGameProductIdに切り替えて下さい。")]
    public static Coroutine ShopProductConsumeAtOfflineStartObsolete(Action<ServerApiResult> dst, AccountInfo info, int product_no, int target_character_no = 0)
    {
        // The third ShopProductConsumeRequest argument is true in both offline variants and false
        // in both title variants; this form sends product_no and no game product id.
        return StartCoroutine(OfflineConnectTask<ShopProductConsumeResponse>(response => dst(response.ApiResult()), info, new ShopProductConsumeRequest(product_no, target_character_no, true)));
    }

    public static Coroutine ShopProductConsumeAtOfflineStartByGameProductId(Action<ServerApiResult> dst, AccountInfo info, int game_product_id, int target_character_no)
    {
        // product_no is sent as 0, and game_product_id goes in as the fourth constructor argument.
        return StartCoroutine(OfflineConnectTask<ShopProductConsumeResponse>(response => dst(response.ApiResult()), info, new ShopProductConsumeRequest(0, target_character_no, true, game_product_id)));
    }

    [Obsolete("廃止予定です。ShopProductConsumeAtTitleStartByGameProductIdniに切り替えて下さい。")]
    public static Coroutine ShopProductConsumeAtTitleStartObsolete(Action<ServerApiResult> dst, AccountInfo info, int product_no, int target_character_no = 0)
    {
        // Same as the obsolete offline form except that the third argument is false.
        return StartCoroutine(OfflineConnectTask<ShopProductConsumeResponse>(response => dst(response.ApiResult()), info, new ShopProductConsumeRequest(product_no, target_character_no, false)));
    }

    public static Coroutine ShopProductConsumeAtTitleStartByGameProductId(Action<ServerApiResult> dst, AccountInfo info, int game_product_id, int target_character_no)
    {
        return StartCoroutine(OfflineConnectTask<ShopProductConsumeResponse>(response => dst(response.ApiResult()), info, new ShopProductConsumeRequest(0, target_character_no, false, game_product_id)));
    }

    public static Coroutine ShopRandomStatusProductGain(Action<ServerApiResult, InventoryListResponsePacket.AdditionalStatus_New[]> dst, AccountInfo info, int game_product_id, int target_character_no)
    {
        // Goes through the normal ExchangePacket path rather than OfflineConnectTask; dst gets the
        // result code and additional_status.
        return NetManager.inst.ExchangePacket<ShopRandomStatusProductGainResponse>(response => dst(response.ApiResult(), response.additional_status), new ShopRandomStatusProductGainRequest(game_product_id, target_character_no));
    }

    public static Coroutine ShopRandomStatusProductGainAtTitle(Action<ServerApiResult, InventoryListResponsePacket.AdditionalStatus_New[]> dst, AccountInfo info, int game_product_id)
    {
        // Title variant: runs through OfflineConnectTask with the account info and always sends
        // target character 0.
        return StartCoroutine(OfflineConnectTask<ShopRandomStatusProductGainResponse>(response => dst(response.ApiResult(), response.additional_status), info, new ShopRandomStatusProductGainRequest(game_product_id, 0)));
    }

    #endregion // オフライン

    #region 攻城戦

    /// <summary>要塞の修理を実施する</summary>
	public static Coroutine FortRepairStart(Action<ServerApiResult> dst, int object_id)
    {
        // object_id is passed as an extra command argument; field 0 is parsed and cast to
        // ServerApiResult, and C# accepts any integer in that cast, even one with no named member.
        return GameCommandApi.CallCommand(resArray => dst((ServerApiResult)int.Parse(resArray[0])), Prefix.Call<string>("一眠不会0#5一濃%読#くツクラ強^タシ"), object_id);
    }

    /// <summary>要塞の簡易情報一覧を取得</summary>
    public static Coroutine FortInfoListingStart(System.Action<SiegeFortSimpleInfo[]> dst)
    {
        return NetManager.inst.ExchangePacket<FortInfoListResponse>(
                response => dst(response.list), new FortInfoListRequest());
    }

    /// <summary>要塞の詳細情報を取得</summary>
    public static Coroutine FortInfoDetailStart(System.Action<SiegeFortDetailInfo?> dst)
    {
        // fort_info is a nullable struct, so dst has to handle a null value.
        return NetManager.inst.ExchangePacket<FortInfoDetailResponse>(
            response => dst(response.fort_info), new FortInfoDetailRequest());
    }

    /// <summary>拠点にあるアイテムを受け取る</summary>
    public static Coroutine FortGainItemStart(System.Action<ServerApiResult, MinimumItemInfo> dst, bool to_garage)
    {
        // to_garage is sent to the command as the integer 1 or 0.
        return GameCommandApi.CallCommand(responses =>
        {
            // responses[0] is the result code, and every field after it is parsed as an item. When
            // no items come back, this overload passes an empty item (default) as the item.
            ServerApiResult result = (ServerApiResult)int.Parse(responses[0]);
            List<MinimumItemInfo> minimumItemInfo = ObjectUtil.StringArrayToObject<MinimumItemInfo>(responses.Skip(1).ToArray());
            dst(result, minimumItemInfo.Count > 0 ? minimumItemInfo[0] : default(MinimumItemInfo));
        },
            Prefix.Call<string>("回キワメ#@ヤキ"),
            to_garage ? 1 : 0
        );
    }

    /// <summary>拠点にあるアイテムを受け取る</summary>
    public static Coroutine FortGainItemStart(System.Action<ServerApiResult, MinimumItemInfo[]> dst, bool to_garage)
    {
        // This overload hands over every parsed item; a reply holding only the result code gives
        // dst an empty array. It differs from the single-item overload only in its callback type.
        return GameCommandApi.CallCommand(responses =>
        {
            ServerApiResult result = (ServerApiResult)int.Parse(responses[0]);
            List<MinimumItemInfo> minimumItemInfo = ObjectUtil.StringArrayToObject<MinimumItemInfo>(responses.Skip(1).ToArray());
            dst(result, minimumItemInfo.ToArray());
        },
            Prefix.Call<string>("Mヒ一@%覚003術路喫悲ｺ0覧ツスノミ5"),
            to_garage ? 1 : 0
        );
    }

    #endregion // 攻城戦

    #region リサイクル

    /// <summary>リサイクル</summary>
    public static Coroutine RecycleStart(Action<CreationResponsePacket> dst, int gain_item_no, long[] cost_item_uidS)
    {
        // Sends RECYCLE mode with the item to gain and the unique ids of the items consumed.
        return NetManager.inst.ExchangePacket<CreationResponsePacket>(
            response => dst(response),
            new CreatinRequest(CreatinRequest.CreationMode.RECYCLE, gain_item_no, cost_item_uidS));
    }

    /// <summary>リサイクル coin挿入版</summary>
    public static Coroutine RecycleStartByCoin(Action<CreationResponsePacket> dst, int gain_item_no, MinimumItemInfo[] costItems)
    {
        // Coin variant: the id array is left empty and the cost is described by costItems.
        return NetManager.inst.ExchangePacket<CreationResponsePacket>(
            response => dst(response),
            new CreatinRequest(CreatinRequest.CreationMode.RECYCLE, gain_item_no, new long[] { }, costItems));
    }

    /// <summary>リサイクル 二段階目 アイテムを一つ多く渡す</summary>
    public static Coroutine RecycleSecondStart(Action<CreationResponsePacket> dst, int recipe_no, long base_item_uid, long[] plus_item_uidS)
    {
        // The base item always comes first; base 10 with plus items [20, 30] sends [10, 20, 30]. A
        // null plus_item_uidS throws in AddRange.
        List<long> cost_item_uid_list = new List<long>();
        cost_item_uid_list.Add(base_item_uid);
        cost_item_uid_list.AddRange(plus_item_uidS);
        long[] cost_item_uids = cost_item_uid_list.ToArray();
        return NetManager.inst.ExchangePacket<CreationResponsePacket>(
            response => dst(response),
            new CreatinRequest(CreatinRequest.CreationMode.RECYCLE_SECOND, recipe_no, cost_item_uids));
    }

    #endregion

    #region 試練
    /// <summary>試練ルーム作ってスタート</summary>
    public static Coroutine TestChallengeMakeRoomStart(Action<MapApiResult> dst, int mission_no)
    {
        // Uses the short room constructor with 0, CHALLENGE mode and the mission number.
        return NetManager.inst.ExchangePacket<PvpMakeRoomResponsePacket>(response => dst(response.ApiResult()), new PvpMakeRoomRequestPacket(0, PvpRoomMode.CHALLENGE, mission_no));
    }

    #endregion

    #region チャレンジ

    /// <summary>チャレンジルーム作ってスタート</summary>
    public static Coroutine ChallengeMakeRoomStart
    (
        Action<MapApiResult> dst,
        int maximum_jon,
        int timeLimit_sec,
        int waitTime_sec,
        string comment,
        string password,
        FieldVsRule rule,
        int rule_option,
        int mission_no,
        int limit_lv_min,
        int limit_lv_max,
        int campaignId
    )
    {

        // Every constructor argument other than the caller's parameters is fixed here, and the
        // mode is always CHALLENGE.
        return NetManager.inst.ExchangePacket<PvpMakeRoomResponsePacket>(
            response => dst(response.ApiResult()),
            new PvpMakeRoomRequestPacket(
                    0,
                    maximum_jon,
                    timeLimit_sec,
                    waitTime_sec,
                    comment,
                    password,
                    rule,
                    rule_option,
                    PvpRoomMode.CHALLENGE,
                    mission_no,
                    limit_lv_min,
                    limit_lv_max,
                    false,
                    PvRuleElement.TeamType.TEAM_NONE,
                    false,
                    0,
                    -1,
                    string.Empty,
                    false,
                    campaignId
                )
            );
    }

    /// <summary>チャレンジルームのリスト取得</summary>
    public static Coroutine ChallengeListRoomStart(Action<long, PvpRoomInfo[]> dst, CommonApi.PvpRoomSerchOrganizeType serch_organize_type)
    {
        // dst receives nextPageToken together with the rooms; the organize type is sent as its int
        // value, with team type UNDEFINED.
        return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>(
            response => dst(response.nextPageToken, response.room_info),
            new PvpListRoomRequestPacket(
                false,
                (int)serch_organize_type,
                PvpRoomMode.CHALLENGE,
                PvRuleElement.TeamType.UNDEFINED,
                false
                )
            );
    }

    /// <summary>チャレンジへの持ち込みアイテムリスト取得</summary>
    public static Coroutine ChallengeItemListStart(System.Action<ChallengeItemListResponse> dst, int floor_id)
    {
        return NetManager.inst.ExchangePacket<ChallengeItemListResponse>(
                response => dst(response),
                new ChallengeItemListRequest(floor_id));
    }

    /// <summary>チャレンジへの持ち込みアイテムリスト取得</summary>
    public static Coroutine ChallengeItemListStart(System.Action<ChallengeItemListResponse> dst)
    {
        // The overload without a floor sends floor id 0.
        return NetManager.inst.ExchangePacket<ChallengeItemListResponse>(
                response => dst(response),
                new ChallengeItemListRequest(0));
    }

    /// <summary>ガチアイテム費権</summary>
    public static Coroutine ChallengeItemExpertStart(Action<ServerApiResult> dst, long cost_item_uid)
    {
        // err_code is cast straight to ServerApiResult instead of going through ApiResult().
        return NetManager.inst.ExchangePacket<ChallengeItemExpertResponse>(
            response => dst((ServerApiResult)response.err_code),
            new ChallengeItemExpertRequest(cost_item_uid));
    }

    /// <summary>アイテム以外の必要なものを清算する Mベットの課金で補うか否か判断せよ</summary>
    public static Coroutine ChallengeItemPayStart(Action<ServerApiResult> dst, int floor_id)
    {
        return NetManager.inst.ExchangePacket<ChallengeItemPayResponse>(
            response => dst((ServerApiResult)response.err_code),
            new ChallengeItemPayRequest(floor_id));
    }

    /// <summary>チャレンジのアイテムを受け取る</summary>
    public static Coroutine ChallengeItemGainStart(Action<ServerApiResult> dst, int floor_id, bool to_garage, CatalogItemInfo request_item, short amount)
    {
        // to_garage is sent as a bool here, unlike the fort commands, which send 1 or 0.
        return NetManager.inst.ExchangePacket<ChallengeItemGainResponse>(
            response => dst((ServerApiResult)response.err_code),
            new ChallengeItemGainRequest(floor_id, to_garage, request_item, amount));
    }

    public static Coroutine ChallengeDungeonGetClearListStart(Action<DungeonClearInfo[]> dst)
    {
        return NetManager.inst.ExchangePacket<ChallengeDungeonClearListResponsePacket>(
            response => dst(response.dungeon_clear_info),
            new ChallengeDungeonClearListRequestPacket()
            );
    }
    #endregion

    #region 装備画面

    public static Coroutine GetEquipBuffListStart(Action<BuffExInfo[]> dst)
    {
        return NetManager.inst.ExchangePacket<EquipBuffListResponsePacket>(
            response => dst(response.buffsEx),
            new EquipBuffListReqestPacket());
    }

    public static Coroutine GetEquipBuffListStart_WaitDialog(Action<BuffExInfo[]> dst, Action cancelAction)
    {
        // Dialog variant of the buff list; cancelAction is passed on to ExchangePacketWithDialog.
        return NetManager.inst.ExchangePacketWithDialog<EquipBuffListResponsePacket>(
            response => dst(response.buffsEx),
            cancelAction,
            new EquipBuffListReqestPacket());
    }
    #endregion

    #region ステータス画面

    /// <summary>PVPの情報を取得して報酬を受け取る</summary>
    public static Coroutine PvpCountResultGetStart(System.Action<PvpCountResultResponse> dst)
    {
        // dst receives the whole response packet, not a single field.
        return NetManager.inst.ExchangePacket<PvpCountResultResponse>(
            response => dst(response),
            new PvpCountResultRequest());
    }

    /// <summary>キャラの装備情報一覧を取得</summary>
    public static Coroutine GetEquipInfoListStart(System.Action<EquipListResponsePacket> dst)
    {
        return NetManager.inst.ExchangePacket<EquipListResponsePacket>(
            response => dst(response),
            new EquipListRequestPacket());
    }
    /// <summary>キャラの装備情報一覧を取得</summary>
    public static Coroutine GetEquipInfoListStart_WaitDialog(Action<EquipListResponsePacket> dst, Action cancel)
    {
        // Dialog variant of the equipment list call, with the cancel action passed through.
        return NetManager.inst.ExchangePacketWithDialog<EquipListResponsePacket>(
            response => dst(response),
            cancel,
            new EquipListRequestPacket());
    }

    public static Coroutine GetCharaStatusStart(System.Action<ChrStatResponsePacket> dst)
    {
        return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(
            response => dst(response),
            new ChrStatRequestPacket());
    }

    public static Coroutine GetCharaStatusStart_WaitDialog(System.Action<ChrStatResponsePacket> dst, Action cancel)
    {
        // Dialog variant of the status call; dst receives the whole ChrStatResponsePacket.
        return NetManager.inst.ExchangePacketWithDialog<ChrStatResponsePacket>(
            response => dst(response),
            cancel,
            new ChrStatRequestPacket());
    }
    #endregion

    #region パーティ募集

    public static Coroutine GetMyCharaDetailList(Action<PlayerInfo[]> dst)
    {
        // Runs GetMyCharaDetailListInternal as a coroutine; dst is called from inside that
        // iterator.
        return StartCoroutine(GetMyCharaDetailListInternal(dst));
    }

    private static IEnumerator GetMyCharaDetailListInternal(Action<PlayerInfo[]> dst)
    {
        yield return "呪@@>呪$汁巨喫齢片社@通聴翌イ$汁巨喫齢片社5亙遷芝銭$10#按酒pWAw0歯夷証ュ0紺*苗5《即塗汁#近繍1版白抵猫掩景向予広貿0醇2商6権6泣秘*改帯*不小卑浜謀事嘯海歳C5|余5体6*緩2蓋| |真|授康|吉拡登4カ療77077";

        var player_info_list = new List<PlayerInfo>();
        dst(player_info_list.ToArray());
    }
    #endregion

    #region モンスターイベント

    public static Coroutine AreaPartyGetMyAcceptParty(Action<PartyAcceptInfo> dst)
    {
        // dst receives only party_accept_info from the reply.
        return NetManager.inst.ExchangePacket<AreaPartyGetMyAcceptPartyResponse>(
            response => dst(response.party_accept_info),
            new AreaPartyGetMyAcceptPartyRequest());
    }

    

    #endregion

    #region ギルド

    /// <summary>団長移譲を申請</summary>
    public static Coroutine GuildChangeMasterAsk(Action<ServerApiResult> dst, int charNo)
    {
        return NetManager.inst.ExchangePacket<GuildChangeMasterAskResponse>(
                response => dst(response.ApiResult()),
                new GuildChangeMasterAskRequest(charNo));
    }

    /// <summary>団長移譲の決断</summary>
    public static Coroutine GuildChangeMasterAns(Action<ServerApiResult> dst, int ans)
    {
        // ans is sent as given; this helper does not check its value.
        return NetManager.inst.ExchangePacket<GuildChangeMasterAnsResponse>(
                response => dst(response.ApiResult()),
                new GuildChangeMasterAnsRequest(ans));
    }

    /// <summary>副団長を任命or解任する</summary>
    public static Coroutine GuildSetSubLeader(Action<ServerApiResult> dst, int subLeaderNo, int flg)
    {
        // subLeaderNo and flg are passed into the request unchanged; the server reply is reduced
        // to its result code.
        return NetManager.inst.ExchangePacket<GuildSetSubLeaderResponse>(
            response => dst(response.ApiResult()),
            new GuildSetSubLeaderRequest(subLeaderNo, flg));
    }

    #endregion


    #region VsWorldWar

    public static Coroutine WvWGetforceInfo(Action<WvWForceInfo[]> dst)
    {
        // dst receives the force_ranking array from the reply.
        return NetManager.inst.ExchangePacket<WvWGetforceInfoResponse>(
            response => dst(response.force_ranking),
            new WvWGetforceInfoRequest());
    }

    #endregion
}
