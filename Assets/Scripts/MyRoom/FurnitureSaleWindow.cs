/*
 * The room version of the filterable furniture sale window. Awake rewires the back button to an
 * action callback and wraps the base select and sale commands in preview commands. Tapping a bar
 * in the possession or sale list therefore first opens a status preview and runs the wrapped
 * command only on confirmation. Each selection change rebuilds the sale array, recomputes the
 * total price and enables the sale button only when something is selected; pressing it hides this
 * window and opens the confirmation window.
 */
using System;
using GuildRoom;
using UnityEngine;

namespace MyRoom
{
	public class FurnitureSaleWindow : GuildRoom.FilterSortFurnitureSaleWindow
	{
		private FurnitureSaleBarCommandPreview m_select_preview_command;

		private FurnitureSaleBarCommandPreview m_sale_preview_command;

		public FurnitureSaleWindow()
		{
		}

		public static FurnitureSaleWindow Create()
		{
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwl<string>(1557366724u)).GetComponent<FurnitureSaleWindow>();
		}

		protected override void Awake()
		{
			base.Awake();
			this.gp_label_text = StringTable.GetStringTable((StringTable.TableData)5075);
			ChangeWindowComponent backWindowCommand = this.back_button.GetComponent<ChangeWindowComponent>();
			UnityEngine.Object.Destroy(backWindowCommand);
			this.back_button.AddComponent<ActionCommandComponent>();
			this.gp_value_label_text = string.Empty;
			this.total_value_label_text = string.Empty;
			// Each wrapper keeps the base command it replaces and uses its own string-table text
			// for the preview's confirm button.
			this.m_select_preview_command = new FurnitureSaleBarCommandPreview(this.gameObject, this.select_command, StringTable.GetStringTable((StringTable.TableData)4776));
			this.select_preview_command = this.m_select_preview_command;
			this.m_sale_preview_command = new FurnitureSaleBarCommandPreview(this.gameObject, this.sale_command, StringTable.GetStringTable((StringTable.TableData)4777));
			this.sale_preview_command = this.m_sale_preview_command;
			this.possession_list.bar_command = this.m_select_preview_command;
			this.sale_list.bar_command = this.m_sale_preview_command;
		}

		protected override void SelectBarCallBack()
		{
			// Copies the selected furniture in index order; the sale manager, when present,
			// receives this array, which ClickSaleButton later passes on.
			GuildRoom.Furniture[] saleFurnitures = new GuildRoom.Furniture[this.furniture_selecter.select_datas.Length];
			
			for (int i = saleFurnitures.Length - 1; i >= 0; i--)
			{
				saleFurnitures[i] = this.furniture_selecter.select_datas[i].furniture;
			}

			if (this.sale_manager != null)
			{
				this.sale_manager.furnitures = saleFurnitures;
			}

			// A null item_element counts as zero; selected prices of 100 and 250 give a total of
			// 350.
			int totalPrice = 0;

			for (int i = 0; i < saleFurnitures.Length; i++)
			{
				GuildRoom.Furniture furniture = saleFurnitures[i];
				ItemElement item_element = furniture.item_element;

				if (item_element != null)
				{
					totalPrice += item_element.sellPrice;
				}
			}

			this.SetTotalGPText(totalPrice);
			// With nothing selected, the sale button is disabled, the message is hidden and the
			// button label turns grey.
			bool hasSelection = saleFurnitures.Length > 0;
			this.sale_button.GetComponent<UIButton>().isEnabled = hasSelection;
			this.message_label_active = hasSelection;
			this.sale_button_label_color = (hasSelection ? Color.white : Color.gray);
			this.UpdateFocusObject();
		}

		public void SetFurnitureStatusPreviewInfoFactory(IStatusPreviewInfoFactory factory)
		{
			this.m_select_preview_command.status_preview_info_factory = factory;
			this.m_sale_preview_command.status_preview_info_factory = factory;
		}

		public void SetBackButtonCommand(Action dst)
		{
			ActionCommandComponent componentActionCommandComponent = this.back_button.GetComponent<ActionCommandComponent>();
			componentActionCommandComponent.action = () =>
			{
				dst();
				UnityEngine.Object.Destroy(this.gameObject);
			};
		}

		public override void SetGP(long value)
		{
			this.gp_value_label_text = string.Format(StringTable.GetStringTable((StringTable.TableData)5073), value);
		}

		protected override void SetTotalGPText(int value)
		{
			this.total_value_label_text = string.Format(StringTable.GetStringTable((StringTable.TableData)5073), value);
		}

		protected override void ClickSaleButton()
		{
			FurnitureSaleConfirmationWindow.Create(new Action<bool>(this.OnConfirmationWindowClose), this.sale_manager.furnitures);
			// The window is hidden rather than destroyed, so it can be shown again after the
			// confirmation closes.
			this.gameObject.SetActive(false);
		}
	}

	public class FurnitureSaleBarCommandPreview : GuildRoom.FurnitureSaleBarCommandPreview
	{
		private IStatusPreviewInfoFactory m_status_preview_info_factory;

		public FurnitureSaleBarCommandPreview(GameObject window_object, IBarCommand select_command, string yes_button_text) : base(window_object, select_command, yes_button_text)
		{
		}

		public IStatusPreviewInfoFactory status_preview_info_factory
		{
			set
			{
				this.m_status_preview_info_factory = value;
			}
		}

		public override void Execute(BarBase bar)
		{
			GuildRoom.FurnitureBar.BarMetaData metaData = (GuildRoom.FurnitureBar.BarMetaData)bar.MetaData;

			// The owning window is hidden while the preview is open and is reactivated on either
			// answer; only a true result runs the wrapped command on the same bar.
			StatusPreviewWindow.Create(delegate(bool result)
			{
				this.window_object.SetActive(true);

				if (result)
				{
					this.select_command.Execute(bar);
				}
			}, this.m_status_preview_info_factory.CreateStatusPreviewInfo(metaData.furniture.id), this.yes_button_text, StringTable.GetStringTable((StringTable.TableData)2));

			this.window_object.SetActive(false);
		}
	}
}
