/*
 * Runs the guild room's menus as a chain of numbered window types. CreateWindow builds the dialog
 * for one type, fills it, and wires its callbacks so that a button press or a server reply calls
 * CreateWindow again with the next type. All data and server calls go through the manager objects
 * on the UIClient held in m_client. Many fills arrive asynchronously, so each reply first checks
 * that its window still exists. Each chain (facility rental, frame and create extension, furniture
 * creation under a slot lock, time shortening with a shop purchase, furniture sale) ends on an OK
 * dialog that returns to type 0, 17 or 19.
 */
namespace GuildRoom
{
    public class WindowFactory : UnityEngine.MonoBehaviour, IWindowFactory
    {
        /// <summary>
        /// The only route to the managers. It stays null until the client setter runs, so any
        /// window type that reads it throws a NullReferenceException if requested before then.
        /// </summary>
        private UIClient m_client;

        public WindowFactory()
        {
        }
        /// <summary>
        /// Write-only setter that must be called before CreateWindow. It is the only place m_client
        /// is assigned.
        /// </summary>
        public UIClient client { set { this.m_client = value; } }

        /// <summary>
        /// Opens the window for window_type. Values with no case (23, 25, 36, 40 and anything
        /// outside 0–42) fall through the switch and do nothing. Types 2, 4, 9, 14, 18, 20, 22, 31,
        /// 32, 37 and 41 are never requested inside this method, so they can only start from
        /// outside it. The returned dialogs are not kept: each case hands the follow-up step to a
        /// callback.
        /// </summary>
        public void CreateWindow(int window_type)
        {
            switch (window_type)
            {
                case 0:
                {
                    // Facility list window. It gets this factory, then its GP label and its bars
                    // fill in separately as each reply arrives.
                    var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, FacilityWindow.kResourcePath, false)
                        .GetComponent<FacilityWindow>();
                    window.SetWindowFactory(this);

                    window.SetHelpBookElement();

                    // The guild info and frame info requests are both issued before either reply
                    // arrives, so they may complete in either order. The window == null check uses
                    // Unity's overloaded equality, which is also true once the object has been
                    // destroyed, so a reply that lands after the window closed is dropped instead
                    // of touching a dead component.
                    this.m_client.guild_data_manager.GetGuildInfo((GuildInfo info)=>
                    {
                        if (window == null) return;
                        window.SetGP(info.gp);
                    });

                    this.m_client.facility_frame_manager.GetFacilityFrameInfo((FacilityRentalInfo[] facilities) =>
                    {
                        if (window == null) return;
                        // The frame list, the select-facility and rental managers and this factory
                        // all reach the window together in this one call.
                        window.CreateBar(facilities, this.m_client.select_facility_manager, this.m_client.rental_manager, this);
                    });
                }
                break;

                case 1:
                {
                    // Reads the current selection without a null check on select_facility itself;
                    // only facility_element is allowed to be null below.
                    var facility = this.m_client.select_facility_manager.select_facility.facility_element;

                    var title = string.Empty;
                    var main_message = string.Empty;
                    string sub_message;
                    var yes_text = StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_YES);
                    var no_text = StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_NO);

                    // With no facility element the dialog still opens, but its title, main message
                    // and sub message are all empty strings.
                    if (facility != null)
                    {
                        title = facility.name;
                        main_message = facility.description;
                        // The facility name is formatted into the table string to build the second
                        // message line.
                        sub_message = string.Format(StringTable.GetStringTable(StringTable.TableData.MSG_BODY_GO_FACILITY), facility.name);
                    }
                    else
                    {
                        sub_message = string.Empty;
                    }

                    // Yes hands off to GoFacility and opens no further window here. No goes back
                    // to the facility list, type 0.
                    this.CreateYesNoWindow2((bool result)=>
                    {
                        if (result)
                        {
                            this.m_client.go_facility_manager.GoFacility();
                        }
                        else
                        {
                            this.CreateWindow(0);
                        }
                    }, title, main_message, sub_message, yes_text, no_text);
                }
                break;

