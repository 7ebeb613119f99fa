using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine;

public partial class CommonApi : CommonUtil {

	/// <summary>
	/// Gets the party member list start.
	/// </summary>
	/// <returns>The party member list start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="request_login">If set to <c>true</c> request_login.</param>
	static public Coroutine GetPartyMemberListStart (
		Action<PartyMemberInfo[],PartyMemberInfo> dst, bool request_login)
	{
		// Fetches the character-category party and passes on the member list and the leader.
		return NetManager.inst.ExchangePacket( (PartyInfoResponse response) => {
			dst( response.memberList, response.leader);
		}, new PartyInfoRequest((int)global::PartyInfoRequest.CATEGORY.Character, request_login));
	}

	/// <summary>
	/// Gets the party member list start.
	/// </summary>
	/// <returns>The party member list start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="request_login">If set to <c>true</c> request_login.</param>
	static public Coroutine GetPartyMemberListStart (
		Action<PartyMemberInfo[],PartyMemberInfo,bool> dst, bool request_login)
	{
		// Same request as above, and also passes on the free-recruitment flag from the party
		// comment.
		return NetManager.inst.ExchangePacket( (PartyInfoResponse response) => {
			dst( response.memberList, response.leader, response.partyComment.IsItFreeMemberRecruitment);
		}, new PartyInfoRequest((int)global::PartyInfoRequest.CATEGORY.Character, request_login));
	}

	/// <summary>
	/// Gets the party member list start.
	/// </summary>
	/// <returns>The party member list start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="request_login">If set to <c>true</c> request_login.</param>
	static public Coroutine GetPartyMemberListStart (
		Action<PartyMemberInfo[],PartyMemberInfo,bool,long> dst, bool request_login)
	{
		// Same request again, and also passes on the party number from the party comment.
		return NetManager.inst.ExchangePacket( (PartyInfoResponse response) => {
			dst( response.memberList, response.leader, response.partyComment.IsItFreeMemberRecruitment, response.partyComment.PartyNo);
		}, new PartyInfoRequest((int)global::PartyInfoRequest.CATEGORY.Character, request_login));
	}

	/// <summary>
	/// パーティの情報を取得しにいきます。
	/// </summary>
	/// <returns>The party member list start.</returns>
	/// <param name="dst">Dst.</param>
	static public Coroutine GetPartyMemberInfoFromPartyNo(Action<ServerApiResult, List<PartyInfoFromPartyNoResponse.MemberInfo>> dst, long party_no)
	{
		// Passes on the result together with the member list from the response.
		return NetManager.inst.ExchangePacket( (PartyInfoFromPartyNoResponse response) => {
			dst( response.apiResult, response.MemberInfos);
		}, new PartyInfoFromPartyNoRequest(
			(int)global::PartyInfoFromPartyNoRequest.CATEGORY.Character,
			party_no));
	}

	/// <summary>
	/// パーティのレベルシンク設定をリクエスト
	/// </summary>
	/// <returns>The party level sync info.</returns>
	/// <param name="dst">正否とシンクのオンオフ</param>
	static public Coroutine GetPartyLevelSyncInfo(Action<ServerApiResult,bool> dst, long party_no)
	{
		// Looks up level sync by party number. The overload below looks it up by character number
		// and uses a different request type.
		return NetManager.inst.ExchangePacket( (PartyLevelSyncInfoResponse response) => {
			dst( response.apiResult, response.isSyncEnabled);
		}, new PartyLevelSyncInfoRequest(party_no));
	}

	/// <summary>
	/// キャラクター番号からパーティのレベルシンク設定を要求されているか確認する
	/// </summary>
	/// <returns>The party level sync info.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="target_character_no">Target character no.</param>
	static public Coroutine GetPartyLevelSyncInfo(Action<ServerApiResult,bool> dst, int target_character_no)
	{
		// Looks up by character number. The result has the same shape as the party-number
		// overload.
		return NetManager.inst.ExchangePacket( (PartyLevelSyncInfoCharaResponse response) => {
			dst( response.apiResult, response.isSyncEnabled);
		}, new PartyLevelSyncInfoCharaRequest(target_character_no));
	}

	//--------------
	/// <summary>
	/// パーツ強化申請。
	/// </summary>
	/// <param name="dst">Dst.</param>
	/// <param name="item_uid">強化対象</param>
	/// <param name="cost_item_uid">消費アイテム( but not use, should be set 0 )</param>
	/// <param name="bonus_item_uid">強化確率アップアイテム( or 0 )</param>
	static public Coroutine BuildupItemStart( Action<ServerApiResult, int> dst
		, long item_uid, long cost_item_uid, long bonus_item_uid)
	{
		return NetManager.inst.ExchangePacket( (ItemBuildupRespons response) => {
			// The success flag is turned into 1 on success and 0 otherwise for the int argument of
			// the callback.
			dst( response.api_result, response.success? 1 : 0);
		}, new ItemBuildupRequest( item_uid, cost_item_uid, bonus_item_uid));
	}

	static public Coroutine BuildupItemStart( Action<ServerApiResult, int> dst
		, long item_uid)
	{
		// Sends 0 for both the cost item and the bonus item, meaning neither is used.
		return BuildupItemStart( dst, item_uid, 0, 0);
	}

