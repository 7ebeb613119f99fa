/*
 * Sends request packets to the game server and hands typed responses to callbacks, either over a
 * fresh socket to the proxy host with a short timeout or through the shared NetManager exchange.
 */
using UnityEngine;

namespace Avabel
{
    public static class ServerAPI
    {
        private static global::NetManager netManager
        {
            get { return global::NetManager.inst; }
        }

        const float easyPacketChangeTimeout = 2f;

        /// <summary>
        /// Opens a new socket per call to the current server's proxy host and port; if setup fails
        /// the callback receives null at once and null is returned, otherwise the exchange runs on
        /// NetManager with a 2-second timeout and the error argument is dropped, so callers see
        /// only the response.
        /// </summary>
        public static Coroutine EasyPacketChange<T>(System.Action<T> dst, global::RequestPacket requestPaket) where T : global::ResponsePacket
        {
            global::TcpSocketWrapper tcpSocket = new global::TcpSocketWrapper();
            {
                var currentServerInfo = global::ServerInfo.currentServerInfo;
                {
                    var proxyGameServerHostPort = currentServerInfo.ProxyGameServerHostPort;
                    if (!tcpSocket.setupSocket(proxyGameServerHostPort.host, proxyGameServerHostPort.port))
                        tcpSocket = null;
                }
            }
            if (tcpSocket == null)
            {
                if (dst != null)
                    dst(null);
                return null;
            }
            return netManager.StartCoroutine(
                tcpSocket.exchangePaketTask<T>(
                    (response, e) =>
                    {
                        if (dst != null)
                            dst(response);
                    }, requestPaket, easyPacketChangeTimeout));
        }

        public static Coroutine ChangeNameGetHistory(System.Action<global::ChangeNameGetHistoryResponse> dest, int charNo)
        {
            return netManager.ExchangePacket(dest, new global::ChangeNameGetHistoryRequest(charNo));
        }

        public static Coroutine UniqIdExists(System.Action<global::UniqIdExistsResponse> dest, string garnorexId)
        {
            return EasyPacketChange(dest, new global::UniqIdExistsRequest(garnorexId));
        }
    }
}