                case 2:
                {
                    // Yes opens the detail window (type 3). No goes to the type 1 confirmation for
                    // the selected facility.
                    this.CreateYesNoWindow3((bool result) =>
                    {
                        if (result)
                        {
                            this.CreateWindow(3);
                        }
                        else
                        {
                            this.CreateWindow(1);
                        }
                    }
                    , StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_FACILITY_MENU)
                    , StringTable.GetStringTable(StringTable.TableData.MSG_BODY_FACILITY_MENU)
                    , StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_FACILITY_DETAIL)
                    , StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_FACILITY_LIST));
                }
                break;

                case 3:
                {
                    // Detail window. Unlike type 0, it receives the rental manager directly and
                    // its facility data synchronously.
                    var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, FacilityDetailWindow.kResourcePath, false)
                        .GetComponent<FacilityDetailWindow>();
                    window.SetWindowFactory(this);

                    // Set before SetFacilityInfo so the window already holds the rental manager
                    // when the facility data is filled in.
                    window.rental_manager = this.m_client.rental_manager;

                    this.m_client.guild_data_manager.GetGuildInfo((GuildInfo info) =>
                    {
                        if (window == null) return;
                        window.SetGP(info.gp);
                    });

                    // Filled at once from the current selection, while the GP label above only
                    // updates when the guild info reply arrives.
                    window.SetFacilityInfo(this.m_client.select_facility_manager.select_facility);
                }
                break;

                case 4:
                {
                    // With authority, a connect dialog is shown and type 5 sends the rental
                    // request. Without authority, an OK dialog explains the refusal and returns to
                    // type 1.
                    if (this.m_client.authority_manager.authority)
                    {
                        CommonUtilBase.CreateConnectDialog();
                        this.CreateWindow(5);
                    }
                    else
                    {
                        var title = StringTable.GetStringTable(StringTable.TableData.MSG_L_PLACEMENT);
                        var message = StringTable.GetStringTable(StringTable.TableData.MSG_ERROR_NO_AUTHORITY_FACILITY);
                        this.CreateOKWindow2(() =>
                        {
                            this.CreateWindow(1);
                        }, title, message);
                    }
                }
                break;

                case 5:
                {
                    // The flag lives on the shared rental_manager and is set right before Rental,
                    // so this path always sends it as false. Type 11 uses the same manager with
                    // true.
                    this.m_client.rental_manager.is_new_rental = false;
                    this.m_client.rental_manager.Rental((ServerApiResult result)=>
                    {
                        // Any result other than kOK, not just one specific error code, goes to the
                        // failure dialog, type 7.
                        if (result == ServerApiResult.kOK)
                        {
                            this.CreateWindow(6);
                        }
                        else
                        {
                            this.CreateWindow(7);
                        }
                    });
                }
                break;

                case 6:
                {
                    // Both the success dialog here and the failure dialog in type 7 return to type
                    // 1 when dismissed.
                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_COMPLETE_MOVED_FACILITY);
                    var message = StringTable.GetStringTable(StringTable.TableData.MSG_BODY_COMPLETE_MOVED_FACILITY);
                    this.CreateOKWindow2(() =>
                    {
                        this.CreateWindow(1);
                    }, title, message);
                }
                break;

                case 7:
                {
                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_CANNOT_MOVED_FACILITY);
                    var message = StringTable.GetStringTable(StringTable.TableData.MSG_BODY_CANNOT_MOVED_FACILITY1);
                    this.CreateOKWindow2(() =>
                    {
                        this.CreateWindow(1);
                    }, title, message);
                }
                break;

                case 8:
                {
                    // Rental window. It gets the rental manager up front, then GP and the list of
                    // rentable facilities as their replies arrive.
                    var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, RentalWindow.kResourcePath, false)
                        .GetComponent<RentalWindow>();
                    window.SetWindowFactory(this);

                    window.SetRentalManager(this.m_client.rental_manager);

                    this.m_client.guild_data_manager.GetGuildInfo((GuildInfo info)=>
                    {
                        if (window == null) return;
                        window.SetGP(info.gp);
                    });
                    
                    this.m_client.can_rental_facility_manager.GetCanRentalFacility((Facility[] faciliities) =>
                    {
                        if (window == null) return;
                        window.CreateBar(faciliities);
                    });
                }
                break;

                case 9:
                {
                    // Unlike type 4, a member with authority goes straight to the type 10
                    // confirmation without a connect dialog. A member without it gets an OK dialog
                    // that returns to the facility list, type 0.
                    if (this.m_client.authority_manager.authority)
                    {
                        this.CreateWindow(10);
                    }
                    else
                    {
                        var title = StringTable.GetStringTable(StringTable.TableData.MSG_L_PLACEMENT);
                        var message = StringTable.GetStringTable(StringTable.TableData.MSG_ERROR_NO_AUTHORITY_FACILITY);
                        this.CreateOKWindow2(() =>
                        {
                            this.CreateWindow(0);
                        }, title, message);
                    }
                }
                break;

                case 10:
                {
                    // Looks up the facility by the rental manager's id in the global facility
                    // data. A missing entry leaves the confirmation body empty but still shows the
                    // dialog.
                    var facility = GlobalResources.GLOBAL_RESOURCES.guildRoomFacilityData.Find(this.m_client.rental_manager.id);

                    string message;
                    if (facility != null)
                    {
                        message = string.Format(StringTable.GetStringTable(StringTable.TableData.MSG_BODY_RELEASE_FACILITY), facility.name);
                    }
                    else
                    {
                        message = string.Empty;
                    }

                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_RELEASE_FACILITY);
                    // Uses the single-message yes/no prefab. Yes goes to type 11 to send the
                    // request; no goes back to the rental window, type 8.
                    this.CreateYesNoWindow(
                    (bool result) =>
                    {
                        if (result)
                        {
                            this.CreateWindow(11);
                        }
                        else
                        {
                            this.CreateWindow(8);
                        }
                    }
                    , title, message
                    , StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_RELEASE)
                    , StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_CANCEL));
                }
                break;

                case 11:
                {
                    // Same Rental call as type 5, but with is_new_rental set to true just before
                    // it.
                    this.m_client.rental_manager.is_new_rental = true;
                    this.m_client.rental_manager.Rental((ServerApiResult rental_result)=>
                    {
                        // Starts at the failure type and switches only on kOK. For example, kOK
                        // gives 12 and any other code gives 13.
                        int next_window_type = 13;
                        if (rental_result == ServerApiResult.kOK)
                        {
                            next_window_type = 12;
                        }

                        this.CreateWindow(next_window_type);
                    });
                }
                break;

                case 12:
                {
                    // Same lookup by rental_manager.id as type 10. A missing facility leaves the
                    // message empty, and dismissing the dialog returns to type 0.
                    var facility = GlobalResources.GLOBAL_RESOURCES.guildRoomFacilityData.Find(this.m_client.rental_manager.id);

                    string message;
                    if (facility != null)
                    {
                        message = string.Format(StringTable.GetStringTable(StringTable.TableData.MSG_BODY_COMPLETE_INSTALLATION), facility.name);
                    }
                    else
                    {
                        message = string.Empty;
                    }

                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_L_COMPLETE_INSTALLATION);
                    this.CreateOKWindow2(() =>
                    {
                        this.CreateWindow(0);
                    }, title, message);
                }
                break;

                case 13:
                {
                    var facility = GlobalResources.GLOBAL_RESOURCES.guildRoomFacilityData.Find(this.m_client.rental_manager.id);

                    // The empty default is set before the lookup instead of in an else branch,
                    // with the same outcome as types 10 and 12. Dismissing returns to type 0.
                    var message = string.Empty;
                    if (facility != null)
                    {
                        message = string.Format(StringTable.GetStringTable(StringTable.TableData.MSG_BODY_CANNOT_INSTALLATION), facility.name);
                    }

                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_L_PLACEMENT);
                    this.CreateOKWindow2(() =>
                    {
                        this.CreateWindow(0);
                    }, title, message);
                }
                break;

                case 14:
                {
                    // Frame extension confirmation built on the multi-message yes/no prefab. It
                    // has six labels, 0 to 5, with the GP amounts in labels 2 and 4.
                    var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, kFrameExtension, false)
                        .GetComponent<YesNoWindowWithMultiMessage>();

                    window.title_label_text = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_FRAME_EXTENSION);
                    window.SetMessageLabelText(0, StringTable.GetStringTable(StringTable.TableData.MSG_BODY_FRAME_EXTENSION));
                    window.SetMessageLabelText(1, StringTable.GetStringTable(StringTable.TableData.MSG_L_NEED_GP));
                    // Labels 2 and 4 show zero GP until the guild info reply below overwrites them
                    // with the real values.
                    window.SetMessageLabelText(2, string.Format(StringTable.GetStringTable(StringTable.TableData.MSG_FORMAT_GP), 0));
                    window.SetMessageLabelText(3, StringTable.GetStringTable(StringTable.TableData.MSG_L_HAVE_GP));
                    window.SetMessageLabelText(4, string.Format(StringTable.GetStringTable(StringTable.TableData.MSG_FORMAT_GP), 0));
                    window.SetMessageLabelText(5, StringTable.GetStringTable(StringTable.TableData.MSG_BODY_FRAME_EXTENSION_NOTE));

                    window.yes_button_label_text = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_FRAME_EXTENSION);
                    window.no_button_label_text = StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_CANCEL);

                    // Yes sends FrameExtension and picks the next type from its result. No returns
                    // to the facility list, type 0.
                    window.call_back = (bool result) =>
                    {
                        if (result)
                        {
                            this.m_client.compartment_extension_manager.FrameExtension((ServerApiResult extension_result) =>
                            {
                                // Defaults to the failure dialog (16) and moves to the success
                                // dialog (15) only on kOK.
                                int next_window_type = 16;
                                if (extension_result == ServerApiResult.kOK)
                                {
                                    next_window_type = 15;
                                }

                                this.CreateWindow(next_window_type);
                            });
                        }
                        else
                        {
                            this.CreateWindow(0);
                        }
                    };

                    this.m_client.guild_data_manager.GetGuildInfo((GuildInfo guild_info) =>
                    {
                        if (window == null) return;

                        // The cost is read from the extension manager only once guild info has
                        // arrived, so both numbers are shown together. For example, a cost of 1000
                        // against 800 owned colours label 2 red and disables yes. With 1000
                        // against 1000 the button stays enabled, because the test is strictly
                        // greater.
                        var need_gp = this.m_client.compartment_extension_manager.GetNeedGP();
                        window.SetMessageLabelText(2, string.Format(StringTable.GetStringTable(StringTable.TableData.MSG_FORMAT_GP), need_gp));
                        window.SetMessageLabelText(4, string.Format(StringTable.GetStringTable(StringTable.TableData.MSG_FORMAT_GP), guild_info.gp));

                        if (need_gp > guild_info.gp)
                        {
                            window.SetTextColor(2, UnityEngine.Color.red);
                            window.SetYesButtonEnabled(false);
                        }
                    });
                }
                break;

                case 15:
                {
                    // Success and failure both return to the facility list, type 0.
                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_COMPLETE_FRAME_EXTENSION);
                    var message = StringTable.GetStringTable(StringTable.TableData.MSG_BODY_COMPLETE_FRAME_EXTENSION);
                    this.CreateOKWindow2(() =>
                    {
                        this.CreateWindow(0);
                    }, title, message);
                }
                break;

                case 16:
                {
                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_FAILED_FRAME_EXTENSION);
                    var message = StringTable.GetStringTable(StringTable.TableData.MSG_ERROR_FAILED_FRAME_EXTENSION);
                    this.CreateOKWindow2(() =>
                    {
                        this.CreateWindow(0);
                    }, title, message);
                }
                break;

                case 17:
                {
                    // Housing window. Level and material caps come from the housing status update,
                    // and stone and wood amounts come from a separate material update.
                    var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, HousingWindow.kResourcePath, false)
                        .GetComponent<HousingWindow>();
                    window.SetWindowFactory(this);

                    window.SetHelpBookElement();

                    this.m_client.status_manager.UpdateHousingStatus(() =>
                    {
                        // Each update callback rechecks the window on its own, because the two
                        // replies can arrive after the window was closed and in either order.
                        if (window == null) return;
                        window.SetHousinglevel(this.m_client.status_manager.status.level);
                        window.SetStoneMax(this.m_client.status_manager.status.stone_max);
                        window.SetWoodMax(this.m_client.status_manager.status.wood_max);
                    });

                    this.m_client.material_item_manager.UpdateMaterialInfo(() =>
                    {
                        if (window == null) return;
                        window.SetMaterialAmount(this.m_client.material_item_manager.material_info.stone_amount, this.m_client.material_item_manager.material_info.wood_amount);
                    });
                }
                break;

                case 18:
                {
                    // Furniture list window. Types 18 and 20 share this prefab and differ only in
                    // their labels and the type passed to SetBackWindow.
                    var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, FilterSortFurnitureListWindow.kResourcePath, false)
                        .GetComponent<FilterSortFurnitureListWindow>();

                    window.back_button_label_text = StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_BACK);

                    window.SetWindowFactory(this);
                    window.left_title_label_text = StringTable.GetStringTable(StringTable.TableData.MSG_L_FILTER);

                    // 17 is the window type the list's back action leads to. Type 20 passes 19
                    // instead.
                    window.SetBackWindow(17);

                    this.m_client.all_furniture_manager.UpdateFurniture(() =>
                    {
                        if (window == null) return;
                        // Reads the furniture array from the manager inside the callback, so the
                        // window gets the list as refreshed by UpdateFurniture.
                        window.SetFurnitures(this.m_client.all_furniture_manager.furnitures);
                    });
                }
                break;

                case 19:
                {
                    // Furniture creation window. It receives two managers and the authority flag
                    // synchronously, then four independent asynchronous fills, each guarded
                    // against the window being gone.
                    var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, FurnitureCreateWindow.kResourcePath, false)
                        .GetComponent<FurnitureCreateWindow>();
                    window.SetWindowFactory(this);

                    window.situation_manager = this.m_client.production_situation_manager;
                    window.select_frame_manager = this.m_client.select_situation_manager;
                    // Copied as a plain value when the window opens, so a later change in
                    // authority_manager does not reach an already open window.
                    window.authority = this.m_client.authority_manager.authority;

                    this.m_client.status_manager.UpdateHousingStatus(() =>
                    {
                        if (window == null) return;
                        window.SetHousingLevel(this.m_client.status_manager.status.level);
                        window.SetStoneMax(this.m_client.status_manager.status.stone_max);
                        window.SetWoodMax(this.m_client.status_manager.status.wood_max);
                    });

                    this.m_client.all_furniture_manager.UpdateFurniture(() =>
                    {
                        if (window == null) return;
                        // Pairs the number of owned furniture with the garage capacity, both read
                        // at the moment the furniture reply arrives.
                        window.SetHeldFurniture(this.m_client.all_furniture_manager.furnitures.Length, this.m_client.garage_furniture_manager.garage_max);
                    });

                    this.m_client.guild_data_manager.GetGuildInfo((GuildInfo result) =>
                    {
                        if (window == null) return;
                        window.SetGP(result.gp);
                    });

                    this.m_client.material_item_manager.UpdateMaterialInfo(() =>
                    {
                        if (window == null) return;
                        window.SetMaterialAmount(this.m_client.material_item_manager.material_info.stone_amount, this.m_client.material_item_manager.material_info.wood_amount);
                    });
                }
                break;

                case 20:
                {
                    var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, FilterSortFurnitureListWindow.kResourcePath, false)
                        .GetComponent<FilterSortFurnitureListWindow>();
                    window.SetWindowFactory(this);

                    window.left_title_label_text = StringTable.GetStringTable(StringTable.TableData.MSG_L_FURNITURE_FILTER);
                    window.back_button_label_text = StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_RETURN);

                    // Back leads to the creation window, type 19, unlike type 18.
                    window.SetBackWindow(19);

                    this.m_client.all_furniture_manager.UpdateFurniture(() =>
                    {
                        if (window == null) return;
                        window.SetFurnitures(this.m_client.all_furniture_manager.furnitures);
                    });
                }
                break;

                case 21:
                {
                    // Without authority an OK dialog returns to type 19. The break inside the if
                    // leaves the switch, so no lock is requested.
                    if (!this.m_client.authority_manager.authority)
                    {
                        var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_CANNOT_CREATE);
                        var message = StringTable.GetStringTable(StringTable.TableData.MSG_ERROR_NO_AUTHORITY_CREATE);
                        this.CreateOKWindow(() =>
                        {
                            this.CreateWindow(19);
                        }, title, message);
                        break;
                    }

                    // LockStart decides the path. When the lock is obtained the material selection
                    // screen opens; otherwise an error dialog returns to type 19.
                    this.m_client.slot_lock_manager.LockStart((bool lock_result) =>
                    {
                        if (lock_result)
                        {
                            var screen = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, LockReleaseMaterialSelectWindow.kResourcePath, false)
                            .GetComponent<LockReleaseMaterialSelectWindow>();
                            screen.SetWindowFactory(this);

                            screen.SetSlotLockManager(this.m_client.slot_lock_manager);

                            screen.create_manager = this.m_client.furniture_create_manager;

                            // Level, caps and material info are read directly from the managers
                            // here, rather than requested through an update call as in types 17
                            // and 19.
                            screen.SetHousingLevel(this.m_client.status_manager.status.level);
                            screen.SetStoneMax(this.m_client.status_manager.status.stone_max);
                            screen.SetWoodMax(this.m_client.status_manager.status.wood_max);

                            screen.SetMaterialInfo(this.m_client.material_item_manager.material_info);

                            // Held count, GP and categories still arrive asynchronously, each
                            // guarded by the screen == null check.
                            this.m_client.all_furniture_manager.UpdateFurniture(() =>
                            {
                                if (screen == null) return;
                                screen.SetHeldFurniture(this.m_client.all_furniture_manager.furnitures.Length, this.m_client.garage_furniture_manager.garage_max);
                            });

                            this.m_client.guild_data_manager.GetGuildInfo((GuildInfo info) =>
                            {
                                if (screen == null) return;
                                screen.SetGP(info.gp);
                            });

                            this.m_client.create_category_manager.UpdateCategories(() =>
                            {
                                if (screen == null) return;
                                screen.SetCategories(this.m_client.create_category_manager.categories);
                            });
                        }
                        else
                        {
                            var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_CANNOT_CREATE);
                            var message = StringTable.GetStringTable(StringTable.TableData.MSG_ERROR_CALLED);
                            this.CreateOKWindow(() =>
                            {
                                this.CreateWindow(19);
                            }, title, message);
                        }
                    });
                }
                break;

                case 22:
                {
                    // Creation confirmation. Label 0 holds the body text, 1 the category, 2 the GP
                    // cost, 3 and 4 the stone and wood counts, and 5 the required cost item.
                    var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, kCreateConfirmation, false)
                        .GetComponent<YesNoWindowWithMultiMessage>();

                    window.title_label_text = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_CREATE_CONFIRMATION);
                    window.SetMessageLabelText(0, StringTable.GetStringTable(StringTable.TableData.MSG_BODY_CREATE_CONFIRMATION));

                    // The category comes from the create manager's furniture_category. When the
                    // lookup fails only labels 0 and 2 are written here, and labels 1, 3, 4 and 5
                    // keep what the prefab holds.
                    var category = GlobalResources.GLOBAL_RESOURCES.guildRoomHouseCategoryData.Find(this.m_client.furniture_create_manager.furniture_category);
                    if (category != null)
                    {
                        window.SetMessageLabelText(1, StringTable.GetStringTable(StringTable.TableData.MSG_L_CATEGORY) + category.name);
                        // Plain string concatenation. A stone label followed by a material_stone
                        // of 5 reads as that label with "5" appended.
                        window.SetMessageLabelText(3, StringTable.GetStringTable(StringTable.TableData.MSG_L_STONE) + category.material_stone);
                        window.SetMessageLabelText(4, StringTable.GetStringTable(StringTable.TableData.MSG_L_WOOD) + category.material_wood);

                        // The cost item is looked up by the create manager's cost_key_id. If it is
                        // not found, label 5 is cleared to an empty string.
                        var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.m_client.furniture_create_manager.cost_key_id);
                        if (item != null)
                        {
                            window.SetMessageLabelText(5, string.Format(StringTable.GetStringTable(StringTable.TableData.MSG_FORMAT_COST_ITEM), item.jpName));
                        }
                        else
                        {
                            window.SetMessageLabelText(5, string.Empty);
                        }
                    }

                    // Written whether or not the category was found, from the create manager's
                    // cost_gp.
                    window.SetMessageLabelText(2, string.Format(StringTable.GetStringTable(StringTable.TableData.MSG_FORMAT_COST_GP), this.m_client.furniture_create_manager.cost_gp));
                    window.yes_button_label_text = StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_CREATE);
                    window.no_button_label_text = StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_CANCEL);

                    window.call_back = (bool result) =>
                    {
                        if (result)
                        {
                            // LockRelease is called with an empty continuation before the result
                            // is checked, so the slot lock is released after both success and
                            // failure without waiting for the release to finish.
                            this.m_client.furniture_create_manager.CreateStart((ServerApiResult create_result, System.TimeSpan rest_time) =>
                            {
                                this.m_client.slot_lock_manager.LockRelease(() =>
                                {
                                });

                                if (create_result == ServerApiResult.kOK)
                                {
                                    // Uses AddComponent rather than GetComponent, attaching a new
                                    // FurnitureCreateStartWindow to the created object. It shows
                                    // the rest_time from the server reply and returns to type 19
                                    // when closed.
                                    var start_window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, kCreateStart, false)
                                        .AddComponent<FurnitureCreateStartWindow>();
                                    start_window.call_back = () =>
                                    {
                                        this.CreateWindow(19);
                                    };
                                    start_window.SetRestTime(rest_time);
                                }
                                else
                                {
                                    // Any result other than kOK goes to the creation failure
                                    // dialog, type 24, which returns to type 17.
                                    this.CreateWindow(24);
                                }
                            });
                        }
                        else
                        {
                            // Cancelling releases the lock first and only reopens type 21 once the
                            // release finishes. Type 21 then requests the lock again through
                            // LockStart.
                            this.m_client.slot_lock_manager.LockRelease(() =>
                            {
                                this.CreateWindow(21);
                            });
                        }
                    };
                }
                break;

                case 24:
                {
                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_CREATE_FAILED);
                    var message = StringTable.GetStringTable(StringTable.TableData.MSG_ERROR_CREATE);
                    this.CreateOKWindow2(() =>
                    {
                        this.CreateWindow(17);
                    }, title, message);
                }
                break;

                case 26:
                {
                    // Time shortening window. The bar name and finish time are set at once, and
                    // the item data and the button callback only after the shortening item update
                    // returns.
                    var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, GuildRoomField.ShorteningItemWindow.kResourcePath, false)
                        .GetComponent<GuildRoomField.ShorteningItemWindow>();

                    window.bar_name_text = StringTable.GetStringTable(StringTable.TableData.MSG_TIME_SHORTENING);
                    // The finish time comes from the currently selected production situation.
                    window.finish_time = this.m_client.select_situation_manager.situation.finish_time;

                    this.m_client.shortening_item_manager.Update(() =>
                    {
                        if (window == null) return;

                        var shortening_item = this.m_client.shortening_item_manager.item;

                        // The chosen item id is stored before any button is handled, so types 27
                        // and 28 read it from shorten_manager rather than from this window.
                        this.m_client.shorten_manager.select_shortening_item = shortening_item.item_id;

                        window.callback = (result) =>
                        {
                            if (result)
                            {
                                this.m_client.shorten_manager.use_amount = window.use_amount;

                                // Compares the owned amount with the amount picked in the window.
                                // Owning 5 and using 3 goes to type 28 to shorten right away.
                                // Owning 2 and using 3 goes to type 27 to buy the rest.
                                if (shortening_item.amount >= window.use_amount)
                                {
                                    this.CreateWindow(28);
                                }
                                else
                                {
                                    this.CreateWindow(27);
                                }
                            }
                            else
                            {
                                this.CreateWindow(19);
                            }
                        };

                        window.SetShorteningItem(shortening_item.item_id);
                        window.SetPossessionAmount(shortening_item.amount);

                        // The bag and garage uids and amounts are copied into shorten_manager in
                        // the same reply, so they are in place before a later button press leads
                        // to Shorten in type 28.
                        this.m_client.shorten_manager.use_item_uid_bag = shortening_item.uid_bag;
                        this.m_client.shorten_manager.use_item_uid_garage = shortening_item.uid_garage;
                        this.m_client.shorten_manager.amount_bag = shortening_item.amount_bag;
                        this.m_client.shorten_manager.amount_garage = shortening_item.amount_garage;
                    });
                }
                break;

                case 27:
                {
                    // Declared first and assigned below, because the callback passed to Create
                    // reads window, and C# will not let a lambda use a local that is not yet
                    // definitely assigned.
                    GuildRoomField.ACShopDirectPurchaseWindow window = null;

                    // Creates the purchase dialog with the furniture-create situation code, the
                    // selected shortening item id and the shorten manager's shortage_amount.
                    window = GuildRoomField.ACShopDirectPurchaseWindow.Create(
                        (GameConstants.WindowResult window_result) =>
                    {
                        if (window_result == GameConstants.WindowResult.OK)
                        {
                            // 購入アイテムの情報取得
                            var name = window.product_name;
                            var stack = window.product_stack;
                            var amount = window.product_buy_amount;

                            // 入手アイテム（ショートニングアイテム）を取得
                            var item_id = this.m_client.shorten_manager.select_shortening_item;
                            // Reads shortage_amount from the manager, not the amount entered in
                            // type 26.
                            var use_amount = this.m_client.shorten_manager.shortage_amount;

                            this.CreateShorteningItemBuyResultWindow(name, stack, amount, item_id, use_amount);
                        }
                        else
                        {
                            // Any result other than OK returns to the shortening window, type 26.
                            this.CreateWindow(26);
                        }
                    }, IndividualWebItemBuyDialog.ProductSituationCodeType.furniture_create,
                    this.m_client.shorten_manager.select_shortening_item,
                    this.m_client.shorten_manager.shortage_amount
                    );

                    // Parents the purchase dialog under this factory's transform, since Create is
                    // not given a parent here.
                    window.transform.parent = this.transform;
                }
                break;

                case 28:
                {
                    this.m_client.shorten_manager.Shorten((ServerApiResult result) =>
                    {
                        // Defaults to the error dialog (30). kOK returns to type 19, and kNG10
                        // alone goes to type 29. For example, kNG10 gives 29 and any other non-OK
                        // code gives 30.
                        int next_window_type = 30;
                        
                        if (result == ServerApiResult.kOK)
                        {
                            next_window_type = 19;
                        }
                        else if (result == ServerApiResult.kNG10)
                        {
                            next_window_type = 29;
                        }
                        this.CreateWindow(next_window_type);
                    });
                }
                break;

                case 29:
                {
                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_SHORTENING);
                    // Reached through the kNG10 result of Shorten. It uses the second OK prefab
                    // and returns to type 19.
                    var message = StringTable.GetStringTable(StringTable.TableData.MSG_BODY_SHORTENING_FINISHED);
                    this.CreateOKWindow2(() =>
                    {
                        this.CreateWindow(19);
                    }, title, message);
                }
                break;

                case 30:
                {
                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_SHORTENING);
                    var message = StringTable.GetStringTable(StringTable.TableData.MSG_ERROR_SHORTENING);
                    // Same title as type 29, but built with the first OK prefab and the shortening
                    // error text. It also returns to type 19.
                    this.CreateOKWindow(() =>
                    {
                        this.CreateWindow(19);
                    }, title, message);
                }
                break;

                case 31:
                {
                    // Checked synchronously against the current counts. With garage_max 50 and 50
                    // furnitures held the garage counts as full and the OK dialog returns to type
                    // 19; with 49 held the complete window opens.
                    if (this.m_client.garage_furniture_manager.garage_max <= this.m_client.all_furniture_manager.furnitures.Length)
                    {
                        var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_GARAGE_FULL);
                        var message = StringTable.GetStringTable(StringTable.TableData.MSG_ERROR_GARAGE_FULL);
                        this.CreateOKWindow(() =>
                        {
                            this.CreateWindow(19);
                        }, title, message);
                        // Leaves the switch so no complete window is created when the garage is
                        // full.
                        break;
                    }

                    var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, CreateCompliteWindow.kResourcePath, false)
                        .GetComponent<CreateCompliteWindow>();
                    window.SetWindowFactory(this);

                    // Take is sent first. In its reply the recipe of the selected situation is
                    // looked up, and a missing recipe leaves the window without furniture.
                    this.m_client.furniture_take_manager.Take(()=>
                    {
                        if (window == null) return;

                        var recipe = GlobalResources.GLOBAL_RESOURCES.guildRoomHouseRecipeData.Find(this.m_client.select_situation_manager.situation.recipe_id);
                        if (recipe == null) return;

                        window.SetFurniture(recipe.create_furniture_id);
                    });
                }
                break;

                case 32:
                {
                    // Shares kFrameExtension with type 14 but uses create_extension_manager.
                    // Success goes to 33, failure to 34, and cancel returns to type 19.
                    var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, kFrameExtension, false)
                        .GetComponent<YesNoWindowWithMultiMessage>();

                    window.title_label_text = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_CREATE_EXTENSION);
                    window.SetMessageLabelText(0, StringTable.GetStringTable(StringTable.TableData.MSG_BODY_CREATE_EXTENSION));
                    window.SetMessageLabelText(1, StringTable.GetStringTable(StringTable.TableData.MSG_L_NEED_GP));
                    window.SetMessageLabelText(2, string.Format(StringTable.GetStringTable(StringTable.TableData.MSG_FORMAT_GP), 0));
                    window.SetMessageLabelText(3, StringTable.GetStringTable(StringTable.TableData.MSG_L_HAVE_GP));
                    window.SetMessageLabelText(4, string.Format(StringTable.GetStringTable(StringTable.TableData.MSG_FORMAT_GP), 0));
                    window.SetMessageLabelText(5, StringTable.GetStringTable(StringTable.TableData.MSG_BODY_CREATE_EXTENSION_NOTE));

                    window.yes_button_label_text = StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_CREATE_EXTENSION);
                    window.no_button_label_text = StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_CANCEL);

                    window.call_back = (bool result) =>
                    {
                        if (result)
                        {
                            this.m_client.create_extension_manager.FrameExtension((ServerApiResult extension_result) =>
                            {
                                // Defaults to the failure dialog (34) and moves to the success
                                // dialog (33) only on kOK.
                                int next_window_type = 34;
                                if (extension_result == ServerApiResult.kOK)
                                {
                                    next_window_type = 33;
                                }

                                this.CreateWindow(next_window_type);
                            });
                        }
                        else
                        {
                            this.CreateWindow(19);
                        }
                    };

                    this.m_client.guild_data_manager.GetGuildInfo((GuildInfo guild_info) =>
                    {
                        if (window == null) return;

                        // Same GP test as type 14: the yes button is disabled only when the cost
                        // is strictly greater than the guild's GP.
                        var need_gp = this.m_client.create_extension_manager.GetNeedGP();
                        window.SetMessageLabelText(2, string.Format(StringTable.GetStringTable(StringTable.TableData.MSG_FORMAT_GP), need_gp));
                        window.SetMessageLabelText(4, string.Format(StringTable.GetStringTable(StringTable.TableData.MSG_FORMAT_GP), guild_info.gp));

                        if (need_gp > guild_info.gp)
                        {
                            window.SetTextColor(2, UnityEngine.Color.red);
                            window.SetYesButtonEnabled(false);
                        }
                    });
                }
                break;

                case 33:
                {
                    // Both create extension outcomes return to the housing window, type 17.
                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_COMPLETE_CREATE_EXTENSION);
                    var message = StringTable.GetStringTable(StringTable.TableData.MSG_BODY_COMPLETE_CREATE_EXTENSION);
                    this.CreateOKWindow2(() =>
                    {
                        this.CreateWindow(17);
                    }, title, message);
                }
                break;

                case 34:
                {
                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_FAILED_CREATE_EXTENSION);
                    var message = StringTable.GetStringTable(StringTable.TableData.MSG_ERROR_FAILED_CREATE_EXTENSION);
                    this.CreateOKWindow2(() =>
                    {
                        this.CreateWindow(17);
                    }, title, message);
                }
                break;

                case 35:
                {
                    // Without authority an OK dialog returns to type 17 and the break skips the
                    // sale window.
                    if (!this.m_client.authority_manager.authority)
                    {
                        var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_SELL_FURNITURE);
                        var message = StringTable.GetStringTable(StringTable.TableData.MSG_ERROR_NO_AUTHORITY_SELL);
                        this.CreateOKWindow(() =>
                        {
                            this.CreateWindow(17);
                        }, title, message);
                        break;
                    }

                    var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, FilterSortFurnitureSaleWindow.kResourcePath, false)
                        .GetComponent<FilterSortFurnitureSaleWindow>();
                    window.SetWindowFactory(this);

                    // The sale manager is assigned before the async fills, and the list shows the
                    // garage manager's furniture rather than the all-furniture list used by types
                    // 18 and 20.
                    window.sale_manager = this.m_client.furniture_sale_manager;

                    this.m_client.guild_data_manager.GetGuildInfo((GuildInfo result) =>
                    {
                        if (window == null) return;
                        window.SetGP(result.gp);
                    });

                    this.m_client.garage_furniture_manager.UpdateFurniture(() =>
                    {
                        if (window == null) return;
                        window.SetFurnitures(this.m_client.garage_furniture_manager.furnitures);
                    });
                }
                break;

                case 37:
                {
                    var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, FurnitureSaleConfirmationWindow.kResourcePath, false)
                        .GetComponent<FurnitureSaleConfirmationWindow>();

                    // Shows the furniture already stored in the sale manager. There is no fetch
                    // here, so the list is whatever the sale window put there.
                    window.SetFurnitures(this.m_client.furniture_sale_manager.furnitures);

                    window.call_back = (bool result) =>
                    {
                        if (result)
                        {
                            // Yes sends Sell, with kOK leading to 38 and anything else to 39. No
                            // returns to the sale window, type 35.
                            this.m_client.furniture_sale_manager.Sell((ServerApiResult sell_result)=>
                            {
                                int next_window_type = 39;
                                if (sell_result == ServerApiResult.kOK)
                                {
                                    next_window_type = 38;
                                }

                                this.CreateWindow(next_window_type);
                            });
                        }
                        else
                        {
                            this.CreateWindow(35);
                        }
                    };
                }
                break;

                case 38:
                {
                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_SELL_FURNITURE_COMPLETE);
                    var message = StringTable.GetStringTable(StringTable.TableData.MSG_BODY_SELL_FURNITURE_COMPLETE);

                    // Success and failure of the sale both return to type 17.
                    this.CreateOKWindow2(() =>
                    {
                        this.CreateWindow(17);
                    }, title, message);
                }
                break;

                case 39:
                {
                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_FAILED_SELL_FURNITURE);
                    var message = StringTable.GetStringTable(StringTable.TableData.MSG_ERROR_FAILED_SELL_FURNITURE);
                    
                    this.CreateOKWindow2(() =>
                    {
                        this.CreateWindow(17);
                    }, title, message);
                }
                break;

                case 41:
                {
                    // Without authority an OK dialog returns to type 17, and the break skips the
                    // confirmation.
                    if (!this.m_client.authority_manager.authority)
                    {
                        var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_INSTALLATION_START);
                        var message = StringTable.GetStringTable(StringTable.TableData.MSG_ERROR_NO_AUTHORITY_INSTALLATION);
                        this.CreateOKWindow(() =>
                        {
                            this.CreateWindow(17);
                        }, title, message);
                        break;
                    }

                    this.CreateYesNoWindow2((bool result) =>
                    {
                        if (result)
                        {
                            // Only a non-kOK reply opens the error dialog, type 42. On kOK this
                            // method opens no further window.
                            this.m_client.go_layout_map_manager.GoLayoutMap((ServerApiResult go_layout_map_result) =>
                            {
                                if (go_layout_map_result != ServerApiResult.kOK)
                                {
                                    this.CreateWindow(42);
                                }
                            });
                        }
                        else
                        {
                            this.CreateWindow(17);
                        }
                    }, StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_INSTALLATION_START), 
                        StringTable.GetStringTable(StringTable.TableData.MSG_BODY_INSTALLATION_FUTURE_HOUSING1), 
                        StringTable.GetStringTable(StringTable.TableData.MSG_BODY_INSTALLATION_FUTURE_HOUSING2), 
                        StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_YES), 
                        StringTable.GetStringTable(StringTable.TableData.MSG_BUTTON_NO));
                }
                break;

                case 42:
                {
                    var title = StringTable.GetStringTable(StringTable.TableData.MSG_TITLE_INSTALLATION_START);
                    var message = StringTable.GetStringTable(StringTable.TableData.MSG_ERROR_FUTURE_HOUSING_NOT);

                    // Uses the first OK prefab and returns to the housing window, type 17.
                    this.CreateOKWindow(() =>
                    {
                        this.CreateWindow(17);
                    }, title, message);
                }
                break;
            }
        }

        /// <summary>
        /// Shows what was bought after the type 27 purchase. The total passed to SetAmount is stack
        /// × amount, for example a stack of 10 bought 3 times gives 30, shown next to the needed
        /// amount.
        /// </summary>
        protected GuildRoomField.ShorteningItemBuyResultWindow CreateShorteningItemBuyResultWindow(
            string name, int stack, int amount,
            int item_id, int use_amount)
        {
            var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, GuildRoomField.ShorteningItemBuyResultWindow.kResourcePath, false)
                .GetComponent<GuildRoomField.ShorteningItemBuyResultWindow>();

            window.SetCommodity(name, stack, amount, item_id);
            window.SetAmount(stack * amount, use_amount);
                    
            // Closing the result window runs type 28, so the shortening request follows the
            // purchase without returning to type 26.
            window.callback = () =>{this.CreateWindow(28);};

            return window;
        }

        /// <summary>
        /// Loads the first OK prefab, fills the title and message label 0, and stores dst as the
        /// callback. Every caller in this class discards the returned window. It serves the
        /// authority errors and types 30, 31 (garage full) and 42.
        /// </summary>
        private OKWindowWithMultiMessage CreateOKWindow(System.Action dst, string title_text, string message_text)
        {
            var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, kOKWindow, false)
                .GetComponent<OKWindowWithMultiMessage>();

            window.title_label_text = title_text;
            window.SetMessageLabelText(0, message_text);

            window.call_back = dst;

            return window;
        }

        /// <summary>
        /// Identical to CreateOKWindow except for the prefab path, kOKWindow2. It is used for the
        /// completion and failure results of the rental, extension, creation, shortening and sale
        /// chains.
        /// </summary>
        private OKWindowWithMultiMessage CreateOKWindow2(System.Action dst, string title_text, string message_text)
        {
            var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, kOKWindow2, false)
                .GetComponent<OKWindowWithMultiMessage>();

            window.title_label_text = title_text;
            window.SetMessageLabelText(0, message_text);

            window.call_back = dst;

            return window;
        }

        /// <summary>
        /// Single-message yes/no dialog with custom button labels. The callback receives true for
        /// yes; only type 10 uses it.
        /// </summary>
        private YesNoWindowWithMultiMessage CreateYesNoWindow(
            System.Action<bool> dst, string title_text, string message_text, string yes_text, string no_text)
        {
            var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, kYesNoWindow, false)
                .GetComponent<YesNoWindowWithMultiMessage>();

            window.title_label_text = title_text;
            window.SetMessageLabelText(0, message_text);

            window.yes_button_label_text = yes_text;
            window.no_button_label_text = no_text;

            window.call_back = dst;

            return window;
        }

        /// <summary>
        /// Two-message variant that fills labels 0 and 1 from the main and sub text. It is used by
        /// types 1 and 41.
        /// </summary>
        private YesNoWindowWithMultiMessage CreateYesNoWindow2(
            System.Action<bool> dst, string title_text, string main_message_text, string sub_message_text,  string yes_text, string no_text)
        {
            var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, kYesNoWindow2, false)
                .GetComponent<YesNoWindowWithMultiMessage>();

            window.title_label_text = title_text;
            window.SetMessageLabelText(0, main_message_text);
            window.SetMessageLabelText(1, sub_message_text);

            window.yes_button_label_text = yes_text;
            window.no_button_label_text = no_text;

            window.call_back = dst;

            return window;
        }

        /// <summary>
        /// Same fields as CreateYesNoWindow but loads the kYesNoWindow3 prefab. Only type 2 uses
        /// it.
        /// </summary>
        private YesNoWindowWithMultiMessage CreateYesNoWindow3(
            System.Action<bool> dst, string title_text, string message_text, string yes_text, string no_text)
        {
            var window = CommonApiBase.CreateUi(this.gameObject, GameConstants.UI_ROOT_PATH, kYesNoWindow3, false)
                .GetComponent<YesNoWindowWithMultiMessage>();

            window.title_label_text = title_text;
            window.SetMessageLabelText(0, message_text);

            window.yes_button_label_text = yes_text;
            window.no_button_label_text = no_text;

            window.call_back = dst;

            return window;
        }

        /// <summary>
        /// Prefab paths passed to CreateUi. kFrameExtension serves both extension dialogs (types 14
        /// and 32), kCreateConfirmation is the type 22 confirmation, and kCreateStart is the object
        /// that receives FurnitureCreateStartWindow.
        /// </summary>
        private static readonly string kOKWindow = "Prefab/UI/Common/OKWindow_02";
        private static readonly string kOKWindow2 = "Prefab/UI/Common/OKWindow_03";
        private static readonly string kYesNoWindow = "Prefab/UI/Common/YesNoWindow_02";
        private static readonly string kYesNoWindow2 = "Prefab/UI/Common/YesNoWindow_03";
        private static readonly string kYesNoWindow3 = "Prefab/UI/Common/YesNoWindow_04";
        private static readonly string kFrameExtension = "Prefab/UI/Common/YesNoWindow_05";
        private static readonly string kCreateConfirmation = "Prefab/UI/Common/YesNoWindow_06";
        private static readonly string kCreateStart = "Prefab/UI/Create/ConfirmationWindow_01";
    }
}
