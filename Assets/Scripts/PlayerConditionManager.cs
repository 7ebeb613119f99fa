/*
 * Player version of the field condition manager. Its factories return player classes, so the
 * effect icon conditions it builds, anti-heal included, also show on the status bar.
 */
using UnityEngine;

public class PlayerConditionManager : FieldPlayerConditionManager {

	protected override EffectIconCondition CreateEffectIconCondition()
    {
        return new PlayerEffectIconCondition();
    }

	protected override SealedSkillCondition CreateSealedSkillCondition()
    {
        return new PlayerSealedSkillCondition();
    }

	//========================================================
	// アンチヒール
	//--------------------------------------------------------
	protected override void StartAntiHeal( float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel )
	{
		// Going through the factory yields a PlayerEffectIconCondition, so the anti-heal icon also
		// appears on the status bar.
		EffectIconCondition econd = CreateEffectIconCondition();
		econd.StartCondition( time, target_controller, life_bar_panel, kAntiHealEffectID, kAntiHealIconName, 1, false, null, -1f, false );
		AddCondition( econd );
	}
}
