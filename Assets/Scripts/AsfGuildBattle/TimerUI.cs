/*
 * Shows the guild battle countdown and the player's team standing in a small panel, with a
 * collider that runs an action the caller supplies. Create instantiates the panel, Awake makes the
 * RestTime holder, and Start moves the panel to the position UIManager gives. Callers push the
 * remaining time with SetRestTime and the standing with SetRanking, while Update reads the
 * remaining time every frame and writes it as minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using AsfGuildBattle;

namespace AsfGuildBattle
{
    public class TimerUI : UiPanelControl
    {
        [SerializeField]
        private UILabel m_time_label;

        [SerializeField]
        private UILabel m_ranking_label;

        [SerializeField]
        private GameObject m_collider; //ボタン

        /// <summary>
        /// Holds the remaining time; SetRestTime writes to it and Update reads from it every frame.
        /// </summary>
        private RestTime m_rest_time;
        private System.Action m_button_command;
        public System.Action button_command
        { set { m_button_command = value; } }

        /// <summary>
        /// TimerUIを生成する
        /// </summary>
        /// <returns>タイマー</returns>
        public static TimerUI Create()
        {
            return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "TimerUI01", false).GetComponent<TimerUI>();
        }

        protected override void Awake()
        {
            base.Awake();

            m_rest_time = new RestTime();
        }

        /// <summary>
        /// 開始時に座標を設定
        /// </summary>
        void Start()
        {
            this.transform.localPosition = UIManager.inst.GetTimerPosition();
        }

        /// <summary>
        /// 残り時間を差し込む
        /// </summary>
        /// <param name="rest_time">残り時間</param>
        public void SetRestTime(TimeSpan rest_time)
        {
            m_rest_time.SetRestTime(rest_time);
        }

        /// <summary>
        /// 順位を設定する
        /// </summary>
        /// <param name="kill_amount">teamキル数</param>
        /// <param name="rank">順位</param>
        /// <param name="leaderGuildName">ギルド名</param>
        public void SetRanking(int kill_amount, int rank, string leaderGuildName)
        {
            StringBuilder stringBuilder = new StringBuilder();

            //ギルド名
            if (leaderGuildName != string.Empty)
            {
                stringBuilder.AppendFormat(StringTable.GetStringTable(StringTable.TableData.GbsUiMyForceTeamGuild), leaderGuildName);
                stringBuilder.AppendLine();
            }

            //戦績
            string killCountMessage;
            // A negative kill count shows as "-": -1 gives "-", while 0 gives "0".
            if (kill_amount >= 0)
            {
                killCountMessage = kill_amount.ToString();
            }
            else
            {
                killCountMessage = "-";
            }

            //順位
            string rankMessage;
            // A rank of 0 or below means no rank and shows "-"; rank 3 shows "3".
            if (rank > 0)
            {
                rankMessage = rank.ToString();
            }
            else
            {
                rankMessage = "-";
            }

            stringBuilder.AppendFormat(StringTable.GetStringTable(StringTable.TableData.GbsUiMyForceTeamResult), killCountMessage, rankMessage);
            m_ranking_label.text = stringBuilder.ToString();
        }

        // Update is called once per frame
        public void Update()
        {
            TimeSpan spanTime = m_rest_time.rest_time;
            // Minutes come from TotalMinutes cast to int, so they do not wrap at the hour: 75
            // minutes 5 seconds shows 75 and 5, and Seconds supplies the remainder, 0 to 59.
            m_time_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.CommonTextMinuteSecondColon), (int)spanTime.TotalMinutes, spanTime.Seconds);
        }

        /// <summary>
        /// Collider押したとき
        /// </summary>
        /// <param name="component">ボタンのれいや</param>
        public override void OnChildClick(GameObject component)
        {
            if (component == m_collider)
            {
                // With no action assigned, a click on the collider does nothing.
                if (this.m_button_command != null)
                {
                    m_button_command();
                }
            }
        }
    }
}
