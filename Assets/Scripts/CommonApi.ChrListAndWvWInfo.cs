/*
 * Client-side network calls for the character select screen, guild and party requests, the WvW
 * battle field, the monster book and TCP connection setup. Most methods build one request packet,
 * pass it with a typed response handler to NetManager.inst.ExchangePacket and hand one response
 * field to the caller's callback. They return the exchange object so a coroutine can yield on it.
 * The longer coroutines chain steps: chrListGetAndFill collects avatar packets from the receive
 * event alongside one exchange, and MobBookListGet repeats a paged request until the server
 * reports no further page. CoroutineReadyTcp walks the host list that UpdateOptionalServerMapping
 * stores on ServerInfo.currentServerInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.UI;
using System.Linq;

public partial class CommonApi : CommonUtil
{
    /* 캐릭터 선택하는 화면에서 Avatar 정보를 얻어 오기 위해 코루틴 사용 */
    public static IEnumerator chrListGetAndFill(PlayerInfo[] infoS, Action<PlayerInfo[]> dst)
    {
        ChrListResponsePacket chrListPacket = null;
        int chrNum = 0;
        List<ChrAvatar2ResponsePacket> chrAvatar2Packets = new List<ChrAvatar2ResponsePacket>();

        // The handler keeps only CHR_AVATAR2_RESPONSE packets, in arrival order; stage 3 pairs
        // them with characters by that order, so the first avatar packet goes to character 0.
        PacketRecieveHandler handler = new PacketRecieveHandler((paketType, packet) =>
        {
            if (paketType == PacketType.CHR_AVATAR2_RESPONSE) { chrAvatar2Packets.Add((ChrAvatar2ResponsePacket)packet);}
        });
         
        // Subscribed before the list request is sent, so avatar packets that arrive while the
        // exchange is still pending are also collected.
        NetManager.inst.packetRecieveEvent += handler;   

        /* stage 0 */
        yield return NetManager.inst.ExchangePacket<ChrListResponsePacket>(response => chrListPacket = response, new ChrListRequestPacket());

        // chrNum drives every later step: with 0, the fill loops do nothing, stage 2 passes at
        // once and dst gets an empty array.
        chrNum = chrListPacket.inChrNum;
        // The infoS argument is replaced by a new array sized from the server's count; the caller
        // receives the filled array only through dst.
        infoS = new PlayerInfo[chrNum];

        /* stage 1 */
        if (chrNum > 0)
        {
            for (int i = 0; i < chrNum; i += 1)
            {
                // Each character first takes its list entry; stage 2 then waits one frame at a
                // time until at least chrNum avatar packets have arrived before the second SetInfo
                // pass.
                infoS[i].SetInfo(chrListPacket.inCharaInfo[i]);
            }
        }


        /* stage 2 */
        while (chrAvatar2Packets.Count < chrNum) yield return null;


        /* stage 3 */
        for (int i = 0; i < chrNum; i += 1) infoS[i].SetInfo(chrAvatar2Packets[i]);

        // Unsubscribed only after the wait, so the handler keeps collecting until there is an
        // avatar packet for every character.
        NetManager.inst.packetRecieveEvent -= handler;
        
        dst(infoS);
    }

    public static object PartyGetMyAcceptParty(Action<PartyAcceptInfo> dst)
    {
        // Forwards only AcceptInfo from the response; the returned object comes from
        // ExchangePacket and can be yielded by a coroutine to wait for the reply.
        return NetManager.inst.ExchangePacket((AreaPartyGetMyAcceptPartyResponse response) => dst(response.AcceptInfo), new AreaPartyGetMyAcceptPartyRequest() );
    }

    public static object GuildChangeMasterAsk(Action<ServerApiResult> dst)
    {
        return NetManager.inst.ExchangePacket((GuildChangeMasterAskResponse response) => dst(response.result), new GuildChangeMasterAskRequest() );
    }

    public static object GuildChangeMasterAns(bool b, Action<ServerApiResult> dst)
    {
        return NetManager.inst.ExchangePacket((GuildChangeMasterAnsResponse response) => dst(response.result), new GuildChangeMasterAnsRequest() { inisAgree=b} );
    }

    public static object GuildSetSubLeader(int t_no, Action<ServerApiResult> dst)
    {
        return NetManager.inst.ExchangePacket((GuildSetSubLeaderResponse response) => dst(response.result), new GuildSetSubLeaderRequest() { TargetNo=t_no } );
    }

    public static object WvWGetForceInfo(Action<WvWForceInfo[]> dst)
    {
        return NetManager.inst.ExchangePacket((WvWGetforceInfoResponse response) => dst(response.infoS), new WvWGetforceInfoRequest() );
    }

    public static object WvWGetNewForceInfo(Action<WvWForceInfo[]> dst)
    {
        // Sends the same request and reads the same response type as WvWGetForceInfo.
        return NetManager.inst.ExchangePacket((WvWGetforceInfoResponse response) => dst(response.infoS), new WvWGetforceInfoRequest() );
    }

    public static object WvWGetFieldInfo(int no, Action<WvWFieldInfo[], WvWFieldOBj[]> dst)
    {
        // Both arrays of the response go to dst: field entries first, then field objects.
        return NetManager.inst.ExchangePacket((WvWGetFieldInfoResponse response) => dst(response.infoS, response.objinfoS), new WvWGetFieldInfoRequest() { CityNo=no } );
    }

    public static object WvWObjectHeal(int no, int targetNo, Action<ServerApiResult> dst)
    {
        return NetManager.inst.ExchangePacket((WvWObjectHealResponsePacket response) => dst(response.result), new WvWObjectHealRequestPacket() { field_no=no, id=targetNo } );
    }

    public static object WvWObjectAddStatus(int no, int targetNo, Action<ServerApiResult> dst)
    {
        return NetManager.inst.ExchangePacket((WvWObjectAddStatusResponsePacket response) => dst(response.result), new WvWObjectAddStatusRequestPacket() { field_no=no, id=targetNo } );
    }

    public static object WvWPassField(int no, int nextno, Action<ServerApiResult> dst)
    {
        return NetManager.inst.ExchangePacket((WvWPassFieldResponsePacket response) => dst(response.result), new WvWPassFieldRequestPacket() { field_no=no, nextField_no=nextno } );
    }

    public static object WvWTransportField(int no, int targetno, Action<ServerApiResult> dst)
    {
        return NetManager.inst.ExchangePacket((WvWTransportFieldResponsePacket response) => dst(response.result), new WvWTransportFieldRequestPacket() { field_no=no, target=targetno } );
    }

    public static object WvWCharge(int no, int atkType, Action<WvWChargeResponsePacket> dst)
    {
        // Passes the whole response to dst rather than only its result.
        return NetManager.inst.ExchangePacket((WvWChargeResponsePacket response) => dst(response ), new WvWChargeRequestPacket() { field_no=no, atkType=atkType } );
    }

    public static object WvWSpecialAdd1(int no, int ownerNo, int targetNo, Action<ServerApiResult> dst)
    {
        return NetManager.inst.ExchangePacket((WvWSpecialSummonResponsePacket response) => dst(response.result), new WvWSpecialSummonRequestPacket() { field_no=no, owner=ownerNo, target=targetNo } );
    }

    public static object WvWSpecialAdd2(int no, int ownerNo, int targetNo, Action<ServerApiResult> dst)
    {
        // WvWSpecialAdd1, 2 and 3 all send a WvWSpecialSummonRequestPacket with the same three
        // fields.
        return NetManager.inst.ExchangePacket((WvWSpecialSummonResponsePacket response) => dst(response.result), new WvWSpecialSummonRequestPacket() { field_no=no, owner=ownerNo, target=targetNo } );
    }

    public static object WvWSpecialAdd3(int no, int ownerNo, int targetNo, Action<ServerApiResult> dst)
    {
        return NetManager.inst.ExchangePacket((WvWSpecialSummonResponsePacket response) => dst(response.result), new WvWSpecialSummonRequestPacket() { field_no=no, owner=ownerNo, target=targetNo } );
    }

    public static object WvWObjectMenuInfoGet(int field_no, int no, int itemid, ObjMenuType type, Action<WvWObjectMenuInfoGetResponsePacket> dst)
    {
        // The ObjMenuType value is sent as its int value.
        return NetManager.inst.ExchangePacket((WvWObjectMenuInfoGetResponsePacket response) => dst(response), new WvWObjectMenuInfoGetRequestPacket() { field_no = field_no, no = no, itemid = itemid, menutype = (int)type} );
    }

    public static object WvWReturnLobby(Action<ServerApiResult> dst)
    {
        return NetManager.inst.ExchangePacket((WvWReturnLobbyResponsePacket response) => dst(response.result), new WvWReturnLobbyRequestPacket() );
    }

    public static object WvWObjectAddStatus3(int no, int targetNo, Action<ServerApiResult> dst)
    {
        // WvWObjectAddStatus3, 4 and 5 share one request type and each sets a different field:
        // target, forceType or buffId; the other fields are left as the packet's construction sets
        // them.
        return NetManager.inst.ExchangePacket((WvWObjectAddStatus2ResponsePacket response) => dst(response.result), new WvWObjectAddStatus2RequestPacket() { field_no=no, target=targetNo } );
    }

    public static object WvWObjectAddStatus4(int no, int forceType, Action<ServerApiResult> dst)
    {
        return NetManager.inst.ExchangePacket((WvWObjectAddStatus2ResponsePacket response) => dst(response.result), new WvWObjectAddStatus2RequestPacket() { field_no=no, forceType=forceType} );
    }

    public static object WvWObjectAddStatus5(int no, int buffid, Action<ServerApiResult> dst)
    {
        return NetManager.inst.ExchangePacket((WvWObjectAddStatus2ResponsePacket response) => dst(response.result), new WvWObjectAddStatus2RequestPacket() { field_no=no, buffId=buffid } );
    }

    public static object MobBookListGet(Action<ServerApiResult, MobBookListGetResponse.MobInfo[]> dst)
    {
        IEnumerator task()
        {
            // next starts true so at least one page is requested; each reply then sets it from
            // hasNext, or to false on failure.
            bool next = true;
            MobBookListGetResponse.MobInfo[] ret = new MobBookListGetResponse.MobInfo[0];
            // Stays error only if no reply ever runs the callback; otherwise dst gets the last
            // page's result.
            ServerApiResult result = ServerApiResult.error;
            const int SUCC=300;

            // The loop header never advances offset; the callback copies the server's offset into
            // it, and that value goes with the next request.
            for (int offset=0; next; ) {    // is it not over?

                // Calls the paged MobBookListGet overload with the current offset, true and SUCC,
                // and waits for it before testing next.
                yield return MobBookListGet((_result, _data)=> {
                    MobBookListGetResponse.MobInfo[] new_ret = null;
                    result = _result;

                    // On a failed page the loop stops and the entries gathered so far are still
                    // passed to dst along with the failing result.
                    if (result != ServerApiResult.success)
                    {
                        next = false;
                        return;
                    }

                    next = _data.hasNext;
                    offset = _data.offset;

                    // Grows the result by concatenation: with 3 entries kept and 2 received,
                    // new_ret has 5 slots, the old entries fill 0 to 2 and the page starts at
                    // index 3, since ret.Length is read before ret is reassigned.
                    copy( ret, new_ret=new MobBookListGetResponse.MobInfo[ret.Length+_data.mobInfoS.Length], 0);
                    copy( _data.mobInfoS, new_ret, ret.Length);
                    ret = new_ret;
                }, offset, true, SUCC);
            }
            dst( result, ret);
        }
        // The paging runs as a coroutine on CoroutineHolder.inst; the returned Coroutine can be
        // yielded to wait until dst has run.
        return CoroutineHolder.inst.StartCoroutine( task() );
    }
    /// <summary>
    /// Array.CopyTo copies all of a into b starting at index c and throws if b is too short.
    /// </summary>
    private static void copy(Array a, Array b, int c) { a.CopyTo(b, c); }

    public static IEnumerator InitializeForManager(Action<bool> fn)
    {
        // Ends at once without calling fn.
        yield break;
    }

    public static IEnumerator UpdateOptionalServerMapping()
    {
        // Filtering by the current server group means ServerInfo.currentServerInfo must be set
        // before this iterator is first advanced.
        List<ServerMappingInfo> servers = GlobalResources.GLOBAL_RESOURCES.serverMappingInfoList.FindAll(server => server.serverGroupNo == ServerInfo.currentServerInfo.serverGroupNo);

        if (servers.Count == 0)
        {
            // Falls back to GameSystemBase.OptionalServerMapping when the global resources have no
            // entry for the group, copying the matches into a new list.
            servers = new List<ServerMappingInfo>( GameSystemBase.OptionalServerMapping.FindAll(server => server.serverGroupNo == ServerInfo.currentServerInfo.serverGroupNo) );

            if (servers.Count == 0)
            {
                // The last fallback is a single entry built from the current host and port, so the
                // stored list is never empty.
                servers.Add(new ServerMappingInfo(ServerInfo.currentServerInfo.serverGroupNo, ServerInfo.currentServerInfo.host, ServerInfo.currentServerInfo.port, false) );
            }
        }

        ServerInfo.currentServerInfo.serverMappingInfoList = new ServerMappingInfoList(servers);

        // As an iterator, nothing here runs until the first MoveNext; the whole body then
        // completes in that one step.
        yield break;
    }

    public static IEnumerator CoroutineReadyTcp(UnityEngine.MonoBehaviour corutineHolder, Action<AuthResponse, TcpSocketWrapper> dst)
    {
        // Hosts are tried in list order, one per pass of the loop below.
        HostAndPort[] trying_hostS = ServerInfo.currentServerInfo.serverMappingInfoList.hosts;
        float eachTimeout = 3.2f;
        const int error_resetLogin = 15;
        const int error_retry = 12;
        const int error_fatal = 10;

        int error_code = ConstValue.SUCCESS;
        float timeout = ConstValue.SUCCESS;
        int hostIndex = ConstValue.SUCCESS;

        TcpSocketWrapper wrapper;
        AuthResponse authResult;
        bool connected = false;
        
        while (true)
        {
            // Each attempt starts from a clean state: the old connection is dropped and the
            // coroutine waits frame by frame until NetManager reports it closed.
            NetManager.inst.Disconnect();

            while (NetManager.inst.IsConnected())
            {
                yield return null;
            }

            NetManager.inst.SetConnectionState(NetManager.ConnectionState.NotConnected);

            // Once every host is used the result is fatal. With two hosts that both time out,
            // hostIndex 0 and 1 each get one attempt, then 2 is not below 2, the loop stops and
            // dst(null, null) follows.
            if (hostIndex >= trying_hostS.Length)
            {
                error_code = error_fatal;
                break;
            }

            HostAndPort hostAndPort = trying_hostS[hostIndex];
            hostIndex += 1;

            TcpSocketWrapper_ReadyConnect(hostAndPort.host, hostAndPort.port, null, evt =>
            {
                switch (evt.error)
                {
                    // Code 0 means the socket is open; connected ends the wait and the host loop,
                    // while authorization goes on after this coroutine may have finished.
                    case 0:

                        wrapper = evt.wrapper;
                        connected = true;

                        AccountInfo accinfo = GlobalResources.GLOBAL_RESOURCES.accountInfo;
                        // dst is called from here only when the authorization reply comes; the
                        // camera plane distances are set after dst returns.
                        Action<AuthResponse> onAuthorized = response => {
                            authResult = response;
                            dst(authResult, evt.wrapper);

                            UIManager.inst.camEventUI.planeDistance = 500;
                            UIManager.inst.camChrFit.planeDistance = 100;
                        };

                        // With a uuid the token, dotSign and uuid are sent; otherwise only plfId.
                        if (accinfo.uuid != null)
                        {
                            NetManager.inst.readyAuthorized(onAuthorized, accinfo.token, accinfo.dotSign, accinfo.uuid);
                        }
                        else
                        {
                            NetManager.inst.readyAuthorized(onAuthorized, accinfo.plfId);
                        }

                        error_code = ConstValue.SUCCESS;
                        break;

                    case 1:

                        // Code 1 asks for a login reset and code 2 for a retry; either one ends
                        // the host loop after the wait.
                        error_code = error_resetLogin;
                        break;

                    case 2:

                        error_code = error_retry;
                        break;

                    default:

                        // Any other code leaves error_code at SUCCESS, so the wait below runs
                        // until timeout and the next host is tried.
                        error_code = ConstValue.SUCCESS;
                        break;
                }
            });

            /* busy-waiting */
            timeout = ConstValue.SUCCESS;
            // Polls each frame until the connect callback sets a nonzero error code, reports a
            // successful connect, or eachTimeout (3.2 seconds of frame time) passes.
            while (error_code == ConstValue.SUCCESS && !connected)
            {
                // Time.deltaTime is scaled frame time, so the timeout is affected by
                // Time.timeScale.
                timeout += Time.deltaTime;
                if (eachTimeout < timeout)
                    break;

                yield return null;
            }

            // A nonzero error code (reset-login or retry) or a successful connect ends the host
            // loop here. A timeout goes round again and disconnects before trying the next
            // address.
            if (error_code != ConstValue.SUCCESS || connected)
                break;
        }

        // Only the reset-login code triggers DisconnectError. Fatal and retry outcomes are cleared
        // to SUCCESS and reported to dst with no response and no socket.
        if (error_code == error_resetLogin)
        {
            DisconnectError();
        }
        else
        {
            error_code = ConstValue.SUCCESS;
            if (!connected)
            {
                dst(null, null);
            }
        }
    }
}
