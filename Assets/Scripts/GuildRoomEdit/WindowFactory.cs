using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GuildRoomEdit
{
	public class WindowFactory : MonoBehaviour, IWindowFactory
	{
		/// <summary>
		/// Prefab path for the OK dialog built by CreateOKWindow; it and kYesNoWindow are set once
		/// in the static constructor, so they are ready before any instance method runs.
		/// </summary>
		private static readonly string kOKWindow;
		private static readonly string kYesNoWindow;
		/// <summary>
		/// Shared editing context whose managers every flow below reads and changes; it stays null
		/// until the client setter is called.
		/// </summary>
		private UIClient m_client;

		/// <summary>
		/// Write-only, so the context can only be injected. It must be assigned before CreateWindow
		/// is asked for any window whose code or callbacks touch m_client (3, 5, 7, 8 and 10 to
		/// 21); cases 0 to 2, 4, 6 and 9 do not read it themselves.
		/// </summary>
		public UIClient client
		{
			set {
				m_client = value;
			}
		}

		/// <summary>
		/// Builds the window for one numbered screen. Confirmation, result and selection windows
		/// are given callbacks that call CreateWindow again with the next screen number, so the
		/// whole edit flow is a chain of these calls. For example, confirming a reset goes 3, then
		/// 4 once the reset manager calls back, then back to 0. A number with no case falls to
		/// default and creates nothing.
		/// </summary>
		public virtual void CreateWindow(int window_type)
		{
			switch (window_type) {
				// 編集画面のメイン
				case 0: {
					DeployFurnitureMenuWindow window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, DeployFurnitureMenuWindow.kResourcePath, false).GetComponent<DeployFurnitureMenuWindow>();
					window.SetWindowFactory(this);
					break;
				}
				// リセット・クリアの選択
				case 1: {
					// Windows that take the factory can call back into CreateWindow to open the
					// next screen.
					ResetClearMenuWindow window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, ResetClearMenuWindow.kResourcePath, false).GetComponent<ResetClearMenuWindow>();
					window.SetWindowFactory(this);
					break;
				}
				// 保存メニュー
				case 2: {
					PublishMenuWindow window = CreatePublishMenuWindow();
					window.SetWindowFactory(this);
					break;
				}
				// リセットの確認
				case 3: {
					// Yes starts the reset and shows the completion screen only after the reset
					// manager calls back. No returns to the reset/clear choice (1), not to the
					// main screen.
					CreateYesNoWindow(delegate (bool result) {
						if(result){
							m_client.reset_manager.Reset(delegate {
								CreateWindow(4);
							});
						} else {
							CreateWindow (1);
						}
					}, StringTable.GetStringTable((StringTable.TableData)4705), StringTable.GetStringTable((StringTable.TableData)4706), StringTable.GetStringTable((StringTable.TableData)4699), StringTable.GetStringTable((StringTable.TableData)2));
					break;
				}
				// リセット完了
				case 4: {
					CreateOKWindow(()=>{
						CreateWindow(0);
					}, StringTable.GetStringTable((StringTable.TableData)4786), StringTable.GetStringTable((StringTable.TableData)4787));
					break;
				}
				// クリアの確認
				case 5: {
					// Same shape as case 3: Yes clears and then shows 6, No goes back to 1.
					CreateYesNoWindow(delegate (bool result) {
						if(result)
						{
							m_client.clear_manager.Clear(delegate {
								CreateWindow(6);
							});
						}
						else
						{
							CreateWindow(1);
						}
					}, StringTable.GetStringTable((StringTable.TableData)4707), StringTable.GetStringTable((StringTable.TableData)4708), StringTable.GetStringTable((StringTable.TableData)4701), StringTable.GetStringTable((StringTable.TableData)2));
					break;
				}
				// クリア完了
				case 6: {
					CreateOKWindow(()=>{
						CreateWindow(0);
					}, StringTable.GetStringTable((StringTable.TableData)4788), StringTable.GetStringTable((StringTable.TableData)4789));
					break;
				}
				// 保存の確認
				case 7: {
					CreateYesNoWindow(delegate (bool result) {
						if(result){
							// Any result other than ServerApiResult.Success leaves next_window at
							// 9, the failure screen. Only Success reaches 8.
							m_client.publish_manager.Publish(delegate (ServerApiResult publish_result) {
								int next_window = 9;
								if (publish_result == ServerApiResult.Success)
								{
									next_window = 8;
								}
								CreateWindow(next_window);
							});
						} else {
							CreateWindow (2);
						}
					}, StringTable.GetStringTable((StringTable.TableData)4709), StringTable.GetStringTable((StringTable.TableData)4710), StringTable.GetStringTable((StringTable.TableData)4697), StringTable.GetStringTable((StringTable.TableData)2));
					break;
				}
				// 保存
				case 8: {
					CreateOKWindow(() => {
						// After a successful save the OK button leaves the editor for the guild
						// room instead of reopening an edit screen.
						m_client.go_guild_room_manager.GoGuildRoom();
					}, StringTable.GetStringTable((StringTable.TableData)4790), StringTable.GetStringTable((StringTable.TableData)4791));
					break;
				}
				// Publish did not succeed: after OK the user goes back to the publish menu (2) and
				// can try again.
				case 9: {
					CreateOKWindow(()=>{
						CreateWindow(2);
					}, StringTable.GetStringTable((StringTable.TableData)4792), StringTable.GetStringTable((StringTable.TableData)4793));
					break;
				}
				// 家具一覧
				case 10: {
					// The variable is typed as FurnitureListWindow but holds a
					// FilterSortFurnitureListWindow. This compiles only because the filter/sort
					// window derives from it, so it can use the base setters.
					GuildRoom.FurnitureListWindow window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, GuildRoom.FilterSortFurnitureListWindow.kResourcePath, false).GetComponent<GuildRoom.FilterSortFurnitureListWindow>();
					window.SetWindowFactory(this);
					window.SetBackWindow(0);
					window.left_title_label_text = StringTable.GetStringTable((StringTable.TableData)4642);
					window.back_button_label_text = StringTable.GetStringTable((StringTable.TableData)1);
					// The furniture update completes later, and the user may close the window
					// first. A destroyed Unity object compares equal to null, which is why the
					// callback checks it before calling SetFurnitures.
					this.m_client.all_furniture_manager.UpdateFurniture(delegate {
						if(window == null)
						{
							return;
						}
						window.SetFurnitures(this.m_client.all_furniture_manager.furnitures);
					});
					break;
				}
				// 天井家具設置
				case 11: {
					FurniturePlacementWindow window = CreateFurniturePlacementWindow();
					window.SetWindowFactory(this);
					// The selected ceiling slot is passed in with the pattern and the placed
					// pieces, so the window opens on the slot the user last chose.
					window.SetPlacementInfo(m_client.edit_manager.ceiling_pattern, m_client.edit_manager.ceiling_furnitures, FurnitureData.PlacementCategory.Ceiling, m_client.select_ceiling_placement);
					break;
				}
				// 壁面家具設置
				case 12: {
					FurniturePlacementWindow window = CreateFurniturePlacementWindow();
					window.SetWindowFactory(this);
					window.SetPlacementInfo(m_client.edit_manager.wall_pattern, m_client.edit_manager.wall_furnitures, FurnitureData.PlacementCategory.Wall, m_client.select_wall_placement);
					break;				
				}
				// 床面家具設置
				case 13: {
					FloorFurniturePlacementWindow window = CreateFloorFurniturePlacementWindow();
					window.SetWindowFactory(this);
					// Each move command opens a movement UI for the selected piece, then destroys
					// this window at once. The movement callback recreates screen 13, whatever the
					// placement result.
					window.SetGrid3DConverter(m_client.furniture_move_manager.converter);
					window.SetMoveCommand(delegate {
						FurnitureMovementUI ui = FurnitureMovementUI.Create();
						ui.MovementSrart(delegate(bool placement_result) {
							CreateWindow(13);
			 			}, window.select_place_info.furniture, m_client.edit_manager, m_client.furniture_move_manager);
						UnityEngine.Object.DestroyImmediate(window.gameObject);
					});
					window.SetRemovalManager(m_client.removal_manager);
					// Set last: it selects the first placed piece, whose command reads the converter and removal manager.
					// The free floor slot count is worked out from the status limit. For example,
					// with floor_obj_max 10 and 7 pieces placed, 3 would remain.
					window.SetPlacementInfo(m_client.edit_manager.floor_pattern, m_client.edit_manager.floor_furnitures, m_client.edit_manager.GetRestFloorFurniturePlacementCount(m_client.status_manager.status.floor_obj_max));
					break;				
				}
				// 天井模様替え選択
				case 14: {
					SelectFurnitureWindow window = CreateSelectFurnitureWindow();
					window.title_label_text = string.Format(StringTable.GetStringTable((StringTable.TableData)4725), StringTable.GetStringTable((StringTable.TableData)4635));
					// Bit 1 of placement_category marks items usable on the ceiling. Wall uses 2
					// and floor uses 4, as in the cases below. Only pattern items are offered
					// here.
					GuildRoom.Furniture[] furnitures = m_client.furniture_warehouse_manager.FindAll(delegate(FurnitureElement element) {
						if ((element.placement_category & 1) == 0)
						{
							return false;
						}
						return element.is_pattern;
					});
					window.SetFurnitures(furnitures);
					window.call_back = delegate (bool result) {
						if(result)
						{
							// This swaps patterns with the warehouse. The current pattern is
							// returned before the field is overwritten, then the chosen one is
							// taken out. Reversing these steps would return the new pattern and
							// lose the old one. Both Yes and No end back on the ceiling placement
							// screen (11).
							m_client.furniture_warehouse_manager.Add(m_client.edit_manager.ceiling_pattern);
							m_client.furniture_warehouse_manager.Remove(window.select_furniture);
							m_client.edit_manager.ceiling_pattern = window.select_furniture;
						}
						CreateWindow(11);
					};
					break;
				}
				// 壁面模様替え選択
				case 15: {
					SelectFurnitureWindow window = CreateSelectFurnitureWindow();
					window.title_label_text = string.Format(StringTable.GetStringTable((StringTable.TableData)4725), StringTable.GetStringTable((StringTable.TableData)4636));
					GuildRoom.Furniture[] furnitures = m_client.furniture_warehouse_manager.FindAll(delegate(FurnitureElement element) {
						if ((element.placement_category & 2) == 0)
						{
							return false;
						}
						return element.is_pattern;
					});
					window.SetFurnitures(furnitures);
					window.call_back = delegate (bool result) {
						if(result)
						{
							// Same swap as the ceiling case, on the wall pattern. The old pattern
							// is added back first, because the assignment below replaces it.
							m_client.furniture_warehouse_manager.Add(m_client.edit_manager.wall_pattern);
							m_client.furniture_warehouse_manager.Remove(window.select_furniture);
							m_client.edit_manager.wall_pattern = window.select_furniture;
						}
						CreateWindow(12);
					};
					break;
				}
				// 床面模様替え選択
				case 16: {
					SelectFurnitureWindow window = CreateSelectFurnitureWindow();
					window.title_label_text = string.Format(StringTable.GetStringTable((StringTable.TableData)4725), StringTable.GetStringTable((StringTable.TableData)4637));
					GuildRoom.Furniture[] furnitures = m_client.furniture_warehouse_manager.FindAll(delegate(FurnitureElement element) {
						if ((element.placement_category & 4) == 0)
						{
							return false;
						}
						return element.is_pattern;
					});
					window.SetFurnitures(furnitures);
					window.call_back = delegate (bool result) {
						if(result)
						{
							// Same swap on the floor pattern; the previous pattern goes back into
							// the warehouse before it is replaced.
							m_client.furniture_warehouse_manager.Add(m_client.edit_manager.floor_pattern);
							m_client.furniture_warehouse_manager.Remove(window.select_furniture);
							
							m_client.edit_manager.floor_pattern = window.select_furniture;
						}
						CreateWindow(13);
					};
					break;
				}
				// 天井家具入れ替え
				case 17: {
					SelectFurnitureWindow window = CreateSelectFurnitureWindow();
					window.title_label_text = string.Format(StringTable.GetStringTable((StringTable.TableData)4725), StringTable.GetStringTable((StringTable.TableData)4635));
					// The list starts with an entry whose id is 0. Choosing it means "leave this
					// slot empty", and the callback handles it by removing whatever is placed
					// instead of placing something.
					List<GuildRoom.Furniture> furnitures = new List<GuildRoom.Furniture>(new GuildRoom.Furniture[] { new GuildRoom.Furniture() { id = 0, uid = 0L } });
					// Only non-pattern items that carry the ceiling bit (1) are added after the
					// empty entry.
					furnitures.AddRange(m_client.furniture_warehouse_manager.FindAll((FurnitureElement element)=>((element.placement_category & 1) > 0 && !element.is_pattern)));
					window.SetFurnitures(furnitures.ToArray());
					window.call_back = delegate(bool result) {
						GuildRoom.Furniture furniture;
						if (result)
						{
							// The slot number is read from the current selection when the user
							// answers, not when the window opens.
							int placement_no = m_client.select_ceiling_placement.placement_no;
							// A real item (id above 0) leaves the warehouse and is placed. Screen
							// 11 then reopens from the placement callback, and the early return
							// keeps the final CreateWindow(11) from opening a second window.
							if (window.select_furniture.id > 0)
							{
								m_client.furniture_warehouse_manager.Remove(window.select_furniture);
								m_client.edit_manager.PlacementCeilingFurniture(delegate {
									CreateWindow(11);
								}, placement_no, window.select_furniture);
								return;
							}
							// Empty choice: a piece in the slot with an id above 0 goes through
							// the removal manager, which is passed an empty callback. The slot
							// itself is cleared whenever GetCeilingFurniture returns an object,
							// even one with id 0.
							furniture = m_client.edit_manager.GetCeilingFurniture(placement_no);
							if (furniture != null)
							{
								if (furniture.id > 0)
								{
									m_client.removal_manager.furniture = furniture;
									m_client.removal_manager.Removal(delegate {
									});
								}
								m_client.edit_manager.RemovalCeilingFurniture(placement_no);
							}
						}
						CreateWindow(11);
					};
					break;

				}
				// 壁面家具入れ替え
				case 18: {
					SelectFurnitureWindow window = CreateSelectFurnitureWindow();
					window.title_label_text = string.Format(StringTable.GetStringTable((StringTable.TableData)4725), StringTable.GetStringTable((StringTable.TableData)4636));
					// As in case 17, the id-0 entry stands for "empty slot", followed by
					// non-pattern items that carry the wall bit (2).
					List<GuildRoom.Furniture> furnitures = new List<GuildRoom.Furniture>(new GuildRoom.Furniture[] { new GuildRoom.Furniture() { id = 0, uid = 0L } });
					furnitures.AddRange(m_client.furniture_warehouse_manager.FindAll((FurnitureElement element)=>((element.placement_category & 2) > 0 && !element.is_pattern)));
					window.SetFurnitures(furnitures.ToArray());
					window.call_back = delegate(bool result) {
						GuildRoom.Furniture furniture;
						if (result)
						{
							int placement_no = m_client.select_wall_placement.placement_no;
							// Same as the ceiling branch: placing returns early, and screen 12
							// reopens from the PlacementWallFurniture callback.
							if (window.select_furniture.id > 0)
							{
								m_client.furniture_warehouse_manager.Remove(window.select_furniture);
								m_client.edit_manager.PlacementWallFurniture(delegate {
									CreateWindow(12);
								}, placement_no, window.select_furniture);
								return;
							}
							// Empty choice on a wall slot: the occupant is cleared the same way as
							// in the ceiling case.
							furniture = m_client.edit_manager.GetWallFurniture(placement_no);
							if (furniture != null)
							{
								if (furniture.id > 0)
								{
									m_client.removal_manager.furniture = furniture;
									m_client.removal_manager.Removal(delegate {
									});
								}
								m_client.edit_manager.RemovalWallFurniture(placement_no);
							}
						}
						CreateWindow(12);
					};
					break;
						
				}
				// 床面家具の選択
				case 19: {
					SelectFurnitureWindow window = CreateSelectFurnitureWindow();
					window.title_label_text = string.Format(StringTable.GetStringTable((StringTable.TableData)4725), StringTable.GetStringTable((StringTable.TableData)4637));
					// Unlike ceiling and wall, there is no id-0 "empty" entry here. Floor pieces
					// are removed through case 20 instead.
					window.SetFurnitures(m_client.furniture_warehouse_manager.FindAll((FurnitureElement element)=>((element.placement_category & 4) > 0 && !element.is_pattern)));
					window.call_back = delegate(bool result) {
						if (result)
						{
							FurnitureMovementUI ui = FurnitureMovementUI.Create();
							// The piece leaves the warehouse only if the movement UI reports a
							// successful placement. On cancel it stays stored. Either way the flow
							// returns to the floor screen.
							ui.MovementSrart(delegate(bool placement_result) {
								if (placement_result)
								{
									m_client.furniture_warehouse_manager.Remove(window.select_furniture);
								}
								CreateWindow(13);
							}, window.select_furniture, m_client.edit_manager, m_client.furniture_move_manager);
							return;
						}
						CreateWindow(13);
					};
					break;
				}
				// 選択中の家具を外すかの確認
				case 20: {
					// The message stays empty when the piece to remove has no furniture_element,
					// so the dialog still opens without a name.
					string message = string.Empty;
					FurnitureElement furniture = m_client.removal_manager.furniture.furniture_element;
					if (furniture != null)
					{
						message = string.Format(StringTable.GetStringTable((StringTable.TableData)4723), furniture.name);
					}
					CreateYesNoWindow((bool result)=>{
						if(result){
							// Screen 21 opens only after the removal manager calls back. No
							// returns to the floor screen (13).
							this.m_client.removal_manager.Removal(()=>{
								CreateWindow(21);
							});
						}else{
							CreateWindow(13);
						}
					}, StringTable.GetStringTable((StringTable.TableData)4722), message, StringTable.GetStringTable((StringTable.TableData)4721), StringTable.GetStringTable((StringTable.TableData)2));
					break;
				}
				// 家具を外した
				case 21: {
					string message = string.Empty;
					// This reads removal_manager.furniture after the removal, so the message names
					// the piece that removal_manager still holds.
					FurnitureElement furniture = m_client.removal_manager.furniture.furniture_element;
					if (furniture != null)
					{
						message = string.Format(StringTable.GetStringTable((StringTable.TableData)4795), furniture.name);
					}
					CreateOKWindow(()=>{
						CreateWindow(13);
					}, StringTable.GetStringTable((StringTable.TableData)4794), message);
					break;
				}
				default: {
					break;
				}
			}
		}

		/// <summary>
		/// Creates the shared OK dialog. The message goes into message slot 0 only, and dst runs
		/// when the user closes it. The window is returned so a caller could set more of it.
		/// </summary>
		protected OKWindowWithMultiMessage CreateOKWindow(Action dst, string title_text, string message_text)
		{
			OKWindowWithMultiMessage window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, kOKWindow, false).GetComponent<OKWindowWithMultiMessage>();
			window.title_label_text = title_text;
			window.SetMessageLabelText(0, message_text);
			window.call_back = dst;
			return window;
		}

		/// <summary>
		/// Creates the shared Yes/No dialog. dst receives true for Yes and false for No, and each
		/// caller in CreateWindow branches on that value to choose the next screen.
		/// </summary>
		protected YesNoWindowWithMultiMessage CreateYesNoWindow(Action<bool> dst, string title_text, string message_text, string yes_text, string no_text)
		{
			YesNoWindowWithMultiMessage window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, kYesNoWindow, false).GetComponent<YesNoWindowWithMultiMessage>();
			window.title_label_text = title_text;
			window.SetMessageLabelText(0, message_text);
			window.yes_button_label_text = yes_text;
			window.no_button_label_text = no_text;
			window.call_back = dst;
			return window;
		}

		/// <summary>
		/// The window creators below are virtual, so a subclass can supply a different window for
		/// the publish menu, ceiling/wall placement, floor placement and selection screens, while
		/// CreateWindow wires them up the same way.
		/// </summary>
		protected virtual PublishMenuWindow CreatePublishMenuWindow()
		{
			return CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, PublishMenuWindow.kResourcePath, false).GetComponent<PublishMenuWindow>();
		}

		protected virtual FurniturePlacementWindow CreateFurniturePlacementWindow()
		{
			return CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, FurniturePlacementWindow.kResourcePath, false).GetComponent<FurniturePlacementWindow>();
		}
		
		protected virtual FloorFurniturePlacementWindow CreateFloorFurniturePlacementWindow()
		{
			return CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, FloorFurniturePlacementWindow.kResourcePath, false).GetComponent<FloorFurniturePlacementWindow>();
		}
		
		protected virtual SelectFurnitureWindow CreateSelectFurnitureWindow()
		{
			return CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, SelectFurnitureWindow.kResourcePath, false).GetComponent<SelectFurnitureWindow>();
		}

		/// <summary>
		/// Resolves the two dialog resource paths once per type, before first use.
		/// </summary>
		static WindowFactory()
		{
			kOKWindow = Module.gwn<string>(516120196u);
			kYesNoWindow = Module.gwm<string>(1376272465u);
		}
	}
}
