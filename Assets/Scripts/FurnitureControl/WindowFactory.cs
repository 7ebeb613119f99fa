/*
 * Opens each window of the furniture editing flow by number and chains the windows through
 * callbacks that call CreateWindow again. Window 0 edits the selected piece. Window 1 runs a move
 * and returns to 0. Window 2 asks for confirmation, then goes to 3 after removal or back to 0.
 * Window 3 reports the removal and closes the UI. Window 4 sets the placement location, 5 picks an
 * unplaced piece for an accessory slot, and 6 shows a notice and returns to 0. client must be set
 * before CreateWindow, since cases 0 to 5 read it.
 */
namespace FurnitureControl
{
    using System.Collections.Generic;
    using UnityEngine;
    using GuildRoom;
    using GuildRoomEdit;

    public class WindowFactory : MonoBehaviour, IWindowFactory
    {
        private UIClient m_client;

        /// <summary>
        /// Numbers with no case, such as 7 or -1, open nothing.
        /// </summary>
        public void CreateWindow(int window_type)
        {
            switch (window_type)
            {
                // 家具編集ウィンドウ
                case 0:
                    FurnitureEditWindow furniture_edit_wnd = CommonApiBase.CreateUi(gameObject, GameConstants.UI_ROOT_PATH, FurnitureEditWindow.kResourcePath, false).GetComponent<FurnitureEditWindow>();
                    furniture_edit_wnd.SetWindowFactory(this);
                    // The piece shown is the current selection in the select manager, so
                    // SetFurnitureObject on the client must have run first.
                    furniture_edit_wnd.SetFurniture(m_client.select_furniture_manager.furniture_object);
                    break;

                // 家具移動操作
                case 1:
                    GuildRoomEdit.FurnitureMovementUI furniture_movement_ui = GuildRoomEdit.FurnitureMovementUI.Create();
                    // The callback ignores placement_result: after any move, placed or not, the
                    // edit window opens again.
                    furniture_movement_ui.MovementSrart((bool placement_result) =>
                    {
                        // 終了後
                        CreateWindow(0);
                    }, m_client.select_furniture_manager.furniture_object.furniture, m_client.edit_manager, m_client.move_manager);
                    break;

                // 家具削除確認ウィンドウ
                case 2:
                    {
                        // The message stays empty when the piece has no furniture_element;
                        // otherwise the element's name is formatted into the table string.
                        string remove_message = string.Empty;
                        FurnitureElement removal_element = m_client.select_furniture_manager.furniture_object.furniture.furniture_element;
                        if (null != removal_element)
                        {
                            remove_message = string.Format(StringTable.GetStringTable(StringTable.TableData.FURNITURE_REMOVE_MESSAGE), removal_element.name);
                        }

                        YesNoWindowWithMultiMessage.Create(
                            (bool result) =>
                            {
                                if (result)
                                {
                                    // The piece is handed to the removal manager before Removal,
                                    // and case 3 later reads it back from there for its message.
                                    m_client.removal_manager.furniture = m_client.select_furniture_manager.furniture_object.furniture;
                                    m_client.removal_manager.Removal(()=> 
                                    {
                                        CreateWindow(3);
                                    });
                                }
                                else
                                {
                                    // ウィンドウを閉じる場合
                                    CreateWindow(0);
                                }
                            }
                            , StringTable.GetStringTable(StringTable.TableData.FURNITURE_REMOVE_TITLE)
                            , remove_message
                            , StringTable.GetStringTable(StringTable.TableData.YES)
                            , StringTable.GetStringTable(StringTable.TableData.NO)
                        );
                    }
                    break;

                case 3:
                    {
                        string removed_message = string.Empty;
                        // This reads the piece the removal manager kept from case 2, not the
                        // current selection.
                        FurnitureElement removed_element = m_client.removal_manager.furniture.furniture_element;
                        if (null != removed_element)
                        {
                            removed_message = string.Format(StringTable.GetStringTable(StringTable.TableData.FURNITURE_REMOVED_MESSAGE), removed_element.name);
                        }

                        OKWindowWithMultiMessage.Create(
                            () =>
                            {
                                // OK closes the UI through CloseButtonCommand on this GameObject,
                                // which ends the flow.
                                CloseButtonCommand command = new CloseButtonCommand(gameObject);
                                command.Execute();
                            }
                            , StringTable.GetStringTable(StringTable.TableData.PLACEMENT_COMPLITE)
                            , removed_message
                            );
                    }
                    break;

                // 配置場所設定ウィンドウ
                case 4:
                    {
                        LocationWindow location_window = CommonApiBase.CreateUi(gameObject, GameConstants.UI_ROOT_PATH, LocationWindow.kResourcePath, false).GetComponent<LocationWindow>();
                        location_window.SetWindowFactory(this);
                        location_window.SetSelectAccessoryManager(m_client.placement_accessory_manager);
                        location_window.SetRotateAccessoryManager(m_client.rotate_accessory_manager);
                        // The floor limit from the housing status goes to the edit manager, and
                        // the remaining placement count it returns is passed to the window.
                        location_window.SetFurniture(m_client.select_furniture_manager.furniture_object, m_client.edit_manager.GetRestFloorFurniturePlacementCount(m_client.status_manager.status.floor_obj_max));
                    }
                    break;

                case 5:
                    // 家具選択
                    GuildRoomEdit.SelectFurnitureWindow select_window = CommonApiBase.CreateUi(gameObject, GameConstants.UI_ROOT_PATH, GuildRoomEdit.SelectFurnitureWindow.kResourcePath, false).GetComponent<GuildRoomEdit.SelectFurnitureWindow>();
                    select_window.title_label_text = StringTable.GetStringTable(StringTable.TableData.UNPLACED_FURNITURE_LIST);

                    {
                        // Only warehouse pieces flagged on_pedestal are offered.
                        GuildRoom.Furniture[] furnitures = m_client.warehouse_manager.FindAll(element => element.on_pedestal);
                        List<GuildRoom.Furniture> list_furnitures = new List<GuildRoom.Furniture>();
                        // An entry with id 0 and uid 0 comes first as the empty choice; choosing
                        // it makes PlacementAccessory clear the slot instead of placing a piece.
                        list_furnitures.Add(new Furniture { id = 0, uid = 0 });
                        list_furnitures.AddRange(furnitures);
                        select_window.SetFurnitures(list_furnitures.ToArray());
                    }

                    // OK stores the chosen piece and places it in the slot, then returns to window
                    // 0; cancel returns to the location window, 4.
                    select_window.call_back = (bool result) =>
                    {
                        if (result)
                        {
                            // OKの場合
                            m_client.placement_accessory_manager.furniture = select_window.select_furniture;
                            m_client.placement_accessory_manager.PlacementAccessory(()=> 
                            {
                                CreateWindow(0);
                            });
                        }
                        else
                        {
                            // ウィンドウを閉じる場合
                            CreateWindow(4);
                        }
                    };
                    break;

                case 6:
                    // A notice with a fixed title and message; OK returns to window 0.
                    OKWindowWithMultiMessage.Create(
                        () =>
                        {
                            CreateWindow(0);
                        }
                        , StringTable.GetStringTable(StringTable.TableData.FURNITURE_NOTICE_TITLE)
                        , StringTable.GetStringTable(StringTable.TableData.FURNITURE_NOTICE_MESSAGE)
                        );
                    break;
            }
        }

        public UIClient client
        {
            set
            {
                m_client = value;
            }
        }
    }
}
