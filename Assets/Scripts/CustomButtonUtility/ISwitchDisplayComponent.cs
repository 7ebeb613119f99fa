/*
 * Base for on/off displays; CustomButton writes the combined on-and-enabled state here.
 */
using UnityEngine;


namespace CustomButtonUtility
{
	/// <summary>
	/// 見た目切り替えコンポーネント
	/// </summary>
	public abstract class ISwitchDisplayComponent : MonoBehaviour
	{
		public abstract bool is_on{set;}
	}
}
