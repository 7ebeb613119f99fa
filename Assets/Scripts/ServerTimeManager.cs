/*
 * Keeps an estimate of server time: the last fetched server time plus the unscaled seconds counted
 * since it arrived, exposed as EmulationTime. Update advances that count every frame and, while
 * logged in with no request pending, starts a refetch once the interval timer passes 50 seconds;
 * UpdateSeverTimeChace starts one on demand. GetSeverTimeExec waits out any pending request before
 * sending its own. Reset clears the pending flag and interval timer and stops the tracked request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerTimeManager : MonoBehaviour
{
    //現在のサーバー時間
    public DateTime SeverTime => serverTime;
    public DateTime EmulationTime => serverTime.AddSeconds(emulationTimer);

    /// <summary>
    /// サーバー時間再取得までのタイマー
    /// </summary>
    float intervalTimer = 0f;
    //サーバ時間のエミュレーションタイマー
    float emulationTimer = 0f;
    readonly float GET_SEVERTIME_INTERVAL = 50f;

    bool isReqest = false;

    Coroutine serverRquestCR = null;
    DateTime serverTime = DateTime.Now;

    void Update()
    {
        // Unscaled time keeps the estimate advancing even when the time scale is changed; the
        // interval timer below uses scaled time.
        emulationTimer += Time.unscaledDeltaTime;
        if(isReqest)
        {
            return;
        }
        if (NetManager.inst.isLogin)
        {
            if (intervalTimer > GET_SEVERTIME_INTERVAL)
            {
                StartCoroutine(GetSeverTimeExec());
            }
            intervalTimer += Time.deltaTime;
        }
    }

    public Coroutine UpdateSeverTimeChace()
    {
        return StartCoroutine(GetSeverTimeExec());
    }

    IEnumerator GetSeverTimeExec()
    {
        while (isReqest)
            yield return null;

        // Captured before the request, so seconds that pass while waiting stay in the timer: 60 at
        // the start and 61.5 at the response leaves 1.5 after the new time is stored.
        float prevEmulationTime = emulationTimer;

        serverRquestCR = CommonApi.GetServerTimeOnLocale((t) =>
        {
            serverTime = t;
            emulationTimer -= prevEmulationTime;
            //emulationTimerをリセットすると、直近までアプリケーションを起動していた時に時間が戻るため再取得のたびに待ち時間が増えてしまう
            //そのため、今回の取得で補完されたぶん差っ引いて、オーバーフローが起きないよう誤差を小さくする
            //取得のたびに1/2ずつ小さくするため、実質的にはサーバ時間を最初に1回取得できていれば基本的には取れ続けることになる
            while (emulationTimer < 0)
                emulationTimer *= 0.5f;
        });

        isReqest = true;

        yield return serverRquestCR;

        // The interval restarts only after the request finishes, so the next automatic fetch comes
        // 50 seconds after completion.
        intervalTimer = 0;
        isReqest = false;

        serverRquestCR = null;
    }
    public void Reset()
    {
        isReqest = false;
        intervalTimer = 0;
        if (serverRquestCR != null)
        {
            NetManager.inst.StopCoroutine(serverRquestCR);
        }
        serverRquestCR = null;
    }


}
