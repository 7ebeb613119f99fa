/*
 * Lets the player pick a furniture category from a paged bar list. Each CategoryBar shows a
 * category name and, when a finish time is set, a live countdown. A bar removes itself once that
 * time passes. CategorySelectWindow wires one shared BarCommand into the bar list. Choosing a bar
 * writes the bar's category into the supplied manager, then closes the window through Callback.
 * Cancel and the back key also go through Callback but set no category. The caller creates the
 * window, then sets the manager, categories and callback.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoom
{
	/// <summary>
	/// Category bar.
	/// </summary>
	public class CategoryBar : BarBase
	{
		public class BarMetaData
		{
			public GuildRoomHouseCategoryElement element;
			public DateTime? finish_time;

			/// <summary>
			/// A bar with no element reports category 0, and selecting it writes 0 to the manager.
			/// </summary>
			public int category
			{
				get
				{
					if (this.element != null) {
						return (int)this.element.category;
					}
					return 0;
				}
			}
		}

		[SerializeField]
		private UILabel m_name_label;

		[SerializeField]
		private UILabel m_time_label;

		private BarMetaData m_meta_data;

		/// <summary>
		/// Gets or sets the meta data.
		/// </summary>
		/// <value>The meta data.</value>
		public override object MetaData {
			get {
				return this.m_meta_data;
			}
			set {
				// The time label is cleared first, so a bar that is reassigned data without a
				// finish time does not keep an old countdown. The value must be a non-null
				// BarMetaData.
				this.m_time_label.text = string.Empty;
				this.m_meta_data = (BarMetaData)value;
				if (this.m_meta_data.element != null) {
					this.m_name_label.text = this.m_meta_data.element.name;
					if (this.m_meta_data.finish_time.HasValue) {
						// Remaining time is the finish time minus the local clock. Update keeps
						// recomputing it every frame.
						this.m_time_label.text = CommonApi.GetRestTimeText(this.m_meta_data.finish_time.Value - DateTime.Now, true);
					}
				}
			}
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		public void Update()
		{
			if (this.m_meta_data != null) {
				if (this.m_meta_data.finish_time.HasValue) {
					TimeSpan rest = this.m_meta_data.finish_time.Value - DateTime.Now;
					this.m_time_label.text = CommonApi.GetRestTimeText(rest, true);
					// Removal starts once no time is left. For example, a finish of 10:00:00
					// checked at 10:00:01 gives a rest of -1 s. The label is written before
					// Remove, so it shows the expired value last.
					if (0 >= rest.TotalSeconds) {
						this.Remove();
					}
				}
			}
		}
	}

	/// <summary>
	/// Category select window.
	/// </summary>
	public class CategorySelectWindow : UiPanelControl
	{
		public class BarCommand : IBarCommand
		{
			private ISelectCategoryManager m_select_category_manager;

			private System.Action m_callback;

			public ISelectCategoryManager select_category_manager {
				set {
					this.m_select_category_manager = value;
				}
			}

			public System.Action callback {
				set {
					this.m_callback = value;
				}
			}

			public void Execute(BarBase bar)
			{
				CategoryBar.BarMetaData metadata = (CategoryBar.BarMetaData)bar.MetaData;
				// Both the manager and the callback are optional. The category is written before
				// the callback, so the callback sees the new value.
				if (this.m_select_category_manager != null) {
					this.m_select_category_manager.furniture_category = metadata.category;
				}
				if (this.m_callback != null) {
					this.m_callback();
				}
			}
		}

		[SerializeField]
		private UILabel m_title_label;

		[SerializeField]
		private UILabel m_cancel_button_label;

		[SerializeField]
		private BarListManager m_bar_list;

		[SerializeField]
		private BarPageControl m_bar_page_control;

		private BarCommand m_bar_command;

		private UIFocusableComponent m_focus;

		private System.Action m_callback;

		public System.Action callback {
			set {
				this.m_callback = value;
			}
		}

		/// <summary>
		/// Create this instance.
		/// </summary>
		public static CategorySelectWindow Create()
		{
			// Loads the window prefab under the UI root. The result is null if the prefab lacks
			// this component.
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "GUILD_ROOM/UMCategorySelectWindow", false).GetComponent<CategorySelectWindow>();
		}

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			// Cancel routes straight to Callback. It fires the caller's callback and closes the
			// window without touching the selected category.
			this.m_cancel_button_label.transform.parent.gameObject.AddComponent<ActionCommandComponent>().action = this.Callback;
			this.m_title_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_CATEGORY_SELECT_TITLE);
			this.m_cancel_button_label.text = StringTable.GetStringTable(StringTable.TableData.COM_CANCEL);
			// The command exists only after Awake, so SetSelectCategoryManager must not be called
			// earlier. Otherwise m_bar_command is null.
			this.m_bar_command = new BarCommand();
			this.m_bar_list.bar_command = this.m_bar_command;
			this.m_bar_command.callback = this.Callback;
		}

		/// <summary>
		/// Sets the select category manager.
		/// </summary>
		/// <param name="select_category_manager">Select category manager.</param>
		public void SetSelectCategoryManager(ISelectCategoryManager select_category_manager)
		{
			this.m_bar_command.select_category_manager = select_category_manager;
		}

		/// <summary>
		/// Sets the categories.
		/// </summary>
		/// <param name="meta_datas">Meta datas.</param>
		public void SetCategories(CategoryBar.BarMetaData[] meta_datas)
		{
			this.m_bar_list.meta_datas = meta_datas;
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start()
		{
			// The focus set is rebuilt whenever the bar list reports a change, as well as once
			// now.
			this.m_bar_list.list_chagne_event = this.UpdateFocusObjects;
			this.UpdateFocusObjects();
		}

		/// <summary>
		/// Raises the child click event.
		/// </summary>
		/// <param name="component">Component.</param>
		public override void OnChildClick(GameObject component)
		{
			ButtonCommandComponent command = (ButtonCommandComponent)component.GetComponent<ButtonCommandComponent>();
			if (null != command) {
				command.Execute();
			}
		}

		/// <summary>
		/// Raises the back key event.
		/// </summary>
		public override void OnBackKey()
		{
			this.OnChildClick(this.m_cancel_button_label.transform.parent.gameObject);
		}

		/// <summary>
		/// Updates the focus objects.
		/// </summary>
		private void UpdateFocusObjects()
		{
			List<GameObject> objlist = new List<GameObject>(this.m_bar_list.GetFocusObjects());
			objlist.AddRange(this.m_bar_page_control.GetFocusObjList().ToArray());
			// The focus order is the bars, then the page controls, then the cancel button last.
			objlist.Add(this.m_cancel_button_label.transform.parent.gameObject);
			if (null != this.m_focus) {
				// Destroy is deferred to the end of the frame, so the old focus object briefly
				// exists alongside the new one.
				GameObject.Destroy(this.m_focus.gameObject);
			}
			this.m_focus = UIFocusableComponent.CreateAndSetFocus(objlist.ToArray(), UIFocusableComponent.OperationMode.CROSS, this.gameObject);
		}

		/// <summary>
		/// Callback this instance.
		/// </summary>
		private void Callback()
		{
			if (null != this.m_callback) {
				// The caller's callback runs before the window is destroyed, for both a selection
				// and a cancel.
				this.m_callback();
			}
			GameObject.Destroy(this.gameObject);
		}
	}
}
