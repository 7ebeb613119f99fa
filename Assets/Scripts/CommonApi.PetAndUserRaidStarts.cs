using System;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649



public partial class CommonApi : CommonUtil
{
	//---------------------------------------------------------------------
	// 新商品関連
	//---------------------------------------------------------------------
	/// <summary>新商品の確認終了</summary>
	public static void ConfirmNewSale()
	{
		GameCommandApi.RequestCommand(Module_etc.gwm("yaeng4MxZZt3+Ml5EVGR49cyvF7GIfxy"));
	}

	/// <summary>ペットの売却</summary>
	public static YieldInstruction PetSellStart(Action<ServerApiResult> dst, long pet_uid)
	{
		return PetSellStart((result, num) => { if(dst != null)dst(result); }, new long[] { pet_uid });
	}

	/// <summary>ペットの売却</summary>
	public static YieldInstruction PetSellStart(Action<ServerApiResult, int> dst, long[] pet_uidS)
	{
		RequestPacket req = new PetSellRequest(pet_uidS);
		return NetManager.inst.ExchangePacket<PetSellResponse>((x) =>
		{
			if (dst != null) dst(x.apiResult, x.itemPrice);
		}, req);
	}

	/// <summary>ペットのパーティへの編成変更</summary>
	public static YieldInstruction PetChangeTakingStart(Action<ServerApiResult> dst, long pet_uid, bool state)
	{
		RequestPacket req = new PetChangeStateRequest(pet_uid, default(bool?), state ? 1 : 0);
		return NetManager.inst.ExchangePacket<PetChangeStateResponse>((x) =>
		{
			if (dst != null) dst(x.apiResult);
		}, req);
	}

	/// <summary>ペットのロック状態を変更</summary>
	public static YieldInstruction PetChangeLockStart(Action<ServerApiResult> dst, long pet_uid, bool state)
	{
		RequestPacket req = new PetChangeStateRequest(pet_uid, state, default(int?));
		return NetManager.inst.ExchangePacket<PetChangeStateResponse>((x) =>
		{
			if (dst != null) dst(x.apiResult);
		}, req);
	}

	/// <summary>ペットのリスト取得</summary>
	public static YieldInstruction PetListingStart(Action<PetData[]> dst)
	{
		RequestPacket req = new PetListingRequest();
		return NetManager.inst.ExchangePacket<PetListingResponse>((x) =>
		{
			if (dst != null) dst(x.pet_list);
		}, req);
	}

	/// <summary>ペットガチャ一括抽選 結果確認</summary>
	public static YieldInstruction PetDrawAllFromShopStart(Action<ServerApiResult> dst)
	{
		RequestPacket req = new PetDrawAllFromShopRequest();
		return NetManager.inst.ExchangePacket<PetDrawAllFromShopResponse>((x) =>
		{
			if (dst != null) dst(x.apiResult);
		}, req);
	}

	/// <summary>ペットの特殊能力の取得</summary>
	public static YieldInstruction PetGetStatusEffectStart(Action<PetGetStatusEffectResponse.Info?> dst, long pet_uid)
	{
		RequestPacket req = new PetGetStatusEffectRequest(pet_uid, 0, 0);
		return NetManager.inst.ExchangePacket<PetGetStatusEffectResponse>((x) =>
		{
			if (dst != null) dst(x.apiResult == ServerApiResult.SUCCESS ? x.hasNullableInfo0 ? x.info0 : (PetGetStatusEffectResponse.Info?)null : null);
		}, req);
	}

	/// <summary>ペットの特殊能力の取得</summary>
	public static YieldInstruction PetGetStatusEffectStart(Action<PetGetStatusEffectResponse.Info?> dst, int pet_no, int pet_lv)
	{
		RequestPacket req = new PetGetStatusEffectRequest(0, pet_no, pet_lv);
		return NetManager.inst.ExchangePacket<PetGetStatusEffectResponse>((x) =>
		{
			if (dst != null) dst(x.apiResult == ServerApiResult.SUCCESS ? x.hasNullableInfo0 ? x.info0 : (PetGetStatusEffectResponse.Info?)null : null);
		}, req);
	}

	/// <summary>ペットの強化</summary>
	public static YieldInstruction PetFeedStart(Action<ServerApiResult> dst, long pet_uid, MinimumItemInfo[] cost_itemS)
	{
		RequestPacket req = new PetFeedRequest(pet_uid, cost_itemS);
		return NetManager.inst.ExchangePacket<PetFeedResponse>((x) =>
		{
			if (dst != null) dst(x.apiResult);
		}, req);
	}

	/// <summary>ペットの合成</summary>
	public static YieldInstruction PetMixStart(Action<ServerApiResult, bool> dst, long pet_uid, long[] cost_pet_uidS)
	{
		RequestPacket req = new PetMixRequest(pet_uid, cost_pet_uidS, false);
		return NetManager.inst.ExchangePacket<PetMixResponse>((x) =>
		{
			if (dst != null) dst(x.apiResult, x.level_up);
		}, req);
	}

