/*
 * Runs the friend push-notification window, where the user picks recipient bars from a list and
 * types a message, and the window hands the selection and the masked text to whoever created it.
 * Awake creates a FriendBarCommand and links it both ways with the BarListManager, so each bar
 * change updates the selection, renumbers it and toggles the send button. Awake must run before
 * Start, SetFriendInfos and the action setters, since all of them use what it creates. Focus
 * navigation is rebuilt from scratch by UpdateFocus whenever the bar list reports a change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace FriendPushNotifications
{
	public class MainWindow : UiPanelControl
	{
#pragma warning disable 649

        // タイトル表示用Label
        [SerializeField]
		private UILabel m_title_label = null;

		// フレンド表示用リスト
		[SerializeField]
		private BarListManager m_bar_manager = null;

		// バー遷移用ページコントロール
		[SerializeField]
		private BarPageControl m_bar_page_control = null;

		// 入力用UI
		[SerializeField]
		private UIInput m_text_input = null;

		// Sendボタンのラベル
		[SerializeField]
		private UILabel m_send_button_label = null;

		// Backボタンのラベル
		[SerializeField]
		private UILabel m_back_button_label = null;

#pragma warning restore 649

		/// <summary>
		/// Replaced on every UpdateFocus call, which destroys the previous instance's GameObject
		/// before creating the new one.
		/// </summary>
		private UIFocusableComponent m_focus = null;
		/// <summary>
		/// Created in Awake, registered as the bar manager's command, and read by selected_friends.
		/// </summary>
		private FriendBarCommand m_bar_command = null;

		public MainWindow()
		{
		}

		// 生成関数
		public static MainWindow Create() {
			// Loads the default window resource under the UI root and returns its MainWindow
			// component, or null if the loaded object has none.
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.UI_WINDOW_PATH, false).GetComponent<MainWindow>();
		}

		/// <summary>
		/// Same as Create() but with a resource path chosen by the caller.
		/// </summary>
		public static MainWindow Create(string resource_path) {
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, resource_path, false).GetComponent<MainWindow>();
		}

		// センドボタンで実行するアクションの設定
		public System.Action send_button_action {
			set {
				// The ActionCommandComponent sits on the label's parent, the button object, and is
				// added there by Awake, so this setter needs Awake to have run.
				m_send_button_label.transform.parent.gameObject.GetComponent<ActionCommandComponent>().action = value;
			}
		}

		// バックボタンで実行するアクションの設定
		public System.Action back_button_action {
			set {
				// Same precondition as send_button_action: Awake must already have added the
				// component to the Back button object.
				m_back_button_label.transform.parent.gameObject.GetComponent<ActionCommandComponent>().action = value;
			}
		}

		// 選択中FriendのIDをアクセス
		public FriendBar.BarMetaData[] selected_friends {
			get {
				// ToArray returns a new array, so a caller that edits it does not change the
				// stored selection.
				return m_bar_command.selected_infos;
			}
		}

		// テキストの可視プロパティへアクセス
		public string input_text {
			// Filtering happens at read time, so whatever the user typed comes back with NG words
			// masked and invalid characters replaced.
			get {
				// NGワードが含まれていたらマスク
				return MailMakeWindow.ReplaceInvalidChars(GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(m_text_input.text));
			}
			// Filtering on write too means text loaded from the manager is displayed already
			// masked.
			set {
				// NGワードが含まれていたらマスク
				m_text_input.text = MailMakeWindow.ReplaceInvalidChars(GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(value));
			}
		}

        protected override void Awake()
        {
            // Base panel setup runs before the button components are added and the labels are
            // filled.
            base.Awake();
            // バックボタンにアクションコマンドを用意
            m_back_button_label.transform.parent.gameObject.AddComponent<ActionCommandComponent>();
            // 送信ボタンにアクションコマンドを用意
            m_send_button_label.transform.parent.gameObject.AddComponent<ActionCommandComponent>();
            // 各ラベルにテキストデータを設定
            m_back_button_label.text = StringTable.GetStringTable(StringTable.TableData.WINDOW_BACK);
            // The title and the send button use the same string table entry.
            m_title_label.text = StringTable.GetStringTable(StringTable.TableData.FRIEND_PUSH_SEND);
            m_send_button_label.text = StringTable.GetStringTable(StringTable.TableData.FRIEND_PUSH_SEND);
            
            // バー選択したときに選択されたIDを獲得し、それを送信先にするコマンドを用意する
            m_bar_command = new FriendBarCommand();
            //コマンドを登録
            m_bar_manager.bar_command = m_bar_command;
            // バーリストマネージャに渡す
            m_bar_command.bar_manager = m_bar_manager;
            // 送信ボタンのラベルを渡す
            m_bar_command.send_button_label = m_send_button_label;
        }

        /// <summary>
        /// The send button is greyed and disabled only when no bars are selected at Start;
        /// with a selection its state is left as the prefab has it until the first bar click.
        /// </summary>
        void Start()
        {
            // バーに変更が生じたときの処理を登録する
            m_bar_manager.list_chagne_event = UpdateFocus;

            // 選択中のバーがない場合
            if( m_bar_command.selected_infos.Length == 0 ) {
                // 送信ボタンの色の初期化
                m_send_button_label.color = Color.gray;
                // This disables the button while no selection exists;
                // FriendBarCommand.Execute re-enables it on the next bar change.
                m_send_button_label.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = false;

                // フォーカスを更新する
                UpdateFocus();
            }
        }


		// キャラクタリストを更新
		public void SetFriendInfos( FriendBar.BarMetaData[] meta_datas, int[] selected_ids ) {

			// 現在のキャラクタリストを設定
			m_bar_manager.meta_datas = meta_datas;

			// 指定されたメタデータのバーをクリックする
			foreach( var id in selected_ids) {
				// Finds the bar position of each preselected ID; an ID missing from meta_datas
				// gives -1 and is skipped. Example: meta ids [5, 8, 9] and selected [9, 4] click
				// index 2 only.
				int index = Array.FindIndex(meta_datas, (meta_data) => meta_data.id == id);
				if( 0 <= index ) {
					// A duplicate ID in selected_ids leads to a second BarClick on the same index.
					m_bar_manager.BarClick(index);
				}
			}

            // カーソルの位置を更新
            UpdateFocus();
		}

		// ボタン出力
		public override void OnChildClick(GameObject component) {
			// Clicks on objects that have no ButtonCommandComponent do nothing.
			ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
			if(command != null) {
				command.Execute();
			}
		}

		// 入力終了処理
		public override void OnChildSubmit(GameObject component) {
			// 入力終了と外部クリックで終了処理
			if (component == m_text_input.gameObject) {
				// NGワードが含まれていたらマスク
				m_text_input.text = MailMakeWindow.ReplaceInvalidChars(GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(m_text_input.text));
			}
		}

		public override void OnBackKey() {
            // The back key acts like a press of the Back button, which runs that button's
            // component through OnChildClick.
            OnChildClick(m_back_button_label.transform.parent.gameObject);
		}


        // フォーカスの更新
        private void UpdateFocus()
        {
            // フォーカスの対象となるオブジェクト一覧に加える
            List<GameObject> focus_object_list = new List<GameObject>(m_bar_manager.GetFocusObjects());

            // バーリストマネージャが持つフォーカス情報
            focus_object_list.AddRange(m_bar_page_control.GetFocusObjList().ToArray());

            // 各タイトルボタンもカーソルの対象に含める
            focus_object_list.AddRange(new GameObject[]    {
                m_text_input.gameObject,
                m_send_button_label.transform.parent.gameObject,
                m_back_button_label.transform.parent.gameObject
            });

            // Skipped on the first call, when no focus exists yet. The list above is ordered as
            // bars, page controls, text input, send, then back.
            if( m_focus != null) {
                // フォーカスが生成されていたら削除する
                GameObject.Destroy(m_focus.gameObject);
            }

            // 横方向に制御するフォーカスを獲得する
            m_focus = UIFocusableComponent.CreateAndSetFocus(focus_object_list.ToArray(), UIFocusableComponent.OperationMode.SideScroll, this.gameObject);
        }


		// バーをタッチしたときに実行するコマンドクラス
		public class FriendBarCommand : IBarCommand
		{
			// バー一覧
			private BarListManager m_bar_manager = null;

            // 送信先ボタンのラベル
            private UILabel m_send_button_label = null;

			// 選択されたバーのメタデータ
			private List<FriendBar.BarMetaData> m_selected_friends = new List<FriendBar.BarMetaData>();

			// 作成と設定
			public FriendBarCommand()
			{
			}

			// 外部公開用のアクセサ
			public FriendBar.BarMetaData[] selected_infos {
				// Each read returns a new array copy, a snapshot of the selection at that moment.
				get {
					return m_selected_friends.ToArray();
				}
			}

            // 実行時に通知されるバー一覧アクセサ
            public BarListManager bar_manager {
                // Must be set before the first Execute, which calls UpdateBar on it.
                set {
                    m_bar_manager = value;
                }
            }

            // 送信先ボタンのラベルアクセサ
            public UILabel send_button_label {
                // May stay null, in which case Execute leaves the send button unchanged.
                set {
                    m_send_button_label = value;
                }
            }

			// 実行処理
			public void Execute(BarBase bar) {

				// 登録されているメタデータの一覧からバーが持つメタデータを検索する
				FriendBar.BarMetaData meta_data = (FriendBar.BarMetaData)bar.MetaData;
				// Matches by id rather than by reference, so a bar holding a different metadata
				// object with the same id still finds its stored entry.
				int index = m_selected_friends.FindIndex((friend_info) => friend_info.id == meta_data.id);

				// The bar's IsSelected state decides between add and remove; an id already in the
				// list is not added again.
				if( bar.IsSelected ) {
					if( index < 0 ) {
						// データが登録されていなかった場合は新しく登録する
						m_selected_friends.Add(meta_data);
					}
				}
				else {
					// Deselecting a bar that was never recorded leaves the list unchanged.
					if( 0 <= index ) {
						// データが登録されていた場合は登録を削除する
						m_selected_friends.RemoveAt(index);
					}
				}

				// インデックスを更新する
				for( int i=m_selected_friends.Count - 1; 0 <= i; i-- ) {
					// Renumbers 1-based in selection order. Example: select A, B, C to get 1, 2,
					// 3; deselect B and A stays 1 while C becomes 2. Because a List element can
					// only be assigned into this way when BarMetaData is a class, the numbers land
					// on the shared metadata objects.
					m_selected_friends[i].index = i + 1;
				}

				// バーの表示を更新する
				m_bar_manager.UpdateBar();

                // The send button is disabled and grey with zero selections, and enabled and white
                // with one or more.
                if( m_send_button_label != null ) {
                    // 送信ボタンの色の初期化
                    bool is_enabled = m_selected_friends.Count >= 1;
                    m_send_button_label.color = is_enabled ? Color.white : Color.gray;
                    m_send_button_label.transform.parent.gameObject.GetComponent<UIButton>().isEnabled = is_enabled;
                }
            }
		}
	}
}
