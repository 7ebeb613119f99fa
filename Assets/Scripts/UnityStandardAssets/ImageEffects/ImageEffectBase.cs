/*
 * Base for camera image effects: Start disables the component when image effects are unsupported
 * or the shader is missing or unsupported; the material is built from the shader on first use and
 * destroyed in OnDisable.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	[RequireComponent(typeof (Camera))]
	[AddComponentMenu("")] // Hide from the menu
	public class ImageEffectBase : MonoBehaviour
	{
		/// <summary> シェーダ </summary>
		public Shader shader;

		/// <summary> マテリアル </summary>
		private Material m_Material;

		protected virtual void Start()
		{
			if (!SystemInfo.supportsImageEffects)
			{
				enabled = false;
				return;
			}

			if (!shader || !shader.isSupported)
			{ enabled = false; }
		}

		/// <summary> マテリアル </summary>
		protected Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material(shader);
					// The material is hidden and never saved, so OnDisable has to destroy it.
					m_Material.hideFlags = HideFlags.HideAndDontSave;
				}
				return m_Material;
			}
		}

		protected virtual void OnDisable()
		{
			if (m_Material)
			{ DestroyImmediate(m_Material); }
		}
	}
}
