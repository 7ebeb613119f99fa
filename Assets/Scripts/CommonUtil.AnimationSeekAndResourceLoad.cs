/*
 * Static helpers that map dual-weapon combinations to an equip code, jump Animation and
 * AudioSource playback to a time or to the end, load several assets into one dictionary, end the
 * app after a fade or an error dialog, and fetch one field from a web API. The coroutines here
 * pass their results only through the given callback, once they finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class CommonUtil : CommonApiBase
{
	public static byte GetCheckEquipType(byte rightEquipType, SkillItemElement.DualWeaponType dualType)
	{
		// Each listed dual type returns its own fixed code from 151 to 160 and ignores
		// rightEquipType; any other type falls through and returns rightEquipType unchanged.
		switch (dualType)
		{
		case SkillItemElement.DualWeaponType.DualColtAndSword:	return 151;
		case SkillItemElement.DualWeaponType.DualDaggerAndShield:	return 152;
		case SkillItemElement.DualWeaponType.DualDaggerAndSword:	return 153;
		case SkillItemElement.DualWeaponType.DualGrenAndSword:	return 154;
		case SkillItemElement.DualWeaponType.DualGrenAndShield:	return 155;
		case SkillItemElement.DualWeaponType.DualHandgunAndShield:	return 156;
		case SkillItemElement.DualWeaponType.DualShurikenAndShield:	return 157;
		case SkillItemElement.DualWeaponType.DualLanceAndShield:	return 158;
		case SkillItemElement.DualWeaponType.DualSwordAndXbow:	return 159;
		case SkillItemElement.DualWeaponType.DualValinsAndMagic:	return 160;
		}

		return rightEquipType;
	}
	
	public static void SeekToAnimations(Animation[] components, float? time = null)
	{
		// A null array counts as length zero, so nothing is seeked.
		for (int cnt = 0; (cnt < ((components == null) ? (0) : (components.Length))); cnt++)
		{
			SeekToAnimation(components[cnt], time);
		}
	}

	public static void SeekToAnimation(Animation component, float? time = null)
	{
		if ((!component))
		{
			return;
		}
		AnimationState state = default(AnimationState);
		// Only states that are playing are moved; with time null, a clip of length 2.0 jumps to
		// 2.0, its end.
		foreach (AnimationState tmp in component)
		{
			state = (tmp as AnimationState);
			if ((component.IsPlaying(state.name)))
			{
				state.time = ((time == null) ? (state.length) : (time.Value));
			}
		}
	}

	public static void SeekToAudioSource(AudioSource component, float? time = null)
	{
		if ((!component))
		{
			return;
		}
		// A null time seeks to the clip's full length, which is its end.
		component.time = ((time == null) ? (component.clip.length) : (time.Value));
	}

	public static IEnumerator LoadResourceAll(string[] pathS, Action<CompactDictionary<string, UnityEngine.Object>> dst)
	{
		CompactDictionary<string, UnityEngine.Object> ret = new CompactDictionary<string, UnityEngine.Object>();
		
		foreach (string path in pathS)
		{
			UnityEngine.Object loaded;
			// A path repeated in pathS is loaded only once, but it still advances progress below.
			if (!ret.TryGetValue(path, out loaded))
			{
				// The delegate stores the asset under this path, and the yield waits for that load
				// to finish before the next path starts.
				yield return AssetBundleManager.inst.StartCoroutine(AssetBundleManager.inst.loadResourceTask(delegate(string loadedPath, UnityEngine.Object asset){ ret.Add(path, asset);}, path, AssetBundleManager.UnloadTiming.SceneLoad, true, AssetBundleManager.LOAD_PRIORITY.NORMAL));
			}
			NetManager.inst.progress_current++;
		}

		dst(ret);
	}

	public static IEnumerator NewGameFadeOut()
	{
		CleanCache();
		
		SoundManager.inst.BgmFadeOut(2f);
		FadeView.inst.StartFadeOut(1.5f);
		
		// Waits one frame at a time for the screen fade to finish before quitting.
		while(FadeView.inst.IsFadeout)
			yield return null;
		
		Application.Quit();
	}

	public static IEnumerator ErrorApplicationEnd(string msg, string err_text)
	{
		string text = StringTable.SystemUI4 + Module.gwn<string>(526549487u) + msg;
		// The raw error text is added only when debug logging is on, so players otherwise see only
		// msg between the system strings.
		if (GameSystemBase.EnableDebugLog)
			text = text + Module.gwl<string>(2839202155u) + err_text;
		text = text + Module.gwn<string>(3238958533u) + StringTable.SystemUI5;

		// Confirming the message box quits the application.
		var mb = CommonApiBase.MessageBoxTask(() => { Application.Quit();}, string.Empty, text, true);
		
		yield return CommonUtilBase.StartCoroutine(mb);
	}

	// WebAPIリクエスト用共通テンプレート
	public static IEnumerator WebRequest(MonoBehaviour parent, Action<string> dst)
	{
		string param = WWWUtil.GetWebAPIRequestParamBase();
		string str = null;
		string error = null;
		string text = null;
		
		// When offline, no request is sent, so text stays null and dst receives null.
		if (!AvabelSetting.Instance.IsOffline)
		{
			yield return parent.StartCoroutine(WWWUtil.WebAPIRequestTask(delegate(string _text, string _error, string _status){ text = _text; error = _error;}, GameConstants.WebAPIHttpHost, Module.gwn<string>(2439480397u), param, parent, 0, 5f));
		}

		// The JSON is parsed only for a response with no error; if the field is missing, str also
		// stays null.
		if (!(text == null || error != null))
		{
			JSONObject jsonTable = new JSONObject(text);
			JSONObject jsonField = jsonTable.GetField(Module.gwo<string>(169531805u));
			
			if (jsonField != null)
			{
				str = jsonField.str;
			}
		}

		dst(str);
	}
}
