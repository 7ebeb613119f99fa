using UnityEngine;


namespace CustomButtonUtility
{
	/// <summary>
	/// ボタンが押せないときの表示を表示するコンポーネント
	/// </summary>
	public abstract class IDisableDisplayComponent : MonoBehaviour
	{
		/// <summary>
		/// ボタンが押すことのできるか？
		/// / true...ボタンを押せる状態
		/// / false...ボタンを押せない状態
		/// 
		/// </summary>
		/// <value>The is enabled.</value>
		public abstract bool is_enabled { set; }
	}
}
