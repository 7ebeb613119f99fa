/*
 * Shows a scrollable list of rentable facilities beside a detail view for the selected one, and
 * enables the rent button only when the required points do not exceed the current balance. Awake
 * adds the button components and hooks the detail view's callback. SetWindowFactory relies on
 * those components, so it must run after Awake. CounterCallBack writes into the rental manager, so
 * SetRentalManager must come before the detail view reports anything. The focus order is rebuilt
 * in Start and again whenever CreateBar replaces the list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GuildRoom
{
	public class RentalWindow : UiPanelControl
	{
		public static readonly string kResourcePath = "GuildRoom/RentalWindow";

		[SerializeField]
		private UILabel m_left_title_label;

		[SerializeField]
		private UILabel m_close_button_label;

		[SerializeField]
		private UILabel m_rental_button_label;

		[SerializeField]
		private BarListManager m_scroll_panel;

		[SerializeField]
		private FacilityDetailUI m_facility_detail;

		private UIFocusableComponent m_focus;
		private IRentalManager m_rental_manager;

		protected override void Awake()
		{
			base.Awake();
			// The factory on these components is left unset here and is only filled in by
			// SetWindowFactory.
			this.m_close_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, 0);
			this.m_rental_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, 9);
			// The detail view reports the chosen day, the cost and the balance through
			// CounterCallBack.
			this.m_facility_detail.call_back = CounterCallBack;
		}

		public void SetWindowFactory( IWindowFactory factory )
		{
			this.m_close_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
			this.m_rental_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
		}

		public void SetRentalManager( IRentalManager rental_manager )
		{
			// The bar command shares the same detail view and manager, and calling this again
			// replaces both.
			this.m_scroll_panel.bar_command = new RentalBarCommand(m_facility_detail, rental_manager);
			this.m_rental_manager = rental_manager;
		}

		void Start()
		{
			// Links each button's UiComponentControl back to this panel so that the panel gets its
			// clicks.
			this.m_close_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			this.m_rental_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			this.m_left_title_label.text = StringTable.GetStringTable(StringTable.TableData.RENTAL_WINDOW_TABLE_0001);
			this.m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.TEMPLATE_TABLE_0001);
			this.m_rental_button_label.text = StringTable.GetStringTable(StringTable.TableData.RENTAL_WINDOW_TABLE_0002);
			UpdateFocusObjects();
		}

		public void CreateBar( Facility[] facilities )
		{
			// Builds one metadata entry per facility in the same order. An empty array gives an
			// empty list, and a null array throws.
			RentalBar.BarMetaData[] bar_meta_datas = new RentalBar.BarMetaData[facilities.Length];

			for ( int ii = bar_meta_datas.Length - 1; ii >= 0; --ii )
			{
				bar_meta_datas[ii] = new RentalBar.BarMetaData { facility_info = facilities[ii] };
			}

			this.m_scroll_panel.meta_datas = bar_meta_datas;
			// This must follow the assignment above so that the first bar of the new data is the
			// one clicked.
			this.m_scroll_panel.FirstBarClick();
			// The bars have changed, so the focus targets are rebuilt.
			UpdateFocusObjects();
		}

		public void SetGP( long gp )
		{
			this.m_facility_detail.SetGP(gp);
		}

		/// <summary>
		/// Stores the day in the manager and enables the rent button only when need_gp &lt;=
		/// now_gp. For example, a cost of 500 against a balance of 300 disables it and greys the
		/// label, while 300 against 300 enables it.
		/// </summary>
		private void CounterCallBack( int rental_day, int need_gp, long now_gp )
		{
			this.m_rental_manager.day = rental_day;
			this.m_rental_button_label.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = need_gp <= now_gp;
			this.m_rental_button_label.color = need_gp <= now_gp ? Color.white : Color.gray;
		}

		/// <summary>
		/// Focus order is the bars, then the detail controls, then rent, then close. The old focus
		/// object is destroyed immediately so that only one exists at a time.
		/// </summary>
		private void UpdateFocusObjects()
		{
			List<GameObject> focus_objects_list = new List<GameObject>(this.m_scroll_panel.GetFocusObjects());
			focus_objects_list.AddRange(this.m_facility_detail.GetFocusObjects());
			focus_objects_list.Add(this.m_rental_button_label.transform.parent.gameObject);
			focus_objects_list.Add(this.m_close_button_label.transform.parent.gameObject);

			if (this.m_focus != null)
			{
				DestroyImmediate(this.m_focus.gameObject);
			}
			this.m_focus = UIFocusableComponent.CreateAndSetFocus(focus_objects_list.ToArray(), UIFocusableComponent.OperationMode.MODE_MOVE_LEFT, this.gameObject);
		}

		/// <summary>
		/// Children without a ButtonCommandComponent are ignored.
		/// </summary>
		public override void OnChildClick(GameObject component)
		{
			ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();

			if( command != null )
			{
				command.Execute();
			}
		}

		/// <summary>
		/// The back key behaves like pressing the close button.
		/// </summary>
		public override void OnBackKey()
		{
			this.m_close_button_label.transform.parent.gameObject.GetComponent<ButtonCommandComponent>().Execute();
		}
	}
}
