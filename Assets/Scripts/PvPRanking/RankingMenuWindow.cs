/*
 * Shows the ranking menu. Awake attaches an ActionCommandComponent to each ranking and close
 * button and fills their labels from the string table, and the Set...Command methods later replace
 * those components' actions. A click reaches OnChildClick, which runs the clicked object's command
 * component if its collider is enabled, and the back key is handled as a close click. Start builds
 * key focus over the four buttons. The help book button opens a help screen only when
 * SetHelpBookElement has found an entry, and this window stays hidden until the help screen calls
 * back.
 */
using System;
using UnityObject = UnityEngine.Object;
using UnityEngine;


namespace PvPRanking {
	/// <summary>
	/// ランキングメニューウィンドウクラス
	/// </summary>
	public class RankingMenuWindow : UiPanelControl{

		/// <summary>
		/// タイトルロゴ
		/// </summary>
		[SerializeField] UILabel m_title_label;

		/// <summary>
		/// 対人ランキングボタン
		/// </summary>
		[SerializeField] UITextButton m_pvp_ranking_button;

		/// <summary>
		/// ギルド対抗ランキングボタン
		/// </summary>
		[SerializeField] UITextButton m_gvg_ranking_button;

		/// <summary>
		/// リーグ優勝数ランキングボタン
		/// </summary>
		[SerializeField] UITextButton m_league_ranking_button;

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		[SerializeField] UITextButton m_close_button;

		/// <summary>
		/// ヘルプブックボタン
		/// </summary>
		[SerializeField] GameObject m_helpBookButton;

		/// <summary>
		/// フォーカスコンポーネント
		/// </summary>
		UIFocusableComponent m_focus;

		/// <summary>
		/// Help book entry looked up by SetHelpBookElement. While it is null, OnClickHelpBook does
		/// nothing.
		/// </summary>
		HelpBookElement m_helpBookElement;


		/// <summary>
		/// 作成
		/// </summary>
		/// <returns>作成したランキングメニューウィンドウ</returns>
		public static RankingMenuWindow Create(){
			// Instantiates the menu UI under the UI root and returns its RankingMenuWindow
			// component.
			return CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, GameConstants.UI_ROOT_PATH, UiResourceLoadNameEnum.RANKING_MENU_WINDOW, true).GetComponent<RankingMenuWindow>();
		}


		/// <summary>
		/// Awake
		/// </summary>
		protected override void Awake(){
			base.Awake();
			// Each button gets its own ActionCommandComponent here. The Set...ButtonCommand
			// methods later fetch that component with GetComponent and overwrite its action, so
			// they depend on Awake having added it.
			m_pvp_ranking_button.gameObject.AddComponent<ActionCommandComponent>();
			m_gvg_ranking_button.gameObject.AddComponent<ActionCommandComponent>();
			m_league_ranking_button.gameObject.AddComponent<ActionCommandComponent>();
			m_close_button.gameObject.AddComponent<ActionCommandComponent>();

			m_title_label.text = StringTable.GetStringTable(StringTable.TableData.RANKING_MENU_TITLE);
			m_pvp_ranking_button.label_text = StringTable.GetStringTable(StringTable.TableData.RANKING_MENU_PVP);
			m_gvg_ranking_button.label_text = StringTable.GetStringTable(StringTable.TableData.RANKING_MENU_GVG);
			m_league_ranking_button.label_text = StringTable.GetStringTable(StringTable.TableData.RANKING_MENU_LEAGUE);
			m_close_button.label_text = StringTable.GetStringTable(StringTable.TableData.COM_CLOSE);

			// The help book button's action is fixed to OnClickHelpBook, unlike the other buttons,
			// whose actions are supplied from outside.
			m_helpBookButton.AddComponent<ActionCommandComponent>().action = OnClickHelpBook;
		}


		/// <summary>
		/// 対人ランキングボタンのコマンドをセット
		/// </summary>
		/// <param name="command">コマンド</param>
		public void SetPvPRankingButtonCommand(Action command){
			m_pvp_ranking_button.GetComponent<ActionCommandComponent>().action = command;
		}


		/// <summary>
		/// ギルド対抗ランキングボタンのコマンドをセット
		/// </summary>
		/// <param name="command">コマンド</param>
		public void SetGvGRankingButtonCommand(Action command){
			m_gvg_ranking_button.GetComponent<ActionCommandComponent>().action = command;
		}


