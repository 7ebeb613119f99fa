/*
 * League server calls for three areas: individual league (PV), guild league (GV) and a room list
 * lookup for inspection. Every method builds a request packet with a LeagueScene, LeagueGvScene or
 * PvpScene factory and hands it to NetManager.inst.ExchangePacket. Each returns that Coroutine so
 * the caller can yield on it until the exchange ends. The typed response is delivered through dst.
 * Overloads differ only in the arguments they fix in the request.
 */
using UnityEngine;

public partial class CommonApi : CommonUtil {

	public static Coroutine LeagueDataInitStart( System.Action<LeagueDataInitResponse> dst ){
		return NetManager.inst.ExchangePacket<LeagueDataInitResponse>(dst, LeagueScene.CreateDataInitPacket());
	}

	/// <summary>
	/// Without a character number the request is built with -1. The overload below sends the given
	/// character_no instead.
	/// </summary>
	public static Coroutine LeagueStatusGetStart( System.Action<LeagueStatusGetResponse> dst ){
		return NetManager.inst.ExchangePacket<LeagueStatusGetResponse>(dst, LeagueScene.CreateStatusGetPacket(-1));
	}

	public static Coroutine LeagueStatusGetStart( System.Action<LeagueStatusGetResponse> dst, int character_no ){
		return NetManager.inst.ExchangePacket<LeagueStatusGetResponse>(dst, LeagueScene.CreateStatusGetPacket(character_no));
	}

	public static Coroutine LeagueEntryStart( System.Action<LeagueEntryResponse> dst, int entryRule ){
		return NetManager.inst.ExchangePacket<LeagueEntryResponse>(dst, LeagueScene.CreateEntryPacket(entryRule));
	}

	public static Coroutine LeagueEntryCancelStart( System.Action<LeagueEntryCancelResponse> dst ){
		return NetManager.inst.ExchangePacket<LeagueEntryCancelResponse>(dst, LeagueScene.CreateEntryCancelPacket());
	}

	/// <summary>
	/// The ranking type enum is sent as its integer value. false asks for the current ranking
	/// rather than the last one. The final argument, the feature number, is fixed to 1 here.
	/// </summary>
	public static Coroutine LeagueGetPvRankingStart( System.Action<LeaguePvRankingResponse> dst, LeagueUtil.RankingType type){
		return NetManager.inst.ExchangePacket<LeaguePvRankingResponse>(dst, LeagueScene.CreatePvRankingPacket((int)type, false, 1));
	}

	/// <summary>
	/// Same as LeagueGetPvRankingStart, but true requests the last ranking; the feature number is
	/// still fixed to 1.
	/// </summary>
	public static Coroutine LeagueGetLastPvRankingStart( System.Action<LeaguePvRankingResponse> dst, LeagueUtil.RankingType type){
		return NetManager.inst.ExchangePacket<LeaguePvRankingResponse>(dst, LeagueScene.CreatePvRankingPacket((int)type, true, 1));
	}

	/// <summary>
	/// Overload that sends the caller's featureNo in place of the fixed 1, for the current ranking.
	/// </summary>
	public static Coroutine LeagueGetPvRankingStart( System.Action<LeaguePvRankingResponse> dst, LeagueUtil.RankingType type, int featureNo ){
		return NetManager.inst.ExchangePacket<LeaguePvRankingResponse>(dst, LeagueScene.CreatePvRankingPacket((int)type, false, featureNo));
	}

	/// <summary>
	/// Last-ranking counterpart of the overload above, also sending the caller's featureNo.
	/// </summary>
	public static Coroutine LeagueGetLastPvRankingStart( System.Action<LeaguePvRankingResponse> dst, LeagueUtil.RankingType type, int featureNo ){
		return NetManager.inst.ExchangePacket<LeaguePvRankingResponse>(dst, LeagueScene.CreatePvRankingPacket((int)type, true, featureNo));
	}

	public static Coroutine LeagueListEntryStart( System.Action<LeagueListEntryResponse> dst ){
		return NetManager.inst.ExchangePacket<LeagueListEntryResponse>(dst, LeagueScene.CreateListEntryPacket());
	}

