/*
 * On/off display that activates the on object and deactivates the off object for true, and does
 * the reverse for false.
 */
using UnityEngine;


namespace CustomButtonUtility
{
	/// <summary>
	/// ボタンがtrueになると指定したオブジェクトを表示し
	/// falseになると表示しないコンポーネント
	/// </summary>
	public class SwitchDisplayChange : ISwitchDisplayComponent
	{
		public override bool is_on 
		{
			set
			{
				m_on_display.SetActive(value);
				m_off_display.SetActive(!value);
			}
		}


		[SerializeField]
		private GameObject m_on_display;
		[SerializeField]
		private GameObject m_off_display;
	}
}
