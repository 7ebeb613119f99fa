// Stands in for the Unity engine's text layout and layout helpers (TextGenerator, TextGenerationSettings,
// ContentSizeFitter, LayoutRebuilder). Text is laid out as a monospaced face: each character half the font
// size wide, each line the font size times the line spacing high, wrapping at the rect's width.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public struct TextGenerationSettings
	{
		public Font font;
		public int fontSize;
		public float lineSpacing;
		public bool resizeTextForBestFit;
		public int resizeTextMinSize;
		public int resizeTextMaxSize;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;
		public Vector2 generationExtents;
	}

	public sealed class TextGenerator
	{
		public int characterCountVisible { get; private set; }

		public bool PopulateWithErrors(string str, TextGenerationSettings settings, GameObject context)
		{
			return Populate(str, settings);
		}

		public bool Populate(string str, TextGenerationSettings settings)
		{
			str = str ?? "";
			int size = settings.resizeTextForBestFit ? Math.Max(settings.resizeTextMinSize, 1) : Math.Max(settings.fontSize, 1);
			float spacing = settings.lineSpacing <= 0f ? 1f : settings.lineSpacing;
			int perLine = settings.horizontalOverflow == HorizontalWrapMode.Overflow ? int.MaxValue : Math.Max(1, (int)(settings.generationExtents.x / (size * 0.5f)));
			int maxLines = settings.verticalOverflow == VerticalWrapMode.Overflow ? int.MaxValue : (int)(settings.generationExtents.y / (size * spacing));
			int lines = 0, visible = 0, column = 0;
			foreach (char c in str)
			{
				if (column == 0 && lines >= maxLines)
				{
					break;
				}
				if (c == '\n')
				{
					lines++;
					column = 0;
					visible++;
					continue;
				}
				if (column == perLine)
				{
					lines++;
					column = 0;
					if (lines >= maxLines)
					{
						break;
					}
				}
				column++;
				visible++;
			}
			characterCountVisible = visible;
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	public partial class Text
	{
		public TextGenerator cachedTextGenerator { get; } = new TextGenerator();

		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			return new TextGenerationSettings
			{
				font = font,
				fontSize = fontSize,
				lineSpacing = lineSpacing,
				resizeTextForBestFit = resizeTextForBestFit,
				resizeTextMinSize = resizeTextMinSize,
				resizeTextMaxSize = resizeTextMaxSize,
				horizontalOverflow = horizontalOverflow,
				verticalOverflow = verticalOverflow,
				generationExtents = extents
			};
		}
	}

	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode
		{
			Unconstrained,
			MinSize,
			PreferredSize
		}

		public FitMode horizontalFit { get; set; }
		public FitMode verticalFit { get; set; }
	}

	public static class LayoutRebuilder
	{
		public static void MarkLayoutForRebuild(RectTransform rect)
		{
		}
	}
}
