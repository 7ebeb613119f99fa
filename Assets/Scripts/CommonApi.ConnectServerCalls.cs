/*
 * Coroutines for talking to the game servers. GetContracts waits for the auth token, stores it,
 * optionally gets Tencent access and then downloads the contract text over HTTP. connectServer and
 * connectServerWithSocket run the TCP sign-in over the host list from the current server info,
 * retrying hosts, busy replies and token refreshes, and report the AuthResponse through a callback
 * while recording the GM flag in the shared static isLastAuthGm. The many static connectX methods
 * each build a ServerAPI on the current server's PHP URI, yield its call and pass selected
 * response fields to the caller's callback. All of them must be run as coroutines so their yields
 * are honoured.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Linq;
using MiniJSON;
using Avabel.Context;

public partial class CommonApi : CommonUtil{
  /// <summary>
  /// Assigned only in GetContracts; the static methods below build their own local ServerAPI
  /// instead of using this field.
  /// </summary>
  private ServerAPI _api = null;
  //obsolete HTTP通信系のサーバとのやりとりはとりあえずここから。
  public void createRequestor() {
  }

  public enum RandCastResult {
    Unknown = 0,
    WholeSimple, //全体の簡易結果が取得できた。
    Retired, //全体の簡易結果が取得できなかったので1人ずつの結果を設定する。
  };

  public RandCastResult lastRandResult = RandCastResult.Unknown;

  /// <summary>
  /// Null until GetContracts has finished, then holds the raw response body of the contracts
  /// request.
  /// </summary>
  public string contractText { get; private set; }
  public IEnumerator GetContracts() {

   // Blocks until the auth service has produced its token, which is used below.
   yield return new WaitUntil(() => AlvotoAuthService.garnorexToken != null);
    // With no default token yet, the new token goes through SwitchPointToken; otherwise it only
    // becomes the contents token that the contracts URL sends below.
    if(AccountInfo.default_garnorex_token == null) {
      SwitchPointToken(AlvotoAuthService.garnorexToken);
    }else {
      MyAuthData.garnorex_contents_token = AlvotoAuthService.garnorexToken;
    }

    // Built from gmCurrentServerInfo, while every static call below uses currentServerInfo.
    _api = new ServerAPI(ServerInfo.gmCurrentServerInfo.get_phpUri());

    // Tencent access is requested only on the Tencent proxy site and only while no contents access
    // token is held.
    if (MyAuthData.currentProxyWebSite == ProxyWebSiteCode.tencent) {
      if (MyAuthData.garnorex_contents_access_token == null) {
        yield return HUDText.isBooting;
        bool complete = false;
        // The result code is ignored; the callback only ends the polling loop below.
        _api.GetTencentAccess((int res) => {
          complete = true;
        });
        // Polls once per frame until the callback reports a result code.
        while(complete == false) {
          yield return HUDText.isBooting;
        }
      }
    }

    // The language code is sent as the integer value of the current language (LanguageType), not as a
    // name.
    var webReq = ServerAPI.CreateWebRequestForServerData(ServerAPI.getContractsURI + "?token=" + MyAuthData.garnorex_contents_token + "&hl=" + (int)StringTable.languageType, ServerAPI.HTTP_METHOD.GET);
    // The body is read only after the request reports isDone.
    yield return new WaitUntil(()=>webReq.isDone);
    contractText = webReq.downloadHandler.text;
    yield break;
  }

  /// <summary>
  /// isRequestingConnection stays true for as long as the AsyncHttpAccess Get coroutine runs and is
  /// cleared only after it yields back.
  /// </summary>
  public IEnumerator readServerAPIResult(UnityWebRequest webReq, MonoBehaviour corutineHolder = null) {
    
    AsyncHttpAccess httpObj = null;
    HUDText.isRequestingConnection = true;
    httpObj = new AsyncHttpAccess(this);
    yield return httpObj.Get(webReq);

    HUDText.isRequestingConnection = false;
    yield break;
  }


  /// <summary>
  /// Signs in over TCP and reports the outcome through resultCallback: an ErrorResult on timeout, a
  /// failed ErrorLogic check or a non-none inResult, otherwise the AuthResponse itself. A miss with
  /// a refresh token and isRetry false leads to one recursive retry.
  /// </summary>
  public IEnumerator connectServer(AuthRequest.RequestType type, System.Action<object> resultCallback = null, bool isRetry = false) {
    if (GameSystemBase.EnableDebugLog) {
      Debug.Log("オブジェクトデータ保存処理=" + type);
    }
    AuthResponse authResult = null;

    var accinfo = AccountInfo.currentAccountInfo;
    var token = AccountInfo.AttachPlayerInfoToToken(accinfo.token); ;
    if ((accinfo.unique_id == null || accinfo.unique_id == "")) {
      token = accinfo.token;
    }
    // Candidate host/port pairs for the current server's ip and port; both loops below walk this
    // list.
    var trying_hostS = NetworkUtil.get_hostS(ServerInfo.currentServerInfo.ip, ServerInfo.currentServerInfo.port);
    TcpSocketWrapper cur_socket = null;
    float time_start = Time.time;
    // Overall budget in seconds, counted from time_start. It is also handed to each exchange as
    // its timeout and grows by 3 after every outer pass.
    float time_limit = 25;
    // Outer passes over the host list: 1 host gives min(3, 2) = 2 passes, and 2 or more hosts give
    // 3.
    int maxtrying = Math.Min(3, trying_hostS.Length * 2);
    for (int i = 0; i < maxtrying; i++) {
      foreach (var host_port in trying_hostS) {
        // Leaves only the host loop; later outer passes also leave at once, because the elapsed
        // time only grows.
        if (Time.time - time_start >= time_limit) {
          break;
        }
        cur_socket = new TcpSocketWrapper();
        // The exchange coroutine is started before setupSocket and gets one frame (the yield
        // below) before the socket is set up; its callback fills authResult, which the loops poll.
        StartCoroutine(cur_socket.exchangePaketTask<AuthResponse>((response, e) => {
          authResult = response;
        }, new AuthRequest(accinfo, ServerInfo.currentServerInfo.proxyWebSiteCode), time_limit));
        yield return null;

        // A successful setup waits for the reply until the time limit, then leaves the host loop;
        // authResult may still be null here, and the outer check decides whether to retry.
        if (cur_socket.setupSocket(host_port.host, host_port.port)) {
          while (authResult == null && Time.time - time_start < time_limit) {
            yield return null;
          }
          break;
        }
        else {
          cur_socket = null;
          //socketの確立に失敗した場合はエラーを出して次のIPで試す。
          authResult = null;
        }
        for (int j = 0; j < 5 && authResult == null; j++) {
          yield return null;
        }
        if (authResult == null && cur_socket != null) {
          cur_socket.closeSocket();
        }
      }

      // A pass counts as a success only with a connected socket and a response; otherwise the
      // limit grows and the next pass begins.
      if (cur_socket == null || authResult == null) {
        //次をためす。
      }
      else {
        yield return cur_socket;
        break;
      }
      time_limit += 3;
    }


    // No response within every pass ends with the timeout error code.
    if (authResult == null) {
      if (resultCallback != null) resultCallback(new ErrorResult(ERROR_CODE_TIMEOUT));
      yield break;
    }
    var error = AuthRequest.ErrorLogic(authResult);
    if (error != null) {
      if (resultCallback != null) resultCallback(error);
      yield break;
    }
    // Recorded before the inResult checks, so a GM flag from a failed sign-in is kept as well.
    isLastAuthGm = authResult.gmFlag;

    // On except the stored refresh token is cleared and the numeric inResult becomes the error
    // code.
    if (authResult.inResult == DeserializeError.except)
    {
      AccountInfo.default_garnorex_token = null;
      int error_num = (int)authResult.inResult;
      if (resultCallback != null) resultCallback(new ErrorResult(error_num));
      yield break;
    }

    // A non-empty token in the reply replaces the stored default token before the miss check, so
    // that check sees it.
    if (!string.IsNullOrEmpty(authResult.responsePacket.garnorexToken))
    {
      AccountInfo.default_garnorex_token = authResult.responsePacket.garnorexToken;//承認時に取得したリフレッシュトークンを設定する。
    }

    // On miss with a refresh token available, the token is refreshed and the whole sign-in runs
    // again recursively, once per sign-in call.
    if (authResult.inResult == DeserializeError.miss && AccountInfo.default_garnorex_token != null && !isRetry)
    {
      // The socket is closed before refreshing, because the retry opens its own connection.
      cur_socket.closeSocket();
      yield return AlvotoAuthService.RefreshToken((res) =>
      {
        if (res)
        {
          AccountInfo.default_garnorex_token = AlvotoAuthService.garnorexToken;//承認時に取得したリフレッシュトークンを設定する。
        }
      });
      // Set whether or not the refresh succeeded; on failure it keeps the previous default token.
      accinfo.token = AccountInfo.default_garnorex_token;
      // isRetry is true here, so a second miss skips this branch and is reported by the next
      // check.
      yield return connectServer(type, resultCallback, true);
      yield break;
    }

    // Any other non-none result, including a miss on the retry, is passed on as its numeric code.
    if (authResult.inResult != DeserializeError.none)
    {
      int error_num = (int)authResult.inResult;
      if (resultCallback != null) resultCallback(new ErrorResult(error_num));
      cur_socket.closeSocket();

      yield break;
    }
    if (resultCallback != null) resultCallback(authResult);
    cur_socket.closeSocket();
    yield break;

  }
  /// <summary>
  /// Shared by both sign-in coroutines; each overwrites it when it gets a response, and
  /// connectServerWithSocket also clears it at the start.
  /// </summary>
  public static bool isLastAuthGm;//setServerAuthのtrueを保存しておくだけ。認証ロジックに影響しなければ今はいらないかもしれない

  /// <summary>
  /// Signs in and passes both the response and the still-open socket to dst. The socket argument is
  /// overwritten to null at once, so only dst returns the connection. With an empty unique_id the
  /// loop never runs and dst gets (null, null).
  /// </summary>
  public IEnumerator connectServerWithSocket(UnityEngine.MonoBehaviour corutineHolder, TcpSocketWrapper socket, System.Action<AuthResponse, TcpSocketWrapper> dst = null) {
    isLastAuthGm = false;
    AuthResponse authResult = null;
    socket = null;
    var accinfo = AccountInfo.currentAccountInfo;
    var trying_hostS = NetworkUtil.get_hostS(ServerInfo.currentServerInfo.ip, ServerInfo.currentServerInfo.port);
    float time_start = Time.time;
    int maxtrying = Math.Min(3, trying_hostS.Length * 2);
    // Per-attempt exchange timeout: 15 seconds on a development server, else 6, plus 3 after every
    // attempt that got no response.
    float eachTimeout = 5 + (GameSystemBase.isDevelopServer ? 10 : 1);
    int i = 0;
    int refreshCount = 0;
    int busyCount = 0;
    // Fixed at the first timeout (6 or 15) and used only as the minimum run time in the exit
    // check.
    float time_limit = eachTimeout;
    while (!string.IsNullOrEmpty(accinfo.unique_id)) {
      // Hosts are tried round-robin; i advances only after an attempt without a response.
      var host_port = trying_hostS[i % trying_hostS.Length];
      if (socket != null) {
        socket.closeSocket();
      }
      socket = new TcpSocketWrapper();
      // A failed setup waits 10 seconds on a development server, else 1, and then skips the
      // exchange, leaving authResult null.
      if (!socket.setupSocket(host_port.host, host_port.port)) {
        //socketの確立に失敗した場合は少し待ってから次のIPで試す。
        socket = null;
        yield return new WaitForSeconds(GameSystemBase.isDevelopServer ? 10 : 1);
      }
      authResult = null;
      if (socket != null) {
        yield return corutineHolder.StartCoroutine(socket.exchangePaketTask<AuthResponse>((response, e) => {
          authResult = response;
        }, new AuthRequest(accinfo, ServerInfo.currentServerInfo.proxyWebSiteCode), eachTimeout));
        // The socket stays open only for a none result, or for maintenance with the GM flag set;
        // any other outcome closes it and leaves it null.
        if (authResult == null || authResult.inResult != DeserializeError.none) {
          if (authResult == null || authResult.inResult != DeserializeError.maintenance || !authResult.gmFlag) {
            socket.closeSocket();
            socket = null;
          }
        }
      }

      if (authResult != null) {
        // A busy reply retries the same host at once, at most 5 times in a row; the sixth busy
        // reply ends the loop and is returned.
        if (authResult.inResult == DeserializeError.busy && busyCount < 5) {
          busyCount++;
          continue;
        }
        // A miss refreshes the token and retries, at most 5 times in the whole call, since
        // refreshCount is never reset.
        if (authResult.inResult == DeserializeError.miss && refreshCount < 5) {
          yield return AlvotoAuthService.RefreshToken((res) =>
          {
            if (res)
            {
              AccountInfo.default_garnorex_token = AlvotoAuthService.garnorexToken;//承認時に取得したリフレッシュトークンを設定する。
            }
          });
          accinfo.token = AccountInfo.default_garnorex_token;
          refreshCount++;
          continue;
        }
        // Any other response ends the loop, as do busy or miss once their counters run out.
        break;
      }

      i++;
      // Both conditions must hold. With one host, maxtrying is 2, so after two failed attempts the
      // loop keeps trying until 6 seconds have passed (15 on a development server).
      if (i >= maxtrying && Time.time - time_start >= time_limit) {
        break;
      }
      eachTimeout += 3f;
      // Busy retries are counted per run of consecutive busy replies and start again after an
      // attempt with no response.
      busyCount = 0;
    }

    if (authResult != null) {
      isLastAuthGm = authResult.gmFlag;
    }
    if (dst != null) dst(authResult, socket);
    yield break;
  }

  /// <summary>
  /// Yields the wrapper once to whatever runs this coroutine.
  /// </summary>
  public IEnumerator waitSocket(TcpSocketWrapper sw) {
    yield return sw;
  }

  //アイテムへの強化入力をリクエストする。
  public static IEnumerator connectEnhanceItem(ItemType item_type, List<long> baseuidS /* 強化対象 */,
    List<ItemEnhanceMaterial> materialS,
    System.Action<ServerApiResult> dst) {
    // The lists are copied to arrays for the request; only the result code reaches dst.
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.ItemTypeEnhance(new ItemTypeEnhancesRequest(item_type, baseuidS.ToArray(), materialS.ToArray()), (response) => {
      if (dst != null) dst(response.result);
    });
    yield break;
  }

  //ボスの解放条件を確認する
  public static IEnumerator connectCheckBossPlayStatus(int companion_boss_id,System.Action<CheckCompanionBossPlayableStatusResponse> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    // dst gets the whole unlock-check response, and may be null.
    yield return _api.CheckCompanionBossPlayableStatus(new CheckCompanionBossPlayableStatusRequest(companion_boss_id), (response) => {
	if (dst != null) dst(response);
    });

  }

  public static IEnumerator connectAchieveCompanionGainAll(
    System.Action<AchieveGainAllResponsePacket> dst = null
  ) {
    var api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return api.AchieveGainAll(new AchieveGainAllRequestPacket(), (response) => {
      if (dst != null) dst(response);
    });
  }


  //傷薬のリクエストをサーバに送る。
  public static IEnumerator connectHealItemUse(int itemNo, int characterIndex, System.Action<ServerApiResult> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    // Sends one companion entry made of characterIndex and 0; the callback's int argument is
    // dropped.
    yield return _api.HealItemUse(new HealItemUseRequest(itemNo, new CompanionCountInfo[] { new CompanionCountInfo(characterIndex, 0) }), (ServerApiResult apiResult, int s) => {
      if (dst != null) dst(apiResult);
    });
  }

  /// <summary>
  /// dst is called without a null check here and in the pet calls below, so callers must pass one.
  /// </summary>
  public static IEnumerator connectPetSellOne(long petUid, Action<ServerApiResult, int> dst) {
    var apiServer = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return apiServer.PetSell(new PetSellRequest(petUid), (response) => {
      dst(response.result, response.sum_price);
    });
    yield break;
  }

  public static IEnumerator connectPetChangeState(int requestState, long petUid, Action<ServerApiResult> dst) {
    var apiServer = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return apiServer.PetChangeState(new PetChangeStateRequest(requestState,petUid), (response) => {
      dst(response.result);
    });
    yield break;
  }

  public static IEnumerator connectPetReleaseMemorial(Action<ServerApiResult> dst) {
    var apiServer = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return apiServer.PetReleaseMemorial((response) => {
      dst(response.result);
    });
    yield break;
  }
  public static IEnumerator connectPetListing(Action<PetData[]> dst) {
    var apiServer = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return apiServer.PetListing(2,(response) => {
      dst(response.infoS);
    });
    yield break;
  }
  public static IEnumerator connectPetDrawAllFromShop(Action<ServerApiResult> dst) {
    var apiServer = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return apiServer.PetDrawAllFromShop(2,(response) => {
      dst(response.result);
    });
    yield break;
  }
  public static IEnumerator connectPetGetStatusEffect(long petUid, Action<PetGetStatusEffectResponse.Info?> dst) {
    var apiServer = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    // The pet is identified by its uid in a one-element Info array; the overload below sends a
    // status snapshot instead.
    yield return apiServer.PetGetStatusEffect(new PetGetStatusEffectRequest(new PetGetStatusEffectRequest.Info[] { new PetGetStatusEffectRequest.Info(petUid) }), (response) => {
      dst(response.info);
    });
    yield break;
  }
  public static IEnumerator connectPetGetStatusEffect(PetData.SyncStatusSnapshot petData, Action<PetGetStatusEffectResponse.Info?> dst) {
    var apiServer = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return apiServer.PetGetStatusEffect(new PetGetStatusEffectRequest(new PetGetStatusEffectRequest.Info[] { new PetGetStatusEffectRequest.Info(petData) }), (response) => {
      dst(response.info);
    });
    yield break;
  }
  public static IEnumerator connectPetFeed(PetFeedRequest.PetFeed[] petUidS, Action<ServerApiResult> dst) {
    var apiServer = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return apiServer.PetFeed(new PetFeedRequest(petUidS), (response) => {
      dst(response.result);
    });
    yield break;
  }


  /// <summary>
  /// Both PetMix overloads send the same request and differ only in the response fields passed on:
  /// critical success here, and level, gained exp and cost below.
  /// </summary>
  public static IEnumerator connectPetMix(long mainPetUid, long[] materialPetUidS, Action<ServerApiResult, bool> dst) {
    var apiServer = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return apiServer.PetMix(new PetMixRequest(mainPetUid, materialPetUidS), (response) => {
      dst(response.result, response.critical_suc);
    });
    yield break;
  }
  public static IEnumerator connectPetMix(long mainPetUid, long[] materialPetUidS, Action<ServerApiResult, int, int, int> dst) {
    var apiServer = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return apiServer.PetMix(new PetMixRequest(mainPetUid, materialPetUidS), (response) => {
      dst(response.result, response.after_lv, response.gain_exp, response.cost_money);
    });
    yield break;
  }
  public static IEnumerator connectPetEvolve(long mainPetUid, long[] materialPetUidS, Action<ServerApiResult> dst) {
    var apiServer = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return apiServer.PetEvolve(new PetEvolveRequest(mainPetUid, materialPetUidS), (response) => {
      dst(response.result);
    });
    yield break;
  }
  public static IEnumerator connectPetCollectionListing(Action<PetCollectionData[]> dst) {
    var apiServer = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return apiServer.PetCollectionListing((response) => {
      dst(response.infoS);
    });
    yield break;
  }


  public static IEnumerator connectPetDrawSpecialEvent(PetDrawSpecialEventRequest.Kind kind, Action<ServerApiResult> dst) {
    var apiServer = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return apiServer.PetDrawSpecialEvent(new PetDrawSpecialEventRequest(kind), (response) => {
      dst(response.result);
    });
    yield break;
  }

  public static IEnumerator connectGetLastWvwSelected(Action<int> dst) {
    // Uses connectQuickConnect with a script name and action; the first returned string is parsed
    // as the int passed to dst.
    yield return connectQuickConnect(new string[] { "limited_shop.php", "select_get" }, (res) => {
      dst(int.Parse(res[0]));
    });
  }

  public static IEnumerator connectSetLastWvwSelected(int worldCopy, int raidEvent, Action<ServerApiResult> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.WorldOverCopy(new WorldOverCopyRequest(worldCopy, raidEvent), (response) => {
      dst(response.result);
    });
  }

  public static IEnumerator connectWorldOverCopyForCaravanCompetition(int worldCopy,  int raidEvent, Action<ServerApiResult> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.WorldOverCopyForCaravanCompetition(new WorldOverCopyRequest(worldCopy, raidEvent), (response) => {
      dst(response.result);
    });
  }

  /// <summary>
  /// Same arguments as connectSetLastWvwSelected, but goes through WorldOverCopy2 with its own
  /// request type.
  /// </summary>
  public static IEnumerator connectSetLastWvwSelected2(int worldCopy, int raidEvent, Action<ServerApiResult> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.WorldOverCopy2(new WorldOverCopy2Request(worldCopy, raidEvent), (response) => {
      dst(response.result);
    });
  }

  public static IEnumerator connectGetWorldOverCopyForCaravanCompetition(Action<ServerApiResult, WvwSimpleCopyCharacterInfo?> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    // dst gets the result and the nullable copy info.
    yield return _api.WorldOverInfoGet((response) => {
      dst(response.result, response.info);
    });
  }

  public static IEnumerator connectSetWorldOverCopyForCaravanCompetition(int worldCopy, Action<ServerApiResult> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.WorldOverInfoSet(new WorldOverInfoSetRequest(worldCopy), (response) => {
      dst(response.result);
    });
  }

  public static IEnumerator connectSetUserRaidStart(Action<UserRaidStartUIDResponsePacket> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.UserRaidStartUID((response) => {
      dst(response);
    });
  }

  /// <summary>
  /// For the Default room mode the coroutine lasts at least 3 seconds in total. For example, a
  /// request taking 1.2 s is followed by a 1.8 s wait, while one taking 3.5 s gives a negative
  /// value and no wait.
  /// </summary>
  public static IEnumerator connectSetCreateRoom(PvpRoomMode pvpRoomMode, int forcedCopyUid, PlayerMatchingPlayerMatchingLoadToStatusObj chooseMap, int chooseDeck,long PlayerPower0, Action<ServerApiResult, MapApiResult> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    // Wall-clock start, read before the request so the request time counts toward the 3 seconds.
    var start = DateTime.Now;

    yield return _api.PvpMakeRoom(new PvpMakeRoomRequestPacket(pvpRoomMode, forcedCopyUid, chooseMap,chooseDeck, PlayerPower0), (response)=> { 
      dst(response.result, response.result_as_mapapi);
    });
    //デフォルトの部屋作成はreplayも作成するため時間がかかる。
    if(pvpRoomMode == PvpRoomMode.Default) {
      int remainReplayWait = 3;
      TimeSpan elapsed_replay_record = DateTime.Now - start;
      float wait_replay = (float)(remainReplayWait - elapsed_replay_record.TotalSeconds);
      if(wait_replay >= 0) {
        yield return new WaitForSeconds(wait_replay);
      }
    }
  }

  public static IEnumerator connectGetPvpRoomList(Action<long, PvpRoomInfo[]> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.PvpListRoom(new PvpListRoomRequestPacket(),(response) => {
      dst(response.reserve_map_uid,response.infoS);
    });
  }

  public static IEnumerator connectStartUserRaid(Action<UserRaidRewardResponsePacket> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.UserRaidReward((response) => {
      dst(response);
    });
  }

  public static IEnumerator connectStartUserRaidAccept(Action<UserRaidAcceptResponsePacket> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.UserRaidAccept((response) => {
      dst(response);
    });
  }


  public static IEnumerator connectStartGuildWarRaid(Action<UserRaidInfoResponsePacket> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.UserRaidInfo((response) => {
      dst(response);
    });
  }


  public static IEnumerator connectStartGetItemStatus(System.Action<GetItemStatusResponse> dst, long item_uid) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.GetItemStatus((response) => {
      // dst runs only when the response is for the requested item_uid; for any other item it is
      // never called.
      if (response.item_uid == item_uid) {
        dst(response);
      }
    });
  }

  public static IEnumerator connectArosalBuild(int building_no, System.Action<ServerApiResult, bool> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.BuildArosal(new BuildArosalRequest(building_no), (response) => {
      // The success flag arrives in the response field spelled sucess.
      dst(response.result, response.sucess);
    });
  }

  public static IEnumerator connectGameGachaDo(int detailedGachaOption, Action<GameGachaDoResponse> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.GameGachaDo(new GameGachaDoRequest(detailedGachaOption), (response) => {
      dst(response);
    });
  }


  public static IEnumerator connectGameGachaListLineupItemNo(Action<int[]> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.GameGachaListLineup( (response) => {
      // Keeps only item_no from each lineup entry, in the same order and with the same length as
      // dataS.
      int[] item_noS = new int[response.dataS.Length];
      for (int i = 0; i < item_noS.Length; i++) {
        item_noS[i] = response.dataS[i].item_no;
      }
      dst(item_noS);
    });
  }

  public static IEnumerator connectGameGachaListLineupItem(Action<GameGachaListLineupResponse.LineupData[]> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    yield return _api.GameGachaListLineup((response) => {
      dst(response.dataS);
    });
  }

  public static IEnumerator connectExecAdditionalQuest(int ticket_seq, Action<ServerApiResult> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    // The ticket sequence is sent as a third string argument, and the first reply string is parsed
    // as an int and cast to ServerApiResult.
    yield return connectQuickConnect(new[] { "store.php", "use_ticket_exec", ticket_seq.ToString() }, (string[] res) => {
      dst((ServerApiResult)int.Parse(res[0]));
    });
  }


  public static IEnumerator connectItemEnchant(Action<ServerApiResult> dst) {
    var _api = new ServerAPI(ServerInfo.currentServerInfo.get_phpUri());
    // Sends a request built with the parameterless constructor, unlike connectEnhanceItem, which
    // fills in the item type, uids and materials.
    yield return _api.ItemTypeEnhances(new ItemTypeEnhancesRequest(), (response) => {
      dst(response.result);
    });

  }


  public static IEnumerator connectWaitRetry(MonoBehaviour parent, Action<int> dst, bool failFirst = true) {
    // Yielding false makes a Unity coroutine wait one frame before the request.
    if (failFirst) yield return false;
    yield return connectQuickConnect(new string[] { "rankInfo.php", "ifTokenValidRetry" }, (string[] res) => {
      // A null reply ends the call without calling dst.
      if (res == null)
        return;
      dst(int.Parse(res[0]));
    });
  }

  bool debug_flag_wait = false;
  #region private
  /// <summary>
  /// Waits 0.1 seconds plus debug_wait_time, then sets debug_flag_wait.
  /// </summary>
  private IEnumerator waitingTower() {
    yield return new WaitForSeconds(0.1f + debug_wait_time);
    debug_flag_wait = true;
  }
  #endregion
}