	/// <summary>ペットの合成 判定</summary>
	public static YieldInstruction PetMixCalcStart(Action<ServerApiResult, int, int, int> dst, long pet_uid, long[] cost_pet_uidS)
	{
		RequestPacket req = new PetMixRequest(pet_uid, cost_pet_uidS, true);
		return NetManager.inst.ExchangePacket<PetMixResponse>((x) =>
		{
			if (dst != null) dst(x.apiResult, x.level_0, x.level_1, x.level_2);
		}, req);
	}

	/// <summary>ペットの進化</summary>
	public static YieldInstruction PetEvolveStart(Action<ServerApiResult> dst, long pet_uid)
	{
		RequestPacket req = new PetEvolveRequest(pet_uid);
		return NetManager.inst.ExchangePacket<PetEvolveResponse>((x) =>
		{
			if (dst != null) dst(x.apiResult);
		}, req);
	}

	/// <summary>ペット図鑑情報のリスト取得</summary>
	public static YieldInstruction PetCollectionListingStart(Action<PetCollectionData[]> dst)
	{
		RequestPacket req = new PetCollectionListingRequest();
		return NetManager.inst.ExchangePacket<PetCollectionListingResponse>((x) =>
		{
			if (dst != null) dst(x.pet_list);
		}, req);
	}

	/// <summary>特定のペットを引く</summary>
	public static YieldInstruction PetDrawFromSpecialEventStart(Action<ServerApiResult> dst, int pet_no)
	{
		RequestPacket req = new PetDrawSpecialEventRequest(pet_no);
		return NetManager.inst.ExchangePacket<PetDrawSpecialEventResponse>((x) =>
		{
			if (dst != null) dst(x.apiResult);
		}, req);
	}

	/// <summary>ペット受け取り箱の上限の取得</summary>
	public static YieldInstruction PetGetBoxLimitStart(Action<int> dst)
	{
		return GameCommandApi.CallCommand((x) =>
		{
			if (dst != null) dst(int.Parse(x[0]));
		}, Module_etc.gwm("'zj{x}blXVa|cl}Vl{}`xz"));
	}

	/// <summary>ペット受け取り箱の現在の所持数の取得</summary>
	public static YieldInstruction PetGetBoxAmountStart(Action<int, int> dst)
	{
		return GameCommandApi.CallCommand((x) =>
		{
			if (dst != null) dst(int.Parse(x[0]), int.Parse(x[1]));
		}, Module_etc.gwm("XjWzzVkzzbz"));
	}













#if true//キャラクターコピー&プロフィール管理系

	/// <summary>キャラクターコピー(アイテム付き)</summary>
	public static YieldInstruction WorldOverCharacterCopyStart(Action<ServerApiResult> dst, MinimumItemInfo[] take_itemS)
	{
		return WorldOverCharacterCopyStart(dst, take_itemS, 0);
	}

	/// <summary>キャラクターコピー(アイテム付き)</summary>
	public static YieldInstruction WorldOverCharacterCopyStart(Action<ServerApiResult> dst, MinimumItemInfo[] take_itemS, int send_money)
	{
		RequestPacket req = new WorldOverCopyRequest(take_itemS, send_money);
		
		return NetManager.inst.ExchangePacket<WorldOverCopyResponse>((x) =>
		{
			if(dst != null)dst(x.apiResult);
		}, req);
	}

	/// <summary>キャラクターコピー2</summary>
	public static YieldInstruction WorldOverCharacterCopy2Start(Action<ServerApiResult> dst)
	{
		RequestPacket req = new WorldOverCopy2Request();
		return NetManager.inst.ExchangePacket<WorldOverCopy2Response>((x) =>
		{
			if(dst != null)dst(x.apiResult);
		}, req);
	}

	/// <summary>登録してあるコピーの情報を取得</summary>
	public static YieldInstruction WorldOverCharacterInfoGetStart(Action<ServerApiResult, WvwSimpleCopyCharacterInfo?> dst)
	{
		RequestPacket req = new WorldOverInfoGetRequest();
		
		return NetManager.inst.ExchangePacket<WorldOverInfoGetResponse>((x) =>
		{
			if(dst != null)dst(x.apiResult, (x.apiResult == ServerApiResult.SUCCESS) ? (WvwSimpleCopyCharacterInfo?)x.info : null);
		}, req);
	}

	/// <summary>登録してあるコピーの所属チームと開催フィールドを変更する</summary>
	public static YieldInstruction WorldOverCharacterInfoSetStart(Action<ServerApiResult> dst, int? team_no, int? field_no)
	{
		RequestPacket req = new WorldOverInfoSetRequest(team_no, field_no);
		return NetManager.inst.ExchangePacket<WorldOverInfoSetResponse>((x) =>
		{
			if(dst != null)dst(x.apiResult);
		}, req);
	}
#endif











#if true//レイドバトル系

