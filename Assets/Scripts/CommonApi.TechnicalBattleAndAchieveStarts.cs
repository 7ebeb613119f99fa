/*
 * Starts server calls for technical-battle rankings, the blacklist, achievements, tower transport,
 * login bonuses, home, radar, inventory, item locks, guild, beginner, PvP score and mail features.
 * Most methods send a request packet through NetManager.inst and, in the response delegate, pass
 * one field or the whole response packet to the caller's dst callback. The others go through
 * GameCommandApi.CallCommand and parse the reply's string array themselves. Every method except
 * SetObjRecieveRadius returns the Coroutine produced by that exchange or command. Overloads that
 * take a cancel action, an owning MonoBehaviour, a timeout or a response filter call the matching
 * NetManager exchange variant instead.
 */
using System;
using UnityEngine;

public partial class CommonApi : CommonUtil {
	// RPC SRPG_TechnicalBattleResult
	public static Coroutine TechnicalBattleGetResultStart(Action<TechnicalBattleResult> dst)
	{
		// Only technical_battle_result reaches the callback; any other response fields are ignored
		// here.
		return NetManager.inst.ExchangePacket(delegate(TechnicalBattleResultResponsePacket packet)
		{
			dst.Call(packet.technical_battle_result);
		}, new TechnicalBattleResultRequestPacket());
	}

	// RPC SRPG_TechnicalClearList
	public static Coroutine TechnicalBattleClearListStart(Action<TechnicalBattleClearInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket(delegate(TechnicalBattleClearListResponsePacket packet)
		{
			// The callback receives the clear-info array from the response as it arrived, with no
			// filtering or sorting.
			dst.Call(packet.technical_clear_info);
		}, new TechnicalBattleClearListRequestPacket());
	}

	// RPC SRPG_TechnicalBattleRankingList
	public static Coroutine TechnicalBattleGetSingleRankingStart(Action<TechnicalBattleRankingSingle[]> dst, int tech_id)
	{
		// Single, multi and guild rankings all use the same request and response packet types.
		// Each method picks the list matching its name, and the request's second argument is the
		// last-week flag, so false here asks for the current ranking.
		return NetManager.inst.ExchangePacket(delegate(TechnicalBattleRankingResponsePacket packet)
		{
			dst.Call(packet.single_ranking_list);
		}, new TechnicalBattleRankingRequestPacket(tech_id, false));
	}
	/// <summary>
	/// The request is built exactly as in the single version; only the list taken from the response
	/// differs.
	/// </summary>
	public static Coroutine TechnicalBattleGetMultiRankingStart(Action<TechnicalBattleRankingMulti[]> dst, int tech_id)
	{
		return NetManager.inst.ExchangePacket(delegate (TechnicalBattleRankingResponsePacket packet)
		{
			dst.Call(packet.multi_ranking_list);
		}, new TechnicalBattleRankingRequestPacket(tech_id, false));
	}
	/// <summary>
	/// Unlike the single and multi versions, the guild ranking takes isLastWeek from the caller
	/// rather than fixing it.
	/// </summary>
	public static Coroutine TechnicalBattleGetGuildRankingStart(Action<TechnicalBattleRankingGuild[]> dst, int tech_id, Boolean isLastWeek)
	{
		return NetManager.inst.ExchangePacket(delegate (TechnicalBattleRankingResponsePacket packet)
		{
			dst.Call(packet.guild_ranking_list);
		}, new TechnicalBattleRankingRequestPacket(tech_id, isLastWeek));
	}

	// RPC SRPG_TechnicalBattleRankingList
	public static Coroutine TechnicalBattleGetSingleBestRankingListStart(Action<TechnicalBattleBestRankingInfo[]> dst)
	{
		// The Single, Multi and Guild best-ranking methods pass 1, 2 and 3 as the first request
		// argument. The second argument is the same last-week flag used by the ranking requests.
		return NetManager.inst.ExchangePacket(delegate(TechnicalBattleBestRankingListResponsePacket packet)
		{
			dst.Call(packet.ranking_list);
		}, new TechnicalBattleBestRankingListRequestPacket(1, false));
	}
	// RPC SRPG_TechnicalBattleRankingList
	public static Coroutine TechnicalBattleGetMultiBestRankingListStart(Action<TechnicalBattleBestRankingInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket(delegate (TechnicalBattleBestRankingListResponsePacket packet)
		{
			dst.Call(packet.ranking_list);
		}, new TechnicalBattleBestRankingListRequestPacket(2, false));
	}
	// RPC SRPG_TechnicalBattleRankingList
	public static Coroutine TechnicalBattleGetGuildBestRankingListStart(Action<TechnicalBattleBestRankingInfo[]> dst, Boolean isLastWeek)
	{
		// This is the only best-ranking variant that takes the last-week flag from the caller.
		return NetManager.inst.ExchangePacket(delegate (TechnicalBattleBestRankingListResponsePacket packet)
		{
			dst.Call(packet.ranking_list);
		}, new TechnicalBattleBestRankingListRequestPacket(3, isLastWeek));
	}

