using UnityEngine;


namespace CustomButtonUtility
{
	/// <summary>
	/// 文字切り替えコンポーネント
	/// </summary>
	public abstract class ITextDisplayComponent :MonoBehaviour
	{
		/// <summary>
		/// ボタンで表示されているテキスト
		/// </summary>
		/// <value>The text of the label.</value>
		public abstract string label_text{get;set;}
		/// <summary>
		/// CustomButton writes white or gray here whenever is_enabled is set, overwriting any
		/// colour set earlier.
		/// </summary>
		public abstract Color label_color{ get;set; }
	}
}
