/*
 * Gathers and loads what a field needs before entry, and turns a loaded map bundle into a live
 * GameObject. LoadMapResourceTask builds a list of resource paths (BGM, field objects, extra
 * paths) and a list of effects (AI skill sets of the field's monsters, plus PvP effects outside
 * safe fields). It then either only checks the cache or loads them, reporting through NetManager's
 * progress counters. The result goes to dst, after which each collected monster mesh name is
 * passed to the mob manager. _LoadPrefab either loads a scene additively or instantiates a prefab,
 * depending on what the bundle loader reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class CommonApi : CommonUtil {

	/// <summary>
	/// With test_only set, the cache is checked and anything loaded is released again. So dst
	/// receives null when a load ran, or an empty dictionary when everything was cached and no
	/// effect quality change is pending.
	/// </summary>
	public static IEnumerator LoadMapResourceTask(MobfieldInResponse mobfieldin, string[] add_resource_paths, bool test_only, Action<CompactDictionary<string, UnityEngine.Object>> dst) {
		string map = SceneManager.inst.LowSuffix_Map;

		var field_data = GlobalResources.GLOBAL_RESOURCES.fieldData;
		int current_field_no = mobfieldin.inFieldNumber;
		FieldElement current_field_info = field_data.find(mobfieldin.inFieldGeometryNumber);

		List<string> listResource = new List<string>();

		List<string> listSkillSetIds = new List<string>();
		List<string> listMonsterFilnedIds = new List<string>();
		List<FieldMonster> populated_mob_on_field = GlobalResources.GLOBAL_RESOURCES.fieldMonsterData.GetMobsInField(mobfieldin.inFieldNumber);

		foreach (var fieldMob in populated_mob_on_field) {
			var monster = GlobalResources.GLOBAL_RESOURCES.monsterData.find(fieldMob.monster_no);

			// Skill set ids are kept unique here, but every field mob's mesh name is kept, repeats
			// included.
			if (listSkillSetIds.Contains(monster.ai_skill_set_id) == false) {
				listSkillSetIds.Add(monster.ai_skill_set_id);
			}
			listMonsterFilnedIds.Add(monster.msh_name);

		}

		//その他必要SkillSetId
		foreach(var monsterid in mobfieldin.mob_idS) {
			var monster = GlobalResources.GLOBAL_RESOURCES.monsterData.find(monsterid);

			// Unlike the loop above, a mesh name from mob_idS is added only when its skill set id
			// is not yet listed.
			if (listSkillSetIds.Contains(monster.ai_skill_set_id) == false) {
				listMonsterFilnedIds.Add(monster.msh_name);
				listSkillSetIds.Add(monster.ai_skill_set_id);
			}
		}

		listMonsterFilnedIds.Add("");

		//ロード後の登場エフェクトを取得
		var npcData = GlobalResources.GLOBAL_RESOURCES.npcData;
		for(int i = 0; i < npcData.elements.Length; ++i) {
			if (current_field_no != npcData.elements[i].fieldNo)
				continue;

			if (npcData.elements[i].resident_effect_id != string.Empty) {
				var effectdata = GlobalResources.GLOBAL_RESOURCES.effectData.find(npcData.elements[i].resident_effect_id);
				if(effectdata != null) {
					// Resident effects of NPCs on this field load one at a time, before any field
					// resources.
					yield return EffectManager.inst.LoadResidentEffectPrehabStart(effectdata);
				}
			}
		}

		listResource.Add(current_field_info.bgm_name);

		//現在のフィールドを判定
		string[] field_resource_paths = GlobalResources.GLOBAL_RESOURCES.fieldObjectData.GetResourcePaths(current_field_no, SceneManager.serverTimeManager.SeverTime, map);

		foreach (string path in field_resource_paths) {
			if (listResource.Contains(path) == false)
				listResource.Add(path);
		}

		if (JobNPCJampManager.IsJump) {
			yield return JobNPCJampManager.EffectLoad();
		}

		var aiSkillList = GlobalResources.GLOBAL_RESOURCES.aiSkillSetData.GetEffectsByAISkillSetIds(listSkillSetIds.ToArray());

		//PvP用エフェクトを追加
		if(current_field_info.field_rule != FieldVsRule.SAFE_FIELD) {
			var effectData = GlobalResources.GLOBAL_RESOURCES.effectData.GetNecessaryPvPEffects();
			foreach(var effect in effectData) {
				if(aiSkillList.Contains(effect) == false) {
					aiSkillList.Add(effect);
				}
			}
		}

		// Extra paths are appended without the duplicate check used for the field paths above.
		listResource.AddRange(add_resource_paths);

		bool isLoadResource = false;

		if (test_only)
		{
			//共通リソース
			foreach (var path in listResource)
			{
				if (AssetBundleManager.IsFileCached(path) == false)
					isLoadResource = true;
			}

			foreach (var effect in aiSkillList)
			{
				string effectPath = GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effect);

				if (AssetBundleManager.IsFileCached(effectPath) == false)
					isLoadResource = true;
			}
		}

		#region Load
		var result_list = new CompactDictionary<string, UnityEngine.Object>();
		// Loading runs when not in test mode, when any resource or effect is not cached, or when
		// the effect quality must change.
		if (test_only == false || isLoadResource || EffectManager.needChangeEffectQuality)
		{
			NetManager.inst.progress_current = 0;
			NetManager.inst.progress_max = 0;
			// progress_max counts resources plus effects, while the shown code advances
			// progress_current only once per effect.
			NetManager.inst.progress_max += listResource.Count + aiSkillList.Count;

			AssetBundleManager.inst.IsLoadingMapResource = true;

			for (int i = 0; i < listResource.Count; i++) {
				LoadResource(result_list, listResource[i]);
			}

			if (EffectManager.needChangeEffectQuality)
			{
				EffectManager.inst.ClearEffectPrefabChache();
				yield return EffectManager.ChangeSystemEffectQualityTask();
			}

			for (int i = 0; i < aiSkillList.Count; i++) {
				yield return EffectManager.inst.LoadResidentEffectPrehabStart(aiSkillList[i]);
				NetManager.inst.progress_current++;
			}

			// LoadResource is not awaited, so this waits until result_list holds as many keys as
			// listResource has entries.
			while (result_list.Keys.Count < listResource.Count) {
				yield return null;
			}

			AssetBundleManager.inst.IsLoadingMapResource = false;

			if (test_only)
			{
				foreach (var pair in GenericDictionaryExtention.GetEnumerable(result_list)) {
					if (pair.Value != null) {
						AssetBundleManager.inst.removeResource(pair.Key, false);
					}
				}

				result_list = null;
			}
		}
		#endregion

		// dst runs before the mob manager receives the mesh names, and also when mobManager is
		// null.
		dst(result_list);

		if (SceneManager.mobManager != null)
		{
			foreach (var name in listMonsterFilnedIds)
			{
				SceneManager.mobManager.loadResouceExtra(name);
			}
		}

	}


	/// <summary>
	/// A non-empty error skips both branches, and dst receives null. When the loader returns a
	/// scene name, the scene is loaded additively and its object is looked up by that same name,
	/// which may find nothing. Otherwise the returned object is instantiated.
	/// </summary>
	public static IEnumerator _LoadPrefab(string path, Action<GameObject> dst) {
		string scenetext = string.Empty;

		string errorText = string.Empty;
		UnityEngine.Object prefabObj = null;

		yield return AssetBundleManager.loadMapResourceStart((error, bundle,sceneName) =>
		{
			errorText = error;
			prefabObj = bundle;
			scenetext = sceneName;
		}, path);

		GameObject gameobj = null;

		if (!string.IsNullOrEmpty(errorText))
		{

		}
		else
		{
			if (!string.IsNullOrEmpty(scenetext))
			{
				SceneManager.autoQuestManager.isAutoQuestMap = true;
				AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scenetext,UnityEngine.SceneManagement.LoadSceneMode.Additive);

				yield return async;

				//最終的なマップ情報を調整
				gameobj = GameObject.Find(scenetext);
			}
			else
			{
				SceneManager.autoQuestManager.isAutoQuestMap = false;
				gameobj = (GameObject)UnityEngine.Object.Instantiate(prefabObj);
			}

			if (gameobj)
			{
				//クエストマップにはLWFの足元に影があるか?
				var setting = gameobj.GetComponentInChildren<ShadowSetting>();

				if (setting)
				{
					// The flag passed is true only when graphics quality is set to HIGHEST.
					setting.ApplySetting(SceneManager.inst.GraphicsQuality == OptionGraphicSettingWindow.GraphicsQuality.HIGHEST);
				}
			}
		}


		dst(gameobj);
	}
}
