/*
 * A Unity window for the furniture-creation menu that shows the housing level, warehouse usage and
 * a bar list of in-progress creations, plus four command buttons. After Create, the caller injects
 * each data source through a Set method; each data source's UpdateStart callback fills in its
 * labels when data arrives. The caller also supplies the button delegates. Every button delegate
 * runs its delegate and then destroys the window. Clicking a bar either collects a finished item
 * through the accept manager and shows a result dialog, or hides the window while a
 * FurnitureBuildExec runs. Keyboard focus is rebuilt whenever the bar list changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyRoom
{
	public class FurnitureCreateMenuWindow : UiPanelControl
	{
		[SerializeField]
		UILabel m_left_title_label;
		[SerializeField]
		UILabel m_housing_level_label;
		[SerializeField]
		UILabel m_warehouse_stack_label;
		[SerializeField]
		UITextButton m_furniture_list_button;
		[SerializeField]
		UILabel m_creating_count_label;
		[SerializeField]
		UITextButton m_close_button;
		[SerializeField]
		UILabel m_right_title_label;
		[SerializeField]
		UITextButton m_furniture_mat_button;
		[SerializeField]
		UITextButton m_furniture_gold_button;
		[SerializeField]
		BarListManager m_bar_list;

		UIFocusableComponent m_focus;
		/*!< 家具倉庫状況を取得するインターフェース*/
		IFurnitureWarehouseStackAcquisition m_warehouse_stack_acquisition;
		/*!< 作成レシピリストを取得するインターフェース*/
		ICreateingRecipeListAcquisition m_creating_recipe_acquisition;
		/*!< レベルを取得するインターフェース*/
		ILevelAcquisition m_level_acquisition;
		/*!< 家具製作受け付けマネージャ*/
		ICreateFurnitureAcceptManager m_accept_manager;

		public static FurnitureCreateMenuWindow Create()
		{
			// Instantiates the menu prefab under the shared UI root and returns the component
			// attached to it.
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ui_my_room_create_furniture_menu").GetComponent<FurnitureCreateMenuWindow>();
		}

		protected override void Awake()
		{
			base.Awake();
			m_left_title_label.text = StringTable.GetStringTable(StringTable.TableData.myroom_furniture_menu_00);
			m_right_title_label.text = StringTable.GetStringTable(StringTable.TableData.myroom_furniture_menu_01);
			// Labels show zeros until each data source's first UpdateStart callback replaces them.
			m_housing_level_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.myroom_furniture_menu_01_1), 0);
			m_warehouse_stack_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.myroom_furniture_menu_02), 0, 0);
			m_creating_count_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.myroom_furniture_menu_03), 0, 0);
			m_furniture_list_button.label_text = StringTable.GetStringTable(StringTable.TableData.Button_ShowFurnitureListButton);
			m_close_button.label_text = StringTable.GetStringTable(StringTable.TableData.button_close);
			m_furniture_mat_button.label_text = StringTable.GetStringTable(StringTable.TableData.Reflection);
			// The Set...Command methods later fetch this component with GetComponent and assign
			// its action, so Awake must have run before they are called.
			m_furniture_list_button.gameObject.AddComponent<ActionCommandComponent>();
			m_close_button.gameObject.AddComponent<ActionCommandComponent>();
			m_furniture_mat_button.gameObject.AddComponent<ActionCommandComponent>();
			m_furniture_gold_button.gameObject.AddComponent<ActionCommandComponent>();
			m_furniture_list_button.SetPanelControl(this);
			m_close_button.SetPanelControl(this);
			m_furniture_mat_button.SetPanelControl(this);
			m_furniture_gold_button.SetPanelControl(this);
			// Bar clicks are routed to ClickFurnitureCreatingBar, and any change to the list
			// rebuilds focus so new bars become reachable.
			m_bar_list.SetBarClickAction(ClickFurnitureCreatingBar);
			m_bar_list.list_chagne_event = UpdateFocus;
			m_furniture_gold_button.label_text = StringTable.GetStringTable(StringTable.TableData.Reflection_Gold);
		}

		public void SetCreateFurnitureAcceptManager(ICreateFurnitureAcceptManager manager)
		{
			m_accept_manager = manager;
		}

		public void SetWarehouseStack(IFurnitureWarehouseStackAcquisition acquisition)
		{
			var menu = this;
			m_warehouse_stack_acquisition = acquisition;
			// The GameObject is captured so the async callback can detect that the window was
			// destroyed; Unity's overloaded == reports a destroyed object as null.
			var game_object = gameObject;
			m_warehouse_stack_acquisition.UpdateStart(() =>
			{
				if (game_object == null)
				{
					return;
				}
				// Shows the current furniture count against the warehouse maximum.
				menu.m_warehouse_stack_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.myroom_furniture_menu_02), menu.m_warehouse_stack_acquisition.furniture_count, menu.m_warehouse_stack_acquisition.max);
			});
		}

		public void SetHousingLevel(ILevelAcquisition acquisition)
		{
			var menu = this;
			menu.m_level_acquisition = acquisition;
			var game_object = gameObject;
			menu.m_level_acquisition.UpdateStart(() =>
			{
				if (game_object == null)
				{
					return;
				}
				menu.m_housing_level_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.myroom_furniture_menu_01_1), menu.m_level_acquisition.level);
			});
		}
		/*!
				@brief		家具リストを開くボタンにアクションを設定
				@return
		*/
		public void SetFurnitureListButtonCommand(System.Action dst)
		{
			var furniture_menu = this;
			// Assigning replaces any earlier action; the window is destroyed right after the
			// delegate, so the delegate must not rely on it afterwards.
			furniture_menu.m_furniture_list_button.GetComponent<ActionCommandComponent>().action = () =>
			{
				dst();
				Destroy(furniture_menu.gameObject);
			};
		}

		public void SetProductionSituation(ICreateingRecipeListAcquisition acquisition)
		{
			var furniture_menu = this;
			m_creating_recipe_acquisition = acquisition;
			var game_object = gameObject;
			furniture_menu.m_creating_recipe_acquisition.UpdateStart(() =>
			{
				if (game_object == null)
				{
					return;
				}
				// The number of bars shown, metas.Length, is also the "creating" count compared
				// against the acquisition's max.
				var metas = furniture_menu.m_creating_recipe_acquisition.creating_recipes;
				furniture_menu.m_bar_list.meta_datas = metas;
				furniture_menu.m_creating_count_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.myroom_furniture_menu_03), metas.Length, furniture_menu.m_creating_recipe_acquisition.max);
				// Bars were replaced, so the focus chain must be rebuilt to include the new bar
				// objects.
				furniture_menu.UpdateFocus();
			});
		}

		public void SetCloseButtonCommand(System.Action dst)
		{
			var furniture_menu = this;
			furniture_menu.m_close_button.GetComponent<ActionCommandComponent>().action = () =>
			{
				dst();
				Destroy(furniture_menu.gameObject);
			};
		}

		public void SetFurnitureCreateButton_Material_Command(System.Action dst)
		{
			var furniture_menu = this;
			m_furniture_mat_button.GetComponent<ActionCommandComponent>().action = () =>
			{
				dst();
				Destroy(furniture_menu.gameObject);
			};
		}

		public void SetFurnitureCreateButton_Gold_Command(System.Action dst)
		{
			var furniture_menu = this;
			m_furniture_gold_button.GetComponent<ActionCommandComponent>().action = () =>
			{
				dst();
				Destroy(furniture_menu.gameObject);
			};
		}

		private void Start()
		{
			UpdateFocus();
		}

		private void UpdateFocus()
		{
			if (m_focus != null)
			{
				// The previous focus object is destroyed first so only one focus controller exists
				// at a time.
				Destroy(m_focus.gameObject);
			}
			m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.Vertical, gameObject);
		}

		protected virtual GameObject[] GetFocusObjects()
		{
			// Vertical navigation follows this order: list button, then each bar, then close,
			// material and gold buttons.
			var objects = new List<GameObject> { m_furniture_list_button.gameObject };
			objects.AddRange(m_bar_list.GetFocusObjects());
			objects.AddRange(new GameObject[] { m_close_button.gameObject, m_furniture_mat_button.gameObject, m_furniture_gold_button.gameObject });
			return objects.ToArray();
		}

		public override void OnChildClick(GameObject component)
		{
			var command_comp = component.GetComponent<ButtonCommandComponent>();
			// Children without a ButtonCommandComponent, such as bars, are ignored here; bars are
			// handled through the bar list's own click action.
			if (command_comp == null)
			{
				return;
			}
			command_comp.Execute();
		}

		public override void OnBackKey()
		{
			// The back key behaves exactly like pressing the close button, including destroying
			// the window.
			OnChildClick(m_close_button.gameObject);
		}

		private void ClickFurnitureCreatingBar(BarBase bar)
		{
			var furniture_menu = this;
			// Assumes every bar in this list carries FurnitureCreatingBar.BarMetaData.
			var create_bar = (FurnitureCreatingBar.BarMetaData)bar.MetaData;
			if (create_bar.is_finished)
			{
				// The slot index must be set before AcceptStart so the manager collects the right
				// frame.
				m_accept_manager.frame_index = create_bar.frame_index;
				var game_object = gameObject;
				m_accept_manager.AcceptStart((result) =>
				{
					if (game_object == null)
					{
						return;
					}
					// msg stays empty if the recipe id is not found, so the success text then
					// names no item.
					var msg = string.Empty;
					var title = StringTable.GetStringTable(StringTable.TableData.myroom_menu_01);
					var desc = StringTable.GetStringTable(StringTable.TableData.myroom_menu_03);
					var recipe = GlobalResources.GLOBAL_RESOURCES.myRoomRecipeData.Find(create_bar.recipe_id);
					if (recipe != null)
					{
						msg = recipe.create_item_name;
					}
					// Defaults are myroom_menu_01 and myroom_menu_03. Success switches the title
					// to myroom_menu_04 and puts the item name into the description. ItemStackMax
					// changes only the description to myroom_menu_02. Other failures keep both
					// defaults.
					if (result == ServerApiResult.Success)
					{
						title = StringTable.GetStringTable(StringTable.TableData.myroom_menu_04);
						desc = string.Format(StringTable.GetStringTable(StringTable.TableData.myroom_menu_07), msg);
					}
					else
					{
						if (result == ServerApiResult.ItemStackMax)
						{
							desc = StringTable.GetStringTable(StringTable.TableData.myroom_menu_02);
						}
					}
					// The menu is hidden while the result dialog is shown and re-shown when it is
					// dismissed.
					game_object.SetActive(false);
					OKWindowWithMultiMessage.Create(() =>
					{
						if (game_object == null)
						{
							return;
						}
						game_object.SetActive(true);
						if (result == ServerApiResult.Success)
						{
							// Re-running the three setters starts fresh updates on the same
							// sources, so the level, the stack count and the list reflect the
							// collected item.
							furniture_menu.SetWarehouseStack(furniture_menu.m_warehouse_stack_acquisition);
							furniture_menu.SetHousingLevel(furniture_menu.m_level_acquisition);
							furniture_menu.SetProductionSituation(furniture_menu.m_creating_recipe_acquisition);
						}
					}, title, desc);
				});
				return;
			}
			// An unfinished bar hands control to the build exec; the menu stays hidden until the
			// exec's completion callback runs.
			furniture_menu.gameObject.SetActive(false);
			var furniture_build_exec = FurnitureBuildExec.CreateExecObj(() =>
			{
				furniture_menu.gameObject.SetActive(true);
				// On return, only the production list and its count are refreshed; the level and
				// warehouse labels keep their previous values.
				furniture_menu.m_creating_recipe_acquisition.UpdateStart(() =>
				{
					var metas = furniture_menu.m_creating_recipe_acquisition.creating_recipes;
					furniture_menu.m_bar_list.meta_datas = metas;
					furniture_menu.m_creating_count_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.myroom_furniture_menu_03), metas.Length, furniture_menu.m_creating_recipe_acquisition.max);
					furniture_menu.UpdateFocus();
				});
			});
			// Passes the selected slot's frame index and finish time to the exec before StartExec.
			furniture_build_exec.SetSelectFurnitureBuildInfo(ref create_bar.frame_index, ref create_bar.finish_time);
			furniture_build_exec.StartExec();
		}
	}
}