	public static Coroutine LeagueGetMatchingInfoStart( System.Action<LeagueMatchingInfoResponse> dst ){
		return NetManager.inst.ExchangePacket<LeagueMatchingInfoResponse>(dst, LeagueScene.CreateGetMatchingInfoPacket());
	}

	/// <summary>
	/// As with the status request, -1 is sent when no character number is given.
	/// </summary>
	public static Coroutine LeagueResultGetStart( System.Action<LeagueResultGetResponse> dst ){
		return NetManager.inst.ExchangePacket<LeagueResultGetResponse>(dst, LeagueScene.CreateResultGetPacket(-1));
	}

	public static Coroutine LeagueResultGetStart( System.Action<LeagueResultGetResponse> dst, int character_no ){
		return NetManager.inst.ExchangePacket<LeagueResultGetResponse>(dst, LeagueScene.CreateResultGetPacket(character_no));
	}

	/// <summary>
	/// From here on, the requests are built by LeagueGvScene rather than LeagueScene.
	/// </summary>
	public static Coroutine LeagueGvDataInitStart( System.Action<LeagueGvDataInitResponse> dst ){
		return NetManager.inst.ExchangePacket<LeagueGvDataInitResponse>(dst, LeagueGvScene.CreateDataInitPacket());
	}

	public static Coroutine LeagueGvEntryReadyStart( System.Action<LeagueGvEntryReadyResponse> dst ){
		return NetManager.inst.ExchangePacket<LeagueGvEntryReadyResponse>(dst, LeagueGvScene.CreateEntryReadyPacket());
	}

	public static Coroutine LeagueGvEntryReadyCancelStart( System.Action<LeagueGvEntryReadyCancelResponse> dst ){
		return NetManager.inst.ExchangePacket<LeagueGvEntryReadyCancelResponse>(dst, LeagueGvScene.CreateEntryReadyCancelPacket());
	}

	public static Coroutine LeagueGetGvEntryReadyInfoStart( System.Action<LeagueGvEntryReadyInfoResponse> dst ){
		return NetManager.inst.ExchangePacket<LeagueGvEntryReadyInfoResponse>(dst, LeagueGvScene.CreateEntryReadyInfoPacket());
	}

	/// <summary>
	/// Without a guild number, -1 is sent; the next overload passes guild_no.
	/// </summary>
	public static Coroutine LeagueGvStatusGetStart( System.Action<LeagueGvStatusGetResponse> dst ){
		return NetManager.inst.ExchangePacket<LeagueGvStatusGetResponse>(dst, LeagueGvScene.CreateStatusGetPacket(-1));
	}

	public static Coroutine LeagueGvStatusGetStart( System.Action<LeagueGvStatusGetResponse> dst, int guild_no ){
		return NetManager.inst.ExchangePacket<LeagueGvStatusGetResponse>(dst, LeagueGvScene.CreateStatusGetPacket(guild_no));
	}

	/// <summary>
	/// Guild rankings take no feature number. The flag is false for the current ranking and true in
	/// the "Last" variant below.
	/// </summary>
	public static Coroutine LeagueGetGvRankingStart( System.Action<LeagueGvRankingResponse> dst, LeagueUtil.RankingType type){
		return NetManager.inst.ExchangePacket<LeagueGvRankingResponse>(dst, LeagueGvScene.CreateGvRankingPacket((int)type, false));
	}

	public static Coroutine LeagueGetLastGvRankingStart( System.Action<LeagueGvRankingResponse> dst, LeagueUtil.RankingType type){
		return NetManager.inst.ExchangePacket<LeagueGvRankingResponse>(dst, LeagueGvScene.CreateGvRankingPacket((int)type, true));
	}

	// inspect
	public static Coroutine LeagueListRoomForInspectStart( System.Action<long,PvpRoomInfo[]> dst ){
		// Reuses the PvP room list request with fixed arguments: true, 0, PvpMixDraft mode, Single
		// team type and false. The packet is unpacked so dst receives only CollDate and RoomInfo.
		return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>(r => { dst(r.CollDate,r.RoomInfo); }, PvpScene.CreateListRoomRequestPacket(true,0,PvpRoomMode.PvpMixDraft,PvRuleElement.TeamType.Single,false));
	}
}
