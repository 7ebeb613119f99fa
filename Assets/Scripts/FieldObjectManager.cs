/*
 * Spawns and maintains the field objects of one map. ResetFieldObjects removes the previous map's
 * objects and fetches quest states not yet cached. It then splits the map's elements into objects
 * placed at once and conditional ones, which load hidden. Update, run each frame, deletes placed
 * objects past their end time and reveals or drops conditional ones. SetQuestState pushes new
 * quest results into the cache and the conditional set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FieldObjectManager
{
	// main --------------------------

	private List<FieldObjectController> fieldObjectList = new List<FieldObjectController>();
	private List<FieldObjectController> iconFieldObjectList = new List<FieldObjectController>();

	/// <summary>
	/// Maps a quest id to its cleared flag. It survives map resets until ClearQuestCache runs, so
	/// each quest is checked with the server only once.
	/// </summary>
	private CompactDictionary<int, bool> m_quest_clear_states = new CompactDictionary<int, bool>();

	private FieldObjectAppearConditionsController[] m_might_objects = new FieldObjectAppearConditionsController[0];

	/// <summary>
	/// Conditional objects not yet shown. An entry leaves this list when it appears (moving to
	/// fieldObjectList), passes its end time, or is ruled out by a quest result.
	/// </summary>
	private List<FieldObjectAppearConditionsController> mightObjectList = new List<FieldObjectAppearConditionsController>();

	public List<FieldObjectController> icon_field_objects {
		get {
			// Unity compares a destroyed object equal to null, so such entries are dropped before
			// the list is handed out.
			iconFieldObjectList.RemoveAll ((FieldObjectController check) => {
				return check == null; });
			return iconFieldObjectList;
		}
	}

	public void ClearQuestCache ()
	{
		m_quest_clear_states.Clear ();
	}

	/// <summary>
	/// Deletes the GameObjects of placed objects and of loaded conditional objects, then empties
	/// the lists. The quest cache is left intact.
	/// </summary>
	private void ClearObjectData ()
	{
		for (int i = 0; i < fieldObjectList.Count; i++) {
			if (fieldObjectList [i] != null) {
				fieldObjectList [i].Delete ();
			}
		}
		fieldObjectList.Clear ();
		iconFieldObjectList.Clear ();
		for (int i = 0; i < mightObjectList.Count; i++) {
			if (mightObjectList [i] != null) {
				if (mightObjectList [i].controller != null) {
					mightObjectList [i].controller.Delete ();
				}
			}
		}
		mightObjectList.Clear ();
	}

	public IEnumerator ResetFieldObjects (int map_no)
	{
		ClearObjectData ();
		var field_data = GlobalResources.GLOBAL_RESOURCES.fieldObjectData.FindAll (map_no, SceneManager.serverTimeManager.SeverTime);
		var quest_ids = field_data.quest_ids;
		for (int i = 0; i < quest_ids.Length; i++) {
			int quest_id = quest_ids [i];
			// Uncached quests are checked one at a time, waiting on each request. Only a result of
			// 16 is stored as cleared.
			if (!m_quest_clear_states.ContainsKey (quest_id)) {
				yield return CommonApi.QuestClearCheckStart (
					          (int check_result) => {
						m_quest_clear_states.Add (quest_id, check_result == 16); }, quest_id);
			}
		}
		var arrangement_targets = field_data.placement_elements;
		List<FieldObjectElement> arrangement_object_list = new List<FieldObjectElement> ();
		for (int i = 0; i < arrangement_targets.Length; i++) {
			var target = arrangement_targets [i];
			// A placed element whose quest condition is not met becomes conditional instead. If
			// SetQuestState already rules it out, it is skipped entirely.
			if (target.quest_id != 0) {
				var is_clear = m_quest_clear_states [target.quest_id];
				var is_payment = target.IsClearQuestStateCondition (target.quest_id, is_clear);
				if (!is_payment.Value) {
					var control = new FieldObjectAppearConditionsController ();
					control.element = target;
					if (control.SetQuestState (target.quest_id, is_clear)) {
						mightObjectList.Add (control);
					}
					continue;
				}
			}
			arrangement_object_list.Add (target);
		}

		var hide_targets = field_data.might_elements;
		for (int i = 0; i < hide_targets.Length; i++) {
			var target = hide_targets [i];
			var control = new FieldObjectAppearConditionsController ();
			control.element = target;
			// Conditional elements without a quest skip the quest check and wait only on their
			// time condition.
			if (target.quest_id != 0) {
				bool is_clear = m_quest_clear_states [target.quest_id];
				if (!control.SetQuestState (target.quest_id, is_clear)) {
					continue;
				}
			}
			mightObjectList.Add (control);
		}

		var find_path_suffix = SceneManager.inst.LowSuffix_Map;
		// Every load starts before any is awaited, so they run side by side. The final loop
		// returns only once all of them have finished.
		List<Coroutine> working_list = new List<Coroutine> ();
		foreach (var  one_object in arrangement_object_list) {
			working_list.Add (ArrangementObject (one_object, find_path_suffix));
		}
		int mightIndex = mightObjectList.Count - 1;
		while (mightIndex >= 0) {
			var control = mightObjectList [mightIndex];
			working_list.Add (ArrangementHideObject (control, find_path_suffix));
			mightIndex--;
		}

		for (int i = 0; i < working_list.Count; i++) {
			yield return working_list [i];
		}
	}

	public void Update ()
	{
		// Walking backwards keeps RemoveAt from skipping the entry that slides into the freed
		// index.
		int i = fieldObjectList.Count - 1;
		while (i >= 0) {
			if (fieldObjectList [i].element.IsPastEndTime (SceneManager.serverTimeManager.SeverTime)) {
				iconFieldObjectList.Remove (fieldObjectList [i]);
				fieldObjectList [i].Delete ();
				fieldObjectList.RemoveAt (i);
			}
			i--;
		}
		for (int mightIndex = mightObjectList.Count - 1; mightIndex >= 0; mightIndex--) {
			if (!mightObjectList [mightIndex].SetNowTime (SceneManager.serverTimeManager.SeverTime)) {
				// The hidden object may not have loaded; controller stays null until its load
				// callback runs.
				if (mightObjectList [mightIndex].controller != null) {
					mightObjectList [mightIndex].controller.Delete ();
				}
				mightObjectList.RemoveAt (mightIndex);
			} else if (mightObjectList [mightIndex].is_clear_conditions && mightObjectList [mightIndex].controller != null) {
				var control = mightObjectList [mightIndex].controller;
				control.Appear ();
				// A revealed object joins fieldObjectList, so its end time is checked from the
				// next Update on.
				fieldObjectList.Add (control);
				if (!string.IsNullOrEmpty (mightObjectList [mightIndex].element.icon_name)) {
					iconFieldObjectList.Add (control);
				}
				mightObjectList.RemoveAt (mightIndex);
			}
		}
	}


	/// <summary>
	/// Records a quest result and drops every conditional object whose controller says it should no
	/// longer exist. An object's GameObject is deleted as well if it has already loaded.
	/// </summary>
	public void SetQuestState (int quest_id, bool is_cleard)
	{
		if (m_quest_clear_states.ContainsKey (quest_id)) {
			m_quest_clear_states [quest_id] = is_cleard;
		} else {
			m_quest_clear_states.Add (quest_id, is_cleard);
		}
		int i = mightObjectList.Count - 1;
		while (i >= 0) {
			var control = mightObjectList [i];
			if (!control.SetQuestState (quest_id, is_cleard)) {
				if (control.controller != null) {
					control.controller.Delete ();
				}
				mightObjectList.RemoveAt (i);
			}
			i--;
		}
	}

	private Coroutine ArrangementObject (FieldObjectElement target, string low_suffix)
	{
		// Placed objects are created visible once their asset loads. A null resource spawns
		// nothing for that element.
		return AssetBundleManager.LoadResourceStart ((string result_message, Object resource) => {
			if (resource != null) {
				var control = FieldObjectController.Create (resource, target);
				fieldObjectList.Add (control);
				if (!string.IsNullOrEmpty (target.icon_name)) {
					iconFieldObjectList.Add (control);
				}
			}
		}, target.resource_path + low_suffix, AssetBundleManager.UnloadTiming.SceneLoad, AssetBundleManager.LOAD_PRIORITY.HIGH);
	}

	private Coroutine ArrangementHideObject (FieldObjectAppearConditionsController target, string low_suffix)
	{
		// The object is created hidden and only then attached to its condition controller, so
		// Update cannot reveal it before this callback runs.
		return AssetBundleManager.LoadResourceStart ((string result_message, Object resource) => {
			if (resource != null) {
				var control = FieldObjectController.Create (resource, target.element);
				target.controller = control;
				var element = control;
				element.Hide ();
			}
		}, target.element.resource_path + low_suffix);
	}
}
