// Stands in for NGUI 2.x UIPanel (clip region and alpha of the widgets below it), UIDrawCall.Clipping and
// the widget-bounds part of NGUIMath.
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip,
	}
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] Vector2 mClipSoftness = new Vector2(40f, 40f);
	[SerializeField] float mAlpha = 1f;

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// <summary>Clip centre (x, y) and size (z, w) in the panel's local space.</summary>
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>The region the panel shows, in its local space: the clip range, or everything when not clipped.</summary>
	internal bool GetClipRect(out Vector2 min, out Vector2 max)
	{
		min = new Vector2(mClipRange.x - mClipRange.z * 0.5f, mClipRange.y - mClipRange.w * 0.5f);
		max = new Vector2(mClipRange.x + mClipRange.z * 0.5f, mClipRange.y + mClipRange.w * 0.5f);
		if (mClipping == UIDrawCall.Clipping.SoftClip)
		{
			min += mClipSoftness;
			max -= mClipSoftness;
		}
		return mClipping != UIDrawCall.Clipping.None;
	}
}

public static class NGUIMath
{
	/// <summary>Bounds of the active widgets under child, in root's local space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		bool any = false;
		Vector3 vMin = Vector3.zero, vMax = Vector3.zero;
		foreach (UIWidget w in widgets)
		{
			if (!w.enabled || !w.gameObject.activeInHierarchy) continue;
			Vector2 size = w.relativeSize;
			Vector2 offset = w.pivotOffset;
			float x0 = -offset.x * size.x, x1 = x0 + size.x;
			float y0 = -offset.y * size.y - size.y, y1 = y0 + size.y;
			Transform t = w.transform;
			Vector3[] corners =
			{
				new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y0, 0f), new Vector3(x1, y1, 0f),
			};
			foreach (Vector3 c in corners)
			{
				Vector3 p = root.InverseTransformPoint(t.TransformPoint(c));
				if (!any)
				{
					vMin = p;
					vMax = p;
					any = true;
				}
				else
				{
					vMin = Vector3.Min(vMin, p);
					vMax = Vector3.Max(vMax, p);
				}
			}
		}
		if (!any) return new Bounds(Vector3.zero, Vector3.zero);
		Bounds b = new Bounds(vMin, Vector3.zero);
		b.Encapsulate(vMax);
		return b;
	}

	/// <summary>Share of the way a spring of this strength covers in deltaTime seconds.</summary>
	internal static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float step = 0.001f * strength;
		float cumulative = 0f;
		for (int i = 0; i < ms; ++i) cumulative = Mathf.Lerp(cumulative, 1f, step);
		return cumulative;
	}

	internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}
}
