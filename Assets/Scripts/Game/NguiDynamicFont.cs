using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A font whose half-width characters may be drawn at another width (halfCharaRate100, in percent of
/// halfCharaRate100_Def). LifeBarIconCtrl scales a name by the ratio only when it has no full-width
/// character; which texts have one is kept until ClearCache (called when the language changes).
/// </summary>
public class NguiDynamicFont : UIFont
{
	public int halfCharaRate100 = 100;
	public int halfCharaRate100_Def = 100;

	static readonly Dictionary<string, bool> fullCharaCache = new Dictionary<string, bool>();

	/// <summary>True when text has a character outside printable ASCII and half-width katakana.</summary>
	public static bool isExistFullChara(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		bool exist;
		if (!fullCharaCache.TryGetValue(text, out exist))
		{
			exist = false;
			foreach (char c in text)
			{
				bool half = (c >= '\u0020' && c <= '\u007e') || (c >= '\uff61' && c <= '\uff9f');
				if (!half)
				{
					exist = true;
					break;
				}
			}
			fullCharaCache[text] = exist;
		}
		return exist;
	}

	public static void ClearCache()
	{
		fullCharaCache.Clear();
	}
}

/// <summary>Sets up the dynamic fonts for the language chosen at start (SceneStart).</summary>
public static class NguiDynamicFontController
{
	/// <summary>Puts every loaded dynamic font back to its default half-width rate.</summary>
	public static void Init()
	{
		foreach (NguiDynamicFont font in Object.FindObjectsOfType<NguiDynamicFont>())
		{
			font.halfCharaRate100 = font.halfCharaRate100_Def;
		}
	}
}