	//--------------
	/// <summary>
	/// 強化申請2専用。
	/// </summary>
	/// <param name="dst">Dst.</param>
	/// <param name="item_uid">強化対象</param>
	/// <param name="cost_item_uidS">消費アイテム</param>
	static public Coroutine BuildupItem2Start( Action<ServerApiResult, int, ItemBuildup2Respons.SUCCESS_CODE> dst
		, long item_uid, long[] cost_item_uidS, int[] cost_amountS)
	{
		return NetManager.inst.ExchangePacket( (ItemBuildup2Respons response) => {
			// build_value is cast to int before it is passed on, together with the server's
			// success code.
			dst( response.api_result, (int)response.build_value, response.success_code );
		}, new ItemBuildup2Request( item_uid, cost_item_uidS, cost_amountS));
	}

	//--------------
	/// <summary>
	/// アイテム作成申請。
	/// </summary>
	/// <param name="dst">Dst.</param>
	/// <param name="recipe_no">生成の元になるレシピの番号</param>
	/// <param name="cost_item_uidS">生成に使うアイテムのuniqueId群。システムタイプのみ有効。不要ならnull.</param>
	/// <param name="rewrite_items">生成物を上書きする、新しい生成物群</param>
	static public Coroutine CreationStart(Action<CreationResponsePacket> dst, int recipe_no, long[] cost_item_uidS, int[] rewrite_items)
	{
		// Always uses the NPC recipe research mode, with no special cost items and with
		// ignore_lock set to false. A locked material therefore stops the creation.
		return NetManager.inst.ExchangePacket( (CreationResponsePacket response) => {
			dst(response);
		}, new CreatinRequest( CreatinRequest.CreationMode.ItemNpcRecipeResearch, recipe_no, cost_item_uidS, new MinimumItemInfo[0], false, rewrite_items));
	}

	/// <summary>
	/// ガレージ作成申請。
	/// </summary>
	/// <returns>The start.</returns>
	/// <param name="dst">Dst.</param>
	static public Coroutine CreationStart( Action<CreationListResponsePacket> dst, CreatinListRequest repuest)
	{
		return NetManager.inst.ExchangePacket( (CreationListResponsePacket response) => {
			dst(response);
		}, repuest);
	}

	/// <summary>
	/// アイテム作成申請。
	/// </summary>
	/// <param name="dst">Dst.</param>
	/// <param name="npc_mode">npcが直接使う作成かどうか</param>
	/// <param name="recipe_no">生成の元になるレシピの番号</param>
	/// <param name="cost_item_uidS">生成に使うアイテムのuniqueId群。システムタイプのみ有効。不要ならnull.</param>
	static public Coroutine CreationStart( Action<CreationResponsePacket> dst, bool npc_mode, int recipe_no, long[] cost_item_uidS)
	{
		// npc_mode selects between the NPC research mode and the normal make mode. No items are
		// rewritten: an empty array is sent, not null.
		return NetManager.inst.ExchangePacket( (CreationResponsePacket response) => {
			dst(response);
		}, new CreatinRequest( npc_mode ? CreatinRequest.CreationMode.ItemNpcRecipeResearch : CreatinRequest.CreationMode.ItemMake, recipe_no, cost_item_uidS, new MinimumItemInfo[0], false, new int[0]));
	}

	/// <summary>
	/// アイテム作成申請。
	/// </summary>
	/// <param name="dst">Dst.</param>
	/// <param name="mode">作成の方法を指定します</param>
	/// <param name="recipe_no">生成の元になるレシピの番号</param>
	/// <param name="cost_item_uidS">生成に使うアイテムのuniqueId群。システムタイプのみ有効。不要ならnull.</param>
	/// <param name="rewrite_items">生成物を上書きする、新しい生成物群</param>
	static public Coroutine CreationStart( Action<CreationResponsePacket> dst, CreatinRequest.CreationMode mode, int recipe_no, long[] cost_item_uidS, int[] rewrite_items)
	{
		// Sends an empty special-cost array in place of null, with ignore_lock set to false.
		return NetManager.inst.ExchangePacket( (CreationResponsePacket response) => {
			dst(response);
		}, new CreatinRequest( mode, recipe_no, cost_item_uidS, new MinimumItemInfo[0], false, rewrite_items));
	}

	/// <summary>
	/// アイテム作成申請。
	/// </summary>
	/// <param name="dst">Dst.</param>
	/// <param name="mode">作成の方法を指定します</param>
	/// <param name="recipe_no">生成の元になるレシピの番号</param>
	/// <param name="cost_item_uidS">生成に使うアイテムのuniqueId群。systemタイプのみ有効。</param>
	/// <param name="spc_cost_itemS">特殊消費アイテムの情報、不要ならnull</param>
	/// <param name="rewrite_items">生成物を上書きする、新しい生成物群</param>
	static public Coroutine CreationStart( Action<CreationResponsePacket> dst, CreatinRequest.CreationMode mode, int recipe_no, long[] cost_item_uidS, MinimumItemInfo[] spc_cost_itemS, int[] rewrite_items)
	{
		// spc_cost_itemS is passed through as given, so whether null is allowed depends on
		// CreatinRequest.
		return NetManager.inst.ExchangePacket( (CreationResponsePacket response) => {
			dst(response);
		}, new CreatinRequest( mode, recipe_no, cost_item_uidS, spc_cost_itemS, false, rewrite_items));
	}

