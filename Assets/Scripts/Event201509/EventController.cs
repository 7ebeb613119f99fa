/*
 * Drives the event timer overlay. A controller object made by Create registers itself with the
 * game system, spawns a TimerUI, and polls the server for the player's score every ten seconds
 * from Update. Each poll pushes kill count, rank, remaining players, phase and a countdown into
 * the timer. RestTime turns a duration into a local finish time, so the countdown keeps running
 * between polls. Start wires the timer's button to fetch the final result and open a ResultWindow
 * through ResultWindowDirector, and reads a configured time relative to the server clock. Timer
 * visibility is recomputed on every frame from the control pad and menu window state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Event201509;

/// <summary>
/// Stores only the finish moment on the local clock; the remaining time is derived on each read, so
/// it counts down without further calls.
/// </summary>
public class RestTime
{
    // 現在から、どのくらいの残り時間か。
    public TimeSpan rest_time
    {
        // 現在から、どのくらいの残り時間か。
        get
        {
            var _rest_time = m_finish_time - DateTime.Now;
            // Negative results are clamped to zero, so a past finish time, including the default
            // DateTime of an instance never set, reads as zero rather than as a negative span.
            if (_rest_time.TotalSeconds < 0)
            {
                 _rest_time = new TimeSpan(0, 0, 0);
            }
            return _rest_time;
        }
    }

    /// <summary>
    /// 残り時間を設定する。
    /// </summary>
    /// <param name="rest_time"></param>
    public void SetRestTime(TimeSpan rest_time)
    {
        m_finish_time = DateTime.Now + rest_time;
    }

    /// <summary>
    /// 終了時刻と現在時刻を設定して、残り時間を計算する。
    /// </summary>
    /// <param name="finish_time"></param>
    /// <param name="now_time"></param>
    public void SetRestTime(DateTime finish_time, DateTime now_time)
    {
        // Only the difference between the two arguments is used, and it is re-anchored on the
        // local clock, so a server-side finish time works even when the device clock differs:
        // finish 12:00 with server now 11:50 gives a finish ten minutes after local now.
        m_finish_time = DateTime.Now + (finish_time - now_time);
    }

    private DateTime m_finish_time;
}

namespace Event201509
{
    public class EventController : MonoBehaviour {
        public static EventController Create()
        {
            GameObject controllerObject = new GameObject("EventController");
            // AddComponent runs Awake at once on the new active object, so the timer exists and
            // the controller is registered before the caller gets the reference.
            return controllerObject.AddComponent<EventController>();
        }
        // Use this for initialization
        private void Awake () {
            GameSystem.inst.battleRoyaleEventController = this;
            m_timer = TimerUI.Create();
            // Only x and y are scaled by the UI rate; z stays 1.
            m_timer.transform.localScale = new Vector3(UIManager.inst.uiRate, UIManager.inst.uiRate, 1f);
        }
        IEnumerator Start()
        {
            if (m_timer)
            {
                // ボタンからリザルトを取得して表示する。
                m_timer.button_command = ()=>
                {
                    // Pressing the timer button fetches the result, hides the main UI and builds
                    // the result window; the builder's close command makes the main UI visible
                    // again.
                    CommonApi.Event201509GetResultStart(
                        (Event201509GetResultResponse result)=>
                        {
                            UIManager.MainUIVisible = false;
                            var director = new ResultWindowDirector();
                            director.CreateWindow(new ResultWindowBuilderInEvent201509GetResultResponse(result));
                        }
                    );
                };
            }
            // サーバー時刻を取得
            yield return CommonApi.GetServerTime(
                (DateTime now_time)=>
                {
                    ConstElement constTime = GlobalResources.GLOBAL_RESOURCES.constData.Find("Event201509::GetTime");
                    DateTime getTime;
                    // When the constant is absent the field is never set, so its rest_time reads
                    // zero.
                    if (constTime != null)
                    {
                        // The first entry of the constant is parsed as a yyyyMMddHHmm string and
                        // then taken relative to the server time just received.
                        DateTime.TryParseExact(constTime.value[0], "yyyyMMddHHmm", null, System.Globalization.DateTimeStyles.None, out getTime);
                        m_timer_not_enabled_time.SetRestTime(getTime, now_time);
                    }
                }
            );

            CommonApi.Event201509GetScoreStart(
                (Event201509GetScoreResponse score)=>
                {
                    if (m_timer)
                    {
                        m_timer.SetRanking(score.info.kill_cnt, score.info.rank);
                        // タイマー反映
                        m_timer.SetRestTime(score.StartRestTime);
                        m_timer.SetRemainingAmount(score.info.rest_player_num);
                        // A start countdown of zero or less means the event has begun, so the
                        // display switches to the time left in the current phase; e.g.
                        // StartRestTime 0 and NextPhaseRestTime 5 minutes shows 5 minutes.
                        if (score.StartRestTime.TotalSeconds <= 0)
                        {
                            // 開始後。
                            m_timer.SetRestTime(score.NextPhaseRestTime);
                        }
                        m_timer.SetLoseString(score.info.now_phase);
                    }
                }
            );
        }
        void Update() {
            // m_update_rest_time starts at the default finish time, which reads as zero, so the
            // first Update polls at once; each poll then resets the wait to m_interval, 10
            // seconds.
            if (m_update_rest_time.rest_time.TotalSeconds <= 0)
            {
                // 更新
                m_update_rest_time.SetRestTime(m_interval);
                // Same handling as the score callback in Start; m_timer is tested again inside
                // because the callback runs later than the request.
                CommonApi.Event201509GetScoreStart((Event201509GetScoreResponse score)=>
                {
                    if (m_timer)
                    {
                        m_timer.SetRanking(score.info.kill_cnt, score.info.rank);
                        m_timer.SetRestTime(score.StartRestTime);
                        m_timer.SetRemainingAmount(score.info.rest_player_num);
                        if (score.StartRestTime.TotalSeconds <= 0)
                        {
                            // 開始後。
                            m_timer.SetRestTime(score.NextPhaseRestTime);
                        }
                        m_timer.SetLoseString(score.info.now_phase);
                    }
                }
                );
            }

            // Polling above runs even without a timer; only the visibility step needs it.
            if (!m_timer)
            {
                return;
            }

            // ウィンドウ表示中やアニメーション中は表示しない。
            bool display = !UIManager.inst.main_menu_manager.IsWindowOpen() && !UIManager.inst.main_menu_manager.IsClosing();

            // Shown only while the player control pad is visible and no menu window is open or
            // closing.
            m_timer.gameObject.SetActive(UIManager.playerControlPad.Visible && display);
        }

        public void CreateStartEffect()
        {
            CreateEffect(AtlasResources.inst.main_atlas2, "convert_window", new Vector3(480f, 120f, 1f), new Vector3(0f, 0f, 0f));
        }

        public void CreateFinishEffect()
        {
            CreateEffect(AtlasResources.inst.main_atlas2, "convert_window2", new Vector3(480f, 120f, 1f), new Vector3(0f, 0f, 0f));
        }

        void CreateEffect(UIAtlas atlas, string spriteName, Vector3 localScale, Vector3 localAngle)
        {
            // The sprite is placed under the UI root, looked up by path on each call.
            GameObject root = GameObject.Find(GameConstants.UI_ROOT_PATH);
            UISprite sprite = NGUITools.AddSprite(root, atlas, spriteName);
            sprite.transform.localScale = localScale;
            sprite.transform.localEulerAngles = localAngle;
            TweenColor tc = sprite.gameObject.AddComponent<TweenColor>();
            // Fades in from alpha 0 over one second, unaffected by Time.timeScale, then sends End
            // to the sprite's own object.
            tc.from.a = 0.0f;
            tc.style = UITweener.Style.Once;
            tc.delay = 0.0f;
            tc.duration = 1.0f;
            tc.eventReceiver = sprite.gameObject;
            tc.ignoreTimeScale = true;
            tc.method = UITweener.Method.EaseInOut;
            tc.callWhenFinished = "End";
            TweenColorOutReceiver tcor = sprite.gameObject.AddComponent<TweenColorOutReceiver>();
            // The receiver gets a 2 second still time and is set to destroy the sprite at the end.
            tcor.stillTime = 2.0f;
            tcor.endToDestroy = true;
        }
        TimerUI m_timer;
        RestTime m_update_rest_time = new RestTime();
        RestTime m_timer_not_enabled_time = new RestTime();
        /// <summary>
        /// Wait between score polls in Update.
        /// </summary>
        TimeSpan m_interval = new TimeSpan(0, 0, 10);
    }
}
