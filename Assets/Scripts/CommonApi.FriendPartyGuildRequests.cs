/*
 * Wraps requests to the server through NetManager.inst for friends, parties, creation, item
 * buildup and guilds, and hands the decoded response fields to a caller-supplied dst delegate.
 * Most methods build one request packet and pass it to ExchangePacket with a lambda that picks
 * fields out of the typed response and forwards them to dst. Some methods register a
 * SubscribePacket handler first and only then send the request, so the handler is in place before
 * the reply can arrive. The IEnumerator methods yield each NetManager result in order for whoever
 * drives them, while the void methods make the call and return without yielding it.
 */
using System.Collections;
using System.Collections.Generic;
//ばらばらになってるサーバとのApiを一緒にする公開用共通窓口的クラス
//引数ガバガバなので、合ってるか調べてから使いましょう
public partial class CommonApi : CommonUtil
{
    //単発
    public IEnumerator<object> GetFriendSetting(HostAndPort? connectTo, KpiEventRequest.KpiType kpi_type, System.Action<bool> dst)
    {
        // The flag starts false and only changes if StartAuth invokes its callback with a GM flag,
        // so dst sees false when that callback never runs.
        bool gmFlag = false;
        // The body ends with break after EndAuth, so it makes one pass and dst is called once
        // afterwards.
        while (true)
        {
            // With a host given, authentication is pointed at that single HostAndPort; without
            // one, StartAuth is called with no target list.
            if (connectTo.HasValue)
            {
                yield return NetManager.inst.StartAuth((int temp_result, bool temp_gmFlag) => gmFlag = temp_gmFlag, new HostAndPort[] { connectTo.Value });
            }
            else
            {
                yield return NetManager.inst.StartAuth((int temp_result, bool temp_gmFlag) => gmFlag = temp_gmFlag);
            }

            // The KPI response handler is empty, so the exchange only delivers the event and
            // nothing from the reply is kept.
            yield return NetManager.inst.ExchangePacket<KpiEventRespons>((packet)=> { }, new KpiEventRequest(kpi_type));

            // EndAuth closes the session opened above, and it runs before dst so the callback
            // fires after authentication has ended.
            NetManager.inst.EndAuth();
            break;
        }
        dst(gmFlag);
        yield break;
    }
    //単発
    public IEnumerator  GetFriendSetting_Simple(HostAndPort? connectTo, KpiEventRequest.KpiType kpi_type)
    {
        // Authenticates with StartAuth's defaults, sends the KPI event, then ends authentication,
        // reporting nothing back to the caller.
        yield return NetManager.inst.StartAuth();
        yield return NetManager.inst.ExchangePacket<KpiEventRespons>((packet) => { }, new KpiEventRequest(kpi_type));

        NetManager.inst.EndAuth();

    }
    //単発
    public IEnumerator GetFriendSetting_Simple2(HostAndPort? connectTo, KpiEventRequest.KpiType kpi_type)
    {
        // Sends the KPI event with no StartAuth or EndAuth around it, so the session is left in
        // whatever state the caller has it.
        yield return NetManager.inst.ExchangePacket<KpiEventRespons>((packet) => { }, new KpiEventRequest(kpi_type));

    }
    #region party

