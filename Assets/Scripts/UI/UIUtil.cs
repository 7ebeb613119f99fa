using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for NGUI windows: texts and states of a window's children (CreateUi uses them to put the
/// wording table's texts into a new window's labels), sprites and labels made at run time, atlases
/// made from downloaded textures, and a pad focus grid.
/// Files with `using UGUI;` see this global name before UGUI.UIUtil, so it derives from UGUI.UIUtil
/// and those files reach the uGUI helpers (CreateUI, Display, Hide, colours...) through it.
/// </summary>
public partial class UIUtil : UGUI.UIUtil
{
	/// <summary>
	/// Names for the atlases SlideImagePanel makes. A runtime atlas holds one sprite named after its
	/// material name, so the sprite name and the material name are the same.
	/// </summary>
	public const string ATLAS_SPRITE_NAME = "SlideImage";
	public const string ATLAS_SPRITE_MATERIAL_NAME = ATLAS_SPRITE_NAME;
	public const string ATLAS_LEFT_SPRITE_NAME = "SlideImageLeft";
	public const string ATLAS_RIGHT_SPRITE_NAME = "SlideImageRight";

	const string AtlasShaderName = "Unlit/Transparent Colored";

	/// <summary>Font of the labels CreateTextLabel makes (GameSystem sets it at start).</summary>
	public static UIFont defaultFont;

	/// <summary>Every object under obj, inactive ones included, that carries a label.</summary>
	public static GameObject[] GetUiChildList(GameObject obj)
	{
		List<GameObject> list = new List<GameObject>();
		foreach (UILabel label in obj.GetComponentsInChildren<UILabel>(true))
		{
			if (label.gameObject != obj)
			{
				list.Add(label.gameObject);
			}
		}
		return list.ToArray();
	}

	/// <summary>Sets the text of every label under obj on an object named childName.</summary>
	public static void SetUiChildStringValue(GameObject obj, string childName, string text)
	{
		foreach (UILabel label in obj.GetComponentsInChildren<UILabel>(true))
		{
			if (label.gameObject.name == childName)
			{
				label.text = text;
			}
		}
	}

	/// <summary>Shows or hides the child of obj named childName.</summary>
	public static void SetUiChildBoolValue(GameObject obj, string childName, bool value)
	{
		GameObject child = FindChild(obj, childName);
		if (child != null)
		{
			child.SetActive(value);
		}
	}

	/// <summary>Whether the child of obj named childName is shown; false when there is none.</summary>
	public static bool GetUiChildBoolValue(GameObject obj, string childName)
	{
		GameObject child = FindChild(obj, childName);
		return child != null && child.activeSelf;
	}

	/// <summary>The first object under obj (inactive ones included, obj itself not) named childName.</summary>
	static GameObject FindChild(GameObject obj, string childName)
	{
		foreach (Transform t in obj.GetComponentsInChildren<Transform>(true))
		{
			if (t.gameObject != obj && t.name == childName)
			{
				return t.gameObject;
			}
		}
		return null;
	}

	/// <summary>A window made from the prefab at resourcePath (CommonApiBase.CreateUi).</summary>
	public static GameObject CreateUi(string resourcePath)
	{
		return CommonApiBase.CreateUi(resourcePath);
	}

	/// <summary>A label under parent in the default font.</summary>
	public static UILabel CreateTextLabel(GameObject parent)
	{
		UILabel label = NGUITools.AddWidget<UILabel>(parent);
		label.name = "Label";
		label.font = defaultFont;
		return label;
	}

	/// <summary>A sprite named objName under parent (no parent when it is null), at its pixel size.</summary>
	public static UISprite CreateUISprite(UIAtlas atlas, string spriteName, GameObject parent, string objName)
	{
		return CreateSprite<UISprite>(atlas, spriteName, parent, objName);
	}

	public static UISlicedSprite CreateUIFilledSprite(UIAtlas atlas, string spriteName, GameObject parent, string objName)
	{
		return CreateSprite<UISlicedSprite>(atlas, spriteName, parent, objName);
	}

	/// <summary>Shows spriteName on sprite, making the sprite under parent first when there is none.</summary>
	public static void SetUISprite(ref UISprite sprite, UIAtlas atlas, string spriteName, GameObject parent, string objName)
	{
		if (sprite == null)
		{
			sprite = CreateUISprite(atlas, spriteName, parent, objName);
			return;
		}
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();
	}

