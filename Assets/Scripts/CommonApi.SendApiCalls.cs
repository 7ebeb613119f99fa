/*
 * Wraps game server endpoints as methods of CommonApi. Each one packs its arguments into a
 * string-to-string dictionary and hands SendApi an endpoint path plus a lambda, and that lambda
 * turns the reply text into typed values for a caller callback. Two reply formats are handled:
 * comma-separated text read field by field with int.Parse, and JSON read with
 * MonobitJSONObject.parse and mapped by MonobitJSONMapper.toObject into a per-endpoint response
 * type, whose result, info or infoS field is then forwarded. The class declares no fields of its
 * own here, so calls do not depend on each other's order. Two members do not follow this pattern:
 * IsRoomTeamEntryStart is a Unity coroutine that polls room details every ten seconds, and
 * AnalyzeTransform makes no server call.
 */
using System.Collections;

//----------------------------------------
//拡張用
//----------------------------------------
public partial class CommonApi : CommonUtil {


	// NPC会話ウィンドウを開いてスタッフロールを再開させる
	public void mg_007AtollSetReplayStaffRoll(System.Action<object> ret = null) {
		// Sends an empty parameter set. The reply is converted with toJSONObject into an untyped
		// MonobitJSONObject and passed on typed as object, so callers have to cast it back
		// themselves.
		SendApi("mg_007Atoll/setReplayStaffRoll.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (str) => {
			MonobitEngine.MonobitJSONObject json = MonobitEngine.MonobitJSONMapper.toJSONObject(str);
			if( ret != null ) {
				ret( json );
			}
		});
	}


	// ロングボードレースマップ7/アトール
	public void mg_007AtollFinish(int score, System.Action<object,int> ret = null) {
		SendApi("mg_007Atoll/mgFinish.api", new System.Collections.Generic.Dictionary<string, string> {
			{"score",score.ToString()}
		}, (str) => {
			// Only the first comma-separated field is read, and the object argument is always
			// null. For example, a reply of "3,7" gives ret(null, 3). Extra fields are ignored, a
			// non-numeric first field makes int.Parse throw, and nothing is parsed when ret is
			// null.
			string[] res = str.Split(',');
			if( ret != null ) {
				ret( null, int.Parse(res[0]) );
			}
		});
	}


	// ミニゲーム用API：掘ったマスの情報を送信
	public void mg_008StarDigGridHitInfoSend(int x,int y,object item_type, System.Action<MonobitEngine.MonobitJSONObject> ret = null) {
		// item_type is an object, so its ToString() text is what the server receives. A null
		// item_type throws NullReferenceException while the dictionary is built, before SendApi is
		// reached. x and y go as plain decimal strings.
		SendApi("mg_008StarDig/gridHitInfoSend.api", new System.Collections.Generic.Dictionary<string, string> {
			{"x",x.ToString()},
			{"y",y.ToString()},
			{"item_type",item_type.ToString()}
		}, (str) => {
			// Hands back the whole reply as a MonobitJSONObject without mapping it to a response
			// type.
			MonobitEngine.MonobitJSONObject json = MonobitEngine.MonobitJSONMapper.toJSONObject(str);
			if( ret != null ) {
				ret( json );
			}
		});
	}


	// ミニゲーム用API：掘ったマスの情報を送信
	public void mg_008StarDigGridHitRandInfoSend(int[] xs,int[] ys,object[] item_types, System.Action<MonobitEngine.MonobitJSONObject> ret = null) {
		// Each array is turned into JSON array text with toJSONArray(...).ToJson() and sent as a
		// single form value, so xs, ys and item_types travel as three separately encoded strings.
		// Their lengths are passed on as given.
		SendApi("mg_008StarDig/gridHitRandInfoSend.api", new System.Collections.Generic.Dictionary<string, string> {
			{"xs",MonobitEngine.MonobitJSONMapper.toJSONArray(xs).ToJson()},
			{"ys",MonobitEngine.MonobitJSONMapper.toJSONArray(ys).ToJson()},
			{"item_types",MonobitEngine.MonobitJSONMapper.toJSONArray(item_types).ToJson()}
		}, (str) => {
			MonobitEngine.MonobitJSONObject json = MonobitEngine.MonobitJSONMapper.toJSONObject(str);
			if( ret != null ) {
				ret( json );
			}
		});
	}


	// スターダイが終了したかチェック
	public void mg_008StarDigIfEnded(System.Action<int,int> dst) {
		// The first two comma-separated fields become the two ints; for example, "1,250" calls
		// dst(1, 250). A reply with fewer than two fields throws IndexOutOfRangeException inside
		// the lambda. dst has no default value but is still checked, and nothing is parsed when it
		// is null.
		SendApi("mg_008StarDig/ifEnded.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (str) => {
			string[] res = str.Split(',');
			if( dst != null ) {
				dst( int.Parse( res[0] ), int.Parse( res[1] ) );
			}
		});
	}






	// 交換系API
	public void tradeExchange(int id, int cost, System.Action<ServerApiResult> dst = null) {
		// id and cost are sent as decimal strings. Only the result field of the mapped
		// TradeExchangeResponse reaches dst, so any other data in the reply is dropped here.
		SendApi("tradeExchange.api", new System.Collections.Generic.Dictionary<string, string> {
			{"id",id.ToString()},
			{"cost",cost.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			TradeExchangeResponse response = MonobitEngine.MonobitJSONMapper.toObject<TradeExchangeResponse>(json);

			// When dst is null the reply is still parsed and mapped, just not delivered; every
			// JSON-based method below follows this same order.
			if (dst != null) dst(response.result);
		});
	}


	// オフィシャルPvP
	public void opvpNPCToken(System.Action<int,int> dst) {
		// Same reply layout as mg_008StarDigIfEnded: the first two comma-separated integers go to
		// dst in order, so "5,2" gives dst(5, 2).
		SendApi("opvpNPCToken.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (str) => {
			string[] res = str.Split(',');
			if( dst != null ) {
				dst( int.Parse( res[0] ), int.Parse( res[1] ) );
			}
		});
	}


	// オフィシャルPvP
	public void opvpNPCCreationToken(System.Action<CreationBonusInfo[]> dst) {
		SendApi("opvpNPCCreationToken.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (str) => {
			// The reply starts with an entry count N followed by N pairs of recipe number and
			// remaining seconds, so it needs 1 + 2N fields. For "2,10,3600,11,90", N is 2: entry 0
			// gets recipe_no 10 with a rest_time of one hour, and entry 1 gets recipe_no 11 with a
			// rest_time of 90 seconds. Unlike the two-int endpoints, parsing happens even when dst
			// is null.
			string[] res = str.Split(',');
			// A count of 0 yields an empty array that is still passed to dst, and a negative count
			// makes the array allocation throw OverflowException.
			CreationBonusInfo[] cbi = new CreationBonusInfo[int.Parse(res[0])];
			for(int i = 0; i < cbi.Length; i++){
				// Entry i reads indexes 1+2i and 2+2i, so entry 0 uses fields 1 and 2 and entry 1
				// uses fields 3 and 4. Too few fields for the stated count throw
				// IndexOutOfRangeException.
				cbi[i].recipe_no = int.Parse(res[1+2*i]);
				// The second field of each pair is whole seconds, converted with
				// TimeSpan.FromSeconds.
				cbi[i].rest_time = System.TimeSpan.FromSeconds(int.Parse(res[1+2*i+1]));
			}
			if( dst != null ) {
				dst( cbi );
			}
		});
	}


	// オフィシャルPvP
	public void opvpNPCCreationTokenExchange(int recipeNo, System.Action<CreationBonusInfo[]> dst) {
		// Sends recipeNo and reads back a list in the same count-then-pairs format as
		// opvpNPCCreationToken.
		SendApi("opvpNPCCreationTokenExchange.api", new System.Collections.Generic.Dictionary<string, string> {
			{"recipeNo",recipeNo.ToString()}
		}, (str) => {
			// This loop repeats the one in opvpNPCCreationToken, so a change to the reply layout
			// has to be made in both places.
			string[] res = str.Split(',');
			CreationBonusInfo[] cbi = new CreationBonusInfo[int.Parse(res[0])];
			for(int i = 0; i < cbi.Length; i++){
				cbi[i].recipe_no = int.Parse(res[1+2*i]);
				cbi[i].rest_time = System.TimeSpan.FromSeconds(int.Parse(res[1+2*i+1]));
			}
			if( dst != null ) {
				dst( cbi );
			}
		});
	}


	// オフィシャルPvPパーティ系API
	public void opvpMakeTeam(string comment, int onOff, System.Action<ServerApiResult> dst = null) {
		// comment.ToString() throws NullReferenceException when comment is null, so a null comment
		// fails before any request is made. onOff is sent as its decimal text.
		SendApi("opvpMakeTeam.api", new System.Collections.Generic.Dictionary<string, string> {
			{"comment",comment.ToString()},
			{"onOff",onOff.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OffisialPvPMakeTeamResponse response = MonobitEngine.MonobitJSONMapper.toObject<OffisialPvPMakeTeamResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// オフィシャルPvPパーティ系API
	public void opvpRecuitFlgOnOff(int onOff,System.Action<ServerApiResult> dst = null) {
		// Sends only the onOff integer as digits, and dst gets the result code from the mapped
		// reply.
		SendApi("opvpRecuitFlgOnOff.api", new System.Collections.Generic.Dictionary<string, string> {
			{"onOff",onOff.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OffisialPvPRecuitFlgOnOffResponse response = MonobitEngine.MonobitJSONMapper.toObject<OffisialPvPRecuitFlgOnOffResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// オフィシャルPvPパーティ系API
	public void getTeaminfo(System.Action<OfficialPvpTeamdata> dst = null) {
		// The method name differs from the endpoint name opvpGetTeaminfo.api. No parameters are
		// sent, and the infoS field, typed as a single OfficialPvpTeamdata, is what dst receives.
		SendApi("opvpGetTeaminfo.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OffisialPvPGetTeaminfoResponse response = MonobitEngine.MonobitJSONMapper.toObject<OffisialPvPGetTeaminfoResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}


	// オフィシャルPvPパーティ系API
	public void opvpGetCallForJobList(System.Action<OfficialPvpTeamdata[]> dst = null) {
		// No parameters are sent, and dst receives the infoS array of OfficialPvpTeamdata from the
		// reply.
		SendApi("opvpGetCallForJobList.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OPvPGetCallForJobListResponse response = MonobitEngine.MonobitJSONMapper.toObject<OPvPGetCallForJobListResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}


	// オフィシャルPvPパーティ系API
	public void opvpApp(long team_uid,System.Action<ServerApiResult> dst = null) {
		// team_uid is a long and is sent as its full decimal text, so 64-bit values are not
		// narrowed.
		SendApi("opvpApp.api", new System.Collections.Generic.Dictionary<string, string> {
			{"team_uid",team_uid.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OPvPAppResponse response = MonobitEngine.MonobitJSONMapper.toObject<OPvPAppResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// オフィシャルPvPパーティ系API
	public void opvpAppList(System.Action<OfficialPvpAppData[]> dst = null) {
		// No parameters are sent, and dst gets the infoS array of OfficialPvpAppData.
		SendApi("opvpAppList.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OPvPappListResponse response = MonobitEngine.MonobitJSONMapper.toObject<OPvPappListResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}


	// オフィシャルPvPパーティ系API
	public void opvpAppRes(long app_uid, int isTeam,System.Action<ServerApiResult> dst = null) {
		// isTeam is an int flag and goes out as digits next to app_uid.
		SendApi("opvpAppRes.api", new System.Collections.Generic.Dictionary<string, string> {
			{"app_uid",app_uid.ToString()},
			{"isTeam",isTeam.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OPvPAppResSendResponse response = MonobitEngine.MonobitJSONMapper.toObject<OPvPAppResSendResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// オフィシャルPvPパーティ系API
	public void opvpRecAppRes(long target_uid, long app_uid,System.Action<OfficialPvPAppRecData> dst = null) {
		// Sends two long ids. Unlike most calls here, the callback gets the single info object of
		// the reply instead of a result code.
		SendApi("opvpRecAppRes.api", new System.Collections.Generic.Dictionary<string, string> {
			{"target_uid",target_uid.ToString()},
			{"app_uid",app_uid.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OPvPRecAppResponse response = MonobitEngine.MonobitJSONMapper.toObject<OPvPRecAppResponse>(json);

			if (dst != null) dst(response.info);
		});
	}


	// オフィシャルPvPパーティ系API
	public void teamMemberInfo(long target_uid,System.Action<OfficialPvPteamMemberData[]> dst = null) {
		// Uses the same endpoint, key and response type as GetTeamMemberInfo below, so the two
		// methods behave identically.
		SendApi("opvpTeamMemberInfo.api", new System.Collections.Generic.Dictionary<string, string> {
			{"target_uid",target_uid.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OPvPTeamMemberInfoResponse response = MonobitEngine.MonobitJSONMapper.toObject<OPvPTeamMemberInfoResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}


	// オフィシャルPvPパーティ系API
	public void GetTeamMemberInfo( long targetUid, System.Action<OfficialPvPteamMemberData[]> dst = null ) {
		// Mirrors teamMemberInfo with a camel-case parameter name; the key sent is still
		// target_uid.
		SendApi( "opvpTeamMemberInfo.api", new System.Collections.Generic.Dictionary<string, string> {
			{"target_uid",targetUid.ToString()},
		}, ( rec ) => {
			var json = MonobitEngine.MonobitJSONObject.parse( rec );
			OPvPTeamMemberInfoResponse response = MonobitEngine.MonobitJSONMapper.toObject<OPvPTeamMemberInfoResponse>( json );

			if( dst != null ) dst( response.infoS );
		} );
	}


	// オフィシャルPvPパーティ系API
	public void opvpSecession(System.Action<ServerApiResult> dst = null) {
		// Sends an empty parameter set, and only the result code comes back.
		SendApi("opvpSecession.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OPvPSecessionResponse response = MonobitEngine.MonobitJSONMapper.toObject<OPvPSecessionResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// オフィシャルPvPパーティ系API
	public void opvpForcedSecession(int target_act_id,System.Action<ServerApiResult> dst = null) {
		// target_act_id is an int, whereas the other team calls send long uids.
		SendApi("opvpForcedSecession.api", new System.Collections.Generic.Dictionary<string, string> {
			{"target_act_id",target_act_id.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OPvPForcedSecessionResponse response = MonobitEngine.MonobitJSONMapper.toObject<OPvPForcedSecessionResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// オフィシャルPvPパーティ系API
	public void opvpGetAffTable(System.Action<OPvPGetAffTableData> dst = null) {
		// No parameters are sent, and dst gets the OPvPGetAffTableData held in response.info.
		SendApi("opvpGetAffTable.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OPvPGetAffTableResponse response = MonobitEngine.MonobitJSONMapper.toObject<OPvPGetAffTableResponse>(json);

			if (dst != null) dst(response.info);
		});
	}


	// オフィシャルPvPパーティ系API
	public void opvpFinalFirst(bool first_participation,System.Action<ServerApiResult> dst = null) {
		// bool.ToString() yields "True" or "False" with a capital letter, so that exact text is
		// what the server gets for first_participation.
		SendApi("opvpFinalFirst.api", new System.Collections.Generic.Dictionary<string, string> {
			{"first_participation",first_participation.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OPvPFinalFirstResponse response = MonobitEngine.MonobitJSONMapper.toObject<OPvPFinalFirstResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// Pvp
	public IEnumerator IsRoomTeamEntryStart(System.Action<bool> dst, long room_uid, int team_no) {
		// Loops until an answer is found. On each pass it fetches the room details, and then it
		// either reports through dst and stops, or waits ten seconds and tries again. dst is
		// invoked without a null check.
		while (true) {
			// The value is nullable so that "not fetched" can be told apart from a fetched detail,
			// and it is reset to null on every pass.
			System.Nullable<PvpRoomDetailInfo> foundRoomDetil = null;
			// The HasValue check right after this call sees a value only if PvpGetRoomDetailStart
			// has already run the lambda before returning; otherwise the coroutine reports false
			// at once.
			CommonApi.PvpGetRoomDetailStart((roomdetil) => {
				foundRoomDetil = roomdetil;
			}, room_uid);

			if (!foundRoomDetil.HasValue) {
				dst.Invoke(false);
				yield break;
			}

			// A team counts only if its guild_no differs from team_no and its team_type is
			// non-zero. Take team_no 3 with teams {guild_no 3, type 1} and {guild_no 5, type 0}:
			// nothing matches and polling continues. If the second team had type 2, dst(true)
			// would fire.
			for (int i = 0; i < foundRoomDetil.Value.teamInfoS.Length; i++) {
				if (team_no != foundRoomDetil.Value.teamInfoS[i].guild_no) {
					if (foundRoomDetil.Value.teamInfoS[i].team_type != 0) {
						dst.Invoke(true);
						yield break;
					}
				}
			}

			// The wait is reached only when no team matched. dst is therefore called at most once
			// per run, and never if no such team appears and the detail keeps arriving.
			yield return new UnityEngine.WaitForSeconds(10f);
		}
	}


	// オフィシャルPvPパーティ系API
	public void opvpFriendTeamInfo(bool isReduction,System.Action<OfficialPvpTeamdata[]> dst = null) {
		// isReduction is a bool here, so it goes out as "True" or "False".
		SendApi("opvpFriendTeamInfo.api", new System.Collections.Generic.Dictionary<string, string> {
			{"isReduction",isReduction.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OPvPFriendTeamInfoResponse response = MonobitEngine.MonobitJSONMapper.toObject<OPvPFriendTeamInfoResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}



	//----------------------------------------
	// ギルドウォー
	//----------------------------------------


	// ギルドウォーAPI
	public void gvgMake(string comment, int onOff, System.Action<ServerApiResult> dst = null) {
		// As with opvpMakeTeam, a null comment throws in ToString before the request; onOff is
		// sent as digits.
		SendApi("gvgMake.api", new System.Collections.Generic.Dictionary<string, string> {
			{"comment",comment.ToString()},
			{"onOff",onOff.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OGvGMakeResponse response = MonobitEngine.MonobitJSONMapper.toObject<OGvGMakeResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// ギルドウォーAPI
	public void gvgGetAffTable(System.Action<OGvGGetAffTableData> dst = null) {
		// No parameters are sent, and dst gets the OGvGGetAffTableData in response.info.
		SendApi("gvgGetAffTable.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OGvGGetAffTableResponse response = MonobitEngine.MonobitJSONMapper.toObject<OGvGGetAffTableResponse>(json);

			if (dst != null) dst(response.info);
		});
	}


	// ギルドウォーAPI
	public void gvgGetGuild(long guild_uid, System.Action<OfficialPvpTeamdata> dst = null) {
		// Looks up one guild by guild_uid and returns its info typed as OfficialPvpTeamdata, the
		// same type the PvP team calls use.
		SendApi("gvgGetGuild.api", new System.Collections.Generic.Dictionary<string, string> {
			{"guild_uid",guild_uid.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OGvGGetGuildResponse response = MonobitEngine.MonobitJSONMapper.toObject<OGvGGetGuildResponse>(json);

			if (dst != null) dst(response.info);
		});
	}


	// トーナメントの次の対戦情報を取得
	public void TournamentGetNextBattleInfo(int match_id,System.Action<TournamentData> dst = null) {
		// match_id is sent as digits, and dst gets the single TournamentData in response.info.
		SendApi("tournamentGetNextBattleInfo.api", new System.Collections.Generic.Dictionary<string, string> {
			{"match_id",match_id.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OTPvPGetNextBattleInfoResponse response = MonobitEngine.MonobitJSONMapper.toObject<OTPvPGetNextBattleInfoResponse>(json);

			if (dst != null) dst(response.info);
		});
	}


	// トーナメントの戦闘情報リストを取得
	public void TourinamentGetBattleInfoList(int match_id,System.Action<OTPvPGetBattleInfoListResponse.BattleInfo[]> dst = null) {
		// Forwards battleInfoList, an array of the BattleInfo type nested in the response class.
		SendApi("tournamentGetBattleInfoList.api", new System.Collections.Generic.Dictionary<string, string> {
			{"match_id",match_id.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			OTPvPGetBattleInfoListResponse response = MonobitEngine.MonobitJSONMapper.toObject<OTPvPGetBattleInfoListResponse>(json);

			if (dst != null) dst(response.battleInfoList);
		});
	}


	// 補助装備スロットに補助装備を装着する
	public void WeaponSlotInstalling(long pUID, int slotIndex,System.Action<ServerApiResult> dst = null) {
		// pUID (a long) and slotIndex are sent as decimal strings under keys of the same name, and
		// only the result code returns.
		SendApi("weaponSlotInstalling.api", new System.Collections.Generic.Dictionary<string, string> {
			{"pUID",pUID.ToString()},
			{"slotIndex",slotIndex.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			WeaponSlotInstallingResponse response = MonobitEngine.MonobitJSONMapper.toObject<WeaponSlotInstallingResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// 補助装備スロットのロック状態解除
	public void WeaponSlotLockRelease(int slotIndex,System.Action<ServerApiResult> dst = null) {
		// Sends only slotIndex, and dst receives the result code of WeaponSlotLockReleaseResponse.
		SendApi("weaponSlotLockRelease.api", new System.Collections.Generic.Dictionary<string, string> {
			{"slotIndex",slotIndex.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			WeaponSlotLockReleaseResponse response = MonobitEngine.MonobitJSONMapper.toObject<WeaponSlotLockReleaseResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// 武器への属性スキル付与
	public void WeaponElementAdd(long pUID, int slotIndex,System.Action<ServerApiResult> dst = null) {
		// Takes the same pUID and slotIndex pair as WeaponSlotInstalling, but calls a different
		// endpoint and maps to WeaponElementAddResponse.
		SendApi("weaponElementAdd.api", new System.Collections.Generic.Dictionary<string, string> {
			{"pUID",pUID.ToString()},
			{"slotIndex",slotIndex.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			WeaponElementAddResponse response = MonobitEngine.MonobitJSONMapper.toObject<WeaponElementAddResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// 武器の属性素材交換
	public void WeaponElementStr(long pUID,System.Action<ServerApiResult> dst = null) {
		// Sends only pUID, and dst receives the result code.
		SendApi("weaponElementStr.api", new System.Collections.Generic.Dictionary<string, string> {
			{"pUID",pUID.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			WeaponElementStrResponse response = MonobitEngine.MonobitJSONMapper.toObject<WeaponElementStrResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// イベント再開通知時、保存リクエストを送信する
	public void PostRestartEvent(System.Action<ServerApiResult> dst) {
		// Reads only the first comma-separated field and casts it to ServerApiResult; a reply of
		// "0,x" gives (ServerApiResult)0. The enum cast does not check that the number is a
		// defined member, so an unknown code reaches dst as a raw enum value.
		SendApi("postRestartEvent.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (str) => {
			string[] res = str.Split(',');
			if( dst != null ) {
				dst( (ServerApiResult)int.Parse( res[0] ) );
			}
		});
	}


	// Hormone進化実行API
	public void HormoneEvolution(long uniqueid , int hormone , int set , int equipId , int equipType
							, System.Action<ServerApiResult> dst = null) {
		// Parameter names and request keys differ: uniqueid goes out as charID, equipId as
		// equip_id and equipType as equip_type.
		SendApi("hormoneEvolution.api", new System.Collections.Generic.Dictionary<string, string> {
			{"charID",uniqueid.ToString()},
			{"hormone",hormone.ToString()},
			{"set",set.ToString()},
			{"equip_id",equipId.ToString()},
			{"equip_type",equipType.ToString()},
		}, (str) => {
			// This uses the same first-field enum cast as PostRestartEvent, and parsing is skipped
			// when dst is null.
			string[] res = str.Split(',');
			if( dst != null ) {
				dst( (ServerApiResult)int.Parse( res[0] ) );
			}
		});
	}


	// ギルドドラゴン誘導を促す
	public void SimpleGuideByDragon(System.Action<ServerApiResult> dst) {
		// Sends no parameters, and the first comma-separated field is cast to ServerApiResult
		// exactly as in PostRestartEvent.
		SendApi("simpleGuideByDragon.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (str) => {
			string[] res = str.Split(',');
			if( dst != null ) {
				dst( (ServerApiResult)int.Parse( res[0] ) );
			}
		});
	}


	// ギルド拠点戦
	public void siegeMake(string comment, int onOff, double guild_transformation_point, int one_of_three_camp,System.Action<ServerApiResult> dst = null) {
		// guild_transformation_point is a double, and double.ToString() formats with the current
		// thread culture. The text sent, for example "1.5" versus "1,5", therefore depends on the
		// device's culture settings. A null comment throws before sending.
		SendApi("siegeMake.api", new System.Collections.Generic.Dictionary<string, string> {
			{"comment",comment.ToString()},
			{"onOff",onOff.ToString()},
			{"guild_transformation_point",guild_transformation_point.ToString()},
			{"one_of_three_camp",one_of_three_camp.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			SiegeMakeAllianceResponse response = MonobitEngine.MonobitJSONMapper.toObject<SiegeMakeAllianceResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// ギルド拠点戦
	public void siegeRecuitFlgOnOff(int onOff,System.Action<ServerApiResult> dst = null) {
		// Sends only onOff as digits, and dst receives the result code.
		SendApi("siegeRecuitFlgOnOff.api", new System.Collections.Generic.Dictionary<string, string> {
			{"onOff",onOff.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			SiegeRecuitFlgOnOffResponse response = MonobitEngine.MonobitJSONMapper.toObject<SiegeRecuitFlgOnOffResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// ギルド拠点戦
	public void siegeGetCallForJobList(int isReduction,System.Action<AllianceData[]> dst = null) {
		// isReduction is an int here and goes out as digits, unlike the bool form in
		// opvpFriendTeamInfo.
		SendApi("siegeGetCallForJobList.api", new System.Collections.Generic.Dictionary<string, string> {
			{"isReduction",isReduction.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			SiegeGetCallForJobListResponse response = MonobitEngine.MonobitJSONMapper.toObject<SiegeGetCallForJobListResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}


	// ギルド拠点戦
	public void siegeGetCallForJobListFromName(string name,int isReduction,System.Action<AllianceData[]> dst = null) {
		// Same as siegeGetCallForJobList with an extra name value; a null name throws in ToString
		// before sending.
		SendApi("siegeGetCallForJobListFromName.api", new System.Collections.Generic.Dictionary<string, string> {
			{"name",name.ToString()},
			{"isReduction",isReduction.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			SiegeGetCallForJobListFromNameResponse response = MonobitEngine.MonobitJSONMapper.toObject<SiegeGetCallForJobListFromNameResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}


	// ギルド拠点戦
	public void siegeGetAllianceInfo(System.Action<AllianceData> dst = null) {
		// No parameters are sent, and dst receives the single AllianceData in response.info.
		SendApi("siegeGetAllianceInfo.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			SiegeGetAllianceInfoResponse response = MonobitEngine.MonobitJSONMapper.toObject<SiegeGetAllianceInfoResponse>(json);

			if (dst != null) dst(response.info);
		});
	}


	// ギルド拠点戦
	public void siegeSendApp(long alliance_uid, bool is_mine,System.Action<ServerApiResult> dst = null) {
		// is_mine is a bool, so it is sent as "True" or "False" next to alliance_uid.
		SendApi("siegeSendApp.api", new System.Collections.Generic.Dictionary<string, string> {
			{"alliance_uid",alliance_uid.ToString()},
			{"is_mine",is_mine.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			SiegeSendAppResponse response = MonobitEngine.MonobitJSONMapper.toObject<SiegeSendAppResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// ギルド拠点戦
	public void siegeGetAppList(System.Action<AllianceData[]> dst = null) {
		// No parameters are sent, and dst gets the infoS array of AllianceData.
		SendApi("siegeGetAppList.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			SiegeGetAppListResponse response = MonobitEngine.MonobitJSONMapper.toObject<SiegeGetAppListResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}


	// ギルド拠点戦
	public void siegeAnsAppRes(long app_uid, bool s_or_f,System.Action<ServerApiResult> dst = null) {
		// s_or_f is a bool sent as "True" or "False".
		SendApi("siegeAnsAppRes.api", new System.Collections.Generic.Dictionary<string, string> {
			{"app_uid",app_uid.ToString()},
			{"s_or_f",s_or_f.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			SiegeAnsAppResResponse response = MonobitEngine.MonobitJSONMapper.toObject<SiegeAnsAppResResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// ギルド拠点戦
	public void siegeRecAppAns(long target_uid,long app_uid,System.Action<AllianceApp> dst = null) {
		// Returns the single AllianceApp in response.info rather than a result code.
		SendApi("siegeRecAppAns.api", new System.Collections.Generic.Dictionary<string, string> {
			{"target_uid",target_uid.ToString()},
			{"app_uid",app_uid.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			SiegeRecAppAnsResponse response = MonobitEngine.MonobitJSONMapper.toObject<SiegeRecAppAnsResponse>(json);

			if (dst != null) dst(response.info);
		});
	}


	// ギルド拠点戦
	public void siegeGetAllianceGuild(long target_uid,System.Action<AllianceData[]> dst = null) {
		// Sends target_uid, and dst gets the infoS array of AllianceData.
		SendApi("siegeGetAllianceGuild.api", new System.Collections.Generic.Dictionary<string, string> {
			{"target_uid",target_uid.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			SiegeGetAllianceGuildResponse response = MonobitEngine.MonobitJSONMapper.toObject<SiegeGetAllianceGuildResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}


	// ギルド拠点戦
	public void siegeAllianceRelease(int actId,System.Action<ServerApiResult> dst = null) {
		// actId is an int and is sent as digits.
		SendApi("siegeAllianceRelease.api", new System.Collections.Generic.Dictionary<string, string> {
			{"actId",actId.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			SiegeAllianceReleaseResponse response = MonobitEngine.MonobitJSONMapper.toObject<SiegeAllianceReleaseResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// ギルド守護獣
	public void GuildGuardianDelive(int guardianID,System.Action<ServerApiResult> dst = null) {
		// Sends guardianID, and dst receives the result code.
		SendApi("guildGuardianDelive.api", new System.Collections.Generic.Dictionary<string, string> {
			{"guardianID",guardianID.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			GuildGuardianDeliveResponse response = MonobitEngine.MonobitJSONMapper.toObject<GuildGuardianDeliveResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// ギルド守護獣
	public void GuildGuardianGetDelive(long aID,System.Action<GuardianDeliveData[]> dst = null) {
		// The aID argument is sent under the key actID.
		SendApi("guildGuardianGetDelive.api", new System.Collections.Generic.Dictionary<string, string> {
			{"actID",aID.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			GuildGuardianGetDeliveResponse response = MonobitEngine.MonobitJSONMapper.toObject<GuildGuardianGetDeliveResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}


	// ギルド守護獣
	public void GuildGuardianGet(System.Action<GuardianGetData> dst = null) {
		// Forwards response.Info, which is capitalised, unlike the info field read from the other
		// response types.
		SendApi("guildGuardianGet.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			GuildGuardianGetResponse response = MonobitEngine.MonobitJSONMapper.toObject<GuildGuardianGetResponse>(json);

			if (dst != null) dst(response.Info);
		});
	}


	// ギルド守護獣
	public void GuildGuardianLvUp(int guardianID,System.Action<ServerApiResult> dst = null) {
		// Sends guardianID alone, and dst receives the result code.
		SendApi("guildGuardianLvUp.api", new System.Collections.Generic.Dictionary<string, string> {
			{"guardianID",guardianID.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			GuildGuardianLvUpResponse response = MonobitEngine.MonobitJSONMapper.toObject<GuildGuardianLvUpResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// ギルド守護獣
	public void GuildGuardianStUp(int guardianID, int facID,System.Action<ServerApiResult> dst = null) {
		// Sends guardianID and facID, and only the result code returns.
		SendApi("guildGuardianStUp.api", new System.Collections.Generic.Dictionary<string, string> {
			{"guardianID",guardianID.ToString()},
			{"facID",facID.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			GuildGuardianStUpResponse response = MonobitEngine.MonobitJSONMapper.toObject<GuildGuardianStUpResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// ギルド守護獣
	public void GuildGuardianStUpConfirm(int guardianID, int facID,System.Action<ServerApiResult,string> dst = null) {
		// The callback gets both the result code and the proxy_text string from the reply, in that
		// order.
		SendApi("guildGuardianStUpConfirm.api", new System.Collections.Generic.Dictionary<string, string> {
			{"guardianID",guardianID.ToString()},
			{"facID",facID.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			GuildGuardianStUpConfirmResponse response = MonobitEngine.MonobitJSONMapper.toObject<GuildGuardianStUpConfirmResponse>(json);

			if (dst != null) dst(response.result, response.proxy_text);
		});
	}


	// ギルド守護獣
	public void GuildGuardianFacilityUp(int facID,System.Action<ServerApiResult> dst = null) {
		// This overload sends facID. The parameterless overload below hits the same endpoint with
		// the same response type.
		SendApi("guildGuardianFacilityUp.api", new System.Collections.Generic.Dictionary<string, string> {
			{"facID",facID.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			GuildGuardianFacilityUpResponse response = MonobitEngine.MonobitJSONMapper.toObject<GuildGuardianFacilityUpResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// ギルド守護獣
	public void GuildGuardianFacilityUp(System.Action<ServerApiResult> dst = null) {
		// Sends no facID at all, so the server receives an empty parameter set on the same
		// endpoint.
		SendApi("guildGuardianFacilityUp.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			GuildGuardianFacilityUpResponse response = MonobitEngine.MonobitJSONMapper.toObject<GuildGuardianFacilityUpResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// ギルド守護獣
	public void GuildGuardianChange(int guardianID,int monsterID,System.Action<ServerApiResult> dst = null) {
		// Sends guardianID and monsterID, and dst receives the result code.
		SendApi("guildGuardianChange.api", new System.Collections.Generic.Dictionary<string, string> {
			{"guardianID",guardianID.ToString()},
			{"monsterID",monsterID.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			GuildGuardianChangeResponse response = MonobitEngine.MonobitJSONMapper.toObject<GuildGuardianChangeResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// ギルド守護獣
	public void GuildGuardianRelease(int guardianID,System.Action<ServerApiResult> dst = null) {
		// Sends guardianID, and dst receives the result code.
		SendApi("guildGuardianRelease.api", new System.Collections.Generic.Dictionary<string, string> {
			{"guardianID",guardianID.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			GuildGuardianReleaseResponse response = MonobitEngine.MonobitJSONMapper.toObject<GuildGuardianReleaseResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// ギルド守護獣
	public void GuildGuardianRebirth(int[] guardianID, int[] monsterID,System.Action<ServerApiResult> dst = null) {
		// Both id arrays become JSON array text, one form value each, so however many ids each
		// array holds, it travels as a single string.
		SendApi("guildGuardianRebirth.api", new System.Collections.Generic.Dictionary<string, string> {
			{"guardianID",MonobitEngine.MonobitJSONMapper.toJSONArray(guardianID).ToJson()},
			{"monsterID",MonobitEngine.MonobitJSONMapper.toJSONArray(monsterID).ToJson()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			GuildGuardianRebirthResponse response = MonobitEngine.MonobitJSONMapper.toObject<GuildGuardianRebirthResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// ギルド守護獣
	public void GuildGuardianGetInfoLAlli(int recIndex,System.Action<GuardianData[]> dst = null) {
		// Sends recIndex, and dst gets the infoS array of GuardianData.
		SendApi("guildGuardianGetInfoLAlli.api", new System.Collections.Generic.Dictionary<string, string> {
			{"recIndex",recIndex.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			GuildGuardianGetInfoLAlliResponse response = MonobitEngine.MonobitJSONMapper.toObject<GuildGuardianGetInfoLAlliResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}


	// ギルド守護獣
	public void GuildGuardianGetInfoLAllAlliance(int recIndex, long aID,System.Action<GuardianData[]> dst = null) {
		// aID is again sent under the key actID, together with recIndex.
		SendApi("guildGuardianGetInfoLAllAlliance.api", new System.Collections.Generic.Dictionary<string, string> {
			{"recIndex",recIndex.ToString()},
			{"actID",aID.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			GuildGuardianGetInfoLAllAllianceResponse response = MonobitEngine.MonobitJSONMapper.toObject<GuildGuardianGetInfoLAllAllianceResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}


	// 髪型変更
	public void HairSalonModify(int pattern, int style,System.Action<ServerApiResult> dst = null) {
		// pattern and style are sent as digits, and dst receives the result code.
		SendApi("hairSalonModify.api", new System.Collections.Generic.Dictionary<string, string> {
			{"pattern",pattern.ToString()},
			{"style",style.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			HairSalonModifyResponse response = MonobitEngine.MonobitJSONMapper.toObject<HairSalonModifyResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// 舞踏会会場をの装飾を更新
	public void EventHallModify(int wall_type, int floor_type,System.Action<ServerApiResult> dst = null) {
		// The reply is deserialised into HairSalonModifyResponse, the same type HairSalonModify
		// uses, and only its result field is forwarded.
		SendApi("eventHallModify.api", new System.Collections.Generic.Dictionary<string, string> {
			{"wall_type",wall_type.ToString()},
			{"floor_type",floor_type.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			HairSalonModifyResponse response = MonobitEngine.MonobitJSONMapper.toObject<HairSalonModifyResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// Mobに対して、フレーム開始時の位置・回転を解析し、差分を適用して使用
	public void AnalyzeTransform(UnityEngine.Transform trans_org, bool is_reset_limitedPos, bool is_reset_limitedRot,System.Action<Select.Transform> fnc = null) {
		// Runs locally: no SendApi call is made, so fnc runs before this method returns.
		Select.Transform ret_trans = new Select.Transform();
		Select.Transform trans = new Select.Transform(trans_org);

		// CommonQuest.FrameTransMother is passed first. trans goes by ref, so the call may change
		// it, and the out parameter replaces the ret_trans instance created above. The two reset
		// flags are passed through unchanged.
		Mobile.SetTransformOnFrame(CommonQuest.FrameTransMother, ref trans, out ret_trans, is_reset_limitedPos, is_reset_limitedRot);

		// Only the out result reaches fnc, and any change made to trans is not handed back.
		if (fnc != null) fnc(ret_trans);
	}


	// コレクション帳
	// 冊子システム：見る
	public void CollectBookAnalyze(int category_id,System.Action<CollectBookAnalyzeResponse.Info> dst = null) {
		// Sends category_id, and dst gets the Info nested in CollectBookAnalyzeResponse.
		SendApi("collectBookAnalyze.api", new System.Collections.Generic.Dictionary<string, string> {
			{"category_id",category_id.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			CollectBookAnalyzeResponse response = MonobitEngine.MonobitJSONMapper.toObject<CollectBookAnalyzeResponse>(json);

			if (dst != null) dst(response.info);
		});
	}


	// コレクション帳
	// 冊子システム：展示
	public void CollectBookDisplayList(long target_user_id, int category_id,System.Action<CollectBookDisplayListResponse.CollectBookItemInfo[]> dst = null) {
		// target_user_id is a long here, while CollectBookPermissionSet takes it as an int.
		SendApi("collectBookDisplayList.api", new System.Collections.Generic.Dictionary<string, string> {
			{"target_user_id",target_user_id.ToString()},
			{"category_id",category_id.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			CollectBookDisplayListResponse response = MonobitEngine.MonobitJSONMapper.toObject<CollectBookDisplayListResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}


	// コレクション帳
	// 冊子システム：展示(短縮版)
	public void CollectBookDisplayListShort(long target_user_id, int category_id,System.Action<CollectBookDisplayListShortResponse.CollectBookItemInfo[]> dst = null) {
		// Takes the same parameters as CollectBookDisplayList, but calls a different endpoint and
		// returns the item type nested in CollectBookDisplayListShortResponse.
		SendApi("collectBookDisplayListShort.api", new System.Collections.Generic.Dictionary<string, string> {
			{"target_user_id",target_user_id.ToString()},
			{"category_id",category_id.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			CollectBookDisplayListShortResponse response = MonobitEngine.MonobitJSONMapper.toObject<CollectBookDisplayListShortResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}


	// コレクション帳
	// 冊子システム：展示一覧取得(短縮版)
	public void CollectBookDisplayListByGroup(long group_uid, int category_id,System.Action<CollectBookDisplayListShortResponse.CollectBookItemInfo[]> dst = null) {
		// Selects by group_uid instead of a user id, yet reuses
		// CollectBookDisplayListShortResponse, so callers get the same item type as
		// CollectBookDisplayListShort.
		SendApi("collectBookDisplayListByGroup.api", new System.Collections.Generic.Dictionary<string, string> {
			{"group_uid",group_uid.ToString()},
			{"category_id",category_id.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			CollectBookDisplayListShortResponse response = MonobitEngine.MonobitJSONMapper.toObject<CollectBookDisplayListShortResponse>(json);

			if (dst != null) dst(response.infoS);
		});
	}


	// コレクション帳
	// 冊子システム：権限設定
	public void CollectBookPermissionSet(int target_user_id,int permission_type,System.Action<ServerApiResult> dst = null) {
		// Sends target_user_id and permission_type as digits, and only the result code returns.
		SendApi("collectBookPermissionSet.api", new System.Collections.Generic.Dictionary<string, string> {
			{"target_user_id",target_user_id.ToString()},
			{"permission_type",permission_type.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			CollectBookPermissionSetResponse response = MonobitEngine.MonobitJSONMapper.toObject<CollectBookPermissionSetResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// コレクション帳
	// 冊子システム：権限取得
	public void CollectBookPermissionGet(System.Action<ServerApiResult,CollectBookPermissionGetResponse.AccessPermission> dst = null) {
		// dst gets the result code together with the AccessPermission in info, so a caller can
		// check the code before using the permission.
		SendApi("collectBookPermissionGet.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			CollectBookPermissionGetResponse response = MonobitEngine.MonobitJSONMapper.toObject<CollectBookPermissionGetResponse>(json);

			if (dst != null) dst(response.result, response.info);
		});
	}


	// コレクション帳
	// 冊子システム：登録登録
	public void CollectBookRegisterPaper(int item_id,System.Action<ServerApiResult> dst = null) {
		// Sends item_id, and dst receives the result code.
		SendApi("collectBookRegisterPaper.api", new System.Collections.Generic.Dictionary<string, string> {
			{"item_id",item_id.ToString()},
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			CollectBookRegisterPaperResponse response = MonobitEngine.MonobitJSONMapper.toObject<CollectBookRegisterPaperResponse>(json);

			if (dst != null) dst(response.result);
		});
	}


	// コレクション帳
	// 冊子システム：登録済み紙吹雪取得
	public void CollectBookGetPaperResisteredId(System.Action<ServerApiResult,int> dst = null) {
		// Returns the registered item_id alongside the result code.
		SendApi("collectBookGetPaperResisteredId.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			CollectBookGetPaperResisteredIdResponse response = MonobitEngine.MonobitJSONMapper.toObject<CollectBookGetPaperResisteredIdResponse>(json);

			if (dst != null) dst(response.result, response.item_id);
		});
	}


	// メガロアタック配置
	public void MobfieldIn(System.Action<ServerApiResult,FieldMonster[]> fnc = null) {
		// Sends no parameters; fnc receives the result code and the FieldMonster array held in
		// info.
		SendApi("mobfieldIn.api", new System.Collections.Generic.Dictionary<string, string> {
		}, (rec) => {
			var json = MonobitEngine.MonobitJSONObject.parse(rec);
			MobfieldInResponse response = MonobitEngine.MonobitJSONMapper.toObject<MobfieldInResponse>(json);

			if (fnc != null) fnc(response.result, response.info);
		});
	}


}
