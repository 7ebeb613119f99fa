/*
 * A UI Graphic whose mesh is always cleared, so nothing draws.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
	public class InvisibleGraphic : Graphic
	{
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			base.OnPopulateMesh(vh);
			vh.Clear();
		}
	}
}
