/*
 * Shows the details of one field picked on the occupation map and lets the player request a rescue
 * there. The labels show the map name, the holding force, the occupation object's HP and the
 * player count for each force. SetFieldInfo fills them from a MapIcon.MetaData, while
 * SetRescueCommandManager and SetCloseButtonCommand supply the outside actions. Button clicks and
 * the back key go through OnChildClick to the ButtonCommandComponent on the clicked object.
 * Pressing rescue hides the window and asks for confirmation. On yes it calls Remark on the rescue
 * manager for the stored field and runs the close command, and the window is shown again either
 * way.
 */
using UnityEngine;

namespace WvWMenu
{
	/// <summary>
	/// フィールド占拠詳細。
	/// </summary>
	public class OccupationDetailWindow : UiPanelControl
	{
		private const string kRedForceIconName = "bar_r";
		private const string kBlueForceIconName = "bar_b";
		private const string kGreenForceIconName = "bar_g";
		
		/// <summary>フィールド名のラベル。</summary>
		[SerializeField] private UILabel m_map_name_label;
		/// <summary>勢力アイコンのスプライト。</summary>
		[SerializeField] private UISprite m_force_icon_sprite;
		/// <summary>勢力名のラベル。</summary>
		[SerializeField] private UILabel m_force_name_label;
		/// <summary>占拠オブジェクト名のラベル。</summary>
		[SerializeField] private UILabel m_occupation_object_name_label;
		/// <summary>占拠オブジェクトHPのラベル。</summary>
		[SerializeField] private UILabel m_occupation_object_hp_label;
		/// <summary>加入勢力名のラベル。</summary>
		[SerializeField] private UILabel m_join_force_name_label;
		/// <summary>レッド加入人数のラベル。</summary>
		[SerializeField] private UILabel m_join_red_count_label;
		/// <summary>ブルー加入人数のラベル。</summary>
		[SerializeField] private UILabel m_join_blue_count_label;
		/// <summary>グリーン加入人数のラベル。</summary>
		[SerializeField] private UILabel m_join_green_count_label;
		/// <summary>救援ボタン。</summary>
		[SerializeField] private UITextButton m_rescue_button;
		/// <summary>閉じるボタン。</summary>
		[SerializeField] private UITextButton m_close_button;
		/// <summary>
		/// Focus object built by UpdateFocus; the previous one is destroyed before a new one is
		/// stored, so only one exists at a time.
		/// </summary>
		private UIFocusableComponent m_focus;
		/// <summary>
		/// Field number saved by SetFieldInfo and copied into the rescue manager when the rescue
		/// button is pressed.
		/// </summary>
		private int m_field_no;
		/// <summary>
		/// Must be set before the rescue button is clicked, because ClickRescueButton and
		/// ClickCommandDialogYesButton use it without a null check.
		/// </summary>
		private IRescueCommandManager m_rescue_command_manager;

		/// <summary>
		/// constructor。
		/// </summary>
		public OccupationDetailWindow()
		{
		}

		/// <summary>
		/// 生成。
		/// </summary>
		/// <returns>自身の参照。</returns>
		public static OccupationDetailWindow Create()
		{
			// Creates the UI object through CommonApiBase.CreateUi with the UI root path and the
			// prefab name, then returns this component from it.
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "WvW/OccupationDetailWindow").GetComponent<OccupationDetailWindow>();
		}

