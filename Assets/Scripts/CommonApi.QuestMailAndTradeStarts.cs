/*
 * Starts server requests for mail, guild styles, quests, achievements, jobs, dungeons, skill
 * boosts, trades and server time, and hands each reply to a caller-supplied callback. Requests go
 * one of two ways: NetManager.inst.ExchangePacket sends a request packet and delivers a typed
 * response object, while GameCommandApi.CallCommand sends a named text command and the callback
 * parses values out of the reply's args array, beginning at args[1]. Methods returning Coroutine
 * or IEnumerator let the caller wait on the exchange, and the RequestCommand helpers return
 * nothing. Several callbacks first feed received items or messages to hint or popup helpers, then
 * pass the result on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CommonApi : CommonUtil {
	/// <summary>
	/// The group's mails, receiveCountPerPacket at a time up to receiveCountMax (MailLoadListStart).
	/// </summary>
	static public IEnumerator MailLoadListStart_Division(System.Action<List<MailInfo>> dst,MailGroup group,short receiveCountPerPacket, int receiveCountMax)
	{
		// The parameter order is swapped here: this wrapper takes the per-packet count before the
		// maximum, but MailLoadListStart takes the maximum first.
		return MailLoadListStart(dst, group, receiveCountMax, receiveCountPerPacket);
	}
	
	/// <summary>
	/// Sends a mail with an optional attached item, identified by item_uid and item_count; the
	/// callback receives only the reply's result code.
	/// </summary>
	static public Coroutine MailPostStart(System.Action<ServerApiResult> dst, MailGroup group, int tgt_no, string title, string message, long item_uid, int item_count) {
		return NetManager.inst.ExchangePacket<MailPostResponse>((data) => { result(dst, data.result); }, MailPost(group, tgt_no, title, message, item_uid, item_count));
	}

	/// <summary>
	/// Sent-mail groups need their own delete packets, so this first switch picks out GuildSend and
	/// SendFriend, and every other group is deleted with the generic MailDelete request.
	/// </summary>
	static public Coroutine MailDeleteStart(System.Action<ServerApiResult> dst, MailGroup group, long id) {
		switch (group) {
		case MailGroup.GuildSend:
		case MailGroup.SendFriend:
			break;
		default:
			return NetManager.inst.ExchangePacket<MailDeleteResponse>((data) => { result(dst, data.result); }, MailDelete(group, id));
		}

		switch (group) {
		case MailGroup.GuildSend:
			// The dedicated delete requests take an array of ids, so the single id is cast to int
			// and wrapped in a one-element array.
			return NetManager.inst.ExchangePacket<DeleteSendGuildMailResponsePacket>((data) => { result(dst, data.result); }, DeleteSendGuildMail(new int[] { (int)id }));
		
		case MailGroup.SendFriend:
			return NetManager.inst.ExchangePacket<DeleteSendFriendMailResponsePacket>((data) => { result(dst, data.result); }, DeleteSendFriendMail(new int[] { (int)id }));
		
		case MailGroup.Manage:
		case MailGroup.MigrationSend:
		case MailGroup.MigrationReceive:
		case MailGroup.Friend:
		case MailGroup.QuestReward:
		case MailGroup.GeoPassReward:
		default: break;
		}

		return null;
	}

	/// <summary>
	/// Shorthand for gaining a mail's item with amount 0 and to_garage false.
	/// </summary>
	static public Coroutine MailGainItemStart(System.Action<ServerApiResult> dst, MailGroup group, long id) {
		return MailGainItemStart(dst, group, id, 0, false);
	}

	/// <summary>
	/// Same as the full overload, with to_garage fixed at false.
	/// </summary>
	static public Coroutine MailGainItemStart(System.Action<ServerApiResult> dst, MailGroup group, long id, int amount) {
		return MailGainItemStart(dst, group, id, amount, false);
	}

	static public Coroutine MailGainItemStart(System.Action<ServerApiResult> dst, MailGroup group, long id, bool to_garage) {
		// HintMailGainItem sees the reply before the caller gets its result code.
		return NetManager.inst.ExchangePacket<MailGainItemResponse>((data) => {
			HintMailGainItem(data);
			result(dst, data.result);
		}, MailGainItem(group, id, 0, to_garage));
	}

	static public Coroutine MailGainItemStart(System.Action<ServerApiResult> dst, MailGroup group, long id, int amount, bool to_garage) {
		return NetManager.inst.ExchangePacket<MailGainItemResponse>((data) => {
			HintMailGainItem(data);
			result(dst, data.result);
		}, MailGainItem(group, id, amount, to_garage));
	}
	
	/// <summary>
	/// Despite its name, this overload does not gain an item: it sends MailModifyStatus with the
	/// two nullable flags and delivers the MailModifyResponse result after HintMailModify.
	/// </summary>
	static public Coroutine MailGainItemStart(System.Action<ServerApiResult> dst, MailGroup group, long id, bool? protected_flg, bool? already_flg) {
		return NetManager.inst.ExchangePacket<MailModifyResponse>(
		(data) => {
			HintMailModify(data);
			result(dst, data.result);
		}, MailModifyStatus(group, id, protected_flg, already_flg));
	}

	static public Coroutine GuildStyleUseStart(System.Action<GuildStyleUseResponse> dst, int _style_no, int _day) {
		// The whole GuildStyleUseResponse goes to the caller unchanged, with no hint step.
		return NetManager.inst.ExchangePacket<GuildStyleUseResponse>(result => dst(result), GuildStyleUse(_style_no, _day));
	}

	static public Coroutine GuildStyleListStart(System.Action<GuildStyleListResponse> dst) {
		return NetManager.inst.ExchangePacket<GuildStyleListResponse>(result => dst(result), GuildStyleList());
	}

	static public Coroutine GuildStyleCancelStart(System.Action<int> _dst, int _style_no) {
		// The reply's args[1] is parsed as an integer and is the only value passed to the
		// callback.
		return GameCommandApi.CallCommand(args => _dst(PInt.Parse(args[1])), "guild.style.end", _style_no);
	}


	static public Coroutine GuildStyleUseCheckStart(System.Action<int,int,float,float> _dst, int _style_effect) {
		// Four reply values, args[1] to args[4], are each read with PInt.Parse, including the two
		// that the callback takes as float.
		return GameCommandApi.CallCommand(args => _dst(PInt.Parse(args[1]), PInt.Parse(args[2]), PInt.Parse(args[3]), PInt.Parse(args[4])), "guild.style.use.check", _style_effect);
	}


	static public void MapchangeRandomPos(int map_no) {
		// Fire-and-forget: there is no callback and nothing to wait on.
		GameCommandApi.RequestCommand("mapchange.randompos", map_no);
	}
	static public void MapchangeRandomPos(int map_no, Vector3 pos) {
		// Same command as the overload above, with the position's x, y and z added as extra
		// arguments.
		GameCommandApi.RequestCommand("mapchange.randompos", map_no, pos.x, pos.y, pos.z);
	}

	static public Coroutine ShopCourseAffectStart(System.Action<ServerApiResult> dst) {
		return NetManager.inst.ExchangePacket<ShopCourseAffectResponse>((data) => {
			// Received items go to the divided-packet hint and the material to the get-message
			// popup before the result code is reported.
			NetUtil.HintDividePacket(data.lst_get_item);
			CommonUtilMethods.accessCaheUtilTmpParam.HintPopupGetMessageStart(data.material);
			result(dst, data.result);
		}, ShopCourseAffect());
	}

	/// <summary>
	/// クエスト受注Command
	/// </summary>
	static public Coroutine QuestAcceptStart(System.Action<int> _dst, int _quest_id, bool _cache_upate) {
		// The cache-update flag goes over the wire as 1 or 0 and not as a bool.
		return GameCommandApi.CallCommand(args => _dst(PInt.Parse(args[1])), "quest.accept", _quest_id, _cache_upate ? 1 : 0);
	}

	/// <summary>
	/// クエスト受注予約Command
	/// </summary>
	static public Coroutine  QuestAcceptReserveStart(System.Action<int> _dst,int _quest_id, bool _cache_upate){
		// Same argument layout as quest.accept; only the command name differs.
		return GameCommandApi.CallCommand(args => _dst(PInt.Parse(args[1])), "quest.accept.reserve", _quest_id, _cache_upate ? 1 : 0);
	}

	/// <summary>
	/// クエストストップCommand
	/// </summary>
	static public Coroutine QuestStopStart(System.Action<int> _dst, int _quest_id, bool _cache_upate) {
		// Same argument layout as quest.accept, under the command name quest.stop.
		return GameCommandApi.CallCommand(args => _dst(PInt.Parse(args[1])), "quest.stop", _quest_id, _cache_upate ? 1 : 0);
	}

	static public Coroutine QuestRandomAutoAcceptStart(System.Action<QuestRandomAutoAcceptResponse> dst, int trigger_quest_id, bool cache_update) {
		return NetManager.inst.ExchangePacket<QuestRandomAutoAcceptResponse>((data) => {
			// Unlike the other quest replies, the item list and material sit inside data.result,
			// not on the response itself.
			NetUtil.HintDividePacket(data.result.lst_get_item);
			CommonUtilMethods.accessCaheUtilTmpParam.HintPopupGetMessageStart(data.result.material);
			dst(data);
		}, QuestRandomAutoAccept(trigger_quest_id, cache_update));
	}

	/// <summary>
	/// クエスト達成Command
	/// </summary>
	static public Coroutine QuestFinishStart(System.Action<QuestFinishResponse> _dst, int _quest_id, long[] _finishItemSelect, bool _useOpenItem, int campaignId) {
		 return NetManager.inst.ExchangePacket<QuestFinishResponse>((data) => {
			// The hints run only when the reply names the quest.finish source and its target_name
			// parses to the requested quest id. For example, a request for quest 12 with
			// target_name "12" and a success result hints the items and then stacks quest 12 as
			// finished.
			if (data.source_name == "quest.finish" && _quest_id == PInt.Parse(data.target_name)) {
				NetUtil.HintDividePacket(data.lst_get_item);
				CommonUtilMethods.accessCaheUtilTmpParam.HintPopupGetMessageStart(data.material);
				// Items are hinted even on a failed result, but the quest is stacked as finished
				// only on success.
				if (data.result == ServerApiResult.success) {
					QuestManager.Inst.StackFinishedQuest(_quest_id);
				}
			}
			// The caller gets every reply, matched or not, and must check data.result itself.
			_dst(data);
		}, QuestFinish(_quest_id, _finishItemSelect, _useOpenItem, campaignId));
		
	}

	static public Coroutine QuestClearReserveStart(System.Action<QuestClearReserveResponse> _dst, int _quest_id) {
		return NetManager.inst.ExchangePacket<QuestClearReserveResponse>(result => _dst(result), QuestClearReserve(_quest_id));
	}

	/// <summary>
	/// 達成報酬で手に入れる雑貨の送付を行う
	/// </summary>
	static public Coroutine QuestWorldItemSendStart(System.Action<QuestWorldItemSendResponse> _dst, int _quest_id, QuestUtilInfo.WorldItemSendInfo[] _sendInfo) {
		// Sends the chosen world-item send entries for the quest and passes the whole response
		// back.
		return NetManager.inst.ExchangePacket<QuestWorldItemSendResponse>(result => _dst(result), QuestWorldItemSend(_quest_id, _sendInfo));
	}

	/// <summary>
	/// クエスト受注リスト取得Command
	/// </summary>
	static public Coroutine QuestAcceptListStart(System.Action<QuestAcceptListResponse> _dst) {
		return NetManager.inst.ExchangePacket<QuestAcceptListResponse>(result => _dst(result), QuestAcceptList());
	}

	/// <summary>
	/// クエスト達成リスト取得Command
	/// </summary>
	static public Coroutine QuestClearListStart(System.Action<QuestClearListResponse> _dst) {
		return NetManager.inst.ExchangePacket<QuestClearListResponse>(result => _dst(result), QuestClearList());
	}

	static public Coroutine QuestClearListStart_WaitDialog(System.Action<QuestClearListResponse> _dst, System.Action cancel) {
		// The dialog variant shows a wait dialog and calls cancel if the user aborts; the request
		// is the same QuestClearList request.
		return NetManager.inst.ExchangePacketWithDialog<QuestClearListResponse>(result => _dst(result), cancel, QuestClearList());
	}

	/// <summary>
	/// クエスト達成チェックCommand
	/// </summary>
	static public Coroutine QuestClearCheckStart(System.Action<int> _dst, int _quest_id) {
		// The check's single reply value in args[1] is passed to the callback as an integer.
		return GameCommandApi.CallCommand(args => _dst(PInt.Parse(args[1])), "quest.clear.check", _quest_id);
	}

	static public Coroutine QuestClearCheckStart(System.Action<int> _dst, int _quest_id1, int _quest_id2) {
		// Checks two quests at once through the separate quest.clear.check2 command.
		return GameCommandApi.CallCommand(args => _dst(PInt.Parse(args[1])), "quest.clear.check2", _quest_id1, _quest_id2);
	}

	/// <summary> 実績リストバージョン取得 </summary>
    static public Coroutine AchiveAccountListGetStart(System.Action<AchieveClearInfo[], AchieveStatus[]> _dst) {
		// The callback receives the clear-info array and the status array, taken from the
		// response's acount_array and status_array.
		return NetManager.inst.ExchangePacket<AchiveAccountListResponse>(result => _dst(result.acount_array, result.status_array), AchiveAccountListGet());
	}

	static public Coroutine GetRecentAppendedSendMail(System.Action<int> dst) {
		// Despite its name, this runs the migration.send.check command and returns one integer
		// from args[1].
		return GameCommandApi.CallCommand(args => dst(PInt.Parse(args[1])), "migration.send.check");
	}

	static public Coroutine HealAdventurePoint(System.Action<ServerApiResult> dst, int cost_item_no, int cost_item_amount) {
		// The reply's args[1] is parsed into a ServerApiResult, not an integer.
		return GameCommandApi.CallCommand(args => dst(PServerApiResult.Parse(args[1])), "adv.hp.full", cost_item_no, cost_item_amount);
	}

	static public Coroutine HealAdventurePoint(System.Action<ServerApiResult> dst, int cost_item_no, int cost_item_amount, bool ignore_lock) {
		// Adding ignore_lock switches to the adv.hp.full2 command, which gets the flag as 1 or 0.
		return GameCommandApi.CallCommand(args => dst(PServerApiResult.Parse(args[1])), "adv.hp.full2", cost_item_no, cost_item_amount, ignore_lock ? 1 : 0);
	}

	/// <summary>
	/// 引継ぎコードで引継ぐGO!!
	/// </summary>
	static public Coroutine MigrationStart(System.Action<ServerApiResult> dst, string migration_code, string src_garnorex_id) {
		// This response keeps its result code in the res field, not in result.
		return NetManager.inst.ExchangePacket<MigrationResponse>(result => dst(result.res), Migration(migration_code, src_garnorex_id));
	}

	/// <summary>
	/// The game server's version, from its debug reply; callback is not called when no reply came.
	/// </summary>
	static public IEnumerator GetServerVersionInfo(Action<string> callback) {
		// Returns the enumerator unstarted, so the caller must run it, for example as a coroutine.
		return ServerDebugRequest(callback);
	}

	/// <summary> サーバ側から現在日時を取得する </summary>
	static public Coroutine GetServerTime(System.Action<DateTime> dst) {
		// The reply's date and time ("yyyy/MM/dd HH:mm:ss") arrive split at the space, as args[1] and args[2].
		return GameCommandApi.CallCommand(args => dst(PDateTime.Parse(args[1] + " " + args[2])), "core.now");
	}

	/// <summary> サーバ側から現在日時を取得する </summary>
	static public Coroutine GetServerTimeOnLocale(System.Action<DateTime> dst) {
		// Same core.now command as GetServerTime, but the joined date and time go to ParseOnSystem
		// with an explicit yyyy/MM/dd HH:mm:ss format.
		return GameCommandApi.CallCommand(args => dst(PDateTime.ParseOnSystem(args[1] + " " + args[2], "yyyy/MM/dd HH:mm:ss")), "core.now");
	}

	/// <summary> サーバー側のセッション有効時間の変更 </summary>
	static public void SetServerSessionTimeOut(int time) {
		// The timeout value is sent as a string, and there is no reply to wait for.
		GameCommandApi.RequestCommand("core.session.now", time.ToString());
	}


	/// <summary> クライアントサイドセキュリティを有効化 </summary>
	static public void XigncodeEnable() {
		// Fire-and-forget command with no arguments and no callback.
		GameCommandApi.RequestCommand("xigncode.enable");
	}

	static public Coroutine ModifyJobStrageInfo(Action<ServerApiResult> dst, int job_no, int master_skillitem_no) {
		// Stores the master skill item number for the given job; only the result code is returned.
		return NetManager.inst.ExchangePacket<JobModifyResponse>(result => dst(result.result), JobModify(job_no, master_skillitem_no));
	}

	static public Coroutine GetJobStrageList(Action<JobStrageRespons.JobStrageInfo[]> dst) {
		// The callback receives the job storage entries array from the response, not the response
		// itself.
		return NetManager.inst.ExchangePacket<JobStrageRespons>(result => dst(result.jobStrageInfo), JobStrageGet());
	}

	static public Coroutine DungeonGetClearListStart(Action<DungeonClearInfo[]> dst) {
		// Passes only the dungeon clear list from the response to the callback.
		return NetManager.inst.ExchangePacket<DungeonClearListResponsePacket>(result => dst(result.dungeon_clear_list), DungeonGetClearList());
	}

	static public Coroutine DungeonGetClearListStart_WaitDialog(Action<DungeonClearInfo[]> dst, Action cancel) {
		// Wait-dialog variant of the clear-list request; cancel is called if the dialog is
		// aborted.
		return NetManager.inst.ExchangePacketWithDialog<DungeonClearListResponsePacket>(result => dst(result.dungeon_clear_list), cancel, DungeonGetClearList());
	}

	/// <summary> ジョブ解放 </summary>
	static public Coroutine LiberationJobStart(Action<ServerApiResult> dst, int job_no) {
		// Opens a job slot with char.slotopen; the reply's args[1] is parsed into a
		// ServerApiResult.
		return GameCommandApi.CallCommand(args => dst(PServerApiResult.Parse(args[1])), "char.slotopen", job_no);
	}
	static public Coroutine LiberationJobStoneStart(Action<ServerApiResult> dst, int job_no) {
		// Same as LiberationJobStart, under the char.slotopen.stone command.
		return GameCommandApi.CallCommand(args => dst(PServerApiResult.Parse(args[1])), "char.slotopen.stone", job_no);
	}

	/// <summary> キャラクター名変更 </summary>
	static public Coroutine RenameSelfStart(Action<ServerApiResult> dst, int player_no, string new_name) {
		// The new name is sent as a plain command argument after the player number.
		return GameCommandApi.CallCommand(args => dst(PServerApiResult.Parse(args[1])), "char.rename", player_no, new_name);
	}
	
	static public Coroutine SkillBoostGetListStart(Action<SkillBoostInfo[]> dst) {
		// Passes only the skill boost list from the response to the callback.
		return NetManager.inst.ExchangePacket<SkillBoostListResponsePacket>(result => dst(result.skill_boost_list), SkillBoostGetList());
	}

	static public Coroutine SkillBoostUseStart(Action<SkillBoostUseResponsePacket> dst, int skillItemNo) {
		// Returns the whole use response so the caller can read more than the result code.
		return NetManager.inst.ExchangePacket<SkillBoostUseResponsePacket>(result => dst(result), SkillBoostUse(skillItemNo));
	}

	static public Coroutine TradeFirstUploadStart(System.Action<ServerApiResult> dst, int limit_player_no, bool from_garage, int pay_money, MinimumItemInfo[] pay_itemS) {
		// Without premium items, passes null for pay_premium_uidS.
		return TradeFirstUploadStart(dst, limit_player_no, from_garage, pay_money, pay_itemS, null);
	}

	static public Coroutine TradeFirstUploadStart(System.Action<ServerApiResult> dst, int limit_player_no, bool from_garage, int pay_money, MinimumItemInfo[] pay_itemS, long[] pay_premium_uidS) {
		// A first upload has no trade to answer, so the target display number is sent as 0L and
		// the trade is limited to limit_player_no.
		return NetManager.inst.ExchangePacket<TradeUploadResponse>(result => dst(result.result), TradeUpload(0L, limit_player_no, from_garage, pay_money, pay_itemS, pay_premium_uidS));
	}

	static public Coroutine TradeResponseUploadStart(System.Action<ServerApiResult> dst, long target_display_no, bool from_garage, int pay_money, MinimumItemInfo[] pay_itemS) {
		// Without premium items, passes null for pay_premium_uidS.
		return TradeResponseUploadStart(dst, target_display_no, from_garage, pay_money, pay_itemS, null);
	}

	static public Coroutine TradeResponseUploadStart(System.Action<ServerApiResult> dst, long target_display_no, bool from_garage, int pay_money, MinimumItemInfo[] pay_itemS, long[] pay_premium_uidS) {
		// A response upload fills the other slot instead: it names the display it answers and
		// sends 0 as the limit player number.
		return NetManager.inst.ExchangePacket<TradeUploadResponse>(result => dst(result.result), TradeUpload(target_display_no, 0, from_garage, pay_money, pay_itemS, pay_premium_uidS));
	}

	/// <summary> トレード成立 </summary>
	static public Coroutine TradeDownloaddStart(Action<ServerApiResult> dst, long display_no, long exchange_display_no, bool to_garage) {
		return NetManager.inst.ExchangePacket<TradeDownloadResponse>(result => dst(result.result), TradeDownload(display_no, exchange_display_no, to_garage));
	}

	/// <summary> トレード交換（相手の物をもらう） </summary>
	static public Coroutine TradeExchangeStart(Action<ServerApiResult> dst, long display_no, long exchange_display_no) {
		return NetManager.inst.ExchangePacket<TradeExchangeResponse>(result => dst(result.result), TradeExchange(display_no, exchange_display_no));
	}

	static public Coroutine TradeListStart(Action<TradeListResponse.TradeDisplayInfo[], bool> dst, TradeListRequest.ListType type, long[] option_display_noS) {
		// The callback receives the display entries and the response's other_created flag, and the
		// fixed arguments 0 and 100 go to TradeList along with the list type and display numbers.
		return NetManager.inst.ExchangePacket<TradeListResponse>(result => dst(result.display_info, result.other_created), TradeList(0, 100, type, option_display_noS));
	}

	static public Coroutine TradeGetDailyUpCountStart(Action<int, int> dst) {
		// Reads two integers, args[1] and args[2], from the trade.info reply.
		return GameCommandApi.CallCommand(args => dst(PInt.Parse(args[1]), PInt.Parse(args[2])), "trade.info");
	}

	static public Coroutine TradeRefuseStart(Action<ServerApiResult> dst, long display_no) {
		// A refusal reuses the trade exchange request, passing the same display number as both the
		// display and the exchange display.
		return NetManager.inst.ExchangePacket<TradeExchangeResponse>(result => dst(result.result), TradeExchange(display_no, display_no));
	}

	static public Coroutine GetCreationBonusStart(Action<int, int> dst) {
		// Reads two integers, args[1] and args[2], from the creation.bonus.check reply.
		return GameCommandApi.CallCommand(args => dst(PInt.Parse(args[1]), PInt.Parse(args[2])), "creation.bonus.check");
	}
}