	/// <summary>
	/// アイテム作成申請。
	/// </summary>
	/// <param name="dst">Dst.</param>
	/// <param name="mode">作成の方法を指定します</param>
	/// <param name="recipe_no">生成の元になるレシピの番号</param>
	/// <param name="cost_item_uidS">生成に使うアイテムのuniqueId群。systemタイプのみ有効。</param>
	/// <param name="spc_cost_itemS">特殊消費アイテムの情報。(not null であること)</param>
	/// <param name="ignore_lock">ロックされている材料を使用する場合、falseの時はロックされているアイテムが使用されていた場合、作成を止める</param>
	/// <param name="rewrite_items">生成物を上書きする、新しい生成物群</param>
	static public Coroutine CreationStart( Action<CreationResponsePacket> dst, CreatinRequest.CreationMode mode, int recipe_no, long[] cost_item_uidS, MinimumItemInfo[] spc_cost_itemS, bool ignore_lock, int[] rewrite_items)
	{
		return NetManager.inst.ExchangePacket( (CreationResponsePacket response) => {
			dst(response);
		}, new CreatinRequest( mode, recipe_no, cost_item_uidS, spc_cost_itemS, ignore_lock, rewrite_items));
	}
	//--------------


	//--------------
	//    ギルド
	//--------------
	/// <summary>
	/// ギルドを作ります
	/// </summary>
	/// <returns>The guild start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="name">Name.</param>
	/// <param name="cost_money">Cost money.</param>
	static public Coroutine MakeGuildStart (Action<ServerApiResult> dst, string name, int cost_money)
	{
		return NetManager.inst.ExchangePacket(
			(GuildCreateRespons response) => {
			dst(response.api_result);
		}, new GuildCreateRequest (name, cost_money));		
	}

	/// <summary>
	/// ギルドを解散する
	/// </summary>
	/// <returns>The guild start.</returns>
	/// <param name="dst">Dst.</param>
	static public Coroutine DeleteGuildStart (Action<ServerApiResult> dst)
	{
		return NetManager.inst.ExchangePacket(
			(GuildDeleteRespons response) => {
			dst (response.api_result);
		}, new GuildDeleteRequest ());
	}

	/// <summary>
	/// ギルドメッセージの設定
	/// </summary>
	/// <returns>The greeting start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="message">Message.</param>
	static public Coroutine SetGuildMessageStart (Action<ServerApiResult> dst, string message)
	{
		return NetManager.inst.ExchangePacket(
			(GuildInfoSetRespons response) => {
			// Only the message is set. The other fields are sent as null.
			dst(response.api_result);
		}, new GuildInfoSetRequest (null, null, null, message));
	}

	/// <summary>
	/// ギルドリーダの設定
	/// </summary>
	/// <returns>The greeting start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="leader_no">Leader no.</param>
	static public Coroutine SetGuildLeaderStart (Action<ServerApiResult> dst, int leader_no)
	{
		return NetManager.inst.ExchangePacket(
			(GuildInfoSetRespons response) => {
			// Only the leader is set. The other fields are sent as null.
			dst(response.api_result);
		}, new GuildInfoSetRequest (null, leader_no, null, null));
	}

	/// <summary>
	/// ギルド情報を取得する
	/// </summary>
	/// <returns>The guild info start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="include_member">If set to <c>true</c> include_member.</param>
	static public Coroutine GetGuildInfoStart (Action<GuildInfo, GuildMemberInfo[]> dst, int guild_no, bool include_member)
	{
		// Short form: login and ability data are not requested.
		return GetGuildInfoStart (dst, guild_no, include_member, false, false);
	}

	/// <summary>
	/// ギルド情報を取得する
	/// </summary>
	/// <returns>The guild info start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="include_member">If set to <c>true</c> include_member.</param>
	static public Coroutine GetGuildInfoStart (Action<GuildInfo, GuildMemberInfo[]> dst, int guild_no, bool include_member, bool request_login, bool request_ability)
	{
		return NetManager.inst.ExchangePacket(
			(GuildInfoGetRespons response) => {
			// Members are passed on only when the response marks them as available. Otherwise the
			// second argument is null, so callers must handle null as well as an empty array.
			dst(response.info, response.memberInfoSS.available? response.memberInfoSS.value : null);
		}, new GuildInfoGetRequest (guild_no, include_member, request_login, request_ability));		
	}
	/// <summary>
	/// ギルドメンバを追加する
	/// </summary>
	/// <returns>The guild member.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="charactor_no">Charactor no.</param>
	static public Coroutine AddGuildMemberStart (Action<ServerApiResult> dst, int charactor_no)
	{
		return NetManager.inst.ExchangePacket(
			(GuildMemberAddRespons response) => {
			// A null guild number is sent. The debug variant below passes an explicit guild.
			dst(response.api_result);
		}, new GuildMemberAddRequest (null, charactor_no));		
	}