	/// <summary>レイドバトル I D リスト受信</summary>
	public static Coroutine UserRaidGetStartUID(Action<UserRaidStartUIDResponsePacket> dst)
	{
		RequestPacket req = new UserRaidStartUIDRequest();
		return NetManager.inst.ExchangePacket<UserRaidStartUIDResponsePacket>((x) =>
		{
			if (dst != null) dst(x);
		}, req);
	}

	/// <summary> レイドバトルのルーム作成</summary>
	public static Coroutine UserRaidMakeRoomStart(Action<ServerApiResult, MapApiResult> dst ,int map_no, int maximum_jon, int timeLimit_sec, int waitTime_sec, string comment, string password, FieldVsRule rule, int rule_option, int mission_no, int limit_lv_min, int limit_lv_max)
	{
		return NetManager.inst.ExchangePacket<PvpMakeRoomResponsePacket>((x) =>
		{
			if (dst != null) dst(x.apiResult, x.mapApiResult);
		}, new PvpMakeRoomRequestPacket(map_no, maximum_jon, timeLimit_sec, waitTime_sec, comment, password, rule, rule_option, PvpRoomMode.RaidBattle, mission_no, limit_lv_min, limit_lv_max
			, false
			, PvRuleElement.TeamType.HowTo_select
			, /*hostJoin=*/false
			, /*for_battle_event=*/(0)
			, /*for_battle_event_quest_uid=*/(-1)
			, string.Empty
			, /*for_battle_event_is_practice*/false
			, /*arena_type*/0
		));
	}

	/// <summary> レイドバトルのルーム検索</summary>
	public static Coroutine UserRaidListRoomStart(Action<long, PvpRoomInfo[]> dst, int serch_organize_type)
	{
		return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>((x) =>
		{
			if (dst != null) dst(x.damage_total, x.roomInfoList);
		}, new PvpListRoomRequestPacket(false, serch_organize_type, PvpRoomMode.RaidBattle, PvRuleElement.TeamType.HowTo_NULL, false));
	}

	/// <summary> レイドバトル報酬受け取りインターフェイス</summary>
	public static Coroutine UserRaidRewardStart(Action<UserRaidRewardResponsePacket> dst, int raid_uid)
	{
		RequestPacket req = new UserRaidRewardRequestPacket(raid_uid);
		return NetManager.inst.ExchangePacket<UserRaidRewardResponsePacket>((x) =>
		{
			if (dst != null) dst(x);
		}, req);
	}

	/// <summary> レイドバトルの受諾</summary>
	public static Coroutine UserRaidAcceptStart(Action<UserRaidAcceptResponsePacket> dst, int raid_uid)
	{
		RequestPacket req = new UserRaidAcceptRequestPacket(raid_uid);
		return NetManager.inst.ExchangePacket<UserRaidAcceptResponsePacket>((x) =>
		{
			if (dst != null) dst(x);
		}, req);
	}

	/// <summary> レイドバトルinfo インターフェイス</summary>
	public static Coroutine UserRaidGetInfoStart(Action<UserRaidInfoResponsePacket> dst, int raid_uid)
	{
		RequestPacket req = new UserRaidInfoRequestPacket(raid_uid);
		return NetManager.inst.ExchangePacket<UserRaidInfoResponsePacket>((x) =>
		{
			if (dst != null) dst(x);
		}, req);
	}
#endif










#if true//アイテム系

	/// <summary>アイテムの状態取得</summary>
	public static Coroutine GetItemStatusStart(Action<GetItemStatusResponse> dst, long item_uid)
	{
		RequestPacket req = new GetItemStatusRequest(item_uid);
		return NetManager.inst.ExchangePacketWithTrap<GetItemStatusResponse>((x) =>
		{
			if(dst != null)dst(x);
		}, req, (GetItemStatusResponse res) => { return true; }
		);
	}

#endif









#if true

	public static Coroutine BuildArosalStart(Action<ServerApiResult, bool> dst, long tgt_item_uid, long cost_item_uid, AmountStackInfo[] oab_itemS, AmountStackInfo[] stone_itemS, AmountStackInfo[] spc_itemS)
	{
		RequestPacket req = new BuildArosalRequest(tgt_item_uid, cost_item_uid, oab_itemS, stone_itemS, spc_itemS);

		return NetManager.inst.ExchangePacket<BuildArosalResponse>((x) =>
		{
			if (dst != null) dst(x.apiResult, x.target_system_deactivated);
		}, req);
	}





#endif








#if true//ガチャ系




	/// <summary>ガチャを引く</summary>
	public static Coroutine GameGachaDoStart(Action<GameGachaDoResponse> dst, int gacha_no, bool do_set)
	{
		RequestPacket req = new GameGachaDoRequest(gacha_no, do_set);

		return NetManager.inst.ExchangePacket<GameGachaDoResponse>((x) =>
		{
			if (dst != null) dst(x);
		}, req);
	}



#endif


}
