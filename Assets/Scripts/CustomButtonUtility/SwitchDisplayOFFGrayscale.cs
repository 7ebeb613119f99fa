/*
 * On/off display that shows the sprite in color when on and swaps it to its monotone atlas when
 * off, through AtlasResources.
 */
using UnityEngine;

namespace CustomButtonUtility
{
	/// <summary>
	/// falseになるとボタン画像をグレイスケールにするコンポーネント
	/// </summary>
	public class SwitchDisplayOFFGrayscale : ISwitchDisplayComponent
	{
		[SerializeField]
		private UISprite m_sprite;
		public override bool is_on 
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
