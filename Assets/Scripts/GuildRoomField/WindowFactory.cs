/*
 * Builds the guild field's windows from one integer window type and wires each window's result
 * callback back into CreateWindow, so screens chain like a state machine: main window, harvest
 * selection, seed purchase, plant confirmation and result, and the time-shortening item flow of
 * select, confirm, buy and use. All shared state lives in managers on the UIClient given through
 * the client property, which must be set before CreateWindow runs. Several windows are filled
 * later by asynchronous manager callbacks, which first check that the window still exists. OK and
 * yes/no dialogs come from two helpers that load fixed resource names.
 */
using UnityEngine;

namespace GuildRoomField
{
	public class WindowFactory : MonoBehaviour, IWindowFactory
	{
		/// <summary>
		/// Resource names that CreateOKWindow and CreateYesNoWindow pass to CommonApiBase.CreateUi.
		/// </summary>
		private static readonly string kOKWindow = "OKWindowWithMultiMessage";
		private static readonly string kYesNoWindow = "YesNoWindowWithMultiMessage";

		/// <summary>
		/// Every case of CreateWindow dereferences this field, so it must be set before any window
		/// is created; the getter is protected, so only subclasses can read it back.
		/// </summary>
		private UIClient m_client;

		public UIClient client {
			protected get{ return m_client; }
			set { m_client = value; }
		}

