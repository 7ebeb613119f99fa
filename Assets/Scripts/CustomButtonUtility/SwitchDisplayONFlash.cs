/*
 * On/off display that activates the flash object only while on and deactivates it otherwise.
 */
using UnityEngine;

namespace CustomButtonUtility
{
	/// <summary>
	/// ボタンがONのときフラッシュ画像を表示する
	/// コンポーネント
	/// </summary>
	public class SwitchDisplayONFlash : ISwitchDisplayComponent
	{
		[SerializeField]
		private GameObject m_flash_sprite;
		public override bool is_on 
		{
			set
			{
				m_flash_sprite.SetActive(value);
			}
		}
	}
}
