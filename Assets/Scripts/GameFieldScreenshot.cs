using UnityEngine;
using System;

public class GameFieldScreenshot {

	public Coroutine StartScreenshot (Action<bool, string> dst, bool npc_name_visible, bool mob_name_visible)
	{
		ScreenshotFactory screenshot_factory = new ScreenshotFactory ();
		var screenshot = screenshot_factory.CreateScreenshot ();

		// DEVメニュー非表示
		SetDevMenuVisible (false);

		// ポートレートモード衣装のカメラ描画OFF
		UIManager.MainUIVisibleTemporarilyOFF ();

		// ポートレートモード衣装非表示
		if (PortraitMode.instance) {
			PortraitMode.instance.visible = false;
		}

		// UI非表示処理
		GameSystem.inst.game_system_panel_enabled = false;

		// 表示制御状態を保存しておく
		var prev_npc_name_visible = GameSystem.inst.npc_name_panel_enabled;
		// The previous name-panel states are captured by the callback closure and put back when
		// the capture finishes.
		var prev_mob_name_visible = GameSystem.inst.mob_name_panel_enabled;
		{
			// NPC名表示状態
			GameSystem.inst.npc_name_panel_enabled = npc_name_visible;
			// MOB名表示状態
			GameSystem.inst.mob_name_panel_enabled = mob_name_visible;
		}

		var copy_write = CopyWrite.Create ();
		// The returned value is whatever coroutine the created screenshot component gives back.
		return screenshot.StartScreenshot (
			(bool result, string text) => {
				// UI表示復帰.
				GameSystem.inst.game_system_panel_enabled = true;
				GameSystem.inst.npc_name_panel_enabled = prev_npc_name_visible;
				GameSystem.inst.mob_name_panel_enabled = prev_mob_name_visible;

				// DEVメニュー復帰
				SetDevMenuVisible (true);

				// ポートレートモード衣装のカメラ描画復帰
				UIManager.MainUIVisibleReturnTemporarilyOFF ();

				// 衣装表示
				if (PortraitMode.instance) {
					PortraitMode.instance.visible = true;
				}

				// Unity's overloaded null check also skips objects that have already been
				// destroyed.
				if( screenshot != null ) {
					UnityEngine.GameObject.Destroy( screenshot.gameObject );
				}

				if( copy_write != null ) {
					UnityEngine.GameObject.Destroy( copy_write.gameObject );
				}

				// Runs last, so the caller sees the UI already restored and the temporary objects
				// already destroyed.
				dst( result, text );
			}
		);
	}

	/// DEVメニュー表示制御.
	[System.Diagnostics.Conditional("DEV_BUILD_ONLY")]
	private void SetDevMenuVisible (bool visible)
	{
	}
}
