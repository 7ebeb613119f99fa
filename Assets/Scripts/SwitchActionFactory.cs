/*
 * Builds a switch action from the switchActionData entry for an id. It starts the sound, message,
 * effect, NPC or BGM change that the entry names and attaches the matching ISwitchAction. For
 * rest-time clear conditions it also adds a SwitchActionTimer, and it then hands the action to
 * dst. SE, effect and NPC actions are created inside their managers' callbacks, so dst runs
 * whenever those callbacks fire. Message and BGM actions reach dst before AddAction returns. An
 * unknown id or action type produces nothing, and dst is never called.
 */
using UnityEngine;
using System;

public class SwitchActionFactory {
	public static void AddAction(Action<ISwitchAction> dst, int id) {
		var element = GlobalResources.GLOBAL_RESOURCES.switchActionData.Find(id);
		if(element == null) {return;}

		switch(element.action_type) {
			// The position falls back to the player's. With any clear condition the sound loops,
			// so it keeps playing until a timer or a caller clears it.
			case (byte)SwitchActionElement.SETTING.type.e_SE:
				Vector3 pos = PlayerController.inst.transform.position;
				if(element.action_position.HasValue) {
					pos = element.action_position.Value;
				}
				SoundManager.inst.AddSound( (SoundController result) => {
					if(element.clear_condition > 0) {
						if(element.clear_condition == (byte)SwitchActionElement.SETTING.clear_condition.e_RestTime) {
							var timer = result.gameObject.AddComponent<SwitchActionTimer>();
							// clear_value counts seconds, so a value of 30 gives a 30-second rest
							// time.
							timer.SetRestTime(new TimeSpan(0, 0, element.clear_value));
						}
						result.IsLoop = true;
					}
					ISwitchAction action = result.gameObject.AddComponent<SwitchActionSE>();
					action.id = element.id;

					dst(action);
				}, element.action_value, pos, 0f);
				break;

			case (byte)SwitchActionElement.SETTING.type.e_Message: {
				UILabel label = GainItemWindow.ShowGainItemWindow(element.action_value, false, Color.white);
				ISwitchAction action = label.gameObject.AddComponent<SwitchActionMessage>();
				action.id = element.id;
				if(element.clear_condition > 0) {
					if(element.clear_condition == (byte)SwitchActionElement.SETTING.clear_condition.e_RestTime) {
						var timer = label.gameObject.AddComponent<SwitchActionTimer>();
						timer.SetRestTime(new TimeSpan(0, 0, element.clear_value));
					}

					GainItemWindow.SetPersistentDisplay(label);
				}
				dst(action);
				break;
			}

			case (byte)SwitchActionElement.SETTING.type.e_Effect:
				// rot is 10 without a clear condition and 0 with one, and it is passed to
				// StartEffect as it is.
				float rot = 10.0f;
				if(element.clear_condition > 0) {
					rot = 0.0f;
				}
				EffectManager.StartEffect( (EffectController result) => {
					if(result != null) {
						ISwitchAction action = result.gameObject.AddComponent<SwitchActionEffect>();
						action.id = element.id;
						if(element.clear_condition > 0) {
							// autoDestroy is turned off only when a clear condition is set, which
							// leaves removal to ClearAction through the effect manager.
							result.autoDestroy = false;

							if(element.clear_condition == (byte)SwitchActionElement.SETTING.clear_condition.e_RestTime) {
								var timer = result.gameObject.AddComponent<SwitchActionTimer>();
								timer.SetRestTime(new TimeSpan(0, 0, element.clear_value));
							}
						}

						if(element.action_position.HasValue) {
							result.transform.position = element.action_position.Value;
						}

						if(element.angle.HasValue) {
							result.transform.eulerAngles = new Vector3(0.0f, element.angle.Value, 0.0f);
						}

						dst(action);
					}
				}, element.action_value, rot, 0f);
				break;

			case (byte)SwitchActionElement.SETTING.type.e_NpcCharacter:
				NPCManager npcManager = SceneManager.inst.gameObject.GetComponent<NPCManager>();
				// Here action_value holds the NPC id. int.Parse throws if it is not a number, and
				// this happens before any NPC is requested.
				var npcElement = GlobalResources.GLOBAL_RESOURCES.npcData.find(int.Parse(element.action_value));
				npcManager.AddNewNPCStart( (FieldPlayerController result) => {
					if(element.action_position.HasValue) {
						result.transform.position = element.action_position.Value;
					}

					if(element.angle.HasValue) {
						result.transform.eulerAngles = new Vector3(0.0f, element.angle.Value, 0.0f);
					}

					if(element.clear_condition == (byte)SwitchActionElement.SETTING.clear_condition.e_RestTime) {
						var timer = result.gameObject.AddComponent<SwitchActionTimer>();
						timer.SetRestTime(new TimeSpan(0, 0, element.clear_value));
					}
					ISwitchAction action = result.gameObject.AddComponent<SwitchActionNPC>();
					action.id = element.id;

					dst(action);
				}, npcElement);
				break;

			case (byte)SwitchActionElement.SETTING.type.e_BGM: {
				GameObject markerObject = new GameObject("ChangePositionPoint");
				// The BGM has no spawned object of its own, so this empty object carries the timer
				// and the action.
				if(element.clear_condition == (byte)SwitchActionElement.SETTING.clear_condition.e_RestTime) {
					var timer = markerObject.AddComponent<SwitchActionTimer>();
					timer.SetRestTime(new TimeSpan(0, 0, element.clear_value));
				}
				SwitchActionBGM action = markerObject.AddComponent<SwitchActionBGM>();
				action.id = element.id;
				// This is read before BgmCrossFade switches the music, so ClearAction can fade
				// back to the track that was playing.
				action.old_bgm_clip = SoundManager.inst.BgmAudioSource.clip;
				SoundManager.inst.BgmCrossFade(element.action_value);
				dst(action);
				break;
			}
		}
	}
}