	//単発
	public IEnumerator SetPartySettingRequest(PARTY_DIVISION partyDivision, bool isShareExp, bool isLevelSync, System.Action<ServerApiResult> dst)
	{
		// Only the result code reaches dst; the sent settings are not echoed back.
		yield return NetManager.inst.ExchangePacket<SetPartySettingRespons>(response => dst(response.result), new SetPartySettingRequest(partyDivision, isShareExp, isLevelSync));
	}
	//単発
	public IEnumerator GetPartySettingRequest(System.Action<ServerApiResult, bool, bool> dst)
	{
		// dst receives the result, then the share-experience flag, then the level-sync flag, in
		// that order.
		yield return NetManager.inst.ExchangePacket<GetPartySettingRespons>(response => dst(response.Result, response.IsShareExp, response.IsLevelSync), new GetPartySettingRequest());
	}
	//フリンジャー
	public static IEnumerator<object> FriendAskRequest(int charactor_no, System.Action<ServerApiResult, bool> dst)
	{
		// The subscription is registered before the request is sent, and its filter matches
		// charactor_no, so replies about other characters do not reach dst.
		yield return NetManager.inst.SubscribePacket<FriendAskRespons>(
			delegate(FriendAskRespons response)
			{
				dst(response.result, response.userResult);
			},
			(FriendAskRespons response) => response.charactor_no == charactor_no,
			0f
			);
		// This exchange has no handler of its own; the reply is handled by the subscription above,
		// which is why the subscription must be registered first.
		yield return NetManager.inst.ExchangePacket<FriendAskRespons>(new FriendAskRequest(charactor_no), 30f);
		yield break;
	}
	//単発
	public static IEnumerator FriendAnswerRequest(bool accept, System.Action<ServerApiResult> dst)
	{
		yield return NetManager.inst.ExchangePacket<FriendAnswerRespons>(response => dst(response.result), new FriendAnswerRequest(accept));
		yield break;
	}
	//単発
	public static IEnumerator FriendDelRequest(int charactor_no, System.Action<ServerApiResult> dst)
	{
		yield return NetManager.inst.ExchangePacket<FriendDelRespons>(response => dst(response.result), new FriendDelRequest(charactor_no));
		yield break;
	}
	//単発
	public static IEnumerator FriendInfoRequest(System.Action<FriendInfo[]> dst)
	{
		yield return NetManager.inst.ExchangePacket<FriendInfoResponsePacket>(response => dst(response.infoS), new FriendInfoRequestPacket());
		yield break;
	}
	//フリンジャー
	public static IEnumerator<object> FriendPromptedSubscribe(System.Action<FriendPromptRespons> dst)
	{
		// The handler is unfiltered and sees every response, so the type test below picks out
		// FriendPromptRespons and ignores all other packets.
		yield return NetManager.inst.SubscribePacket(delegate(PacketType paketType, ResponsePacket packet)
		{
			if (packet is FriendPromptRespons)
			{
				dst((FriendPromptRespons)packet);
			}
		});
		yield break;
	}
    //フリンジャー

