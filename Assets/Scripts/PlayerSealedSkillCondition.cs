/*
 * Mirrors a player's skill seal onto the UI: starting adds a status icon and marks the sealed
 * shortcut buttons, each update unseals and drops skills whose remaining time reached zero, and
 * ending removes the icon and resets the buttons.
 */
using System.Collections.Generic;
using UnityEngine;
public class PlayerSealedSkillCondition : SealedSkillCondition
{
	// Public method

	public override void StartCondition(float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel, CompactDictionary<int, float> sealed_skills) {
		base.StartCondition(time,target_controller,life_bar_panel,sealed_skills);
		UIManager.statusBar.StatusEffectCreate(time, kConditionIconName, 0); //ステータスエフェクト処理
		ShortCutManager.m_inst.ResetSealedSkillButton ();
		// A button is marked sealed only when its stored time is positive, so entries at zero are
		// set unsealed.
		foreach(KeyValuePair<int,float> sealed_skill in GenericDictionaryExtention.GetEnumerable(sealed_skills)){
			ShortCutManager.m_inst.SetSealedSkillButton (sealed_skill.Value > 0f, sealed_skill.Key);
		}
	}//func

	
	public override void UpdateCondition(float delta_time){
		base.UpdateCondition(delta_time);

		foreach(var skill_id in sealed_skills.Keys)
		{
			if(sealed_skills[skill_id] <= 0f){
				ShortCutManager.m_inst.SetSealedSkillButton (false, skill_id);
				GenericDictionaryExtention.Remove (sealed_skills, skill_id);
			}
		}

	}

	public override void EndCondition (){
		base.EndCondition();
		UIManager.statusBar.StatusEffectDelete(kConditionIconName);
		ShortCutManager.m_inst.ResetSealedSkillButton ();
	}
	
}
