/*
 * Client wrappers for server calls covering official PvP teams and tournaments,
 * guild-versus-guild, weapon slot and element upgrades, equipment uneven-level commands, siege
 * alliances, guild guardians and the hair salon. Two transports are used:
 * GameCommandApi.CallCommand sends a command string with an object[] of arguments and hands back
 * reply strings, of which only tag[0] is read, while NetManager.inst.ExchangePacket sends a packet
 * built by a Create...Request helper and returns a typed response. In every case dst is called
 * only from inside the reply delegate, after the response has been turned into the caller's type,
 * so results arrive later rather than as a return value. The class keeps no shared state; OPvPTask
 * gets its own iterator object per call.
 */
using System;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using ParticleType = Net.Packet.MasterData.ParticleType;
public partial class CommonApi : CommonUtil
{
	/// <summary>
	/// Sends the command with an empty argument array and passes the deserialized list to dst.
	/// </summary>
	public static Coroutine GetCreationBonusListStart(Action<CreationBonusInfo[]> dst)
	{
		return GameCommandApi.CallCommand(delegate(string[] tag)
		{
			// tag[0] is a JSON array (JsonUtility reads no top-level array); the reply format is
			// shared with the _WaitDialog variant below.
			CreationBonusInfo[] param = Newtonsoft.Json.JsonConvert.DeserializeObject<CreationBonusInfo[]>(tag[0]);
			// If tag[0] is "[]" dst receives an empty array; if it is the JSON literal null,
			// DeserializeObject returns null and dst receives null, so callers should handle both.
			dst(param);
		}, "user.night_banner_list", new object[0]);
	}

	/// <summary>
	/// Same command and parsing as GetCreationBonusListStart, but routed through
	/// CallCommand_WaitDialog, which also receives cancel.
	/// </summary>
	public static Coroutine GetCreationBonusListStart_WaitDialog(Action<CreationBonusInfo[]> dst, Action cancel)
	{
		return GameCommandApi.CallCommand_WaitDialog(delegate(string[] tag)
		{
			// Parsing is duplicated from the plain variant; a change to the reply format must be
			// made in both delegates.
			CreationBonusInfo[] param = Newtonsoft.Json.JsonConvert.DeserializeObject<CreationBonusInfo[]>(tag[0]);
			dst(param);
		}, cancel, "user.night_banner_list", new object[0]);
	}

