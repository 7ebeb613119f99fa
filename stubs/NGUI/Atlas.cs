// Stands in for NGUI 2.x UIAtlas (a material plus a list of named sprite rectangles) and UIFont (text
// measuring; no glyph data, see NGUIText).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "Unity Bug";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	public enum Coordinates
	{
		Pixels,
		TexCoords,
	}

	[SerializeField] Material material;
	[SerializeField] List<Sprite> sprites = new List<Sprite>();
	[SerializeField] Coordinates mCoordinates = Coordinates.Pixels;

	public Material spriteMaterial
	{
		get { return material; }
		set { material = value; }
	}

	public List<Sprite> spriteList
	{
		get { return sprites; }
		set { sprites = value; }
	}

	public Coordinates coordinates
	{
		get { return mCoordinates; }
		set { mCoordinates = value; }
	}

	public Texture texture
	{
		get { return material != null ? material.mainTexture : null; }
	}

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name) || sprites == null) return null;
		foreach (Sprite s in sprites)
		{
			if (s != null && s.name == name) return s;
		}
		return null;
	}

	/// <summary>A sprite rectangle in pixels, whichever coordinates the atlas keeps.</summary>
	internal Rect ToPixels(Rect rect)
	{
		Texture tex = texture;
		if (mCoordinates == Coordinates.Pixels || tex == null) return rect;
		return new Rect(rect.x * tex.width, rect.y * tex.height, rect.width * tex.width, rect.height * tex.height);
	}
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		None,
		Uncolored,
		Colored,
	}

	[SerializeField] int mSize = 16;

	/// <summary>Height of a line in pixels.</summary>
	public int size
	{
		get { return mSize; }
		set { mSize = value; }
	}

	/// <summary>Printed size of the text in units of the font size (longest line, number of lines).</summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		return NGUIText.PrintedSize(text, encoding);
	}
}
