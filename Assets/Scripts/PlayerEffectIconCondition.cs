/*
 * Extends an effect icon condition so it is mirrored on the player's status bar. Starting it runs
 * the base start first and then adds a status bar icon that lasts the same time with the same icon
 * name. Ending it runs the base end and then removes that icon by its stored name.
 */
using UnityEngine;

public class PlayerEffectIconCondition : EffectIconCondition {

    //------------------------------
	// 状態開始
    //------------------------------
	override public void StartCondition
		( 
			float           time,
			FieldPlayerController  target_controller,
			LifeBarPanel    life_bar_panel,
			string          effect_id,
			string          icon_name,
			int             condition_trigger_type,
			bool            is_not_action_condition,
			GameObject      bind_target,
			float           effect_height,
            bool            is_bind_rotation
        )
	{
		base.StartCondition(
			time,
			target_controller,
			life_bar_panel,
			effect_id,
			icon_name,
			condition_trigger_type,
			is_not_action_condition,
			bind_target,
			effect_height,
            is_bind_rotation
        );

		// ステータスバーにアイコンを描画
		UIManager.statusBar.StatusEffectCreate( time, icon_name, 0 );
	}

    //------------------------------
	// 状態終了
    //------------------------------
	override public void EndCondition()
    {
        base.EndCondition();

		// ステータスバーのアイコンを削除
		UIManager.statusBar.StatusEffectDelete( m_icon_name );
	}
}
