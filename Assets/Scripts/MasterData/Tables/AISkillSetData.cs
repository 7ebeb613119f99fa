using System;
using System.Collections.Generic;

/// <summary>GlobalResources.aiSkillSetData: rows of AISkillSetElement, found by the first column of the file.</summary>
public class AISkillSetData : MasterTable<AISkillSetData, AISkillSetElement>
{
	/// <summary>The effects the skills of the AI skill sets show, each once.</summary>
	public List<EffectElement> GetEffectsByAISkillSetIds(string[] ai_skill_set_ids)
	{
		var effects = new List<EffectElement>();
		EffectData effectData = GlobalResources.GLOBAL_RESOURCES.effectData;
		foreach (AISkillSetElement row in elements)
		{
			if (Array.IndexOf(ai_skill_set_ids, row.ai_skill_set_id) < 0 || string.IsNullOrEmpty(row.effect_id))
			{
				continue;
			}
			EffectElement effect = effectData != null ? effectData.find(row.effect_id) : null;
			if (effect != null && !effects.Contains(effect))
			{
				effects.Add(effect);
			}
		}
		return effects;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class AISkillSetElement
{
	public string ai_skill_set_id;
	/// <summary>Effect one skill of the set shows.</summary>
	public string effect_id;
}
