/*
 * Runs the push-notification flow as a chain of windows: main window, confirmation, send, then
 * result. The push manager is the state shared between steps: the main window's send action stores
 * the selected IDs and the message in it, the confirmation window reads them, and going back from
 * confirmation rebuilds the main window seeded from the same values. Initialize must be called
 * first, since it creates both managers and stores the end callback. The callback gets CANCEL from
 * the main window's Back button and OK when the result window is closed.
 */
using UnityEngine;
using System;

namespace FriendPushNotifications
{
	public class WindowController
	{
		// フレンド取得用
		private IFriendManager m_friend_manager;

		// Push通知送信用
		private IPushNotificationsManager m_push_notifications_manager = null;

		// 終了時のデリゲート
		private Action<GameConstants.WindowResult> m_callback = null;

		public WindowController()
		{
		}

		// マネージャプロパティ
		protected IFriendManager friend_manager {
			get {
				return m_friend_manager;
			} 
			set {
				m_friend_manager = value;
			}
		}

		// マネージャプロパティ
		protected IPushNotificationsManager push_notifications_manager {
			get {
				return m_push_notifications_manager;
			} 
			set {
				m_push_notifications_manager = value;
			}
		}

		// 終了コールバック
		protected Action<GameConstants.WindowResult> callback {
			get {
				return m_callback;
			}
			set {
				m_callback = value;
			}
		}

		// 初期化処理
		public virtual void Initialize( Action<GameConstants.WindowResult> callback ) {
			// フレンドマネージャ
			m_friend_manager = new FriendManager();
			m_push_notifications_manager = new PushNotificationsManager();
			m_callback = callback;
		}

		// メインウィンドウ生成
		public virtual void CreateMainWindow() {
			MainWindow window = MainWindow.Create();

			// EditのテキストボックスにPush通知で送るテキストを入れる。
			window.input_text = m_push_notifications_manager.message;

			// フレンドを更新し、メインウインドウに与える
			m_friend_manager.Update(()=>{
                // Friend loading completes later; Unity's overloaded == makes a destroyed window
                // compare equal to null, so a window closed before the list arrives is skipped.
                if ( window != null ) {
                    window.SetFriendInfos(m_friend_manager.friend_infos, m_push_notifications_manager.target_ids);
                }
			});

			// 送信ボタンにアクションを登録
			window.send_button_action = () => {
				FriendBar.BarMetaData[] friends = window.selected_friends;

				// ターゲットのIDを入力する
				int[] ids = new int[window.selected_friends.Length];
				// IDs keep the selection order, so ids[i] belongs to friends[i], and the
				// confirmation window can pair names with IDs by index.
				for ( int i = ids.Length - 1; i >= 0; i-- ) {
					ids[i] = friends[i].id;
				}
				m_push_notifications_manager.target_ids = ids;
				
				// 送信メッセージを設定
				m_push_notifications_manager.message = window.input_text;

				// ウィンドウを破棄
				GameObject.Destroy(window.gameObject);
				
				CreateConfirmationWindow(friends);
			};

			// バックボタンにアクションを登録
			window.back_button_action = () => {
				// ウィンドウを破棄
				GameObject.Destroy(window.gameObject);
				// メインウィンドウを破棄してメニューを表示して終了
				if ( m_callback != null )	{
					m_callback(GameConstants.WindowResult.CANCEL);
				}
			};
		} 

		// 確認ウィンドウ生成
		public virtual void CreateConfirmationWindow( FriendBar.BarMetaData[] selected_friends ) {
			ConfirmationWindow window = ConfirmationWindow.Create();

			// 受取者
			string[] targets = new string[selected_friends.Length];
			for ( int i = targets.Length - 1; i >= 0; i-- ) {
				targets[i] = selected_friends[i].name;
			}
			window.SetTargetNames(targets);
			window.SetTargetIDs(m_push_notifications_manager.target_ids);
			
			// メッセージ
			window.SetInputText(m_push_notifications_manager.message);

			// 送信ボタンアクション登録
			window.transmission_button_action = () => {
				// ウィンドウ破棄
				GameObject.Destroy(window.gameObject);
				// CreateTransmissionResultWindow is called with the result once the server
				// responds.
				m_push_notifications_manager.Transmission(CreateTransmissionResultWindow);
			};

			// バックボタンアクション登録
			window.back_button_action = () => {
				GameObject.Destroy(window.gameObject);
				// Going back builds a new main window whose text and preselected bars come from
				// the values stored in the manager.
				CreateMainWindow();
			};
		}

		//送信結果ウィンドウ生成
		public void CreateTransmissionResultWindow(ServerApiResult result) {
			// 結果を表示し、閉じたら終了コールバックを呼ぶ
			TransmissionResultWindow.Create(result: result, dst: () => {
				if (m_callback != null)
					m_callback(GameConstants.WindowResult.OK);
			});
		}
	}
}