	// RPC SRPG_TechnicalBattleRankingList
	public static Coroutine TechnicalBattleGetLastWeekSingleRankingStart(Action<TechnicalBattleRankingSingle[]> dst, int tech_id)
	{
		// The LastWeek variants match their current-week counterparts except that they pass true
		// as the request's last-week flag.
		return NetManager.inst.ExchangePacket(delegate(TechnicalBattleRankingResponsePacket packet)
		{
			dst.Call(packet.single_ranking_list);
		}, new TechnicalBattleRankingRequestPacket(tech_id, true));
	}
	public static Coroutine TechnicalBattleGetLastWeekMultiRankingStart(Action<TechnicalBattleRankingMulti[]> dst, int tech_id)
	{
		return NetManager.inst.ExchangePacket(delegate (TechnicalBattleRankingResponsePacket packet)
		{
			dst.Call(packet.multi_ranking_list);
		}, new TechnicalBattleRankingRequestPacket(tech_id, true));
	}

	// RPC SRPG_TechnicalBattleRankingList
	public static Coroutine TechnicalBattleGetLastWeekSingleBestRankingListStart(Action<TechnicalBattleBestRankingInfo[]> dst)
	{
		// The request passes 1 as in the current-week single version, with the last-week flag set
		// to true.
		return NetManager.inst.ExchangePacket(delegate(TechnicalBattleBestRankingListResponsePacket packet)
		{
			dst.Call(packet.ranking_list);
		}, new TechnicalBattleBestRankingListRequestPacket(1, true));
	}
	// RPC SRPG_TechnicalBattleRankingList
	public static Coroutine TechnicalBattleGetLastWeekMultiBestRankingListStart(Action<TechnicalBattleBestRankingInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket(delegate (TechnicalBattleBestRankingListResponsePacket packet)
		{
			dst.Call(packet.ranking_list);
		}, new TechnicalBattleBestRankingListRequestPacket(2, true));
	}

	/// <summary>
	/// The whole response packet is handed over instead of one field. The request carries tech_id,
	/// guildNo and isLastWeek in that order.
	/// </summary>
	public static Coroutine TechnicalBattleGuildMenberListStart(Action<TechnicalBattleGuildMemberListResponsePacket> dst, int tech_id, int guildNo, Boolean isLastWeek)
	{
		return NetManager.inst.ExchangePacket(delegate (TechnicalBattleGuildMemberListResponsePacket packet)
		{
			dst.Call(packet);
		}, new TechnicalBattleGuildMemberRequestPacket(tech_id, guildNo, isLastWeek));
	}

	// RPC SRPG_BlackList_Get
	public static Coroutine BlackListGetStart(Action<BlackListElement[]> dst)
	{
		return NetManager.inst.ExchangePacket(delegate(BlackListGetResponsePacket packet)
		{
			dst.Call(packet.list);
		}, new BlackListGetRequestPacket());
	}
	/// <summary>
	/// The success path matches BlackListGetStart. The cancel action is forwarded to
	/// ExchangePacketWithDialog for that method to use.
	/// </summary>
	public static Coroutine BlackListGetStart_WaitDialog( Action<BlackListElement[]> dst, Action cancel )
	{
		return NetManager.inst.ExchangePacketWithDialog<BlackListGetResponsePacket>(
			(packet) =>{ dst.Call(packet.list); },
			cancel,
			new BlackListGetRequestPacket()
		);
	}

	// RPC SRPG_BlackList_Change
	public static Coroutine BlackListChangeStart(Action<ServerApiResult> dst, int character_no, bool enable)
	{
		// Only the result status from GetApiResultInfo is forwarded, so callers learn whether the
		// change succeeded but receive no updated list.
		return NetManager.inst.ExchangePacket(delegate(BlackListChangeResponsePacket packet)
		{
			dst.Call(packet.GetApiResultInfo());
		}, new BlackListChangeRequestPacket(character_no, enable));
	}

