/*
 * Builds the game's sprite atlas sets in one coroutine and hands them to AtlasResources, then
 * removes itself. LoadSpriteAtlasTask fills an AtlasResourcesDesc one set at a time: main, item,
 * emotion, skill and renewal UI. Each set is made by loading or picking UIAtlas objects, passing
 * them to the shared builder with SetColorAtlases, and then calling director.Create. The lambdas
 * share one local err_msg, so the last error seen is the one reported through the dst callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent MonoBehaviour that runs the atlas loading coroutine and destroys itself when the
/// coroutine ends.
/// </summary>
public class AtlasResourcesLoader : MonoBehaviour
{
	[SerializeField] private UIAtlas m_main_atlas1;
	[SerializeField] private UIAtlas m_main_atlas2;
	[SerializeField] private UIAtlas m_item_atlas1;
	[SerializeField] private UIAtlas m_renewal_ui_atlas;
	[SerializeField] private Shader m_grayscale_shader_transparent;
	[SerializeField] private Shader m_grayscale_shader_rmask;
	
	private void Awake()
	{
		// Keeps the loader alive across scene loads so the coroutine is not cut off midway.
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// 非同期リソース読み込みタスク.(UIAtlas.prefab)
	/// </summary>
	private void AsyncResourceLoadTask(Action<string, UnityEngine.Object, int> result, int i, string path)
	{
		var file = path;
		AssetBundleManager.LoadResourceStart(delegate(string error, UnityEngine.Object loaded) { result(error, loaded, i); }, file);
	}
	
	/// <summary>
	/// Runs as a coroutine. On success dst gets null; otherwise it gets the last error message.
	/// Loading keeps going after a failure, and the failed slots stay null.
	/// </summary>
	public IEnumerator LoadSpriteAtlasTask(Action<string> dst)
	{
		string err_msg = null;
		UIAtlas[] atlases = null;
		int endedDlCount = 0;
		
		AtlasResources atmgr = AtlasResources.inst;
		// A single inactive holder that lives across scenes, given to the builder as the parent
		// transform and stored as atlasParent.
		GameObject atlas_holder = new GameObject("AtlasHolder");
		UnityEngine.Object.DontDestroyOnLoad(atlas_holder);
		atlas_holder.SetActive(false);
		
		// One builder is reused for every set; SetColorAtlases must be called before each
		// director.Create.
		AtlasPearArrayDirector director = new AtlasPearArrayDirector();
		AtlasPearArrayBuilder builder = new AtlasPearArrayBuilder(null, m_grayscale_shader_transparent, m_grayscale_shader_rmask, atlas_holder.transform);
		
		var atlasDesc = new AtlasResourcesDesc();
		
		//メインロビーアトラス
		builder.SetColorAtlases(new[]{ m_main_atlas1, m_main_atlas2 });
		atlasDesc.main_atlases = director.Create(builder);
		
		var name_ar = new[]{ string.Empty,
			Module.gwn<string>(1916100603u)
		};
		int count = name_ar.Length;
		err_msg = null;
		atlases = new UIAtlas[count];
		for(int i = 1; i < count; ++i)
		{
			if(string.IsNullOrEmpty(name_ar[i]))
				continue;
			// Loads are yielded one at a time. A failed load records its error and leaves
			// atlases[i] null.
			yield return AssetBundleManager.LoadResourceStart(delegate(string error, UnityEngine.Object loaded)
			                                                  {
				                                                  if(!string.IsNullOrEmpty(error))
					                                                  {
					                                                  err_msg = error;
					                                                  return;
				                                                  }
				                                                  atlases[i] = (loaded as GameObject).GetComponent<UIAtlas>();
			                                                  }, name_ar[i]);
		}
		atlases[0] = m_item_atlas1;
		builder.SetColorAtlases(atlases);
		atlasDesc.item_atlases = director.Create(builder);
		
		name_ar = new[]{
			Module.gwl<string>(4116314397u)
		};
		count = name_ar.Length;
		atlases = new UIAtlas[count];
		for(int i = 0; i < count; ++i)
		{
			yield return AssetBundleManager.LoadResourceStart(delegate(string error, UnityEngine.Object loaded)
			                                                  {
				                                                  if(!string.IsNullOrEmpty(error))
					                                                  {
					                                                  err_msg = error;
					                                                  return;
				                                                  }
				                                                  atlases[i] = (loaded as GameObject).GetComponent<UIAtlas>();
			                                                  }, name_ar[i]);
		}
		builder.SetColorAtlases(atlases);
		atlasDesc.eotion_atlases = director.Create(builder);
		
		name_ar = new[]{
			Module.gwo<string>(1248037473u),
			Module.gwo<string>(426989909u),
			Module.gwn<string>(3442602387u),
			Module.gwo<string>(2719570148u),
			Module.gwn<string>(1447130818u),
			Module.gwn<string>(3581680918u),
			Module.gwo<string>(2843400103u),
			Module.gwn<string>(1621819496u),
			Module.gwo<string>(1106440237u),
			Module.gwp<string>(3167791061u),
			Module.gwo<string>(3856976627u),
			Module.gwo<string>(3301356254u)
		};
		count = name_ar.Length;
		atlases = new UIAtlas[count];
		endedDlCount = 0;
		// These loads are all started at once rather than yielded one by one; completion is
		// counted through endedDlCount.
		for(int i = 0; i < count; ++i)
		{
			AsyncResourceLoadTask((string errMsg, UnityEngine.Object resources, int index) =>
			                      {
				                      if(!string.IsNullOrEmpty(errMsg))
					                      {
					                      err_msg = errMsg;
					                      endedDlCount++;
					                      return;
				                      }
				                      atlases[index] = (resources as GameObject).GetComponent<UIAtlas>();
				                      endedDlCount++;
			                      }, i, name_ar[i]);
		}
		// Wait until all twelve loads have reported; loads that fail also bump endedDlCount, so a
		// failure does not spin forever.
		while (endedDlCount < count)
		{
			yield return null;
		}
		builder.SetColorAtlases(atlases);
		atlasDesc.skill_atlases = director.Create(builder);
		// The novice atlas is the first pair of the skill set. The creator atlas is taken straight
		// from loaded slot 5, so moving entries in name_ar changes both.
		atlasDesc.novice_atlas1 = atlasDesc.skill_atlases.GetPear(0);
		atlasDesc.creater_atlas1 = atlases[5];
		
		// The renewal set has only the serialized atlas, with a null second slot.
		atlases = new UIAtlas[] { m_renewal_ui_atlas, null };
		builder.SetColorAtlases(atlases);
		atlasDesc.renewal_ui_atlases = director.Create(builder);
		
		atlasDesc.grayscaleShader = m_grayscale_shader_transparent;
		atlasDesc.atlasParent = atlas_holder;
		// Called only after every set is in atlasDesc, so AtlasResources receives the complete
		// description at once.
		atmgr.Initialize(atlasDesc);
		
		yield return GameSystem.SetupRenewalResource((string error)=>{
		                                             	if(!string.IsNullOrEmpty(error))
			                                             	err_msg = error;
		                                             });
		dst(err_msg);
		// Destroys this loader after reporting; the atlas holder stays alive through
		// DontDestroyOnLoad.
		Destroy(gameObject);
	}
}
