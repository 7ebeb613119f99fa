/*
 * A Unity panel that lists WvW ranks, compares the selected rank's requirements with the player's
 * own progress and crystal count, and lets the player register that rank. Callers inject a
 * register manager and three asynchronous sources (rank list, own rank info, crystal count)
 * through the Set methods. Each source's UpdateStart callback refreshes labels, and UpdateRankInfo
 * combines all of them into the get button's enabled state. Clicking a bar swaps the description
 * window for the get window and refetches own rank info. Closing the registration result dialog
 * reloads all three sources.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

namespace WvWRank
{
	// WvWランクの確認、達成画面
	public class RankGetWindow : UiPanelControl
	{
		[SerializeField] private UILabel m_select_title_label;    // ボタンメッセージリスト選択画面のタイトル用ラベル
		[SerializeField] private BarListManager m_rank_list;    // ランクリスト
		[SerializeField] private UITextButton m_close_button;    // 閉じるボタン

		[SerializeField] private GameObject m_description_window;        // 説明ウインドウ1
		[SerializeField] private UILabel m_description_title_label;    // 説明ウインドウ1用のタイトルラベル
		[SerializeField] private UILabel m_rank_detail_menu_label;    // 説明ウインドウ1:ランク詳細項目名ラベル
		[SerializeField] private UILabel m_rank_detail_description_label;    // 説明ウインドウ1:ランク詳細説明ラベル
		[SerializeField] private UILabel m_rank_bonus_menu_label;    // 説明ウインドウ1:ランクボーナス項目名ラベル
		[SerializeField] private UILabel m_rank_bonus_description_laebl;    // 説明ウインドウ1:ランクボーナス説明ラベル
		[SerializeField] private UILabel m_other_menu_label;    // 説明ウインドウ1:その他：項目名ラベル
		[SerializeField] private UILabel m_other_description_laebl;    // 説明ウインドウ1:その他：説明ラベル

		[SerializeField] private GameObject m_get_window;            // 取得ウインドウ
		[SerializeField] private UILabel m_get_title_label;                // 取得ウインドウ用のタイトルラベル
		[SerializeField] private UILabel m_get_conditon_menu_label;        // 取得ウインドウ:取得条件:ラベル
		[SerializeField] private UILabel m_core_crushing_name_label;        // 取得ウインドウ:コア破壊数:ラベル
		[SerializeField] private UILabel m_core_crushing_value_label;            // 取得ウインドウ:コア破壊数:値：ラベル
		[SerializeField] private UILabel m_stay_time_name_label;        // 取得ウインドウ:滞在時間:ラベル
		[SerializeField] private UILabel m_stay_time_value_label;            // 取得ウインドウ:滞在時間:値:ラベル
		[SerializeField] private UILabel m_cost_crystal_name_label;        // 取得ウインドウ:消費クリスタ:項目名ラベル
		[SerializeField] private UILabel m_cost_crystal_value_label;            // 取得ウインドウ:消費クリスタ:値ラベル
		[SerializeField] private UILabel m_possession_crystal_name_label;        // 取得ウインドウ:所持クリスタ:項目名ラベル
		[SerializeField] private UILabel m_possession_crystal_value_label;            // 取得ウインドウ:所持クリスタ:値ラベル
		[SerializeField] private UITextButton m_get_button;            // 取得ボタン

		private UIFocusableComponent m_focus;                            // フォーカスコンポーネント
		private IRankListAcquisition m_rank_list_acquisition;            // ランクリストの取得先
		private ICrystalAcquisition m_crystal_acquisition;                // クリスタ数の取得先
		private IMyRankInfoAcquisition m_my_rank_info_acquisition;        // 自身のランク情報の取得先
		private IRankRegisterManager m_rank_register_manager;            // ランク登録の管理クラス
		private BarBase m_select_bar;                                    // 選択中のWvWランクBar
		private UIEffect m_ui_effect;                                    // エフェクト制御用

		/// <summary>ヘルプ遷移ボタン用ゲームオブジェクト</summary>
		[SerializeField] private GameObject m_helpBookButton;

		/// <summary>ヘルプ遷移用要素</summary>
		private HelpBookElement m_helpBookElement;

		// 多重処理防止用
		private bool m_isProcessing;


		// コンストラクタ
		public RankGetWindow() { }

		// インスタンスの作成
		public static RankGetWindow Create()
		{
			// Instantiates the window prefab under the UI root and returns its RankGetWindow
			// component.
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Path.Ui.RankGetWindow).GetComponent<RankGetWindow>();
		}

		// WvWランクリストのメタデータを設定
		protected object[] rank_list_meta_datas
		{
			set => m_rank_list.meta_datas = value;
		}

		// ボタンメッセージリスト選択画面のタイトル用テキストを設定
		protected string select_title_label_text
		{
			set => m_select_title_label.text = value;
		}

		// WvWランクリストの取得先
		protected IRankListAcquisition rank_list_acquisition
		{
			get => m_rank_list_acquisition;
			set => m_rank_list_acquisition = value;
		}

		// 説明ウインドウのアクティブの状態
		protected bool description_window_active
		{
			set => m_description_window.SetActive(value);
		}

		// 取得ウインドウのアクティブの状態
		protected bool get_window_active
		{
			set => m_get_window.SetActive(value);
		}

		protected override void Awake()
		{
			base.Awake();

			// The close button's component gets no action here; SetCloseButtonCommand later
			// fetches this same component with GetComponent and assigns the action, so it must
			// exist first.
			m_close_button.gameObject.AddComponent<ActionCommandComponent>();

			m_select_title_label.text = StringTable.GetStringTable(StringTable.TableData.rank_get_window_select_title);
			m_description_title_label.text = StringTable.GetStringTable(StringTable.TableData.rank_get_window_description_title);

			m_rank_detail_menu_label.text = StringTable.GetStringTable(StringTable.TableData.rank_get_window_description_rank_detail_title);
			m_rank_detail_description_label.text = StringTable.GetStringTable(StringTable.TableData.rank_get_window_description_rank_detail_description);
			m_rank_bonus_menu_label.text = StringTable.GetStringTable(StringTable.TableData.rank_get_window_description_rank_bonus_title);
			m_rank_bonus_description_laebl.text = StringTable.GetStringTable(StringTable.TableData.rank_get_window_description_rank_bonus_description);
			m_other_menu_label.text = StringTable.GetStringTable(StringTable.TableData.rank_get_window_description_rank_other_title);
			m_other_description_laebl.text = StringTable.GetStringTable(StringTable.TableData.rank_get_window_description_rank_other_description);
			m_close_button.label_text = StringTable.GetStringTable(StringTable.TableData.ui_common_close_button);

			m_get_conditon_menu_label.text = StringTable.GetStringTable(StringTable.TableData.rank_get_window_get_condition_title);
			m_core_crushing_name_label.text = StringTable.GetStringTable(StringTable.TableData.rank_get_window_core_crushing_name);
			m_stay_time_name_label.text = StringTable.GetStringTable(StringTable.TableData.rank_get_window_stay_time_name);
			m_cost_crystal_name_label.text = StringTable.GetStringTable(StringTable.TableData.rank_get_window_cost_crystal_name);
			m_possession_crystal_name_label.text = StringTable.GetStringTable(StringTable.TableData.rank_get_window_possession_crystal_name);
			m_get_button.label_text = StringTable.GetStringTable(StringTable.TableData.rank_get_window_get_button);

			m_get_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickGetButton;

			// Every bar click in the list is routed to ClickRankBar, which is the only place that
			// changes m_select_bar.
			m_rank_list.SetBarClickAction(ClickRankBar);
			m_close_button.SetPanelControl(this);
			m_get_button.SetPanelControl(this);

			// The window opens on the description view and switches to the get window only once a
			// bar is selected.
			m_description_window.SetActive(true);

			//ランク取得画面では表示すべきランクがないうちは画面非表示とするので、取得画面はオフから開始しておく
			m_get_window.SetActive(false);

			m_isProcessing = false;

			// ヘルプボタン
			if (m_helpBookButton != null)
			{
				m_helpBookButton.AddComponent<ActionCommandComponent>().action = OnClickHelpBook;
				m_helpBookButton.GetComponent<UITextButton>().SetPanelControl(this);
			}

		}

		// WvWランク登録管理クラスの設定
		public void SetRankRegisterManager(IRankRegisterManager rank_get_manager)
		{
			// Must be set before any rank is selected, because UpdateRankInfo writes the selected
			// id into this manager.
			m_rank_register_manager = rank_get_manager;
		}

		// 表示するWvWランクを設定
		public virtual void SetRanks(IRankListAcquisition rank_list_acquisition)
		{
			// The callback may arrive after the window is gone, so it captures the GameObject and
			// stops when Unity reports it destroyed.
			m_rank_list_acquisition = rank_list_acquisition;

			// WvWランクリストの取得開始
			// コールバック：WvWランクリストの取得完了
			GameObject game_object = gameObject;
			m_rank_list_acquisition.UpdateStart(() =>
			{
				//１度でも非更新, つまり更新処理をブレイクしているのであれば
				//それ以下の処理を実行してはいけない
				if (game_object == null) return;

				// Whether a rank was already selected is read before the list is refilled. On
				// first load nothing is selected, so ClickRankBar(null) disables the get button.
				// On a reload after a selection, the first rank flagged as the player's next rank
				// is selected instead.
				bool has_select_bar = m_select_bar != null;

				// 取得したランクをリストに設定
				m_rank_list.meta_datas = m_rank_list_acquisition.ranks;

				if (has_select_bar)
				{
					FirstEnabledBarClick();
				}
				else
				{
					ClickRankBar(null);
				}

				// Focus is rebuilt because refilling the list can replace the bar objects that
				// focus navigation points at.
				UpdateFocus();
			});
		}

		// 自身のランク情報設定
		public void SetMyRankInfo(IMyRankInfoAcquisition my_rank_info_acquisition)
		{
			// SetMyRankInfo must run before any non-null bar is clicked, because ClickRankBar
			// calls UpdateStart on this source without checking it.
			m_my_rank_info_acquisition = my_rank_info_acquisition;

			// 選択中のランクがあるときだけ自身のランク情報を取得開始
			if (m_select_bar != null)
			{
				// With no selection yet, nothing is fetched here; ClickRankBar starts the fetch
				// once a bar is chosen.
				GameObject game_object = gameObject;
				m_my_rank_info_acquisition.UpdateStart(() =>
				{
					//１度でも非更新, つまり更新処理をブレイクしているのであれば
					//それ以下の処理を実行してはいけない
					if (!game_object) return;

					UpdateRankInfo();
				});
			}
		}

		// 所持クリスタ数の設定
		public void SetCrystal(ICrystalAcquisition crystal_acquisition)
		{
			// UpdateRankInfo reads this crystal count, so it must be set before the first rank
			// selection is evaluated.
			m_crystal_acquisition = crystal_acquisition;

			// クリスタ数の取得開始
			GameObject game_object = gameObject;
			m_crystal_acquisition.UpdateStart(() =>
			{
				//１度でも非更新, つまり更新処理をブレイクしているのであれば
				//それ以下の処理を実行してはいけない
				if (!game_object) return;

				// The owned-crystal label is refreshed first. UpdateRankInfo then recomputes the
				// button state, and returns early if no rank is selected.
				m_possession_crystal_value_label.text = CommonUtil.GetTextOfMoneyAmount(m_crystal_acquisition.crystal);

				UpdateRankInfo();
			});
		}

		// 閉じるボタンのコマンドを設定
		public void SetCloseButtonCommand(System.Action command)
		{
			m_close_button.GetComponent<ActionCommandComponent>().action = command;
		}

		/// <summary>
		/// ヘルプブック遷移する情報を設定
		/// </summary>
		/// <param name="name"></param>
		public void SetHelpBookElement(UiWindowNameEnum name)
		{
			//マスタ情報取得
			var contentInvite = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(name);
			// With no invite entry, the button is hidden only if no help element was stored by an
			// earlier call. A disabled entry always hides it. An enabled entry stores the help
			// book element that OnClickHelpBook needs.
			if (contentInvite == null)
			{
				if (m_helpBookElement == null)
				{
					m_helpBookButton.SetActive(false);
				}
			}
			else
			{
				if (!contentInvite.Value.isEnable)
				{
					m_helpBookButton.SetActive(false);
				}
				else
				{
					m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInvite.Value.help_book_id);
				}
			}
		}

		public void Delete()
		{
			Destroy(gameObject);
		}

		private void Start()
		{
			UpdateFocus();
		}

		// UIフォーカス時の子供オブジェクトクリック
		public override void OnChildClick(GameObject component)
		{
			// コールバックが返ってくるため、多重処理の防止用
			if (m_isProcessing)
			{
				return;
			}

			m_isProcessing = true;

			ButtonCommandComponent button_command = component.GetComponent<ButtonCommandComponent>();
			if (button_command != null)
			{
				button_command.Execute();
			}

			m_isProcessing = false;
		}

		// Androidでのバックキー押下時
		public override void OnBackKey()
		{
			// The back key goes through the same guarded path as tapping the close button.
			OnChildClick(m_close_button.gameObject);
		}

		// UIフォーカスの更新
		protected void UpdateFocus()
		{
			if (m_focus != null)
			{
				// The previous focus object is destroyed first, so repeated calls from Start and
				// list reloads leave only one focus component.
				Destroy(m_focus.gameObject);
			}

			m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.HYBRID, gameObject);
		}

		// UIフォーカスのオブジェクト群
		protected virtual GameObject[] GetFocusObjects()
		{
			// Focus order is the rank bars first, then the close button and the get button.
			List<GameObject> objects = new List<GameObject>(m_rank_list.GetFocusObjects());

			objects.AddRange(new GameObject[] {
				m_close_button.gameObject, m_get_button.gameObject
			});

			return objects.ToArray();
		}

		// 最初に見つけた有効になっているWvWランクを、自動でクリックすることで必要なWvWランクだけを表示
		protected void FirstEnabledBarClick()
		{
			// Example: is_next_player_rank flags [false, true, true] give index 1, so the second
			// bar is clicked. If no rank is flagged, nothing is clicked and the previous selection
			// stays.
			int index = System.Array.FindIndex(m_rank_list_acquisition.ranks, (RankBar.BarMetaData rank) =>
			{
				return rank.is_next_player_rank;
			});

			if (index >= 0)
			{
				m_rank_list.BarClick(index);
			}
		}

		// WvWランクがクリックされたときのコールバッック
		private void ClickRankBar(BarBase bar)
		{
			m_select_bar = bar;

			// 選択されたランクがない場合は取得できない状態にする
			if (bar == null)
			{
				// When the selection is cleared, the crystal warning colour is reset and the get
				// button is disabled. The windows are left as they are.
				m_possession_crystal_value_label.color = Color.white;
				m_get_button.is_enabled = false;
				return;
			}

			// 自身のランク情報を取得しに行く
			GameObject game_object = gameObject;
			// Own rank info is refetched on every selection, so the requirement labels always
			// compare against fresh progress.
			m_my_rank_info_acquisition.UpdateStart(() =>
			{
				//１度でも非更新, つまり更新処理をブレイクしているのであれば
				//それ以下の処理を実行してはいけない
				if (!game_object) return;

				UpdateRankInfo();
			});

			m_description_window.SetActive(false);
			m_get_window.SetActive(true);
		}

		// WvWランク情報の更新
		private void UpdateRankInfo()
		{
			if (m_select_bar == null)
			{
				return;
			}

			// The bar's metadata is expected to be a RankBar.BarMetaData. Its id picks both the
			// master rank row and the rank that registration will request.
			var metadata = (RankBar.BarMetaData)m_select_bar.MetaData;

			WvWRankElement get_data = GlobalResources.GLOBAL_RESOURCES.wvwRankData.GetOrDefault(metadata.id);

			// ClickGetButton and RegisterRankStart rely on this stored id, not on m_select_bar.
			m_rank_register_manager.rank = metadata.id;

			// 取得条件を設定
			m_cost_crystal_value_label.text = CommonUtil.GetTextOfMoneyAmount(get_data.CostCrystal);

			var rank_info = m_my_rank_info_acquisition.my_rank_info;

			// タイトルの設定
			m_get_title_label.text = get_data.Name;

			// コアクラッシュ取得の条件
			m_core_crushing_value_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.rank_get_window_core_crushing_value),
				rank_info.destroy_core_count, get_data.DestroyCoreCount);
			// 滞在時間取得の条件 m_stay_time_value_label
			{
				// Current stay time is shown as whole total hours, then minutes and seconds.
				// Example: 1 day 2:05:30 gives TotalHours 26.09, so it shows 26, 5, 30.
				string current = string.Format(StringTable.GetStringTable(StringTable.TableData.rank_get_window_stay_time_value), (int) rank_info.stay_time.TotalHours, rank_info.stay_time.Minutes, rank_info.stay_time.Seconds);
				// PlayTime is in minutes. Example: 150 becomes 2 hours 30 minutes, with seconds
				// fixed at 0.
				string get = string.Format(StringTable.GetStringTable(StringTable.TableData.rank_get_window_stay_time_value), (get_data.PlayTime / 60), (get_data.PlayTime % 60), 0);

				// 滞在時間の条件
				m_stay_time_value_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.rank_get_window_core_crushing_value), current, get);
			}

			// ランク条件
			bool condition_defeat_player = rank_info.defeat_player_count >= get_data.DefeatPlayerCount;
			bool condition_destroy_obelisk = rank_info.destroy_obelisk_count >= get_data.DestroyObeliskCount;
			bool condition_core_crushing = rank_info.destroy_core_count >= get_data.DestroyCoreCount;
			// Stay time is compared in whole minutes. Example: 149m59s truncates to 149, which
			// fails a PlayTime of 150.
			bool condition_stay_time = (int) rank_info.stay_time.TotalMinutes >= get_data.PlayTime;
			bool condition_cost_crystal = m_crystal_acquisition.crystal >= get_data.CostCrystal;
			// The player's current rank must equal the rank's prerequisite exactly; being at a
			// higher rank does not pass.
			bool condition_rank = rank_info.rank_id == get_data.RankCondition;

			// 所持クリスタ不足の場合は表示を赤くします
			m_possession_crystal_value_label.color = (condition_cost_crystal) ? Color.white : Color.red;

			// ボタン表示の設定
			m_get_button.is_enabled = condition_defeat_player && condition_destroy_obelisk && condition_core_crushing && condition_stay_time && condition_cost_crystal && condition_rank;
		}

		// 取得ボタンを押したコールバッック
		private void ClickGetButton()
		{
			// If the stored id has no master row, the dialog shows an empty rank name.
			WvWRankElement get_data = GlobalResources.GLOBAL_RESOURCES.wvwRankData.GetOrDefault(m_rank_register_manager.rank);

			string get_menu_name = string.Empty;

			if (get_data != null)
			{
				get_menu_name = get_data.Name;
			}

			// Registration is sent only when the confirmation dialog returns true; cancelling does
			// nothing.
			YesNoWindowWithMultiMessage.Create(result =>
				{
					// OKなら
					if (result)
					{
						ClickGetDialogYesButton();
					}
				}, StringTable.GetStringTable(StringTable.TableData.rank_get_window_get_dialog_title),
				string.Format(StringTable.GetStringTable(StringTable.TableData.rank_get_window_get_dialog_decription), get_menu_name),
				StringTable.GetStringTable(StringTable.TableData.yes),
				StringTable.GetStringTable(StringTable.TableData.no));
		}

		// 取得ダイアログの肯定ボタンを押したコールバッック
		private void ClickGetDialogYesButton()
		{
			// ランク登録リクエストを送る
			m_rank_register_manager.RegisterRankStart((result) =>
			{
				string title = StringTable.GetStringTable(StringTable.TableData.rank_get_window_result_dialog_title);
				// The texts default to the failure message, so any result other than SUCCESS shows
				// it.
				string description = StringTable.GetStringTable(StringTable.TableData.rank_get_window_result_fail_dialog_description);

				// ステータスコードが正常なら
				if (result == ServerApiResult.SUCCESS)
				{
					title = StringTable.GetStringTable(StringTable.TableData.rank_get_window_result_success_dialog_title);

					string get_menu_name = string.Empty;

					WvWRankElement get_data = GlobalResources.GLOBAL_RESOURCES.wvwRankData.GetOrDefault(m_rank_register_manager.rank);

					if (get_data != null)
					{
						get_menu_name = get_data.Name;
					}

					description = string.Format(StringTable.GetStringTable(StringTable.TableData.rank_get_window_result_success_dialog_description), get_menu_name);

					// The effect is parented to this window and kept alive (autoDestroy false).
					// OnClickHelpBook hides it when the help screen closes.
					m_ui_effect = UIEffect.Create();
					m_ui_effect.transform.parent = transform;
					m_ui_effect.AddEffect((effect) =>
					{
						effect.autoDestroy = false;
					}, Path.Effect.Exclamation, 0f, 0f);
				}

				// Pressing OK reloads own rank info, the rank list and crystals. Because a rank
				// was selected, SetRanks then selects the next rank flagged for the player.
				OKWindowWithMultiMessage.Create(() =>
				{
					SetMyRankInfo(m_my_rank_info_acquisition);
					SetRanks(m_rank_list_acquisition);
					SetCrystal(m_crystal_acquisition);

				}, title, description);
			});
		}

		/// <summary>ヘルプボタンが押されたときに呼ばれる</summary>
		private void OnClickHelpBook()
		{
			// Without a help element set by SetHelpBookElement, the button does nothing.
			if (m_helpBookElement == null)
			{
				return;
			}

			//現在のウィンドウを非表示にする
			gameObject.SetActive(false);

			// The window stays hidden while the help content is open and is shown again from the
			// close callback.
			HelpContentExec.Create((res) =>
			{
				//クローズ後にウィンドウを再表示する
				gameObject.SetActive(true);

				if (m_ui_effect != null)
				{
					m_ui_effect.gameObject.SetActive(false);
				}
			}, m_helpBookElement);
		}
	}
}
