/*
 * Sends a request packet and waits for the reply on packetRecieveEvent, then passes the reply to a
 * caller's callback; both methods are coroutines and must be run through StartCoroutine. On each
 * attempt, a handler stores the received packet cast to T, the request is sent, and WaitUntil
 * polls each frame until a reply arrives or a Time.time deadline passes, then the handler is
 * removed. RequestCharaAuthCoroutine retries silently a fixed number of times.
 * RequestCheckRoughLoginCoroutine instead asks the user on each timeout whether to keep waiting,
 * extends the wait, and shows an OK window that lets them cancel.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// サーバー通信マネージャー
/// パケット通信
/// </summary>
public partial class NetManager : MonoBehaviour
{
    /// <summary>
    /// キャラクター認証依頼
    /// サーバへキャラクター認証情報を取得する
    /// </summary>
    /// <returns>パケット認証結果</returns>
    public IEnumerator<object> RequestCharaAuthCoroutine<T>(System.Action<T> dest, RequestPacket requestPaket, float? timeOut = null, int retryCount = 3) where T : ResponsePacket
    {
        // 配信結果
        T responsPacket = null;

        // A null request ends the coroutine without calling dest.
        if (requestPaket == null) { yield break; }

        // 配信いらない時は空の処理
        if (dest == null)
        {
            dest = (res) => { };
        }

        // リトライ回数を設定
        int retryNum = 0;
        // The condition is <=, so there are retryCount + 1 sends; with the defaults that is 4
        // attempts of 15 seconds each, at most about 60 seconds.
        while (retryNum <= retryCount)
        {
            // パケット受信ハンドラを付加する
            // ネットワークマネージャーの受信イベントに関数を登録する
            PacketRecieveHandler handler = (type, res) =>
            {
                // Every received packet overwrites the result, and a packet of another type sets
                // it to null.
                responsPacket = res as T;
            };

            // 待ち時間取得
            float waitLimitTime = Time.time + ((timeOut.HasValue) ? timeOut.Value : 15f);

            // The handler is added before sending so that a reply arriving at once is not missed.
            packetRecieveEvent += handler;

            //パケット送信
            if (socketWapper != null)
            {
                // With no socket nothing is sent, but the attempt still waits out its full timeout
                // and counts as a retry.
                SendPacket(requestPaket, true);
            }

            // パケット受信まで待つ
            yield return new WaitUntil(() => responsPacket != null || Time.time > waitLimitTime);

            // 受信ハンドラ解除
            packetRecieveEvent -= handler;

            // 受信あり
            if (responsPacket != null) { break; }

            // If every attempt times out, the result stays null and dest is never called.
            retryNum++;
        }

        // 配信
        if (responsPacket != null) { dest(responsPacket); }
    }

    /// <summary>
    /// ならずもの認証依頼
    /// サーバへキャラクター認証情報を取得する
    /// </summary>
    /// <returns>パケット認証結果</returns>
    public IEnumerator<object> RequestCheckRoughLoginCoroutine<T>(
        System.Action<T> destSuccess,
        System.Action destCancel,
        RequestPacket requestPaket,
        float? timeOut = null,
        float? waitAddTime = null)
        where T : ResponsePacket
    {
        // 配信いらない時は空の処理
        if (destSuccess == null)
        {
            destSuccess = (res) => { };
        }

        // キャンセルした時の処理（いらない時は空の処理）
        if (destCancel == null)
        {
            destCancel = () => { };
        }

        // 待ち時間
        float waitTime = (timeOut.HasValue) ? timeOut.Value : 15f;

        // 継続した時の追加待ち時間
        float addWaitTime = (waitAddTime.HasValue) ? waitAddTime.Value : 15f;

        // This check runs after both callbacks have been given empty defaults, yet a null request
        // still ends the coroutine with neither callback called.
        if (requestPaket == null) { yield break; }

        YesNoExec yesNoExec = null;
        OkWindowExec okExec = null;
        bool isCancel = false;

        // 配信結果
        T responsPacket = null;

        do
        {
            // Losing the socket ends the coroutine without calling either callback.
            if (socketWapper == null) { yield break; }

            // パケット受信ハンドラを付加する
            // ネットワークマネージャーの受信イベントに関数を登録する
            PacketRecieveHandler handler = (type, res) =>
            {
                responsPacket = res as T;
            };

            // 待ち時間取得
            float limitTime = Time.time + waitTime;

            packetRecieveEvent += handler;

            //パケット送信
            SendPacket(requestPaket, true);

            // パケット受信まで待つ
            yield return new WaitUntil(() => responsPacket != null || Time.time > limitTime || isCancel);

            // 受信ハンドラ解除
            packetRecieveEvent -= handler;

            // Dialogs left from the previous round are destroyed before any new ones are created,
            // so they never stack.
            if (okExec)
            {
                DestroyImmediate(okExec.gameObject);
            }
            if (yesNoExec)
            {
                DestroyImmediate(yesNoExec.gameObject);
            }

            // 受信あり
            if (responsPacket != null) { break; }

            // キャンセルされた
            if (isCancel)
            {
                // A blank T from its parameterless constructor is created, so destSuccess at the
                // end also receives it after destCancel has run.
                responsPacket = System.Activator.CreateInstance<T>();
                destCancel();
                break;
            }

            // タイムアウトしたので継続するか確認する
            bool? isAddWait = null;
            // The callback receives true to keep waiting and false to cancel; the coroutine stays
            // paused until one is chosen.
            yesNoExec = YesNoExec.Create((result) =>
            {
                isAddWait = result;
            },
            StringTable.GetStringTable(StringTable.TableData.標準_キャンセルする),
            StringTable.GetStringTable(StringTable.TableData.標準_継続する));

            yesNoExec.transform.SetLocalPosZ(-599f);

            if (ConnectingDialogBase.Inst != null)
            {
                ConnectingDialogBase.Inst.transform.SetLocalPosY(225f);
            }

            yield return new WaitUntil(() => isAddWait.HasValue);

            if (!isAddWait.Value)
            {
                responsPacket = System.Activator.CreateInstance<T>();
                destCancel();

                if (yesNoExec)
                {
                    DestroyImmediate(yesNoExec.gameObject);
                }
                break;
            }

            // 待ち時間を延長する
            waitTime += addWaitTime;
            // The wait grows on each round: with defaults, 15 seconds, then 30, then 45.
            limitTime = Time.time + waitTime;

            // Pressing OK sets isCancel, which ends the next WaitUntil early and takes the cancel
            // path.
            okExec = OkWindowExec.Create((result) =>
            {
                isCancel = true;
            },
            StringTable.GetStringTable(StringTable.TableData.標準_OK),
            StringTable.GetStringTable(StringTable.TableData.標準_認証に失敗しました));

            okExec.transform.SetLocalPosZ(-599f);

            okExec.SetButtonLabelText(StringTable.GetStringTable(StringTable.TableData.標準_DL));
        }
        while (responsPacket == null);

        // Whatever dialog is still open is removed here with a deferred Destroy.
        if (yesNoExec)
        {
            Destroy(yesNoExec.gameObject);
        }
        if (okExec)
        {
            Destroy(okExec.gameObject);
        }

        // 配信
        if (responsPacket != null)
        {
            // On either cancel path this receives the blank instance, not a real reply.
            destSuccess(responsPacket);
        }
    }
}
