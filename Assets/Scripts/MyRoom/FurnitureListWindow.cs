/*
 * Adapts the shared filterable furniture list window for the room. Awake swaps the back button's
 * window-change behaviour for an action callback and installs a bar command that, when a furniture
 * bar is selected, asks a factory for preview info and shows it in the window's status preview.
 * The factory and the back action are supplied afterwards through the two setters, which rely on
 * Awake having created the command and the ActionCommandComponent.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public class FurnitureListWindow : GuildRoom.FilterSortFurnitureListWindow
	{
		private SelectFurnitureSetStatusPreviewBarCommand m_furniture_bar_command;

		public FurnitureListWindow()
		{
		}

		public static FurnitureListWindow Create()
		{
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwo<string>(3219741853u)).GetComponent<FurnitureListWindow>();
		}

		protected override void Awake()
		{
			base.Awake();
			this.left_title_label_text = StringTable.GetStringTable((StringTable.TableData)5068);
			ChangeWindowComponent component = this.back_button.GetComponent<ChangeWindowComponent>();
			// The ChangeWindowComponent is replaced so the back button runs only the action given
			// to SetBackButtonCommand.
			UnityEngine.Object.Destroy(component);
			this.back_button.AddComponent<ActionCommandComponent>();
			this.back_button_label_text = StringTable.GetStringTable((StringTable.TableData)0);
			this.scroll_panel.bar_command = (this.m_furniture_bar_command = new SelectFurnitureSetStatusPreviewBarCommand(this.status_preview));
		}
		public void SetFurnitureStatusPreviewInfoFactory(IStatusPreviewInfoFactory factory)
		{
			this.m_furniture_bar_command.furniture_status_preview_info_factory = factory;
		}

		public void SetBackButtonCommand(Action dst)
		{
			ActionCommandComponent componentActionCommandComponent = this.back_button.GetComponent<ActionCommandComponent>();
			// Runs the caller's action first, then destroys the whole window.
			componentActionCommandComponent.action = () =>
			{
				dst();
				UnityEngine.Object.Destroy(this.gameObject);
			};
		}
	}

	public class SelectFurnitureSetStatusPreviewBarCommand : IBarCommand
	{
		private StatusPreviewUI m_status_preview;

		private IStatusPreviewInfoFactory m_furniture_status_preview_info_factory;

		public SelectFurnitureSetStatusPreviewBarCommand(StatusPreviewUI status_preview)
		{
			this.m_status_preview = status_preview;
		}

		public IStatusPreviewInfoFactory furniture_status_preview_info_factory
		{
			set
			{
				this.m_furniture_status_preview_info_factory = value;
			}
		}

		public virtual void Execute(BarBase bar)
		{
			GuildRoom.FurnitureBar.BarMetaData barMetaData = (GuildRoom.FurnitureBar.BarMetaData)bar.MetaData;
			// The factory is null until SetFurnitureStatusPreviewInfoFactory is called, so it must
			// be set before any bar executes; the bar's metadata must be a
			// GuildRoom.FurnitureBar.BarMetaData.
			this.m_status_preview.SetInfo(this.m_furniture_status_preview_info_factory.CreateStatusPreviewInfo(barMetaData.furniture.id));
		}
	}
}
