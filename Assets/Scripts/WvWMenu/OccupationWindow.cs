/*
 * Shows the occupation map, a set of MapIcon objects, along with force status, simple command and
 * close buttons. SetFieldInfos pushes each field's info into its icon and marks the player's login
 * field. The Set*ButtonCommand methods supply the button actions once Awake has added empty action
 * components. Clicking an icon replaces any open OccupationDetailWindow with a new one built
 * through OccupationDetailWindowDirector, and this window ignores child clicks while that window
 * exists. Delete removes both windows.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WvWMenu
{
	/// <summary>
	/// 戦局と命令の切り替わるウインド。
	/// </summary>
	public class OccupationWindow : UiPanelControl
	{
		/// <summary>タイトルのラベル。</summary>
		[SerializeField] private UILabel m_title_label;
		/// <summary>勢力状態ボタン。</summary>
		[SerializeField] private UITextButton m_force_status_button;
		/// <summary>フィールド占拠ボタン。</summary>
		[SerializeField] private UITextButton m_occupation_button;
		/// <summary>簡易コマンドボタン。</summary>
		[SerializeField] private UITextButton m_simple_command_button;
		/// <summary>閉じるボタン。</summary>
		[SerializeField] private UITextButton m_close_button;
		/// <summary>マップアイコンのリスト。</summary>
		[SerializeField] private MapIcon[] m_map_icons;
		/// <summary>
		/// Focus object from UpdateFocus, replaced on each update.
		/// </summary>
		private UIFocusableComponent m_focus;
		/// <summary>
		/// The detail window that is currently open, if any. It compares equal to null after its
		/// object is destroyed, because Unity overloads ==.
		/// </summary>
		private OccupationDetailWindow m_detail_window;
		/// <summary>
		/// Passed on to every detail window that ClickMapIcon builds, so it must be set before
		/// icons are clicked.
		/// </summary>
		private IRescueCommandManager m_rescue_command_manager;

		/// <summary>
		/// constructor。
		/// </summary>
		public OccupationWindow()
		{
		}

		/// <summary>
		/// 生成。
		/// </summary>
		/// <returns>自身の参照。</returns>
		public static OccupationWindow Create()
		{
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "WvW/OccupationWindow").GetComponent<OccupationWindow>();
		}

		/// <summary>
		/// 初期化フェイズ。
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			m_title_label.text = StringTable.GetStringTable(StringTable.kOccupationWindowTitle);
			foreach (var component in m_map_icons)
			{
				// Each icon gets a UiComponentControl that points back to this panel, and its
				// clicks are routed to ClickMapIcon.
				component.gameObject.AddComponent<UiComponentControl>().panelControll = this;
				component.click_action = ClickMapIcon;
			}
			m_force_status_button.label_text = StringTable.GetStringTable(StringTable.kOccupationWindowForceStatus);
			m_occupation_button.label_text = StringTable.GetStringTable(StringTable.kOccupationWindowOccupation);
			m_simple_command_button.label_text = StringTable.GetStringTable(StringTable.kOccupationWindowSimpleCommand);
			// Empty action components, filled later by the matching Set*ButtonCommand method; the
			// occupation button gets only its label.
			m_force_status_button.gameObject.AddComponent<ActionCommandComponent>();
			m_simple_command_button.gameObject.AddComponent<ActionCommandComponent>();
			m_close_button.gameObject.AddComponent<ActionCommandComponent>();
			m_close_button.label_text = StringTable.GetStringTable(StringTable.kClose);
		}

		/// <summary>
		/// フィールド占拠セットが変えられた際、コールバックするもの。
		/// </summary>
		/// <param name="rescue_command_manager">救援コマンドマネージャー。</param>
		public void SetRescueCommandManager(IRescueCommandManager rescue_command_manager)
		{
			m_rescue_command_manager = rescue_command_manager;
		}

		/// <summary>
		/// フィールド情報の設定。
		/// </summary>
		/// <param name="field_info_acquisition">フィールド情報取得。</param>
		public void SetFieldInfos(IFieldInfoAcquisition field_info_acquisition)
		{
			foreach (var component in m_map_icons)
			{
				// Icons with no info keep their previous field info, but their in-player flag is
				// still updated below.
				var info = field_info_acquisition.GetFieldInfo(component.field_no);
				if (info != null)
				{
					component.SetFieldInfo(info);
				}
				// Only the icon whose field_no equals the login field is flagged, which later
				// decides whether the detail window shows its rescue button.
				component.SetInPlayer(component.field_no == field_info_acquisition.login_field_no);
			}
		}

		/// <summary>
		/// 勢力状態ボタンのコマンドをセットする。
		/// </summary>
		/// <param name="command">勢力状態ボタンが使用するコマンド。</param>
		public void SetForceStatusButtonCommand(System.Action command)
		{
			m_force_status_button.GetComponent<ActionCommandComponent>().action = command;
		}

		/// <summary>
		/// 簡易コマンドボタンのコマンドをセットする。
		/// </summary>
		/// <param name="command">簡易コマンドボタンが使用するコマンド。</param>
		public void SetSimpleCommandButtonCommand(System.Action command)
		{
			m_simple_command_button.GetComponent<ActionCommandComponent>().action = command;
		}

		/// <summary>
		/// 閉じるボタンのコマンドをセットする。
		/// </summary>
		/// <param name="command">閉じるボタンが使用するコマンド。</param>
		public void SetCloseButtonCommand(System.Action command)
		{
			m_close_button.GetComponent<ActionCommandComponent>().action = command;
		}

		/// <summary>
		/// 開始コールバックイベント。
		/// override不可。
		/// </summary>
		void Start()
		{
			UpdateFocus();
		}

		/// <summary>
		/// 子領域のクリックコールバック。
		/// </summary>
		/// <param name="component">イベントが発火したゲームオブジェクト。</param>
		public override void OnChildClick(GameObject component)
		{
			// While a detail window exists, clicks on this window are dropped. They work again
			// once that window is destroyed.
			if (m_detail_window != null)
			{
				return;
			}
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
			// Focus order: force status, simple command, map icons sorted by position, then close.
			var focusObjs = new List<GameObject>(new GameObject[]{m_force_status_button.gameObject, m_simple_command_button.gameObject});
			var len = m_map_icons.Length;
			var sortedIcons = new MapIcon[len];
			// Sorting works on a copy, so the serialized icon array keeps its order.
			System.Array.Copy(m_map_icons, sortedIcons, len);
			// Sorts icons top to bottom, with higher y first. Rows whose y differ by less than 1
			// are ordered left to right by x. Example: (0,100), (50,100.5) and (0,0). The first
			// two differ by 0.5 in y, so x decides (0−50=−50) and they stay in that order. Against
			// (0,0), z=−100, so (0,0) comes last. Differences are cut down to int, so x gaps under
			// 1 count as equal.
			System.Array.Sort(sortedIcons,
				(MapIcon x, MapIcon y) =>
				{
					var z = -(x.transform.localPosition.y - y.transform.localPosition.y);
					if (Mathf.Abs(z) < 1f)
					{
						return (int)(x.transform.localPosition.x - y.transform.localPosition.x);
					}
					return (int)z;
				}
			);
			var ret = new GameObject[len];
			for (var i = 0; i < len; i++)
			{
				ret[i] = sortedIcons[i].gameObject;
			}
			focusObjs.AddRange(ret);
			focusObjs.Add(m_close_button.gameObject);
			return focusObjs.ToArray();
		}

		/// <summary>
		/// 削除する。
		/// </summary>
		public void Delete()
		{
			// The open detail window is removed along with this window.
			Destroy(gameObject);
			if (m_detail_window != null)
			{
				m_detail_window.Delete();
			}
		}

		/// <summary>
		/// マップアイコンがクリックされた際のコールバック。
		/// </summary>
		/// <param name="meta_data">フィールドメタ情報。</param>
		public void ClickMapIcon(MapIcon.MetaData meta_data)
		{
			if (m_detail_window != null)
			{
				// Only one detail window exists at a time; the old one is removed before the new
				// one is built.
				m_detail_window.Delete();
			}
			var director = new OccupationDetailWindowDirector();
			// The builder receives the clicked icon's metadata and the shared rescue manager.
			m_detail_window = director.Create(new OccupationDetailWindowBuilder(meta_data, m_rescue_command_manager));
		}
	}
}
