/*
 * Runs the guild room mining UI as a chain of numbered steps: CreateWindow builds the window for
 * one step and sets each window's OK, result or completion callback to call CreateWindow again
 * with the next step. Step 0 opens the mining window. Steps 1 to 5 walk through harvest results
 * (gained list, failed list, item selection, or a nothing-found notice) and return to step 0
 * through AllDestroy. Steps 6 to 12 handle shortening items, the shop and the shorten request. The
 * client setter must be assigned first, since most steps read its managers.
 */
using UnityEngine;
using GuildRoomField;

namespace GuildRoomMining {
	public class WindowFactory : MonoBehaviour, IWindowFactory
	{
		/// <summary>
		/// Prefab used for the item list OK windows of steps 2 and 3.
		/// </summary>
		private static readonly string kItemListResourcePath = "Prefabs/UI/HarvestItemDuplicateWindow";
		UIClient m_client;


		/// <summary>
		/// Write-only; the managers and text used by the steps all come from the client assigned
		/// here.
		/// </summary>
		public UIClient client
		{
			set{ m_client = value; }
		}

		/// <summary>
		/// Unknown step numbers match no case and do nothing.
		/// </summary>
		public void CreateWindow(int window_type)
		{
			MiningWindow mining_window;
			string message;
			GuildRoomField.HarvestInfo harvest_info;
			GuildRoomField.HarvestInfo[] datas;
			int data_index;
			ItemElement item_element;

			switch (window_type)
			{
			//	採掘ウインドウ
			case 0:
				mining_window = CommonApiBase.CreateUi(gameObject, GameConstants.UI_ROOT_PATH, MiningWindow.kResourcePath, false).GetComponent<MiningWindow>();
				mining_window.SetWindowFactory(this);
				mining_window.SetSelectFrameManager(m_client.select_frame_manager);
				mining_window.SetMiningManager(m_client.mining_manager);
				mining_window.SetHelpBookElement((GuildRoomFarmKind)m_client.status_manager.kind);
				mining_window.SetSituations(m_client.text_manager.action_name, m_client.frame_manager.situations);
				mining_window.title_text = m_client.text_manager.mightiness_info;
				break;
			//	入手確認
			case 1:
				// Picks the result path: with any accepted, gained or failed items it goes to step
				// 2, otherwise to the nothing-found notice in step 5. For example 0 accepted, 2
				// gained and 0 failed goes to step 2.
				if (m_client.mining_manager.accept_items.Length > 0
					|| m_client.mining_manager.success_guild_room_materials.Length > 0
					|| m_client.mining_manager.failure_guild_room_materials.Length > 0)
				{
					CreateWindow(2);
				}
				else
				{
					CreateWindow(5);
				}
				break;
			//	採掘入手アイテム一覧
			case 2:
				// Steps 2, 3 and 4 always run in this order, each passing straight to the next
				// when its list is empty, so a harvest with only accepted items opens the
				// selection windows at once.
				if (m_client.mining_manager.success_guild_room_materials.Length > 0)
				{
					message = string.Empty;
					datas = m_client.mining_manager.success_guild_room_materials;
					for (data_index = 0; data_index < datas.Length; ++data_index)
					{
						harvest_info = datas[data_index];
						item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(harvest_info.item_id);
						if (item_element != null)
						{
							// One line per item, each ending in a newline; items whose id is not
							// found in itemData are left out, so the list can be shorter than
							// datas.
							message = message + string.Format(StringTable.GetStringTable(StringTable.TableData.GuildRoom_gaindupleCountMessage), item_element.jpName, harvest_info.amount) + "\n";
						}
					}

					// The window shows the header message and the item list as two separate
					// strings; closing it moves on to step 3.
					OKWindowWithMultiMessage.Create(
						delegate()
						{
							CreateWindow(3);
						},
					kItemListResourcePath,
					m_client.gameObject,
					m_client.text_manager.action_name,
				new string[2]{ m_client.text_manager.guild_room_material_get_message, message },
					StringTable.GetStringTable(StringTable.TableData.Close)
					);
				}
				else
				{
					CreateWindow(3);
				}
				break;
			//	入手失敗アイテム一覧
			case 3:
				if (m_client.mining_manager.failure_guild_room_materials.Length > 0)
				{
					message = string.Empty;
					datas = m_client.mining_manager.failure_guild_room_materials;
					for (data_index = 0; data_index < datas.Length; ++data_index)
					{
						harvest_info = datas[data_index];
						item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(harvest_info.item_id);
						if (item_element != null)
						{
							message = message + string.Format(StringTable.GetStringTable(StringTable.TableData.GuildRoom_gaindupleCountMessage), item_element.jpName, harvest_info.amount) + "\n";
						}
					}

					// Same layout as step 2 but with the over-limit texts; closing it moves on to
					// step 4.
					OKWindowWithMultiMessage.Create(
						delegate()
						{
							CreateWindow(4);
						},
					kItemListResourcePath,
					m_client.gameObject,
					StringTable.GetStringTable(StringTable.TableData.GuildRoom_appOverMessage),
					new string[2]{ StringTable.GetStringTable(StringTable.TableData.GuildRoom_appOverMessage2), message },
					StringTable.GetStringTable(StringTable.TableData.Close)
					);
				}
				else
				{
					CreateWindow(4);
				}
				break;
			//	入手アイテム選択
			case 4:
				if (m_client.mining_manager.accept_items.Length > 0)
				{
					GuildRoomField.HarvestItemSelectBagWindow harvest_item_select_bag_window;
					GuildRoomField.HarvestItemSelectWindow harvest_item_select_window;

					// Both selection windows are created, then linked to each other both ways and
					// given the same mining manager; the bag window also gets this factory, so it
					// can start the next step itself.
					harvest_item_select_bag_window = CommonApiBase.CreateUi(m_client.gameObject, GameConstants.UI_ROOT_PATH, GuildRoomField.HarvestItemSelectBagWindow.kResourcePath, false).GetComponent<GuildRoomField.HarvestItemSelectBagWindow>() as GuildRoomField.HarvestItemSelectBagWindow;

					harvest_item_select_window = CommonApiBase.CreateUi(m_client.gameObject, GameConstants.UI_ROOT_PATH, GuildRoomField.HarvestItemSelectWindow.kResourcePath, false).GetComponent<GuildRoomField.HarvestItemSelectWindow>() as GuildRoomField.HarvestItemSelectWindow;
					harvest_item_select_bag_window.harvest_item_select_window = harvest_item_select_window;

					harvest_item_select_bag_window.mightiness_name = m_client.text_manager.action_name;
					harvest_item_select_bag_window.close_message = StringTable.GetStringTable(StringTable.TableData.GuildRoom_category_kazoku_fusugu);

					harvest_item_select_bag_window.factory = this;
					harvest_item_select_bag_window.harvest_manager = m_client.mining_manager;

					harvest_item_select_window.harvest_item_select_bag_window = harvest_item_select_bag_window;
					harvest_item_select_window.harvest_manager = m_client.mining_manager;

					harvest_item_select_bag_window.SetFocus();
				}
				else
				{
					// With nothing to pick, the harvest is cleared first and step 0 is requested
					// from AllDestroy's callback rather than right away.
					m_client.mining_manager.AllDestroy(delegate()
						{
							CreateWindow(0);
						}
					);
				}
				break;
			//	入手アイテムなし
			case 5:
				// Closing this notice clears the harvest in the same way as step 4 before
				// reopening the mining window.
				OKWindowWithMultiMessage.Create(
					delegate()
					{
						m_client.mining_manager.AllDestroy(delegate()
							{
								CreateWindow(0);
							}
						);
					},
				m_client.text_manager.action_name,
				StringTable.GetStringTable(StringTable.TableData.GuildRoom_materialLackMessage)
				);
				break;
			//	短縮アイテム画面作成
			case 6:
				GuildRoomField.ShorteningItemWindow shoting_item_window;

				// The window is shown at once, but its item, amount and callback are set only in
				// the Update callback below.
				shoting_item_window = CommonApiBase.CreateUi(gameObject, GameConstants.UI_ROOT_PATH, GuildRoomField.ShorteningItemWindow.kResourcePath, false).GetComponent<GuildRoomField.ShorteningItemWindow>();
				shoting_item_window.bar_name_text = StringTable.GetStringTable(StringTable.TableData.GuildRoom_pulldown);
				shoting_item_window.finish_time = m_client.select_frame_manager.situation.finish_time;

				m_client.shortening_item_manager.Update(delegate
					{
						GuildRoomField.ShorteningBar.BarMetaData shortening_item;

						shortening_item = m_client.shortening_item_manager.item;
						shoting_item_window.SetShorteningItem(shortening_item.item_id);
						shoting_item_window.SetPossessionAmount(shortening_item.amount);
						// Copies the current item's id, uids and amounts into
						// select_shortening_item_manager, which steps 7, 8 and 9 read for the item
						// id.
						m_client.select_shortening_item_manager.item_id = shortening_item.item_id;
						m_client.select_shortening_item_manager.uid_bag = shortening_item.uid_bag;
						m_client.select_shortening_item_manager.uid_garage = shortening_item.uid_garage;
						m_client.select_shortening_item_manager.amount_bag = shortening_item.amount_bag;
						m_client.select_shortening_item_manager.amount_garage = shortening_item.amount_garage;
						// Unity objects compare equal to null once destroyed, so no callback is
						// set if the window was closed before Update finished.
						if (shoting_item_window != null)
						{
							shoting_item_window.callback = delegate(bool result) {
								if(result)
								{
									m_client.select_shortening_item_manager.use_amount = shoting_item_window.use_amount;
									// If the held amount covers the chosen use amount, shortening
									// runs (step 10); otherwise the shop opens (step 9). For
									// example 3 held and 5 chosen goes to the shop. Cancel returns
									// to step 0.
									if(shortening_item.amount >= shoting_item_window.use_amount)
									{
										CreateWindow(10);
									}
									else
									{
										CreateWindow(9);
									}
								}
								else
								{
									CreateWindow(0);
								}
							};
						}
					});
				break;
			//	短縮アイテム使用画面作成
			case 7:
				GuildRoomField.ShorteningItemUseWindow shoting_item_use_window;

				// Steps 7 and 8 build the same window type and differ only in button text and
				// target: here confirm runs the shorten (step 10), cancel returns to step 6.
				shoting_item_use_window = CommonApiBase.CreateUi(gameObject, GameConstants.UI_ROOT_PATH, GuildRoomField.ShorteningItemUseWindow.kResourcePath, false).GetComponent<GuildRoomField.ShorteningItemUseWindow>();

				shoting_item_use_window.bar_name_text = StringTable.GetStringTable(StringTable.TableData.GuildRoom_pulldown);
				shoting_item_use_window.finish_time = m_client.select_frame_manager.situation.finish_time;
				shoting_item_use_window.SetShorteningItem(m_client.select_shortening_item_manager.item_id);

				shoting_item_use_window.use_button_text = StringTable.GetStringTable(StringTable.TableData.GuildRoom_shorten);
				shoting_item_use_window.callback = delegate(bool result)
					{
						if(result)
					{
						CreateWindow(10);
					}
					else
					{
						CreateWindow(6);
					}
					};
				break;
			//	短縮アイテム購入画面作成
			case 8:
				GuildRoomField.ShorteningItemUseWindow shoting_item_use_Window;

				// Confirm here opens the shop (step 9) instead of shortening; cancel returns to
				// step 6.
				shoting_item_use_Window = CommonApiBase.CreateUi(gameObject, GameConstants.UI_ROOT_PATH, GuildRoomField.ShorteningItemUseWindow.kResourcePath, false).GetComponent<GuildRoomField.ShorteningItemUseWindow>();

				shoting_item_use_Window.bar_name_text = StringTable.GetStringTable(StringTable.TableData.GuildRoom_pulldown);
				shoting_item_use_Window.finish_time = m_client.select_frame_manager.situation.finish_time;
				shoting_item_use_Window.SetShorteningItem(m_client.select_shortening_item_manager.item_id);

				shoting_item_use_Window.use_button_text = StringTable.GetStringTable(StringTable.TableData.GuildRoom_use);
				shoting_item_use_Window.callback = delegate(bool result)
					{
						if(result)
					{
						CreateWindow(9);
					}
					else
					{
						CreateWindow(6);
					}
					};
				break;
			//	ショップ画面表示
			case 9:
				// The shop's result is ignored: closing it destroys the whole client GameObject
				// rather than going back to a step.
				AcShopManager.Create(
				delegate(GameConstants.WindowResult res)
				{
					Object.Destroy(m_client.gameObject);
				}
				, AcShopTopWindow.AcShopCategory.RECOMMEND_ID
				, m_client.select_shortening_item_manager.item_id
					);
				break;
			//	短縮実行
			case 10:
				m_client.shorten_manager.Shorten(delegate(ServerApiResult shorten_result)
					{
						// Any result other than Success or AlreadyFinished falls through to 12;
						// Success reopens the mining window, AlreadyFinished shows step 11.
						int next_window_type = 12;

						if (shorten_result == ServerApiResult.Success)
						{
							next_window_type = 0;
						}
						else if (shorten_result == ServerApiResult.AlreadyFinished)
						{
							next_window_type = 11;
						}
						CreateWindow(next_window_type);
					});
				break;
			//	短縮結果表示
			case 11:
				// Steps 11 and 12 differ only in their message; both go back to the shortening
				// item window after OK.
				OKWindowWithMultiMessage.Create(
					delegate()
					{
						CreateWindow(6);
					},
				StringTable.GetStringTable(StringTable.TableData.GuildRoom_allDestroyWindowTitle)
				, StringTable.GetStringTable(StringTable.TableData.GuildRoom_allDestroyWindowMessage2)
				);
				break;
			//	短縮結果表示
			case 12:
				OKWindowWithMultiMessage.Create(
					delegate()
					{
						CreateWindow(6);
					},
				StringTable.GetStringTable(StringTable.TableData.GuildRoom_allDestroyWindowTitle)
				, StringTable.GetStringTable(StringTable.TableData.GuildRoom_allDestroyWindowMessage)
				);
				break;
			}
		}
	}
}
