/*
 * Drives an event's on-screen panel: a countdown, a kill count with rank, a capped remaining count
 * and a defeat message, plus a click area that runs a callback set from outside. Awake creates the
 * RestTime holder, SetRestTime feeds it, and Update redraws the minutes:seconds label from it
 * every frame, so SetRestTime only takes effect after Awake has run. The defeat message is chosen
 * by phase number from two const data lists.
 */
using UnityEngine;
using System;

namespace Event201509
{
	public class TimerUI : UiPanelControl
	{
		[SerializeField]
		UILabel m_time_label;
		[SerializeField]
		UILabel m_ranking_label;
		[SerializeField]
		UILabel m_remaining_label;
		[SerializeField]
		GameObject m_collider;
		[SerializeField]
		UILabel m_lose_label;

		RestTime m_rest_time;
		System.Action m_button_command;

		public System.Action button_command { set { m_button_command = value; } }

		public static TimerUI Create()
		{
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwo<string>(2497852677u), false).GetComponent<TimerUI>();
		}

		protected override void Awake()
		{
			base.Awake();
			m_rest_time = new RestTime();
		}

		void Start()
		{
			this.transform.localPosition = UIManager.inst.GetTimerPosition();
		}

		public void SetRestTime(TimeSpan rest_time)
		{
			m_rest_time.SetRestTime(rest_time);
		}

		public void SetRanking(int kill_amount, int rank)
		{
			// A rank of zero or less shows a fixed placeholder string instead of the number.
			m_ranking_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EVENT_201501_SCORE), kill_amount, rank > 0 ? rank.ToString() : Module.gwp<string>(1938820793u));
		}

		public void SetRemainingAmount(int amount)
		{
			// Amounts of 500 or more switch to a separate message that is always given 500, so an
			// amount of 732 shows the over-500 text with 500.
			if(amount >= 500)
			{
				m_remaining_label.text = string.Format(StringTable. GetStringTable(StringTable.TableData.EVENT_201501_OVER_500_NOKORI), 500);
			}
			else
			{
				m_remaining_label.text =
					string.Format(StringTable.GetStringTable(StringTable.TableData.EVENT_201501_NOKORI), amount);
			}
		}

		public void SetLoseString(int phase_no)
		{
			string word = string.Empty;
			int max = 0;

			var phase_info = GlobalResources.GLOBAL_RESOURCES.constData.FindList(Module.gwn<string>(4010579996u));
			var word_datas = GlobalResources.GLOBAL_RESOURCES.constData.FindList(Module.gwn<string>(3108250573u));
			for (int i = 0; i < phase_info.Count; i++)
			{
				// The last phase is the largest first value across the phase entries, parsed as an
				// int; with no entries max stays 0.
				max = Mathf.Max(max, int.Parse(phase_info[i].value[0]));
			}

			if (phase_no == max)
			{
				// 最後のフェーズかどうか
				word = StringTable.GetStringTable(StringTable.TableData.EVENT_LOSE_LAST);
			}
			else
			{
				ConstElement current_word = null;
				if (word_datas.Count > 0)
				{
					// The message describes the next phase: for phase_no 2 this looks for the
					// entry whose first value is 3, and if Find returns null the word stays empty.
					current_word = word_datas.Find(info => int.Parse(info.value[0]) == phase_no + 1);
				}
				else
				{
					current_word = null;
				}

				if (current_word != null)
				{
					// value[1] picks one of two templates, and value[2] is inserted into whichever
					// is chosen.
					if (current_word.value[1] == Module.gwp<string>(771111662u))
					{
						word = string.Format(StringTable.GetStringTable(StringTable.TableData.EVENT_LOSE_TANGAN), current_word.value[2]);
					}
					else
					{
						word = string.Format(StringTable.GetStringTable(StringTable.TableData.EVENT_LOSE), current_word.value[2]);
					}
				}
			}

			m_lose_label.text = word;
		}

		public void Update()
		{
			TimeSpan time = m_rest_time.rest_time;
			// TotalMinutes is truncated, so 90.5 seconds left shows 1 minute and 30 seconds, and
			// minutes can go past 59.
			m_time_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EVENT_201501_TIMER), (int)time.TotalMinutes, time.Seconds);
		}

		public override void OnChildClick(GameObject component)
		{
			if(component == m_collider &&
				m_button_command != null)
			{
				m_button_command();
			}

		}
	}
}