	// RPC SRPG_BlackReport
	public static Coroutine BlackReportStart(Action<ServerApiResult> dst, int character_no, string comment, string chat_text)
	{
		// The comment and chat_text strings are placed into the request exactly as given.
		return NetManager.inst.ExchangePacket(delegate(BlackReportResponsePacket packet)
		{
			dst.Call(packet.GetApiResultInfo());
		}, new BlackReportRequestPacket(character_no, comment, chat_text));
	}

	// RPC SRPG_AchieveStatusList
	public static Coroutine AchieveGetStatusListStart(Action<AchieveStatus[]> dst)
	{
		return NetManager.inst.ExchangePacket(delegate(AchieveStatusListResponsePacket packet)
		{
			dst.Call(packet.achieve_status);
		}, new AchieveStatusListRequestPacket());
	}

	// RPC SRPG_AchieveClearList
	public static Coroutine AchieveGetClearListStart(Action<int[]> dst)
	{
		return NetManager.inst.ExchangePacket(delegate(AchieveClearListResponsePacket packet)
		{
			// ClearInfoListToSimpleList reduces the clear records to an int array. Use the
			// AchieveGetClearInfoListStart overloads when the full AchieveClearInfo records are
			// needed.
			dst.Call(packet.ClearInfoListToSimpleList());
		}, new AchieveClearListRequestPacket());
	}
	public static Coroutine AchieveGetClearInfoListStart(Action<AchieveClearInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket(delegate(AchieveClearListResponsePacket packet)
		{
			dst.Call(packet.achieve_clear_info);
		}, new AchieveClearListRequestPacket());
	}
	/// <summary>
	/// This matches the parameterless overload except that character_no is passed into the request.
	/// </summary>
	public static Coroutine AchieveGetClearInfoListStart(Action<AchieveClearInfo[]> dst, int character_no)
	{
		return NetManager.inst.ExchangePacket(delegate(AchieveClearListResponsePacket packet)
		{
			dst.Call(packet.achieve_clear_info);
		}, new AchieveClearListRequestPacket(character_no));
	}
	/// <summary>
	/// The cancel action goes to ExchangePacketWithDialog. On success the callback gets the same
	/// array as AchieveGetClearInfoListStart.
	/// </summary>
	public static Coroutine AchieveGetClearInfoListStart_WaitDialog(Action<AchieveClearInfo[]> dst, Action cancel )
	{
		return NetManager.inst.ExchangePacketWithDialog<AchieveClearListResponsePacket>(
			(packet) =>{ dst.Call(packet.achieve_clear_info); },
			cancel,
			new AchieveClearListRequestPacket()
		);
	}

	// RPC SRPG_AchieveEvent
	public static Coroutine AchieveNpcTalkEventStart(Action<ServerApiResult> dst, int npc_id)
	{
		// The event kind is always AchieveEvent.NPC_COMM, with npc_id as its argument.
		return NetManager.inst.ExchangePacket(delegate(AchieveEventResponsePacket packet)
		{
			dst.Call(packet.GetApiResultInfo());
		}, new AchieveEventRequestPacket(AchieveEvent.NPC_COMM, npc_id));
	}

	/// <summary>
	/// This is the same call as the three-argument overload with to_garage set to false.
	/// </summary>
	public static Coroutine AchieveGainStart(Action<AchieveGainResponsePacket> dst, int achieve_id)
	{
		return NetManager.inst.ExchangePacket(delegate(AchieveGainResponsePacket packet)
		{
			dst.Call(packet);
		}, new AchieveGainRequestPacket(achieve_id, false));
	}
	public static Coroutine AchieveGainStart(Action<AchieveGainResponsePacket> dst, int achieve_id, Boolean to_garage)
	{
		return NetManager.inst.ExchangePacket(delegate (AchieveGainResponsePacket packet)
		{
			dst.Call(packet);
		}, new AchieveGainRequestPacket(achieve_id, to_garage));
	}

	// RPC SRPG_MainTower_Transport
	public static Coroutine MainTowerTransportStart(Action<ServerApiResult> dst, int transport_id)
	{
		// Only the API result status is forwarded to the callback.
		return NetManager.inst.ExchangePacket(delegate(MainTowerTransportResponsePacket packet)
		{
			dst.Call(packet.GetApiResultInfo());
		}, new MainTowerTransportRequestPacket(transport_id));
	}

