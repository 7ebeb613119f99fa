// オブジェクトコンソールの処理画面
// 回復画面

using UnityEngine;

using WvW;

namespace WvWConsole
{
	/// <summary>
	/// 回復処理画面
	/// </summary>
	public partial class HealConfirmWindow : WvWObjectConsoleConfirmWindow
	{
		// 名称
		[SerializeField]
		private UILabel m_heal_point_name_label  = null;

		// 回復量
		[SerializeField]
		private UILabel m_heal_point_value_label = null;

		/// <summary>
		/// 生成
		/// </summary>
		public static HealConfirmWindow Create( 
			System.Action<bool> result, 
			WvWControlObjectMenuElement element, 
			int cost_crystal, 
			int wvw_rank
		)
		{
			// Instantiates the heal confirm prefab under the UI root and takes its
			// HealConfirmWindow component.
			var confirm_window = CommonApiBase.CreateUi(
				GameConstants.UI_ROOT_PATH,    
				UIResourcePath.WVW_CONSOLE_HEAL_CONFIRM_WINDOW

			).GetComponent<HealConfirmWindow>();

			confirm_window.SetData( element, cost_crystal );

			// The heal amount comes from the element's HealInfo for the given rank and crystal
			// cost and is shown as plain integer text.
			confirm_window.SetHealPoint( element.HealInfo.GetHealPoint( wvw_rank, cost_crystal ) );
			confirm_window.Result = result;

			return confirm_window;
		}

		protected override void Awake()
		{
			base.Awake();

			// Runs after the base Awake; the label text comes from STRING_TABLE_NAME.
			m_heal_point_name_label.text = StringTable.GetStringTable( STRING_TABLE_NAME );
		}

		/// <summary>
		/// 回復量を設定
		/// </summary>
		public void SetHealPoint( int value )
		{
			m_heal_point_value_label.text = value.ToString();
		}
	}
}
