/*
 * Plays UI sound effects as one-shots on a single 2D AudioSource owned by the last instance to run
 * Awake. Static PlaySound maps a SoundType to a resource path through a lazily filled table. The
 * instance then loads the clip through SoundManager and plays it at the configured UI volume.
 * LoadSystem2DSound loads every mapped clip ahead of use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UISoundManager : MonoBehaviour
{
	private static CompactDictionary<UISoundManager.SoundType,string> _resourcePathDic = null;

	private static CompactDictionary<UISoundManager.SoundType,string> resourcePathDic{
		get {
			if(_resourcePathDic == null) {
				// Filled on first access only; SoundType values without an entry here, such as
				// MenuOpen or Gacha, make PlaySound return false.
				_resourcePathDic = new CompactDictionary<UISoundManager.SoundType, string> (27);
				_resourcePathDic[UISoundManager.SoundType.Yes] 				= "SE/070_決定";
				_resourcePathDic[UISoundManager.SoundType.No] 				= "2DModule/001_キャンセル";
				_resourcePathDic[UISoundManager.SoundType.Title] 				= "2DSE/001_タイトル";
				_resourcePathDic[UISoundManager.SoundType.Login] 				= "2DModule/004_ログイン";
				_resourcePathDic[UISoundManager.SoundType.MenuSelect] 		= "2DModule/019_汎用IN選択時";
				_resourcePathDic[UISoundManager.SoundType.SendChat] 			= "2DModule/022_チャット送信";
				_resourcePathDic[UISoundManager.SoundType.NpcText] 			= "2DModule/033_決定";
				_resourcePathDic[UISoundManager.SoundType.Buy] 				= "2DModule/040_購入_売却OK";
				_resourcePathDic[UISoundManager.SoundType.QuestOrder] 		= "2DModule/045_クエスト受注、報告";
				_resourcePathDic[UISoundManager.SoundType.QuestClear] 		= "2DModule/048_クリア";
				_resourcePathDic[UISoundManager.SoundType.LevelUp] 			= "SE/071_レベルアップ";
				_resourcePathDic[UISoundManager.SoundType.JobChange] 		= "SE/072_リンクウィンドウ";
				_resourcePathDic[UISoundManager.SoundType.SatusUp] 			= "SE/073_支配人気汎用エフェクト";
				_resourcePathDic[UISoundManager.SoundType.GuildeLine] 		= "SE/074_3択";
				_resourcePathDic[UISoundManager.SoundType.BuildUp] 			= "2DModule/079_施設作る";
				_resourcePathDic[UISoundManager.SoundType.SkillLearn] 		= "SE/079_スキル習得";
				_resourcePathDic[UISoundManager.SoundType.Equipment] 		= "SE/080_装備1";
				_resourcePathDic[UISoundManager.SoundType.Disarmament] 		= "2DModule/080_装備2-くっつく_外す";
				_resourcePathDic[UISoundManager.SoundType.Transport] 		= "2DModule/080_装備3-掃除機_転送機";
				_resourcePathDic[UISoundManager.SoundType.RareItem] 		= "2DModule/081_レア道具ゲット";
				_resourcePathDic[UISoundManager.SoundType.LoginBonus] 		= "2DModule/081_ログインボーナス";

			}

			return _resourcePathDic;
		}
	}

	// 各SEのalias名を作る
	public enum SoundType
	{
		Yes 				= 0,
		No 					= 1 ,
		Title			 	= 2 ,
		Login 				= 3 ,
		MenuOpen 			= 4 ,
		MenuClose 			= 5 ,
		MenuSelect 			= 6 ,
		MenuDrawer 			= 7 ,
		SendChat 			= 8 ,
		NpcText 			= 9 ,
		Buy 				= 10 ,
		QuestOrder 			= 11 ,
		QuestClear 			= 12 ,
		QuestResult 		= 13 ,
		LevelUp 			= 14 ,
		JobChange 			= 15 ,
		SatusUp 			= 16 ,
		GuildeLine 			= 17 ,
		Sparkle 			= 18 ,
		Gacha 				= 19,
		BuildUp				= 20,
		SkillLearn			= 21,
		Equipment			= 22,
		Disarmament			= 23,
		Transport			= 24,
		RareItem			= 25,
		LoginBonus			= 26,
		MAX_COUNT 			= 27
	}


    private static UISoundManager instance { get; set; }
	private UISoundConfig soundConfig { get { return GameSystem.inst.uiSoundConfig; } }
	private AudioSource audioSource { get; set; }
	public static bool isPlaying{
		// False when no instance exists or it has been destroyed.
		get { return instance && instance.audioSource.isPlaying; }
	}



	void Awake()
	{
		// A later instance replaces an earlier one as the target of every static call.
		instance = this;
		var buffer = gameObject.AddComponent<AudioSource>();
		// A spatial blend of 0 plays fully 2D, so volume does not depend on listener distance.
		buffer.spatialBlend = 0f; // UIが前提で2Dになります
		// 128 is the middle of Unity's 0–256 priority range.
		buffer.priority = 128;

		this.audioSource = buffer;
	}
	
	public static bool PlaySound(UISoundManager.SoundType type)
	{
		if (!resourcePathDic.ContainsKey(type)) {
			return false;
		}
		return PlaySound(UISoundManager.resourcePathDic[type]);
	}

	public static bool PlaySound(string soundPath)
	{
		// Returns false without playing when no live instance exists.
		return instance && instance.Play(soundPath);
	}

	private bool Play(string soundPath)
	{
		// Muting counts as success: callers get true though nothing plays.
		if (soundConfig.isMuteUi) {
			return true;
		}

		AudioClip buffer = SoundManager.LoadAudioClip(soundPath, false);

		if (buffer)
		{
			// PlayOneShot lets overlapping clicks layer rather than cut each other off.
			audioSource.PlayOneShot(buffer, soundConfig.uiVolume);
			return true;
		}
		return false;
	}




	/// <summary>
	/// Loads every clip in one frame: the loop has no intermediate yield, so the coroutine ends on
	/// its first step.
	/// </summary>
	public static System.Collections.IEnumerator LoadSystem2DSound(){
		foreach( var tmp in UISoundManager.resourcePathDic ){
			SoundManager.LoadAudioClip( tmp.Value , false );
		}

		yield break;
	}






}