	public static Coroutine MainTowerTransportStart(Action<ServerApiResult> dst, int transport_id, MonoBehaviour monoBehaviour)
	{
		// This passes monoBehaviour to ExchangePacketWithOwner; otherwise it matches the
		// two-argument overload.
		return NetManager.inst.ExchangePacketWithOwner(delegate (MainTowerTransportResponsePacket packet)
		{
			dst.Call(packet.GetApiResultInfo());
		}, new MainTowerTransportRequestPacket(transport_id), monoBehaviour);
	}

	public static Coroutine MainTowerTransportStart(Action<ServerApiResult> dst, int transport_id, MonoBehaviour monoBehaviour, long item_uid)
	{
		// This adds item_uid to the request, alongside the owner passed as in the previous
		// overload.
		return NetManager.inst.ExchangePacketWithOwner(delegate (MainTowerTransportResponsePacket packet)
		{
			dst.Call(packet.GetApiResultInfo());
		}, new MainTowerTransportRequestPacket(transport_id, item_uid), monoBehaviour);
	}

	// RPC SRPG_EverydayLoginGetInfo
	public static Coroutine EverydayLoginGetInfoStart(Action<int,int> dst)
	{
		return NetManager.inst.ExchangePacket(delegate(EverydayLoginGetInfoResponsePacket packet)
		{
			// The callback's first argument is login_count and its second is gain_count.
			dst.Call(packet.login_count, packet.gain_count);
		}, new EverydayLoginGetInfoRequestPacket());
	}

	public static Coroutine TotalLoginGetInfoStart(Action<int, int> dst)
	{
		int gain_count = 0;
		int login_count = 0;
		return NetManager.inst.ExchangePacket(delegate (EverydayLoginGetInfoResponsePacket packet)
		{
			dst.Call(packet.max_login_count, packet.max_login_count);
		}, new EverydayLoginGetInfoRequestPacket());
	}

	// RPC SRPG_LoginBonusGet
	public static Coroutine LoginBonusGetStart(Action<LoginBonusGetResponsePacket> dst, float timeout_time = 0f)
	{
		// A positive timeout_time selects the overload that takes a timeout. The default of 0, or
		// any negative value, uses the plain exchange: 5f takes the first branch, while 0f takes
		// the second.
		if( timeout_time > 0f ){
			return NetManager.inst.ExchangePacket(delegate(LoginBonusGetResponsePacket packet)
			{
				dst.Call(packet);
			}, new LoginBonusGetRequestPacket(), timeout_time );
		}else{
			return NetManager.inst.ExchangePacket(delegate(LoginBonusGetResponsePacket packet)
			{
				dst.Call(packet);
			}, new LoginBonusGetRequestPacket());
		}
	}

	// RPC SRPG_CharSpecialBonusInfo
	public static Coroutine CharSpecialBonusInfoStart(Action<CharSpecialBonusInfo> dst)
	{
		// The extra delegate compares each response's seat_no with the local player's seatId and
		// returns true only when they match. ExchangePacketWithTrap receives it together with the
		// usual callback.
		return NetManager.inst.ExchangePacketWithTrap(delegate(CharSpecialBonusInfoResponsePacket packet)
		{
			dst.Call(packet.char_special_bonus_info);
		}, new CharSpecialBonusInfoRequestPacket(), delegate(CharSpecialBonusInfoResponsePacket response)
		{
			return response.seat_no == PlayerController.inst.seatId;
		});
	}

	// COMMAND SRPG_GetPrelifeBonus
	public static Coroutine GetPrelifeBonusStart(Action<ServerApiResult> dst, string old_uid)
	{
		return GameCommandApi.CallCommand( delegate(string[] args) {
			// Command replies arrive as plain strings; the first is the result code, so an empty
			// reply fails on indexing.
			dst.Call((ServerApiResult)int.Parse( args [0] ));
		}, GameCommand.ServerCommon.GetPrelifeBonus, old_uid );
	}

