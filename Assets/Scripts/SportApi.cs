/*
 * Static tournament wrappers that start server exchanges through NetManager.inst.ExchangePacket
 * and return the Coroutine. Requests come from private factory methods, and callbacks get either
 * the response or the reserve uid and room list unpacked from it.
 */
using System;
using UnityEngine;

public static class SportApi {

    /// <summary>
    /// ラウンド情報の取得
    /// </summary>
    public static Coroutine GetRoundInfo(Action<SportGetRoundInfoResponse> dst)
    {

        return NetManager.inst.ExchangePacket(
            (SportGetRoundInfoResponse response) => { dst(response); },
            SportGetRoundInfoRequest());
    }

    #region PVP

    /// <summary>
    /// 大会PVPメニュー＞Loadのメソッド
    /// 必要な情報をまとめてとってくる
    /// </summary>
	public static Coroutine ListRoomStart(Action<long, PvpRoomInfo[]> dst)
    {
        // The mode is fixed to SPORT_UNTIL_ENTRY_END, with isNew false, page 0 and sportNo 0. The
        // overload below changes only sportNo.
        return NetManager.inst.ExchangePacket((PvpListRoomResponsePacket response) =>
        {
            dst(response.reserve_map_uid, response.infoS);
        }, ListRoomRequest(false, 0, PvpRoomMode.SPORT_UNTIL_ENTRY_END, 0));
    }


    public static Coroutine ListRoomStart(Action<long, PvpRoomInfo[]> dst, int sportNo)
    {
        return NetManager.inst.ExchangePacket((PvpListRoomResponsePacket response) =>
        {
            dst(response.reserve_map_uid, response.infoS);
        }, ListRoomRequest(false, 0, PvpRoomMode.SPORT_UNTIL_ENTRY_END , sportNo));
    }

    #endregion

    #region test


    static SportGetRoundInfoRequest SportGetRoundInfoRequest()
    {
        return new SportGetRoundInfoRequest();
    }

    /// <summary>
    /// This is a four-argument PvpListRequest factory local to this static class, which has no
    /// player-number argument.
    /// </summary>
    static PvpListRequest ListRoomRequest(bool isNew, int pageNo, PvpRoomMode pvpMode, int sportNo)
    {
        return new PvpListRequest(isNew, pageNo, pvpMode, sportNo);
    }
    #endregion
}
