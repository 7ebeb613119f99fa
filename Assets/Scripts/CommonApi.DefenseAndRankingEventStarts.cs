/*
 * Starts server requests for defense quests, terms and tutorial reports, campaigns, virtual
 * currency, equipment sets, the total-point ranking event, tweet buffs, guild battles and
 * time-limited resources. Each method builds one request packet from its arguments and hands it,
 * with a response callback, to NetManager.inst.ExchangePacket. It returns the Coroutine that call
 * gives back, so a caller can yield on it. Most methods wrap the caller's callback in a local
 * recieveResponse that skips the call when the callback is null. The others pass the callback
 * straight through. No method keeps state of its own; all inputs travel in the request packet
 * constructors.
 */
using System;
using UnityEngine;
using TypeGarageItem = CreatinRequest.TypeGarageItem;



// 全シーンで共通の通信API群

/// <summary>
/// 共通の通信API群
/// </summary>
public partial class CommonApi : CommonUtil
{
	//----------------------------------------------------------------------------------------
	// 防衛クエスト
	//----------------------------------------------------------------------------------------
	#region 防衛クエスト

	/// <summary>
	/// 防衛クエスト情報を取得
	/// </summary>
	public static Coroutine DefenseStatusGetStart(System.Action<DefenseStatusGetResponse> dst)
	{
		// The exchange starts here and its coroutine is returned at once. The caller's dst is not
		// invoked in this method but by the local handler below, when NetManager calls it with the
		// response.
		return NetManager.inst.ExchangePacket<DefenseStatusGetResponse>(
					recieveResponse,
					new DefenseStatusGetRequest());

		// As a local function, the handler captures dst, so each call gets a handler bound to its
		// own callback.
		void recieveResponse(DefenseStatusGetResponse recvPacket)
		{
			// A null dst is accepted: the request is still sent and the response is dropped, so a
			// caller may pass null and only yield on the returned coroutine.
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}


	// 戦闘結果取得API
	static public Coroutine DefenseResultGetStart(System.Action<DefenseResultResponsePacket> dst)
	{
		// The response type is given explicitly: it cannot be inferred from a local function.
		return NetManager.inst.ExchangePacket<DefenseResultResponsePacket>(
					recieveResponse,
					new DefenseResultRequestPacket());

		// Same null-guarded forwarding as the status handler; the whole result packet goes to dst.
		void recieveResponse(DefenseResultResponsePacket recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}

	/// <summary>
	/// ランキング情報取得API
	/// 防衛クエスト最新の回答者
	/// </summary>
	static public Coroutine DefenseRankingGetStart(System.Action<DefenseRankingResponsePacket> dst, int defense_id)
	{
		// The second constructor argument is the only difference between this method and
		// DefenseLastWeekRankingGetStart. This one sends false, which its summary ties to the
		// latest ranking; the other sends true for last week.
		return NetManager.inst.ExchangePacket<DefenseRankingResponsePacket>(
			recieveResponse,
			new DefenseRankingRequestPacket(defense_id, false));

		// レスポンス受取
		void recieveResponse(DefenseRankingResponsePacket recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}

	/// <summary>
	/// ランキング情報取得API
	/// 防衛クエスト先週の回答者
	/// </summary>
	static public Coroutine DefenseLastWeekRankingGetStart(System.Action<DefenseRankingResponsePacket> dst, int defense_id)
	{
		// Identical to DefenseRankingGetStart except that the flag is true.
		return NetManager.inst.ExchangePacket<DefenseRankingResponsePacket>(
			recieveResponse,
			new DefenseRankingRequestPacket(defense_id, true));

		// レスポンス受取
		void recieveResponse(DefenseRankingResponsePacket recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}

	/// <summary>
	/// ランキング詳細情報取得API
	/// 防衛クエスト　最新の回答者
	/// </summary>
	static public Coroutine DefenseRankingDetailGetStart(System.Action<DefenseRankingDetailResponsePacket> dst, int defense_id, int data_no)
	{
		// Sends defense_id, the same latest/last-week flag as the ranking list (false here) and
		// data_no, which is passed on unchanged.
		return NetManager.inst.ExchangePacket<DefenseRankingDetailResponsePacket>(
			recieveResponse,
			new DefenseRankingDetailRequestPacket(defense_id, false, data_no));

		// レスポンス受取
		void recieveResponse(DefenseRankingDetailResponsePacket recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}


	/// <summary>
	/// ランキング詳細情報取得API
	/// 防衛クエスト　先週の回答者
	/// </summary>
	static public Coroutine DefenseLastWeekRankingDetailGetStart(System.Action<DefenseRankingDetailResponsePacket> dst, int defense_id, int data_no)
	{
		// Mirrors DefenseRankingDetailGetStart with the flag set to true. Both detail methods
		// share one request and response type.
		return NetManager.inst.ExchangePacket<DefenseRankingDetailResponsePacket>(
			recieveResponse,
			new DefenseRankingDetailRequestPacket(defense_id, true, data_no));

		// レスポンス受取
		void recieveResponse(DefenseRankingDetailResponsePacket recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}


	/// <summary>
	/// スタミナ回復アイテム使用
	/// </summary>
	static public Coroutine DefenseStaminaRecoverItemUseStart(System.Action<DefenseStaminaRecoverItemUseResponse> dst, int item_no)
	{
		// item_no is passed to the request unchanged. The handler forwards the whole response.
		return NetManager.inst.ExchangePacket<DefenseStaminaRecoverItemUseResponse>(
			recieveResponse,
			new DefenseStaminaRecoverItemUseRequest(item_no));

		// レスポンス受取
		void recieveResponse(DefenseStaminaRecoverItemUseResponse recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}
	#endregion

	// 規約に同意したかのレポートAPI
	public static Coroutine TermsAgreeReportStart(Action<TosAgreeResponsePacket> dest)
	{
		// Here the generic type is inferred from the Action type of dest. dest goes to
		// ExchangePacket directly, without the null-guarding local handler used by the methods
		// above.
		return NetManager.inst.ExchangePacket(dest, new TosAgreeRequestPacket());
	}

	// チュートリアルを全てをクリアした時間を取得する
	public static Coroutine TutorialCleardTimeGetStart(Action<GetCompletedTutorialResponsePacket> dest)
	{
		// Passes dest straight through, as TermsAgreeReportStart does. The request takes no
		// arguments.
		return NetManager.inst.ExchangePacket(dest, new GetCompletedTutorialRequestPacket());
	}

	//----------------------------------------------------------------------------------------
	// キャンペーン
	//----------------------------------------------------------------------------------------
	/// <summary>キャンペーン一覧を取得</summary>
	public static Coroutine CampaignListGetSrart(Action<GetCampaignListResponsePacket> dest, int npcNo)
	{
		// npcNo is the only input sent with the campaign list request.
		return NetManager.inst.ExchangePacket(dest, new GetCampaignListRequestPacket(npcNo));
	}
	/// <summary>キャンペーンを適用</summary>
	public static Coroutine CampaignApplySrart(Action<ApplyCampaignResponsePacket> dest, int campaignNo)
	{
		// campaignNo is passed unchanged, and the response goes to dest directly.
		return NetManager.inst.ExchangePacket(dest, new ApplyCampaignRequestPacket(campaignNo));
	}

	//----------------------------------------------------------------------------------------
	// バーチャルコンテンツ
	//----------------------------------------------------------------------------------------
	/// <summary>バーチャルコンテンツ一覧を取得</summary>
	public static Coroutine VirtualCurrencyListGetSrart(Action<GetVirtualCurrencyListResponsePacket> dest, int npcNo)
	{
		// Same shape as the campaign list call, with npcNo as the only input.
		return NetManager.inst.ExchangePacket(dest, new GetVirtualCurrencyListRequestPacket(npcNo));
	}
	/// <summary>VC交換を適用</summary>
	public static Coroutine VirtualCurrencyApplySrart(Action<ApplyVirtualCurrencyResponsePacket> dest, int eventNo, long itemUid, int lot)
	{
		// eventNo, itemUid and lot go into the packet in that order. itemUid is a long, like the
		// item UIDs in the equipment set calls.
		return NetManager.inst.ExchangePacket(dest, new ApplyVirtualCurrencyRequestPacket(eventNo, itemUid, lot));
	}

	/// <summary>
	/// The address string is placed in the request as given; no check or trimming happens here.
	/// </summary>
	public static Coroutine AddressVirtualCurrencyRequest(Action<AddressVirtualCurrencyResponsePacket> dest, string address)
	{
		return NetManager.inst.ExchangePacket(dest, new AddressVirtualCurrencyRequestPacket(address));
	}
	
	/// <summary>
	/// Takes no arguments, and the response is handed to dest directly.
	/// </summary>
	public static Coroutine RegisteredAddressVirtualCurrencyRequest(Action<RegisteredAddressVirtualCurrencyResponsePacket> dest)
	{
		return NetManager.inst.ExchangePacket(dest, new RegisteredAddressVirtualCurrencyRequestPacket());
	}	


	//----------------------------------------------------------------------------------------
	// 装備セットAPI
	//----------------------------------------------------------------------------------------

	/// <summary>
	/// 装備セット保存API
	/// </summary>
	/// <param name="setNo">保存先のセット番号</param>
	/// <param name="equipItemList">装備を付けているアイテムUIDのリスト。付けていないスロットには "-1" を格納してください</param>
	/// <param name="avatarItemList">アバターを付けているアイテムUIDのリスト。付けていないスロットには "-1" を格納してください</param>
	/// <param name="dst">終了後に実行される処理</param>
	/// <returns>コールバック</returns>
	public static Coroutine EquipSetSaveStart(System.Action<EquipSetSaveResponse> dst, int setNo, long[] equipItemList, long[] avatarItemList)
	{
		// Per the summary, an empty slot holds -1 in either array. The arrays go to the request
		// constructor as given, so their lengths are whatever the caller built.
		return NetManager.inst.ExchangePacket<EquipSetSaveResponse>(
				recieveResponse,
				new EquipSetSaveRequest(setNo, equipItemList, avatarItemList));


		// レスポンス受取
		void recieveResponse(EquipSetSaveResponse recvPacket)
		{
			// A null dst only suppresses the callback; the save request has already been sent.
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}

	/// <summary>
	/// 装備セットのUIDリストを取得する
	/// </summary>
	/// <param name="dst">完了時のコールバック</param>
	/// <param name="setNo">装備セット番号（0 ～ 4）</param>
	/// <returns>コールバック</returns>
	public static Coroutine EquipSetLoadStart(System.Action<EquipSetLoadResponse> dst, int setNo)
	{
		// The documented range for setNo is 0 to 4. No range check happens here, so an
		// out-of-range number reaches the request unchanged.
		return NetManager.inst.ExchangePacket<EquipSetLoadResponse>(
				recieveResponse,
				new EquipSetLoadRequest(setNo));


		// レスポンス受取
		void recieveResponse(EquipSetLoadResponse recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}

	/// <summary>
	/// 装備セットに装備する
	/// </summary>
	/// <param name="dst">完了後に実行されるコールバック</param>
	/// <param name="setNo">セット番号（0 ～ 4）</param>
	/// <returns>コールバック</returns>
	public static Coroutine EquipSetEquipStart(System.Action<EquipSetEquipResponse> dst, int setNo)
	{
		// This overload sends only setNo. The overload below adds isEquipOnly and isAvatarOnly, to
		// apply just the equipment or just the avatar part of the set.
		return NetManager.inst.ExchangePacket<EquipSetEquipResponse>(
				recieveResponse,
				new EquipSetEquipRequest(setNo));


		// レスポンス受取
		void recieveResponse(EquipSetEquipResponse recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}

	/// <summary>
	/// 装備セットに装備する
	/// </summary>
	/// <param name="dst">完了後に実行されるコールバック</param>
	/// <param name="setNo">セット番号（0 ～ 4）</param>
	/// <param name="isEquipOnly">武器のみ装備する場合は true</param>
	/// <param name="isAvatarOnly">アバターのみ装備する場合は true</param>
	/// <returns>コールバック</returns>
	public static Coroutine EquipSetEquipStart(System.Action<EquipSetEquipResponse> dst, int setNo, bool isEquipOnly, bool isAvatarOnly)
	{
		// Both flags are sent exactly as passed. Nothing here prevents both from being true.
		return NetManager.inst.ExchangePacket<EquipSetEquipResponse>(
				recieveResponse,
				new EquipSetEquipRequest(setNo, isEquipOnly, isAvatarOnly));


		// レスポンス受取
		void recieveResponse(EquipSetEquipResponse recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}


	//----------------------------------------------------------------------------------------
	// 総合ランキングイベント
	//----------------------------------------------------------------------------------------
	/// <summary>
	/// 総合ランキングイベントの部屋作成API
	/// </summary>
	public static Coroutine TotalPointRankingEventMakeRoomStart(System.Action<ServerApiResult, MapApiResult> dst, int map_no, int maximum_join, int timeLimit_sec, int waitTime_sec, string comment, string password, int mission_no, int limit_lv_min, int limit_lv_max, int limit_rein_min, int limit_rein_max)
	{
		// The room is created through the PvP make-room packet. The rule RULE_TOTAL_POINT_RANKING
		// and the mode TOTAL_POINT_RANKING are fixed. Positions this method does not expose get
		// fixed values: 0, false, the default team type, an empty string. The caller's
		// limit_rein_min and limit_rein_max go after those fixed flags, in the packet's own order.
		return NetManager.inst.ExchangePacket<PvpMakeRoomResponsePacket>(
			recieveResponse, 
			new PvpMakeRoomRequestPacket(map_no, maximum_join, timeLimit_sec, waitTime_sec, comment, password, FieldVsRule.RULE_TOTAL_POINT_RANKING, 0, PvpRoomMode.TOTAL_POINT_RANKING, mission_no, limit_lv_min, limit_lv_max, false, default(PvRuleElement.TeamType), false, limit_rein_min, limit_rein_max, string.Empty, false, 0));

		// レスポンス受取
		void recieveResponse(PvpMakeRoomResponsePacket recvPacket)
		{
			// Unlike most methods here, dst does not receive the packet. It receives only two of
			// its fields, serverApiResult and mapApiResult, in that order.
			if (dst != null)
			{
				dst(recvPacket.serverApiResult, recvPacket.mapApiResult);
			}
		}
	}

	/// <summary>
	/// 総合ランキングイベントの部屋リスト取得API
	/// </summary>
	public static Coroutine TotalPointRankingEventListRoomStart(System.Action<long, PvpRoomInfo[]> dst, int serch_organize_type)
	{
		// Lists only rooms in TOTAL_POINT_RANKING mode with team type NONE. serch_organize_type is
		// the only filter the caller chooses; both boolean arguments are fixed to false.
		return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>(
			recieveResponse, 
			new PvpListRoomRequestPacket(false, serch_organize_type, PvpRoomMode.TOTAL_POINT_RANKING, PvRuleElement.TeamType.NONE, false));

		// レスポンス受取
		void recieveResponse(PvpListRoomResponsePacket recvPacket)
		{
			if (dst != null)
			{
				// The room the player is in is passed along with the rooms (the caller enters its map).
				dst(recvPacket.current_room_uid, recvPacket.roomList);
			}
		}
	}
	
	/// <summary>
	/// 総合ランキングイベント情報初期化
	/// </summary>
	public static Coroutine TotalPointRankingEventDataInitStart(System.Action<TotalPointRankingEventDataInitResponse> dst)
	{
		// The request takes no arguments, and the whole response reaches dst if it is non-null.
		return NetManager.inst.ExchangePacket<TotalPointRankingEventDataInitResponse>(
			recieveResponse,
			new TotalPointRankingEventDataInitRequest());

		// レスポンス受取
		void recieveResponse(TotalPointRankingEventDataInitResponse recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}

	/// <summary>
	/// 総合ランキングイベント状態取得API
	/// </summary>
	static public Coroutine TotalPointRankingEventStatusGetStart(System.Action<TotalPointRankingEventStatusGetResponse> dst)
	{
		// Same null-guarded forwarding as TotalPointRankingEventDataInitStart, with no request
		// arguments.
		return NetManager.inst.ExchangePacket<TotalPointRankingEventStatusGetResponse>(
					recieveResponse,
					new TotalPointRankingEventStatusGetRequest());

		void recieveResponse(TotalPointRankingEventStatusGetResponse recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}

	/// <summary>
	/// 総合ランキングイベント戦闘結果取得API
	/// </summary>
	static public Coroutine TotalPointRankingEventResultGetStart(System.Action<TotalPointRankingEventResultResponsePacket> dst)
	{
		// Fetches the event's battle result with an empty request and forwards the whole packet.
		return NetManager.inst.ExchangePacket<TotalPointRankingEventResultResponsePacket>(
					recieveResponse,
					new TotalPointRankingEventResultRequestPacket());

		void recieveResponse(TotalPointRankingEventResultResponsePacket recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}

	/// <summary>
	/// ランキング情報取得API
	/// 総合ランキング最新の回答者
	/// </summary>
	static public Coroutine TotalPointRankingEventRankingGetStart(System.Action<TotalPointRankingEventRankingResponse> dst, int startIndex, int dataCount)
	{
		// startIndex and dataCount are passed unchanged. Nothing here checks them or adjusts them
		// against each other.
		return NetManager.inst.ExchangePacket<TotalPointRankingEventRankingResponse>(
			recieveResponse,
			new TotalPointRankingEventRankingRequest(startIndex, dataCount));

		// レスポンス受取
		void recieveResponse(TotalPointRankingEventRankingResponse recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}


	/// <summary>
	/// ランキング詳細情報取得API
	/// 総合ランキング　最新の回答者
	/// </summary>
	static public Coroutine TotalPointRankingEventMyRankingDataGetStart(System.Action<TotalPointRankingEventMyRankingDataResponse> dst, int dataRange)
	{
		// The int is cast to uint. In an unchecked context a negative value wraps around: -1
		// becomes 4294967295. Callers should pass zero or more.
		return NetManager.inst.ExchangePacket<TotalPointRankingEventMyRankingDataResponse>(
			recieveResponse,
			new TotalPointRankingEventMyRankingDataRequest((uint)dataRange));

		// レスポンス受取
		void recieveResponse(TotalPointRankingEventMyRankingDataResponse recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}


	//----------------------------------------------------------------------------------------
	// ツイートバフ
	//----------------------------------------------------------------------------------------

	/// <summary>
	/// ツイートバフ情報取得API
	/// </summary>
	static public Coroutine TweetBuffWordingGetStart(System.Action<TweetBuffWordingResponsePacket> dst)
	{
		// The request carries no arguments, and the whole wording response goes to dst.
		return NetManager.inst.ExchangePacket<TweetBuffWordingResponsePacket>(
			recieveResponse,
			new TweetBuffWordingRequestPacket());

		// レスポンス受取
		void recieveResponse(TweetBuffWordingResponsePacket recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}


	//----------------------------------------------------------------------------------------
	// ギルド戦
	//----------------------------------------------------------------------------------------

	/// <summary>
	/// ギルド戦情報取得API
	/// </summary>
	static public Coroutine AsfGuildBattleGetScoreStart(System.Action<AsfGuildBattleGetScoreResponsePacket> dst)
	{
		// Same pattern: an empty request, and the response is forwarded if dst is non-null.
		return NetManager.inst.ExchangePacket<AsfGuildBattleGetScoreResponsePacket>(
			recieveResponse,
			new AsfGuildBattleGetScoreRequestPacket());

		// レスポンス受取
		void recieveResponse(AsfGuildBattleGetScoreResponsePacket recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}

	/// <summary>
	/// ギルド戦戦闘結果取得API
	/// </summary>
	static public Coroutine AsfGuildBattleGetResultStart(System.Action<AsfGuildBattleGetResultResponsePacket> dst)
	{
		// Fetches the guild battle result with an empty request. A null dst drops the response.
		return NetManager.inst.ExchangePacket<AsfGuildBattleGetResultResponsePacket>(
					recieveResponse,
					new AsfGuildBattleGetResultRequestPacket());

		void recieveResponse(AsfGuildBattleGetResultResponsePacket recvPacket)
		{
			if (dst != null)
			{
				dst(recvPacket);
			}
		}
	}


	//----------------------------------------------------------------------------------------
	// 期間限定リソース
	//----------------------------------------------------------------------------------------

	/// <summary>
	/// 期間限定リソースのリスト取得API
	/// </summary>
	static public Coroutine TimeLimitResourceListGetStart(System.Action<TimeLimitResourceListResponsePacket> dst, TimeLimitResourceElement.ResourceType type)
	{
		// The enum is sent as its int value. dst is handed to ExchangePacket directly, without the
		// null-guarding local handler used by most methods above.
		return NetManager.inst.ExchangePacket<TimeLimitResourceListResponsePacket>(
					dst,
					new TimeLimitResourceListRequestPacket((int)type));
	}


}
