/*
 * Wraps the client's server requests for room-based play (normal and official PvP, missions,
 * evolution dungeons, one-hit and world boss quests, technical battles) and for rankings, plus a
 * small on-device cache for downloaded resources. Each request method builds a typed request
 * packet with CreatePacket and passes it to NetManager.inst.ExchangePacket with a callback that
 * pulls fields out of the typed response. The method returns the resulting Coroutine so the caller
 * can yield until the callback has run. Every make-room method sends PvpMakeRoomRequestPacket and
 * every room-list method sends PvpListRoomRequestPacket; they differ mainly in the PvpRoomMode and
 * the fixed filler arguments. The cache helpers share ConversionFileName,
 * Application.persistentDataPath and ASSET_SAVE_PATH to place files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// クライアント共通
/// </summary>
public partial class CommonApi : CommonUtil
{
    /// <summary>
    /// パーティ討伐クエスト開始
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine CallTutorialSpecialRemMobAllStart(Action<ServerApiResult> dst)
    {
        // Sends a TutorialSpecialRequestPacket built from an empty string pair and hands the
        // caller only the ServerApiResult, not the rest of the response.
        return NetManager.inst.ExchangePacket<TutorialSpecialResponsePacket>(
            (packet) =>
            {
                // The caller's delegate runs inside the network callback, so it only sees the
                // result after the exchange has completed.
                dst(packet.getServerApiResult());
            },
           CreatePacket<TutorialSpecialRequestPacket>("", string.Empty)
        );
    }

    /// <summary>
    /// externalAssetsを読み込む
    /// </summary>
    public static WWW LoadWWWResource(string resourcePath)
    {
        // 今はログインサーバーのDNSから拾ってくる
        return new WWW(ServerInfo.currentServerInfo.domain + resourcePath, new byte[1],
            new Dictionary<string, string> { { "Content-Type", "text/xml" } });
    }

    /// <summary>
    /// ファイル名をファイルが作れるように変換する
    /// </summary>
    public static string ConversionFileName(string fileName)
    {
        // Every '?' is stripped before encoding, so "a?b" and "ab" map to the same file name; the
        // remaining characters become UTF-8 bytes, so non-ASCII text is encoded by its multi-byte
        // form.
        byte[] memorys = System.Text.Encoding.UTF8.GetBytes(fileName.Replace("?", string.Empty));

        // Total number of input bits, which the loop below regroups into five-bit chunks.
        int bits = memorys.Length * 8;
        // Room for bits / 5 + 1 five-bit groups: 2 bytes give 16 bits and 4 groups, the last one
        // padded with zero bits. When bits is a multiple of five, e.g. 5 bytes giving 40 bits,
        // there are 9 groups and the ninth stays zero. Empty input still yields one group, so the
        // name is never empty.
        byte[] exportBits = new byte[bits / 5 + 1];

        // Reads each byte most significant bit first (7 - bit % 8) and writes that bit into the
        // current group, also most significant first (4 - bit % 5). Example "ab" = 01100001
        // 01100010 regroups as 01100, 00101, 10001, 0 plus padding, giving group values 12, 5, 17
        // and 0.
        for (int bit = 0; bit < bits; bit++)
            exportBits[bit / 5] |= (byte)(((memorys[bit / 8] >> (7 - bit % 8)) & 0x1) << (4 - bit % 5));

        // One output character per five-bit group, so the name is about 1.6 characters per input
        // byte.
        char[] conversion = new char[exportBits.Length];

        // Each group value is 0 to 31 and indexes alphatable directly, so alphatable needs at
        // least 32 entries. Every output character comes from that table rather than from the
        // input.
        for (int index = 0; index < conversion.Length; index++)
            conversion[index] = alphatable[exportBits[index]];

        // The encoding is deterministic, so the same resource path always maps to the same cache
        // file name.
        return new string(conversion);
    }

    /// <summary>
    /// データをストレージに保存
    /// </summary>
    public static void WriteCacheInStorage(WWW obj, string resourcePath, int version)
    {
        // The cache file name is derived from the resource path, not the path itself, so the same
        // path must be passed here and to GetAssetVersion and WriteAssetVersion.
        string path = ConversionFileName(resourcePath);
        // Filled in only after the early-return check, once a write is actually needed.
        string dirPath = null;
        // Plain string concatenation, so ASSET_SAVE_PATH must supply the separators between
        // persistentDataPath and the encoded name.
        path = (Application.persistentDataPath + ASSET_SAVE_PATH + path);

        // 不要な場合は保存しない
        if (GetAssetVersion(resourcePath) == version && File.Exists(path))
            return;

        // The folder that must exist before File.WriteAllBytes can create the file.
        dirPath = Path.GetDirectoryName(path);

        // ディレクトリが無い場合sub directory毎作る
        DirectoryInfo directoryInfo = null;

        // Directory.CreateDirectory creates missing parent folders too. This runs outside the try
        // block, so a failure here reaches the caller instead of being ignored.
        if (!Directory.Exists(dirPath))
            directoryInfo = Directory.CreateDirectory(dirPath);

        // 保存する
        try
        {
            // Writes the downloaded bytes, replacing any older file at the same path.
            File.WriteAllBytes(path, obj.bytes);
            // The version is recorded only after the write succeeds; if the write throws, the
            // stored version stays old and the next call with the new version writes the file
            // again.
            WriteAssetVersion(resourcePath, version);
        }
        catch (Exception)
        {
            // 保存に失敗した場合はいつも通りのリソースがのこるだけなので無視 
        }
    }

    /// <summary>
    /// ストレージに保存しているデータを読み込む
    /// </summary>
    public static WWW ReadCacheInStorage(string resourcePath)
    {
        // BaseResourcePath is put in front of the storage path so WWW can open a local file.
        // resourcePath is appended as given, without ConversionFileName, so reading a file saved
        // by WriteCacheInStorage needs the already converted name.
        string path = string.Concat(AssetConstant.BaseResourcePath, Application.persistentDataPath, ASSET_SAVE_PATH, resourcePath);

        // 読み込む
        return new WWW(path);
    }

    /// <summary>
    /// 通信P2P対戦マッチメイキング対象者作成開始を送り相手が見つかるまで待つ
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine PvpMakeRoomStart(Action<ServerApiResult> dst, int map_no, int maximum_jon, int timeLimit_sec, int waitTime_sec, string comment, string password, FieldVsRule rule, int rule_option, int id, int limit_lv_min, int limit_lv_max, bool inspection_ok, PvRuleElement.TeamType teamType, bool countMode, int limit_rein_min, int limit_rein_max, string roomName)
    {
        // Creates a room in PvpRoomMode.Normal with every option the caller supplies, and fixes
        // the last two packet arguments to false and 0.
        return NetManager.inst.ExchangePacket<PvpMakeRoomResponsePacket>(
            (packet) =>
            {
                // Only the result status is passed on; the room itself is not part of what the
                // caller receives.
                dst(packet.getServerApiResult());
            },
            CreatePacket<PvpMakeRoomRequestPacket>(map_no, maximum_jon, timeLimit_sec, waitTime_sec, comment, password, rule, rule_option, PvpRoomMode.Normal, id, 
                limit_lv_min, limit_lv_max, inspection_ok, teamType, countMode, limit_rein_min, limit_rein_max, roomName, false, 0)
        );
    }

    /// <summary>
    /// 大規模イベント専用の通信P2P対戦マッチメイキング対象者作成開始を送り相手が見つかるまで待つ
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine OfficialPvpMakeRoomStart(Action<ServerApiResult> dst, int map_no, int maximum_jon, int timeLimit_sec, int waitTime_sec, string comment, string password, FieldVsRule rule, int rule_option, int tournament_no, int limit_lv_min, int limit_lv_max)
    {
        // Official rooms put tournament_no where other modes put their id, always send true in the
        // slot where PvpMakeRoomStart sends inspection_ok, and use fixed defaults for the
        // remaining options: TeamType.Normal, count mode off, a 0 to -1 limit_rein range and an
        // empty room name.
        return NetManager.inst.ExchangePacket<PvpMakeRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.getServerApiResult());
            },
            CreatePacket<PvpMakeRoomRequestPacket>(map_no, maximum_jon, timeLimit_sec, waitTime_sec, comment, password, rule, rule_option, PvpRoomMode.Official, tournament_no, limit_lv_min, limit_lv_max, true, PvRuleElement.TeamType.Normal, false,0,-1,string.Empty, false,0)
        );
    }

    /// <summary>
    /// マルチ対戦の対戦部屋一覧取得
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine PvpListRoomStart(Action<long, PvpRoomInfo[]> dst, int serch_organize_type,
        PvRuleElement.TeamType search_teamType, bool is_count_mode)
    {
        // Lists Normal rooms using the caller's organize type, team type and count-mode filters,
        // with the first flag fixed to false.
        return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>(
            (packet) =>
            {
                // tryAccessToken is passed along with the room array so the caller gets both
                // values from the same response.
                dst(packet.tryAccessToken, packet.data);
            },
            CreatePacket<PvpListRoomRequestPacket>(false, serch_organize_type, PvpRoomMode.Normal, search_teamType, is_count_mode)
        );
    }

    /// <summary>
    /// マルチ対戦の対戦部屋一覧取得
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine PvpListRoomStart(Action<long, PvpRoomInfo[]> dst)
    {
        // The parameterless variant of the Normal list: organize type 0, TeamType.None and count
        // mode off.
        return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.tryAccessToken, packet.data);
            },
            CreatePacket<PvpListRoomRequestPacket>(false, 0, PvpRoomMode.Normal, PvRuleElement.TeamType.None, false)
        );
    }

    /// <summary>
    /// マルチ対戦の対戦部屋一覧取得
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine OfficialPvpListRoomStart(Action<long, PvpRoomInfo[]> dst, int serch_organize_type, int touNo)
    {
        // Uses the four-argument packet form with the tournament number in place of the team type
        // and count-mode filters, and sends false as the first flag.
        return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.tryAccessToken, packet.data);
            },
            CreatePacket<PvpListRoomRequestPacket>(false, serch_organize_type, PvpRoomMode.Official, touNo)
        );
    }

    /// <summary>
    /// 大会部屋募集一覧取得
    /// </summary>
    /// <param name="dst"></param>
    /// <param name="is_inspection"></param>
    /// <param name="serch_organize_type"></param>
    /// <param name="touNo"></param>
    /// <returns></returns>
    public static Coroutine OfficialPvpListRoomStart(Action<long, PvpRoomInfo[]> dst, bool is_inspection, int serch_organize_type, int touNo)
    {
        // The same official list request, except that the first flag comes from is_inspection
        // instead of being fixed to false.
        return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.tryAccessToken, packet.data);
            },
            CreatePacket<PvpListRoomRequestPacket>(is_inspection, serch_organize_type, PvpRoomMode.Official, touNo)
        );
    }

    /// <summary>
    /// 通信P2P対戦の対戦部屋詳細取得
    /// </summary>
    /// <param name="dst"></param>
    /// <param name="room_uid"></param>
    /// <returns></returns>
    public static Coroutine PvpGetRoomDetailStart(Action<PvpRoomDetailInfo?> dst, long room_uid)
    {
        // Requests one room's detail by uid. The callback receives a nullable PvpRoomDetailInfo,
        // so the caller must handle a null value.
        return NetManager.inst.ExchangePacket<PvpRoomDetailResponsePacket>(
            (packet) =>
            {
                dst(packet.data);
            },            
            CreatePacket<PvpRoomDetailRequestPacket>(room_uid)
        );
    }

    /// <summary>
    /// 通信P2P対戦の対戦部屋詳細取得
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine PvpGetRoomDetailStart(Action<PvpRoomDetailInfo?> dst)
    {
        // Sends 0L in place of a room uid.
        return NetManager.inst.ExchangePacket<PvpRoomDetailResponsePacket>(
            (packet) =>
            {
                dst(packet.data);
            },
            CreatePacket<PvpRoomDetailRequestPacket>(0L)
        );
    }

    /// <summary>
    /// 部屋予約処理を開始します
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine PvpReserveStart(Action<ServerApiResult> dst, long room_uid)
    {
        // Reserves a place in the room with room_uid and reports only the result status.
        return NetManager.inst.ExchangePacket<PvpReserveResponsePacket>(
            (packet) =>
            {
                dst(packet.getServerApiResult());
            },
            CreatePacket<PvpReserveRequestPacket>(room_uid)
        );
    }

    /// <summary>
    /// 部屋予約処理を開始します
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine PvpReserveStart(Action<PvpReserveResponsePacket> dst, long room_uid)
    {
        // Same request as the overload above, but hands the caller the whole response packet
        // instead of just the result status.
        return NetManager.inst.ExchangePacket<PvpReserveResponsePacket>(
            (packet) =>
            {
                dst(packet);
            },
            CreatePacket<PvpReserveRequestPacket>(room_uid)
        );
    }

    /// <summary>
    /// 対戦者情報を取得します
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine PvpGetRoomPlayerDetailStart(Action<PvpRoomPalyerInfo[]> dst)
    {
        // Asks for the players of a room, sending 0L in place of a room uid.
        return NetManager.inst.ExchangePacket<PvpRoomPlayerDetailResponsePacket>(
            (packet) =>
            {
                dst(packet.data);
            },
            CreatePacket<PvpRoomPlayerDetailRequestPacket>(0L)
        );
    }

    /// <summary>
    /// 作成した通信P2P対戦マッチメイキング対象者を取り消す
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine PvpCancelStart(Action<ServerApiResult> dst, long room_uid)
    {
        // Cancels the room identified by room_uid and reports the status of the request.
        return NetManager.inst.ExchangePacket<PvpCancelResponsePacket>(
            (packet) =>
            {
                dst(packet.getServerApiResult());
            },
            CreatePacket<PvpCancelRequestPacket>(room_uid)
        );
    }

    /// <summary>
    /// P2P対戦マップに遷移する
    /// </summary>
    public static void PvpEnterMap(long room_uid)
    {
        // The map number is 2100000000 plus the room uid cast to int; room 42 gives 2100000042.
        // The cast drops the upper 32 bits of the uid, and any result above int.MaxValue wraps to
        // a negative number, since C# integer arithmetic is unchecked by default.
        GameCommandApi.RequestCommand(GameCommandApi.RequestCommands.EnterOtherBattleMap, new object[] { 2100000000 + (int)room_uid });
    }

    /// <summary>
    /// Sends PvpForceStartRequestPacket with 0L in place of a room uid, like the detail and player
    /// requests above, and reports only the result status.
    /// </summary>
    public static Coroutine PvpForceStart(Action<ServerApiResult> dst)
    {
        return NetManager.inst.ExchangePacket<PvpForceStartResponsePacket>(packet => dst(packet.getServerApiResult()), CreatePacket<PvpForceStartRequestPacket>(0L));
    }

    /// <summary>
    /// ランキング表示を読み込む
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine PvpGetTotalRankingStart(Action<PvpTotalRanking[]> dst, PvpTotalRankingCorse corse)
    {
        // Loads the total ranking for one PvpTotalRankingCorse value.
        return NetManager.inst.ExchangePacket<PvpTotalRankingResponsePacket>(
            (packet) =>
            {
                dst(packet.data);
            },
            CreatePacket<PvpTotalRankingRequestPacket>(corse)
        );
    }

    /// <summary>
    /// 大会ランキングを読み込む
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine PvpGetTotalRankingStart(Action<PvpTotalRanking[]> dst, PvpTotalRankingCorse corse, int touNo)
    {
        // Adds touNo to the ranking request so the server can narrow the ranking to that
        // tournament.
        return NetManager.inst.ExchangePacket<PvpTotalRankingResponsePacket>(
            (packet) =>
            {
                dst(packet.data);
            },
            CreatePacket<PvpTotalRankingRequestPacket>(corse, touNo)
        );
    }

    /// <summary>
    /// 大会ランキングを読み込む
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine PvpGetTotalRankingStart(Action<PvpTotalRanking[]> dst, PvpTotalRankingCorse corse, int touNo, int featureNo)
    {
        // Adds featureNo after touNo; all three overloads read the same data field from the
        // response.
        return NetManager.inst.ExchangePacket<PvpTotalRankingResponsePacket>(
            (packet) =>
            {
                dst(packet.data);
            },
            CreatePacket<PvpTotalRankingRequestPacket>(corse, touNo, featureNo)
        );
    }

    /// <summary>
    /// 大会ランキングを読み込む
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine PvpGetLastWeekTotalRankingStart(Action<PvpTotalRanking[]> dst, PvpTotalRankingCorse corse, int touNo, int featureNo)
    {
        // Identical to the four-value request above except for the trailing true, the only
        // difference between the current and last-week calls.
        return NetManager.inst.ExchangePacket<PvpTotalRankingResponsePacket>(
            packet => dst(packet.data),
            CreatePacket<PvpTotalRankingRequestPacket>(corse, touNo, featureNo, true)
        );
    }

    /// <summary>
    /// イベントのランキング取得
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine GetInspectionRankingStart(Action<InspectionRankingBoardOrderResponsePacket.RankingData[]> dst)
    {
        // The request has no arguments; the caller receives the response's list as it arrives.
        return NetManager.inst.ExchangePacket<InspectionRankingBoardOrderResponsePacket>(
            (packet) =>
            {
                dst(packet.list);
            },
            CreatePacket<InspectionRankingBoardOrderRequestPacket>()
        );
    }

    /// <summary>
    /// 自分のキャラクターのイベントランキング取得
    /// </summary>
    /// <param name="dst"></param>
    /// <param name="characterNo"></param>
    /// <returns></returns>
    public static Coroutine GetMyInspectionRankingStart(Action<int, string, int> dst, int characterNo)
    {
        // Requests one character's rank by characterNo; the callback receives three separate
        // values instead of a packet.
        return NetManager.inst.ExchangePacket<InspectionRankingBoardMyRankResponsePacket>(
            (packet) =>
            {
                // Order is rank, guild name, points, matching the Action<int, string, int>
                // signature.
                dst(packet.rank, packet.guildName, packet.point);
            },
            CreatePacket<InspectionRankingBoardMyRankRequestPacket>(characterNo)
        );
    }

    /// <summary>
    /// 強敵討伐クエスト開始
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine MissionMakeRoomStart(Action<ServerApiResult> dst, int map_no, int maximum_jon, int timeLimit_sec, int waitTime_sec, string comment, string password, FieldVsRule rule, int rule_option, int mission_no, int limit_lv_min, int limit_lv_max)
    {
        // Mission rooms use PvpRoomMode.Mission with mission_no in the id slot, the inspection
        // flag off, and the same fixed defaults as the official room.
        return NetManager.inst.ExchangePacket<PvpMakeRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.getServerApiResult());
            },
            CreatePacket<PvpMakeRoomRequestPacket>(map_no, maximum_jon, timeLimit_sec, waitTime_sec, comment, password, rule, rule_option, PvpRoomMode.Mission, mission_no, limit_lv_min, limit_lv_max, false, PvRuleElement.TeamType.Normal, false,0,-1,string.Empty, false,0)
        );
    }

    /// <summary>
    /// 強敵討伐クエスト一覧を読み込む
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine MissionListRoomStart(Action<long, PvpRoomInfo[]> dst, int serch_organize_type)
    {
        // Lists Mission rooms with the caller's organize type; team and count-mode filters are
        // fixed to None and off.
        return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.tryAccessToken, packet.data);
            },
            CreatePacket<PvpListRoomRequestPacket>(false, serch_organize_type, PvpRoomMode.Mission, PvRuleElement.TeamType.None, false)
        );
    }

    /// <summary>
    /// クリア情報を取得
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine MissionGetClearListStart(Action<MissionClearInfo[]> dst)
    {
        // Fetches the player's mission clear list; the request takes no arguments.
        return NetManager.inst.ExchangePacket<MissionClearListResponsePacket>(
            (packet) =>
            {
                dst(packet.data);
            },
            CreatePacket<MissionClearListRequestPacket>()
        );
    }

    /// <summary>
    /// ランキング情報を取得する
    /// </summary>
    /// <param name="dst"></param>
    /// <param name="mission_no"></param>
    /// <returns></returns>
    public static Coroutine MissionGetTotalSingleRankingStart(Action<MissionTotalRankingSingle[]> dst, int mission_no)
    {
        // Each of the three total-ranking methods sends the same request for mission_no and keeps
        // only one of the response's arrays, here singleResult. Getting all three kinds takes
        // three exchanges.
        return NetManager.inst.ExchangePacket<MissionTotalRankingResponsePacket>(
            (packet) =>
            {
                dst(packet.singleResult);
            },
            CreatePacket<MissionTotalRankingRequestPacket>(mission_no)
        );
    }

    /// <summary>
    /// ギルドランキング情報を取得する
    /// </summary>
    /// <param name="dst"></param>
    /// <param name="mission_no"></param>
    /// <returns></returns>
    public static Coroutine MissionGetTotalGuildRankingStart(Action<MissionTotalRankingGuild[]> dst, int mission_no)
    {
        // Keeps guildResult from the shared response.
        return NetManager.inst.ExchangePacket<MissionTotalRankingResponsePacket>(
            (packet) =>
            {
                dst(packet.guildResult);
            },
            CreatePacket<MissionTotalRankingRequestPacket>(mission_no)
        );
    }

    /// <summary>
    /// パーティランキング情報を取得する
    /// </summary>
    /// <param name="dst"></param>
    /// <param name="mission_no"></param>
    /// <returns></returns>
    public static Coroutine MissionGetTotalPartyRankingStart(Action<MissionTotalRankingParty[]> dst, int mission_no)
    {
        // Keeps partyResult from the shared response.
        return NetManager.inst.ExchangePacket<MissionTotalRankingResponsePacket>(
            (packet) =>
            {
                dst(packet.partyResult);
            },
            CreatePacket<MissionTotalRankingRequestPacket>(mission_no)
        );
    }

    /// <summary>
    /// ランキング情報を取得する(仮仕様)
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine MissionGetBestRankingListSingleStart(Action<MissionBestRankingInfo[]> dst)
    {
        // The three best-ranking methods differ only in the integer 1, 2 or 3 passed to the
        // request; this one sends 1.
        return NetManager.inst.ExchangePacket<MissionBestRankingListResponsePacket>(
            (packet) =>
            {
                dst(packet.data);
            },
            CreatePacket<MissionBestRankingListRequestPacket>(1)
        );
    }

    /// <summary>
    /// ランキング情報を取得する(仮仕様)
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine MissionGetBestRankingListPartyStart(Action<MissionBestRankingInfo[]> dst)
    {
        // Sends 2 to the same request.
        return NetManager.inst.ExchangePacket<MissionBestRankingListResponsePacket>(
            (packet) =>
            {
                dst(packet.data);
            },
            CreatePacket<MissionBestRankingListRequestPacket>(2)
        );
    }

    /// <summary>
    /// ランキング情報を取得する(仮仕様)
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine MissionGetBestRankingListGuildStart(Action<MissionBestRankingInfo[]> dst)
    {
        // Sends 3 to the same request.
        return NetManager.inst.ExchangePacket<MissionBestRankingListResponsePacket>(
            (packet) =>
            {
                dst(packet.data);
            },
            CreatePacket<MissionBestRankingListRequestPacket>(3)
        );
    }

    /// <summary>
    /// 進化素材集め開始
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine EvolutionDungeonMakeRoomStart(Action<ServerApiResult> dst, int map_no, int maximum_jon, int timeLimit_sec, int waitTime_sec, string comment, string password, FieldVsRule rule, int rule_option, int mission_no, int limit_lv_min, int limit_lv_max)
    {
        // Same arguments as MissionMakeRoomStart, but with PvpRoomMode.EvolutionDungeon.
        return NetManager.inst.ExchangePacket<PvpMakeRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.getServerApiResult());
            },
            CreatePacket<PvpMakeRoomRequestPacket>(map_no, maximum_jon, timeLimit_sec, waitTime_sec, comment, password, rule, rule_option, PvpRoomMode.EvolutionDungeon, mission_no, limit_lv_min, limit_lv_max, false, PvRuleElement.TeamType.Normal, false,0,-1,string.Empty, false,0)
        );
    }

    /// <summary>
    /// 進化素材集めクエスト一覧を読み込む
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine EvolutionDungeonListRoomStart(Action<long, PvpRoomInfo[]> dst, int serch_organize_type)
    {
        // Lists EvolutionDungeon rooms with the caller's organize type and default team and
        // count-mode filters.
        return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.tryAccessToken, packet.data);
            },
            CreatePacket<PvpListRoomRequestPacket>(false, serch_organize_type, PvpRoomMode.EvolutionDungeon, PvRuleElement.TeamType.None, false)
        );
    }

    /// <summary>
    /// 進化素材集めクエスト一覧を読み込む
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine EvolutionDungeonListRoomStart_WaitDialog(Action<long, PvpRoomInfo[]> dst, System.Action cancel, int serch_organize_type)
    {
        // Sends the same request as EvolutionDungeonListRoomStart through
        // ExchangePacketWithDialog, which also takes the cancel callback.
        return NetManager.inst.ExchangePacketWithDialog<PvpListRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.tryAccessToken, packet.data);
            },
            cancel,
            CreatePacket<PvpListRoomRequestPacket>(false, serch_organize_type, PvpRoomMode.EvolutionDungeon, PvRuleElement.TeamType.None, false)
        );
    }

    /// <summary>
    /// 1撃クエスト開始
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine SpecialDefeatQuestMakeRoomStart(Action<ServerApiResult,MapApiResult> dst, int map_no, int maximum_jon, int timeLimit_sec, int waitTime_sec, string comment, string password, FieldVsRule rule, int rule_option, int mission_no, int limit_lv_min, int limit_lv_max)
    {
        // Creates a SpecialDefeat room; unlike most make-room methods, the callback also gets the
        // map info read from the response.
        return NetManager.inst.ExchangePacket<PvpMakeRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.getServerApiResult(),packet.GetMapInfo());
            },
            CreatePacket<PvpMakeRoomRequestPacket>(map_no, maximum_jon, timeLimit_sec, waitTime_sec, comment, password, rule, rule_option, PvpRoomMode.SpecialDefeat, mission_no, limit_lv_min, limit_lv_max, false, PvRuleElement.TeamType.Normal, false,0,-1,string.Empty, false,0)
        );
    }

    /// <summary>
    /// 1撃クエスト一覧を読み込む
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine SpecialDefeatQuestListRoomStart(Action<long, PvpRoomInfo[]> dst, int serch_organize_type)
    {
        // Lists SpecialDefeat rooms with default team and count-mode filters.
        return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.tryAccessToken, packet.data);
            },
            CreatePacket<PvpListRoomRequestPacket>(false, serch_organize_type, PvpRoomMode.SpecialDefeat, PvRuleElement.TeamType.None, false)
        );
    }

    /// <summary>
    /// ワールドボスクエスト開始
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine WorldBossQuestMakeRoomStart(Action<ServerApiResult,MapApiResult> dst, int map_no, int maximum_jon, int timeLimit_sec, int waitTime_sec, string comment, string password, FieldVsRule rule, int rule_option, int mission_no, int limit_lv_min, int limit_lv_max)
    {
        // Same shape as the one-hit quest start but with PvpRoomMode.WorldBossMission; the
        // callback also receives the response's map info.
        return NetManager.inst.ExchangePacket<PvpMakeRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.getServerApiResult(), packet.GetMapInfo());
            },
            CreatePacket<PvpMakeRoomRequestPacket>(map_no, maximum_jon, timeLimit_sec, waitTime_sec, comment, password, rule, rule_option, PvpRoomMode.WorldBossMission, mission_no, limit_lv_min, limit_lv_max, false, PvRuleElement.TeamType.Normal, false,0,-1,string.Empty, false,0)
        );
    }

    /// <summary>
    /// ワールドボスクエスト一覧を読み込む
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine WorldBossQuestListRoomStart(Action<long, PvpRoomInfo[]> dst, int serch_organize_type)
    {
        // Lists WorldBossMission rooms with default team and count-mode filters.
        return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.tryAccessToken, packet.data);
            },
            CreatePacket<PvpListRoomRequestPacket>(false, serch_organize_type, PvpRoomMode.WorldBossMission, PvRuleElement.TeamType.None, false)
        );
    }

    /// <summary>
    /// 通信P2P対戦専用の部屋作成開始を送り相手が見つかるまで待つ
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine TechnicalBattleMakeRoomStart(Action<ServerApiResult> dst, int map_no, int maximum_jon, int timeLimit_sec, int waitTime_sec, string comment, string password, int mission_no, int limit_lv_min, int limit_lv_max, bool partyOnly, bool isGuildOnly,int limit_rein_min, int limit_rein_max, int campaignId)
    {
        // The rule is fixed to FieldVsRule.Technical with option 0. partyOnly and isGuildOnly come
        // right after the count-mode flag, followed by the limit_rein range and campaignId, an
        // argument order unlike the other make-room calls.
        return NetManager.inst.ExchangePacket<PvpMakeRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.getServerApiResult());
            },
            CreatePacket<PvpMakeRoomRequestPacket>(map_no, maximum_jon, timeLimit_sec, waitTime_sec, comment, password, FieldVsRule.Technical, 0, PvpRoomMode.Technical, mission_no, limit_lv_min, limit_lv_max, false, PvRuleElement.TeamType.Normal, false, partyOnly, isGuildOnly,limit_rein_min,limit_rein_max,campaignId)
        );
    }

    /// <summary>
    /// 通信P2P対戦専用の対戦部屋一覧取得
    /// </summary>
    /// <param name="dst"></param>
    /// <returns></returns>
    public static Coroutine TechnicalBattleListRoomStart(Action<long, PvpRoomInfo[]> dst, int serch_organize_type)
    {
        // Lists Technical rooms with the caller's organize type and default team and count-mode
        // filters.
        return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>(
            (packet) =>
            {
                dst(packet.tryAccessToken, packet.data);
            },
            CreatePacket<PvpListRoomRequestPacket>(false, serch_organize_type, PvpRoomMode.Technical, PvRuleElement.TeamType.None, false)
        );
    }
}
