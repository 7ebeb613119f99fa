/*
 * Loads a UI effect prefab from Resources and parents effects started through EffectManager under
 * its panel.
 */
using UnityEngine;
using System;

public class UIEffect : MonoBehaviour {

	[SerializeField]
	private UIPanel m_panel;

	public static UIEffect Create(){
		UIEffect result;
		// Create returns null when nothing loads from this path, so callers must check the result.
		UnityEngine.Object prefab = Resources.Load(ResourcesPaths.UI.PREFAB_UI_EFFECT);
		if (prefab != null) {
			result = (GameObject.Instantiate (prefab) as GameObject).GetComponent<UIEffect>();
		}else{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// 別IDのエフェクトを追加する
	/// </summary>
	/// <param name="dst">エフェクトの情報が返ってくる戻り先</param>
	/// <param name="effect_id">追加するエフェクトのID</param>
	/// <param name="stay_time">表示時間</param>
	/// <param name="start_time">同じ演出中で何秒経ってから表示</param>
	public void AddEffect(Action<EffectController> dst, string effect_id, float stay_time, float start_time){
		// Captured before the asynchronous callback so that a destroyed panel compares equal to
		// null and the callback then skips the effect; dst is not called in that case.
		GameObject game_object = m_panel.gameObject;
		EffectManager.StartEffect(
			(result)=>{
				if(game_object != null){
					result.transform.parent = m_panel.transform;
					result.transform.localPosition = Vector3.zero;
					CommonApiBase.SetLayer(result.transform, AvabelLayerMask.inst.UI_EFFECT);
					dst(result);
				}
			},
			effect_id,
			stay_time,
			start_time
		);
	}
}