		/// <summary>
		/// リーグ優勝数ランキングボタンのコマンドをセット
		/// </summary>
		/// <param name="command">コマンド</param>
		public void SetLeagueRankingButtonCommand(Action command){
			m_league_ranking_button.GetComponent<ActionCommandComponent>().action = command;
		}


		/// <summary>
		/// 閉じるボタンのコマンドをセット
		/// </summary>
		/// <param name="command">コマンド</param>
		public void SetCloseButtonCommand(Action command){
			m_close_button.GetComponent<ActionCommandComponent>().action = command;
		}


		/// <summary>
		/// ヘルプブック要素のセット
		/// </summary>
		public void SetHelpBookElement(){
			// The help book button stays visible only if three checks pass: an invite entry exists
			// for the ranking window, the entry is enabled, and its help book id finds a help book
			// element. If any check fails, the button is hidden.
			Nullable<ContentInviteElement> invite = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.RANKING_WINDOW);

			if ( invite == null){
				m_helpBookButton.SetActive(false);
				return;
			}

			ContentInviteElement invite_data = invite.Value;

			if ( invite_data.isEnable == false){
				m_helpBookButton.SetActive(false);
				return;
			}

			m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(invite_data.help_book_id);

			if ( m_helpBookElement == null){
				m_helpBookButton.SetActive(false);
			}
		}


		//=========================================================
		// UnityLifecycle
		//=========================================================
		void Start(){
			UpdateFocus();
		}


		/// <summary>
		/// キー入力等でフォーカスするオブジェクトを指定出来るようにする
		/// </summary>
		void UpdateFocus(){

			// Destroys the object of any earlier focus component before creating a new one, so the
			// window keeps a single focus component.
			if (m_focus != null){
				Destroy(m_focus.gameObject);
			}

			m_focus = UIFocusableComponent.CreateAndSetFocus(

					GetFocusObjects(),
					UIFocusableComponent.OperationMode.ON_FOCUS_STATE,
					gameObject
			);
		}


		/// <summary>
		/// フォーカスするオブジェクトの取得(表示されているもののみでよい）
		/// </summary>
		/// <returns></returns>
		protected virtual GameObject[] GetFocusObjects(){
			// Fixed list of the four menu buttons. The help book button is not in it. The method
			// is virtual, so a subclass can supply a different set.
			GameObject[] game_obj = new[]{
				m_pvp_ranking_button.gameObject,
				m_gvg_ranking_button.gameObject,
				m_league_ranking_button.gameObject,
				m_close_button.gameObject 
			} ;
			return game_obj;
		}


		//=========================================================
		// method
		//=========================================================
		/// <summary>
		/// 子要素がクリックされたときに呼ばれる
		/// </summary>
		/// <param name="component"></param>
		public override void OnChildClick(GameObject component){
			var command = component.GetComponent<ButtonCommandComponent>();
			var col = component.GetComponent<Collider>() ;
            // Runs the command only when the clicked object has both a command component and an
            // enabled collider. A disabled collider on the close button therefore also blocks the
            // back key path.
            if (command != null && col != null && col.enabled == true){
				command.Execute();
			}
		}


		/// <summary>
		/// 『戻る』キーが押された時の挙動
		/// </summary>
		public override void OnBackKey(){
			//「閉じる」ボタンのクリックと同等の処理
			OnChildClick(m_close_button.gameObject);
		}


		/// <summary>
		/// ヘルプブックのクリック挙動
		/// </summary>
		void OnClickHelpBook(){
			//ヘルプブック要素がセットされていない→処理しない
			if (m_helpBookElement == null){
				return;
			}
			//ウィンドウを非表示にする
			gameObject.SetActive(false);

			//ブック画面作成
			HelpContentExec.Create(
				(bool res) => {
					//ウィンドウを再表示する
					gameObject.SetActive(true);
				},
				m_helpBookElement
			);
		}


		/// <summary>
		/// ランキングメニューウィンドウの削除
		/// </summary>
		public void Delete(){
			// Destroys the whole window object. The builder's button commands call this before
			// opening the next window or finishing.
			Destroy(gameObject);
		}
	}

}