	/// <summary>
	/// ギルドメンバを離脱させる
	/// </summary>
	/// <returns>The guild member.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="charactor_no">Charactor no.</param>
	static public Coroutine RemoveGuildMemberStart (Action<ServerApiResult> dst, int charactor_no, string comment)
	{
		return NetManager.inst.ExchangePacket(
			(GuildMemberRemoveRespons response) => {
			// The comment is sent along with the removal. The debug variant sends an empty string
			// instead.
			dst(response.api_result);
		}, new GuildMemberRemoveRequest (null, charactor_no, comment));
	}

	/// <summary>
	/// メンバーのギルド権限を取得する
	/// </summary>
	/// <returns>The guild permmision start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="charactor_no">Charactor no.</param>
	static public Coroutine GetGuildPermmisionStart (Action<int,bool,bool> dst, int charactor_no)
	{
		return NetManager.inst.ExchangePacket(
			(GuildPermissionGetRespons response) => {
			dst(response.charactor_no, response.scout_permission, response.garage_permission);
		}, new GuildPermissionGetRequest (charactor_no));
	}

	/// <summary>
	/// メンバーのギルド権限を設定する
	/// </summary>
	/// <returns>The guild permmision start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="charactor_no">Charactor no.</param>
	static public Coroutine SetGuildPermmisionStart (Action<ServerApiResult> dst, int charactor_no, bool scout_permission, bool garage_permission)
	{
		return NetManager.inst.ExchangePacket(
			(GuildPermissionSetRespons response) => {
			dst(response.api_result);
		}, new GuildPermissionSetRequest (charactor_no, scout_permission, garage_permission));
	}

	/// <summary>
	/// ギルド加入申請の結果を取得する
	/// </summary>
	/// <returns>The guild application start.</returns>
	/// <param name="dst">Dst.</param>
	static public Coroutine GetGuildApplicationStart (Action<bool, int, bool?> dst)
	{
		return NetManager.inst.ExchangePacket(
			(GuildApplicationGetRespons response) => {
			// The last result is nullable, so callers must handle the case where there is no
			// earlier result.
			dst(response.available, response.guildNo, response.lastResult);
		}, new GuildApplicationGetRequest (null));
	}

	/// <summary>
	/// ギルド加入申請をする
	/// </summary>
	/// <returns>The guild application start.</returns>
	/// <param name="dst">Dst.</param>
	static public Coroutine SetGuildApplicationStart (Action<ServerApiResult> dst, int guild_no)
	{
		return NetManager.inst.ExchangePacket(
			(GuildApplicationSetRespons response) => {
			// The enable flag is derived from guild_no. Zero sends false, which
			// CancelGuildApplicationStart relies on to withdraw the application. Any other number
			// sends true, which applies to that guild.
			dst(response.api_result);
		}, new GuildApplicationSetRequest (null, guild_no == 0? false : true, guild_no, null));
	}

	/// <summary>
	/// ギルド加入申請をキャンセルする
	/// </summary>
	/// <returns>The guild application start.</returns>
	/// <param name="dst">Dst.</param>
	static public Coroutine CancelGuildApplicationStart (Action<ServerApiResult> dst)
	{
		//ギルドIDを0にして申請するとキャンセルと判定される
		return SetGuildApplicationStart (dst, 0);
	}

	/// <summary>
	/// 申請中の加入リストを取得する
	/// </summary>
	/// <returns>The guild application start.</returns>
	/// <param name="dst">Dst.</param>
	static public Coroutine ListGuildApplicationStart (Action<GuildApplicationListRespons.GuildApplicationInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket(
			(GuildApplicationListRespons response) => {
			dst(response.applications);
		}, new GuildApplicationListRequest (null));
	}

	/// <summary>
	/// 申請を受付するリクルートを作成する
	/// </summary>
	/// <returns>The guild recruit start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="amount">Amount.</param>
	/// <param name="lv_min">Lv minimum.</param>
	/// <param name="lv_max">Lv max.</param>
	/// <param name="message">Message.</param>
	static public Coroutine SetGuildRecruitStart (Action<ServerApiResult> dst, byte amount, short lv_min, short lv_max, string message, int? policy)
	{
		return NetManager.inst.ExchangePacket(
			(GuildRecruitSetRespons response) => {
			dst(response.api_result);
		}, new GuildRecruitSetRequest (null, amount, lv_min, lv_max, message, policy));
	}

	/// <summary>
	/// リクルートを取り下げる
	/// </summary>
	/// <returns>The guild recruit start.</returns>
	/// <param name="dst">Dst.</param>
	static public Coroutine CancelGuildRecruitStart (Action<ServerApiResult> dst)
	{
		// Withdraws the recruit by sending an all-zero request: amount 0, level range 0 to 0, an
		// empty message and policy 0. That is the same call that creates a recruit, so these
		// values are what mark it as withdrawn.
		return SetGuildRecruitStart (dst, 0, 0, 0, string.Empty, 0);
	}

	/// <summary>
	/// 加入申請を拒否する
	/// </summary>
	/// <returns>The guild application start.</returns>
	/// <param name="dst">Dst.</param>
	static public Coroutine RefuseGuildApplicationStart (Action<ServerApiResult> dst, int charactor_no)
	{
		return NetManager.inst.ExchangePacket(
			(GuildApplicationRefuseRespons response) => {
			dst(response.api_result);
		}, new GuildApplicationRefuseRequest (null, charactor_no));
	}

