/*
 * A two-pane exchange window: picking a category bar filters the item list source and refills the
 * lineup list, and picking a lineup bar runs a chain of dialogs (status preview, yes/no
 * confirmation, the exchange request, then a result message). Each dialog step hides this window's
 * GameObject, and its callbacks show it again. Most of those callbacks first test the captured
 * GameObject, because Unity's bool check is false once the object has been destroyed. Keyboard and
 * pad focus is rebuilt whenever the lineup contents change. The item list source and exchange
 * manager are read from inside click handlers, so set them before the window is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ItemExchange
{
	public class ItemExchangeWindow : UiPanelControl
	{
		[SerializeField]
		private UILabel m_left_title_label;
		[SerializeField]
		private BarListManager m_category_list;
		[SerializeField]
		private UITextButton m_shop_button;
		[SerializeField]
		private UITextButton m_close_button;
		[SerializeField]
		private GameObject m_helpBookButton;

		[SerializeField]
		private UILabel m_right_title_label;
		[SerializeField]
		private UILabel m_lineup_label;
		[SerializeField]
		private BarListManager m_lineup_list;
		[SerializeField]
		private BarPageControl m_page_control;

		private UIFocusableComponent m_focus;
		private IItemListAcquisition m_item_list_acquisition;
		private IItemExchangeManager m_exchange_manager;

		private HelpBookElement m_helpBookElement;

		/// <summary>
		/// Instantiates the window prefab under the UI root and returns its ItemExchangeWindow
		/// component. GetComponent yields null if the prefab lacks one.
		/// </summary>
		public static ItemExchangeWindow Create()
		{
			const string PATH = GameConstants.UI_ROOT_PATH + "UI/Parts/ItemExchangeWindow";

			GameObject game_object = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, PATH);
			return game_object.GetComponent<ItemExchangeWindow>();
		}

		protected override void Awake()
		{
			base.Awake();

			m_lineup_label.text = StringTable.GetStringTable((StringTable.TableData)5300);

			m_category_list.SetBarClickAction(ClickCategoryBar);

			m_shop_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickShopButton;
			m_shop_button.label_text = StringTable.GetStringTable((StringTable.TableData)5299);
			// The close button gets a command component with no action here. SetCloseButtonCommand
			// later looks this component up and assigns its action.
			m_close_button.gameObject.AddComponent<ActionCommandComponent>();
			m_close_button.label_text = StringTable.GetStringTable((StringTable.TableData)0);
			// The shop button is hidden when the platform setting IgnoreACShop is true.
			m_shop_button.gameObject.SetActive(!AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop);

			m_lineup_list.SetBarClickAction(ClickLineupBar);

			m_shop_button.SetPanelControl(this);
			m_close_button.SetPanelControl(this);

			m_helpBookButton.AddComponent<ActionCommandComponent>().action = ClickHelpBookButton;
			m_helpBookButton.GetComponent<UITextButton>().SetPanelControl(this);
		}

		public void SetItemListAcquisition(IItemListAcquisition item_list_acquisition)
		{
			m_item_list_acquisition = item_list_acquisition;
		}

		public void SetItemExchangeManager(IItemExchangeManager exchange_manager)
		{
			m_exchange_manager = exchange_manager;
		}

		public void SetTitleText(string text) {
			m_left_title_label.text = text;
			m_right_title_label.text = text;
		}

		/// <summary>
		/// FirstBarClick is called right after the categories are assigned. Since ClickCategoryBar
		/// is the registered click action, SetItemListAcquisition should already have been called.
		/// </summary>
		public void SetCategories(CategoryBar.BarMetaData[] categories) {
			m_category_list.meta_datas = categories;
			m_category_list.FirstBarClick();
		}

		public void SetCloseButtonCommand(System.Action command)
		{
			m_close_button.GetComponent<ActionCommandComponent>().action = command;
		}

		/// <summary>
		/// The help button is hidden only when the ITEM_EXCHANGE entry exists, is enabled, and
		/// names no known help book. If the entry is missing or disabled, the button stays visible
		/// but m_helpBookElement stays null, so ClickHelpBookButton does nothing.
		/// </summary>
		public void SetHelpBookElement()
		{
			ContentInviteData contentInviteData = GlobalResources.GLOBAL_RESOURCES.contentInviteData;
			ContentInviteElement? contentInviteElement = contentInviteData.Find(UiWindowNameEnum.ITEM_EXCHANGE);
			if (contentInviteElement.HasValue)
			{
				ContentInviteElement element = contentInviteElement.Value;
				if (element.isEnable)
				{
					m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(element.help_book_id);
					if (m_helpBookElement == null)
					{
						m_helpBookButton.SetActive(false);
					}
				}
			}
		}

		private void Start()
		{
			UpdateFocus();
		}

		private void UpdateFocus()
		{
			// The previous focus object is destroyed before a new one is created, so only one
			// focus handler lives under this window.
			if (m_focus != null)
			{
				UnityEngine.Object.Destroy(m_focus.gameObject);
			}

			m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.DEFAULT, this.gameObject);
		}

		/// <summary>
		/// Focus targets are gathered in this order: category bars, the shop and close buttons,
		/// page controls, then lineup bars.
		/// </summary>
		protected virtual GameObject[] GetFocusObjects()
		{
			var list = new List<GameObject>(m_category_list.GetFocusObjects());
			list.AddRange(new GameObject[] { m_shop_button.gameObject, m_close_button.gameObject });
			list.AddRange(m_page_control.GetFocusObjList());
			list.AddRange(m_lineup_list.GetFocusObjects());

			return list.ToArray();
		}

		/// <summary>
		/// A child's command runs only if the child has an enabled UIButton and a
		/// ButtonCommandComponent. Any other click is ignored.
		/// </summary>
		public override void OnChildClick(GameObject component)
		{
			ButtonCommandComponent command_component = component.GetComponent<ButtonCommandComponent>();
			UIButton button = component.GetComponent<UIButton>();
			if (button != null)
			{
				if (button.isEnabled && command_component != null)
				{
					command_component.Execute();
				}
			}
		}

		/// <summary>
		/// The back key goes through the same path as clicking close, so it is ignored while the
		/// close button is disabled.
		/// </summary>
		public override void OnBackKey()
		{
			OnChildClick(m_close_button.gameObject);
		}

        public void Delete()
        {
			GameObject.Destroy(this.gameObject);
        }

		/// <summary>
		/// The window is hidden while the shop is open. The shop's callback always sets
		/// invalidGamePlay, but it reshows the window and hides the main UI only if the window
		/// still exists.
		/// </summary>
		private void ClickShopButton()
        {
			GameObject window_object = this.gameObject;
			AcShopManager.Create((result) =>
			{
				if (window_object)
				{
					window_object.SetActive(true);
					UIManager.MainUIVisible = false;
				}
				SceneManager.invalidGamePlay = true;
			}, AcShopTopWindow.AcShopCategory.SALE_ID);
			this.gameObject.SetActive(false);
		}

		private void ClickCategoryBar(BarBase bar)
		{
			CategoryBar.BarMetaData meta_data = (CategoryBar.BarMetaData)bar.MetaData;

			// The filter must run before items is read, since the lineup shows whatever the source
			// holds after filtering.
			m_item_list_acquisition.FilteringCategory(meta_data.category_id);
			m_lineup_list.meta_datas = m_item_list_acquisition.items;
			m_lineup_list.ScrollReset();

			// Focus is rebuilt because the lineup bars were replaced, and then the first bar, if
			// any, is selected.
			UpdateFocus();

			BarBase first_bar = m_lineup_list.GetFirstBar();
			if (first_bar != null)
			{
				this.m_focus.SelectObject(first_bar.gameObject, false);
			}
		}

		private void ClickLineupBar(BarBase bar)
		{
			LineupBar.BarMetaData meta_data = (LineupBar.BarMetaData)bar.MetaData;
			GameObject window_object = this.gameObject;

			var director = new StatusPreviewWindowDirector();
			StatusPreviewWindow window = director.Create(
				new StatusPreviewWindowBuilder(
					(result) =>
					{
						if (result)
						{
							ClickStatusPreviewOKButton(meta_data);
						}
						else if (window_object)
						{
							window_object.SetActive(true);
						}
					},
					meta_data.item_no,
					StringTable.GetStringTable((StringTable.TableData)5303),
					StringTable.GetStringTable((StringTable.TableData)0)));

			this.gameObject.SetActive(false);
			// The preview's OK button is enabled only when the held count of the cost item covers
			// the required count.
			window.SetOKButtonEnabled(meta_data.Exchangeable());
		}

		/// <summary>
		/// Item lookups that fail leave the names empty, so the message still formats. The format
		/// arguments are the cost item name, the required count, and the exchanged item name, in
		/// that order. On "yes" the window stays hidden until the exchange result is acknowledged.
		/// </summary>
		private void ClickStatusPreviewOKButton(LineupBar.BarMetaData meta_data)
		{
			string child_category_name = string.Empty;
			ItemElement child_category = GlobalResources.GLOBAL_RESOURCES.itemData.find(meta_data.cost_item_no);
            if (child_category != null)
			{
				child_category_name = child_category.jpName;
			}

			string parent_category_name = string.Empty;
			ItemElement parent_category = GlobalResources.GLOBAL_RESOURCES.itemData.find(meta_data.item_no);
			if (parent_category != null)
			{
				parent_category_name = parent_category.jpName;
			}

			GameObject window_object = this.gameObject;

			YesNoWindowWithMultiMessage.Create(
				(result) =>
				{
					if (result)
					{
						ClickExchangeDialogYesButton(meta_data);
					}
					else if (window_object)
					{
						window_object.SetActive(true);
					}
				},
				StringTable.GetStringTable((StringTable.TableData)5310),
				string.Format(StringTable.GetStringTable((StringTable.TableData)5304), child_category_name, meta_data.cost_item_need_count, parent_category_name),
				StringTable.GetStringTable((StringTable.TableData)11),
				StringTable.GetStringTable((StringTable.TableData)12)
				);
		}

		private void ClickExchangeDialogYesButton(LineupBar.BarMetaData meta_data)
		{
			GameObject window_object = this.gameObject;

			// The exchange id must be set on the manager before ExchangeItemStart, which takes no
			// id argument.
			m_exchange_manager.item_exchange_id = meta_data.item_exchange_id;
			m_exchange_manager.ExchangeItemStart(
				(result, message) => {
					string title = StringTable.GetStringTable((StringTable.TableData)5312);
					// The default title is replaced when the server result is RESULT_NEED_INFORM.
					if (result == ServerApiResult.RESULT_NEED_INFORM)
					{
						title = StringTable.GetStringTable((StringTable.TableData)5311);
					}
					OKWindowWithMultiMessage.Create(() =>
					{
						if (window_object)
						{
							// After the result dialog is closed, the item list is refetched. Only
							// after that update finishes is the window reshown and the lineup bars
							// redrawn.
							m_item_list_acquisition.UpdateStart(
							() =>
							{
								window_object.SetActive(true);
								m_lineup_list.UpdateBar();
							});
						}
					}, title, message);
				});
		}

		private void ClickHelpBookButton()
		{
			if (m_helpBookElement != null)
			{
				GameObject window_object = this.gameObject;
				this.gameObject.SetActive(false);
				HelpContentExec help_content_exec = HelpContentExec.Create((res) =>
				{
					// Unlike the other callbacks, this one reactivates the captured GameObject
					// without testing whether it still exists.
					window_object.SetActive(true);
				}, m_helpBookElement);
			}
		}
	}
}
