/*
 * Static wrappers that each start one server exchange and return the resulting Coroutine, which
 * callers can yield on. Most of them build a new request packet and hand it, along with a response
 * callback, to NetManager.inst.ExchangePacket. Many pass dst through a lambda that simply forwards
 * the typed response. The two PvP log calls take a different path: they build the request with
 * nn.hac.ServerAPI.inst.createRequest and send it with sendRequest, with no callback. The online
 * PvP room calls hand dst fields unpacked from the response rather than the packet, and build
 * their requests through private factory methods.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CommonApi : CommonUtil
{
    /// <summary>
    /// The request has no arguments. dst goes straight to ExchangePacket as the
    /// ProfileResponsePacket handler, and this method does not check it for null.
    /// </summary>
    public static Coroutine GetProfile(System.Action<ProfileResponsePacket> dst) {
        return NetManager.inst.ExchangePacket (dst, new ProfileRequestPacket());
    }

    //--------------------------------------------------------------------
    // ガチャ
    //--------------------------------------------------------------------

    public static Coroutine PlayerGachaDataInit(System.Action<PlayerGachaDataInitResponsePacket> dst) {
        return NetManager.inst.ExchangePacket( dst, new PlayerGachaDataInitRequestPacket() );
    }

    // 召喚画面ステータス取得
    public static Coroutine PlayerGachaStatusGet(System.Action<PlayerGachaStatusGetResponsePacket> dst) {
        return NetManager.inst.ExchangePacket( dst, new PlayerGachaStatusGetRequestPacket() );
    }

    //--------------------------------------------------------------------
    // PT設定受領
    //--------------------------------------------------------------------

    public static Coroutine PartyOptionSet(System.Action<PartyOptionSetResponsePacket> dst, PartyOptionItem[] parties, bool skipTutorial = false) {
        // Array.ConvertAll maps each PartyOptionItem to one PartyOption, so an empty array sends
        // an empty list and a null array throws ArgumentNullException before anything is sent.
        // Name, CharacterMax and VerifyType are read through Dirty<T>.GetValue with ref on each
        // item. PartyGroupIndex and PartyIndex are copied directly, and the fifth PartyOption
        // argument is always null.
        return NetManager.inst.ExchangePacket (dst, 
            new PartyOptionSetRequestPacket(Array.ConvertAll(parties, x => new PartyOption(x.PartyGroupIndex, x.PartyIndex, Dirty<string>.GetValue(ref x.Name), Dirty<int>.GetValue(ref x.CharacterMax), null, Dirty<int>.GetValue(ref x.VerifyType))), skipTutorial)
        );
    }

    //--------------------------------------------------------------------
    // ログイベント
    //--------------------------------------------------------------------

    public static Coroutine LogPvpStart(PvpLogEventTrigger trigger) {
        // Unlike the ExchangePacket calls, this builds the request through
        // ServerAPI.createRequest, casting the packet to WsWebAPI.RequestPacket, and sends it with
        // sendRequest. No callback is attached, so callers only get the Coroutine.
        var rp = new LogEventPvpStartRequestPacket(trigger);
        var api = nn.hac.ServerAPI.inst.createRequest((WsWebAPI.RequestPacket)rp);
        return nn.hac.ServerAPI.inst.sendRequest(api);
    }

    // PVP終了時コールバック
    public static Coroutine LogPvpGave(byte[] logData) {
        // The raw log bytes are sent as Base64 text. For example, 3 bytes become 4 characters and
        // an empty array becomes an empty string, while a null array makes Convert.ToBase64String
        // throw ArgumentNullException.
        var rp = new LogEventPvpGaveRequestPacket(Convert.ToBase64String(logData));
        var api = nn.hac.ServerAPI.inst.createRequest((WsWebAPI.RequestPacket)rp);
        return nn.hac.ServerAPI.inst.sendRequest(api);
    }

    //--------------------------------------------------------------------
    // フィールド通信
    //--------------------------------------------------------------------

    // フィールド使用マップ時の移動場所を決める(ワンダラーロードなど)
	public static Coroutine FieldReconfirmMapAll(System.Action<FieldReconfirmMapAllResponsePacket> success) {
        return NetManager.inst.ExchangePacket( success, new FieldReconfirmMapAllRequestPacket() );
    }

    // 街のデータ取得
    public static Coroutine GetCityData(System.Action<CityDataGetResponsePacket> dst) {
        return NetManager.inst.ExchangePacket (dst, new CityDataGetRequestPacket());
    }

    // バッジ開放
    public static Coroutine BadgeRelease(System.Action<BadgeReleaseResponsePacket> dst, uint badgeId) {
        return NetManager.inst.ExchangePacket (dst, new BadgeReleaseRequestPacket(badgeId));
    }
    // バッジから宝箱承諾
    public static Coroutine BadgeToTreasureBoxConsent(System.Action<BadgeToTreasureBoxConsentResponsePacket> dst, ulong badgeid, uint actionid) {
        return NetManager.inst.ExchangePacket (dst, new BadgeToTreasureBoxConsentRequestPacket(badgeid, actionid));
    }

    // メダル交換
    public static Coroutine UseItem(System.Action<UseItemResponsePacket> dst, uint itemid)
    {
        return NetManager.inst.ExchangePacket(dst, new UseItemRequestPacket(itemid));
    }

    // サポートPコール承認
    public static Coroutine SupportPconsent(System.Action<SupportPcallConsentResponsePacket> dst, uint historyid, bool isallow) {
        // This is the only call in this class that passes a third argument, true, to
        // ExchangePacket.
        return NetManager.inst.ExchangePacket (dst, new SupportPcallConsentRequestPacket(historyid, isallow), true);
    }

    // リーダー助っ人枠設定
    public static Coroutine SetLeaderInvitationCharacter(System.Action<SetLeaderInvitationCharacterResponse> dst, int friendNo) {
		return NetManager.inst.ExchangePacket(dst, new SetLeaderInvitationCharacterRequestPacket(friendNo));
    }

    public static Coroutine RunawayItemUse(System.Action<RunawayItemUseResponse> dst)
    {
        return NetManager.inst.ExchangePacket(dst, new RunawayItemUseRequestPacket());
    }

    /// <summary>
    /// The argument order is reversed from most methods here: the save data list comes first and
    /// the callback last.
    /// </summary>
    public static Coroutine TemporaryDispositionCharacter(List<CharacterLayoutSaveData> saveDataList, System.Action<CharacterTemporaryDispositionRespnse> dst)
    {
        return NetManager.inst.ExchangePacket(dst, new CharacterTemporaryDispositionRequest(saveDataList));
    }

    public static Coroutine MapEvent_NyudobiItemUse(System.Action<MapEventItemUseResponse> dst, uint itemid, uint nyudobiaction)
    {
        // The item id goes directly into the generic MapEventItemUseRequestPacket. nyudobiaction
        // is wrapped in a NyudobiItemUseRequestData payload that becomes the packet's type
        // argument.
        return NetManager.inst.ExchangePacket(dst, new MapEventItemUseRequestPacket<NyudobiItemUseRequestData>(itemid, new NyudobiItemUseRequestData(nyudobiaction)));
    }

    public static Coroutine DefenseRankingDetail(System.Action<DefenseRankingDetailResponsePacket> dst, int rank)
    {
        // The delegate only forwards the response to dst, so a null dst fails with
        // NullReferenceException when the response is delivered, not when the call is made.
        return NetManager.inst.ExchangePacket<DefenseRankingDetailResponsePacket>(delegate (DefenseRankingDetailResponsePacket response)
        {
            dst(response);
        }, new DefenseRankingDetailRequestPacket(rank));
    }

    public static Coroutine DefenseRankingDetailUser(System.Action<DefenseRankingDetailResponsePacket> dst, int playerno)
    {
        // playerno goes through the same single-int DefenseRankingDetailRequestPacket constructor
        // that DefenseRankingDetail uses for rank, and the result arrives as the same response
        // type.
        return NetManager.inst.ExchangePacket<DefenseRankingDetailResponsePacket>(delegate (DefenseRankingDetailResponsePacket response)
        {
            dst(response);
        }, new DefenseRankingDetailRequestPacket(playerno));
    }

    public static Coroutine DefenseStaminaRecoverItemUse(System.Action<DefenseStaminaRecoverItemUseResponse> dst)
    {
        return NetManager.inst.ExchangePacket<DefenseStaminaRecoverItemUseResponse>(delegate (DefenseStaminaRecoverItemUseResponse response)
        {
            dst(response);
        }, new DefenseStaminaRecoverItemUseRequest());
    }

    // 編成装備セット設定
    public static Coroutine EquipSetSave(List<CharacterLayoutEquip> saveDataList, System.Action<EquipSetSaveResponse> dst)
    {
        // The list is passed to EquipSetSaveRequest as given, and the wrapper lambda just forwards
        // the response.
        return NetManager.inst.ExchangePacket(delegate (EquipSetSaveResponse response) { dst(response); }, new EquipSetSaveRequest(saveDataList));
    }


    // 編成装備セット取得
    public static Coroutine EquipSetLoad(System.Action<EquipSetLoadResponse> dst)
    {
        return NetManager.inst.ExchangePacket(delegate (EquipSetLoadResponse response) { dst(response); }, new EquipSetLoadRequest());
    }


    // 編成装備セット実行
    public static Coroutine EquipSetEquip(int index, System.Action<EquipSetEquipResponse> dst)
    {
        // This overload sends the set index with false and no character list, while the partial
        // overload below sends the list with true.
        return NetManager.inst.ExchangePacket(delegate (EquipSetEquipResponse response) { dst(response); }, new EquipSetEquipRequest(index, false));
    }


    // 編成装備セット部分装備
    public static Coroutine EquipSetEquip(int index, List<SetCharacterEquip> setCharacterEquipList, System.Action<EquipSetEquipResponse> dst)
    {
        // setCharacterEquipList limits which equipment is applied from the set at index. The
        // trailing true sets this request apart from the full-set call above.
        return NetManager.inst.ExchangePacket(delegate (EquipSetEquipResponse response) { dst(response); }, new EquipSetEquipRequest(index, setCharacterEquipList, true));
    }

    #region onlinePvp
    /// <summary>
    /// 部屋作成
    /// 成功するとマップAPIも取得できているので次の処理に進んでよし
    /// </summary>
    public static Coroutine MakeRoomStart(Action<ServerApiResult, MapApiResult> dst, PvpRoomMode pvpMode, int sportNo = 0, int modeSportDetail = 0)
    {
        // dst receives both response.result and response.result_as_mapapi from one
        // PvpMakeRoomResponsePacket, so the caller gets the map API result from the same exchange.
        return NetManager.inst.ExchangePacket((PvpMakeRoomResponsePacket response) =>
        {
            dst(response.result, response.result_as_mapapi);
        }, MakeRoomRequest(pvpMode, sportNo, modeSportDetail));
    }

    /// <summary>
    /// ランダムマッチ
    /// 成功すると部屋が入るよ。快適なバトル！
    /// </summary>
    public static Coroutine RandomMatchStart(Action<long, PvpRoomInfo[]> dst, PvpRoomMode pvpMode, int sportNo = 0)
    {
        return NetManager.inst.ExchangePacket((PvpRandomMatchResponsePacket response) =>
        {
            // This is the only PvP room callback guarded against null. Passing a null dst here
            // still sends the request and just drops the reserve uid and room list.
            if (dst != null)
                dst(response.reserve_map_uid, response.infoS);
        }, RandomMatchRequest(pvpMode, sportNo));
    }

    /// <summary>
    /// 部屋一覧取得
    /// </summary>
    public static Coroutine ListRoomStart(Action<long, PvpRoomInfo[]> dst, PvpRoomMode pvpMode, uint playerno = 0)
    {
        // The filter is fixed to isNew false, page 0 and sportNo 0, so only the mode and playerno
        // vary. The uint playerno makes this overload distinct from the int sportNo one below:
        // ListRoomStart(dst, mode, 5) picks the sportNo overload, and passing a uint variable
        // picks this one.
        return NetManager.inst.ExchangePacket((PvpListRoomResponsePacket response) =>
        {
            dst(response.reserve_map_uid, response.infoS);
        }, ListRoomRequest(false, 0, pvpMode, sportNo: 0, playerno: playerno));
    }

    /// <summary>
    /// In this call playerno is left to the factory's default of 0, so this request filters by
    /// sport number instead of player.
    /// </summary>
    public static Coroutine ListRoomStart(Action<long, PvpRoomInfo[]> dst, PvpRoomMode pvpMode, int sportNo)
    {
        return NetManager.inst.ExchangePacket((PvpListRoomResponsePacket response) =>
        {
            dst(response.reserve_map_uid, response.infoS);
        }, ListRoomRequest(false, 0, pvpMode, sportNo));
    }
    #region test

    /// <summary>
    /// These private factories only construct the request objects. The public PvP methods call them
    /// instead of the constructors directly.
    /// </summary>
    static MakeRoomRequest MakeRoomRequest(PvpRoomMode pvpMode, int sportNo, int modeSportDetail)
    {
        return new MakeRoomRequest(pvpMode, sportNo, modeSportDetail);
    }

    static RandomMatchRequest RandomMatchRequest(PvpRoomMode pvpMode, int sportNo)
    {
        return new RandomMatchRequest(pvpMode, sportNo);
    }

    /// <summary>
    /// playerno is a nullable uint defaulting to 0, so the sportNo overload of ListRoomStart, which
    /// omits it, sends 0 rather than null.
    /// </summary>
    static PvpListRequest ListRoomRequest(bool isNew, int pageNo, PvpRoomMode pvpMode, int sportNo, uint? playerno = 0)
    {
        return new PvpListRequest(isNew, pageNo, pvpMode, sportNo, playerno);
    }
    #endregion
    #endregion

    //--------------------------------------------------------------------
    // コスチューム
    //--------------------------------------------------------------------
    public static Coroutine CostumeRelease(uint characterNo, uint costumeNo, System.Action<CostumeReleaseResponse> dst){
        // The character and costume numbers come before the callback, unlike the dst-first methods
        // above.
        return NetManager.inst.ExchangePacket(dst, new CostumeReleaseRequestPacket(characterNo,costumeNo));
    }

    //--------------------------------------------------------------------
    // 新トータルポイントランキングイベント
    //--------------------------------------------------------------------
    public static Coroutine TotalPointRankingEventDataInit(uint gameEventNo, System.Action<TotalPointRankingEventDataInitResponse> dst)
    {
        // Each ranking-event call below wraps dst in a forwarding lambda and builds its request
        // from the event numbers in the order they were given.
        return NetManager.inst.ExchangePacket((TotalPointRankingEventDataInitResponse response) => {
            dst(response);
        }, new TotalPointRankingEventDataInitRequest(gameEventNo));
    }

    public static Coroutine TotalPointRankingEventStatusGet(uint gameEventNo, uint rankingEventNo, uint gameEventGroupNo, System.Action<TotalPointRankingEventStatusGetResponse> dst)
    {
        return NetManager.inst.ExchangePacket((TotalPointRankingEventStatusGetResponse response) => {
            dst(response);
        }, new TotalPointRankingEventStatusGetRequest(gameEventNo, rankingEventNo, gameEventGroupNo));
    }

    public static Coroutine TotalPointRankingEventResultShownGet(uint rankingEventNo, System.Action<TotalPointRankingEventResultResponsePacket > dst )
    {
        return NetManager.inst.ExchangePacket((TotalPointRankingEventResultResponsePacket response) => {
            dst(response);
        }, new TotalPointRankingEventResultRequestPacket(rankingEventNo));
    }

    public static Coroutine TotalPointRankingEventRankingGet(uint gameEventNo, uint rankingEventNo, uint gameEventGroupNo, System.Action<TotalPointRankingEventRankingResponse> dst)
    {
        return NetManager.inst.ExchangePacket((TotalPointRankingEventRankingResponse response) => {
            dst(response);
        }, new TotalPointRankingEventRankingRequest( gameEventNo,  rankingEventNo,  gameEventGroupNo));
    }

    public static Coroutine TotalPointRankingEventMyRankingDataGet(uint gameEventNo, System.Action<TotalPointRankingEventMyRankingDataResponse> dst)
    {
        return NetManager.inst.ExchangePacket((TotalPointRankingEventMyRankingDataResponse response) => {
            dst(response);
        }, new TotalPointRankingEventMyRankingDataRequest(gameEventNo));
    }

    //--------------------------------------------------------------------
    // TwEMOCN
    //--------------------------------------------------------------------

    public static Coroutine TweetBuffWording(System.Action<TweetBuffWordingResponsePacket> dst, uint buffId)
    {
        // buffId is the only request argument, and the response is forwarded unchanged.
        return NetManager.inst.ExchangePacket((TweetBuffWordingResponsePacket res) =>
        {
            dst(res);
        }, new TweetBuffWordingRequestPacket(buffId));
    }

    public static Coroutine AsfGuildBattleGetScore(System.Action<AsfGuildBattleGetScoreResponsePacket> dst, uint asfPlayerNo)
    {
        // asfPlayerNo alone selects the score. The result call below also needs gbBtId.
        return NetManager.inst.ExchangePacket((AsfGuildBattleGetScoreResponsePacket response) =>
        {
            dst(response);
        }, new AsfGuildBattleGetScoreRequestPacket(asfPlayerNo));
    }

    public static Coroutine AsfGuildBattleGetResult(System.Action<AsfGuildBattleGetResultResponsePacket> dst, uint asfPlayerNo, uint gbBtId)
    {
        return NetManager.inst.ExchangePacket((AsfGuildBattleGetResultResponsePacket response) =>
        {
            dst(response);
        }, new AsfGuildBattleGetResultRequestPacket(asfPlayerNo, gbBtId));
    }
}