	/// <summary>
	/// リクルート情報を取得する
	/// </summary>
	/// <returns>The guild recruit start.</returns>
	/// <param name="dst">Dst.</param>
	static public Coroutine GetGuildRecruitStart (Action<GuildAsyncRecruitExec.RecruitData> dst)
	{
		return NetManager.inst.ExchangePacket(
			(GuildRecruitGetRespons response) => {
			// The response fields are repacked into a RecruitData, including the open flag and the
			// policy.
			dst(new GuildAsyncRecruitExec.RecruitData
				(
					response.amount,
					response.satisfaction_lv_min,
					response.satisfaction_lv_max,
					response.message,
					response.open,
					response.policy
				));
		}, new GuildRecruitGetRequest (null));
	}

	/// <summary>
	/// 受付中のリクルート一覧を取得する
	/// </summary>
	/// <returns>The guild recruit start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="start_guild_no">Start guild no.</param>
	static public Coroutine ListGuildRecruitStart (Action<GuildRecruitListRespons.GuildRecruitInfo[],bool> dst, int start_guild_no)
	{
		return NetManager.inst.ExchangePacket(
			(GuildRecruitListRespons response) => {
			// remnants is passed through so the caller can decide whether to request more,
			// starting from a later guild number.
			dst(response.list, response.remnants);
		}, new GuildRecruitListRequest (start_guild_no));
	}

	/// <summary>
	/// 受付中のリクルート一覧を取得する(新仕様
	/// </summary>
	/// <param name="dst"></param>
	/// <param name="start_index"></param>
	/// <returns></returns>
	static public Coroutine ListGuildOrderRecruittStart(Action<GuildRecruitListRespons.GuildRecruitInfo[],bool> dst, int start_index, bool is_levele_check)
	{
		return NetManager.inst.ExchangePacket(
			(GuildRecruitListRespons response) => {
				// Same response type as ListGuildRecruitStart, but the request takes a start index
				// and a level-check flag.
				dst (response.list, response.remnants);
			}, new GuildRecruitListRequest (start_index, is_levele_check));
	}

    /// <summary>
    /// ギルドへの支払い
    /// </summary>
    /// <param name="dst"></param>
    /// <param name="amount"></param>
    /// <returns></returns>
    static public Coroutine PaymentGuildStart(Action<ServerApiResult> dst, long item_uid, int amount)
	{
		// Pays from the bag by default: is_garage is false.
		return PaymentGuildStart (dst, item_uid, amount, false);
	}

	/// <summary>
	/// ギルドへの支払い
	/// </summary>
	/// <param name="dst"></param>
	/// <param name="amount"></param>
	/// <returns></returns>
	static public Coroutine PaymentGuildStart(Action<ServerApiResult> dst, long item_uid, int amount, bool is_garage)
	{
		return NetManager.inst.ExchangePacket(
			(GuildPaymentRespons response) =>
		{
			dst(response.api_result);
		}, new GuildPaymentRequest(item_uid, amount, is_garage));
	}

	/// <summary>
	/// ギルドへの一括支払い
	/// </summary>
	/// <param name="dst"></param>
	/// <param name="infoS"></param>
	/// <returns></returns>
	public static Coroutine PaymentListGuildStart(Action<ServerApiResult> dst, GuildPaymentListRequest.ListInfo[] infoS)
	{
		return NetManager.inst.ExchangePacket(
			(GuildPaymentListRespons response) => {
				// Sends all the entries in one request and returns a single result.
				dst(response.apiResult);
			}, new GuildPaymentListRequest(infoS));
	}

	/// <summary>
	/// ギルドスキルの学習
	/// </summary>
	/// <param name="dst"></param>
	/// <param name="skill_no"></param>
	/// <returns></returns>
	static public Coroutine LerningGuildSkillStart(Action<ServerApiResult> dst, int skill_no)
	{
		return NetManager.inst.ExchangePacket(
			(LerningGuildSkillRespons response) =>
		{
			// Asks the server to learn the guild skill and passes on its result.
			dst(response.api_result);
		}, new LerningGuildSkillRequest(skill_no));
	}

	/// <summary>
	/// ギルドメンバを追加する(debug用)
	/// </summary>
	static public Coroutine AddGuildMemberDebugStart (Action<ServerApiResult> dst, int? guild_no, int charactor_no)
	{
		return NetManager.inst.ExchangePacket(
			(GuildMemberAddRespons response) => {
			dst(response.api_result);
		}, new GuildMemberAddRequest (guild_no, charactor_no));		
	}

	/// <summary>
	/// ギルドメンバを離脱させる(debug用)
	/// </summary>
	static public Coroutine RemoveGuildMemberDebugStart (Action<ServerApiResult> dst, int? guild_no, int charactor_no)
	{
		return NetManager.inst.ExchangePacket(
			(GuildMemberRemoveRespons response) => {
			dst(response.api_result);
		}, new GuildMemberRemoveRequest (guild_no, charactor_no, string.Empty));
	}

