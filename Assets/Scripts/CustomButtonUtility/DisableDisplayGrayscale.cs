/*
 * Disabled-state display that switches the sprite's atlas through AtlasResources, using color when
 * enabled and monotone when disabled.
 */
using UnityEngine;

namespace CustomButtonUtility
{
	/// <summary>
	/// ボタンが押せないときの表示をグレイスケールで
	/// 表示し、ボタンが押せるときはカラーとなる
	/// を表示するコンポーネント
	/// </summary>
	public class DisableDisplayGrayscale : IDisableDisplayComponent
	{

		[SerializeField]
		private UISprite m_sprite;
		public override bool is_enabled
		{
			set
			{
				if (value)
				{
					AtlasResources.inst.ChangeAtlasMonotoneToColor(m_sprite);
				}
				else
				{
					AtlasResources.inst.ChangeAtlasColorToMonotone(m_sprite);
				}
			}
		}

	}
}
