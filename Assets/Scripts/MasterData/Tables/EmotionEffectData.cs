using System;
using System.Collections.Generic;

/// <summary>GlobalResources.emotionEffectData: rows of EmotionEffectElement, found by the first column of the file.</summary>
public class EmotionEffectData : MasterTable<EmotionEffectData, EmotionEffectElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class EmotionEffectElement
{
	public string effect_id;
	public int play_time;
}
