/*
 * Static wrappers for tournament entry calls. Each builds a request through a private factory,
 * starts it with NetManager.inst.ExchangePacket or ExchangePacketWithTrap, and returns the
 * Coroutine. Every callback is wrapped in a lambda or delegate that forwards the response to dst
 * unchecked. The three entry methods share one SportEntryRequest and differ only in the sport
 * number and player lists they pass.
 */
using System;
using UnityEngine;

public static class SportEntryApi {

    /// <summary>
    /// エントリー状態の大まか取得
    /// </summary>
    public static Coroutine GetEntryAmount(Action<SportGetDeadlineInfoResponse> dst)
    {

        return NetManager.inst.ExchangePacket(
            (SportGetDeadlineInfoResponse response) => { dst(response); },
            SportGetSimpleDeadlineInfoRequest());
    }

    /// <summary>
    /// 参加する？しない？
    /// </summary>
    public static Coroutine GetMemberWill(Action<SportGetWillResponse> dst,int sportNo)
    {

        return NetManager.inst.ExchangePacket(
            (SportGetWillResponse response) => { dst(response); },
            SportGetMemberWillRequest(sportNo));
    }

    public static Coroutine SetWill(Action<SportSetWillResponse> dst, int sportNo,bool  willOk)
    {

        // sportNo and willOk go into the request unchanged, and the reply comes back as a
        // SportSetWillResponse.
        return NetManager.inst.ExchangePacket(
            (SportSetWillResponse response) => { dst(response); },
            SportSetWillRequest(sportNo, willOk));
    }
    /// <summary>
    /// エントリー情報取得
    /// </summary>
    public static Coroutine GetEntryInfo(Action<SportGetEntryInfoResponse> dst)
    {

        return NetManager.inst.ExchangePacket(
            (SportGetEntryInfoResponse response) => { dst(response); },
            SportGetEntryInfoRequest());
    }

    /// <summary>
    /// 個人戦、エントリー確認モード
    /// </summary>
    public static Coroutine EntryInspection(Action<SportEntryResponse> dst)
    {
        // Inspection mode is expressed purely through the arguments: sport number 0 and two empty
        // player arrays.
        return NetManager.inst.ExchangePacket(
           (SportEntryResponse response) => { dst(response); },
           SportEntryRequest(0,new int[] { },new int[] { }));
    }

    /// <summary>
    /// 個人戦、エントリー確定モード
    /// </summary>
    public static Coroutine EntryPvp(Action<SportEntryResponse> dst, int sportNo, int[] mainPlayerNoS)
    {
        // Individual entry always sends an empty sub-player array, so only the main players are
        // submitted.
        return NetManager.inst.ExchangePacket(
           (SportEntryResponse response) => { dst(response); },
           SportEntryRequest(sportNo, mainPlayerNoS, new int[] {  }));
    }


    /// <summary>
    /// GVG、エントリー確定モード
    /// </summary>
    public static Coroutine EntryGvg(Action<SportEntryResponse> dst, int sportNo, int[] mainPlayerNoS, int[] subPlayerNoS)
    {
        return NetManager.inst.ExchangePacket(
           (SportEntryResponse response) => { dst(response); },
           SportEntryRequest(sportNo, mainPlayerNoS, subPlayerNoS));
    }

    /// <summary>
    /// エントリーキャンセル
    /// </summary>
    public static Coroutine CancelEntry(Action<SportCancelEntryResponse> dst)
    {
        return NetManager.inst.ExchangePacket(
           (SportCancelEntryResponse response) => { dst(response); },
            SportCancelEntryRequest());
    }


    /// <summary>
    /// 検索時に対戦相手として表示する参加者一覧を返す
    /// </summary>
    public static Coroutine GetTeamList(Action<SportGetTeamListResponse> dst, int SportNo)
    {

        // The third delegate returns whether a response's SportNo equals the SportNo this call
        // asked for. Because it captures the parameter, each call checks against its own number.
        // For example, a call for sport 4 rejects a response carrying 3.
        return NetManager.inst.ExchangePacketWithTrap(delegate (SportGetTeamListResponse response)
        {
            dst(response);
        }, SportGetTeamListRequest(SportNo), delegate (SportGetTeamListResponse response)
        {
            return response.SportNo == SportNo;
        });
    }

    /// <summary>
    /// GVG団体戦:選手検索時のモーダルに表示するメンバー一覧データをサーバーから取得する。
    /// </summary>
    public static Coroutine GetTeamMemberList(Action<SportGetTeamMemberListResponse> dst,int TeamNo)
    {

        // Team member lists use the same pattern, with the predicate comparing response.TeamNo to
        // the requested TeamNo.
        return NetManager.inst.ExchangePacketWithTrap(delegate (SportGetTeamMemberListResponse response)
        {
            dst(response);
        }, SportGetTeamMemberListRequest(TeamNo), delegate (SportGetTeamMemberListResponse response)
        {
            return response.TeamNo == TeamNo;
        });
    }


    /// <summary>
    /// レディ
    /// </summary>
    public static Coroutine Ready(Action<SportReadyResponse> dst,int? move_field_no = null)
    {

        // A null move_field_no is sent as 0. Ready(dst) sends 0, and Ready(dst, 3) sends 3.
        return NetManager.inst.ExchangePacket(
            (SportReadyResponse response) => { dst(response); },
            SportReadyRequest(move_field_no ?? 0));
    }

    #region test
    static SportGetSimpleDeadlineInfoRequest SportGetSimpleDeadlineInfoRequest()
    {
        return new SportGetSimpleDeadlineInfoRequest();
    }
    static SportGetMemberWillRequest SportGetMemberWillRequest(int sportno)
    {
        return new SportGetMemberWillRequest(sportno);
    }
    static SportSetWillRequest SportSetWillRequest(int sportno, bool willok)
    {
        return new SportSetWillRequest(sportno, willok);
    }
    static SportGetEntryInfoRequest SportGetEntryInfoRequest()
    {
        return new SportGetEntryInfoRequest();
    }

    /// <summary>
    /// The arrays are passed to the request as given, with no copying or null check here.
    /// </summary>
    static SportEntryRequest SportEntryRequest(int sportno, int[] mainPlayerNoS, int[] subPlayerNoS)
    {
        return new SportEntryRequest(sportno, mainPlayerNoS, subPlayerNoS);
    }

    static SportCancelEntryRequest SportCancelEntryRequest()
    {
        return new SportCancelEntryRequest();
    }

    static SportGetTeamListRequest SportGetTeamListRequest(int SportNo)
    {
        return new SportGetTeamListRequest(SportNo);
    }

    static SportGetTeamMemberListRequest SportGetTeamMemberListRequest(int TeamNo)
    {
        return new SportGetTeamMemberListRequest(TeamNo);
    }
    static SportReadyRequest SportReadyRequest(int move_field_no)
    {
        return new SportReadyRequest(move_field_no);
    }

    #endregion

}
