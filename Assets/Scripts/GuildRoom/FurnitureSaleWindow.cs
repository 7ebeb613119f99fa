/*
 * Lets the player pick owned furniture for sale and sell it through an IFurnitureSaleManager. The
 * possession list on the left is filtered by a category pull-down, and it shares one ListSelecter
 * with the sale list on the right. The bar commands move items between the lists and then call
 * SelectBarCallBack. That callback copies the selection into the manager, totals its sale GP and
 * enables or disables the sale button. The sale button hides this window behind a confirmation
 * window; confirming calls Sell, a result window follows, and its OK runs the back button. Assign
 * sale_manager before calling SetFurnitures, which uses it without a null check.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GuildRoom
{
	public class FurnitureSaleWindow : UiPanelControl
	{
		// ウィンドウ自体のプレハブパス.
		public static readonly string kResourcePath = "kuraemon_page_sale";

		[SerializeField]
		private UILabel m_left_title_label;
		[SerializeField]
		private UILabel m_check_box_message_label;
		[SerializeField]
		private UILabel m_category_label;
		[SerializeField]
		private UILabel m_back_button_label;

		[SerializeField]
		private UILabel m_right_title_label;
		[SerializeField]
		private UILabel m_total_label;
		[SerializeField]
		private UILabel m_total_value_label;
		[SerializeField]
		private UILabel m_gp_label;
		[SerializeField]
		private UILabel m_gp_value_label;
		[SerializeField]
		private UILabel m_message_label;
		[SerializeField]
		private UILabel m_sale_button_label;

		[SerializeField]
		private PullDownListButton m_pull_down;
		[SerializeField]
		private PullDownBarList m_possession_list;
		[SerializeField]
		private BarListManager m_sale_list;
		[SerializeField]
		private BarPageControl m_bar_page_control;

		/// <summary>
		/// Shared selection state: both bar commands change it, and SelectBarCallBack turns its
		/// select_datas into the furniture list handed to the manager.
		/// </summary>
		private ListSelecter<FurnitureBar.BarMetaData> m_furniture_selecter;
		private FurnitureSalePossessionBarCommandSelect m_select_command;
		/// <summary>
		/// Wrappers around the select and sale commands, each built with its own list's message
		/// string; Awake installs these, and OnActivate swaps between them and the bare commands.
		/// </summary>
		private FurnitureSaleBarCommandPreview m_select_preview_command;
		private FurnitureSaleSaleBarCommand m_sale_command;
		private FurnitureSaleBarCommandPreview m_sale_preview_command;
		/// <summary>
		/// Created by the first UpdateFocusObject and reused afterwards, so later updates only
		/// replace its parts.
		/// </summary>
		private UIFocusableComponent m_focus;
		private IFurnitureSaleManager m_sale_manager;

		public IFurnitureSaleManager sale_manager
		{
			get
			{
				return m_sale_manager;
			}
			set
			{
				m_sale_manager = value;
			}
		}

		/// <summary>
		/// Relies on the label being a direct child of the check box object; the button accessors
		/// below rely on the same label-inside-button layout.
		/// </summary>
		protected GameObject check_box
		{
			get
			{
				return m_check_box_message_label.transform.parent.gameObject;
			}
		}

		protected GameObject[] filter_button_focus_objects
		{
			get
			{
				return m_pull_down.GetFocusObjList().ToArray();
			}
		}
		protected GameObject[] possession_list_focus_objects
		{
			get
			{
				return m_possession_list.GetFocusObjects();
			}
		}
		protected GameObject[] bar_page_control_focus_objects
		{
			get
			{
				return m_bar_page_control.GetFocusObjList().ToArray();
			}
		}
		protected GameObject back_button
		{
			get
			{
				return m_back_button_label.transform.parent.gameObject;
			}
		}

		protected GameObject[] sale_list_focus_objects
		{
			get
			{
				return m_sale_list.GetFocusObjects();
			}
		}
		protected GameObject sale_button
		{
			get
			{
				return m_sale_button_label.transform.parent.gameObject;
			}
		}

		protected string total_value_label_text
		{
			set
			{
				m_total_value_label.text = value;
			}
		}

		protected string gp_label_text
		{
			set
			{
				m_gp_label.text = value;
			}
		}

		protected string gp_value_label_text
		{
			set
			{
				m_gp_value_label.text = value;
			}
		}

		protected ListSelecter<FurnitureBar.BarMetaData> furniture_selecter
		{
			get
			{
				return m_furniture_selecter;
			}
		}

		protected Color sale_button_label_color
		{
			set
			{
				m_sale_button_label.color = value;
			}
		}

		protected bool message_label_active
		{
			set
			{
				m_message_label.gameObject.SetActive(value);
			}
		}

		protected FurnitureSalePossessionBarCommandSelect select_command
		{
			get
			{
				return m_select_command;
			}
		}
		protected FurnitureSaleBarCommandPreview select_preview_command
		{
			set
			{
				m_select_preview_command = value;
			}
		}

		protected FurnitureSaleSaleBarCommand sale_command
		{
			get
			{
				return m_sale_command;
			}
		}
		protected FurnitureSaleBarCommandPreview sale_preview_command
		{
			set
			{
				m_sale_preview_command = value;
			}
		}

		protected PullDownBarList possession_list
		{
			get
			{
				return m_possession_list;
			}
		}
		protected BarListManager sale_list
		{
			get
			{
				return m_sale_list;
			}
		}

		protected override void Awake()
		{
			base.Awake();

			// SetWindowFactory later finds this ChangeWindowComponent again through the same
			// parent object.
			m_back_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, 17);
			m_sale_button_label.transform.parent.gameObject.AddComponent<ActionCommandComponent>().action = ClickSaleButton;

			m_furniture_selecter = new ListSelecter<FurnitureBar.BarMetaData>();
			// Both commands share the selecter and both lists, and each reports its changes
			// through SelectBarCallBack so the total and the sale button follow the selection.
			m_select_command = new FurnitureSalePossessionBarCommandSelect(m_furniture_selecter, m_possession_list, m_sale_list, SelectBarCallBack);
			m_sale_command = new FurnitureSaleSaleBarCommand(m_furniture_selecter, m_possession_list, m_sale_list, SelectBarCallBack);
			m_select_preview_command = new FurnitureSaleBarCommandPreview(gameObject, m_select_command, StringTable.GetStringTable(StringTable.TableData.ThereIsNoInventory));
			m_sale_preview_command = new FurnitureSaleBarCommandPreview(gameObject, m_sale_command, StringTable.GetStringTable(StringTable.TableData.ThereIsNoSale));

			m_possession_list.bar_command = m_select_preview_command;
			m_sale_list.bar_command = m_sale_preview_command;

			m_left_title_label.text = StringTable.GetStringTable(StringTable.TableData.FurnitureSaleTitle);
			m_check_box_message_label.text = StringTable.GetStringTable(StringTable.TableData.SalePreviousSell);
			m_category_label.text = StringTable.GetStringTable(StringTable.TableData.GuildRoomCategory);
			m_back_button_label.text = StringTable.GetStringTable(StringTable.TableData.GuildRoomBack);

			m_right_title_label.text = StringTable.GetStringTable(StringTable.TableData.SaleContents);
			m_total_label.text = StringTable.GetStringTable(StringTable.TableData.Total);
			// Total starts as 0 in money format; SelectBarCallBack rewrites it whenever the
			// selection changes.
			m_total_value_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.MoneyValue), 0);
			m_gp_label.text = StringTable.GetStringTable(StringTable.TableData.GPText);
			m_message_label.text = StringTable.GetStringTable(StringTable.TableData.WindowConfirmation);
			m_sale_button_label.text = StringTable.GetStringTable(StringTable.TableData.Sale);

			// Sale list changes rebuild the focus targets; Start wires the possession list the
			// same way once its pull-down is built.
			m_sale_list.list_chagne_event = UpdateFocusObject;

			m_furniture_selecter.max_select_amount = -1;

			m_back_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			m_sale_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		}

		protected virtual void Start()
		{
			// PullDown作成.
			var placements = FurnitureData.placements;
			var filters = new ScrollBarPagePanel.FilterInfo[placements.Length];
			// One filter per placement, at the same index. placement is declared inside the loop
			// body, so each lambda captures its own entry and tests its own category rather than
			// the last one.
			for (int i = filters.Length - 1; 0 <= i; --i)
			{
				var placement = placements[i];
				filters[i] = new ScrollBarPagePanel.FilterInfo()
				{
					labelText = placement.name,
					condition = (obj) =>
					{
						return FurnitureBar.CategoryFilter(obj, (byte)placement.category);
					}
				};
			}
			m_possession_list.PullDownInit(filters);

			m_possession_list.list_chagne_event = UpdateFocusObject;

			// First run with the current selection; with nothing selected the sale button is
			// disabled and gray, the message is hidden and the total shows 0.
			SelectBarCallBack();
		}

		public void SetWindowFactory(IWindowFactory factory)
		{
			m_back_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
		}

		public virtual void SetGP(long value)
		{
			// Uses the same MoneyValue format as the total label.
			m_gp_value_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.MoneyValue), value);
		}

		public void SetFurnitures(Furniture[] furnitures)
		{
			// Wraps each Furniture in a BarMetaData at the same index and hands off to the
			// overload below.
			var meta_datas = new FurnitureBar.BarMetaData[furnitures.Length];
			for (int i = meta_datas.Length - 1; 0 <= i; --i)
			{
				meta_datas[i] = new FurnitureBar.BarMetaData()
				{
					furniture = furnitures[i],
				};
			}
			SetFurnitures(meta_datas);
		}

		public void SetFurnitures(FurnitureBar.BarMetaData[] meta_datas)
		{
			// Clears the selection before swapping its list_datas, then fills the possession list
			// and empties both the sale list and the manager's furnitures.
			m_furniture_selecter.ClearAll();
			m_furniture_selecter.list_datas = meta_datas;

			m_possession_list.meta_datas = meta_datas;
			m_sale_list.meta_datas = new FurnitureBar.BarMetaData[0];
			m_sale_manager.furnitures = new Furniture[0];
		}

		public override void OnChildClick(GameObject component)
		{
			// Only children carrying a ButtonCommandComponent react; other clicks are ignored.
			ButtonCommandComponent button = component.GetComponent<ButtonCommandComponent>();
			if (button != null)
			{
				button.Execute();
			}
		}

		public override void OnBackKey()
		{
			// The back key runs the same command component that clicking the back button runs.
			m_back_button_label.transform.parent.gameObject.GetComponent<ButtonCommandComponent>().Execute();
		}

		/// <summary>
		/// 表示変更.
		/// </summary>
		private void OnActivate(bool flag)
		{
			// True installs the preview wrappers on both lists, false the bare select and sale
			// commands.
			if (flag)
			{
				m_possession_list.bar_command = m_select_preview_command;
				m_sale_list.bar_command = m_sale_preview_command;
			}
			else
			{
				m_possession_list.bar_command = m_select_command;
				m_sale_list.bar_command = m_sale_command;
			}
		}

		/// <summary>
		/// バーを選択した時のコールバック.
		/// </summary>
		protected virtual void SelectBarCallBack()
		{
			int bar_count = 0;
			Furniture furniture = null;

			var datas = m_furniture_selecter.select_datas;

			var furnitures = new Furniture[datas.Length];
			for (int i = furnitures.Length - 1; 0 <= i; --i)
			{
				furnitures[i] = datas[i].furniture;
			}

			// Without a manager this step is skipped, but the total and the button state are still
			// updated.
			if (m_sale_manager != null)
			{
				m_sale_manager.furnitures = furnitures;
			}

			Furniture[] select_forunitures = furnitures;
			// Example: two selected items with sale_gp 100 and 250 give a total of 350. An item
			// whose furniture_element is null adds nothing, but it still counts toward enabling
			// the sale button.
			for (int i = 0; i < select_forunitures.Length; ++i)
			{
				furniture = select_forunitures[i];
				if (furniture.furniture_element != null)
				{
					bar_count += furniture.furniture_element.sale_gp;
				}
			}

			// Button state, label color and confirmation message all follow whether anything is
			// selected.
			bool is_check = (furnitures.Length > 0);

			m_sale_button_label.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = is_check;
			m_sale_button_label.color = is_check ? Color.white : Color.gray;
			m_message_label.gameObject.SetActive(is_check);

			// Focus targets are rebuilt because bars may have moved between the lists.
			UpdateFocusObject();

			SetTotalGPText(bar_count);
		}

		protected virtual void SetTotalGPText(int value)
		{
			m_total_value_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.MoneyValue), value);
		}

		protected void UpdateFocusObject()
		{
			var objects = GetFocusObjects();

			// The first call creates the component with left-right navigation; later calls reuse
			// it and only replace its parts.
			if (m_focus == null)
			{
				m_focus = UIFocusableComponent.CreateAndSetFocus(objects, UIFocusableComponent.OperationMode.LeftRight, gameObject);
			}
			else
			{
				m_focus.SetParts(new List<GameObject>(objects), false);
			}

			// The possession list receives the focus component on every update, whether it is new
			// or reused.
			m_possession_list.SetForcusComponent(m_focus);
		}

		protected virtual GameObject[] GetFocusObjects()
		{
			// フォーカス対象の取得.
			List<GameObject> focus_objects = new List<GameObject>(m_possession_list.GetFocusObjects());

			focus_objects.Add(m_sale_button_label.transform.parent.gameObject);
			focus_objects.Add(m_check_box_message_label.transform.parent.gameObject);
			focus_objects.Add(m_back_button_label.transform.parent.gameObject);

			focus_objects.AddRange(m_sale_list.GetFocusObjects());
			focus_objects.AddRange(m_bar_page_control.GetFocusObjList().ToArray());

			focus_objects.AddRange(m_pull_down.GetFocusObjList().ToArray());
			return focus_objects.ToArray();
		}

		/// <summary>
		/// 売却ボタンを押したとき.
		/// </summary>
		protected virtual void ClickSaleButton()
		{
			// Passes the array SelectBarCallBack last stored in the manager. This window stays
			// hidden until OnConfirmationWindowClose.
			FurnitureSaleConfirmationWindow.Create(OnConfirmationWindowClose, m_sale_manager.furnitures);

			gameObject.SetActive(false);
		}

		/// <summary>
		/// 確認ウィンドウを閉じた時.
		/// </summary>
		/// <param name="result">TRUEで売却決定.</param>
		protected void OnConfirmationWindowClose(bool result)
		{
			// On cancel the window reappears with its selection unchanged; on confirm it stays
			// hidden while the sale runs.
			if (result)
			{
				ClickConfirmationWindowSaleButton();
			}
			else
			{
				gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// 確認ウィンドウの売却ボタンを押したとき.
		/// </summary>
		private void ClickConfirmationWindowSaleButton()
		{
			m_sale_manager.Sell((result) =>
			{
				// The text defaults to failure and switches to success only for kStatusCode_OK, so
				// any other status reads as a failed sale.
				string title = StringTable.GetStringTable(StringTable.TableData.WindowFailedSale);
				string message = StringTable.GetStringTable(StringTable.TableData.WindowFailedSaleMessage);

				if (result == ServerApiResult.kStatusCode_OK)
				{
					title = StringTable.GetStringTable(StringTable.TableData.WindowSuccedSale);
					message = StringTable.GetStringTable(StringTable.TableData.WindowSuccedSaleMessage);
				}

				OKWindowWithMultiMessage.Create(ClickResultWindowOKButton, title, message);
			});
		}

		/// <summary>
		/// 結果表示ウィンドウのOKを押したとき.
		/// </summary>
		private void ClickResultWindowOKButton()
		{
			// Either outcome leaves the window through the back button's command.
			OnChildClick(m_back_button_label.transform.parent.gameObject);
		}
	}
}
