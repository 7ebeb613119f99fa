/*
 * Builds and runs the room purchase window. A director drives an IRoomBuyWindowBuilder through a
 * fixed sequence that wires the menu and cancel commands, attaches the purchase manager, and
 * starts asynchronous loads of the unpurchased room list and the coin balance into the window.
 * Selecting a room bar stores its id in the manager and shows its price. The buy button opens a
 * yes/no dialog; Yes asks the manager to buy, then shows a result dialog, and on success both
 * loads are run again. A second director assembles the room change menu window in the same way.
 */
namespace MyRoom
{
	using UnityEngine;
	using System.Collections.Generic;


	/// <summary>
	/// Room buy window director.
	/// 部屋購入ウィンドウを作成管理するクラス
	/// </summary>
	public class RoomBuyWindowDirector
	{ 
		/// <summary>
		/// 部屋購入ウィンドウを作成する
		/// </summary>
		public RoomBuyWindow Create(IRoomBuyWindowBuilder builder)
		{
			// CreateWindow must come first because every later step configures the window it made.
			// The manager is set before the room list loads, since clicking a room bar writes its
			// id into the manager.
			builder.CreateWindow(); 									//ウィンドウの作成
			builder.SetRoomBuyManager();								//部屋購入マネージャの設定
			builder.SetHousingButtonCommand();							//住宅ボタンのコマンド設定
			builder.SetPermissionButtonCommand();						//パーミッションボタンのコマンド設定
			builder.SetRoomChangeButtonCommand();						//部屋変更ボタンのコマンド設定
			builder.SetModelRoomButtonCommand();						//モデルルームボタンのコマンド設定
			builder.SetCloseButtonCommand();							//閉じるボタンのコマンド設定
			builder.SetPurchaseRooms();									//未購入の部屋リストの設定
			builder.SetPossessionMoney();								//所持金の設定
			// This step relies on the ActionCommandComponent that Awake adds to the cancel button.
			builder.SetCancelButtonCommand();							//キャンセルボタンのコマンド設定
			return builder.GetWindow();									//作った部屋購入ウィンドウを返す
		}
	}


	/// <summary>
	/// 部屋購入ウィンドウのMonoBehaviour
	/// </summary>
	public class RoomBuyWindow : UiPanelControl
	{
		[SerializeField] private MenuUI m_menu_ui;									//メニューUI
		[SerializeField] private UILabel m_right_title_label;						//右上「住宅メニュー」の文字のラベル
		[SerializeField] private UILabel m_price_name_label;						//「値段」の文字のラベル
		[SerializeField] private UILabel m_price_value_label;						//値段のラベル
		[SerializeField] private UILabel m_possession_money_name_label;				//所持金の名前のラベル
		[SerializeField] private UILabel m_possession_money_value_label;			//所持金の額のラベル
		[SerializeField] private UITextButton m_buy_button;							//購入ボタン
		[SerializeField] private UITextButton m_cancel_button;						//キャンセルボタン
		[SerializeField] private BarListManager m_bar_list;							//購入可能な部屋のバーリスト

		/// <summary>
		/// Replaced on every UpdateFocus, and the old one is destroyed first, so at most one exists
		/// at a time.
		/// </summary>
		private UIFocusableComponent m_focus;										//フォーカスコンポーネント
		private IRoomBuyManager m_room_buy_manager;									//managerのインスタンス
		private IPurchaseRoomListAcquisition m_room_list_acquisition;				//部屋購入用プレハブ取得インスタンス
		private IPossessionMoneyAcquisition m_possession_money_acquisition;			//所持金取得インスタンス
			

		/// <summary>
		/// 部屋購入用プレハブを返す
		/// </summary>
		/// <returns>The instance.</returns>
		public static RoomBuyWindow Create()
		{
			// Instantiates the purchase screen prefab under the UI root. If the prefab has no
			// RoomBuyWindow component, GetComponent returns null.
			GameObject prefab = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH,"首都圏/ルーム購入画面");
			return prefab.GetComponent<RoomBuyWindow>();
		}


