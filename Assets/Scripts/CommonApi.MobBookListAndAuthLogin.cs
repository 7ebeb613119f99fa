/*
 * Wraps several server calls for CommonApi: a paged MobBook list request and a loop that collects
 * every page, a wait before remapping the server host, the auth login sequence, and a bulk
 * achievement claim. Single requests go through NetManager.inst.ExchangePacket, which returns
 * something the caller can yield on, and results arrive through dst, which is skipped when null.
 * AuthLoginTask runs on corutineHolder, tries hosts in turn, then routes the outcome through one
 * local handler that can start a new AuthLogin and call itself again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;




public partial class CommonApi : CommonUtil {

    /// <summary>
    /// On SUCCESS dst gets the response's PlayerList; any other result is passed on with null data,
    /// so callers must check the code before using the list.
    /// </summary>
    public static Coroutine MobBookListGet(Action<ServerApiResult, MobBookListGetResponse.MobBookListData> dst, int offset = 0, bool ascending = true, int limit = 300) {
        RequestPacket req = new MobBookListGetRequest(offset, ascending, limit);
        return NetManager.inst.ExchangePacket<MobBookListGetResponse>((x) =>
        {
            if (x.apiResult == ServerApiResult.SUCCESS)
            {
                if (dst != null) dst(ServerApiResult.SUCCESS, x.PlayerList);
            }
            else if (dst != null) dst(x.apiResult, null);
        }, req);
    }

    public static IEnumerator MobBookListGetAll(Action<ServerApiResult, MobBookListGetResponse.MobInfo[]> dst) {
        List<MobBookListGetResponse.MobInfo> all_list = new List<MobBookListGetResponse.MobInfo>();
        // last_count starts equal to limit, so the first page is always requested, and paging
        // stops once a page is shorter than limit. With 650 entries, offsets 0, 300 and 600 return
        // 300, 300 and 50, and 50 < 300 ends the loop; with exactly 600 entries, a third, empty
        // page is fetched before it stops.
        for (int limit = 300, last_count = limit, offset = 0; last_count >= limit; offset += last_count) {
            ServerApiResult ret = default(ServerApiResult);
            MobBookListGetResponse.MobBookListData receiveData = null;
            yield return CommonApi.MobBookListGet(
                (a, b) => { ret = a; receiveData = b; },
                offset,
                true,
                limit
            );
            // A failed page reports its code with null and drops the pages already gathered.
            if (ret != ServerApiResult.SUCCESS) {
                if (dst != null) dst(ret, null);
                yield break;
            }
            last_count = receiveData.list.Length;
            all_list.AddRange(receiveData.list);
            // Waits one frame between page requests.
            yield return null;
        }
        if (dst != null) dst(ServerApiResult.SUCCESS, all_list.ToArray());
    }

    /// <summary>
    /// Polls once per frame until NetManager reports no pending popped requests, then updates the
    /// server type from the host.
    /// </summary>
    public static IEnumerator UpdateServerMappingTask() {
        while (NetManager.inst.PopServerRequestCount > 0) yield return null;
        NetManager.inst.UpdateServerTypeFromHost();
    }

    public static IEnumerator NopTask() {
        // The loop body never runs, so this coroutine finishes on its first step without yielding;
        // AuthLoginTask starts it by name and does its work in the completion callback.
        for (int i = 0; i < 0; i++) yield return null;
    }

    delegate void ExitTaskSendOnly();
    public static IEnumerator AuthLoginTask(Action<AuthResponse, TcpSocketWrapper> dst, AccountInfo accinfo, HostAndPort[] trying_hostS, float eachTimeout, MonoBehaviour corutineHolder) {
        TcpSocketWrapper ts = null;
        AuthServer response = null;
        // Set to null before the lambda is assigned so that the lambda can call itself after a
        // retried login.
        ExitTaskSendOnly is_success_request = null;

        is_success_request = () => {
            // Reached with response still null, as when trying_hostS is empty.
            if (response == null) {
                NetManager.NetLog("AuthLoginTask 4");
                if (dst != null) dst(null, null);
                return;
            }

			if (response.responsePacket != null) {
				NetManager.NetLog("AuthLoginTask 5");
				CommonApi.isLastAuthGm = response.responsePacket.status == 12;
				// On SUCCESS dst gets the response's own socket; on any other result it gets ts
				// instead.
				if (dst != null) dst(response.responsePacket, (response.apiResult == ServerApiResult.SUCCESS) ? response.sock : ts);
				NetManager.NetLog("CommonAPI isLastAuthGm : " + CommonApi.isLastAuthGm.ToString());
				return;
			}

			ts = response.sock;
			NetManager.NetLog("AuthLoginTask 6:" + ((int)response.apiResult).ToString() + "\n");
			// Only INVALID_RESPONSE with no response packet leads to a retry; any other failure
			// ends with nulls.
			if (response.apiResult != ServerApiResult.INVALID_RESPONSE) {
				if (dst != null) dst(null, null);
				return;
			}

			ts = null;
			// The retry runs in NopTask's completion callback, starts AuthLogin with the body's
			// auth server version (0 when absent), and feeds the new result back into this
			// handler, so it repeats while INVALID_RESPONSE keeps coming back without a packet.
			Invoke("NopTask", corutineHolder, 30, (a) => {
				trying_hostS = null_or_default_hap_dat(trying_hostS, () => additional_hap_dat(ConnectAuthDialogWindow.additional));
				NetManager.NetLog("AuthLoginTask 7:" + trying_hostS[0].Host + trying_hostS[0].Port + "\n");
				var login_func = NetManager.inst.AuthLogin(
					(int)(response.body_get<unifonic.activity.message.system.NotifyInfoResponseBody>()?.auth_server_info.auth_server_version ?? 0),
					(axias.acceptance.message.spec.LanguageCodeSpec)ConnectAuth.locale_value,
					accinfo,
					trying_hostS
				);
				login_func.Exec(corutineHolder, (ExitTaskSendOnly)(() => { response = login_func.result; is_success_request(); }));
			});
		};

        // Hosts are tried in order; the first Exec that ends with no error stops the loop, and
        // each failure waits two seconds before the next host.
        foreach (HostAndPort hostport in trying_hostS) {
            NetManager.NetLog("AuthLoginTask 1:" + hostport.Host + hostport.Port + "\n");

            // A non-null fa is used as the response; otherwise the host is recorded with
            // NetManager and a new AuthServer is built whose result starts as INVALID_RESPONSE.
            AuthServer.socket(hostport, (fa) => {
                if (fa != null) {
                    response = fa;
                    return;
                }

                NetManager.NetLog("AuthLoginTask 2:" + hostport.Host + hostport.Port + "\n");
                NetManager.inst.UpdateServerHost(hostport);

                response = new AuthServer() {
                    request = new unifonic.frontend.message.auth.AuthRequest() { request_header = AuthServer.header_dat(), auth_key = accinfo.auth_key },
                    sock = null,
                    apiResult = ServerApiResult.INVALID_RESPONSE,
                    eachTimeout = eachTimeout,
                    trackingServerName = accinfo.inHouse.ToString(),
                };
            });
            // response is read here, so the socket callback must have set it by this point.
            yield return corutineHolder.StartCoroutine(response.Exec());
            yield return null;

            if (response.error == null)
                break;
            NetManager.NetLog("AuthLoginTask 3:" + hostport.Host + hostport.Port + "error:" + response.error.ToString() + "\n");
            yield return new WaitForSeconds(2.0f);
        }


        // Runs even when every host failed, so dst is reached through the handler in each case.
        is_success_request();
    }

	/// <summary>
	/// dst gets the whole response packet whatever its result.
	/// </summary>
	public static YieldInstruction AchieveGainAllStart(Action<AchieveGainAllResponsePacket> dst, bool to_garage) {
		RequestPacket req = new AchieveGainAllRequestPacket(to_garage);
		return NetManager.inst.ExchangePacket<AchieveGainAllResponsePacket>((x) => {
			if (dst != null) dst(x);
		}, req);
	}
}