	/// <summary>
	/// Each helper in this file follows one pattern: build a request with the matching
	/// Create...Request, exchange it through NetManager.inst, and pass the wrapped response to dst
	/// from the reply delegate. The returned Coroutine lets callers yield until the exchange
	/// finishes.
	/// </summary>
	public static Coroutine MakeOfficialPvPTeam(Action<ServerApiResult> dst, string name, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OffisialPvPMakeTeamResponse>(delegate(OffisialPvPMakeTeamResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateOfficialPvPTeamEntryRequestPacket(name, tounNo));
	}

	/// <summary>
	/// The request is built from tounNo alone, so no on or off value is passed in from the client.
	/// </summary>
	public static Coroutine OPvPRecruitFlgOnOff(Action<ServerApiResult> dst, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OffisialPvPRecuitFlgOnOffResponse>(delegate(OffisialPvPRecuitFlgOnOffResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateOfficialPvPRecruitOnOffRequestPacket(tounNo));
	}

	/// <summary>
	/// Returns a single team built from the whole response object rather than from one field of it.
	/// </summary>
	public static Coroutine OPvPGetTeamInfo(Action<OfficialPvpTeamdata> dst, int tounNo, int teamNo)
	{
		return NetManager.inst.ExchangePacket<OffisialPvPGetTeaminfoResponse>(delegate(OffisialPvPGetTeaminfoResponse response)
		{
			// OfficialPvpTeamdata.Create has overloads for a whole response and for arrays taken
			// from responses; this call uses the whole-response form.
			OfficialPvpTeamdata param = OfficialPvpTeamdata.Create(response);
			dst(param);
		}, CreateOPvPGetTeamInfoRequest(tounNo, teamNo));
	}

	public static Coroutine OPvPGetCallForJob(Action<OfficialPvpTeamdata[]> dst, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OPvPGetCallForJobListResponse>(delegate(OPvPGetCallForJobListResponse response)
		{
			// Only response.call is converted; any other fields of the list response are dropped
			// before dst sees the data.
			OfficialPvpTeamdata[] param = OfficialPvpTeamdata.Create(response.call);
			dst(param);
		}, CreateOPvPGetCallForJobRequest(tounNo));
	}

	/// <summary>
	/// Argument order here is (teamNo, tounNo), the reverse of OPvPGetTeamInfo; keep it when
	/// calling CreateOPvPAppRequest.
	/// </summary>
	public static Coroutine OPvPApplication(Action<ServerApiResult> dst, int teamNo, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OPvPAppResponse>(delegate(OPvPAppResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateOPvPAppRequest(teamNo, tounNo));
	}

	/// <summary>
	/// Fetches the applications made to the caller's team for tournament tounNo and converts them
	/// with OfficialPvpAppData.Create.
	/// </summary>
	public static Coroutine OPvPRecApplist(Action<OfficialPvpAppData[]> dst, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OPvPappListResponse>(delegate(OPvPappListResponse response)
		{
			OfficialPvpAppData[] param = OfficialPvpAppData.Create(response.applist);
			dst(param);
		}, CreateOPvPGetAppListRequest(tounNo));
	}

	/// <summary>
	/// charNo names the applicant and res is the answer sent back; both go into the request
	/// unchanged, together with tounNo.
	/// </summary>
	public static Coroutine OPvPAppResSend(Action<ServerApiResult> dst, int charNo, int res, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OPvPAppResSendResponse>(delegate(OPvPAppResSendResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateOPvPAnsAppResultSendRequest(charNo, res, tounNo));
	}

	public static Coroutine OPvPRecAppAns(Action<OfficialPvPAppRecData> dst, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OPvPRecAppResponse>(delegate(OPvPRecAppResponse response)
		{
			// Unlike the plain ServerApiResult helpers, this wraps receive info from
			// PacketReceiveInfo.Of with the result and the team name, so dst can show which team
			// answered.
			OfficialPvPAppRecData param = new OfficialPvPAppRecData(PacketReceiveInfo.Of(response), response.result, response.team_name);
			dst(param);
		}, CreateOfficialPvPRecAppAnsRequest(tounNo));
	}

	/// <summary>
	/// Overload without teamNo; both overloads read response.mine, and they differ only in which
	/// request builder overload is called.
	/// </summary>
	public static Coroutine OPvPGetMemberinfo(Action<OfficialPvPteamMemberData[]> dst, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OPvPTeamMemberInfoResponse>(delegate(OPvPTeamMemberInfoResponse response)
		{
			OfficialPvPteamMemberData[] param = OfficialPvPteamMemberData.Create(response.mine);
			dst(param);
		}, CreateOPvPTeamMemberRequest(tounNo));
	}

	/// <summary>
	/// Same response handling as the single-argument overload; teamNo is added to the request so
	/// another team's members can be asked for.
	/// </summary>
	public static Coroutine OPvPGetMemberinfo(Action<OfficialPvPteamMemberData[]> dst, int tounNo, int teamNo)
	{
		return NetManager.inst.ExchangePacket<OPvPTeamMemberInfoResponse>(delegate(OPvPTeamMemberInfoResponse response)
		{
			OfficialPvPteamMemberData[] param = OfficialPvPteamMemberData.Create(response.mine);
			dst(param);
		}, CreateOPvPTeamMemberRequest(tounNo, teamNo));
	}

	public static Coroutine OPvPSecession(Action<ServerApiResult> dst, string teamName, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OPvPSecessionResponse>(delegate(OPvPSecessionResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateOPvPSecessionRequest(teamName, tounNo));
	}

	/// <summary>
	/// The request carries the team name, the target character's number and name, and tounNo; dst
	/// receives only the ServerApiResult.
	/// </summary>
	public static Coroutine OPvPForcedSecession(Action<ServerApiResult> dst, string teamName, int char_no, string charName, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OPvPForcedSecessionResponse>(delegate(OPvPForcedSecessionResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateOPvPForcedSecessionRequest(teamName, char_no, charName, tounNo));
	}

	public static Coroutine OPvPGetAffTable(Action<OPvPGetAffTableData> dst, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OPvPGetAffTableResponse>(delegate(OPvPGetAffTableResponse response)
		{
			// Receive info and result are bundled into OPvPGetAffTableData; no other response
			// field is read here.
			OPvPGetAffTableData param = new OPvPGetAffTableData(PacketReceiveInfo.Of(response), response.result);
			dst(param);
		}, CreateOPvPGetAffTableRequest(tounNo));
	}

	public static Coroutine OPvPFinalFirst(Action<ServerApiResult> dst, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OPvPFinalFirstResponse>(delegate(OPvPFinalFirstResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateOPvPFinalFirstRequest(tounNo));
	}

	/// <summary>
	/// Starts the iterator from OPvPTask on the static StartCoroutine, so the returned Coroutine
	/// tracks that iterator until it ends.
	/// </summary>
	public static Coroutine OPvPOvservStart(Action<bool> dst, long room_uid, int team_no)
	{
		return StartCoroutine(OPvPTask(dst, room_uid, team_no));
	}

	[DebuggerHidden]
	public static IEnumerator OPvPTask(Action<bool> dst, long room_uid, int team_no)
	{
		CommonApi.OPvPTaskIterator iterator = new CommonApi.OPvPTaskIterator();
		iterator.room_uid = room_uid;
		iterator.dst = dst;
		iterator.team_no = team_no;
		return iterator;
	}

	/// <summary>
	/// Converts response.friend_teams with the array overload of OfficialPvpTeamdata.Create.
	/// </summary>
	public static Coroutine OPvPFriendTeaminfo(Action<OfficialPvpTeamdata[]> dst, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OPvPFriendTeamInfoResponse>(delegate(OPvPFriendTeamInfoResponse response)
		{
			OfficialPvpTeamdata[] param = OfficialPvpTeamdata.Create(response.friend_teams);
			dst(param);
		}, CreateOPvPFriendTeamInfoRequest(tounNo));
	}

	public static Coroutine OGvGMake(Action<ServerApiResult> dst, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OGvGMakeResponse>(delegate(OGvGMakeResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateOGvGMakeRequest(tounNo));
	}

	/// <summary>
	/// Guild-versus-guild counterpart of OPvPGetAffTable, built the same way from receive info and
	/// result.
	/// </summary>
	public static Coroutine OGvGGetAffTable(Action<OGvGGetAffTableData> dst, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OGvGGetAffTableResponse>(delegate(OGvGGetAffTableResponse response)
		{
			OGvGGetAffTableData param = new OGvGGetAffTableData(PacketReceiveInfo.Of(response), response.result);
			dst(param);
		}, CreateOGvGGetAffTableRequest(tounNo));
	}

	/// <summary>
	/// Guild data comes back in the same OfficialPvpTeamdata type used for PvP teams, built from
	/// the whole response.
	/// </summary>
	public static Coroutine OGvGGetGuild(Action<OfficialPvpTeamdata> dst, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OGvGGetGuildResponse>(delegate(OGvGGetGuildResponse response)
		{
			OfficialPvpTeamdata param = OfficialPvpTeamdata.Create(response);
			dst(param);
		}, CreateOGvGGetGuildRequest(tounNo));
	}

	/// <summary>
	/// TournamentData.Create reads the whole response; tounNo and team_no pick the tournament and
	/// the team whose next match is wanted.
	/// </summary>
	public static Coroutine OTPvPGetNextBattleInfo(Action<TournamentData> dst, int tounNo, int team_no)
	{
		return NetManager.inst.ExchangePacket<OTPvPGetNextBattleInfoResponse>(delegate(OTPvPGetNextBattleInfoResponse response)
		{
			TournamentData param = TournamentData.Create(response);
			dst(param);
		}, CreateOTPvPGetNextBattleInfoRequest(tounNo, team_no));
	}

	/// <summary>
	/// Passes response.list to dst as is, with no conversion, so dst gets the raw BattleInfo array
	/// type from the response class.
	/// </summary>
	public static Coroutine OTPvPGetNextBattleInfoOutSide(Action<OTPvPGetBattleInfoListResponse.BattleInfo[]> dst, int tounNo)
	{
		return NetManager.inst.ExchangePacket<OTPvPGetBattleInfoListResponse>(delegate(OTPvPGetBattleInfoListResponse response)
		{
			OTPvPGetBattleInfoListResponse.BattleInfo[] param = response.list;
			dst(param);
		}, CreateOTPvPGetNextBattleInfoRequestTeamOutside(tounNo));
	}

	/// <summary>
	/// All four item numbers go into one request, so installing a slot item and removing items
	/// happen in a single exchange.
	/// </summary>
	public static Coroutine WeaponSlotInstalling(Action<ServerApiResult> dst, long weapon_uid, int insitem_no, int removeitem_no, int remove_slotitem_no)
	{
		return NetManager.inst.ExchangePacket<WeaponSlotInstallingResponse>(delegate(WeaponSlotInstallingResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateWeaponSlotInstallingRequest(weapon_uid, insitem_no, removeitem_no, remove_slotitem_no));
	}

	/// <summary>
	/// slot_unlock_item_no is the item spent to unlock a slot on the weapon identified by
	/// weapon_uid.
	/// </summary>
	public static Coroutine WeaponSlotLockRelease(Action<ServerApiResult> dst, long weapon_uid, int slot_unlock_item_no)
	{
		return NetManager.inst.ExchangePacket<WeaponSlotLockReleaseResponse>(delegate(WeaponSlotLockReleaseResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateWeaponSlotLockReleaseRequest(weapon_uid, slot_unlock_item_no));
	}

	/// <summary>
	/// WeaponElementAdd and WeaponElementStr take the same arguments and differ only in request and
	/// response types.
	/// </summary>
	public static Coroutine WeaponElementAdd(Action<ServerApiResult> dst, long weapon_uid, int insitem_no)
	{
		return NetManager.inst.ExchangePacket<WeaponElementAddResponse>(delegate(WeaponElementAddResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateWeaponElementAddRequest(weapon_uid, insitem_no));
	}

	public static Coroutine WeaponElementStr(Action<ServerApiResult> dst, long weapon_uid, int insitem_no)
	{
		return NetManager.inst.ExchangePacket<WeaponElementStrResponse>(delegate(WeaponElementStrResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateWeaponElementStrRequest(weapon_uid, insitem_no));
	}

	/// <summary>
	/// Uses the command transport: the arguments array holds just item_uid, and the reply's tag[0]
	/// is parsed with PServerApiResult.Parse.
	/// </summary>
	public static Coroutine ReleaseEquipingLevelStart(Action<ServerApiResult> dst, long item_uid)
	{
		return GameCommandApi.CallCommand(delegate(string[] tag)
		{
			ServerApiResult param = PServerApiResult.Parse(tag[0]);
			dst(param);
		}, "user.release_uneven_lv", new object[]
		{
			item_uid
		});
	}

	/// <summary>
	/// Separate command name from the single-argument overload; here the arguments array is
	/// {item_uid, cost_item_no}, so the server also receives the item to spend.
	/// </summary>
	public static Coroutine ReleaseEquipingLevelStart(Action<ServerApiResult> dst, long item_uid, int cost_item_no)
	{
		return GameCommandApi.CallCommand(delegate(string[] tag)
		{
			ServerApiResult param = PServerApiResult.Parse(tag[0]);
			dst(param);
		}, "user.release_uneven_lv_with_item", new object[]
		{
			item_uid,
			cost_item_no
		});
	}

	/// <summary>
	/// The enum is cast to int before sending; for example a UnevenType member whose underlying
	/// value is 3 goes out as 3, so renumbering the enum changes what the server receives.
	/// </summary>
	public static Coroutine ChangeUnevenTypeStart(Action<ServerApiResult> dst, long item_uid, UnevenType new_type)
	{
		return GameCommandApi.CallCommand(delegate(string[] tag)
		{
			ServerApiResult param = PServerApiResult.Parse(tag[0]);
			dst(param);
		}, "user.reselect_uneven", new object[]
		{
			item_uid,
			(int)new_type
		});
	}

	/// <summary>
	/// Siege alliance helpers take no tournament number; the request builders for this call and the
	/// recruit toggle take no arguments at all.
	/// </summary>
	public static Coroutine SiegeMakeAlliance(Action<ServerApiResult> dst)
	{
		return NetManager.inst.ExchangePacket<SiegeMakeAllianceResponse>(delegate(SiegeMakeAllianceResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateSiegeMakeAllianceRequest());
	}

	public static Coroutine SiegeRecuitFlgOnOff(Action<ServerApiResult> dst)
	{
		return NetManager.inst.ExchangePacket<SiegeRecuitFlgOnOffResponse>(delegate(SiegeRecuitFlgOnOffResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateSiegeRecuitFlgOnOffRequest());
	}

	public static Coroutine SiegeGetCallForJobList(Action<AllianceData[]> dst)
	{
		return NetManager.inst.ExchangePacket<SiegeGetCallForJobListResponse>(delegate(SiegeGetCallForJobListResponse response)
		{
			AllianceData[] param = AllianceData.Create(response.list);
			dst(param);
		}, CreateSiegeGetCallForJobListRequest());
	}

	/// <summary>
	/// Same reply handling as SiegeGetCallForJobList; guild_name is the only thing added to the
	/// request.
	/// </summary>
	public static Coroutine SiegeGetCallForJobListFromName(Action<AllianceData[]> dst, string guild_name)
	{
		return NetManager.inst.ExchangePacket<SiegeGetCallForJobListFromNameResponse>(delegate(SiegeGetCallForJobListFromNameResponse response)
		{
			AllianceData[] param = AllianceData.Create(response.list);
			dst(param);
		}, CreateSiegeGetCallForJobListFromNameRequest(guild_name));
	}

	/// <summary>
	/// Single-alliance form of AllianceData.Create, applied to the whole response.
	/// </summary>
	public static Coroutine SiegeGetAllianceInfo(Action<AllianceData> dst, int alli_no)
	{
		return NetManager.inst.ExchangePacket<SiegeGetAllianceInfoResponse>(delegate(SiegeGetAllianceInfoResponse response)
		{
			AllianceData param = AllianceData.Create(response);
			dst(param);
		}, CreateSiegeGetAllianceInfoRequest(alli_no));
	}

	public static Coroutine SiegeSendApp(Action<ServerApiResult> dst, int alliance_no)
	{
		return NetManager.inst.ExchangePacket<SiegeSendAppResponse>(delegate(SiegeSendAppResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateSiegeSendAppRequest(alliance_no));
	}

	public static Coroutine SiegeGetAppList(Action<AllianceData[]> dst)
	{
		return NetManager.inst.ExchangePacket<SiegeGetAppListResponse>(delegate(SiegeGetAppListResponse response)
		{
			AllianceData[] param = AllianceData.Create(response.list);
			dst(param);
		}, CreateSiegeGetAppListRequest());
	}

	/// <summary>
	/// ans is the answer to an application and to_guild_no the guild it is sent to; the order (ans,
	/// to_guild_no) is kept in the request call.
	/// </summary>
	public static Coroutine SiegeAnsAppRes(Action<ServerApiResult> dst, int ans, int to_guild_no)
	{
		return NetManager.inst.ExchangePacket<SiegeAnsAppResResponse>(delegate(SiegeAnsAppResResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateSiegeAnsAppResRequest(ans, to_guild_no));
	}

	public static Coroutine SiegeRecAppAns(Action<AllianceApp> dst)
	{
		return NetManager.inst.ExchangePacket<SiegeRecAppAnsResponse>(delegate(SiegeRecAppAnsResponse response)
		{
			// Wraps receive info, the result and response.alli_name in AllianceApp, mirroring
			// OPvPRecAppAns for alliances.
			AllianceApp param = new AllianceApp(PacketReceiveInfo.Of(response), response.result, response.alli_name);
			dst(param);
		}, CreateSiegeRecAppAnsRequest());
	}

	public static Coroutine SiegeGetAllianceGuild(Action<AllianceData[]> dst, int alli_no)
	{
		return NetManager.inst.ExchangePacket<SiegeGetAllianceGuildResponse>(delegate(SiegeGetAllianceGuildResponse response)
		{
			AllianceData[] param = AllianceData.Create(response.list);
			dst(param);
		}, CreateSiegeGetAllianceGuildRequest(alli_no));
	}

	/// <summary>
	/// Sends both guild_no and alli_no, so the request names the guild and the alliance it leaves.
	/// </summary>
	public static Coroutine SiegeAllianceRelease(Action<ServerApiResult> dst, int guild_no, int alli_no)
	{
		return NetManager.inst.ExchangePacket<SiegeAllianceReleaseResponse>(delegate(SiegeAllianceReleaseResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateSiegeAllianceReleaseRequest(guild_no, alli_no));
	}

	/// <summary>
	/// item_no and amout describe the items handed over, and guardian_no the guardian that receives
	/// them.
	/// </summary>
	public static Coroutine GuildGuardianDelive(Action<ServerApiResult> dst, int item_no, int amout, int guardian_no)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianDeliveResponse>(delegate(GuildGuardianDeliveResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateGuildGuardianDeliveRequest(item_no, amout, guardian_no));
	}

	public static Coroutine GuildGuardianGetDelive(Action<GuardianDeliveData[]> dst)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianGetDeliveResponse>(delegate(GuildGuardianGetDeliveResponse response)
		{
			GuardianDeliveData[] param = GuardianDeliveData.Create(response.list);
			dst(param);
		}, CreateGuildGuardianGetDeliveRequest());
	}

	public static Coroutine GuildGuardianGet(Action<GuardianGetData> dst, int guardian_no)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianGetResponse>(delegate(GuildGuardianGetResponse response)
		{
			// Bundles response.new_guardian with receive info and result in GuardianGetData, so
			// dst can read the newly obtained guardian.
			GuardianGetData param = new GuardianGetData(PacketReceiveInfo.Of(response), response.result, response.new_guardian);
			dst(param);
		}, CreateGuildGuardianGetRequest(guardian_no));
	}

	public static Coroutine GuildGuardianGetInfo(Action<GuardianData[]> dst)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianGetInfoResponse>(delegate(GuildGuardianGetInfoResponse response)
		{
			GuardianData[] param = GuardianData.Create(response.list);
			dst(param);
		}, CreateGuildGuardianGetInfoRequest());
	}

	/// <summary>
	/// uid identifies one owned guardian; the level-up, change, release and rebirth helpers below
	/// all key on it.
	/// </summary>
	public static Coroutine GuildGuardianLvUp(Action<ServerApiResult> dst, long uid)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianLvUpResponse>(delegate(GuildGuardianLvUpResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateGuildGuardianLvUpRequest(uid));
	}

	/// <summary>
	/// The six stat values are passed straight to the request in the order mhp, atk, matk, def,
	/// mdef, cri; GuildGuardianStUpConfirm takes the same order.
	/// </summary>
	public static Coroutine GuildGuardianStUp(Action<ServerApiResult> dst, long uid, int mhp, int atk, int matk, int def, int mdef, int cri)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianStUpResponse>(delegate(GuildGuardianStUpResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateGuildGuardianStUpRequest(uid, mhp, atk, matk, def, mdef, cri));
	}

	public static Coroutine GuildGuardianStUpConfirm(Action<ServerApiResult, string> dst, long uid, int mhp, int atk, int matk, int def, int mdef, int cri)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianStUpConfirmResponse>(delegate(GuildGuardianStUpConfirmResponse response)
		{
			ServerApiResult arg = response.result;
			// Besides the result, dst receives response.stUpData as a string, so this confirm step
			// can return data that the plain stat-up call does not.
			dst(arg, response.stUpData);
		}, CreateGuildGuardianStUpConfirmRequest(uid, mhp, atk, matk, def, mdef, cri));
	}

	/// <summary>
	/// The item count sent is item_no.Length; amout is not measured here, so it has to line up with
	/// item_no index by index. With item_no {101, 102}, the count is 2.
	/// </summary>
	public static Coroutine GuildGuardianFacilityUp(Action<ServerApiResult> dst, int[] item_no, int[] amout)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianFacilityUpResponse>(delegate(GuildGuardianFacilityUpResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateGuildGuardianFacilityUpRequest(item_no.Length, item_no, amout));
	}

	/// <summary>
	/// Overload that adds a type array per item; the count still comes only from item_no.Length.
	/// </summary>
	public static Coroutine GuildGuardianFacilityUp(Action<ServerApiResult> dst, int[] item_no, int[] amout, int[] type)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianFacilityUpResponse>(delegate(GuildGuardianFacilityUpResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateGuildGuardianFacilityUpRequest(item_no.Length, item_no, amout, type));
	}

	/// <summary>
	/// Converts response.list with FacilityData.Create and hands the array to dst.
	/// </summary>
	public static Coroutine GuildGuardianGetFacilityInfo(Action<FacilityData[]> dst)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianGetFacilityInfoResponse>(delegate(GuildGuardianGetFacilityInfoResponse response)
		{
			FacilityData[] param = FacilityData.Create(response.list);
			dst(param);
		}, CreateGuildGuardianGetFacilityInfoRequest());
	}

	public static Coroutine GuildGuardianChange(Action<ServerApiResult> dst, long uid)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianChangeResponse>(delegate(GuildGuardianChangeResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateGuildGuardianChangeRequest(uid));
	}

	public static Coroutine GuildGuardianRelease(Action<ServerApiResult> dst, long uid)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianReleaseResponse>(delegate(GuildGuardianReleaseResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateGuildGuardianReleaseRequest(uid));
	}

	/// <summary>
	/// obj_id is passed with uid to the rebirth request; dst only receives the ServerApiResult.
	/// </summary>
	public static Coroutine GuildGuardianRebirth(Action<ServerApiResult> dst, long uid, int obj_id)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianRebirthResponse>(delegate(GuildGuardianRebirthResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateGuildGuardianRebirthRequest(uid, obj_id));
	}

	/// <summary>
	/// Lists the guardians of one alliance, chosen by alliance_no, using the same
	/// GuardianData.Create conversion as GuildGuardianGetInfo.
	/// </summary>
	public static Coroutine GuildGuardianGetInfoLAlli(Action<GuardianData[]> dst, int alliance_no)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianGetInfoLAlliResponse>(delegate(GuildGuardianGetInfoLAlliResponse response)
		{
			GuardianData[] param = GuardianData.Create(response.list);
			dst(param);
		}, CreateGuildGuardianGetInfoLAlliRequest(alliance_no));
	}

	/// <summary>
	/// Variant with no alliance number; the request builder takes no arguments and the reply list
	/// is converted the same way.
	/// </summary>
	public static Coroutine GuildGuardianGetInfoLAllAlli(Action<GuardianData[]> dst)
	{
		return NetManager.inst.ExchangePacket<GuildGuardianGetInfoLAllAllianceResponse>(delegate(GuildGuardianGetInfoLAllAllianceResponse response)
		{
			GuardianData[] param = GuardianData.Create(response.list);
			dst(param);
		}, CreateGuildGuardianGetInfoLAllAllianceRequest());
	}

	public static Coroutine HairSalonStart(Action<HairSalonStartResponse.Lineup> dst)
	{
		return null;
	}

	/// <summary>
	/// hairType, hairColor, skinColor and faceType go into the request with their narrow types
	/// unchanged, and the fifth builder argument is fixed at false, so callers cannot set it.
	/// </summary>
	public static Coroutine HairSalonModify(Action<ServerApiResult> dst, ushort hairType, byte hairColor, byte skinColor, short faceType)
	{
		return NetManager.inst.ExchangePacket<HairSalonModifyResponse>(delegate(HairSalonModifyResponse response)
		{
			ServerApiResult param = response.result;
			dst(param);
		}, CreateHairSalonModifyRequest(hairType, hairColor, skinColor, faceType, false));
	}
}
