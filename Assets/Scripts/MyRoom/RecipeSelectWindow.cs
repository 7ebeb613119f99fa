/*
 * Drives a recipe refining window. The caller injects a create manager, a status-preview factory,
 * and recipe and money sources, and each source's UpdateStart callback fills the recipe list or
 * the money label. Clicking a recipe bar copies that recipe's id into the manager, fills the
 * material list, time and cost, and enables the detail, create and deliver buttons; when money
 * arrives, the remembered bar is evaluated again. Create asks for confirmation and calls the
 * manager's CreateStart. It then either shows a result dialog and refreshes both sources, or opens
 * the shop and destroys the window. Keyboard focus is rebuilt from scratch whenever the recipe
 * list changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyRoom
{
	/// <summary>レシピ精製ウィンドウ</summary>
	public class RecipeSelectWindow : UiPanelControl
	{
		#region SerializeField

		[SerializeField]
		private UILabel		m_left_title_label;				//!< 左側タイトルラベル
		[SerializeField]
		private UITextButton	m_close_button;					//!< 閉じるボタン
		[SerializeField]
		private UILabel		m_right_title_label;			//!< 右側タイトルラベル
		[SerializeField]
		private UILabel		m_need_count_label;				//!< 素材入力表示ラベル
		[SerializeField]
		private UILabel		m_deliver_count_label;			//!< 素材入力表示ラベル
		[SerializeField]
		private UILabel		m_only_money_label;				//!< 素材なし時に表示するやつ
		[SerializeField]
		private UILabel		m_time_name_label;				//!< 精製時間項目名ラベル
		[SerializeField]
		private UILabel		m_time_value_label;				//!< 精製時間数値ラベル
		[SerializeField]
		private UILabel		m_cost_name_label;				//!< コスト項目名ラベル
		[SerializeField]
		private UILabel		m_cost_value_label;				//!< コスト数値ラベル
		[SerializeField]
		private UILabel		m_possession_g_name_label;		//!< 所持G項目名ラベル
		[SerializeField]
		private UILabel		m_possession_g_value_label;		//!< 所持G数値ラベル
		[SerializeField]
		private UITextButton	m_detail_button;				//!< 詳細ボタン
		[SerializeField]
		private UITextButton	m_create_button;				//!< 精製ボタン
		[SerializeField]
		private UITextButton	m_deliver_button;				//!< 配布ボタン
		[SerializeField]
		private BarListManager	m_recipe_list;					//!< レシピのバーリストマネージャー
		[SerializeField]
		private BarListManager	m_material_list;				//!< 素材のバーリストマネージャー
		[SerializeField]
		private BoxCollider		m_material_list_collider;		//!< 素材バーリストあたり判定
		[SerializeField]
		private StatusPreviewUI	m_status_preview;				//!< ステータスプレビュー
		[SerializeField]
		private UITextButton	m_back_button;					//!< 素材ウィンドウに戻るボタン
		[SerializeField]
		private GameObject		m_material_window;				//!< 素材ウィンドウ
		[SerializeField]
		private GameObject		m_status_preview_window;		//!< プレビューウィンドウ

		#endregion SerializeField

		/// <summary>レシピ精製ウィンドウ</summary>
		public static RecipeSelectWindow Create()
		{
			// Instantiates the prefab under the UI root and returns its RecipeSelectWindow
			// component. The resource name comes from Module.gwp.
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwp<string>(3548928969u)).GetComponent<RecipeSelectWindow>();
		}

		private UIFocusableComponent m_focus;													//!< パネルフォーカス
		private BarBase		m_select_recipe_bar;												//!< 選んでいるバー
		/// <summary>
		/// Stays 0 until the money source's callback runs, so before that any recipe with a
		/// positive cost shows red money and a disabled create button.
		/// </summary>
		private int			m_money;															//!< 所持金数
		private	IFurnitureCreateManager	m_create_manager;											//!< 精製マネージャ
		private	IRecipeListAcquisition	m_recipe_list_acquisition;									//!< レシピ閲覧のインターフェイス
		private IPossessionMoneyAcquisition	m_money_acquisition;									//!< お金を取得するインターフェイス
		private	IStatusPreviewInfoFactory	m_furniture_status_preview_info_factory;				//!< 家具用ステータスプレビュー情報生成のファクトリー
		/// <summary>
		/// Invoked without a null check when the shop opened from a failed creation closes, so
		/// SetShopReturnCommand must be called before that path can run.
		/// </summary>
		private Action		shopReturnAction;													//!< 招き猫ショップから戻る時のアクション

		/// <summary>現在選んでいるレシピのID</summary>
		public int			select_recipe_id		{ get { return m_select_recipe_id; } }
		private int			m_select_recipe_id;													//!< 現在選んでいるレシピのID

		/// <summary>現在選んでいる家具のID</summary>
		public int			select_furniture_id		{ get { return m_select_furniture_id; } }
		private int			m_select_furniture_id;												//!< 現在選んでいる家具のID

		/// <summary>現在選んでいる家具のカテゴリー</summary>
		public MyRoomRecipeCategoryElement.CATEGORY		category	{ get { return m_category; } }
		private MyRoomRecipeCategoryElement.CATEGORY	m_category;									//!< 現在選んでいる家具のカテゴリー

		protected override void Awake()
		{
			base.Awake();
			#region UIの初期化
			m_left_title_label.text			= StringTable.GetStringTable(StringTable.TableData.TD_5070);
			m_cost_name_label.text			= StringTable.GetStringTable(StringTable.TableData.TD_5093);
			m_cost_value_label.text			= "";
			m_close_button.label_text		= StringTable.GetStringTable(StringTable.TableData.TD_0);
			// The close and deliver buttons get an ActionCommandComponent with no action here.
			// SetCloseButtonCommand and SetDeliverButtonCommand fill it in later.
			m_close_button.gameObject.AddComponent<ActionCommandComponent>();
			m_right_title_label.text		= StringTable.GetStringTable(StringTable.TableData.TD_5086);
			m_need_count_label.text			= StringTable.GetStringTable(StringTable.TableData.TD_5088);
			m_deliver_count_label.text		= StringTable.GetStringTable(StringTable.TableData.TD_5089);
			m_only_money_label.text			= StringTable.GetStringTable(StringTable.TableData.TD_5175);
			m_time_name_label.text			= StringTable.GetStringTable(StringTable.TableData.TD_5091);
			m_time_value_label. text		= "";
			m_possession_g_name_label.text	= StringTable.GetStringTable(StringTable.TableData.TD_5075);
			m_possession_g_value_label.text	= "";
			m_detail_button.label_text		= StringTable.GetStringTable(StringTable.TableData.TD_5094);
			m_detail_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickDetailButton;
			m_create_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickCreateButton;
			m_create_button.label_text		= StringTable.GetStringTable(StringTable.TableData.TD_5095);
			m_deliver_button.label_text		= StringTable.GetStringTable(StringTable.TableData.TD_5096);
			m_deliver_button.gameObject.AddComponent<ActionCommandComponent>();
			m_back_button.label_text		= StringTable.GetStringTable(StringTable.TableData.TD_1);
			m_back_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickBackButton;
			#endregion UIの初期化

			// The action buttons start disabled and only change when ClickRecipeBar evaluates a
			// selected recipe.
			m_only_money_label.enabled		= false;
			m_detail_button.is_enabled		= false;
			m_create_button.is_enabled		= false;
			m_deliver_button.is_enabled		= false;

			// PanelControlの割り当て
			m_detail_button	.SetPanelControl( this);
			m_create_button	.SetPanelControl( this);
			m_deliver_button.SetPanelControl( this);
			m_recipe_list.SetBarClickAction( ClickRecipeBar);
			// Each time the recipe list's content changes, the focus set is rebuilt, because the
			// bar objects it lists are replaced.
			m_recipe_list.list_chagne_event	= UpdateFocus;

			// 他のパネルコントロールの初期化
			m_close_button	.SetPanelControl( this);
			m_back_button	.SetPanelControl( this);
		}

		/// <summary>木工機のマネージャーを設定する</summary>
		public void SetFurnitureCreateManager( IFurnitureCreateManager manager)
		{
			m_create_manager	= manager;
		}

		/// <summary>家具用ステータスプレビュー情報生成のファクトリーを設定する</summary>
		public void SetFurnitureStatusPreviewInfoFactory( IStatusPreviewInfoFactory factory)
		{
			m_furniture_status_preview_info_factory	= factory;
		}

		/// <summary>精製可能なレシピを設定</summary>
		public void SetRecipes( IRecipeListAcquisition recipe_list_acquisition)
		{
			m_recipe_list_acquisition	= recipe_list_acquisition;
			GameObject game_object		= gameObject;
			// Clears the material list, labels and buttons while the new recipe list is still
			// loading, so nothing from an earlier selection stays clickable.
			ClickRecipeBar( null);
			m_recipe_list_acquisition.UpdateStart(
				delegate() {
					// The callback may arrive after the window is destroyed. Unity's overloaded
					// equality makes a destroyed GameObject compare equal to null, so the callback
					// returns without touching dead UI.
					if( game_object == null) return;

					m_recipe_list.meta_datas	= m_recipe_list_acquisition.recipes;
					// Selecting the first bar runs ClickRecipeBar, so after every reload the
					// selection resets to the first recipe.
					m_recipe_list.FirstBarClick();

					UpdateFocus();
				}
			);
		}

		/// <summary>お金リストを設定する</summary>
		public void SetPossessionG( IPossessionMoneyAcquisition money_acquisition)
		{
			m_money_acquisition	= money_acquisition;
			GameObject game_object	= gameObject;
			m_money_acquisition.UpdateStart(
				delegate() {
					if( game_object == null) return;

					m_money = m_money_acquisition.possession_money;
					m_possession_g_value_label.text	= string.Format( StringTable.GetStringTable( StringTable.TableData.TD_5073), m_money);

					// Re-evaluates the remembered bar so the money colour and the create button
					// reflect the new amount. If recipes have not loaded yet, the bar is null and
					// this only clears the panel.
					ClickRecipeBar( m_select_recipe_bar);
				}
			);
		}

		/// <summary>閉じるボタンの追加コマンド</summary>
		public void SetCloseButtonCommand( Action dst)
		{
			// Replaces whatever action the button had. The caller's action runs first, and then
			// the window is destroyed.
			m_close_button.GetComponent< ActionCommandComponent>().action = delegate() {
				dst();
				GameObject.Destroy( gameObject);
			};
		}

		/// <summary>配布ボタンの追加コマンド</summary>
		public void SetDeliverButtonCommand( Action dst)
		{
			m_deliver_button.GetComponent< ActionCommandComponent>().action = delegate() {
				dst();
				GameObject.Destroy( gameObject);
			};
		}

		/// <summary>招き猫ショップに戻る時のアクション</summary>
		public void SetShopReturnCommand( Action dst)
		{
			shopReturnAction = dst;
		}

		/// <summary>開始処理</summary>
		private void Start()
		{
			// Hides the preview so the material window is what shows first. The detail and back
			// buttons switch between the two.
			m_status_preview_window.SetActive( false);
			UpdateFocus();
		}

		/// <summary>フォーカスを更新</summary>
		private new void UpdateFocus()
		{
			// 既存のものを破棄
			if( m_focus != null) {
				// Destroys the old focus object before creating another, so two focus handlers
				// never stay attached to this window.
				GameObject.Destroy( m_focus.gameObject);
			}

			m_focus	= UIFocusableComponent.CreateAndSetFocus( GetFocusObjects(), UIFocusableComponent.OperationMode.BUTTON_ONLY, gameObject);
		}

		/// <summary>フォーカスを取得する</summary>
		protected virtual new GameObject[ ] GetFocusObjects()
		{
			// Builds the focus order as recipe bars, then close, material list, detail, create and
			// deliver, then the status preview's objects, and back last.
			var objs	= new List<GameObject>( m_recipe_list.GetFocusObjects());
			objs	.AddRange( new GameObject[] {
				m_close_button.gameObject,
				m_material_list_collider.gameObject,
				m_detail_button.gameObject,
				m_create_button.gameObject,
				m_deliver_button.gameObject
			});
			objs.AddRange( m_status_preview.GetFocusObjects());
			objs.Add( m_back_button.gameObject);
			return objs.ToArray();
		}

		/// <summary>子供がクリックされた時</summary>
		public override void OnChildClick( GameObject component)
		{
			// Only clicked objects that carry a ButtonCommandComponent do anything; any other
			// child is ignored.
			var command = component.GetComponent< ButtonCommandComponent>();
			if( command != null) {
				command.Execute();
			}
		}

		/// <summary>バックキーが押された</summary>
		public override void OnBackKey()
		{
			// The back key behaves exactly like the close button, including the action set by
			// SetCloseButtonCommand.
			OnChildClick( m_close_button.gameObject);
		}
		/// <summary>バーがクリックされた時の処理</summary>
		private void ClickRecipeBar( BarBase bar)
		{
			// Stored before any checks so a later money refresh can evaluate this same bar again,
			// even when it is null.
			m_select_recipe_bar	= bar;
			if( bar == null)	{
				m_material_list.meta_datas			= new RecipeMaterialBar.BarMetaData[ 0];
				m_time_value_label.text				= "";
				m_cost_value_label.text				= "";
				m_possession_g_value_label.color	= Color.white;
				m_detail_button.is_enabled			= false;
				m_create_button.is_enabled			= false;
				m_deliver_button.is_enabled			= false;
				return;
			}
			RecipeBar.BarMetaData meta = ( RecipeBar.BarMetaData)bar.MetaData;
			MyRoomRecipeElement element = GlobalResources.GLOBAL_RESOURCES.myRoomRecipeData.Find( meta.recipe_id);
			if( element == null) {
				// Returns without touching the labels or buttons, so they keep whatever the
				// previous evaluation set.
				return;
			}

			m_select_recipe_id		= element.id;
			m_select_furniture_id	= element.create_item;

			// The manager keeps the chosen recipe id. The create button and its confirmation read
			// it back from there rather than from this window's fields.
			m_create_manager.recipe_id	= element.id;

			m_category				= GlobalResources.GLOBAL_RESOURCES.myRoomRecipeCategoryData.Find( element.category).category;

			RecipeMaterialBar.BarMetaData[] deliver_infos = meta.deliver_infos;
			m_material_list.meta_datas		= deliver_infos;

			// TotalHours folds whole days into the hour count. For example, 95 minutes shows 1
			// hour and 35 minutes, and 1500 minutes shows 25 hours and 0 minutes.
			TimeSpan time			= TimeSpan.FromMinutes(element.create_time);
			m_time_value_label.text	= string.Format( StringTable.GetStringTable( StringTable.TableData.TD_5092), ( int)time.TotalHours, time.Minutes);

			int cost				= element.cost;
			m_cost_value_label.text	= string.Format( StringTable.GetStringTable( StringTable.TableData.TD_5073), cost);

			bool is_create_all_ok			= false;
			bool is_deliver_all_ok			= false;
			int material_item_count			= element.material_item_count;
			// A recipe with no materials shows the money-only label. The loop is skipped, the
			// deliver flag stays false, and creation depends on money alone.
			if( material_item_count >= 1) {
				m_only_money_label.enabled	 = false;
				for( var i = 0; i < material_item_count; ++ i) {
					// The deliver flag becomes true as soon as one material reports is_ok false.
					// In that case the deliver button is enabled and the create button is not.
					if( deliver_infos[ i].is_ok == false)	{
						is_deliver_all_ok	= true;
						break;
					}
				}
			} else {
				m_only_money_label.enabled	 = true;
			}

			// For example, with 500 held and a cost of 800, the money label turns red and create
			// stays disabled even when every material is ready.
			bool is_money_ok = m_money >= cost;

			if( !is_deliver_all_ok
			&&	is_money_ok) {
				is_create_all_ok	= true;
			}

			m_possession_g_value_label.color	= is_money_ok ? Color.white : Color.red;
			// 自分で作るボタンの有効無効
			m_detail_button.is_enabled	= true;
			m_create_button.is_enabled	= is_create_all_ok;
			m_deliver_button.is_enabled	= is_deliver_all_ok;

			// The preview is rebuilt for the furniture this recipe creates each time a bar is
			// evaluated.
			m_status_preview.SetInfo( m_furniture_status_preview_info_factory.CreateStatusPreviewInfo( m_select_furniture_id));
		}

		/// <summary>クリックされた時</summary>
		private void ClickDetailButton()
		{
			m_material_window.SetActive( false);
			m_status_preview_window.SetActive( true);
		}

		/// <summary>作るボタンが押された</summary>
		private void ClickCreateButton()
		{
			// Reads the id back from the manager, which ClickRecipeBar set for the current
			// selection.
			int recipe_id = m_create_manager.recipe_id;
			MyRoomRecipeElement recipe_element = GlobalResources.GLOBAL_RESOURCES.myRoomRecipeData.Find( recipe_id);
			if( recipe_element == null) return;

			string item_name = string.Empty;
			ItemElement item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find( recipe_element.create_item);
			if( item_element != null) {
				item_name = item_element.jpName;
			}

			// The window hides while the confirmation is open. Answering no shows it again;
			// answering yes keeps it hidden until the result dialog is dismissed.
			gameObject.SetActive( false);

			YesNoWindowWithMultiMessage.Create(
				delegate( bool result) {
					if( result == true) {
						ClickCreateYesButton();
					} else {
						gameObject.SetActive( true);
					}
				},
				StringTable.GetStringTable(StringTable.TableData.TD_5104),
				string.Format( StringTable.GetStringTable(StringTable.TableData.TD_5105), item_name),
				StringTable.GetStringTable(StringTable.TableData.TD_11),
				StringTable.GetStringTable(StringTable.TableData.TD_12)
			);
		}

		/// <summary>作るボタンを押された時の処理</summary>
		private void ClickCreateYesButton()
		{
			// Looks the recipe up again, so the name in the result messages comes from the
			// recipe's create_item_name rather than the item table's jpName used in the
			// confirmation.
			MyRoomRecipeElement recipe_element = GlobalResources.GLOBAL_RESOURCES.myRoomRecipeData.Find( m_create_manager.recipe_id);
			if( recipe_element == null) return;
			string item_name = recipe_element.create_item_name;
			GameObject game_object = gameObject;
			m_create_manager.CreateStart(
				(ServerApiResult result, bool exist_empty_slot) => {
					string title	= string.Empty, message = string.Empty;
					// When a free slot exists, a single OK dialog follows. Its text is the success
					// message, or a different message when the server reports the item bag as
					// full.
					if( exist_empty_slot) {
						title		= StringTable.GetStringTable( StringTable.TableData.TD_5104);
						message		= string.Format( StringTable.GetStringTable( StringTable.TableData.TD_5106), item_name);
						if( result == ServerApiResult.todofuanget_uke_item_bag_full) {
							message		= string.Format( StringTable.GetStringTable( StringTable.TableData.TD_5107), item_name);
						}
						OKWindowWithMultiMessage.Create(
							delegate() {
								// The implicit bool conversion is false once the window has been
								// destroyed, so a dismissed dialog does not reactivate dead UI.
								if( game_object) {
									game_object.SetActive( true);
									UpdateStatus();
								}
							},
							title,
							message
						);
					} else {
						// With no free slot, the yes choice returns to this window and refreshes
						// it. The no choice opens the shop at its sale category and destroys the
						// window.
						title	= StringTable.GetStringTable( StringTable.TableData.TD_5104);
						message	= StringTable.GetStringTable( StringTable.TableData.TD_5108);
						YesNoWindowWithMultiMessage.Create(
							delegate( bool is_yes) {
								if( is_yes) {
									if( game_object) {
										game_object.SetActive( true);
										UpdateStatus();
									}
								} else {
									// 招き猫ショップを表示
									AcShopManager.Create(
										delegate( GameConstants.WindowResult shop_window_result) {
											// Runs whatever result the shop window closes with;
											// the result value is not examined.
											shopReturnAction();
										},
										AcShopTopWindow.AcShopCategory.SALE_ID,
										null
									);

									if( game_object) {
										GameObject.Destroy( game_object);
									}
								}
							},
							Module.gwn<string>(2003788062u),
							GameSystemBase.UIRoot.gameObject,
							title,
							new string[] { message },
							StringTable.GetStringTable( StringTable.TableData.TD_10),
							StringTable.GetStringTable( StringTable.TableData.TD_5066)
						);
					}
				}
			);
		}

		/// <summary>素材ウィンドウに戻る</summary>
		private void ClickBackButton()
		{
			m_material_window.SetActive( true);
			m_status_preview_window.SetActive( false);
		}

		/// <summary>ステータスを更新</summary>
		private void UpdateStatus()
		{
			// Reloads the recipe list first, then money, so the money callback re-evaluates
			// whichever bar the recipe reload has selected by then.
			SetRecipes( m_recipe_list_acquisition);
			SetPossessionG( m_money_acquisition);
		}
	}
}
