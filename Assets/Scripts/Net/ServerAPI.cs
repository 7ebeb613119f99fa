using System;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The server calls CommonApi's connect... coroutines make (CommonApi.25): each sends its request
/// on the game connection and hands the reply to its callback. A ServerAPI is made for the web API
/// host of the current world (its php URI), which the web requests (contracts, access token) go to.
/// </summary>
public class ServerAPI
{
	public enum HTTP_METHOD
	{
		GET,
		POST,
	}

	private readonly string phpUri;

	public ServerAPI(string phpUri)
	{
		this.phpUri = phpUri;
	}

	/// <summary>The page of the terms of use on the current world's web API host.</summary>
	public static string getContractsURI
	{
		get { return ServerInfo.currentServerInfo.get_phpUri() + "contracts.php"; }
	}

	/// <summary>A web request for server data at url, already sent; its text is read once isDone.</summary>
	public static UnityWebRequest CreateWebRequestForServerData(string url, HTTP_METHOD method)
	{
		UnityWebRequest request = method == HTTP_METHOD.POST ? UnityWebRequest.Post(url, string.Empty) : UnityWebRequest.Get(url);
		request.SendWebRequest();
		return request;
	}

	/// <summary>
	/// Gets the access token of the contents for the proxy site (MyAuthData.garnorex_contents_access_token)
	/// with the contents token; dst(0) once it is held, dst(1) when the web API gave none.
	/// </summary>
	public Coroutine GetTencentAccess(Action<int> dst)
	{
		UnityWebRequest request = CreateWebRequestForServerData(phpUri + "access_token.php?token=" + WWW.EscapeURL(MyAuthData.garnorex_contents_token ?? string.Empty), HTTP_METHOD.GET);
		return CoroutineHolder.inst.StartCoroutine(ReadAccessToken(request, dst));
	}

	private static System.Collections.IEnumerator ReadAccessToken(UnityWebRequest request, Action<int> dst)
	{
		yield return new WaitUntil(() => request.isDone);
		string token = string.IsNullOrEmpty(request.error) && request.downloadHandler != null ? request.downloadHandler.text : null;
		if (!string.IsNullOrEmpty(token))
		{
			MyAuthData.garnorex_contents_access_token = token.Trim();
		}
		dst(string.IsNullOrEmpty(token) ? 1 : 0);
	}

	private static Coroutine Exchange<T>(RequestPacket request, Action<T> dst) where T : ResponsePacket
	{
		return NetManager.inst.ExchangePacket<T>(dst, request);
	}

	public Coroutine ItemTypeEnhance(ItemTypeEnhancesRequest request, Action<ItemTypeEnhancesResponse> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine ItemTypeEnhances(ItemTypeEnhancesRequest request, Action<ItemTypeEnhancesResponse> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine CheckCompanionBossPlayableStatus(CheckCompanionBossPlayableStatusRequest request, Action<CheckCompanionBossPlayableStatusResponse> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine AchieveGainAll(AchieveGainAllRequestPacket request, Action<AchieveGainAllResponsePacket> dst)
	{
		return Exchange(request, dst);
	}

	/// <summary>dst gets the result and how many of the item are left.</summary>
	public Coroutine HealItemUse(HealItemUseRequest request, Action<ServerApiResult, int> dst)
	{
		return Exchange<HealItemUseResponse>(request, response => dst(response.result, response.item_count));
	}

	public Coroutine PetSell(PetSellRequest request, Action<PetSellResponse> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine PetChangeState(PetChangeStateRequest request, Action<PetChangeStateResponse> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine PetReleaseMemorial(Action<PetReleaseMemorialResponse> dst)
	{
		return Exchange(new PetReleaseMemorialRequest(), dst);
	}

	public Coroutine PetListing(int kind, Action<PetListingResponse> dst)
	{
		return Exchange(new PetListingRequest(kind), dst);
	}

	public Coroutine PetDrawAllFromShop(int kind, Action<PetDrawAllFromShopResponse> dst)
	{
		return Exchange(new PetDrawAllFromShopRequest(kind), dst);
	}

	public Coroutine PetGetStatusEffect(PetGetStatusEffectRequest request, Action<PetGetStatusEffectResponse> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine PetFeed(PetFeedRequest request, Action<PetFeedResponse> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine PetMix(PetMixRequest request, Action<PetMixResponse> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine PetEvolve(PetEvolveRequest request, Action<PetEvolveResponse> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine PetCollectionListing(Action<PetCollectionListingResponse> dst)
	{
		return Exchange(new PetCollectionListingRequest(), dst);
	}

	public Coroutine PetDrawSpecialEvent(PetDrawSpecialEventRequest request, Action<PetDrawSpecialEventResponse> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine WorldOverCopy(WorldOverCopyRequest request, Action<WorldOverCopyResponse> dst)
	{
		return Exchange(request, dst);
	}

	/// <summary>The same copy as WorldOverCopy, for the caravan competition.</summary>
	public Coroutine WorldOverCopyForCaravanCompetition(WorldOverCopyRequest request, Action<WorldOverCopyResponse> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine WorldOverCopy2(WorldOverCopy2Request request, Action<WorldOverCopy2Response> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine WorldOverInfoGet(Action<WorldOverInfoGetResponse> dst)
	{
		return Exchange(new WorldOverInfoGetRequest(), dst);
	}

	public Coroutine WorldOverInfoSet(WorldOverInfoSetRequest request, Action<WorldOverInfoSetResponse> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine UserRaidStartUID(Action<UserRaidStartUIDResponsePacket> dst)
	{
		return Exchange(new UserRaidStartUIDRequest(), dst);
	}

	public Coroutine PvpMakeRoom(PvpMakeRoomRequestPacket request, Action<PvpMakeRoomResponsePacket> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine PvpListRoom(PvpListRoomRequestPacket request, Action<PvpListRoomResponsePacket> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine UserRaidReward(Action<UserRaidRewardResponsePacket> dst)
	{
		return Exchange(new UserRaidRewardRequestPacket(), dst);
	}

	public Coroutine UserRaidAccept(Action<UserRaidAcceptResponsePacket> dst)
	{
		return Exchange(new UserRaidAcceptRequestPacket(), dst);
	}

	public Coroutine UserRaidInfo(Action<UserRaidInfoResponsePacket> dst)
	{
		return Exchange(new UserRaidInfoRequestPacket(), dst);
	}

	public Coroutine GetItemStatus(Action<GetItemStatusResponse> dst)
	{
		return Exchange(new GetItemStatusRequest(), dst);
	}

	public Coroutine BuildArosal(BuildArosalRequest request, Action<BuildArosalResponse> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine GameGachaDo(GameGachaDoRequest request, Action<GameGachaDoResponse> dst)
	{
		return Exchange(request, dst);
	}

	public Coroutine GameGachaListLineup(Action<GameGachaListLineupResponse> dst)
	{
		return Exchange(new GameGachaListLineupRequestPacket(), dst);
	}
}
