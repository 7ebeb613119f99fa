/*
 * Lets the player exchange money for crystals. It builds one CrystalChangeBar per
 * "WvWCrystalChangeList" const entry, and all rows share one CrystalCountManager that totals the
 * selection. That manager's callback drives UpdateBuyCrystalInfo, which prices the total and
 * enables buying only when it is nonzero and affordable. Callers supply money, held crystals and
 * the back action. A purchase runs through a yes/no confirmation, then
 * CrystalBuyManager.BuyCrystal, then an OK window whose close runs the back command.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace WvW
{
	public class CrystalChangeWindow : UiPanelControl
	{
		[SerializeField]
		private UILabel m_title_label;

		[SerializeField]
		private UILabel m_message_label;

		[SerializeField]
		private UILabel m_crystal_name_label;

		[SerializeField]
		private UILabel m_crystal_value_label;

		[SerializeField]
		private UILabel m_cost_name_label;

		[SerializeField]
		private UILabel m_cost_value_label;

		[SerializeField]
		private UILabel m_possession_money_name_label;

		[SerializeField]
		private UILabel m_possession_money_value_label;

		[SerializeField]
		private UITextButton m_buy_button;

		[SerializeField]
		private UITextButton m_back_button;

		[SerializeField]
		private BarListManager m_bar_list;

		private UIFocusableComponent m_focus;

		private CrystalCountManager m_crystal_count_manager;

		private CrystalBuyManager m_crystal_buy_manager;

		private int m_money;

		/// <summary>
		/// Money per crystal; 10 until Awake reads a configured rate.
		/// </summary>
		private float m_exchange_crystal_rate = 10.0f;

		public static CrystalChangeWindow Create()
		{
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Wvw_CrystalChange")
				  .GetComponent<CrystalChangeWindow>()
				 ;
		}

		protected override void Awake()
		{
			base.Awake();

			m_buy_button.is_enabled = false;

			m_back_button.label_text = StringTable.GetStringTable(StringTable.TableData.WVW_COMMON_BACK);
			m_cost_name_label.text = StringTable.GetStringTable(StringTable.TableData.WVW_SHOP_CRYSTAL_CHANGE_COST);
			// 交換に必要なクリスタル

			m_possession_money_name_label.text = StringTable.GetStringTable(StringTable.TableData.WVW_SHOP_CRYSTAL_CHANGE_POSSESSION_MONEY);
			// 所持金

			m_buy_button.label_text = StringTable.GetStringTable(StringTable.TableData.WVW_SHOP_CRYSTAL_CHANGE_EXECUTE);
			//交換

			ConstElement const_element = GlobalResources.GLOBAL_RESOURCES.constData.Find("WvWCrystalToMoneyRatio");
			if (const_element != null)
			{
				// On a parse failure float.TryParse writes 0 into the rate.
				float.TryParse(const_element.value[0], NumberStyles.Float, CultureInfo.InvariantCulture, out m_exchange_crystal_rate);
			}

			m_crystal_count_manager = new CrystalCountManager();

			m_crystal_buy_manager = new CrystalBuyManager();

			// Both managers are initialized before their exchange_crystal_rate and max_count are
			// read below.
			m_crystal_buy_manager.Initialize();

			m_crystal_count_manager.Initialize();

			// From here on, all costs use the buy manager's rate.
			m_exchange_crystal_rate = m_crystal_buy_manager.exchange_crystal_rate;

			m_buy_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickBuyButton;

			m_back_button.gameObject.AddComponent<ActionCommandComponent>();

			m_title_label.text = StringTable.GetStringTable(StringTable.TableData.WVW_CRYSTAL_CHANGE_TITLE);

			m_message_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.WVW_CRYSTAL_CHANGE_MESSAGE), m_crystal_count_manager.max_count);

			m_crystal_name_label.text = StringTable.GetStringTable(StringTable.TableData.WVW_SHOP_CRYSTAL_CHANGE_POWER_CRYSTAL);

			m_crystal_value_label.text = 0.ToString();
			m_cost_value_label.text = 0.ToString();
			m_possession_money_value_label.text = string.Empty;

			// From now on every change to the selected total refreshes the cost, button and money
			// colour.
			m_crystal_count_manager.callback = UpdateBuyCrystalInfo;
		}


		private void Start()
		{
			ConstData const_data = GlobalResources.GLOBAL_RESOURCES.constData;
			ConstElement[] const_element_list = const_data.FindList("WvWCrystalChangeList").ToArray();
			int max_count = const_element_list.Length;
			CrystalChangeBar.BarMetaData[] meta_datas = new CrystalChangeBar.BarMetaData[max_count];
			int idx = 0;
			while (idx <  max_count)
			{
				ConstElement const_element = const_element_list[idx];
				int temp_value;
				// A value that fails to parse leaves temp_value at 0, giving a zero-size pack.
				int.TryParse(const_element.value[0], out temp_value);
				// Cost is truncated to int: a pack of 5 at rate 2.5 gives 12.5, stored as 12.
				meta_datas[idx] = new CrystalChangeBar.BarMetaData(temp_value, m_crystal_count_manager, (int)((float)temp_value * m_exchange_crystal_rate));
				idx++;
			}

			m_bar_list.meta_datas = meta_datas;

			// Runs after meta_datas is assigned, because the focus list is read from the bar list.
			SetFocus();
		}

		public void SetBackButtonCommand(Action command)
		{
			m_back_button.GetComponent<ActionCommandComponent>().action = command;
		}

		public void SetMoney(MoneyManager money_manager)
		{
			m_crystal_buy_manager.money_manager = money_manager;

			m_money = money_manager.money;

			m_possession_money_value_label.text = CommonUtil.GetTextOfMoneyAmount(m_money, false);

			// New money can change whether the current selection is affordable.
			UpdateBuyCrystalInfo();
		}

		public void SetCrystalManager(CrystalManager crystal_manager)
		{
			m_crystal_buy_manager.crystal_manager = crystal_manager;

			// Lowers max_count by crystals already held; for example 100 minus 30 held leaves 70,
			// and the message is redrawn with it.
			m_crystal_count_manager.max_count -= crystal_manager.crystal;

			m_message_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.WVW_CRYSTAL_CHANGE_MESSAGE), m_crystal_count_manager.max_count);
		}

		public override void OnChildClick(GameObject component)
		{
			// Children without a ButtonCommandComponent do nothing on click.
			ButtonCommandComponent command_component = component.GetComponent<ButtonCommandComponent>();
			if (command_component != null)
			{
				command_component.Execute();
			}
		}

		public override void OnBackKey()
		{
			// The back key takes the same path as clicking the back button.
			OnChildClick(m_back_button.gameObject);
		}

		private void ClickBuyButton()
		{
			// Blocks a purchase that is not affordable or is empty, even if the command fires
			// while the button is disabled.
			if (!this.m_buy_button.is_enabled)
			{
				return;
			}

			// Captured for the dialog callback; the No branch checks it still exists before
			// showing it again.
			var game_object = gameObject;

			// Hands the selected total to the buy manager before confirmation, since BuyCrystal
			// later uses it.
			m_crystal_buy_manager.crystal_count = m_crystal_count_manager.crystal_count;

			YesNoWindowWithMultiMessage.Create
			(
				(result)=>
				{
					if (result)
					{
						game_object.SetActive( true );
						ClickCrystalBuyDialogYesButton(); // ボタン操作
					}
					else
					{
						if (game_object)
						{
							game_object.SetActive( true );
						}
					}
				},

				StringTable.GetStringTable(StringTable.TableData.WVW_CRYSTAL_CONFIRM_TITLE),
				string.Format(StringTable.GetStringTable(StringTable.TableData.WVW_CRYSTAL_CONFIRM_MESSAGE), m_crystal_count_manager.crystal_count),
				StringTable.GetStringTable(StringTable.TableData.COMMON_YES), // String "Yes"
				StringTable.GetStringTable(StringTable.TableData.COMMON_NO) // String "No"
			);

			// The window is hidden while the dialog is open; either answer shows it again.
			gameObject.SetActive(false);
		}

		private void ClickCrystalBuyDialogYesButton()
		{
			m_crystal_buy_manager.BuyCrystal
			(
				(result) =>
				{
					string success_title = StringTable.GetStringTable(StringTable.TableData.WVW_CRYSTAL_SUCCESS_TITLE); // 交換が完了しました
					string success_message = StringTable.GetStringTable(StringTable.TableData.WVW_CRYSTAL_SUCCESS_MESSAGE);

					// A failure (the buy manager fails only on a money shortage) reuses the confirm
					// title and shows the shortage message; only a success shows the success text.
					if (result != ServerApiResult.SUCCEEDED)
					{
						success_title = StringTable.GetStringTable(StringTable.TableData.WVW_CRYSTAL_CONFIRM_TITLE);
						success_message = string.Format(StringTable.GetStringTable(StringTable.TableData.WVW_SHOP_CRYSTAL_CHANGE_MONEY_ERROR), m_crystal_count_manager.crystal_count);
					}

					// Closing the OK window runs the back command on both success and failure.
					OKWindowWithMultiMessage.Create
					(
						() => OnChildClick(m_back_button.gameObject),
						success_title,
						success_message
					);
				}
			);
		}

		private void UpdateBuyCrystalInfo()
		{
			int count = m_crystal_count_manager.crystal_count;
			// Same truncation as the row costs: 7 crystals at 10.0 cost 70.
			int cost = (int)((float)count * m_exchange_crystal_rate);
			// N0 adds group separators of the current culture and drops decimals.
			m_crystal_value_label.text = $"{count:N0}";
			m_cost_value_label.text = $"{cost:N0}";
			// Example: with 60 money and 7 crystals selected, the cost is 70, so the button is
			// disabled and the money turns red.
			m_buy_button.is_enabled = ( m_money >= cost ) && ( count >= 1 );
			m_possession_money_value_label.color = ( m_money >= cost ) ? Color.white : Color.red ;
		}

		private void SetFocus()
		{
			// Index 0 is back and 1 is buy, followed by each bar's focus objects in bar order.
			List<GameObject> game_object_list = GetFocusObjList();

			m_focus = UIFocusableComponent.CreateAndSetFocus
					(
						game_object_list.ToArray(),
						UIFocusableComponent.OperationMode.SINGLE,
						gameObject
					)
					;

			m_focus.selectedObject = m_back_button.gameObject;
			// The links treat the list as two columns: back and buy form the first row, and each
			// later pair forms a row linked to the rows above and below.
			m_focus.AddItemLinkElem(new UIFocusableItemLinkElem(game_object_list[0], null, game_object_list[2], null, game_object_list[1]));
			m_focus.AddItemLinkElem(new UIFocusableItemLinkElem(game_object_list[1], null, game_object_list[3], game_object_list[0], null));

			// The loop stops before the last pair, which is linked separately with no row below
			// it.
			for (int i = 2; i < game_object_list.Count - 2; i += 2)
			{
				m_focus.AddItemLinkElem(new UIFocusableItemLinkElem(game_object_list[i], game_object_list[i - 2], game_object_list[i + 2], null, game_object_list[i + 1]));
				m_focus.AddItemLinkElem(new UIFocusableItemLinkElem(game_object_list[i + 1], game_object_list[i - 1], game_object_list[i + 3], game_object_list[i], null));
			}

			// Needs at least four objects. With exactly four, the loop is skipped and the last
			// pair links up to back and buy.
			int max = game_object_list.Count;
			m_focus.AddItemLinkElem(new UIFocusableItemLinkElem(game_object_list[max - 2], game_object_list[max - 4], null, null, game_object_list[max - 1]));
			m_focus.AddItemLinkElem(new UIFocusableItemLinkElem(game_object_list[max - 1], game_object_list[max - 3], null, game_object_list[max - 2], null));
		}

		private List<GameObject> GetFocusObjList()
		{
			List<GameObject> game_object_list = new List<GameObject>();

			game_object_list.Add(m_back_button.gameObject);
			game_object_list.Add(m_buy_button.gameObject);

			for (int i = 0; i < m_bar_list.bar_list.Count; i++)
			{
				CrystalChangeBar bar = (CrystalChangeBar)m_bar_list.bar_list[i];
				game_object_list.AddRange(bar.GetFocusObjects());
			}
			return game_object_list;
		}
	}
}
