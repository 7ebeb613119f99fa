using System;
using System.Collections.Generic;

/// <summary>GlobalResources.emotionData: rows of EmotionElement, found by the first column of the file.</summary>
public class EmotionData : MasterTable<EmotionData, EmotionElement>
{
	public EmotionElement GetData(long key) { return find(key); }
	/// <summary>The emotion of the number; the row is the same whether the player is another player's character (isOPC) or not.</summary>
	public EmotionElement find(long key, bool isOPC) { return find(key); }
	public EmotionElement Find(long key, bool isOPC) { return find(key); }
	public EmotionElement GetEmotionElem(long key) { return find(key); }

	/// <summary>The emotion an item unlocks (column item_no), or null.</summary>
	public EmotionElement findItem(long itemNo)
	{
		return RowData("item_no", itemNo);
	}

	/// <summary>Shows every emotion whether released or not (a development switch).</summary>
	public bool IsDebugEmotionMode;

	public EmotionElement GetEmotionEle(long emotionNo, bool releasedOnly)
	{
		EmotionElement emotion = find(emotionNo);
		return emotion != null && (!releasedOnly || emotion.released || IsDebugEmotionMode) ? emotion : null;
	}

	/// <summary>Marks each emotion of the account's unlocked list.</summary>
	public void IsReleaseCheck(int[] emotionNos)
	{
		foreach (int emotionNo in emotionNos)
		{
			IsReleaseCheck(emotionNo);
		}
	}

	/// <summary>Marks an emotion the account has unlocked.</summary>
	public void IsReleaseCheck(long emotionNo)
	{
		EmotionElement emotion = find(emotionNo);
		if (emotion != null)
		{
			emotion.released = true;
		}
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class EmotionElement
{
	public bool released;
	public int item_no;
	public string action_tag_name;
	public int emotionEle;
	public string emotion_Description;
	public string emotion_name;
	public int emotion_no;
	public string iconPath;
	public string icon_name;
	public string icon_path;
	public int id;
	public bool loopFlag;
	public int motion1_playTime;
	public float motion3_playTime;
	/// <summary>Motion types of the emotion's parts (SysmotionData.GetSysMotion).</summary>
	public string motion_type1;
	public string motion_type2;
	public string motion_type3;
	public string pet_desc;
	public int rank;
	public string script;
	public bool weapon_Disp;
	public int weapon_category;
	/// <summary>Quest that must be cleared before the emotion is listed (0: none).</summary>
	public int clear_quest;
	/// <summary>Effects (EmotionEffectData) of which one plays when the emotion starts.</summary>
	public int[] start_effect_ids = new int[0];

	/// <summary>The start effect a random value picks (the same value picks the same effect); null when none.</summary>
	public EmotionEffectElement GetRandomStartEffect(int random_value)
	{
		if (start_effect_ids == null || start_effect_ids.Length == 0)
		{
			return null;
		}
		int index = (random_value % start_effect_ids.Length + start_effect_ids.Length) % start_effect_ids.Length;
		return GlobalResources.GLOBAL_RESOURCES.emotionEffectData.find(start_effect_ids[index]);
	}
}