		/// <summary>
		/// 初期化フェイズ。
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			// The rescue button's action is bound here. The close button gets an empty
			// ActionCommandComponent, which SetCloseButtonCommand fills later, so that call must
			// come after Awake.
			m_rescue_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickRescueButton;
			m_close_button.gameObject.AddComponent<ActionCommandComponent>();
			// Header text only; SetFieldInfo later overwrites this label with the field's
			// occupation object name.
			m_occupation_object_name_label.text = StringTable.GetStringTable(StringTable.kOccupationDetailWindowOccupationObjectName);
			m_join_force_name_label.text = StringTable.GetStringTable(StringTable.kOccupationDetailWindowJoinForceName);
			m_rescue_button.label_text = StringTable.GetStringTable(StringTable.kOccupationDetailWindowJoinButton);
			m_close_button.label_text = StringTable.GetStringTable(StringTable.kClose);
		}

		/// <summary>
		/// 占拠セットが変えられた際、コールバックするもの。
		/// </summary>
		/// <param name="rescue_command_manager">救援コマンドマネージャー。</param>
		public void SetRescueCommandManager(IRescueCommandManager rescue_command_manager)
		{
			m_rescue_command_manager = rescue_command_manager;
		}

		/// <summary>
		/// フィールド情報の設定。
		/// </summary>
		/// <param name="meta_data">メタデータ。</param>
		public void SetFieldInfo(MapIcon.MetaData meta_data)
		{
			// Kept so that ClickRescueButton can pass the same field to the rescue manager.
			m_field_no = meta_data.field_info.field_no;
			// If the field number is not in the field data, the map name label keeps whatever text
			// it had before.
			FieldElement field_element = GlobalResources.GLOBAL_RESOURCES.fieldData.find(meta_data.field_info.field_no);
			if (field_element != null)
			{
				m_map_name_label.text = field_element.field_jname;
			}
			m_occupation_object_name_label.text = meta_data.field_info.occupation_object_name;
			m_occupation_object_hp_label.text = string.Format(StringTable.GetStringTable(StringTable.kOccupationDetailWindowOccupationObjectHp), meta_data.field_info.occupation_object_hp);
			m_join_red_count_label.text = string.Format(StringTable.GetStringTable(StringTable.kOccupationDetailWindowRedCount), meta_data.field_info.red_player_count);
			m_join_blue_count_label.text = string.Format(StringTable.GetStringTable(StringTable.kOccupationDetailWindowBlueCount), meta_data.field_info.blue_player_count);
			m_join_green_count_label.text = string.Format(StringTable.GetStringTable(StringTable.kOccupationDetailWindowGreenCount), meta_data.field_info.green_player_count);
			// The rescue button is shown only for the field the player is in; for other fields it
			// stays hidden.
			m_rescue_button.gameObject.SetActive(meta_data.in_player);
			
			// force_no 1, 2 and 3 pick red, blue and green; any other value empties the force
			// name.
			switch(meta_data.field_info.force_no)
			{
				case 1:
					m_force_name_label.text = StringTable.GetStringTable(StringTable.kRed);
					m_force_icon_sprite.spriteName = "Red";
					break;
				case 2:
					m_force_name_label.text = StringTable.GetStringTable(StringTable.kBlue);
					m_force_icon_sprite.spriteName = "Blue";
					break;
				case 3:
					m_force_name_label.text = StringTable.GetStringTable(StringTable.kGreen);
					m_force_icon_sprite.spriteName = "Green";
					break;
				default:
					m_force_name_label.text = "";
					break;
			}
			// With force_no 0 or below the icon is hidden, so an unheld field shows neither name
			// nor icon.
			m_force_icon_sprite.gameObject.SetActive(meta_data.field_info.force_no > 0);
		}

		/// <summary>
		/// 閉じるボタンのコマンドをセットする。
		/// </summary>
		/// <param name="command">閉じるボタンが使用するコマンド。</param>
		public void SetCloseButtonCommand(System.Action command)
		{
			// Relies on Awake having added the ActionCommandComponent; before that, GetComponent
			// returns null and this line throws.
			m_close_button.GetComponent<ActionCommandComponent>().action = command;
		}

		/// <summary>
		/// 開始コールバックイベント。
		/// override不可。
		/// </summary>
		void Start()
		{
			// Focus is built in Start, after Awake, so the buttons it lists are already set up.
			UpdateFocus();
		}

		/// <summary>
		/// 子領域のクリックコールバック。
		/// </summary>
		/// <param name="component">イベントが発火したゲームオブジェクト。</param>
		public override void OnChildClick(GameObject component)
		{	
			// Objects without a ButtonCommandComponent are ignored, so clicks on plain labels do
			// nothing.
			var button = component.GetComponent<ButtonCommandComponent>();
			if ( button != null )
			{
				button.Execute();
			}
		}

		/// <summary>
		/// 戻るキーコールバック。
		/// </summary>
		public override void OnBackKey()
		{
			// The back key behaves exactly like a click on the close button.
			OnChildClick(m_close_button.gameObject);
		}

		/// <summary>
		/// 下位オブジェクトを含めたフォーカス情報を更新する。
		/// </summary>
		private void UpdateFocus()
		{
			if (m_focus != null)
			{
				UnityEngine.Object.Destroy(m_focus.gameObject);
			}
			m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.BINARY, gameObject);
		}

		/// <summary>
		/// フォーカスを取得する対象リストの取得。
		/// </summary>
		protected virtual GameObject[] GetFocusObjects()
		{
			// Focus order is close first, then rescue; the rescue button stays in the list even
			// when SetFieldInfo has hidden it.
			var focusObjs = new GameObject[]{m_close_button.gameObject, m_rescue_button.gameObject};
			return focusObjs;
		}

		/// <summary>
		/// 削除する。
		/// </summary>
		public void Delete()
		{
			Destroy(gameObject);
		}

		/// <summary>
		///	救援ボタンの操作コールバック.
		/// </summary>
		private void ClickRescueButton()
		{
			// The field is stored before the dialog opens, so a later Remark acts on the field
			// this window shows.
			m_rescue_command_manager.field_no = m_field_no;
			// Captured in a local so the callback can test it. Unity's bool conversion is false
			// once the object is destroyed, which skips reactivating a deleted window.
			var game_object = gameObject;
			YesNoWindowWithMultiMessage.Create(
				(bool result)=>{
					if (result)
					{
						ClickCommandDialogYesButton();
					}
					//結果に関わらず再表示する
					if (game_object)
					{
						game_object.SetActive(true);
					}
				},
				"OccupationDetailWindowRescue",
				GameObject.Find(GameConstants.UI_ROOT_PATH),
				StringTable.GetStringTable(StringTable.kOccupationDetailWindowRescueConfirmFormat),
				new string[]{
					string.Format(StringTable.GetStringTable(StringTable.kSentences), m_map_name_label.text),
					StringTable.GetStringTable(StringTable.kOccupationDetailWindowRescueConfirm)
				},
				StringTable.GetStringTable(StringTable.kOperationCommandWindowRemarkFinishButtonMessage),
				StringTable.GetStringTable(StringTable.kCancel)
			);
			// Hidden while the confirmation dialog is open; the dialog callback shows it again.
			gameObject.SetActive(false);
		}

		/// <summary>
		/// コマンド決定ウィンドウの「はい」選択時のコールバック。
		/// </summary>
		private void ClickCommandDialogYesButton()
		{
			// Sends the rescue request first, then runs the close command through the same path as
			// the close button.
			m_rescue_command_manager.Remark();
			OnChildClick(m_close_button.gameObject);
		}
	}
}
