/*
 * Keeps a countdown in the OK window on the same GameObject. Awake grabs that window and sets the
 * finish time to now, and SetRestTime moves it to now plus the given span. Start writes the title
 * and message 0, and Update rewrites message 1 every frame. call_back forwards to the OK window,
 * so it works only after Awake has run.
 */
using System;
using UnityEngine;
namespace GuildRoom
{
	public class FurnitureCreateStartWindow : MonoBehaviour
	{
		private OKWindowWithMultiMessage m_ok_window		= null;			// 設定するOKウインドウ
		private DateTime m_finish_time				= new DateTime();		// 完了時間

		// 委譲変数
		public Action						call_back		{set{this.m_ok_window.call_back = value;}}


		void Awake()
		{
			this.m_ok_window = this.gameObject.GetComponent<OKWindowWithMultiMessage>();
			this.m_finish_time = DateTime.Now;
		}

		/// <summary>
		/// 作成に必要な時間を設定する
		/// </summary>
		public void SetRestTime(TimeSpan rest_time)
		{
			// Measured from the moment of the call, so a rest of 1:30:05 makes Update start near 1
			// h 30 min 5 s.
			this.m_finish_time = DateTime.Now + rest_time;
		}

		// Use this for initialization
		void Start ()
		{
			this.m_ok_window.title_label_text = StringTable.GetStringTable( StringTable.TableData.GUILD_ROOM_HOUSE_LEVEL_WINDOW_TEXT_1 );
			this.m_ok_window.SetMessageLabelText( 0, StringTable.GetStringTable( StringTable.TableData.GUILD_ROOM_HOUSE_LEVEL_WINDOW_TEXT_3 ) );
		}
		
		// Update is called once per frame
		void Update ()
		{
			TimeSpan remain = this.m_finish_time - DateTime.Now;

			// Clamps past-due times to zero so the message never shows negative values.
			if (remain.TotalMinutes < 0) 
			{
				remain = new TimeSpan(0, 0, 0);
			}

			this.m_ok_window.SetMessageLabelText( 1, string.Format( StringTable.GetStringTable( StringTable.TableData.GUILD_ROOM_HOUSE_LEVEL_UP_WINDOW_TEXT_4 ), (int)remain.TotalHours, remain.Minutes, remain.Seconds ) );

		}
	}
}
