/*
 * Drives the guild-battle timer overlay. On creation it registers itself with GameSystem and
 * builds a TimerUI, then polls the score API every five seconds to refresh the timer's ranking and
 * countdown. The timer's button fetches battle results and opens a ResultWindow, and the main UI
 * stays hidden until that window is closed or this controller is destroyed. Each frame the timer
 * is shown only while the player control pad is visible and no main-menu window is open or
 * closing.
 */
using UnityEngine;
using AsfGuildBattle;
using System;

namespace AsfGuildBattle
{
    public class EventController :  UnityEngine.MonoBehaviour
    {
        private AsfGuildBattle.TimerUI m_timer = null;
        /// <summary>
        /// Set only when a result response arrives; DestroyWindow reads it to tear the window down
        /// and restore the main UI.
        /// </summary>
        private AsfGuildBattle.ResultWindow m_resultWindow = null;

        /// <summary>
        /// Countdown to the next score poll; Update refetches when it reaches zero or below and
        /// rearms it with m_interval.
        /// </summary>
        RestTime m_update_rest_time = new RestTime();
        System.TimeSpan m_interval = new System.TimeSpan(0, 0, 5);

        /// <summary>
        /// Builds a new GameObject carrying this component; Awake runs during AddComponent, so the
        /// returned controller already has its timer.
        /// </summary>
        public static AsfGuildBattle.EventController Create()
        {
            UnityEngine.GameObject controllerObject = new UnityEngine.GameObject("asf_guild_battle_event_controller");

            return controllerObject.AddComponent<AsfGuildBattle.EventController>();
        }

        private void Awake()
        {
            // Registers as the global instance; creating a second controller would overwrite this
            // reference.
            GameSystem.inst.asfGuildBattleEventController = this;

            m_timer = TimerUI.Create();
            m_timer.transform.localScale = new UnityEngine.Vector3(UIManager.inst.uiRate, UIManager.inst.uiRate, 1f);
        }

        private void Start()
        {
            if (null != m_timer)
            {
                // Pressing the button requests results; the main UI is hidden only once the
                // response arrives and the window is built, and DestroyWindow makes it visible
                // again.
                m_timer.button_command = () => {
                    CommonApi.AsfGuildBattleGetResultStart((AsfGuildBattleGetResultResponsePacket response) => {
                        UIManager.MainUIVisible = false;
                        m_resultWindow = ResultWindow.Create(response);
                        m_resultWindow.onClickClose.AddListener(OnClickCloseButton);
                    });
                };
            }

            // Initial fetch, so the timer is filled without waiting for the first poll in Update.
            CommonApi.AsfGuildBattleGetScoreStart((AsfGuildBattleGetScoreResponsePacket response) => {
                if (null == m_timer)
                {
                    return;
                }

                m_timer.SetRanking(response.totalCoreKill, response.rank, response.leaderGuildName);
                // A positive start time means the battle has not begun, so the timer counts down
                // to the start; otherwise it shows the remaining battle time. Example:
                // startRestTime of 30 s shows 30 s, while startRestTime of 0 shows restTime.
                if (0 < response.startRestTime.TotalSeconds)
                {
                    m_timer.SetRestTime(response.startRestTime);
                }
                else
                {
                    m_timer.SetRestTime(response.restTime);
                }
            });
        }

        private void Update()
        {
            bool isVisible = true;

            // Hides the timer while any main-menu window is open or still closing.
            if (UIManager.inst.main_menu_manager.IsWindowOpen() || UIManager.inst.main_menu_manager.IsClosing())
            {
                isVisible = false;
            }

            System.TimeSpan rest_time = m_update_rest_time.rest_time;

            // The countdown is rearmed right after the request is sent, not in the callback, so a
            // slow reply does not trigger a new request on every frame.
            if (0 >= rest_time.TotalSeconds)
            {
                CommonApi.AsfGuildBattleGetScoreStart((AsfGuildBattleGetScoreResponsePacket response) => {
                    if (null == m_timer)
                    {
                        return;
                    }
                    m_timer.SetRanking(response.totalCoreKill, response.rank, response.leaderGuildName);
                    if (0 < response.startRestTime.TotalSeconds)
                    {
                        m_timer.SetRestTime(response.startRestTime);
                    }
                    else
                    {
                        m_timer.SetRestTime(response.restTime);
                    }
                });
                m_update_rest_time.SetRestTime(m_interval);
            }

            if (null != m_timer)
            {
                m_timer.gameObject.SetActive(UIManager.playerControlPad.Visible && isVisible);
            }
        }

        private void OnDestroy()
        {
            // Restores the main UI and removes the result window if the controller goes away while
            // that window is open.
            DestroyWindow();
        }

        public void CreateStartEffect()
        {
            CreateEffect(
                AtlasResources.inst.main_atlas2,
                UIParameter.ASF_GUILD_BATTLE_TIMER_START_FLASH_IMAGE_NAME,
                new Vector3(480, 120, 1),
                new Vector3(0, 0, 0)
            );
        }

        public void CreateFinishEffect()
        {
            CreateEffect(
                AtlasResources.inst.main_atlas2,
                UIParameter.ASF_GUILD_BATTLE_TIMER_POINT_WINDOW_BUTTON,
                new Vector3(480, 120, 1),
                new Vector3(0, 0, 0)
            );
        }

        private void CreateEffect(UIAtlas atlas, string spriteName, Vector3 localScale, Vector3 localAngle)
        {
            GameObject rootGameObject = GameObject.Find(GameConstants.UI_ROOT_PATH);

            UISprite effectSprite = NGUITools.AddSprite(rootGameObject, atlas, spriteName);

            effectSprite.transform.localScale = localScale;
            effectSprite.transform.localEulerAngles = localAngle;

            // Fades the sprite in from alpha 0 over one second, unaffected by time scale, then
            // sends End to the sprite's own GameObject, where the receiver is configured with
            // endToDestroy and a stillTime of 2.
            TweenColor tweenColor = effectSprite.gameObject.AddComponent<TweenColor>();
            TweenColorOutReceiver receiver = effectSprite.gameObject.AddComponent<TweenColorOutReceiver>();

            receiver.endToDestroy = true;
            receiver.stillTime = 2f;

            tweenColor.ignoreTimeScale = true;
            tweenColor.eventReceiver = effectSprite.gameObject;
            tweenColor.callWhenFinished = "End";
            tweenColor.from.a = 0;
            tweenColor.delay = 0;
            tweenColor.duration = 1f;
            tweenColor.method = UITweener.Method.EaseInOut;
            tweenColor.style = UITweener.Style.Once;
        }

        private void DestroyWindow()
        {
            if (null != m_resultWindow)
            {
                // Unsubscribes before destroying, so the window keeps no callback into this
                // controller.
                m_resultWindow.onClickClose.RemoveListener(OnClickCloseButton);
                GameObject.Destroy(m_resultWindow.gameObject);
                UIManager.MainUIVisible = true;
            }
        }

        private void OnClickCloseButton()
        {
            DestroyWindow();
        }
    }
}
