/*
 * Disabled-state display that shows one object while the button is enabled and the other while it
 * is disabled; both objects must be assigned.
 */
using UnityEngine;


namespace CustomButtonUtility
{
	/// <summary>
	/// ボタンが押せないときの表示を押せるときと切り替えて表示する
	/// を表示するコンポーネント
	/// </summary>
	public class DisableDisplayChange : IDisableDisplayComponent
	{
		[SerializeField]
		private GameObject m_enabled_display;
		[SerializeField]
		private GameObject m_disable_display;
		public override bool is_enabled
		{
			set
			{
				m_enabled_display.SetActive(value);
				m_disable_display.SetActive(!value);
			}
		}
	}
}
