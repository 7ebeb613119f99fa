/*
 * Shortcut entry for an emotion. The constructor sets kind to Emotion, and the class type reports
 * EMOTION.
 */
using UnityEngine;

public class EmotionShortcutData : ShortcutData
{
	public EmotionElement emotionEle;

	public EmotionShortcutData(EmotionElement in_emotionEle)
	{
		this.kind = ShortcutKind.Emotion;
		this.emotionEle = in_emotionEle;
	}

	public override ShortCutDataType shortCutClassType
	{
		get
		{
			return ShortCutDataType.EMOTION;
		}
	}
}