	/// <summary>
	/// The stored radius is the argument plus 20. For example, x = 30 stores 50, sends 50 with the
	/// SetRecieveRadius command, and sets the minimap's DispRadius to 50. The method does nothing
	/// at all whenever AvabelSetting.Instance is non-null.
	/// </summary>
	public static void SetObjRecieveRadius(float x)
	{
		if( AvabelSetting.Instance != null )
			return;
		var player = PlayerController.inst;
		player.xxxx_recieve_radius = x + 20.0f;
		if( player.xxxx_recieve_radius.HasValue )
		{
			GameCommandApi.RequestCommand( GameCommand.ServerCommon.SetRecieveRadius, player.xxxx_recieve_radius.Value );
			// The minimap is updated only if a MiniMapWindow instance exists; the command is sent
			// either way.
			if( MiniMapWindow.inst )
				MiniMapWindow.inst.DispRadius = player.xxxx_recieve_radius.Value;
		}
	}

	/// <summary>
	/// min_radius defaults to 0, so a call with one radius sends the range from 0 up to max_radius.
	/// </summary>
	public static Coroutine GetMapRadarStart( Action<MapRadarResponsePacket.MapRadarElement[]> dst, float max_radius, float min_radius=0f)
	{
		return NetManager.inst.ExchangePacket(delegate(MapRadarResponsePacket packet)
		{
			dst.Call(packet.GetRadarList());
		}, new MapRadarRequestPacket(max_radius,min_radius) );
	}

	// COMMAND SRPG_ChangeHome
	public static Coroutine ChangeHomeStart( Action<ServerApiResult> dst, int map_no, int entrance_no )
	{
		return GameCommandApi.CallCommand( delegate(string[] args) {
			// As in GetPrelifeBonusStart, the first reply string is parsed as the result code;
			// int.Parse throws if it is not numeric.
			dst.Call((ServerApiResult)int.Parse( args [0] ));
		}, GameCommand.ServerCommon.ChangeHome, map_no, entrance_no );
	}

	public static Coroutine GetHomeInfoStart( Action<int,int> dst )
	{
		return GameCommandApi.CallCommand( delegate(string[] args) {
			// The reply must carry at least two numeric strings, which reach the callback in reply
			// order.
			dst.Call(int.Parse( args [0]), int.Parse( args [1]));
		}, GameCommand.ServerCommon.GetHomeInfo );
	}

	// RPC SRPG_InventoryFullList
	public static Coroutine ListupInventoryFullStart(Action<InventoryFullListResponsePacket> dst, InventoryType inve)
	{
		return NetManager.inst.ExchangePacket(delegate(InventoryFullListResponsePacket packet)
		{
			// The request's second argument is always true here; only the inventory type varies.
			dst.Call(packet);
		}, new InventoryFullListRequestPacket(inve, true));
	}

	// RPC SCRPG_ItemLock
	public static Coroutine ItemLockStart(Action<ServerApiResult> dst, long item_id, Boolean locked)
	{
		// The item is identified by a long id, and locked sets the requested state.
		return NetManager.inst.ExchangePacket(delegate(ItemLockResponse packet)
		{
			dst.Call(packet.GetApiResultInfo());
		}, new ItemLockRequest(item_id, locked));
	}

	// RPC SRPG_GuildMessagePost
	public static Coroutine GuildMessagePostStart(Action<ServerApiResult> dst, string text)
	{
		return NetManager.inst.ExchangePacket(delegate (GuildMessagePostResponse packet)
		{
			dst.Call(packet.GetApiResultInfo());
		}, new GuildMessagePostRequest(text));
	}
	// RPC SRPG_GuildMessageList
	public static Coroutine GuildMessageListStart(Action<GuildMessageElement[]> dst)
	{
		return NetManager.inst.ExchangePacket(delegate (GuildMessageListResponse packet)
		{
			// This overload requests without paging arguments and forwards only the converted
			// element array.
			dst.Call(packet.GetInfo());
		}, new GuildMessageListRequest());
	}

	public static Coroutine GuildMessageListStart(Action<GuildMessageElement[], bool> dst, int limit_start, int row_count)
	{
		return NetManager.inst.ExchangePacket(delegate (GuildMessageListResponse packet)
		{
			// The paged overload sends limit_start and row_count. Its bool is true when the
			// response's has_next is non-zero, which tells the caller more rows remain after this
			// page.
			dst.Call(packet.GetInfo(), packet.info.has_next != 0);
		}, new GuildMessageListRequest(limit_start, row_count));
	}

