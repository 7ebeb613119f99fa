/*
 * Runs a furniture shop window: the player picks an item from a bar list, sees its status preview,
 * price and held money, and buys it after a yes/no confirmation. Awake fills the fixed labels and
 * wires the buttons, and callers then inject a buy manager, a preview factory, warehouse-stack and
 * money sources, and the product list. The buy manager must be set before a bar is clicked or the
 * money callback runs, because both read its id. During a purchase the window hides behind
 * dialogs, then re-subscribes the stack and money sources to refresh them.
 */
using UnityEngine;

namespace MyRoom
{

public class FurnitureBuyWindow : UiPanelControl
{
	/**
	* @brief コンストラクタ.
	*/
	public FurnitureBuyWindow()
	{
	}

	public static FurnitureBuyWindow Create()
	{
		// Instantiates the prefab under the UI root and returns its window component, which is
		// null if the prefab lacks one.
		return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "MyRoom/FurnitureBuyWindow").
		                     GetComponent<FurnitureBuyWindow>();
	}

	protected override void Awake()
	{
		base.Awake();
		m_left_title_label.text = StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_LEFT_ARTICLE);
		m_warehouse_label.text = StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_LEFT_WAREHOUSE);
		// Both the count and the maximum start at zero until the SetWarehouseStack callback fills
		// them.
		m_warehouse_stack_label.text = string.Format(
			StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_LEFT_STACK), 0, 0);
		// The back button's command component gets no action here; SetBackButtonCommand assigns
		// one later, so it must run after Awake.
		m_back_button.gameObject.AddComponent<ActionCommandComponent>();
		m_back_button.SetPanelControl(this);
		m_back_button.label_text = StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_LEFT_BUTTON_OPERATION);
		m_right_title_label.text = string.Empty;
		m_price_name_label.text = StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_RIGHT_PRICE);
		m_price_value_label.text = string.Empty;
		m_possession_name_label.text = StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_RIGHT_POSSESSION);
		m_possession_value_label.text = string.Empty;
		m_buy_button.SetPanelControl(this);
		m_buy_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickBuyButton;
		m_buy_button.label_text = StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_RIGHT_BUTTON_OPERATION);
		// Enabled only once held money is known to cover the selected item's price.
		m_buy_button.is_enabled = false;
		m_bar_list.SetBarClickAction(ClickFurnitureBuyBar);
		// Any change to the list rebuilds the focus targets.
		m_bar_list.list_chagne_event = UpdateFocus;
	}

	public void SetFurnitureBuyManager(IFurnitureBuyManager manager)
	{
		m_furniture_buy_manager = manager;
	}

	public void SetFurnitureStatusPreviewInfoFactory(IStatusPreviewInfoFactory factory)
	{
		m_furniture_status_preview_info_factory = factory;
	}
	
	public void SetWarehouseStack(IFurnitureWarehouseStackAcquisition warehouse_stack_acquisition)
	{
		m_warehouse_stack_acquisition = warehouse_stack_acquisition;
		// Captured so the callback can tell the window was destroyed; Unity's overloaded == makes
		// a destroyed object compare equal to null.
		var game_object = gameObject;
		m_warehouse_stack_acquisition.UpdateStart(() =>
		{
			if (game_object == null)
				return;

			// For example, a count of 12 and a maximum of 50 fill the two placeholders of the
			// stack string in that order.
			int stack = m_warehouse_stack_acquisition.furniture_count;
			int category_size = m_warehouse_stack_acquisition.max;

			m_warehouse_stack_label.text = 
				string.Format(StringTable.GetStringTable(
					StringTable.TableData.FURNITURE_BUY_LEFT_STACK), stack, category_size);
		});
	}
	
	public void SetBackButtonCommand(System.Action dst)
	{
		// Replaces any earlier action, and the window destroys itself after the caller's action
		// runs.
		m_back_button.GetComponent<ActionCommandComponent>().action = () =>
		{
			dst();
			Destroy(gameObject);
		};
	}

	public void SetProducts(FurnitureBuyBar.BarMetaData[] meta_datas)
	{
		m_bar_list.meta_datas = meta_datas;
		m_bar_list.FirstBarClick();
		UpdateFocus();
	}

	public void SetPossessionG(IPossessionMoneyAcquisition money_acquisition)
	{
		m_money_acquisition = money_acquisition;
		var game_object = gameObject;
		m_money_acquisition.UpdateStart(() =>
		{
			if (game_object == null)
				return;

			m_money = m_money_acquisition.possession_money;
			m_possession_value_label.text = string.Format(
				StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_EMPTY),
				m_money);
			
			// Checks against the currently selected id; if no shop item matches, the button keeps
			// its state. Money 500 with price 300 enables it, and price 800 disables it.
			var item = GlobalResources.GLOBAL_RESOURCES.myRoomShopItemData.Find(m_furniture_buy_manager.id);

			if (item != null)
				m_buy_button.is_enabled = m_money >= item.purchase_price;
		});
	}

	private void Start()
	{
		UpdateFocus();
	}

	private void UpdateFocus()
	{
		// Destroys the old focus first so that only one focus object exists.
		if (m_focus != null)
			Destroy(m_focus.gameObject);
		m_focus  = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(),
			UIFocusableComponent.OperationMode.CURSOR, gameObject);
	}

	protected virtual GameObject[] GetFocusObjects()
	{
		// Targets are gathered in a fixed order: bars, back button, preview entries, buy button.
		var list =
				new System.Collections.Generic.List<GameObject>(m_bar_list.GetFocusObjects());
		list.Add(m_back_button.gameObject);
		list.AddRange(m_status_preview.GetFocusObjects());
		list.Add(m_buy_button.gameObject);
		return list.ToArray();
	}

	public override void OnChildClick(GameObject component)
	{
		// A child without a ButtonCommandComponent is ignored.
		var command = component.GetComponent<ButtonCommandComponent>();

		if (command != null)
			command.Execute();
	}

	public override void OnBackKey()
	{
		// The back key takes the same path as clicking the back button.
		OnChildClick(m_back_button.gameObject);
	}

	private void ClickBuyButton()
	{
		// Stays empty if the id has no shop item or the item has no element.
		string item_name = string.Empty;
		var item = GlobalResources.GLOBAL_RESOURCES.myRoomShopItemData.Find(m_furniture_buy_manager.id);

		if (item != null)
		{
			var element = item.item_element;
			if (element != null)
				item_name = element.jpName;
		}

		YesNoWindowWithMultiMessage.Create(result =>
		{
			if (result)
				ClickFurnitureBuyYesButton(item_name);
			else
				gameObject.SetActive(true);

		}, "MyRoom/Yes-NoWindowWithMultiMessage",
			GameObject.Find(GameConstants.UI_ROOT_PATH), StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_RIGHT_BUTTON_OPERATION),
		new string[] { item_name, StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_BUY_CHECK_MESSAGE)},
        StringTable.GetStringTable(StringTable.TableData.OK_NO_YES),
        StringTable.GetStringTable(StringTable.TableData.OK_NO_NO));
		
		// Hidden while the dialog is open; No shows it again, while Yes keeps it hidden until the
		// result dialog closes.
		gameObject.SetActive(false);

	}

	private void ClickFurnitureBuyYesButton(string item_name)
	{
		var game_object = gameObject;
		m_furniture_buy_manager.BuyStart(result =>
		{
			if (game_object == null)
				return;

			// On failure only the first entry is set, so the second stays null.
			string[] message = new string[2];

			if (result == ServerApiResult.SUCCESS)
			{
				message[0] = string.Format(
				StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_BUY_RESULT_MESSAGE), item_name);
				message[1] = StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_OK_CHECK_MESSAGE);
			}
			else
			{
				message[0] = StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_NOT_BUY_MESSAGE);
			}

			OKWindowWithMultiMessage.Create(() =>
			{
				// Unity's bool conversion is false once the window is destroyed.
				if (game_object)
				{
					gameObject.SetActive(true);
					// Calling the setters again starts new subscriptions, so the stack count,
					// money and buy button state refresh after the purchase.
					SetWarehouseStack(m_warehouse_stack_acquisition);
					SetPossessionG(m_money_acquisition);
				}
			}, "MyRoom/OKWindowWithMultiMessage",
				GameObject.Find(GameConstants.UI_ROOT_PATH), StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_LEFT_ARTICLE), message,
				StringTable.GetStringTable(StringTable.TableData.OK_YES));

		});
	}

	private void ClickFurnitureBuyBar(BarBase bar)
	{
		// Assumes every bar carries FurnitureBuyBar meta data; any other type throws
		// InvalidCastException.
		var meta_data = (FurnitureBuyBar.BarMetaData)bar.MetaData;
		// The id is stored even when the lookup below finds no item.
		m_furniture_buy_manager.id = meta_data.id;
		var item = GlobalResources.GLOBAL_RESOURCES.myRoomShopItemData.Find(meta_data.id);
		
		if (item != null)
		{
			m_status_preview.SetInfo(m_furniture_status_preview_info_factory
				.CreateStatusPreviewInfo(item.item_id));
			m_price_value_label.text = string.Format(
				StringTable.GetStringTable(StringTable.TableData.FURNITURE_BUY_EMPTY), item.purchase_price);
			// Uses the last money received, which is 0 before the first money callback, so the
			// button stays off unless the price is 0.
			m_buy_button.is_enabled = m_money >= item.purchase_price;
		}
	}

	
	[SerializeField]
	// 左の什器情報.
	private UILabel m_left_title_label;
	[SerializeField]
	// 倉庫名称.
	private UILabel m_warehouse_label;
	[SerializeField]
	// 倉庫数．
	private UILabel m_warehouse_stack_label;
	[SerializeField]
	// 戻るボタン.
	private UITextButton m_back_button;
	[SerializeField]
	 // 右の什器情報.
	private UILabel m_right_title_label;
	[SerializeField]
	// 価格.
	private UILabel m_price_name_label;
	[SerializeField]
	// 価格が入る.
	private UILabel m_price_value_label;
	[SerializeField]
	// 所持g.
	private UILabel m_possession_name_label;
	[SerializeField]
	// 所持gが入る.
	private UILabel m_possession_value_label;
	[SerializeField]
	// 購入ボタン.
	private UITextButton m_buy_button;
	[SerializeField]
	// 商品.
	private BarListManager m_bar_list;
	[SerializeField]
	// 什器情報.
	private StatusPreviewUI m_status_preview;
	/// <summary>
	/// The focus object currently in use, replaced on every UpdateFocus.
	/// </summary>
	private	UIFocusableComponent m_focus;
	// 機能コンポーネント類.
	private IFurnitureBuyManager m_furniture_buy_manager;
	private IFurnitureWarehouseStackAcquisition m_warehouse_stack_acquisition;
    private IPossessionMoneyAcquisition m_money_acquisition;
	private IStatusPreviewInfoFactory m_furniture_status_preview_info_factory;
	/// <summary>
	/// Last held money reported by the money source; it is read by bar clicks to enable buying.
	/// </summary>
	private int m_money = 0;
}
}