	public static IEnumerator<object> PartyInviteAskRequest(int charactor_no, System.Action<ServerApiResult, bool> dst)
	{
		// Same subscribe-then-send order as the friend ask: the filter matches charactor_no so
		// only this character's invite reply reaches dst.
		yield return NetManager.inst.SubscribePacket<PartyInviteAskRespons>(
			delegate(PartyInviteAskRespons response)
			{
				dst(response.result, response.userResult);
			}, 
			(PartyInviteAskRespons response) => response.charactor_no == charactor_no,
			0f
			);
		// Sent only after the filtered subscription exists; the reply is routed to dst by that
		// subscription.
		yield return NetManager.inst.ExchangePacket<PartyInviteAskRespons>(new PartyInviteAskRequest(charactor_no), 30f);
		yield break;
	}
	//単発
	public static IEnumerator PartyInviteAnswerRequest(bool accept, System.Action<ServerApiResult> dst)
	{
		yield return NetManager.inst.ExchangePacket<PartyInviteAnswerRespons>(response => dst(response.result), new PartyInviteAnswerRequest(accept));
		yield break;
	}
	//単発
	public	void PartyInfoRequest(System.Action<PartyMemberInfo[], PartyMemberInfo> dst)
	{
		// Not an iterator, so nothing is yielded; dst receives the member array and the leader as
		// separate arguments.
		NetManager.inst.ExchangePacket<PartyInfoResponse>(response => dst(response.memberInfoS, response.leaderInfo), new PartyInfoRequest());
	}
	//単発
	public	void PartyInfoRequest_ext(System.Action<PartyMemberInfo[], PartyMemberInfo, bool> dst)
	{
		// party_type is reduced to a bool: 1 gives true and any other value gives false.
		NetManager.inst.ExchangePacket<PartyInfoResponse>(response => dst(response.memberInfoS, response.leaderInfo, response.party_type == 1), new PartyInfoRequest());
	}
	//単発
	public	void PartyInfoRequest_ext2(System.Action<PartyMemberInfo[], PartyMemberInfo, bool, long> dst)
	{
		// Same as the previous variant, with party_id added as a fourth argument.
		NetManager.inst.ExchangePacket<PartyInfoResponse>(response => dst(response.memberInfoS, response.leaderInfo, response.party_type == 1, response.party_id), new PartyInfoRequest());
	}
	//単発
	public static IEnumerator PartyInfoFromPartyNoRequest(long party_id, System.Action<ServerApiResult, List<PartyInfoFromPartyNoResponse.MemberInfo>> dst)
	{
		// Looks up a party by id and passes the result code and member list to dst.
		yield return NetManager.inst.ExchangePacket<PartyInfoFromPartyNoResponse>(response => dst(response.Result, response.MemberInfos), new PartyInfoFromPartyNoRequest(party_id));
		yield break;
	}
	//フリンジャー
	public static IEnumerator<object> PartyInvitePromptedSubscribe(System.Action<PartyInvitePromptRespons> dst)
	{
		// Unfiltered subscription that forwards only PartyInvitePromptRespons packets to dst and
		// drops everything else.
		yield return NetManager.inst.SubscribePacket(delegate(PacketType paketType, ResponsePacket packet)
		{
			if (packet is PartyInvitePromptRespons)
			{
				dst((PartyInvitePromptRespons)packet);
			}
		});
		yield break;
	}
	//単発
	public static IEnumerator PartyLevelSyncInfoRequest(System.Action<ServerApiResult, bool> dst)
	{
		// dst receives the result code and IsStatusCorrect for the caller's own party state.
		yield return NetManager.inst.ExchangePacket<PartyLevelSyncInfoResponse>(response => dst(response.Result, response.IsStatusCorrect), new PartyLevelSyncInfoRequest());
		yield break;
	}
	//単発
	public static IEnumerator PartyLevelSyncInfoCharaRequest(int character_no, System.Action<ServerApiResult, bool> dst)
	{
		// Same check as above, but for the character given by character_no.
		yield return NetManager.inst.ExchangePacket<PartyLevelSyncInfoCharaResponse>(response => dst(response.Result, response.IsStatusCorrect), new PartyLevelSyncInfoCharaRequest(character_no));
		yield break;
	}
	//単発
	public static IEnumerator ItemBuildupSend(byte item_box_type, int equipment_no, int material_no, System.Action<ServerApiResult, int> dst)
	{
		// dst receives the result code and the buildup value from the reply.
		yield return NetManager.inst.ExchangePacket<ItemBuildupRespons>(response => dst(response.result, response.buildup_value), new ItemBuildupRequest(item_box_type, equipment_no, material_no));
		yield break;
	}
	//単発
	public static IEnumerator ItemBuildup2Send(byte item_box_type, int equipment_no, int material_no, System.Action<ServerApiResult, int, ItemBuildup2Respons.SUCCESS_CODE> dst)
	{
		// Like ItemBuildupSend, and also passes success_code as a third argument.
		yield return NetManager.inst.ExchangePacket<ItemBuildup2Respons>(response => dst(response.result, response.buildup_value, response.success_code), new ItemBuildup2Request(item_box_type, equipment_no, material_no));
		yield break;
	}
	#endregion party
	#region creating
	//フリンジャー
	public static IEnumerator<object> CreatePartySend(ushort creation_no, System.Action<CreationResponsePacket> dst)
	{
		// The subscription has no filter, so every CreationResponsePacket that arrives is handed
		// whole to dst; the request then goes out through NonblockPacket.
		yield return NetManager.inst.SubscribePacket<CreationResponsePacket>(response => dst(response));
		yield return NetManager.inst.NonblockPacket(new CreatePartyRequestPacket());
		yield break;
	}
	//単発
	public static IEnumerator CreateGetListSend(System.Action<CreationListResponsePacket> dst)
	{
		yield return NetManager.inst.ExchangePacket<CreationListResponsePacket>(response => dst(response), new CreateGetListRequestPacket());
		yield break;
	}
	//単発
	public static IEnumerator CreateObjectSend(CreationRequestObject request, System.Action<CreationResponsePacket> dst)
	{
		// The caller-built request object is sent as given, after the response subscription is in
		// place.
		yield return NetManager.inst.SubscribePacket<CreationResponsePacket>(response => dst(response));
		yield return NetManager.inst.NonblockPacket(request);
		yield break;
	}
	//単発
	public static IEnumerator CreateExecAddSend(ushort creation_no, ushort exec_user_slot, ushort need_user_slot, ushort delay_progress, ushort select_random_weapon_idx, byte result_code_set_numerator, System.Action<CreationResponsePacket> dst)
	{
		yield return NetManager.inst.SubscribePacket<CreationResponsePacket>(response => dst(response));
		// The six arguments go into the packet constructor in the order received.
		yield return NetManager.inst.NonblockPacket(new CreateExecAddRequestPacket(creation_no, exec_user_slot, need_user_slot, delay_progress, select_random_weapon_idx, result_code_set_numerator));
		yield break;
	}
	//単発
	public static IEnumerator CreateUserQuitSend(ushort creation_no, sbyte force_value, System.Action<CreationResponsePacket> dst)
	{
		yield return NetManager.inst.SubscribePacket<CreationResponsePacket>(response => dst(response));
		// force_value is passed through unchanged as a signed byte.
		yield return NetManager.inst.NonblockPacket(new CreateUserQuitRequestPacket(creation_no, force_value));
		yield break;
	}
	//単発
	public static IEnumerator CreateUserPermissionSend(ushort creation_no, byte permission_value, System.Action<CreationResponsePacket> dst)
	{
		yield return NetManager.inst.SubscribePacket<CreationResponsePacket>(response => dst(response));
		// Registers the response subscription first, then sends the permission value for this
		// creation_no.
		yield return NetManager.inst.NonblockPacket(new CreateUserPermissionRequestPacket(creation_no, permission_value));
		yield break;
	}
	#endregion creating
	#region Guild
	//単発
	public	void GuildCreateRequest(string name, string comment, byte icon_id, System.Action<ServerApiResult> dst)
	{
		// dst receives only the result code from the guild-creation reply.
		NetManager.inst.ExchangePacket<GuildCreateRespons>(response => dst(response.result), new GuildCreateRequest(name, comment, icon_id));
	}
	//単発
	public	void GuildDeleteRequest(long guild_no, System.Action<ServerApiResult> dst)
	{
		NetManager.inst.ExchangePacket<GuildDeleteRespons>(response => dst(response.result), new GuildDeleteRequest(guild_no));
	}
	//単発
	public	void GuildInfoSetRequest_1(long guild_no, string name, string comment, System.Action<ServerApiResult> dst)
	{
		// This overload of GuildInfoSetRequest carries name and comment; the icon is set by the _2
		// variant.
		NetManager.inst.ExchangePacket<GuildInfoSetRespons>(response => dst(response.result), new GuildInfoSetRequest(guild_no, name, comment));
	}
	//単発
	public	void GuildInfoSetRequest_2(long guild_no, byte icon_id, System.Action<ServerApiResult> dst)
	{
		NetManager.inst.ExchangePacket<GuildInfoSetRespons>(response => dst(response.result), new GuildInfoSetRequest(guild_no, icon_id));
	}
	//単発
	public	void GuildInfoGetRequest(long guild_no, System.Action<GuildInfo, GuildMemberInfo[]> dst)
	{
		// dst receives the guild info and member array from one reply.
		NetManager.inst.ExchangePacket<GuildInfoGetRespons>(response => dst(response.info, response.member_infoS), new GuildInfoGetRequest(guild_no));
	}
	//単発
	public	void GuildMemberAddRequest(long guild_no, int character_no, System.Action<ServerApiResult> dst)
	{
		NetManager.inst.ExchangePacket<GuildMemberAddRespons>(response => dst(response.result), new GuildMemberAddRequest(guild_no, character_no));
	}
	//単発
	public	void GuildMemberRemoveRequest(long guild_no, int character_no, System.Action<ServerApiResult> dst)
	{
		NetManager.inst.ExchangePacket<GuildMemberRemoveRespons>(response => dst(response.result), new GuildMemberRemoveRequest(guild_no, character_no));
	}
	//単発
	public	void GuildPermissionGetRequest(long guild_no, int character_no, System.Action<int, bool, bool> dst)
	{
		// dst receives guild_no as an int, then the scout and garage permission flags, in that
		// order.
		NetManager.inst.ExchangePacket<GuildPermissionGetRespons>(response => dst(response.guild_no, response.permission_scout, response.permission_garage), new GuildPermissionGetRequest(guild_no, character_no));
	}
	//単発
    public	void GuildPermissionSetRequest_1(long guild_no, int character_no, bool permission_scout, System.Action<ServerApiResult> dst)
	{
		NetManager.inst.ExchangePacket<GuildPermissionSetRespons>(response => dst(response.result), new GuildPermissionSetRequest(guild_no, character_no, permission_scout));
	}
	//単発
	public	void GuildApplicationGetRequest(System.Action<bool, int, bool?> dst)
	{
        // last_result is a nullable bool, so dst can receive null as well as true or false.
        NetManager.inst.ExchangePacket<GuildApplicationGetRespons>(response => dst(response.enable, response.guild_no, response.last_result), new GuildApplicationGetRequest());
	}
	//単発
	public	void GuildApplicationSetRequest(int guild_no, System.Action<ServerApiResult> dst)
	{
		NetManager.inst.ExchangePacket<GuildApplicationSetRespons>(response => dst(response.result), new GuildApplicationSetRequest(guild_no));
	}
	//単発
	public	void GuildApllicationListRequest(long guild_no, System.Action<GuildApplicationListRespons.GuildApplicationInfo[]> dst)
	{
		NetManager.inst.ExchangePacket<GuildApplicationListRespons>(response => dst(response.infoS), new GuildApplicationListRequest(guild_no));
	}
	//単発
	public	void GuildRecruitSetRequest(byte amount, short lv_min, short lv_max, string message, byte want_class, System.Action<ServerApiResult> dst)
	{
		// The arguments go into the packet in order, with want_class last.
		NetManager.inst.ExchangePacket<GuildRecruitSetRespons>(response => dst(response.result), new GuildRecruitSetRequest(amount, lv_min, lv_max, message,want_class));

	}
	//単発
	public	void GuildApplicationRefuseRequest(long guild_no, int character_no, string comment, System.Action<ServerApiResult> dst)
	{
		NetManager.inst.ExchangePacket<GuildApplicationRefuseRespons>(response => dst(response.result), new GuildApplicationRefuseRequest(guild_no, character_no, comment));
	}
	//単発
	public	void GuildRecruitGetRequest(System.Action<GuildAsyncRecruitExec.RecruitData> dst)
	{
		// The reply's fields are packed into a new RecruitData, with policy passed as its last
		// argument, before dst is called.
		NetManager.inst.ExchangePacket<GuildRecruitGetRespons>(response => dst(new GuildAsyncRecruitExec.RecruitData(response.amount, response.lv_min, response.lv_max, response.message, response.policy)), new GuildRecruitGetRequest());
	}
	//単発
	public	void GuildRecruitListRequest(System.Action<GuildRecruitListRespons.GuildRecruitInfo[], bool> dst)
	{
		// Overload with no area; the one below adds an area byte to the request. Both pass the
		// info array and exist_next to dst.
		NetManager.inst.ExchangePacket<GuildRecruitListRespons>(response => dst(response.infoS, response.exist_next), new GuildRecruitListRequest());
	}
	//単発
	public	void GuildRecruitListRequest(byte area, System.Action<GuildRecruitListRespons.GuildRecruitInfo[], bool> dst)
	{
		NetManager.inst.ExchangePacket<GuildRecruitListRespons>(response => dst(response.infoS, response.exist_next), new GuildRecruitListRequest(area));
	}
	//単発
	public	void GuildPaymentRequest(int payment, System.Action<ServerApiResult> dst)
	{
		NetManager.inst.ExchangePacket<GuildPaymentRespons>(response => dst(response.result), new GuildPaymentRequest(payment));
	}
	//単発
	public	void GuildStoreRequest(int store, System.Action<ServerApiResult> dst)
	{
		// Storing reuses the payment request with the amount negated, e.g. store 500 sends
		// GuildPaymentRequest(-500), and it reads the reply as GuildPaymentRespons.
		NetManager.inst.ExchangePacket<GuildPaymentRespons>(response => dst(response.result), new GuildPaymentRequest(-store));
	}
	//単発
	public	void GuildPaymentListRequest(System.Action<ServerApiResult> dst)
	{
		// Only the result code from the payment list reply reaches dst.
		NetManager.inst.ExchangePacket<GuildPaymentListRespons>(response => dst(response.result), new GuildPaymentListRequest());
	}
	//単発
	public void GuildSkillGetRequest(System.Action<ServerApiResult> dst, int type)
    {
        // type is cast to REQUEST_TYPE_ID with no range check, so any int value is sent as given.
        NetManager.inst.ExchangePacket<LerningGuildSkillRespons>(response => dst(response.result), new LerningGuildSkillRequest((LerningGuildSkillRequest.REQUEST_TYPE_ID)type));
    }
    #endregion
}
