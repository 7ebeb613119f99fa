/*
 * Shows a furniture list panel whose bars select a piece of furniture, then reports the user's
 * choice to a caller-supplied callback. Awake installs a nested BarCommand on the list, and
 * select_furniture reads the piece it last recorded. The placement button is grayed and disabled
 * while nothing is selected. The back button, the placement button and the back key all pass
 * through OnChildClick. It calls the callback with false for cancel or true for placement, then
 * destroys the panel. The keyboard focus chain is rebuilt whenever the bar list changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoomEdit {
	public class SelectFurnitureWindow : UiPanelControl {
		public static readonly string kResourcePath = AssetPath.GetResource(AssetPath.Resource.SELECT_FURNITURE_WINDOW_UI);

		[SerializeField]
		private UILabel m_title_label;
		[SerializeField]
		private UILabel m_back_button_label;
		[SerializeField]
		private UILabel m_placement_button_label;
		[SerializeField]
		private BarListManager m_scroll_panel;
		[SerializeField]
		private BarPageControl m_bar_page_control;
		[SerializeField]
		private StatusPreviewUI m_status_preview;

		private UIFocusableComponent m_focus;
		private Action<Boolean> m_call_back;
		private BarCommand m_pattern_bar_command;

		public SelectFurnitureWindow() {}
		public Action<bool> call_back { set { this.m_call_back = value; } }
		public virtual GuildRoom.Furniture select_furniture { get { return this.m_pattern_bar_command.select_furniture; } }

		public string title_label_text { set { this.m_title_label.text = value; } }
		protected StatusPreviewUI status_preview { get { return this.m_status_preview; } }

		protected void SetBarCommand(IBarCommand command) {
			this.m_scroll_panel.bar_command = command;
		}
		
		protected override void Awake() {
			base.Awake();

			// The command is stored in m_pattern_bar_command as well as on the list, because
			// select_furniture always reads this instance.
			this.m_scroll_panel.bar_command = this.m_pattern_bar_command = new BarCommand(this.m_status_preview);
		}

		void Start() {
			// Registers this panel as panelControll on each button's parent object; OnChildClick
			// compares clicks against these same parent objects.
			this.m_back_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			this.m_placement_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

			this.m_back_button_label.text = StringTable.GetStringTable(StringTable.TableData.BTN_CANCEL);
			this.m_placement_button_label.text = StringTable.GetStringTable(StringTable.TableData.PLACEMENT_EXECUTION);
			if(this.select_furniture == null) {
				this.m_placement_button_label.color = Color.gray;
				this.m_placement_button_label.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = false;
			}

			// The list calls this after its bars change, so newly created bars join the focus
			// chain.
			this.m_scroll_panel.list_chagne_event = this.UpdateFocusObjects;

			this.UpdateFocusObjects();
		}

		public void SetFurnitures(GuildRoom.Furniture[] furnitures) {
			var meta_datas = new GuildRoom.FurnitureBar.BarMetaData[furnitures.Length];

			// Index i maps to index i, so bar order matches the input order; for example, [A, B]
			// gives metadata [A, B].
			for(int i = meta_datas.Length - 1; i >= 0; i--) {
				meta_datas[i] = new GuildRoom.FurnitureBar.BarMetaData {
					furniture = furnitures[i]
				};
			}
			
			this.m_scroll_panel.meta_datas = meta_datas;
			// FirstBarClick is expected to run the bar command, so select_furniture must be read
			// only after it. If it stays null, for example on an empty array, placement is
			// disabled.
			this.m_scroll_panel.FirstBarClick();
			if(this.select_furniture == null) {
				this.m_placement_button_label.color = Color.gray;
				this.m_placement_button_label.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = false;
			}

			this.UpdateFocusObjects();
		}

		public override void OnChildClick(GameObject component) {
			if(component == this.m_back_button_label.transform.parent.gameObject) {
				// The callback runs before DestroyImmediate, so it can still read select_furniture
				// from this panel.
				if(this.m_call_back != null) {
					this.m_call_back(false);
				}
				UnityEngine.Object.DestroyImmediate(this.gameObject);
			} else if(component == this.m_placement_button_label.transform.parent.gameObject) {
				if(this.m_call_back != null) {
					this.m_call_back(true);
				}
				UnityEngine.Object.DestroyImmediate(this.gameObject);
			}
		}

		/// <summary>
		/// The back key is treated exactly like the back button and reports false.
		/// </summary>
		public override void OnBackKey() {
			this.OnChildClick(this.m_back_button_label.transform.parent.gameObject);
		}

		private void UpdateFocusObjects() {
			// The list order sets the focus order: bars, page controls, back button, preview, then
			// placement.
			var list = new List<GameObject>(this.m_scroll_panel.GetFocusObjects());
			list.AddRange(this.m_bar_page_control.GetFocusObjList().ToArray());
			list.Add(this.m_back_button_label.transform.parent.gameObject);
			list.AddRange(this.m_status_preview.GetFocusObjects());
			list.Add(this.m_placement_button_label.transform.parent.gameObject);

			// The previous focus object is destroyed first, so only one focus component exists at
			// a time.
			if(this.m_focus != null) {
				UnityEngine.Object.DestroyImmediate(this.m_focus.gameObject);
			}

			this.m_focus = UIFocusableComponent.CreateAndSetFocus(list.ToArray(), UIFocusableComponent.OperationMode.SINGLE, this.gameObject);
		}

		public class BarCommand : GuildRoom.SelectFurnitureSetStatusPreviewBarCommand {
			private GuildRoom.Furniture m_select_furniture;

			public BarCommand(StatusPreviewUI status_preview) : base(status_preview) {}
			public GuildRoom.Furniture select_furniture { get { return this.m_select_furniture; } }

			/// <summary>
			/// Runs the base preview update first, then records the bar's furniture. The metadata
			/// cast requires bars built from FurnitureBar.BarMetaData, as SetFurnitures does.
			/// </summary>
			public override void Execute(BarBase bar) {
				base.Execute(bar);
				var meta_data = ((GuildRoom.FurnitureBar.BarMetaData)bar.MetaData);
				this.m_select_furniture = meta_data.furniture;
			}
		}
	}
}