		protected override void Awake()
		{
			base.Awake();
			m_buy_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickBuyButton;	//購入ボタンが押されたら呼ばれる処理登録
			m_right_title_label.text = StringTable.GetStringTable(StringTable.TableData.MyRoomMenu);	//右上の文字設定
			m_price_name_label.text = StringTable.GetStringTable(StringTable.TableData.CoinCost);		//値段用の文字設定
			m_price_value_label.text = string.Empty;													//値段の値初期化
			m_possession_money_name_label.text = StringTable.GetStringTable(StringTable.TableData.HaveRoomCoin);//ROOMコイン所持枚数の文字設定
			m_possession_money_value_label.text = string.Empty;											//ROOMコイン所持枚数値初期化
			m_buy_button.label_text = StringTable.GetStringTable(StringTable.TableData.PurchaseButton);	//購入ボタンのテキストは購入のやつ
			m_cancel_button.label_text = StringTable.GetStringTable(StringTable.TableData.CancelButton);//キャンセルボタンのテキスト設定
			// This component has no action yet. SetCancelButtonCommand later finds it by type and
			// fills in the action.
			m_cancel_button.gameObject.AddComponent<ActionCommandComponent>();							//キャンセル登録
			m_buy_button.SetPanelControl(this);															//ボタンがクリックされたらこのクラスのOnChildClickが呼ばれるように登録
			m_cancel_button.SetPanelControl(this);														//キャンセルも同じように登録
			m_bar_list.SetBarClickAction(ClickPurchaseRoomBar);											//データの部屋のバーリストをクリックしたら呼ばれる処理を登録
			m_bar_list.list_chagne_event = UpdateFocus;													//フォーカスの更新するタイミング
		}

		/// <summary>
		/// ルーム購入のデータをセットする
		/// </summary>
		public void SetRoomBuyManager(IRoomBuyManager manager)
		{
			m_room_buy_manager = manager;
		}



		/// <summary>
		/// 住宅ボタンのコマンドをセットする
		/// </summary>
		public void SetHousingButtonCommand(System.Action dst)
		{
			m_menu_ui.SetHousingButtonCommand(dst);														//住宅ボタンのコマンド設定
		}

		/// <summary>
		/// パーミッションボタンのコマンドをセットする
		/// </summary>
		public void SetPermissionButtonCommand(System.Action dst)
		{
			m_menu_ui.SetPermissionButtonCommand(dst);													//パーミッションボタンのコマンド設定
		}

		/// <summary>
		/// Sets the room change button command.
		/// </summary>
		public void SetRoomChangeButtonCommand(System.Action dst)
		{
			m_menu_ui.SetRoomChangeButtonCommand(dst); 													//部屋変えるボタンのコマンド設定
		}

		/// <summary>
		/// モデルルームボタンのコマンドを設定する
		/// </summary>
		public void SetModelRoomButtonCommand(System.Action dst)
		{
			m_menu_ui.SetModelRoomButtonCommand(dst);													//モデルルーム表示用ボタンのコマンド設定
		}

		/// <summary>
		/// 閉じるボタンのコマンドをセットする
		/// </summary>
		public void SetCloseButtonCommand(System.Action dst)
		{
			m_menu_ui.SetCloseButtonCommand(dst);														//閉じるボタンのコマンド設定
		}

		/// <summary>
		/// 未購入の部屋リストの適用・表示
		/// </summary>
		public void SetPurchaseRooms( IPurchaseRoomListAcquisition acquisition )
		{
			m_room_list_acquisition = acquisition;
			GameObject game_object = gameObject;
			// The callback runs when the acquisition finishes. The captured game_object compares
			// equal to null once the window is destroyed, so a late result is dropped instead of
			// touching destroyed labels.
			m_room_list_acquisition.UpdateStart( () => 
			{
				if(game_object == null) return;	
				m_bar_list.meta_datas = m_room_list_acquisition.rooms;
				// The bars have just been rebuilt, so the first one is selected and the focus
				// chain is rebuilt to include the new bar objects.
				m_bar_list.FirstBarClick();
				UpdateFocus();																		//フォーカスを更新する
			} );
		}

