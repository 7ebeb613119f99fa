// Stands in for NGUI 2.x widgets (UIWidget, UISprite, UISlicedSprite, UIFilledSprite, UITexture, UILabel):
// components that hold what is set on them and give it back. Nothing is drawn; a widget's size is its
// local scale (times relativeSize), as in NGUI 2.x.
using System;
using System.Text;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mDepth;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	/// <summary>Size of the widget before its local scale is applied.</summary>
	public virtual Vector2 relativeSize
	{
		get { return Vector2.one; }
	}

	/// <summary>Width in pixels: relativeSize.x times the local x scale; setting it sets that scale.</summary>
	public virtual int width
	{
		get { return Mathf.RoundToInt(relativeSize.x * transform.localScale.x); }
		set
		{
			Vector3 scale = transform.localScale;
			scale.x = relativeSize.x != 0f ? value / relativeSize.x : value;
			transform.localScale = scale;
		}
	}

	/// <summary>Height in pixels: relativeSize.y times the local y scale; setting it sets that scale.</summary>
	public int height
	{
		get { return Mathf.RoundToInt(relativeSize.y * transform.localScale.y); }
		set
		{
			Vector3 scale = transform.localScale;
			scale.y = relativeSize.y != 0f ? value / relativeSize.y : value;
			transform.localScale = scale;
		}
	}

	/// <summary>Offset of the pivot inside the widget: x 0..1 from the left, y 0..-1 from the top.</summary>
	internal Vector2 pivotOffset
	{
		get
		{
			float x = 0f, y = 0f;
			if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom) x = 0.5f;
			else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) x = 1f;
			if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right) y = -0.5f;
			else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) y = -1f;
			return new Vector2(x, y);
		}
	}

	/// <summary>Rounds the position to whole pixels; sprites also take their pixel size as scale.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		pos.z = Mathf.Round(pos.z);
		transform.localPosition = pos;
	}
}

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
	}

	public enum FillDirection
	{
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360,
	}

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] Type mType = Type.Simple;
	[SerializeField] FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public virtual Type type
	{
		get { return mType; }
		set { mType = value; }
	}

	public FillDirection fillDirection
	{
		get { return mFillDirection; }
		set { mFillDirection = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	/// <summary>The atlas entry named by spriteName, or null.</summary>
	internal UIAtlas.Sprite GetAtlasSprite()
	{
		return (mAtlas != null && !string.IsNullOrEmpty(mSpriteName)) ? mAtlas.GetSprite(mSpriteName) : null;
	}

	/// <summary>Whether the atlas holds the named sprite.</summary>
	public bool isValid
	{
		get { return GetAtlasSprite() != null; }
	}

	/// <summary>The sprite's outer rectangle as the atlas stores it.</summary>
	public Rect outer
	{
		get
		{
			UIAtlas.Sprite sp = GetAtlasSprite();
			return sp != null ? sp.outer : new Rect();
		}
	}

	/// <summary>The sprite's inner (unstretched) rectangle as the atlas stores it.</summary>
	public Rect inner
	{
		get
		{
			UIAtlas.Sprite sp = GetAtlasSprite();
			return sp != null ? sp.inner : new Rect();
		}
	}

	/// <summary>Border widths in pixels between the outer and inner rectangles: left, bottom, right, top.</summary>
	public Vector4 border
	{
		get
		{
			UIAtlas.Sprite sp = GetAtlasSprite();
			if (sp == null) return Vector4.zero;
			Rect o = mAtlas.ToPixels(sp.outer);
			Rect i = mAtlas.ToPixels(sp.inner);
			return new Vector4(i.xMin - o.xMin, o.yMax - i.yMax, o.xMax - i.xMax, i.yMin - o.yMin);
		}
	}

	/// <summary>Takes the sprite's pixel size as the local scale (simple and filled sprites).</summary>
	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sp = GetAtlasSprite();
		if (sp != null && mType != Type.Sliced && mType != Type.Tiled)
		{
			Rect o = mAtlas.ToPixels(sp.outer);
			Vector3 scale = transform.localScale;
			scale.x = Mathf.Round(o.width);
			scale.y = Mathf.Round(o.height);
			scale.z = 1f;
			transform.localScale = scale;
		}
		base.MakePixelPerfect();
	}
}

public class UISlicedSprite : UISprite
{
	public override Type type
	{
		get { return Type.Sliced; }
		set { }
	}
}

public class UIFilledSprite : UISprite
{
	public override Type type
	{
		get { return Type.Filled; }
		set { }
	}
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mLineWidth;
	[SerializeField] int mMaxLineCount;
	[SerializeField] bool mEncoding = true;
	[SerializeField] UIFont.SymbolStyle mSymbols = UIFont.SymbolStyle.Uncolored;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;

	public UIFont font
	{
		get { return mFont; }
		set { mFont = value; }
	}

	/// <summary>The same font as font.</summary>
	public UIFont bitmapFont
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public void SetText(string value)
	{
		text = value;
	}

