/*
 * Keeps a fixed-size array of emotion shortcut slots for one character and mirrors each slot in
 * PlayerPrefs under two keys. Each key joins the character number, a label and the slot index, so
 * character 3, slot 2 gives "3EmotionShortCutData_2" for the kind and "3EmotionShortCutValue_2"
 * for the emotion number as text. LoadData rebuilds the slots from those keys, ShortcutSave writes
 * the slot and both keys together, and ShortcutReset goes through ShortcutSave to store an empty
 * slot with kind Non.
 */
using UnityEngine;

public partial class EmotionShortcut
{
	public EmotionShortcut()
	{
		this.shortcutData = new ShortcutData[ShortCutManager.SHORTCUT_MAX_COUNT];
	}

	public void ShortcutSet(int index, ShortcutData data)
	{
		this.shortcutData[index] = data;
	}

	public void DataReset()
	{
		for (int i = 0; i < ShortCutManager.SHORTCUT_MAX_COUNT; i++)
		{
			this.shortcutData[i] = null;
		}
	}

	/// <summary>
	/// Slots whose stored kind is not Emotion are reset and written back as Non. An unparseable
	/// value or an emotion number that find does not resolve leaves an empty ShortcutData in memory
	/// only, without rewriting the prefs.
	/// </summary>
	public void LoadData(int charaNo)
	{
		for (int i = 0; i < ShortCutManager.SHORTCUT_MAX_COUNT; i++)
		{
			ShortcutKind shortcutKind = (ShortcutKind)PlayerPrefs.GetInt(string.Concat(new object[]
			{
				charaNo,
				"EmotionShortCutData_",
				i
			}));
			string storedEmotionNo = PlayerPrefs.GetString(string.Concat(new object[]
			{
				charaNo,
				"EmotionShortCutValue_",
				i
			}));
			int emotionNo = -1;
			if (shortcutKind != ShortcutKind.Emotion)
			{
				this.ShortcutReset(i, charaNo);
			}
			else if (int.TryParse(storedEmotionNo, out emotionNo))
			{
				EmotionElement emotionElement = GlobalResources.GLOBAL_RESOURCES.emotionData.find(emotionNo, false);
				if (emotionElement != null)
				{
					EmotionShortcutData data = new EmotionShortcutData(emotionElement);
					this.ShortcutSet(i, data);
				}
				else
				{
					this.ShortcutSet(i, new ShortcutData());
				}
			}
			else
			{
				this.ShortcutSet(i, new ShortcutData());
			}
		}
	}

	/// <summary>
	/// Matches on emotion_no, not on the element reference, so a different element object with the
	/// same number still counts.
	/// </summary>
	public bool IsShortCut(EmotionElement in_emotion)
	{
		if (in_emotion == null)
		{
			return false;
		}
		for (int i = 0; i < this.shortcutData.Length; i++)
		{
			if (this.shortcutData[i] is EmotionShortcutData)
			{
				EmotionShortcutData emotionShortcutData = (EmotionShortcutData)this.shortcutData[i];
				if (emotionShortcutData.emotionEle != null && emotionShortcutData.emotionEle.emotion_no == in_emotion.emotion_no)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The slot is set before the prefs are written, so an index outside the array throws before
	/// anything is saved.
	/// </summary>
	public void ShortcutSave<T>(T data, ShortcutKind kind, int in_shortCutIndex, string value, int charaNo) where T : ShortcutData
	{
		this.ShortcutSet(in_shortCutIndex, data);
		PlayerPrefs.SetInt(string.Concat(new object[]
		{
			charaNo,
			"EmotionShortCutData_",
			in_shortCutIndex
		}), (int)kind);
		PlayerPrefs.SetString(string.Concat(new object[]
		{
			charaNo,
			"EmotionShortCutValue_",
			in_shortCutIndex
		}), value);
	}

	public void ShortcutReset(int in_shortCutIndex, int charaNo)
	{
		ShortcutData data = new ShortcutData();
		this.ShortcutSave<ShortcutData>(data, ShortcutKind.Non, in_shortCutIndex, string.Empty, charaNo);
	}

	public ShortcutData[] shortcutData;
}
