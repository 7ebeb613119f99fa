using System;
using UnityEngine;

/// <summary>
/// Small widget helpers of the gacha window (GachaWindow.PurchaseResultAndBackKey.cs), the item numbers of an avatar set
/// and the avatar set tied to a gacha image.
/// </summary>
public partial class GachaWindow
{
	private partial class AvatarItemSet
	{
		/// <summary>
		/// Item numbers of the set: those of the master row when the set has one, else those of
		/// the filled slots.
		/// </summary>
		public int[] itemNo
		{
			get
			{
				if (setData != null && setData.itemNo != null)
				{
					return setData.itemNo;
				}
				ItemElement[] parts = { head, tops, bottoms, handR, handL, acce1, acce2, acce3, acce4 };
				return Array.ConvertAll(Array.FindAll(parts, part => part != null), part => (int)part.itemNo);
			}
		}
	}

	/// <summary>The completed avatar set whose master row shows with the gacha image; null when none does.</summary>
	private AvatarItemSet GetGachaAvatarSet(int gacha_img_id)
	{
		return m_AvatarItemSetList.Find(set => set.setData != null && set.setData.images == gacha_img_id);
	}

	private void SetText(UILabel label, string text)
	{
		label.text = text;
	}

	private void SetCollider(Collider collider, bool isActive)
	{
		collider.enabled = isActive;
	}

	private void SetActive(GameObject obj, bool is_visible)
	{
		obj.SetActive(is_visible);
	}

	private void SetLabelWidth(UILabel label, int width)
	{
		label.lineWidth = width;
	}

	/// <summary>The frame is drawn from the atlas of the icon it surrounds.</summary>
	private void SetFrameTexture(UISprite frame, UISprite icon)
	{
		frame.atlas = icon.atlas;
	}

	private void SetFrameTextureSpriteName(UISprite frame, string spriteName)
	{
		frame.spriteName = spriteName;
	}

	/// <summary>Size of the label's text in its own units (scale it by GetScreenScale).</summary>
	private Vector2 GetTextSize(UILabel label)
	{
		return label.relativeSize;
	}

	/// <summary>The widget's scale, which is its size on screen in UI units.</summary>
	private Vector3 GetScreenScale(Component widget)
	{
		return widget.transform.localScale;
	}

	/// <summary>Frees an atlas built from a downloaded image (CreateAtlas): its texture, material and object.</summary>
	private void UnLoadUiAtlas(UIAtlas atlas)
	{
		if (atlas == null)
		{
			return;
		}
		Material material = atlas.spriteMaterial;
		if (material != null)
		{
			Destroy(material.mainTexture);
			Destroy(material);
		}
		Destroy(atlas.gameObject);
	}
}
