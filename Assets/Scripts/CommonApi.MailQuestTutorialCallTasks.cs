/*
 * Wraps server requests for guild skills, nearby characters, mail, guild messages, quests,
 * tutorials, achievements, jobs, dungeons, skill boosts and trades. Most methods build a
 * ServerApiCallTask from three things: a result handler, a packet builder (a method group or a
 * lambda that captures the arguments) and an error mode. They then pass the task to
 * AddServerApiTask. The handler reduces the response to what dst receives: a first field parsed as
 * an int, a result code, an info array, or the whole response. Mail paging is different.
 * MailLoadListStart is an IEnumerator that loops over MailLoadListStartInternal, which calls
 * NetManager.inst.ExchangePacket directly and returns the exchange object so the loop can yield on
 * it. JobModify and JobStrageGetStorage use other AddServerApiTask overloads, with separate send
 * and receive steps or with an adaptor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CommonApi : CommonUtil
{
	/// <summary> 即死スキル使用 </summary>
	public static void GuildSkillUseForceDead(System.Action<int> dst)
	{
		var task = new ServerApiCallTask (
			(_result) => {
				// The callback receives the first response field parsed as an int. int.Parse
				// throws if that field is missing or not numeric, and the exception escapes inside
				// the task callback.
				dst(int.Parse(_result[0]));
			},
			InventoryPacket.GuildSkillUseForceDead,
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask (task);
	}
	
	/// <summary> 経験値・スキルポイント倍スキル使用 </summary>
	public static void GuildSkillUseForceGrow(System.Action<int> dst)
	{
		// Same request shape as GuildSkillUseForceDead. Only the packet builder differs,
		// InventoryPacket.GuildSkillUseForceGrow, and the first response field is again parsed as
		// an int for dst.
		var task = new ServerApiCallTask(
			(_result) => {
				dst(int.Parse(_result[0]));
			},
			InventoryPacket.GuildSkillUseForceGrow,
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask (task);
	}
	
	/// <summary> 移動速度倍スキル使用 </summary>
	public static void GuildSkillUseSpeed( System.Action<ServerApiResult> dst )
	{
		// Unlike the two skill calls above, this handler passes the typed result code
		// _result.result straight through and parses no string field.
		var task = new ServerApiCallTask (
			(_result) => {
				dst(_result.result);
			},
			InventoryPacket.GuildSkillUseSpeed,
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask (task);
	}
	
	/// <summary> 経験値・スキルポイント倍スキル使用可能時間を取得 </summary>
	public static void GuildSkillList( System.Action<GuildSkillInfo[]> dst )
	{
		// The handler passes the response's infoS array to dst as it is, with no null check here.
		var task = new ServerApiCallTask (
			(_result) => {
				dst(_result.infoS);
			},
			InventoryPacket.GuildSkillList,
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask (task);
	}

	/// <summary>
	/// 周辺のキャラクターの情報を受け取る
	/// </summary>
	public static void NearCharacterInfo(System.Action<NearCharacterInfoResponse.NearCharacterInfo[]> dst, bool _isNearRequest = false, bool _isVillegeRequest = false, int _spotId = 0)
	{
		// The builder lambda captures the three optional arguments, so the values given at call
		// time are the ones sent. With the defaults, both request flags are false and the spot id
		// is 0.
		var task = new ServerApiCallTask(
			(_result) =>
			{
                dst(_result.infoS);
			},
			x => FieldPacket.NearCharacterInfo(x, _isNearRequest, _isVillegeRequest, _spotId),
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask(task);
	}

	/// <summary>
	/// ギルドレベルアップ情報チェック
	/// </summary>
	public static void GuildLevelUpCheck( System.Action<int> _dst, int _guildId )
	{
		// Unlike most tasks here, this one gets ServerApiResult.SUCCESS and GUILD_LEVELUP_NOT in
		// the slot where other calls pass CommonDialog.SHOW_CONNECTION_ERROR. The handler parses
		// the first field as an int.
		var task = new ServerApiCallTask(
			(_result) => { _dst(int.Parse(_result[0])); },
			x => GuildPacket.GuildLevelUpCheck ( x, _guildId ),
			ServerApiResult.SUCCESS, ServerApiResult.GUILD_LEVELUP_NOT
		);
		AddServerApiTask (task);
	}

	/// <summary> ギルドレベルアップ情報チェック </summary>
	public static void GuildLevelUpCheck (System.Action<ServerApiResult, GuildLevelUpCheckInfo[]> _dst)
	{
		// Overload without a guild id. GuildPacket.GuildLevelUpCheck is passed as a method group,
		// and dst gets the result code and the infoS array from the same response.
		var task = new ServerApiCallTask (
			(_response) => { _dst (_response.result, _response.infoS); },
			GuildPacket.GuildLevelUpCheck,
			ServerApiResult.SUCCESS, ServerApiResult.GUILD_LEVELUP_NOT
			);
		AddServerApiTask (task);
	}

	/// <summary>
	/// メール拡張機能
	/// メールデータを100件以上取得するときに使用する。
	/// ネットワークを使うので、使用するときはCoroutineManager経由で。
	/// 途中失敗しても正常に取得したものだけ返す。
	/// </summary>
	public struct MailGroupFilter{
		public bool friendEnable;
		public bool guildEnable;
	}
    /// <summary> MailLoadList</summary>
    public static void MailLoadList(System.Action<MailInfo[]> dst, MailGroup group, short pos, short len )
    {
        var task = new ServerApiCallTask(
	        (_result) => { dst(_result.infoS); },
        		x => MailPacket.Request(x, MailGroupType.FRIEND, pos, len),
            CommonDialog.SHOW_CONNECTION_ERROR
        );
        AddServerApiTask(task);
    }
	/// <summary> MailLoadList </summary>
	public static void MailLoadList(System.Action<MailInfo[], bool> dst, MailGroup group, short pos, short len )
	{
		// Overload that also passes the response's isRestExist flag to dst, alongside the mail
		// array from the same response.
		var task = new ServerApiCallTask(
			(_result) => { dst(_result.infoS, _result.isRestExist); },
			x => MailPacket.Request(x, MailGroupType.FRIEND, pos, len),
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask(task);
	}

	/// <summary>
	/// メールを最大取得数まで取り出す.
	/// 内部でサーバリクエストを行うので、StartCoroutineしてから呼び出すこと.
	/// 最大取得数に達しなかった場合、サーバからのレスポンスにより抜ける。
	/// </summary>
	public static IEnumerator MailLoadListStart(System.Action<List<MailInfo>> dst, MailGroup group, int receiveCountMax, short receiveCountPerPacket = 100){

		// Pages are appended here in the order they arrive. dst is called once, after the loop
		// ends, with everything gathered.
		var mailList = new List<MailInfo> ();

		//1回に100しか受信できないので、最大受信数までループする必要がある
		int receiveLength = 0;
		// Each pass requests the next page starting at the current list size, so the position
		// always equals the number of mails already collected. The loop continues only while a
		// page comes back full. For example, with receiveCountMax 250 and pages of 100, it fetches
		// 100 at 0, 100 at 100, then 50 at 200. The 50 is short of 100, so the loop stops.
		do {
			// This is reset before each pass. If the inner exchange never invokes its callback,
			// the value stays 0 and the loop ends, so a failed page ends the load and the mails
			// gathered so far are returned.
			receiveLength = 0;
			// getCount is the size asked for on this pass, the smaller of the remaining quota and
			// the per-packet size. With receiveCountMax 250 and 200 already gathered, that is
			// min(50, 100) = 50.
			int getCount;
			// The position and length are cast to short. Counts of 32768 or more would wrap to
			// negative values, so receiveCountMax should stay below that. Mathf.Min keeps each
			// request from asking past receiveCountMax.
			var coroutine = MailLoadListStartInternal(
				(dest) =>
				{
					// Runs inside the exchange callback. receiveLength then drives the loop test,
					// and the page is added after the mails already collected.
					receiveLength = dest.Count;
					mailList.AddRange (dest);
				}, group,(short)mailList.Count, (short)(getCount = Mathf.Min (receiveCountMax - mailList.Count, receiveCountPerPacket))
			);
			// Yielding the exchange object makes the outer coroutine wait until this page has been
			// processed. Only then can receiveLength be read for the loop test.
			yield return coroutine;
		} while (receiveLength >= receiveCountPerPacket);
		//呼び出し元にコールバックを返して抜ける
		dst (mailList);
	}

	/// <summary>
	/// フレンド・ギルドメールリストの取得
	/// 100件以上取得できない
	/// </summary>
	public static object MailLoadListStartInternal(System.Action<List<MailInfo>> dst, MailGroup group, short pos, short len)
	{
		// The group's own mailbox request.
		switch (group) {
		// Guild inbox: the request is built from pos and len, and the response's MailInfos list
		// goes to dst unchanged.
		case MailGroup.GUILD_RECEIVE:
			return NetManager.inst.ExchangePacket<GuildMailResponsePacket>(
				list => dst(list.MailInfos),
				GuildMailRequestPacket.MailLoad(pos, len)
			);
		// Friend sent mail uses its own request and response types, with the same pos and len
		// paging as the other three cases.
		case MailGroup.FRIEND_TRANSMISSION:
			return NetManager.inst.ExchangePacket<FriendSendMailResponsePacket>(
				list => dst(list.MailInfos),
				FriendSendMailRequestPacket.MailLoad(pos, len)
			);
		case MailGroup.GUILD_TRANSMISSION:
			return NetManager.inst.ExchangePacket<GuildSendMailResponsePacket>(
				list => dst(list.MailInfos),
				GuildSendMailRequestPacket.MailLoad(pos, len)
			);
		case MailGroup.FRIEND_RECEIVE:
			return NetManager.inst.ExchangePacket<FriendMailResponsePacket>(
				list => dst(list.MailInfos),
				FriendMailRequestPacket.MailLoad(pos, len)
			);
		// This request takes only the group, and pos and len are not sent. LoadInfos() is copied
		// into a new List before dst gets it.
		default:
			// The other groups (the management mails) come whole from the general mail load.
			return NetManager.inst.ExchangePacket<MailLoadResponse>(list => dst(new List<MailInfo>(list.LoadInfos())), new MailLoadRequest(group));
		}
	}

	/// <summary> メール送信 </summary>
	public static void MailPost( System.Action<ServerApiResult> dst, int to_user_id, string text, int[] item_id_s, int[] number_s )
	{
		// The text and both arrays are captured by the builder and sent in one Post request. Only
		// the result code comes back.
		var task = new ServerApiCallTask(
			(_result) => { dst(_result.result); },
			x => MailPacket.Post(x, to_user_id, text, item_id_s, number_s),
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask(task);
	}

	/// <summary>
	/// フレンド・ギルドメール削除
	/// </summary>
	public static void MailDelete(System.Action<ServerApiResult> dst, AppDefine.MailMethod _method, int id)
	{
		// Received mail of either group, FRIEND_RC or GUILD_RC, is deleted through the same
		// MailPacket.Delete request. Sent mail uses a separate request per group, and each has its
		// own result extractor.
		switch (_method)
		{
			case AppDefine.MailMethod.FRIEND_RC:
			case AppDefine.MailMethod.GUILD_RC:
			{
				var task = new ServerApiCallTask(
					(_result) => { dst(_result.result); },
					x => MailPacket.Delete(x, id),
					CommonDialog.SHOW_CONNECTION_ERROR
				);
				AddServerApiTask(task);
				break;
			}

			case AppDefine.MailMethod.FRIEND_SD:
			{
				var task = new ServerApiCallTask(
					(_result) => { dst(_DeleteSendFriendMailLoader(_result)); },
					x => DeleteSendFriendMailRequestPacket.DeleteSendFriendMail(x, id),
					CommonDialog.SHOW_CONNECTION_ERROR
				);
				AddServerApiTask(task);
				break;
			}

			case AppDefine.MailMethod.GUILD_SD:
			{
				var task = new ServerApiCallTask(
					(_result) => { dst(_DeleteSendGuildMailLoader(_result)); },
					x => DeleteSendGuildMailRequestPacket.DeleteSendGuildMail(x, id),
					CommonDialog.SHOW_CONNECTION_ERROR
				);
				AddServerApiTask(task);
				break;
			}
			
			default:
				// Any other method value only logs an error. No task is queued and dst is never
				// called, so the caller receives no callback.
				Debug.LogError("CommonApi/MailDelete Not found method->" + _method);
				break;
		}
	}
    /// <summary>
    /// Reads Result from the friend sent-mail delete response. The received-mail path reads result
    /// from the MailPacket response instead.
    /// </summary>
    static ServerApiResult _DeleteSendFriendMailLoader(DeleteSendFriendMailResponsePacket _a){ return _a.Result; }
    static ServerApiResult _DeleteSendGuildMailLoader(DeleteSendGuildMailResponsePacket _a){ return _a.Result; }

		/// <summary> 添付アイテム受け取り</summary>
	public static void MailGainItemFromBulkSelection (System.Action<ServerApiResult> dst, int[] id_s, ItemDetailInfo[] item_s, int[] number_s)
	{
		// One request covers every id in id_s, and dst gets a single result code for the whole
		// batch.
		var task = new ServerApiCallTask (
			(_result) => { dst (_result.result); },
			x => MailPacket.GainItemFromBulkSelection (x, id_s),
			CommonDialog.SHOW_CONNECTION_ERROR
			);
		AddServerApiTask (task);
	}
	
	public static void MailGainItemFromMultiSelect (System.Action<ServerApiResult> dst, int[] id_s, ItemDetailInfo[] item_s, int[] number_s)
	{
		var task = new ServerApiCallTask (
			(_result) => { dst (_result.result); },
			x => MailPacket.GainItemFromMultiSelect (x, id_s),
			CommonDialog.SHOW_CONNECTION_ERROR
			);
		AddServerApiTask (task);
	}
	
	/// <summary>
	/// Both id_s and type_s go into this request, so the ids can be paired with mail group types.
	/// The other gain-item calls send only ids.
	/// </summary>
	public static void MailGainItemFromMultiMailGroupSelect (System.Action<ServerApiResult> dst, int[] id_s, MailGroupType[] type_s, ItemDetailInfo[] item_s, int[] number_s)
	{
		var task = new ServerApiCallTask (
			(_result) => { dst (_result.result); },
			x => MailPacket.GainItemFromMultiMailGroupSelect (x, id_s, type_s),
			CommonDialog.SHOW_CONNECTION_ERROR
			);
		AddServerApiTask (task);
	}
	
	public static void MailGainItemFromBulkAcquisition (System.Action<ServerApiResult> dst, int[] id_s, ItemDetailInfo[] item_s, int[] number_s)
	{
		var task = new ServerApiCallTask (
			(_result) => { dst (_result.result); },
			x => MailPacket.GainItemFromBulkAcquisition (x, id_s),
			CommonDialog.SHOW_CONNECTION_ERROR
			);
		AddServerApiTask (task);
	}
	
	/// <summary> メール情報変更 </summary>
	public static void MailModifyFlgOnly( System.Action<ServerApiResult> dst, int id, MailInfo mailInfo )
	{
		// The whole MailInfo is passed with id to ModifyFlgOnly, and the fields it sends are
		// chosen there.
		var task = new ServerApiCallTask(
			(_result) => { dst(_result.result); },
			x => MailPacket.ModifyFlgOnly(x, id, mailInfo),
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask(task);
	}

	/// <summary> ギルドスタイル使用 :: (ギルドスタイルIDリストを取得する)</summary>
	public static void GuildStyleUse (System.Action<GuildStyleUseResponse> dst) {
		// The whole GuildStyleUseResponse is passed to dst, so the caller reads the result and the
		// style list from it.
		var task = new ServerApiCallTask (
			(_response) => {
				dst (_response);
			},
			x => { return GuildStylePacket.GuildStyleUse (x); },
			CommonDialog.SHOW_CONNECTION_ERROR
			);

		AddServerApiTask (task);
	}

	public static void GuildStyleList (System.Action<GuildStyleListResponse> dst) {
		var task = new ServerApiCallTask (
			(_response) => {
				dst (_response);
			},
			x => { return GuildStylePacket.GuildStyleList (x); },
			CommonDialog.SHOW_CONNECTION_ERROR
			);
		
		AddServerApiTask (task);
	}

	/// <summary> ギルドマスターが指示できるポイントの残り可能数を取得</summary>
	public static void GuildMessageLimit( System.Action<int> _dst )
	{
		// Built with SUCCESS and GUILD_LEVELUP_NOT, like GuildLevelUpCheck. The remaining count is
		// the first field parsed as an int.
		var task = new ServerApiCallTask(
			(_result) => { _dst(int.Parse(_result[0])); },
			GuildPacket.GuildMessageLimit,
			ServerApiResult.SUCCESS, ServerApiResult.GUILD_LEVELUP_NOT
		);
		AddServerApiTask(task);
	}
	
	/// <summary> ギルドメッセージ投稿 </summary>
	public static void GuildMessagePost (System.Action<ServerApiResult> dst, GuildMessageType _type, int _data)
	{
		var task = new ServerApiCallTask (
			(_result) => { dst (_result.result); },
			x => GuildPacket.GuildMessagePost(x, _type, _data),
			CommonDialog.SHOW_CONNECTION_ERROR
			);
		AddServerApiTask (task);
	}
	
	/// <summary> ギルドメッセージ取得 </summary>
	public static void GuildMessageList (System.Action<GuildMessageElement[]> dst, int _limit)
	{
		// _limit is captured by the builder, and dst gets the infoS array as received.
		var task = new ServerApiCallTask (
			(_result) => { dst (_result.infoS); },
			x => GuildPacket.GuildMessageList(x, _limit),
			CommonDialog.SHOW_CONNECTION_ERROR
			);
		AddServerApiTask (task);
	}
	
	/// <summary> ギルドメッセージ取得(ページング対応) </summary>
	public static void GuildMessageList (System.Action<GuildMessageElement[], bool> dst, int _limit, int _offset)
	{
		// Paged overload: _limit and _offset both go into the request, and dst gets isNext from
		// the same response along with the page.
		var task = new ServerApiCallTask (
			(_result) => { dst (_result.infoS, _result.isNext); },
			x => GuildPacket.GuildMessageList(x, _limit, _offset),
			CommonDialog.SHOW_CONNECTION_ERROR
			);
		AddServerApiTask (task);
	}

	/// <summary>
	/// マイクを使用できるかどうか問い合わせる
	/// </summary>
	public static void SkillInvitationIsUseMicrophone(System.Action<ServerApiResult> dst)
	{
		// The first field is parsed and cast to ServerApiResult with no range check, so any
		// integer the server sends becomes an enum value.
		var task = new ServerApiCallTask(
			((_response) => dst((ServerApiResult)int.Parse(_response[0]))),
			x => AuthPacket.SkillInvitationIsUseMicrophone(x),
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask(task);
	}

	/// <summary>
	/// 自分の所属ギルドID取得
	/// 無ければ -1
	/// </summary>
	public static void GuildIdGetMyGuild( System.Action<ServerApiResult, int> dst )
	{
		// Two fields are parsed, the result code from the first and the guild id from the second.
		// A response with fewer than two fields throws at _result[1], and non-numeric text throws
		// in int.Parse.
		var task = new ServerApiCallTask(
			(_result) => { dst((ServerApiResult)int.Parse(_result[0]), int.Parse(_result[1])); },
			x => GuildPacket.GuildIdGet(x, DataController.inst.GetAccountId()),
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask(task);
	}

	/// <summary>
	/// 敵チームメンバー
	/// </summary>
	public static void GuildIdGetEnemyForRandomSample( System.Action<string> dst )
	{
		GameConstants.TeamType team_type = GameConstants.TeamType.TEAM_ENEMY;
		// dst is called only when the first field equals TEAM_ENEMY's int value. For any other
		// value the handler returns without calling dst.
		var task = new ServerApiCallTask(
			(_result) =>
			{
				// チームタイプのデータを取得する
				if (int.Parse(_result[0]) == (int)team_type)
				{
					// ランダムでサンプルゲームをする対象のID
					dst(_result[1]);
				}
			},
			x => GuildPacket.GuildIdGet(x, GameConstants.TeamType.TEAM_HALF),
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask(task);
	}

	public static void MigrationGet(System.Action<ServerApiResult> dst)
	{
		// The explicit cast to MigrationResponse throws InvalidCastException in the handler if the
		// response is of any other type.
		var task = new ServerApiCallTask(
			(_response) => dst(((MigrationResponse)_response).result),
			x => MigrationPacket.MigrationGet(x),
			CommonDialog.SHOW_CONNECTION_ERROR
			);

		AddServerApiTask(task);
	}

	/// <summary>
	/// ミッション実行状態取得(オートアクセプト付き)
	/// </summary>
	public static void QuestRandomAutoAccept( System.Action<QuestRandomAutoAcceptResponse> dst )
	{
		// The response is cast and passed whole, so the caller reads the accepted mission state
		// from it.
		var task = new ServerApiCallTask(
			(_response) => dst((QuestRandomAutoAcceptResponse)_response),
			QuestPacket.QuestRandomAutoAccept,
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		
		AddServerApiTask(task);
	}

	/// <summary>
	/// ミッション終了
	/// </summary>
	public static void QuestFinish( System.Action<QuestFinishResponse> _dst, int _quest_id)
	{
		var task = new ServerApiCallTask(
			(_response) =>
			{
				QuestFinishResponse svr_response = (QuestFinishResponse)_response;
				ServerApiResult result = svr_response.result;
				// The dash-mission finish notification is sent only when the result is
				// QUEST_CLEAR_COUNT for quest 1120002. dst is still called afterwards for every
				// result.
				if (result == ServerApiResult.QUEST_CLEAR_COUNT)
				{
					// ダッシュミッション完遂を通知。
					if (_quest_id == 1120002)
					{
						// The notification is sent before _dst runs, so it goes out even if the
						// caller's callback later throws.
						appsFlyerService.SendDashQuestFinish();
					}
				}
				_dst(svr_response);
			},
			x => QuestPacket.QuestFinish(x, _quest_id),
			CommonDialog.SHOW_CONNECTION_ERROR
			);
		
		AddServerApiTask(task);
	}

	/// <summary>
	/// クエストクリア報酬受取
	/// </summary>
	public static void QuestClearReserve( System.Action<QuestClearReserveResponse> _dst, int _quest_id )
	{
		// The response is passed on whole, and the caller reads the reward contents from it.
		var task = new ServerApiCallTask(
			(_response) =>
			{
				_dst(_response);
			},
			x => QuestPacket.QuestClearReserve(x, _quest_id),
			CommonDialog.SHOW_CONNECTION_ERROR
			);
		
		AddServerApiTask(task);
	}

	/// <summary>
	/// クエストアイテム送付
	/// </summary>
	public static void QuestWorldItemSend( System.Action<QuestWorldItemSendResponse> _dst, int _item_id, int _number )
	{
		// _item_id and _number are captured by the builder. No local check is made on the number
		// before it is sent.
		var task = new ServerApiCallTask(
			(_response) =>
			{
				_dst(_response);
			},
			x => QuestPacket.QuestWorldItemSend(x, _item_id, _number),
			CommonDialog.SHOW_CONNECTION_ERROR
			);
		
		AddServerApiTask(task);
	}

	/// <summary>
	/// 受け取っているミッションリストを取得
	/// </summary>
	public static void QuestAcceptList( System.Action<QuestAcceptListResponse> _dst )
	{
		var task = new ServerApiCallTask(
			(_response) =>
			{
				_dst(_response);
			},
			QuestPacket.QuestAcceptList,
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		
		AddServerApiTask(task);
	}

	/// <summary>
	/// 完了しているミッションリストを取得
	/// </summary>
	public static void QuestClearList( System.Action<QuestClearListResponse> _dst )
	{
		// The handler casts explicitly before calling _dst, and a response of another type throws
		// there.
		var task = new ServerApiCallTask(
			(_response) => _dst((QuestClearListResponse)_response),
			QuestPacket.QuestClearList,
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask(task);
	}

	public static void QuestClearListAsync( System.Action<QuestClearListResponse> _dst )
	{
		// Same request, error mode and queueing as QuestClearList. The only difference is the
		// named local that holds the cast response.
		var task = new ServerApiCallTask(
			(packet) => {
				var responseData = (QuestClearListResponse)packet;
				_dst( responseData );
			},
			QuestPacket.QuestClearList,
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask(task);
	}

	/// <summary>
	/// チュートリアルのスキップ　現状は引数不要
	/// </summary>
	public static void TutorialSkip( System.Action<int> _dst )
	{
		// TutorialSkip takes no arguments, so it is passed as a method group. The status is the
		// first field parsed as an int.
		var task = new ServerApiCallTask(
			(_result) => { _dst(int.Parse(_result[0])); },
			AuthPacket.TutorialSkip,
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask(task);
	}
    
    /// <summary>
    /// 任意のチュートリアル進行値を検定
    /// </summary>
    public static void TutorialCheckStepUp( System.Action<int> _dst, int _step )
    {
	    var task = new ServerApiCallTask(
		    (_result) => { _dst( int.Parse( _result[0] ) ); },
		    x => AuthPacket.TutorialCheckStepUp(x, _step),
		    CommonDialog.SHOW_CONNECTION_ERROR
	    );
	    AddServerApiTask(task);
    }

    /// <summary>
    /// 任意のチュートリアル進行値を設定
    /// </summary>
    public static void TutorialSetStepUp( System.Action<int> _dst, int _step )
    {
	    // Same shape as TutorialCheckStepUp: _step is captured by the builder. Only the AuthPacket
	    // call differs, set instead of check.
	    var task = new ServerApiCallTask(
		    (_result) => { _dst( int.Parse( _result[0] ) ); },
		    x => AuthPacket.TutorialSetStepUp(x, _step),
		    CommonDialog.SHOW_CONNECTION_ERROR
	    );
	AddServerApiTask(task);
    }

    /// <summary>
    /// 獲得した実績を受け取るリクエスト
    /// </summary>
    public static void AchieveClearReserve( System.Action<int> _dst, int achieveType, int achieveId )
    {
	    // achieveType and achieveId are sent together in one request. The first response field is
	    // parsed as an int status for _dst.
	    var task = new ServerApiCallTask(
		    (_result) =>
		    { 
			    _dst(int.Parse(_result[0]));
		    },
		    x => AchievePacket.AchieveClearReserve(x, achieveType, achieveId),
		    CommonDialog.SHOW_CONNECTION_ERROR
	    );
		AddServerApiTask(task);	  
    }

    /// <summary>
    /// 先行している実績レコードIDリスト（クリアされているもの）を返す
    /// </summary>
    public static void AchiveAccountList( System.Action<AchieveClearInfo[], AchieveStatus[]> _dst )
    {
	    // clearS and statusS come from the same response, so the two arrays passed to _dst belong
	    // to one reply.
	    var task = new ServerApiCallTask(
		    (_response) => _dst((_response).clearS, ((_response)).statusS),
		    AchievePacket.AchieveAccountList,
		    CommonDialog.SHOW_CONNECTION_ERROR
	    );
	    AddServerApiTask(task);	  
    }
    
    public static void BeginnerQuestStepUp( System.Action<int> _dst )
    {
	    // No arguments are needed, so the packet builder is a method group. The first field is
	    // parsed as an int, the same as in BeginnerQuestGetReward below.
	    var task = new ServerApiCallTask( 
		    (_result) => { _dst(int.Parse(_result[0]));},
		    BeginnerQuestPacket.BeginnerQuestStepUp,
		    CommonDialog.SHOW_CONNECTION_ERROR
	    );
		AddServerApiTask(task);
    }
    
    public static void BeginnerQuestGetReward( System.Action<int> _dst )
    {
	    var task = new ServerApiCallTask( 
		    (_result) => { _dst(int.Parse(_result[0]));},
		    BeginnerQuestPacket.BeginnerQuestGetReward,
		    CommonDialog.SHOW_CONNECTION_ERROR
	    );
        AddServerApiTask(task);
    }


    #region DEBUG用

    /// <summary>
    /// デバッグ用リクエスト
    /// </summary>
    public static IEnumerator ServerDebugRequest( System.Action<string> callback )
    {
	    // Yields the exchange object, so a caller running this as a coroutine waits for the
	    // response. callback then receives ServerVersion.
	    yield return NetManager.inst.ExchangePacket(
		    (ServerDebug.ServerDebugResponsePacket response) => callback( response.ServerVersion),
		    new ServerDebug.ServerDebugRequestPacket()
	    );
    }
    
    /// <summary>
    /// サーバの時間を得る
    /// </summary>
    public static void ServerTimeGetText( System.Action<System.DateTime> dst )
    {
	    // res[0] is parsed as a long and converted with UnixTimeStampToDateTime, with no time zone
	    // step. Compare the next method, which adds one.
	    var task = new ServerApiCallTask(
		    (string[] res) => dst(CommonUtilBase.UnixTimeStampToDateTime(long.Parse( res[0] ) )),
		    DebugPacket.ServerTimeGet,
		    CommonDialog.SHOW_CONNECTION_ERROR
	    );
	    AddServerApiTask(task);
    }
    
    /// <summary>
    /// サーバの時間(ローカルタイムゾーン変換済み)を得る
    /// </summary>
    public static void ServerTimeGetLocaleTimeZoneText( System.Action<System.DateTime> dst )
    {
	    // Same parse and conversion as ServerTimeGetText, then GetTimeOnLocale is applied to the
	    // resulting DateTime before dst gets it.
	    var task = new ServerApiCallTask(
		    (string[] res) => dst(CommonUtilBase.GetTimeOnLocale(CommonUtilBase.UnixTimeStampToDateTime(long.Parse( res[0] ) ))),
		    DebugPacket.ServerTimeGet,
		    CommonDialog.SHOW_CONNECTION_ERROR
	    );
	    AddServerApiTask(task);
    }

    #endregion
    
    //ジョブ
    #region Job Requests

    /// <summary>
    /// ジョブ情報修正
    /// </summary>
    public static void JobModify( System.Action<ServerApiResult> dst, int job_id, int level, int exp,
	    int[] get_skill_s, int[] leave_skill_s, int[] stock_skill_s )
    {
	    // The request is built once and shared by the send and receive steps, so Receive sees the
	    // same values that were sent.
	    JobModifyRequest request = JobModifyPacket.Request( job_id, level, exp, get_skill_s, leave_skill_s, stock_skill_s );
	    // This overload takes the send and receive steps as separate lambdas. Receive is given
	    // dst, so it reports the result itself.
	    AddServerApiTask(
		    x => JobModifyPacket.Send(x, request),
		    x => JobModifyPacket.Receive( x, dst, request ),
		    CommonDialog.SHOW_CONNECTION_ERROR
	    );
    }

    /// <summary>
    /// ジョブストレージ内容取得
    /// </summary>
    public static void JobStrageGetStorage( System.Action<JobStrageRespons.JobStrageInfo[]> dst, JobStrageRequest.TransferType transfer )
    {
	    // The adaptor wraps dst so that only the infoS array from the storage response reaches the
	    // caller.
	    JobStrageRespons.PacketAdaptor packetAdaptor = new JobStrageRespons.PacketAdaptor(
		    (result) => {
			    dst( result.infoS );
		    }
		);
	    // The callback and the error-dialog mode are carried inside the request's packet adaptor.
	    // For that reason only a send step is queued here.
	    JobStrageRequest request = JobStrageRequestPacket.JobStrageGetStorage( CommonDialog.SHOW_CONNECTION_ERROR, packetAdaptor, transfer );
	    AddServerApiTask( x => JobStrageRequestPacket.Send(x, request) );
    }

		#endregion

    #region Dungeon Request
    /// <summary>
    /// ダンジョンクリアリストの取得
    /// </summary>
    public static void DungeonClearListGet( System.Action<DungeonClearInfo[]> dst, int[] dungeon_id_s )
    {
	    var task = new ServerApiCallTask(
		    (_result) => { dst(_result.infoS); },
		    DungeonPacket.DungeonClearListGet,
			CommonDialog.SHOW_CONNECTION_ERROR
		);
	    AddServerApiTask(task);
    }

    /// <summary>
    /// ダンジョンクリアリストの取得(強制アクセス)
    /// </summary>
    public static void DungeonClearListGetForce( System.Action<DungeonClearInfo[]> dst, int[] dungeon_id_s )
    {
	    // The force variant captures dungeon_id_s in a lambda, so the ids go into the
	    // DungeonClearListGetForce request.
	    var task = new ServerApiCallTask(
		    (_result) => { dst(_result.infoS); },
		    x => DungeonPacket.DungeonClearListGetForce(x, dungeon_id_s),
			CommonDialog.SHOW_CONNECTION_ERROR
		);
	    AddServerApiTask(task);
    }

    #endregion

	/// <summary>
	/// スキルブーストアイテム情報取得
	/// </summary>
	/// <param name="dst">成功時の処理</param>
	public static void SkillBoostItemList(System.Action<SkillBoostInfo[]> dst)
	{
		// dst gets the response's SkillBoostArray as it is.
		var task = new ServerApiCallTask(
			(_result) => { dst(_result.SkillBoostArray); },
			SkillBoostPacket.SkillBoostItemList,
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask(task);
	}

	/// <summary>
	/// スキル効果アップアイテム使用
	/// </summary>
	public static void SkillBoostItemUse(System.Action<SkillBoostUseResponsePacket> dst, int boost_item_id)
	{
	    // The full SkillBoostUseResponsePacket is passed on, leaving the caller to read the result
	    // and any updated state.
	    var task = new ServerApiCallTask(
		    (_result) => { dst(_result); },
		    x => SkillBoostPacket.SkillBoostItemUse(x, boost_item_id),
			CommonDialog.SHOW_CONNECTION_ERROR
		);
	    AddServerApiTask(task);
	}

	#region Trade

	/// <summary>
	/// NONE is the first member, so it is the enum's default value, 0.
	/// </summary>
	public enum TradeType
	{
		NONE,
		CHAOS_ORB,
	}

	/// <summary> 商品情報アップロード </summary>
	public static void TradeUpload (System.Action<ServerApiResult> dst, int result_item_id, string comment, ItemCounter[] exchange_item_s, int available_number)
	{
		// All four listing values go into one upload request with result_item_id, and only the
		// result code comes back.
		var task = new ServerApiCallTask (
			(_result) => { dst (_result.result); },
			x => TradePacket.TradeUpload (x, result_item_id, comment, exchange_item_s, available_number),
			CommonDialog.SHOW_CONNECTION_ERROR
			);
		AddServerApiTask (task);
	}

	/// <summary> 商品情報ダウンロード </summary>
	public static void TradeDownload( System.Action<ServerApiResult> dst, int trade_id, int account_id, int result_item_id, string comment, ItemCounter[] exchange_item_s, int number)
	{
		// trade_id, account_id, the item, comment, exchange items and number are all captured by
		// the builder and sent in one request.
		var task = new ServerApiCallTask(
			(_result) => { dst(_result.result); },
			x => TradePacket.TradeDownload (x, trade_id, account_id, result_item_id, comment, exchange_item_s, number),
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask(task);
	}

	/// <summary> 商品情報交換 </summary>
	public static void TradeExchange( System.Action<ServerApiResult> dst, int trade_id, int number )
	{
		// trade_id and number are sent together. No local check of number is made before the
		// request.
		var task = new ServerApiCallTask(
			(_result) => { dst(_result.result); },
			x => TradePacket.TradeExchange (x, trade_id, number),
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask(task);
	}
	
	/// <summary> 商品情報リスト取得 </summary>
	public static void TradeList( System.Action<TradeListResponse.TradeDisplayInfo[], bool> dst, int table_type, int category_type, int quality_type, int target_item_id, int search_index, int serchable)
	{
		// All six filter values go into one request. dst gets the infoS page together with
		// exist_repeat from the same response.
		var task = new ServerApiCallTask(
			(_result) => { dst(_result.infoS, _result.exist_repeat); },
			x => TradePacket.TradeList (x, table_type, category_type, quality_type, target_item_id, search_index, serchable),
			CommonDialog.SHOW_CONNECTION_ERROR
		);
		AddServerApiTask(task);
	}
	#endregion
}