		/// <summary>
		/// Each case builds one window, or starts one server call, and then returns; the next
		/// screen is chosen later in that window's callback, which calls CreateWindow again. A
		/// value that matches no case does nothing.
		/// </summary>
		public virtual void CreateWindow(int window_type)
		{
			switch (window_type) {
			case UiWindowFactoryTypeEnum.MAIN_WINDOW:
			{
				// The main and harvest windows pass the client's GameObject to CreateUi, while the
				// other cases pass this component's own GameObject.
				MainWindow window = CommonApiBase.CreateUi(m_client.gameObject, GameConstants.UI_ROOT_PATH, MainWindow.kResourcePath).GetComponent<MainWindow>();
				window.SetWindowFactory(this);
				window.CloseRightWindow();
				window.title_text = m_client.text_manager.mightiness_info;
				window.SetHelpBookElement(UiWindowNameEnum.GuildFrameHelp);
				window.SetText(m_client.text_manager);
				window.SetHarvestManager(m_client.harvest_manager);
				window.SetPlantManager(m_client.plant_manager);
				window.SetFrameSelectManager(m_client.select_frame_manager);
				// The first bar's click (FirstBarClick) uses the managers set above.
				window.SetFrameSituations(m_client.frame_manager.situations);
				// The seeds arrive in a later callback, and by then the window may have been
				// destroyed; Unity's overloaded == makes a destroyed component compare equal to
				// null, so the check skips it.
				m_client.seed_manager.GetSeeds(delegate(PossessionSeedInfo[] result) {
					if (window == null)
						return;
					window.SetPossessionSeeds(result);
				});
				break;
			}
			case UiWindowFactoryTypeEnum.HARVEST_CONFIRM_WINDOW:
			{
				// A null harvest list counts as zero items, the same as an empty one.
				int harvest_items_count;
				if (m_client.select_frame_manager.situation.harvest_items != null)
					harvest_items_count = m_client.select_frame_manager.situation.harvest_items.Count;
				else
					harvest_items_count = 0;
				// With one or more items the selection windows open; with none (null or empty) the
				// player gets the no-item OK dialog, and pressing OK destroys all harvest data
				// through AllDestroy before the main window reopens.
				if (harvest_items_count > 0) {
					HarvestItemSelectBagWindow harvest_item_select_bag_window = CommonApiBase.CreateUi(m_client.gameObject, GameConstants.UI_ROOT_PATH, HarvestItemSelectBagWindow.kResourcePath).GetComponent<HarvestItemSelectBagWindow>();
					harvest_item_select_bag_window.factory = this;
					harvest_item_select_bag_window.harvest_manager = m_client.harvest_manager;

					HarvestItemSelectWindow harvest_item_select_window = CommonApiBase.CreateUi(m_client.gameObject, GameConstants.UI_ROOT_PATH, HarvestItemSelectWindow.kResourcePath).GetComponent<HarvestItemSelectWindow>();
					// The bag window and the item window hold references to each other and share
					// the same harvest manager.
					harvest_item_select_bag_window.harvest_item_select_window = harvest_item_select_window;
					harvest_item_select_window.harvest_item_select_bag_window = harvest_item_select_bag_window;
					harvest_item_select_window.harvest_manager = m_client.harvest_manager;
					harvest_item_select_bag_window.SetFocus();
					harvest_item_select_bag_window.mightiness_name = m_client.text_manager.mightiness_name;
					harvest_item_select_bag_window.close_message = StringTable.GetStringTable(StringTable.TableData.M_4811);
				}
				else {
					// ハズレアイテムの場合
					this.CreateOKWindow(
						delegate() {
							m_client.harvest_manager.AllDestroy(delegate(){
								CreateWindow(UiWindowFactoryTypeEnum.MAIN_WINDOW);
							});
						},
						m_client.text_manager.mightiness_name,
						m_client.text_manager.not_item_message
					);
				}
				break;
			}
			case UiWindowFactoryTypeEnum.SEED_BUY_WINDOW:
			{
				SeedBuyWindow window = CommonApiBase.CreateUi(gameObject, GameConstants.UI_ROOT_PATH, SeedBuyWindow.kResourcePath).GetComponent<SeedBuyWindow>();
				// Only seeds the player does not own are offered, and the plant manager's current
				// item_id is passed along with them.
				m_client.seed_manager.GetNotPossessionSeeds(delegate(int[] result) {
					if (window == null)
						return;
					window.SetSeeds(result, m_client.plant_manager.item_id);
				});
				window.left_title_text = m_client.text_manager.item_buy_title;
				window.right_title_text = m_client.text_manager.item_detail;
				//所持Gの取得
				m_client.my_data_manager.GetMoney(delegate(int result) {
					if (window == null)
						return;
					window.SetPossessionG(result);
				});
				// Cancel returns to the main window. On confirm the chosen seed becomes
				// plant_manager.item_id and item_uid is reset to 0 before the plant confirmation
				// opens, because that dialog builds its message from item_id.
				window.callback = delegate(bool result) {
					if (!result) {
						CreateWindow(UiWindowFactoryTypeEnum.MAIN_WINDOW);
						return ;
					}
					m_client.plant_manager.item_id = window.select_seed;
					m_client.plant_manager.item_uid = 0;
					CreateWindow(UiWindowFactoryTypeEnum.PLANT_CONFIRM_WINDOW);
				};
				break;
			}
			case UiWindowFactoryTypeEnum.PLANT_CONFIRM_WINDOW:
				// Yes sends the plant request; a result of OK opens the success window and any
				// other result opens the failure window. No returns to the main window.
				this.CreateYesNoWindow(
					delegate(bool result) {
						if (!result) {
							CreateWindow(UiWindowFactoryTypeEnum.MAIN_WINDOW);
							return ;
						}
						m_client.plant_manager.Plant(
							delegate (ServerApiResult plant_result) {
								CreateWindow((plant_result == ServerApiResult.OK) ? UiWindowFactoryTypeEnum.PLANT_SUCCESS_WINDOW : UiWindowFactoryTypeEnum.PLANT_FAILURE_WINDOW);
							}
						);
					},
					m_client.text_manager.mightiness_info,
					m_client.text_manager.GetItemCheckMessage(m_client.plant_manager.item_id),
					StringTable.GetStringTable(StringTable.TableData.M_11),
					StringTable.GetStringTable(StringTable.TableData.M_12)
				);
				break;
			case UiWindowFactoryTypeEnum.PLANT_SUCCESS_WINDOW:
				this.CreateOKWindow(
					delegate() {
						CreateWindow(UiWindowFactoryTypeEnum.MAIN_WINDOW);
					},
					m_client.text_manager.mightiness_info,
					m_client.text_manager.GetItemSetSuceesMessage(m_client.plant_manager.item_id)
				);
				break;
			case UiWindowFactoryTypeEnum.PLANT_FAILURE_WINDOW:
				this.CreateOKWindow(
					delegate() {
						CreateWindow(UiWindowFactoryTypeEnum.MAIN_WINDOW);
					},
					m_client.text_manager.mightiness_info,
					m_client.text_manager.item_set_filure_message
				);
				break;
			case UiWindowFactoryTypeEnum.SHOP_FAILURE_WINDOW:
				// Both shop failure dialogs return to the shortening item selection when closed.
				OKWindowWithMultiMessage.Create(
					delegate() {
						CreateWindow((int)UiWindowFactoryTypeEnum.SHORTENING_ITEM_SELECT_WINDOW);
					},
					StringTable.GetStringTable(StringTable.TableData.M_4850),
					StringTable.GetStringTable(StringTable.TableData.M_4851)
				);
				break;
			case UiWindowFactoryTypeEnum.SHORTENING_ITEM_USE_COMFIRMATION_WINDOW:
				// No window is opened here; Shorten runs at once. OK goes to the main window,
				// NOT_ENOUGH_SHORTENING_ITEM to the buy failure dialog, and any other result to
				// the shop failure dialog.
				m_client.shorten_manager.Shorten(
					(ServerApiResult shorten_result) => {
						switch (shorten_result) {
							case ServerApiResult.OK:
								CreateWindow((int)UiWindowFactoryTypeEnum.MAIN_WINDOW);
								break;
							case ServerApiResult.NOT_ENOUGH_SHORTENING_ITEM:
								CreateWindow((int)UiWindowFactoryTypeEnum.SHORTENING_BUY_FAILURE_WINDOW);
								break;
							default:
								CreateWindow((int)UiWindowFactoryTypeEnum.SHOP_FAILURE_WINDOW);
								break;
						}
					}
				);
				break;
			case UiWindowFactoryTypeEnum.SHORTENING_BUY_FAILURE_WINDOW:
				OKWindowWithMultiMessage.Create(
					delegate() {
						CreateWindow((int)UiWindowFactoryTypeEnum.SHORTENING_ITEM_SELECT_WINDOW);
					},
					StringTable.GetStringTable(StringTable.TableData.M_4850),
					StringTable.GetStringTable(StringTable.TableData.M_4852)
				);
				break;
			case UiWindowFactoryTypeEnum.SHORTENING_ITEM_CONFIRM_WINDOW:
				// The confirm and query cases build the same window and differ only in the button
				// text and in where Yes leads: confirm goes to buy-and-use, query goes straight to
				// the use step. No goes back to selection in both.
				ShorteningItemUseWindow shortening_item_confirm_window = CommonApiBase.CreateUi(gameObject, GameConstants.UI_ROOT_PATH, ShorteningItemUseWindow.kResourcePath).GetComponent<ShorteningItemUseWindow>();
				shortening_item_confirm_window.bar_name_text = m_client.text_manager.shortening_title;
				shortening_item_confirm_window.finish_time = m_client.select_frame_manager.situation.finish_time;
				shortening_item_confirm_window.SetShorteningItem(m_client.select_shortening_item_manager.item_id);
				shortening_item_confirm_window.use_button_text = StringTable.GetStringTable(StringTable.TableData.M_4803);
				shortening_item_confirm_window.callback = delegate(bool result) {
					if (result) {
						CreateWindow(UiWindowFactoryTypeEnum.BUY_AND_USE_SHORTENING_ITEM_WINDOW);
						return;
					}
					CreateWindow(UiWindowFactoryTypeEnum.SHORTENING_ITEM_SELECT_WINDOW);
				};
				break;
			case UiWindowFactoryTypeEnum.SHORTENING_ITEM_USE_QUERY_WINDOW:
				ShorteningItemUseWindow shortening_item_query_window = CommonApiBase.CreateUi(gameObject, GameConstants.UI_ROOT_PATH, ShorteningItemUseWindow.kResourcePath).GetComponent<ShorteningItemUseWindow>();
				shortening_item_query_window.bar_name_text = m_client.text_manager.shortening_title;
				shortening_item_query_window.finish_time = m_client.select_frame_manager.situation.finish_time;
				shortening_item_query_window.SetShorteningItem(m_client.select_shortening_item_manager.item_id);
				shortening_item_query_window.use_button_text = StringTable.GetStringTable(StringTable.TableData.M_4807);
				shortening_item_query_window.callback = delegate(bool result) {
					if (result) {
						CreateWindow(UiWindowFactoryTypeEnum.SHORTENING_ITEM_USE_COMFIRMATION_WINDOW);
						return;
					}
					CreateWindow(UiWindowFactoryTypeEnum.SHORTENING_ITEM_SELECT_WINDOW);
				};
				break;
			case UiWindowFactoryTypeEnum.BUY_AND_USE_SHORTENING_ITEM_WINDOW:
				// Declared before Create so the callback can capture window2 and read the product
				// name, stack and purchase amount once a purchase succeeds.
				ACShopDirectPurchaseWindow window2 = null;
				window2 = ACShopDirectPurchaseWindow.Create(
					delegate(GameConstants.WindowResult result) {
						switch (result) {
							// 購入成功
							case GameConstants.WindowResult.Yes:
								this.CreateShorteningItemBuyResultWindow(
									window2.product_name,
									window2.product_stack,
									window2.product_buy_amount,
									m_client.select_shortening_item_manager.item_id,
									m_client.select_shortening_item_manager.shortage_amount
								);
								break;
							default:
								CreateWindow((int)UiWindowFactoryTypeEnum.SHORTENING_ITEM_SELECT_WINDOW);
								break;
						}
					},
					IndividualWebItemBuyDialog.ProductSituationCodeType.farm,
					m_client.select_shortening_item_manager.item_id,
					m_client.select_shortening_item_manager.shortage_amount
				);
				// アンカーの設定
				window2.transform.parent = this.transform;
				break;
			case UiWindowFactoryTypeEnum.SHORTENING_ITEM_SELECT_WINDOW:
				ShorteningItemWindow window7 = CommonApiBase.CreateUi(gameObject, GameConstants.UI_ROOT_PATH, ShorteningItemWindow.kResourcePath).GetComponent<ShorteningItemWindow>();
				window7.bar_name_text = m_client.text_manager.shortening_title;
				window7.finish_time = m_client.select_frame_manager.situation.finish_time;
				// The item data is copied into select_shortening_item_manager before the null
				// check, so the selection state is updated even when the window has already
				// closed.
				m_client.shortening_item_manager.Update(
					delegate() {
						var shortening_item = m_client.shortening_item_manager.item;
						m_client.select_shortening_item_manager.item_id = shortening_item.item_id;
						m_client.select_shortening_item_manager.uid_bag = shortening_item.uid_bag;
						m_client.select_shortening_item_manager.uid_garage = shortening_item.uid_garage;
						m_client.select_shortening_item_manager.amount_bag = shortening_item.amount_bag;
						m_client.select_shortening_item_manager.amount_garage = shortening_item.amount_garage;

						if (window7 == null)
							return ;
						window7.SetShorteningItem(shortening_item.item_id);
						window7.SetPossessionAmount(shortening_item.amount);
						window7.callback = delegate(bool result) {
							// Cancel returns to the main window; otherwise the requested amount is
							// stored for the later steps.
							if (!result) {
								CreateWindow((int)UiWindowFactoryTypeEnum.MAIN_WINDOW);
								return;
							}

							m_client.select_shortening_item_manager.use_amount = window7.use_amount;

							// The choice depends on stock: owning 3 and requesting 5 gives 3 < 5,
							// so the buy-and-use window opens; owning 5 and requesting 5 goes
							// straight to the use confirmation.
							if (shortening_item.amount < window7.use_amount) {
								CreateWindow((int)UiWindowFactoryTypeEnum.BUY_AND_USE_SHORTENING_ITEM_WINDOW);
							}
							else
								CreateWindow((int)UiWindowFactoryTypeEnum.SHORTENING_ITEM_USE_COMFIRMATION_WINDOW);
						};
					}
				);
				break;
			}
		}