	/// <summary>
	/// ギルド加入申請をする(debug用)
	/// </summary>
	static public Coroutine SetGuildApplicationDebugStart (Action<ServerApiResult> dst, int? charactor_no, bool enable, int guild_no, bool? last_result)
	{
		return NetManager.inst.ExchangePacket(
			(GuildApplicationSetRespons response) => {
			dst(response.api_result);
		}, new GuildApplicationSetRequest (charactor_no, enable, guild_no, last_result));
	}

	/// <summary>
	/// 申請中の加入リストを取得する(debug用)
	/// </summary>
	/// <returns>The guild application start.</returns>
	/// <param name="dst">Dst.</param>
	static public Coroutine ListGuildApplicationDebugStart (Action<GuildApplicationListRespons.GuildApplicationInfo[]> dst, int? guild_no)
	{
		return NetManager.inst.ExchangePacket(
			(GuildApplicationListRespons response) => {
			dst(response.applications);
		}, new GuildApplicationListRequest (guild_no));
	}

	/// <summary>
	/// 加入申請を拒否する(debug用)
	/// </summary>
	/// <returns>The guild application start.</returns>
	/// <param name="dst">Dst.</param>
	static public Coroutine RefuseGuildApplicationDebugStart (Action<ServerApiResult> dst, int? guild_no, int charactor_no)
	{
		return NetManager.inst.ExchangePacket(
			(GuildApplicationRefuseRespons response) => {
			dst(response.api_result);
		}, new GuildApplicationRefuseRequest (guild_no, charactor_no));
	}

	/// <summary>
	/// リクルート情報を取得する(debug用)
	/// </summary>
	/// <returns>The guild recruit start.</returns>
	/// <param name="dst">Dst.</param>
	static public Coroutine GetGuildRecruitDebugStart (Action<byte, short, short, string> dst, int? guild_no)
	{
		return NetManager.inst.ExchangePacket(
			(GuildRecruitGetRespons response) => {
			dst(response.amount, response.satisfaction_lv_min, response.satisfaction_lv_max, response.message);
		}, new GuildRecruitGetRequest (guild_no));
	}

	/// <summary>
	/// 申請を受付するリクルートを作成する(debug用)
	/// </summary>
	/// <returns>The guild recruit start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="amount">Amount.</param>
	/// <param name="lv_min">Lv minimum.</param>
	/// <param name="lv_max">Lv max.</param>
	/// <param name="message">Message.</param>
	static public Coroutine SetGuildRecruitDebugStart (Action<ServerApiResult> dst, int? guild_no, byte amount, short lv_min, short lv_max, string message, int? policy)
	{
		return NetManager.inst.ExchangePacket(
			(GuildRecruitSetRespons response) => {
			dst(response.api_result);
		}, new GuildRecruitSetRequest(guild_no, amount, lv_min, lv_max, message, policy));
	}

	/// <summary>
	/// ガレージからバッグに移動
	/// </summary>
	/// <returns>The from garage start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="item_uid">Item identier.</param>
	/// <param name="amount">Amount.</param>
	static public Coroutine MoveFromGarageStart(Action<ServerApiResult> dst, long item_uid, int amount)
	{
		return NetManager.inst.ExchangePacket(
			(GarageMovetoBagRespons response) => {
			// Moves amount items from the garage into the bag.
			dst(response.api_result);
		}, new MovetoBagRequest( InventoryType.Garage, item_uid, amount, InventoryType.Bag));
	}

	/// <summary>
	/// バッグからガレージに移動
	/// </summary>
	/// <returns>The to garage start.</returns>
	/// <param name="dst">Dst.</param>
	/// <param name="item_uid">Item identier.</param>
	/// <param name="amount">Amount.</param>
	static public Coroutine MoveToGarageStart(Action<ServerApiResult> dst, long item_uid, int amount)
	{
		// Uses the same request and direction as MoveFromGarageStart, but with the amount negated.
		// Moving 5 items from bag to garage therefore sends -5, so only the sign decides which way
		// the items move.
		return NetManager.inst.ExchangePacket(
			(GarageMovetoBagRespons response) => {
			dst(response.api_result);
		}, new MovetoBagRequest( InventoryType.Garage, item_uid, -amount, InventoryType.Bag));
	}

    /// <summary>
    /// バッグ内アイテムリストを取得する
    /// </summary>
    /// <param name="dst">Dst.</param>
    static public Coroutine ListupBagStart(Action<InventoryListResponsePacket.Bag[], int> dst)
	{
		return GetInventoryItemListStart( (InventoryListResponsePacket response) => {
			// Passes on only the item array and the maximum from the full packet.
			dst( response.bagList, response.max);
		});
	}

	/// <summary>
	/// バッグ内アイテム一覧取得(ユニークステータス込)
	/// </summary>
	/// <param name="dst"></param>
	/// <returns></returns>
	static public Coroutine GetInventoryItemListStart(Action<InventoryListResponsePacket> dst)
	{
		// The choice of path is made inside the wrapped coroutine, so it is taken when the
		// coroutine runs.
		return StartCoroutine(GetInventoryItemListStartInternal(dst));
	}

