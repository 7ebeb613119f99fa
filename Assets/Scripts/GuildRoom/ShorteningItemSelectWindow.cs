/*
 * Lists the items that can be used for shortening and shows a countdown to finish_time that is
 * refreshed every frame. Awake creates the shared bar command. The shorten_manager setter and
 * SetWindowFactory both write into that command, so they only work after Awake. Choosing a bar
 * runs that command, and the cancel button and back key share one ButtonCommandComponent path.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace GuildRoom
{
	public class ShorteningItemSelectWindow : UiPanelControl
	{
		public static readonly string kResourcePath = "GuildRoom/ShorteningItemSelectWindow";

		[SerializeField]
		private UILabel m_title_label;

		[SerializeField]
		private UILabel m_time_label;

		[SerializeField]
		private UILabel m_message_label;

		[SerializeField]
		private UILabel m_cancel_button_label;

 		[SerializeField]
		private BarListManager m_scroll_panel;

		private UIFocusableComponent m_focus;

		private System.DateTime m_finish_time;
		private ShorteningItemBarCommand m_bar_command;

		/// <summary>
		/// Forwards the manager into the command, and throws if it is set before Awake.
		/// </summary>
		public IShortenManager shorten_manager { set{ this.m_bar_command.shorten_manager = value; } }

		public System.DateTime finish_time { set{ this.m_finish_time = value; } }

		protected override void Awake()
		{
			base.Awake();

			this.m_cancel_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, 19);
			// Defaults to now, so the countdown reads zero until finish_time is set.
			this.m_finish_time = DateTime.Now;
			this.m_bar_command = new ShorteningItemBarCommand();
			this.m_bar_command.window_object = this.gameObject;
			this.m_scroll_panel.bar_command = m_bar_command;
		}

		public void SetWindowFactory( IWindowFactory factory )
		{
			this.m_cancel_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
			this.m_bar_command.factory = factory;
		}

		public void SetShorteningItems( int[] items )
		{
			ShorteningItemBar.BarMetaData[] bar_meta_datas = new ShorteningItemBar.BarMetaData[items.Length];

			for ( int ii = bar_meta_datas.Length - 1; ii >= 0; --ii )
			{
				// Builds one metadata entry per item number in the same order, so an empty array
				// gives an empty list.
				bar_meta_datas[ii] = new ShorteningItemBar.BarMetaData { item_no = items[ii] };
			}

			this.m_scroll_panel.meta_datas = bar_meta_datas;
			UpdateFocusObjects();
		}

		void Start()
		{
			this.m_cancel_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			this.m_title_label.text = StringTable.GetStringTable(StringTable.TableData.SHORTEN_ITEM_SELECT_WINDOW_TABLE_0001);
			this.m_message_label.text = StringTable.GetStringTable(StringTable.TableData.SHORTEN_ITEM_SELECT_WINDOW_TABLE_0002);
			this.m_cancel_button_label.text = StringTable.GetStringTable(StringTable.TableData.TEMPLATE_TABLE_0002);

			UpdateFocusObjects();
		}

		void Update()
		{
			// A past finish time is clamped to zero.
			TimeSpan left_time = m_finish_time - DateTime.Now;

			if (left_time.TotalSeconds <= 0)
			{
				left_time = new TimeSpan(0, 0, 0);
			}

			// Hours come from TotalHours, so days are folded into the hours. For example, 26h 5m
			// 3s passes the values 26, 5 and 3 into the table format.
			this.m_time_label.text = string.Format( StringTable.GetStringTable(StringTable.TableData.SHORTEN_ITEM_SELECT_WINDOW_TABLE_0005)
				, (int)left_time.TotalHours, left_time.Minutes, left_time.Seconds);
		}

		/// <summary>
		/// Focus order is the item bars, then cancel, and any previous focus object is destroyed
		/// first.
		/// </summary>
		private void UpdateFocusObjects()
		{
			List<GameObject> focus_objects_list = new List<GameObject>(this.m_scroll_panel.GetFocusObjects());
			focus_objects_list.Add(this.m_cancel_button_label.transform.parent.gameObject);

			if (this.m_focus != null)
			{
				DestroyImmediate(this.m_focus.gameObject);
			}
			this.m_focus = UIFocusableComponent.CreateAndSetFocus(focus_objects_list.ToArray(), UIFocusableComponent.OperationMode.MODE_MOVE_LEFT, this.gameObject);
		}

		public override void OnChildClick(GameObject component)
		{
			ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();

			if( command != null )
			{
				command.Execute();
			}
		}

		public override void OnBackKey()
		{
			// The back key acts like the cancel button.
			this.m_cancel_button_label.transform.parent.gameObject.GetComponent<ButtonCommandComponent>().Execute();
		}
	}
}
