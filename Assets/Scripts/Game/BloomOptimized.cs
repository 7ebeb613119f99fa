using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>
	/// The bloom image effect of the battle canvas: its shader and how bright a pixel must be to
	/// glow (threshold) and how strongly it glows (intensity).
	/// </summary>
	public class BloomOptimized : MonoBehaviour
	{
		public Shader fastBloomShader;
		public float threshold = 0.25f;
		public float intensity = 0.75f;
	}
}