	/// <summary>
	/// Clears the flag, so the next inventory fetch sends the user request again and refreshes the
	/// cached name and icon.
	/// </summary>
	public static void ResetBlockRequestedInventoryList()
	{
		isRequestedInventoryItemList = false;
	}

	private static IEnumerator GetInventoryItemListStartInternal(Action<InventoryListResponsePacket> dst)
	{
		// The paged bag fetch is used only while the active scene is named beginner_select_equip.
		// Every other scene goes through the single-request path. Renaming that scene silently
		// switches it to the single-request path.
		var is_shop = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("beginner_select_equip");

		if(is_shop) 
			yield return GetInventryItemListByPageStart(dst);
		else
			yield return Old_GetInventoryItemListStart(dst);
	}

	/// <summary>
	/// バッグ内アイテム一覧取得(旧)
	/// </summary>
	/// <param name="dst">Dst.</param>
	static private IEnumerator Old_GetInventoryItemListStart(Action<InventoryListResponsePacket> dst)
	{
		// 存在しないものは、せめてダミーでも返す
		if(!isRequestedInventoryItemList)
			yield return NetManager.inst.ExchangePacket( (UserGetResponse response) => {
				// The flag is set only when the user request succeeds with api_code 0. If the
				// request fails or returns null, the flag stays false and the next inventory fetch
				// repeats the user request.
				if(response !=null && response.api_result.api_code == 0) {
					isRequestedInventoryItemList = true;
					// Both the cache and the NetManager copies receive the same name and icon in
					// one chained assignment, so the two stay equal.
					CacheData.lastPlayerName = NetManager.inst.TMP_lastUserName = response.user.battleName;
					CacheData.lastPlayerIcon = NetManager.inst.TMP_iconId = response.user.iconType;
				} 
			}, new UserGetRequest());

		// The user request above is awaited first, so the cached name and icon are already filled
		// in before the bag response is handled.
		yield return NetManager.inst.ExchangePacket( (BagInfoResponse response) => {
			// A null response still calls back with an empty packet, so a waiting caller is never
			// left without a result. PartyInfoCache is left untouched in this case.
			if(response == null) {
				if(dst != null)
					dst(new InventoryListResponsePacket());
				return;
			}

			PartyInfoCache.UserInfo = response.user_info;

			// A missing item array is replaced with an empty one, so callers can read
			// bagList.Length without a null check.
			if(response != null && response.anUniqueItems == null)
				response.anUniqueItems = new InventoryListResponsePacket.Bag[0];
			// The third array passed to MaximumAttribute is always five zeros here. Only the MP
			// and recast values come from the response.
			dst(new InventoryListResponsePacket( 
				response.anUniqueItems,
				response.max,
				response.status.boosterCarryingLimit,
				response.bgm,
				response.voice,
				response.status.satisfactionLv,
				new MaximumAttribute(response.status.currentMp, response.status.reducedRecastTime, new int[5]{ 0, 0, 0, 0, 0 })
			));
		}, new BagInfoRequest (InventoryType.Bag));
	}	

	static private IEnumerator GetInventryItemListByPageStart(Action<InventoryListResponsePacket> dst)
	{
		// Without a callback the whole fetch is skipped, including the user request. This differs
		// from the old path, which still sends both requests.
		if(dst == null)
			yield break;

		List<InventoryListByPageResponsePacket> pages = new List<InventoryListByPageResponsePacket>();
		// 200 is the page size the server is expected to fill. A page with fewer items is taken as
		// the last one. ListupBagStartTask repeats this number in its trap.
		const int page_maxitem = 200;		//1ページアイテム数
		const int page_once = 10;		//ページ分割数

		// 存在しないものは、せめてダミーでも返す
		if(!isRequestedInventoryItemList)
			yield return NetManager.inst.ExchangePacket( (UserGetResponse response) => {
				if(response !=null && response.api_result.api_code == 0) {
					isRequestedInventoryItemList = true;
					CacheData.lastPlayerName = NetManager.inst.TMP_lastUserName = response.user.battleName;
					CacheData.lastPlayerIcon = NetManager.inst.TMP_iconId = response.user.iconType;
				} 
			}, new UserGetRequest());

		//ページ数を指定してアイテム一覧をブロック分割して一生懸命取得
		{
			// Page 1 is fetched alone and waited for before the loop starts, so the end-of-list
			// check has at least one page to inspect.
			ListupBagStartTask(1, pages); //最初の一回だけとる
			while( 0 < NetManager.inst.NumPacketQueue ) yield return 0;

			//以下は、アイテムが無くなるまで反復する
			var tasks = new Coroutine[page_once];
			// Pages are requested in batches of page_once. Page numbers keep counting up across
			// batches: the first batch is 2 to 11, the next is 12 to 21, and so on.
			for(int page = 2 ; ; ){
				bool finish = false;
				// The loop stops as soon as any page collected so far holds fewer than 200 items.
				// Example: with 450 items, page 1 holds 200, and in the batch for pages 2 to 11,
				// page 3 holds 50, so the loop stops. Pages 4 to 11 come back empty and add
				// nothing when the pages are joined.
				foreach(var it in pages)	if( it.anUniqueItemsValue.Length < page_maxitem )	finish = true;
				if(finish)	break;

				// All ten requests are queued first and then awaited together. That is why the
				// tasks array is filled, but the individual coroutines are never awaited one by
				// one.
				for(int set = 0 ; set < page_once ; ++set, ++page ){
					tasks[set] = ListupBagStartTask(page, pages);
				}
				while( 0 < NetManager.inst.NumPacketQueue ) yield return 0;
			}
		}			

		{
			// Non-item fields such as max, status, bgm, voice and user_info are taken from the
			// first entry in the list only. Items from every entry are joined in the order the
			// entries were added.
			var firstPage = pages[0];
			var itemList = new List<InventoryListResponsePacket.Bag>();

			///区画整理
			foreach(var one in pages)
				itemList.AddRange(one.anUniqueItemsValue);

			PartyInfoCache.UserInfo = firstPage.user_info;
			
			dst(new InventoryListResponsePacket( 
				itemList.ToArray(),
				firstPage.max,
				firstPage.status.boosterCarryingLimit,
				firstPage.bgm,
				firstPage.voice,
				firstPage.status.satisfactionLv,
				new MaximumAttribute(firstPage.status.currentMp, firstPage.status.reducedRecastTime, new int[5]{ 0, 0, 0, 0, 0 })
			));
		}
	}