		/// <summary>
		/// 所持金の設定
		/// </summary>
		public void SetPossessionMoney( IPossessionMoneyAcquisition acquisition )
		{
			m_possession_money_acquisition = acquisition;
			GameObject game_object = gameObject;
			m_possession_money_acquisition.UpdateStart( () => 
			{ 
				if(game_object == null) return;	
				// The balance uses the same CoinNumber format string as the price label.
				m_possession_money_value_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.CoinNumber), m_possession_money_acquisition.possession_money);
			});

		}

		/// <summary>
		/// キャンセルボタンにコマンドを設定する
		/// </summary>
		/// <param name="dst">Destination.</param>
		public void SetCancelButtonCommand(System.Action dst)
		{
			// The caller's close action runs first, and then the window destroys itself.
			m_cancel_button.GetComponent<ActionCommandComponent>().action = ()=>
			{
				dst();						//閉じる処理
				Destroy(gameObject);		//ウィンドウを自身を消す
			};
		}

		private void Start()
		{
			// Builds the initial focus chain. Later rebuilds come from list change events and from
			// finished room loads.
			UpdateFocus();
		}

		/// <summary>
		/// UIフォーカスのアップデート
		/// </summary>
		private void UpdateFocus()
		{
			if(m_focus != null) {
				Destroy(m_focus.gameObject);
			}
			m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.Column, gameObject);
		}

		protected virtual GameObject[] GetFocusObjects()
		{
			// Room bars come first, followed by buy, cancel and the menu buttons. This order is
			// the column order handed to the focus helper.
			List<GameObject> list = new List<GameObject>(m_bar_list.GetFocusObjects());
			list.AddRange(new GameObject[]
			{
				m_buy_button.gameObject, m_cancel_button.gameObject,
				m_menu_ui.housing_button.gameObject,
				m_menu_ui.permission_button.gameObject, m_menu_ui.room_change_button.gameObject, m_menu_ui.model_room_button.gameObject,
				m_menu_ui.shop_button.gameObject, m_menu_ui.close_button.gameObject,
			});
			return list.ToArray();
		}

		public override void OnChildClick(GameObject component)
		{
			// Clicked objects without a ButtonCommandComponent are ignored.
			ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
			if(command != null) {
				command.Execute();
			}
		}

		public override void OnBackKey()
		{
			// The back key behaves exactly like a click on the cancel button.
			OnChildClick(m_cancel_button.gameObject);
		}

		/// <summary>
		/// 購入可能な部屋のバーがクリックされたら呼ばれる
		/// </summary>
		private void ClickPurchaseRoomBar(BarBase bar)
		{
			// The bar list must hold PurchaseRoomBar metadata, because any other type makes this
			// cast throw.
			var metadata = (PurchaseRoomBar.BarMetaData)bar.MetaData;//クリックされたバーのメタデータ
			// ClickBuyButton and the purchase step read this id back from the manager.
			m_room_buy_manager.room_id = metadata.id;
			MyRoomTypeElement roomdate = GlobalResources.GLOBAL_RESOURCES.myRoomTypeData.Find( metadata.id );
			// An unknown id leaves the previous price text in place, but the buy button state is
			// still updated below.
			if(roomdate != null) 
			{
				m_price_value_label.text = string.Format( StringTable.GetStringTable(StringTable.TableData.CoinNumber), roomdate.cost_money ); //値段の値表示
			}
			m_buy_button.is_enabled = !metadata.is_purchased; //購入済みの部屋だった場合、購入ボタンを無効にする
		}

		/// <summary>
		/// 購入ボタンがクリックされたら呼ばれる
		/// </summary>
		private void ClickBuyButton()
		{
			GameObject game_object = gameObject;
			// The window stays disabled while the dialogs are open. It is set back to true only
			// when No is pressed or after the result dialog is closed.
			enabled = false;
			var dialog = YesNoWindowWithMultiMessage.Create(
				(bool result) =>
				{
				if(game_object == null) return;
				if(result)
				{
					ClickRoomBuyDialogYesButton();	//YESが押された
				} else {
					enabled = true;			//NOが押された
				}
				}, "首都圏/メッセージ表示2",GameObject.Find(GameConstants.UI_ROOT_PATH),
				StringTable.GetStringTable(StringTable.TableData.PurchaseButton), new string[]{ StringTable.GetStringTable(StringTable.TableData.CoinReduceAfterPurchase) },
				StringTable.GetStringTable(StringTable.TableData.ButtonYes),StringTable.GetStringTable(StringTable.TableData.ButtonNo));
			// If the dialog prefab carries a PurchaseRoomBar, it shows the selected room with both
			// flags false.
			PurchaseRoomBar bar =  dialog.GetComponent<PurchaseRoomBar>();
			if(bar != null) 
			{
				bar.MetaData = new PurchaseRoomBar.BarMetaData( m_room_buy_manager.room_id, false, false ); 
			}
		}

		/// <summary>
		/// 購入ボタンのダイアログで、Yesが押された時の処理（部屋購入要求）
		/// </summary>
		private void ClickRoomBuyDialogYesButton()
		{
			GameObject game_object = gameObject;
			// BuyStart reports back with a ServerApiResult, and the result dialog is built from
			// that value.
			m_room_buy_manager.BuyStart( (ServerApiResult result) => 
			{
				// Room name used in the messages. It stays empty if the id has no room type entry.
				string message = string.Empty;
				MyRoomTypeElement room = GlobalResources.GLOBAL_RESOURCES.myRoomTypeData.Find(m_room_buy_manager.room_id);
				if(room != null){ message = room.type_name; }

				string buttonmessage = StringTable.GetStringTable(StringTable.TableData.PurchaseButton);
				//失敗のメッセージ
				string [] windowmessages = new string[]{ string.Format( StringTable.GetStringTable(StringTable.TableData.FailedRoomPrchase), message ), string.Empty };
				if(result == ServerApiResult.Ok)
				{
					windowmessages[0] = string.Format( StringTable.GetStringTable(StringTable.TableData.CompleteRoomPrchase), message );	//完了用のメッセージ
					windowmessages[1] = StringTable.GetStringTable(StringTable.TableData.CompleteRoomPrchaseNotice);
				}
				//購入不可アイテムの場合
				else if(result == ServerApiResult.Incompletion)
				{
					windowmessages[0] = StringTable.GetStringTable(StringTable.TableData.InsufficientBalanceRoomCoin); //購入不可文言はこれ
				}
				//ルーム購入不可の場合
				else if(result == ServerApiResult.HomeUnderControl)
				{
					windowmessages[0] = StringTable.GetStringTable(StringTable.TableData.UndercontroHome); //表示用文言台詞
				}

				OKWindowWithMultiMessage.Create(() => 
				{
					// Every result re-enables the window, but only Ok reloads the room list and
					// the balance, reusing the acquisitions stored by the earlier Set calls.
					if(game_object == null) return;
					enabled = true;
					if(result == ServerApiResult.Ok)
					{
						SetPurchaseRooms(m_room_list_acquisition);										//未購入の部屋リストを取得し直してリスト更新
						SetPossessionMoney(m_possession_money_acquisition);								//ROOMコイン枚数を更新
					}
				},"首都圏/メッセージ表示1",
					GameObject.Find(GameConstants.UI_ROOT_PATH),
					buttonmessage,
					windowmessages,
					StringTable.GetStringTable(StringTable.TableData.ButtonOk));
			});
		}

	}


	/// <summary>
	/// Room change menu window director.
	/// </summary>
	public class RoomChangeMenuWindowDirector
	{
		/// <summary>
		/// 部屋変更メニューウィンドウを作成する
		/// </summary>
		public RoomChangeMenuWindow Create(IRoomChangeMenuWindowBuilder builder)
		{
			// The order matches the purchase window director. There is no manager, price or cancel
			// step here, and the room list is set before its bar command.
			builder.CreateWindow(); 									//ウィンドウの作成
			builder.SetHousingButtonCommand();						//住宅ボタンのコマンド設定
			builder.SetPermissionButtonCommand();					//パーミッションボタンのコマンド設定
			builder.SetModelRoomButtonCommand();					//モデルルーム表示ボタンのコマンド設定
			builder.SetCloseButtonCommand();						//閉じるボタンのコマンド設定
			builder.SetRooms();									//部屋一覧の設定
			builder.SetRoomBarCommand();							//部屋変更バーのコマンド設定
			builder.SetRoomBuyButtonCommand();						//ルーム購入ボタンのコマンド設定
			return builder.GetWindow();								//作った部屋変更メニューウィンドウを返す
		}
	}
}