	public static Coroutine BeginnerStatusResetStart( Action<ServerApiResult> dst )
	{
		return GameCommandApi.CallCommand( delegate(string[] args) {
			dst.Call((ServerApiResult)int.Parse( args [0] ));
		}, GameCommand.Beginner.BeginnerStatusReset );
	}
	public static Coroutine BeginnerJobChangeStart( Action<ServerApiResult, int> dst, int job_no )
	{
		return GameCommandApi.CallCommand( delegate(string[] args) {
			// The result code is read from args[0] and the returned value from args[2]; args[1] is
			// not read.
			dst.Call((ServerApiResult)int.Parse( args [0] ), int.Parse( args [2] ));
		}, GameCommand.Beginner.BeginnerJobChange, job_no );
	}

	public static Coroutine GetRoomTeamNameStart(Action<string> dst, GameConstants.TeamType team_type)
	{
		return GameCommandApi.CallCommand( delegate(string[] args) {
			// The first reply string is passed on unparsed as the team name.
			dst.Call(args [0]);
		}, GameCommand.ClambakeCommon.GetRoomTeamName, (int)team_type );
	}

	public static Coroutine GetPvpScoreStart(Action<int> dst)
	{
		return GameCommandApi.CallCommand(delegate (string[] args) {
			// Only the first reply string is used, parsed as the score.
			dst.Call(int.Parse(args[0]));
		}, GameCommand.ClambakeCommon.GetPvpScore);
	}

	public static Coroutine GetGuildPvpScoreStart(Action<int> dst)
	{
		return GameCommandApi.CallCommand(delegate (string[] args) {
			dst.Call(int.Parse(args[0]));
		}, GameCommand.ClambakeCommon.GetGuildPvpScore);
	}

	// RPC SRPG_GuildSkill_Use
	public static Coroutine GuildSkillUseStart(Action<ServerApiResult> dst, int skill_no)
	{
		return NetManager.inst.ExchangePacket(delegate(GuildSkillUseResponse packet)
		{
			dst.Call(packet.GetApiResultInfo());
		}, new GuildSkillUseRequest(skill_no));
	}

	// RPC SRPG_GuildSkillList
	public static Coroutine GuildSkillListStart(Action<GuildSkillInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket(delegate (GuildSkillListResponse packet)
		{
			dst.Call(packet.list);
		}, new GuildSkillListRequest());
	}

	// RPC SRPG_NearCharacterInfo
	public static Coroutine NearCharacterListStart(Action<NearCharacterInfoResponse.NearCharacterInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket(delegate(NearCharacterInfoResponse packet)
		{
			dst.Call(packet.GetInfos());
		}, new NearCharacterInfoRequest());
	}

	// COMMAND SRPG_GuildCampLevelUp
	public static Coroutine GuildLevelUpStart(Action<int> _dst)
	{
		return GameCommandApi.CallCommand(delegate (string[] args) {
			// Convert.ToInt32 returns 0 for a null string where int.Parse would throw, though a
			// non-numeric string still throws.
			_dst.Call(Convert.ToInt32(args[0]));
		}, GameCommand.ServerCommon.GuildLevelUp);
	}

	// RPC SRPG_GuildCampLevelUpCheck
	public static Coroutine GuildLevelUpCheckStart(Action<ServerApiResult, GuildLevelUpCheckInfo[]> _dst)
	{
		return NetManager.inst.ExchangePacket(delegate(GuildLevelUpCheckResponse packet)
		{
			// result_count is cast to int and passed to packet.get, so the array the callback
			// receives is built from that count.
			_dst.Call(packet.GetApiResultInfo(), packet.get((int)packet.result_count));
		}, new GuildLevelUpCheckRequest());
	}

	public static Coroutine MailLoadListStart(Action<MailInfo[]> dst, MailGroup group)
	{
		return NetManager.inst.ExchangePacket(delegate(MailLoadResponse packet)
		{
			// This overload forwards only the mail infos and drops the unread count.
			dst.Call(packet.LoadInfos());
		}, new MailLoadRequest(group));
	}

	public static Coroutine MailLoadListStart(Action<MailInfo[], bool> dst, MailGroup group)
	{
		return NetManager.inst.ExchangePacket(delegate(MailLoadResponse packet)
		{
			// The bool is true when unread_mail_count is at least 1. For example, 3 unread gives
			// true and 0 gives false.
			dst.Call(packet.LoadInfos(), packet.unread_mail_count > 0);
		}, new MailLoadRequest(group));
	}
}