	/// <summary>
	/// Sends one bag page request. The empty handler does nothing, and the trap does the work: it
	/// appends the page to the shared list and reports whether the page was full.
	/// </summary>
	static private Coroutine ListupBagStartTask(int idx, List<InventoryListByPageResponsePacket> pages)
	{
		return NetManager.inst.ExchangePacketWithTrap(
			(InventoryListByPageResponsePacket page) => {
			}, new BagInfoRequestByPage(InventoryType.Bag, idx),
			(InventoryListByPageResponsePacket page) => {
			pages.Add(page);
			// A page of 200 or more items counts as full. This has to match page_maxitem in
			// GetInventryItemListByPageStart.
			return page.anUniqueItemsValue.Length >= 200;
		});
	}

	/// <summary>
	/// ユニークアイテムのステータス取得通信(旧)
	/// </summary>
	/// <param name="bagList"></param>
	/// <returns></returns>
	static private IEnumerator Old_UniqueInfoGet(List<InventoryListResponsePacket.Bag> bagList)
	{
		// Does nothing: the coroutine ends at once.
		yield break;
	}

    /// <summary>
    /// 倉庫内アイテムリストを取得する
    /// </summary>
    /// <param name="dst">Dst.</param>
    static public Coroutine ListupGarageStart(Action<InventoryListResponsePacket.Bag[], int> dst)
	{
		return ListupGarageStart(
			(GarageListResponsePacket response) => {
			// Passes on the bag list and the maximum from the garage packet.
			dst(response.bagList, response.max);
		});
	}

	/// <summary>
	/// 倉庫内アイテムリストを取得する
	/// </summary>
	/// <param name="dst"></param>
	/// <returns></returns>
	public static Coroutine ListupGarageStart(Action<GarageListResponsePacket> dst)
	{
		// The paged garage coroutine is handed to NetManager to run, not started here directly.
		return NetManager.inst.ListupGarageStart (
			ListupGarageStartByPage(dst));
	}

	static private IEnumerator ListupGarageStartByPage(Action<GarageListResponsePacket> dst)
	{
		// Unlike the bag fetch, garage pages are requested three at a time, starting at page 1,
		// until a page holds fewer than 200 items (the last one). The page counter is capped below 999.
		const int page_maxitem = 200;		//1ページあたりのアイテム数
		const int page_once    = 3;			//同時にリクエストするページ数
		var itemList = new List<InventoryListResponsePacket.Bag>();
		
		//全てのアイテムを3ページ毎に分割して取得
		var tasks = new Coroutine[page_once];
		var pages = new List<InventoryListResponsePacket.Bag>[page_once];
		for(int page = 1 ; page < 999 ; ){
			for(int set = 0 ; set < page_once ; ++set, ++page ){
				pages[set] = new List<InventoryListResponsePacket.Bag>();
				tasks[set] = ListupGarageTask(page, pages[set]);
			}

			// Pages are joined in page order; the pages after a short one come back empty.
			bool finish = false;
			for(int set = 0 ; set < page_once ; ++set ){
				yield return tasks[set];
				itemList.AddRange(pages[set]);
				if( pages[set].Count < page_maxitem )
					finish = true;
			}
			if(finish)	break;
		}

		// The packet is built with 0 for both numeric fields, so callers of the Bag[], int
		// overload receive a max of 0 from the garage.
		var packet = new GarageListResponsePacket( itemList.ToArray(), 0, 0);
		dst(packet);
	}

	/// <summary>
	/// The request asks for page idx with a third argument of 3. The page's items are appended to
	/// the list once its reply has come.
	/// </summary>
	static private Coroutine ListupGarageTask(int idx, List<InventoryListResponsePacket.Bag> itemList)
	{
		return NetManager.inst.ExchangePacketWithTrap(
			(GarageListByPageResponsePacket page) => {
			itemList.AddRange(page.anUniqueItemsValue);
			}, new MovetoBagRequestByPage(InventoryType.Garage, idx, 3),
			(GarageListByPageResponsePacket page) => true);
	}
}