	/// <summary>Width in pixels the text may take: lineWidth when it wraps, else the printed width; setting it sets lineWidth.</summary>
	public override int width
	{
		get { return mLineWidth > 0 ? mLineWidth : base.width; }
		set { mLineWidth = value; }
	}

	/// <summary>Maximum line width in pixels (0 means no wrapping).</summary>
	public int lineWidth
	{
		get { return mLineWidth; }
		set { mLineWidth = value; }
	}

	/// <summary>Maximum number of lines (0 means any).</summary>
	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set { mMaxLineCount = value; }
	}

	/// <summary>Whether [rrggbb] colour codes in the text are read as markup.</summary>
	public bool supportEncoding
	{
		get { return mEncoding; }
		set { mEncoding = value; }
	}

	public UIFont.SymbolStyle symbolStyle
	{
		get { return mSymbols; }
		set { mSymbols = value; }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	/// <summary>The text as printed: wrapped at lineWidth and cut to maxLineCount lines.</summary>
	public string processedText
	{
		get
		{
			float wrap = 0f;
			if (mLineWidth > 0)
			{
				float size = transform.localScale.x;
				wrap = size > 0f ? mLineWidth / size : 0f;
			}
			return NGUIText.WrapText(mText, wrap, mMaxLineCount, mEncoding);
		}
	}

	/// <summary>The printed size of the text in units of the font size (width of the longest line, number of lines).</summary>
	public override Vector2 relativeSize
	{
		get
		{
			Vector2 v = NGUIText.PrintedSize(processedText, mEncoding);
			if (v.x == 0f) v.x = 1f;
			if (v.y == 0f) v.y = 1f;
			return v;
		}
	}
}

/// <summary>
/// Text measuring shared by UILabel and UIFont. There is no font data, so every glyph is taken as half the
/// font size wide (full width for CJK and other wide characters) and every line as one font size high.
/// </summary>
static class NGUIText
{
	public static float GlyphWidth(char c)
	{
		return c < 0x1100 || (c >= 0xFF61 && c <= 0xFFDC) ? 0.5f : 1f;
	}

	/// <summary>Removes [rrggbb] and [-] colour codes.</summary>
	public static string StripColors(string text)
	{
		if (string.IsNullOrEmpty(text)) return text ?? "";
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			int skip = ParseSymbol(text, i);
			if (skip > 0) { i += skip - 1; continue; }
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	/// <summary>Length of the colour code starting at index, or 0.</summary>
	public static int ParseSymbol(string text, int index)
	{
		if (text[index] != '[') return 0;
		if (index + 2 < text.Length && text[index + 1] == '-' && text[index + 2] == ']') return 3;
		if (index + 7 < text.Length && text[index + 7] == ']')
		{
			for (int i = 1; i < 7; i++)
			{
				if (!Uri.IsHexDigit(text[index + i])) return 0;
			}
			return 8;
		}
		return 0;
	}

	/// <summary>Inserts line breaks where a line would pass wrapWidth (0: none), at the last space when there is one, and keeps at most maxLines lines (0: any).</summary>
	public static string WrapText(string text, float wrapWidth, int maxLines, bool encoding)
	{
		if (string.IsNullOrEmpty(text)) return text ?? "";
		StringBuilder sb = new StringBuilder(text.Length);
		float x = 0f;
		int lines = 1;
		int lineStart = 0;
		int lastSpace = -1;
		for (int i = 0; i < text.Length; i++)
		{
			int skip = encoding ? ParseSymbol(text, i) : 0;
			if (skip > 0)
			{
				sb.Append(text, i, skip);
				i += skip - 1;
				continue;
			}
			char c = text[i];
			if (c == '\n')
			{
				if (maxLines > 0 && lines >= maxLines) break;
				sb.Append(c);
				x = 0f;
				lines++;
				lineStart = sb.Length;
				lastSpace = -1;
				continue;
			}
			float w = GlyphWidth(c);
			if (wrapWidth > 0f && x + w > wrapWidth && x > 0f)
			{
				if (maxLines > 0 && lines >= maxLines) break;
				if (lastSpace > lineStart)
				{
					sb[lastSpace] = '\n';
					lineStart = lastSpace + 1;
					x = PrintedSize(sb.ToString(lineStart, sb.Length - lineStart), encoding).x;
				}
				else
				{
					sb.Append('\n');
					lineStart = sb.Length;
					x = 0f;
				}
				lines++;
				lastSpace = -1;
			}
			if (c == ' ') lastSpace = sb.Length;
			sb.Append(c);
			x += w;
		}
		return sb.ToString();
	}

	/// <summary>Width of the longest line and number of lines.</summary>
	public static Vector2 PrintedSize(string text, bool encoding)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		if (encoding) text = StripColors(text);
		float maxX = 0f, x = 0f;
		int lines = 1;
		foreach (char c in text)
		{
			if (c == '\n')
			{
				maxX = Mathf.Max(maxX, x);
				x = 0f;
				lines++;
				continue;
			}
			x += GlyphWidth(c);
		}
		maxX = Mathf.Max(maxX, x);
		return new Vector2(maxX, lines);
	}
}