	static T CreateSprite<T>(UIAtlas atlas, string spriteName, GameObject parent, string objName) where T : UISprite
	{
		T sprite;
		if (parent != null)
		{
			sprite = NGUITools.AddWidget<T>(parent);
		}
		else
		{
			sprite = new GameObject().AddComponent<T>();
		}
		sprite.name = objName;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();
		return sprite;
	}

	/// <summary>
	/// An atlas named atlasName over the whole of texture, with one sprite; the sprite and the
	/// material are both named spriteName. DeleteAtlas frees it.
	/// </summary>
	public static UIAtlas CreateAtlas(Texture2D texture, string atlasName, string spriteName)
	{
		GameObject obj = new GameObject(atlasName);
		UIAtlas atlas = obj.AddComponent<UIAtlas>();
		Material material = new Material(Shader.Find(AtlasShaderName));
		material.name = spriteName;
		material.mainTexture = texture;
		atlas.spriteMaterial = material;
		atlas.coordinates = UIAtlas.Coordinates.Pixels;
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = spriteName;
		sprite.outer = new Rect(0f, 0f, texture.width, texture.height);
		sprite.inner = sprite.outer;
		atlas.spriteList.Add(sprite);
		return atlas;
	}

	/// <summary>Frees an atlas made by CreateAtlas: its texture, its material and its object.</summary>
	public static void DeleteAtlas(UIAtlas atlas)
	{
		if (atlas == null)
		{
			return;
		}
		Material material = atlas.spriteMaterial;
		if (material != null)
		{
			if (material.mainTexture != null)
			{
				Object.Destroy(material.mainTexture);
			}
			Object.Destroy(material);
		}
		Object.Destroy(atlas.gameObject);
	}

	/// <summary>
	/// Pad focus over the children of window named in grid (rows as on screen; a null cell is no
	/// stop). Each direction goes to the next cell that way holding another object; with loop a move
	/// off an edge comes in from the other side.
	/// </summary>
	public static UIFocusableComponent SetFocusGrid(GameObject window, string[,] grid, bool loop)
	{
		int rows = grid.GetLength(0);
		int cols = grid.GetLength(1);
		GameObject[,] cells = new GameObject[rows, cols];
		List<GameObject> parts = new List<GameObject>();
		for (int r = 0; r < rows; r++)
		{
			for (int c = 0; c < cols; c++)
			{
				cells[r, c] = grid[r, c] != null ? FindChild(window, grid[r, c]) : null;
				if (cells[r, c] != null && !parts.Contains(cells[r, c]))
				{
					parts.Add(cells[r, c]);
				}
			}
		}
		UIFocusableComponent com = window.GetComponentInChildren<UIFocusableComponent>();
		if (com == null)
		{
			com = UIFocusableComponent.CreateAndSetFocus(parts, UIFocusableComponent.OperationMode.Cursor, window);
		}
		else
		{
			com.SetParts(parts, false);
		}
		com.ResetItemLinkElem();
		for (int r = 0; r < rows; r++)
		{
			for (int c = 0; c < cols; c++)
			{
				if (cells[r, c] != null)
				{
					com.UpdateItemLinkElem(cells[r, c],
						GridStep(cells, r, c, -1, 0, loop), GridStep(cells, r, c, 1, 0, loop),
						GridStep(cells, r, c, 0, 1, loop), GridStep(cells, r, c, 0, -1, loop));
				}
			}
		}
		return com;
	}

	static GameObject GridStep(GameObject[,] cells, int r, int c, int dr, int dc, bool loop)
	{
		int rows = cells.GetLength(0);
		int cols = cells.GetLength(1);
		GameObject self = cells[r, c];
		int steps = dr != 0 ? rows : cols;
		for (int i = 1; i < steps; i++)
		{
			int nr = r + dr * i;
			int nc = c + dc * i;
			if (loop)
			{
				nr = (nr + rows) % rows;
				nc = (nc + cols) % cols;
			}
			else if (nr < 0 || nr >= rows || nc < 0 || nc >= cols)
			{
				return null;
			}
			if (cells[nr, nc] != null && cells[nr, nc] != self)
			{
				return cells[nr, nc];
			}
		}
		return null;
	}
}
