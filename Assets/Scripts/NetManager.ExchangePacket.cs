/*
 * Runs request/response exchanges for NetManager as Unity coroutines. A request is written to the
 * socket wrapper, then the coroutine polls the request's analysisPacketType and
 * responseAnalysisType, which are set outside these methods. It hands the reply to a caller
 * callback, or stops on an error or SetGox state. Plain variants add a timeout and retry limit,
 * and dialog variants ask through DialogueManager whether to resend. Trap variants also scan two
 * received-packet lists for a packet a caller predicate accepts, swapping the lists after each
 * unmatched poll. The file also fills the table mapping system PacketTypes to SystemPacketMeta
 * handlers.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class NetManager : MonoBehaviour
{
    #region EventHandler

    /// <summary>
    /// パケット受信イベントハンドラ
    /// </summary>
    /// <param name="packet"></param>
    public event PacketRecieveHandler packetRecieveEvent;

    #endregion EventHandler

    /// <summary>
    /// パケットを送信します
    /// </summary>
    /// <param name="requestPaket"></param>
    /// <returns></returns>
    public bool SendPacket(RequestPacket requestPaket, bool flush = true)
    {
        // True only means Send was called with a packet and a socket wrapper present, not that
        // anything was received or answered; a null packet or a null socket wrapper both give
        // false and send nothing.
        if (requestPaket != null)
        {
            if (socketWapper != null)
            {
                // リクエストパケットを送る
                requestPaket.Send(socketWapper, flush);
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    public Coroutine ExchangePacket<T>(System.Action<T> dst, RequestPacket requestPaket) where T : ResponsePacket
    {
        // The coroutine runs on this NetManager, and with no timeout it keeps polling until the
        // request reaches an error, Set or SetGox state.
        return StartCoroutine(ExchangePacketInternal(dst, requestPaket));
    }

    public Coroutine ExchangePacket<T>(System.Action<T> dst, RequestPacket requestPaket, float timeOut) where T : ResponsePacket
    {
        // The timeout is compared with the length of the next wait, not with the time elapsed
        // since sending; see the worked example in the shared wait loop.
        return StartCoroutine(ExchangePacketInternal(dst, requestPaket, timeOut));
    }

    /// <summary>
    /// retryCount is compared with the request's own retryCounter after every wait; passing zero
    /// turns that check off.
    /// </summary>
    public Coroutine ExchangePacket<T>(System.Action<T> dst, RequestPacket requestPaket, float timeOut, int retryCount) where T : ResponsePacket
    {
        return StartCoroutine(ExchangePacketInternal(dst, requestPaket, timeOut, retryCount));
    }


    /// <summary>
    /// リクエストパケットを送ります
    /// 戻り値的なものには、レスポンスパケットを返します
    /// </summary>
    public Coroutine ExchangePacketWithOwner<T>(System.Action<T> dst, RequestPacket requestPaket, MonoBehaviour monoBehaviour) where T : ResponsePacket
    {
        // Runs on the caller-supplied MonoBehaviour instead of this one, so destroying or
        // deactivating that owner stops the wait and no callback is made; a null owner throws a
        // NullReferenceException here.
        return monoBehaviour.StartCoroutine(ExchangePacketInternal(dst, requestPaket));
    }

    /// <summary>
    /// リクエストパケットを送ります
    /// 戻り値的なものには、レスポンスパケットを返します
    /// </summary>
    /// <param name="dest"></param>
    /// <param name="requestPaket"></param>
    /// <returns></returns>
    private IEnumerator ExchangePacketInternal<T>(System.Action<T> dest, RequestPacket requestPaket, float? timeOut = null, int retryCount = 0) where T : ResponsePacket
    {
        // The outer loop body always ends in yield break, so the request is sent once per call,
        // and breaking out of the wait loop ends the coroutine without sending again.
        while (true)
        {
            // seekTime is both the next wait and the timeout yardstick; it grows by 0.1 after each
            // wait, so the waits run 0.1, 0.2, 0.3 seconds and so on.
            float seekTime = 0.1f;

            // Both flags are true when their feature is off: timeOutFlag means no timeout was
            // given and retryFlag means retryCount is zero.
            bool timeOutFlag = timeOut == null;
            bool retryFlag = retryCount == 0;

            // リクエストパケット送信
            SendPacket(requestPaket);

            // パケットのレスポンスを待機する
            while (true)
            {
                // ERRORの場合終了
                if (IsErrorPacketType(requestPaket.analysisPacketType))
                {
                    // An error state ends the exchange with no callback and no log.
                    yield break;
                }

                // SetGoxがあったら、Close(中断)で終了
                if (requestPaket.responseAnalysisType == ResponseAnalysisType.SetGox)
                {
                    // SetGox also ends the exchange without calling dest.
                    yield break;
                }

                // レスポンスがあったら、コールバックして終了
                if (requestPaket.responseAnalysisType == ResponseAnalysisType.Set)
                {
                    // The direct cast throws InvalidCastException if the stored response is not a
                    // T. This check comes before the timeout test, so a reply already present is
                    // delivered even when the timeout would fire on the same pass.
                    dest((T)requestPaket.responsePacket);
                    yield break;
                }

                // 待機時間が設定されてたら中断する
                if (!timeOutFlag && (float)timeOut < seekTime)
                {
                    Debug.LogError("TimeOut");
                    yield break;
                }

                // WaitForSeconds counts scaled game time, so a Time.timeScale of zero stalls the
                // polling.
                yield return new WaitForSeconds(seekTime);
                
                // 一定時間守備されたら再通信する
                if (!retryFlag && retryCount < requestPaket.retryCounter)
                {
                    // Leaves the wait loop once the request's retryCounter exceeds retryCount;
                    // this is skipped when retryCount is zero.
                    break;
                }

                // 一定時間足しておく
                seekTime += 0.1f;
            }
            // Reached only after the retry check breaks the wait loop; the coroutine ends here
            // without calling dest.
            yield break;
        }
    }

    /// <summary>
    /// パケットをやり取りする用のコルチンを返すよん
    /// 成功した場合はCoroutineRequestResult.Successを
    /// 失敗した場合はFailedが返ってくるよん
    /// </summary>
    /// <param name="dst"></param>
    /// <param name="cancel"></param>
    /// <param name="requestPacket"></param>
    /// <returns></returns>
    public Coroutine ExchangePacketWithDialog<T>(Action<T> dst, Action cancel, RequestPacket requestPacket) where T : ResponsePacket
    {
        // The outcome reaches the caller only through the success or cancel callbacks; the
        // returned handle lets a caller yield until the exchange ends.
        return StartCoroutine(ExchangePacketWithDialogInternal(dst, cancel, requestPacket));
    }

    /// <summary>
    /// 非同期で送信した場合見れて戻り値複スルベき
    /// </summary>
    /// <param name="destSuccess">Resultが成功Success Failed失敗した場合</param>
    /// <param name="destCancel"></param>
    /// <param name="requestPaket"></param>
    /// <returns></returns>
    private IEnumerator ExchangePacketWithDialogInternal<T>(Action<T> destSuccess, Action destCancel, RequestPacket requestPaket, float? timeOut = null, float? waitAddTime = null) where T : ResponsePacket
    {
        // 次のステップ
        int currentStep = 0;

        // Step 0 sends and waits for Set; step 1 runs the callback on a reply (Set), else shows the
        // retry dialog. The seek time here is reset every pass and never grows, so all waits in this method are 0.1
        // seconds.
        while (true)
        {
            float seekTime = 0.1f;

            // 1.0 初回 リクエストパケット送信
            if (currentStep == 0)
            {
                // パケットを送信
                SendPacket(requestPaket);

                // レスポンスを確認する
                while (true)
                {
                    // エラーの場合終了
                    if (IsErrorPacketType(requestPaket.analysisPacketType))
                    {
                        // An error state exits without calling either callback, including
                        // destCancel.
                        yield break;
                    }

                    // レスポンスを確認する
                    if (requestPaket.responseAnalysisType == ResponseAnalysisType.Set)
                    {
                        // 次のステップに進む
                        currentStep++;
                        // break leaves only the wait loop; the step-1 block runs in the same frame
                        // with the response still Set.
                        break;
                    }
                    else if (requestPaket.responseAnalysisType == ResponseAnalysisType.SetGox)
                    {
                        // 失敗した場合は終了する
                        yield break;
                    }

                    yield return new WaitForSeconds(seekTime);
                }
            }

            // 中断として完了できる
            // 2.0 リトライ確認ダイアログを表示する
            if (currentStep == 1)
            {
                // コールバックの処理を行う
                if (requestPaket.responseAnalysisType == ResponseAnalysisType.Set)
                {
                    // The null-conditional invoke lets a null success callback simply end the
                    // exchange, but the cast still throws if the response is not a T.
                    destSuccess?.Invoke((T)requestPaket.responsePacket);
                    yield break;
                }

                //ダイアログを表示する
                bool selectOnkey = false;


                // 確認ダイアログの表示はリトライ時に実行
                DialogueManager.Instance.Show("MsgNetRetryTitle", "MsgNetTimeRetry", false,
                    new DialogueManager.DialogueInfo.DialogueButtonInfo(
                        "Common_Btn_021",
                        () =>
                        {
                            // The button lambdas capture selectOnkey and currentStep from the
                            // iterator, so assignments made when a button is pressed are seen by
                            // the polling loop and the step test after the delay.
                            selectOnkey = true;

                            // キャンセルを通知する
                            destCancel?.Invoke();
                        }),
                    new DialogueManager.DialogueInfo.DialogueButtonInfo(
                        "Cmn001",
                        () =>
                        {
                            // Resetting the step to 0 and discarding the packet happen inside the
                            // callback; after the delay below the request is sent again.
                            selectOnkey = true;

                            // 次のステップに進む
                            currentStep = 0;

                            // 破棄します
                            requestPaket.Discard();
                         })
                );

                // ダイアログの応答を待機する
                while (selectOnkey == false)
                {
                    // 待機する
                    yield return new WaitForSeconds(seekTime);
                }
                //遅延
                yield return new WaitForSeconds(waitAddTime == null ? 2f : (float)waitAddTime);
                // リトライの場合は再送信する
                if (currentStep == 0)
                {
                    // continue skips the final yield break; the next pass redeclares seekTime and
                    // re-enters step 0.
                    continue;
                }
                // 終了する
                yield break;
            }

            // 一定時間足しておく
            seekTime += 0.1f;
        }
    }

    /// <summary>
    /// リクエストパケットを送ります
    /// トラップする！(驟雨の監獄時に引っかかにいく)
    /// ものには、レスポンスパケットを返します
    /// </summary>
    /// <param name="dst"></param>
    /// <param name="requestPaket"></param>
    /// <returns></returns>
    public Coroutine ExchangePacketWithTrap<T>(Action<T> dst, RequestPacket requestPaket, System.Predicate<T> match) where T : ResponsePacket
    {
        // コルーチンの戻り値を返す
        return StartCoroutine(ExchangePacketWithTrapInternal(dst, requestPaket, match));
    }

    /// <summary>
    /// リクエストパケットを送ります
    /// トラップする！(驟雨の監獄時に引っかかにいく)
    /// レスポンスパケットを返します
    /// </summary>
    private IEnumerator ExchangePacketWithTrapInternal<T>(Action<T> dest, RequestPacket requestPaket, System.Predicate<T> match) where T : ResponsePacket
    {
        // This outer loop has no exit of its own. After a Trap reply is handed to dest the wait
        // loop breaks, and the request is sent again and polling resumes.
        while (true)
        {
            // Never increased in this method, so every poll waits 0.1 seconds.
            float seekTime = 0.1f;

            // リクエストパケット送信
            SendPacket(requestPaket);

            // 最終的に一致したパケットを返す
            ResponsePacket trapResponsePacket = null;

            // レスポンスパケットを受信したらコールバックで知らせてね
            while (true)
            {
                // 応答を待つ
                yield return new WaitForSeconds(seekTime);


                // ERROR が返ってきたら終了
                if (IsErrorPacketType(requestPaket.analysisPacketType))
                {
                    // Exits with no callback.
                    yield break;
                }

                // 見つかった場合
                if (requestPaket.analysisPacketType == PacketType.PACKET_TYPE_ROLLING)
                {
                    // A ROLLING analysis type ends the exchange with an error log and no callback.
                    Debug.LogError("ロング");

                    yield break;
                }

                // バッファに貯まっているレスポンスパケットを確認する
                // 一致したパケットをキャスト
                // The reply the socket matched to this request comes first; a buffered packet of the type overrides it.
                T responsePacket = requestPaket.responsePacket as T;
                // Only the first buffered entry whose packetType equals the request's analysis
                // type is examined. The break sits outside the conversion check, so a failed
                // conversion also ends the search.
                foreach (var packet in responsePacketBufferCurrent)
                {
                    // パケットの種類がトラップ中であれば
                    if (packet.packetType == requestPaket.analysisPacketType)
                    {
                        T temp = Convert.ChangeType(packet.packet, typeof(T)) as T;
                        if (temp != null)
                        {
                            responsePacket = temp;
                            // trapResponsePacket is declared outside the wait loop, so a buffered
                            // packet found on this poll is still available to the Trap check after
                            // the lists are swapped.
                            trapResponsePacket = responsePacket;
                        }
                        break;
                    }
                }

                // 一致したレスポンスパケットがあれば、コールバックを実行する
                // レスポンスがtrap対象であれば処理を返す
                if (responsePacket != null && match(responsePacket))
                {
                    // コールバックを実行する
                    dest(responsePacket);

                    // レスポンスパケットの破棄
                    foreach (var packet in responsePacketBufferCurrent)
                    {
                        // パケットの種類がトラップ中であれば
                        if (packet.packetType == requestPaket.analysisPacketType)
                        {
                            T temp = Convert.ChangeType(packet.packet, typeof(T)) as T;
                            if (temp != null)
                            {
                                // Removes the first entry of the trapped type that converts to T.
                                // Breaking right after Remove stops the foreach before its
                                // enumerator moves over the modified List, which would throw
                                // InvalidOperationException.
                                responsePacketBufferCurrent.Remove(packet);
                                break;
                            }
                        }

                    }

                    yield break;
                }

                // バッファの内容をマージする
                SwitchPacketBuffer();

                // モンスターパケットのゴミコードはこの場所で
                if (trapResponsePacket != null && trapResponsePacket.responseAnalysisType == ResponseAnalysisType.Trap)
                {
                    // コールバックを実行する
                    dest((T)trapResponsePacket);
                    // A buffered Trap reply is delivered even when match rejected it. Breaking
                    // here returns to the outer loop, which resends the request.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// パケットをやり取りする用のコルチンを返すよん
    /// 成功した場合はCoroutineRequestResult.Successを
    /// 失敗した場合はFailedが返ってくるよん
    /// </summary>
    /// <param name="dest"></param>
    /// <param name="cancel"></param>
    /// <param name="requestPaket"></param>
    /// <returns></returns>
    public Coroutine ExchangePacketWithTrapAndDialog<T>(Action<T> dest, Action cancel, RequestPacket requestPaket, System.Predicate<T> match) where T : ResponsePacket
    {
        // Like the dialog variant, results arrive only through dest or cancel, and the coroutine
        // runs on this NetManager.
        return StartCoroutine(ExchangePacketWithTrapAndDialogInternal(dest, cancel, requestPaket, match));
    }

    /// <summary>
    /// 非同期で送信した場合見れて戻り値複スルベき
    /// </summary>
    /// <param name="successDest">Resultが成功Success Failed失敗した場合</param>
    /// <param name="cancelDest"></param>
    /// <param name="requestPaket"></param>
    /// <returns></returns>
    private IEnumerator ExchangePacketWithTrapAndDialogInternal<T>(Action<T> successDest, Action cancelDest, RequestPacket requestPaket, System.Predicate<T> match, float? waitTime = null, float? waitAddTime = null) where T : ResponsePacket
    {
        // 次のステップ
        int currentStep = 0;

        // Each pass redeclares seekTime and trapResponsePacket. Step 0 sends, the wait loop runs
        // on every pass, and step 1 shows the dialog and then always ends the coroutine.
        while (true)
        {
            float seekTime = 0.1f;

            // 1.0 初回 リクエストパケット送信
            if (currentStep == 0)
            {
                // リクエストパケットを送る
                SendPacket(requestPaket);
            }

            ResponsePacket trapResponsePacket = null;

            // レスポンスを確認する
            while (true)
            {
                // 応答を待っちゃう
                yield return new WaitForSeconds(seekTime);

                // エラーの場合終了
                if (IsErrorPacketType(requestPaket.analysisPacketType))
                {
                    // Exits without calling successDest or cancelDest.
                    yield break;
                }

                // バッファに貯まっているレスポンスパケットを確認する
                // 一致したレスポンスパケット
                // The reply the socket matched to this request comes first; a buffered packet of the type overrides it.
                T responsePacket = requestPaket.responsePacket as T;
                // 一致したパケットをキャスト
                foreach (var packet in responsePacketBufferCurrent)
                {
                    // パケットの種類がトラップ中であれば
                    if (packet.packetType == requestPaket.analysisPacketType)
                    {
                        T temp = Convert.ChangeType(packet.packet, typeof(T)) as T;
                        if (temp != null)
                        {
                            responsePacket = temp;
                            trapResponsePacket = responsePacket;
                            // Here the break is inside the conversion check, so the search
                            // continues past entries of the type that fail to convert, unlike the
                            // trap-only variant.
                            break;
                        }
                    }
                }

                // マッチ関数を使い対象のものなら終了する
                if (requestPaket.responseAnalysisType == ResponseAnalysisType.Set && responsePacket != null && match(responsePacket))
                {
                    // Success needs three things: the request state is Set, some response is a T,
                    // and match accepts it. A Set reply that match rejects keeps the loop polling
                    // every 0.1 seconds.
                    NetLog("Set " + requestPaket.responseAnalysisType);

                    // コールバックの処理を行う
                    successDest(responsePacket);

                    // 次のステップに進む
                    currentStep++;
                    // Step 1 follows, so the retry dialog is shown after successDest has already
                    // received the response.
                    break;
                }
                else if (requestPaket.responseAnalysisType == ResponseAnalysisType.SetGox)
                {
                    // 失敗した場合は終了する
                    cancelDest();

                    // SetGox calls cancelDest directly, without a null check, before ending.
                    yield break;
                }

                // バッファの内容をマージする
                SwitchPacketBuffer();

                // モンスターパケットのゴミコードはこの場所で
                if (trapResponsePacket != null && trapResponsePacket.responseAnalysisType == ResponseAnalysisType.Trap)
                {
                    // コールバックを実行する
                    successDest((T)trapResponsePacket);
                    // 次のステップに進む
                    currentStep++;
                    // A buffered Trap reply also counts as success: it goes to successDest without
                    // passing through match and moves on to the dialog step.
                    break;
                }
            }

            // 2.0 リトライ確認ダイアログを表示する
            if (currentStep == 1)
            {
                //ダイアログを表示する
                bool selectOnkey = false;

                // 確認ダイアログの表示はリトライ時に実行
                DialogueManager.Instance.Show("MsgNetRetryTitle", "MsgNetTimeRetry", false,
                    new DialogueManager.DialogueInfo.DialogueButtonInfo(
                        "Common_Btn_021",
                        () =>
                        {
                            // Both button callbacks set selectOnkey through the shared closure,
                            // which releases the 0.1-second polling loop below.
                            selectOnkey = true;

                            // キャンセルを通知する
                            cancelDest?.Invoke();
                        }),
                    new DialogueManager.DialogueInfo.DialogueButtonInfo(
                        "Cmn001",
                        () =>
                        {
                            // Whichever button is pressed, the coroutine ends after the delay;
                            // this button additionally discards the request and resets the step
                            // variable.
                            selectOnkey = true;

                            // 次のステップに進む
                            currentStep = 0;

                            // リクエストパケットの破棄
                            requestPaket.Discard();
                        })
                );

                // ダイアログの応答を待機する
                while (selectOnkey == false)
                {
                    yield return new WaitForSeconds(seekTime);
                }

                // 遅延
                yield return new WaitForSeconds(waitAddTime == null ? 2f : (float)waitAddTime);

                // 終了する
                yield break;
            }
        }
    }

    #region PacketMetaData

    /// <summary>
    /// These properties return the backing fields directly, so after SwitchPacketBuffer swaps the
    /// fields, the next read of responsePacketBufferCurrent returns the other list.
    /// </summary>
    private Dictionary<PacketType, SystemPacketMeta> systemPacketMetaDictionary => _systemPacketMetaDictionary;

    // アクティブなパケットバッファ
    private List<ReceivePacketInfo> responsePacketBufferNext => _responsePacketBufferNext;

    // 非アクティブなパケットバッファ
    private List<ReceivePacketInfo> responsePacketBufferCurrent => _responsePacketBufferCurrent;

    /// <summary>
    /// パケットバッファの内容を入れ替える
    /// </summary>
    private void SwitchPacketBuffer()
    {
        // Only references are exchanged and neither list is cleared, so after two swaps the
        // original list is current again with whatever it held.
        var temp = _responsePacketBufferNext;

        _responsePacketBufferNext = _responsePacketBufferCurrent;
        _responsePacketBufferCurrent = temp;
    }

    /// <summary>
    /// リクエスト送信前に実行される
    /// </summary>
    private void ClearResponsePacket()
    {
        // Empties both lists, so the trap coroutines find nothing buffered until new entries are
        // added.
        responsePacketBufferNext.Clear();
        responsePacketBufferCurrent.Clear();
    }

    /// <summary>
    /// パケットメタの初期化
    /// </summary>
    private void InitializePacketMetaData()
    {

        // Indexer assignment adds or replaces, so calling this again overwrites entries instead of
        // throwing on duplicate keys.
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_ERROR] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_ERROR);
        // The first SystemPacketMeta argument is true only for COMMAND, COMMAND_RESPONSED,
        // CHRINFO, CHRINFO_RESPONSED, NICOTEAM_GET_SCORE and AUTO_HUNT_STATUS_NOTICE; every other
        // type gets false.
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_COMMAND] = new SystemPacketMeta(true, ExcuteSystemPacketEvent_PACKET_TYPE_COMMAND);
        // COMMAND_RESPONSED reuses the COMMAND handler, so one method receives both types.
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_COMMAND_RESPONSED] = new SystemPacketMeta(true, ExcuteSystemPacketEvent_PACKET_TYPE_COMMAND);

        // キャラち基本情報
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_CHRINFO] = new SystemPacketMeta(true, ExcuteSystemPacketEvent_PACKET_TYPE_CHRINFO);
        // CHRINFO_RESPONSED likewise shares the CHRINFO handler.
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_CHRINFO_RESPONSED] = new SystemPacketMeta(true, ExcuteSystemPacketEvent_PACKET_TYPE_CHRINFO);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_CHRSTAT] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_CHRSTAT);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_CHRBUF] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_CHRBUF);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_CHRBUF_MIN] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_CHRBUF_MIN);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_CHRCOND] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_CHRCOND);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_CHRAVATAR] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_CHRAVATAR);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_EXP] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_EXP);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_FORCE_CLIENT_SHOW_SESSION] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_FORCE_CLIENT_SHOW_SESSION);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_EQUIP_RELOAD] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_EQUIP_RELOAD);

        systemPacketMetaDictionary[PacketType.PACKET_TYPE_HITSKILL] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_HITSKILL);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_INVOKESKILL] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_INVOKESKILL);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_INVOKESKILL_WITH_DIRECTION] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_INVOKESKILL_WITH_DIRECTION);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_LONGTIMESKILLINFO] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_LONGTIMESKILLINFO);
        systemPacketMetaDictionary[PacketType.PACKET_SKILL_STATUS_INFO] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_SKILL_STATUS_INFO);

        systemPacketMetaDictionary[PacketType.PACKET_TYPE_MOBINFO] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_MOBINFO);

        /**
         * マップ移動
         */
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_JUMP] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_JUMP);

        // 移動系
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_MOVE_POS] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_MOVE_POS);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_MOVE_POS_SHORT] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_MOVE_POS_SHORT);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_MOVE_LIGHT] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_MOVE_LIGHT);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_MOVE_DETAIL] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_MOVE_DETAIL);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_MOVE_DIR_Y] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_MOVE_DIR_Y);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_ADJUSTMOVE] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_ADJUSTMOVE);

        // 攻撃系
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_EMOTION_KBN] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_EMOTION_KBN);
        // ROLLING is also the analysis type on which the trap-only exchange stops with an error
        // log.
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_ROLLING] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_ROLLING);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_CASTSPELL] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_CASTSPELL);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_CASTSPELL_WEAPON_KBN] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_CASTSPELL_WEAPON_KBN);
        systemPacketMetaDictionary[PacketType.PACKET__MOVE_LIGHT_WVW_WEAPON] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE__MOVE_LIGHT_WVW_WEAPON);

        systemPacketMetaDictionary[PacketType.PACKET_TYPE_SYSMSG] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_SYSMSG);

        systemPacketMetaDictionary[PacketType.PACKET_TYPE_CHAT] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_CHAT);

        systemPacketMetaDictionary[PacketType.PACKET_TYPE_INVENTORYNOTIFYFULL] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_INVENTORYNOTIFYFULL);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_INVENTORYNOTIFY_REDUCE] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_INVENTORYNOTIFY_REDUCE);

        systemPacketMetaDictionary[PacketType.PACKET_TYPE_BAG_FULL_ICON_NOTIFY] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_BAG_FULL_ICON_NOTIFY);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_BAG_FREE_ICON_NOTIFY] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_BAG_FREE_ICON_NOTIFY);

        systemPacketMetaDictionary[PacketType.PACKET_TYPE_MOBFIELDOUT] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_MOBFIELDOUT);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_MOBFIELDCHANGE] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_MOBFIELDCHANGE);

        //  移動系
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_PORTALTOUCH] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_PORTALTOUCH);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_PORTAL_SPAWN] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_PORTAL_SPAWN);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_MOBDROP_ITEM] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_MOBDROP_ITEM);

        systemPacketMetaDictionary[PacketType.PACKET_TYPE_PVP_NOTIFY] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_PVP_NOTIFY);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_ACHIEVE_NOTIFY] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_ACHIEVE_NOTIFY);

        /** ダンジョン */
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_DUNGEON_ENEMY_COUNT_NOTIFY] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_DUNGEON_ENEMY_COUNT_NOTIFY);
        // The boss-death and clear notifications are routed to the enemy-count handler, so that
        // one method receives all three dungeon types.
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_DUNGEON_BOSSDIE_NOTIFY] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_DUNGEON_ENEMY_COUNT_NOTIFY);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_DUNGEON_CLEAR_NOTIFY] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_DUNGEON_ENEMY_COUNT_NOTIFY);

        /** 表示状態変更 */
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_HEAD_ICON_SET] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_HEAD_ICON_SET);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_FORCE_ENEMY_REMOVE] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_FORCE_ENEMY_REMOVE);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_FRIEND_ASK_KBN] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_FRIEND_ASK_KBN);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_CREATION_KBN] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_CREATION_KBN);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_CREATION_MULTI_KBN] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_CREATION_MULTI_KBN);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_FORCE_WARP] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_FORCE_WARP);

        systemPacketMetaDictionary[PacketType.PACKET_TYPE_REFILE_FORCED_MOVE_MAP] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_REFILE_FORCED_MOVE_MAP);

        /** ペット */
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_PET_EQUPPING_STATE] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_PET_EQUPPING_STATE);

        /** ギルバト */
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_ASF_GUILD_BATTLE_NOTIFY_START] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_ASF_GUILD_BATTLE_NOTIFY_START);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_ASF_GUILD_BATTLE_NOTIFY_FINISH] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_ASF_GUILD_BATTLE_NOTIFY_FINISH);

        systemPacketMetaDictionary[PacketType.PACKET_TYPE_TRAP_KBN] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_TRAP_KBN);

        systemPacketMetaDictionary[PacketType.PACKET_TYPE_NICOTEAM_GET_SCORE] = new SystemPacketMeta(true, ExcuteSystemPacketEvent_PACKET_TYPE_NICOTEAM_GET_SCORE);

        /*通知*/
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_EVERYDAYLOGIN_NOTIFY] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_EVERYDAYLOGIN_NOTIFY);
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_MAIL_NOTICE] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_MAIL_NOTICE);

        /*対人*/
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_WVW_FORCE_GET_OUT_WEAPON] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_WVW_FORCE_GET_OUT_WEAPON);

        systemPacketMetaDictionary[PacketType.PACKET_TYPE_INSPECTION_NOTIFY] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_INSPECTION_NOTIFY);

        systemPacketMetaDictionary[PacketType.PACKET_TYPE_AUTO_HUNT_STATUS_NOTICE] = new SystemPacketMeta(true, ExcuteSystemPacketEvent_PACKET_TYPE_AUTO_HUNT_STATUS_NOTICE);

        systemPacketMetaDictionary[PacketType.PACKET_TYPE_PING] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_PING);
        /*パケット*/
        systemPacketMetaDictionary[PacketType.PACKET_TYPE_TEAM_TYPE_CHANGE_NOTIFY] = new SystemPacketMeta(false, ExcuteSystemPacketEvent_PACKET_TYPE_TEAM_TYPE_CHANGE_NOTIFY);
    }

    #endregion PacketMetaData
}
