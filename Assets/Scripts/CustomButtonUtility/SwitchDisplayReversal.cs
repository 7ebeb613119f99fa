/*
 * On/off display that sets the target transform's local scale to either the on scale or the off
 * scale; the transform must be assigned.
 */
using UnityEngine;


namespace CustomButtonUtility
{
	/// <summary>
	/// ON/OFFで表示の大きさを切り替えるコンポーネント
	/// </summary>
	public class SwitchDisplayReversal : ISwitchDisplayComponent
	{
		[SerializeField]
		private Transform m_display_transform = null;
		[SerializeField]
		private Vector3 m_on_scale;
		[SerializeField]
		private Vector3 m_off_scale;

		public override bool is_on
		{
			set
			{
				m_display_transform.localScale = (value)? m_on_scale : m_off_scale;
			}
		}

	}
}