		/// <summary>
		/// The total passed to SetAmount is stack times amount, so buying 2 packs of 10 shows 20.
		/// The caller passes shortage_amount as use_amount. Closing this window moves on to the use
		/// step.
		/// </summary>
		protected ShorteningItemBuyResultWindow CreateShorteningItemBuyResultWindow(string name, int stack, int amount, int item_id, int use_amount)
		{
			ShorteningItemBuyResultWindow window = CommonApiBase.CreateUi(gameObject, GameConstants.UI_ROOT_PATH, ShorteningItemBuyResultWindow.kResourcePath).GetComponent<ShorteningItemBuyResultWindow>();
			window.SetCommodity(name, stack, amount, item_id);
			window.SetAmount(stack * amount, use_amount);
			window.callback = delegate () {
				CreateWindow((int)UiWindowFactoryTypeEnum.SHORTENING_ITEM_USE_COMFIRMATION_WINDOW);
			};
			return window;
		}

		/// <summary>
		/// The message goes into slot 0 of the multi-message window. dst is handed to the window as
		/// its callback, which the close flows above use to open the next screen.
		/// </summary>
		protected OKWindowWithMultiMessage CreateOKWindow(System.Action dst, string title_text, string message_text)
		{
			OKWindowWithMultiMessage window = CommonApiBase.CreateUi(gameObject, GameConstants.UI_ROOT_PATH, kOKWindow).GetComponent<OKWindowWithMultiMessage>();
			window.title_label_text = title_text;
			window.SetMessageLabelText(0, message_text);
			window.call_back = dst;

			return window;
		}

		/// <summary>
		/// Same as CreateOKWindow with custom button labels; dst receives the player's choice as a
		/// bool, and the plant confirmation treats false as a return to the main window.
		/// </summary>
		protected YesNoWindowWithMultiMessage CreateYesNoWindow(System.Action<bool> dst, string title_text, string message_text,
		                                                        string yes_text, string no_text)
		{
			YesNoWindowWithMultiMessage window = CommonApiBase.CreateUi(gameObject, GameConstants.UI_ROOT_PATH, kYesNoWindow).GetComponent<YesNoWindowWithMultiMessage>();
			window.title_label_text = title_text;
			window.SetMessageLabelText(0, message_text);
			window.yes_button_label_text = yes_text;
			window.no_button_label_text = no_text;
			window.call_back = dst;

			return window;
		}
	}
}
