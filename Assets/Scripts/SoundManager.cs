/*
 * Plays looping background music through two AudioSources on an object that survives scene loads,
 * and spawns positioned sound effects from a prefab, keeping their controllers in a list. Awake
 * sets the static instance, adds the second AudioSource used as the outgoing track in cross-fades,
 * and loads the sound settings. Each Update first prunes finished effects, then advances any BGM
 * fade, then asks VoiceSoundManager to check its resources. BgmFadeIn, BgmCrossFade and BgmFadeOut
 * set the shared fade fields and m_BgmState, and BgmUpdate reads them to set volumes and end the
 * fade. Clips are cached by name in GlobalResources.audioClip, which every load path checks before
 * loading from an asset bundle and fills afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Setting this replaces the primary source used by every BGM method and by
	/// OnBgmSettingChanged; m_BgmAudioSource2 is not affected.
	/// </summary>
	public AudioSource BgmAudioSource
	{
		get { return m_BgmAudioSource; }
		set { m_BgmAudioSource = value; }
	}
	public SoundConfig soundConfig { get; private set; }
	public Transform audioListenerTransform { get; set; }
	/// <summary>
	/// Assigned in Awake, so the most recently awoken instance is the one returned.
	/// </summary>
	public static SoundManager inst { get; private set; }

	//================================
	// プライベート変数.
	//================================

	private readonly int MAX_SE_NUM = 10;												// 同時に再生できるSEの最大数.
	/// <summary>
	/// AddSound counts the tracked controllers whose ClipName matches the new clip and refuses the
	/// new effect once that count reaches 3.
	/// </summary>
	private readonly int MAX_SOME_SE_NUM = 3;											// 同じSEを同時に再生できる最大数.
	/// <summary>
	/// Used as a world-space radius around audioListenerTransform and is also passed to CallSound.
	/// </summary>
	private readonly float MAX_SE_DISTANCE_HEAR = 25.0f;								// SEの聞こえる距離.
	/// <summary>
	/// Compared with clip names, not clip references, to detect a repeat of the current track.
	/// </summary>
	private string m_BgmCallingName = string.Empty;										// 現在流しているBGMの名前.
	private float m_BgmFadeStartTime;													// フェード開始時間.
	private float m_BgmFadeTime;														// フェードに要する時間.
	/// <summary>
	/// In Wait and Playing, BgmUpdate leaves both volumes alone.
	/// </summary>
	private BgmState m_BgmState;														// フェードの種類.
	private GameObject m_AudioSourcePrefab;												// オーディオソースオブジェクトプレハブ.
	private List<SoundController> m_SoundCtrlList;
	private AudioSource	m_BgmAudioSource;												// BGM.
	/// <summary>
	/// Holds the outgoing track while a cross-fade runs and is stopped and cleared when the fade
	/// ends.
	/// </summary>
	private AudioSource	m_BgmAudioSource2;												// BGM クロスフェード処理で使う.

	//================================
	// 列挙体.
	//================================

	private enum BgmState : byte
	{
		Wait,                                                   // 待機状態.
		FadeIn,													// フェードイン.
		FadeOut,												// フェードアウト.
		Playing,                                                // 再生中.
	}

	/// <summary>
	/// 起動.
	/// シーンを跨いで存在します。
	/// </summary>
	private void Awake()
	{
		inst = this;

		// オーディオソースプレハブ取得.
		m_AudioSourcePrefab = (GameObject)Resources.Load(GlobalDefine.SOUND_SOURCE_PREFAB);
		DontDestroyOnLoad(gameObject);
		// The primary source is the AudioSource already on this object; the second is added here,
		// so the object ends up with two.
		m_BgmAudioSource = gameObject.GetComponent<AudioSource>();
		m_BgmAudioSource2 = gameObject.AddComponent<AudioSource>();

		// リストに追加.
		m_SoundCtrlList = new List<SoundController>();

		// サウンド設定の作成.
		soundConfig = new SoundConfig();
		// The handler is attached before Load, so any change notification raised while loading
		// reaches OnBgmSettingChanged.
		soundConfig.bgmDataChanged += OnBgmSettingChanged;
		soundConfig.Load();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		// サウンドのアップデート.
		SoundUpdate();
		// クロスフェードのアップデート.
		BgmUpdate();

		// ボイスのためのリソースチェック.
		VoiceSoundManager.DeleteResourceCheck();
	}

	/// <summary>
	/// リスナーの消去.
	/// </summary>
	public void MainCameraListenerDelete()
	{
		// Camera.main is null when no enabled camera is tagged MainCamera.
		if (Camera.main)
		{
			AudioListener l = Camera.main.GetComponent<AudioListener>();
			if(l)
			{
				Destroy(l);
			}
		}
	}

	/// <summary>
	/// BGM再生.
	/// </summary>
	/// <param name="clip">AudioClip</param>
	public void PlayBgm(AudioClip in_clip, bool same_clip_check)
	{
		// With a fade time of 0, BgmUpdate uses rate 1, so the volume jumps to bgmVolume on the
		// next Update.
		BgmFadeIn(0.0f, in_clip, same_clip_check);
	}
	/// <summary>
	/// フェードイン.
	/// </summary>
	/// <param name="in_fadeTime">フェードに要する時間.</param>
	/// <param name="in_clip">フェードイン対象音源.</param>
	public void BgmFadeIn(float in_fadeTime, AudioClip in_clip, bool same_clip_check)
	{

		if (in_clip == null)
		{
			return;
		}
		// The repeat check only applies while a clip is loaded, so after a completed fade-out the
		// same track can start again.
		if (same_clip_check && m_BgmAudioSource.clip != null)
		{
			if (in_clip.name == m_BgmCallingName)
			{
				return;
			}
		}
		m_BgmAudioSource.time = 0;
		PlayBgm(in_clip);
		// PlayBgm sets the state to Playing, so the volume is zeroed and FadeIn is set afterwards
		// to make the track rise from silence.
		m_BgmAudioSource.volume = 0.0f;
		m_BgmFadeTime = in_fadeTime;
		m_BgmFadeStartTime = Time.time;
		m_BgmState = BgmState.FadeIn;
	}
	/// <summary>
	/// BGMクロスフェード.
	/// </summary>
	/// <param name="resource_path">BGMのリソースパス.</param>
	public void BgmCrossFade(string resource_path)
	{
		// The loaded asset is expected to be a GameObject with an AudioSource; errorText is
		// ignored, and a null asset leaves the music unchanged.
		AssetBundleManager.LoadResourceStart((string errorText, Object asset) => {
			if (asset != null)
			{
				AudioClip clip = (asset as GameObject).GetComponent<AudioSource>().clip;
				BgmCrossFade(1.0f, clip);
			}

		} , resource_path, AssetBundleManager.UnloadTiming.FewSecondsLater);
	}
	public void BgmCrossFade(AudioClip clip)
	{
		BgmCrossFade(1.0f, clip);
	}
	/// <summary>
	/// 現在のBGMをBGM2に引き継いでフェードアウトさせ、新しいBGMをフェードインさせます。
	/// </summary>
	/// <param name="in_fadeTime">フェードに要する時間.</param>
	/// <param name="in_clip">フェードイン対象音源.</param>
	public void BgmCrossFade(float in_fadeTime, AudioClip in_clip)
	{
		if (in_clip == null)
		{
			return;
		}
		// When the name matches the current track, nothing changes and the current music keeps
		// playing.
		if(m_BgmCallingName != in_clip.name)
		{
			// 現在のBGMをBGM2に引き継ぐ.
			m_BgmAudioSource2.clip = m_BgmAudioSource.clip;
			// Copying the playback time makes the outgoing track continue seamlessly on BGM2.
			m_BgmAudioSource2.time = m_BgmAudioSource.time;
			m_BgmAudioSource2.loop = true;

			// BGM2の音量を最大に.
			m_BgmAudioSource2.volume = 1.0f;
			m_BgmAudioSource2.Play();

			// 次のBGMを再生.
			PlayBgm(in_clip);
			// BGM1の音量をゼロに.
			m_BgmAudioSource.volume = 0.0f;
			// フェード用数値設定.
			m_BgmFadeTime = in_fadeTime;
			m_BgmFadeStartTime = Time.time;
			m_BgmState = BgmState.FadeIn;
		}
	}

	/// <summary>
	/// BGMフェードアウト.
	/// </summary>
	/// <param name="in_fadeTime">フェードに要する時間.</param>
	public void BgmFadeOut(float in_fadeTime)
	{
		// Nothing stops here; BgmUpdate lowers both sources and stops them once in_fadeTime has
		// passed.
		m_BgmFadeTime = in_fadeTime;
		m_BgmFadeStartTime = Time.time;
		m_BgmState = BgmState.FadeOut;
	}

	/// <summary>
	/// BGM再生.
	/// </summary>
	/// <param name="in_clip">再生する音源.</param>
	public void PlayBgm(AudioClip in_clip)
	{
		m_BgmAudioSource.clip = in_clip;
		m_BgmAudioSource.loop = true;
		m_BgmAudioSource.Play();
		m_BgmCallingName = in_clip.name;
		// Playing stops BgmUpdate from touching the volume, so a direct call keeps whatever volume
		// the source already had.
		m_BgmState = BgmState.Playing;
	}

	public void BgmTimeSet(float time)
    {
		if (m_BgmAudioSource.clip == null)
        {
			return;
        }
		// Only times from 0 up to, but not including, the clip length are applied; larger values
		// are ignored.
		if(m_BgmAudioSource.clip.length <= time)
        {
			return;
        }
		m_BgmAudioSource.time = time;
	}

	/// <summary>
	/// クロスフェード更新.
	/// </summary>
	private void BgmUpdate()
	{
		// フェードが動作中かどうか.
		if (m_BgmState != BgmState.Wait && m_BgmState != BgmState.Playing)
		{
			// フェードを行っていた時間を、フェードに要する時間で除算する.
			// 経過が 0 ⇒ 1:
			float rate = 1.0f;
			if (m_BgmFadeTime > 0)
			{
				// Example: a 2 second fade started at time 10 gives rate 0.5 at time 11, so during
				// FadeIn both sources play at half of bgmVolume.
				rate = Mathf.Clamp01((Time.time - m_BgmFadeStartTime) / m_BgmFadeTime);
			}

			// BGM のクロスフェード.
			if (m_BgmState == BgmState.FadeOut)
			{
				// BGM の音量.
				m_BgmAudioSource.volume = soundConfig.bgmVolume * (1.0f - rate);
				// Min prevents BGM2 from getting louder if it was already quieter than the fading
				// level.
				m_BgmAudioSource2.volume = Mathf.Min(m_BgmAudioSource2.volume, soundConfig.bgmVolume * (1.0f - rate));
			}
			else if (m_BgmState == BgmState.FadeIn)
			{
				m_BgmAudioSource.volume = soundConfig.bgmVolume * rate;
				if (m_BgmAudioSource2 != null)
				{
					m_BgmAudioSource2.volume = soundConfig.bgmVolume * (1.0f - rate);
				}
			}

			// The test is a strict greater-than, so a zero-length fade finishes on the first frame
			// after the one that started it.
			if (Time.time > m_BgmFadeStartTime + m_BgmFadeTime)
			{
				if (m_BgmState == BgmState.FadeIn)
				{
					// フェードイン完了: 前のBGMを停止.
					m_BgmState = BgmState.Playing;
					// The new track keeps playing at bgmVolume, and the outgoing track is stopped
					// and released.
					m_BgmAudioSource2.Stop();
					m_BgmAudioSource2.clip = null;
				}
				else
				{
					// フェードアウト完了: BGMを停止.
					m_BgmState = BgmState.Wait;
					m_BgmAudioSource.Stop();
					m_BgmAudioSource.clip = null;
					m_BgmAudioSource2.Stop();
					m_BgmAudioSource2.clip = null;
					// Clearing the name lets the same clip pass the repeat checks again.
					m_BgmCallingName = string.Empty;
				}
			}
		}
	}

	/// <summary>
	/// BGMの設定値が変更になった通知を受け取る.
	/// </summary>
	private void OnBgmSettingChanged(bool isMute, float volume)
	{
		if(m_BgmAudioSource == null)
		{
			return;
		}

		// This overrides a running fade only until the next BgmUpdate writes the volume again.
		m_BgmAudioSource.volume = volume;
		m_BgmAudioSource.mute = isMute;
	}
    //! SEのみ使用されているので、SEのみ.
    // サウンドコントローラへ追加.
	public void AddSound(System.Action<SoundController> dst, string clip_name, Vector3 position, float delay)
    {
		// These early returns never invoke dst, so the caller gets no callback at all.
		if (NetManager.inst == null || !NetManager.inst.isLogin)
		{
			return;
		}
		if (soundConfig.isMuteSe)
		{
			return;
		}
		if (audioListenerTransform == null)
		{
			return;
		}

		// The callback runs immediately for a cached clip, or later when the bundle load
		// completes.
		LoadAudioClip(
			(result) => {
				AudioClip clip = result;
				if (clip == null)
				{
					// A failed load also returns without invoking dst.
					return;
				}
				// オーディオソースコントローラ上限.
				if (m_SoundCtrlList.Count > MAX_SE_NUM)
				{
					// 処理しない.
					clip = null;
					// The check here is a strict greater-than, so an effect is still accepted when
					// the list already holds exactly 10; dst receives null.
					dst.Invoke(null);
					return;
				}

				// 同じオーディオソースが多重再生していないか.
				int find = 0;
				foreach (var ctrl in m_SoundCtrlList)
				{
					if (ctrl == null)
					{
						continue;
					}
					try
					{
						// 同じクリップがMAX_SOME_SE_NUM以上再生中なら処理しない.
						if (ctrl.ClipName == clip.name) find++;
					}
					catch
					{
						// An exception while reading ClipName ends the count early, and the count
						// so far is used.
						break;
					}
				}
				if (find >= MAX_SOME_SE_NUM)
				{
					// 処理しない.
					clip = null;
					dst.Invoke(null);
					return;
				}

				// 音源がリスナーの指定距離内か.
				Vector3 diff = audioListenerTransform.position - position;
				// Squared lengths are compared (625 for a 25 radius), which avoids a square root;
				// out-of-range sounds return without invoking dst, unlike the limit refusals
				// above.
				if (diff.sqrMagnitude > MAX_SE_DISTANCE_HEAR * MAX_SE_DISTANCE_HEAR)
				{
					// 処理しない.
					clip = null;
					return;
				}

				// オーディオソース作成.
				GameObject sourceObject = Instantiate(m_AudioSourcePrefab);
				SoundController newCtrl = sourceObject.GetComponent<SoundController>();
				newCtrl.CallSound(clip, position, delay, soundConfig.seVolume, MAX_SE_DISTANCE_HEAR);
				m_SoundCtrlList.Add(newCtrl);
				// The controller stays in the list until SoundUpdate sees IsSePlaying is false.
				dst.Invoke(newCtrl);
			}, clip_name);
	}

	//! SEのみ記載.
	// オーディオSE追加.
	public GameObject AddSound(string clip_name, Vector3 pos, float delay, bool _b_sync_resload)
    {
		if (NetManager.inst == null || !NetManager.inst.isLogin)
		{
			return null;
		}
		// This overload loads the clip before the mute and listener checks, and it gets null
		// unless the clip is cached or the synchronous flag is set.
		AudioClip clip = LoadAudioClip(clip_name, _b_sync_resload);
		if(clip == null)
        {
			return null;
        }
		if (soundConfig.isMuteSe)
		{
			return null;
		}
		if (audioListenerTransform == null)
		{
			return null;
		}
		// オーディオソースコントローラ上限.
		if (m_SoundCtrlList.Count >= MAX_SE_NUM)
		{
			// 処理しない.
			return null;
		}

		// 同じオーディオソースが多重再生していないか.
		int find = 0;
		foreach (SoundController ctrl in m_SoundCtrlList)
		{
			if (ctrl == null)
			{
				continue;
			}
			try
			{
				// 同じクリップがMAX_SOME_SE_NUM以上再生中なら処理しない.
				if (ctrl.ClipName == clip.name) find++;
			}
			catch
			{
				// Here an exception aborts the whole call instead of ending the count.
				return null;
			}
		}
		if (find >= MAX_SOME_SE_NUM)
		{
			// 処理しない.
			return null;
		}

		// 音源がリスナーの指定距離内か.
		Vector3 pos2 = audioListenerTransform.position;
		float distance = Vector3.Distance(pos2, pos);
		// This is the same 25-unit radius test, done with a real distance.
		if (distance > MAX_SE_DISTANCE_HEAR)
		{
			// 処理しない.
			return null;
		}

		// オーディオソース作成.
		GameObject sourceObject = Instantiate(m_AudioSourcePrefab);
		SoundController newCtrl = sourceObject.GetComponent<SoundController>();
		newCtrl.CallSound(clip, pos, delay, soundConfig.seVolume, MAX_SE_DISTANCE_HEAR);
		m_SoundCtrlList.Add(newCtrl);

		return sourceObject;
	}

	private void LoadAudioClip(System.Action<AudioClip> dst, string clip_name)
	{
		GlobalResources gr = GlobalResources.GLOBAL_RESOURCES;
		// A cached clip is delivered to dst synchronously.
		if (gr.audioClip.ContainsKey(clip_name))
		{
			dst(gr.audioClip[clip_name]);
			return;
		}
		if (clip_name.Length <= 0)
		{
			return;
		}

		AssetBundleManager.LoadResourceStart((error_message, resource) => {
			if (resource != null)
			{
				GameObject prefab = resource as GameObject;
				AudioClip clip = prefab.GetComponent<AudioSource>().clip;
				dst(clip);
				// This is checked again because another load of the same name may have cached the
				// clip in the meantime.
				if (!gr.audioClip.ContainsKey(clip_name))
				{
					gr.audioClip.Add(clip_name, clip);
				}
				return;
			}
			dst(null);
		}, clip_name);
	}
	public static AudioClip LoadAudioClip(string clip_name, bool _b_sync_resload)
	{
		GlobalResources gr = GlobalResources.GLOBAL_RESOURCES;
		if (gr.audioClip.ContainsKey(clip_name))
		{
			return gr.audioClip[clip_name];
		}
		if (clip_name.Length <= 0)
		{
			return null;
		}
		GameObject loadedObject = AssetBundleManager.LoadResourceCR(clip_name,AssetBundleManager.UnloadTiming.FewSecondsLater, (_obj) => {
			GameObject asset_object = _obj as GameObject;
			if (asset_object != null)
			{
				AudioClip clip = asset_object.GetComponent<AudioSource>().clip;
				if (!gr.audioClip.ContainsKey(clip_name))
				{
					gr.audioClip.Add(clip_name, clip);
				}
			}
		}) as GameObject;

		if (loadedObject != null)
		{
			// Without the flag, the returned object's clip is discarded and null is returned; the
			// clip only reaches callers through the cache that the callback fills.
			if(_b_sync_resload)
			{
				AudioClip clip = loadedObject.GetComponent<AudioSource>().clip;
				gr.audioClip.Add(clip_name, clip);
				return clip;
			}
		}

		return null;
	}
	/// <summary>
	/// AudioClipをロードし、終わったらコールバック
	/// </summary>
	/// <returns>The audio clip async.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="clip_name">Clip name.</param>
	public static IEnumerator LoadAudioClipAsync(System.Action<string, AudioClip> obj, string clip_name, AssetBundleManager.LOAD_PRIORITY priority = AssetBundleManager.LOAD_PRIORITY.NORMAL)
	{
		GlobalResources gr = GlobalResources.GLOBAL_RESOURCES;
		if (gr.audioClip.TryGetValue(clip_name, out AudioClip clip))
		{
			if (obj != null)
			{
				// A cache hit reports a null error string.
				obj.Invoke(null, clip);
			}
			yield break;
		}

		if (string.IsNullOrEmpty(clip_name))
		{
			// エラー
			if (obj != null)
			{
				obj.Invoke(null, null);
			}
			yield break;
		}
		string errorString = null;
		AudioClip loadClip = null;

		// The coroutine waits for the load task, whose callback stores its results in the locals
		// above.
		yield return AssetBundleManager.inst.loadResourceTask((errStr, gameObj) => {
			errorString = errStr;
			if (gameObj)
			{
				loadClip = ((GameObject)gameObj).GetComponent<AudioSource>().clip;
			}
		}, clip_name, AssetBundleManager.UnloadTiming.FewSecondsLater, false, priority);
		
		if (loadClip == null)
		{
			// エラー
			if (obj != null)
			{
				obj.Invoke(errorString, null);
			}
			yield break;
		}

		if (GlobalResources.GLOBAL_RESOURCES.audioClip.ContainsKey(clip_name) == false)
		{
			GlobalResources.GLOBAL_RESOURCES.audioClip.Add(clip_name, loadClip);
		}

		if (obj != null)
		{
			obj.Invoke(errorString, loadClip);
		}
	}
	/// <summary>
	/// サウンドの経過時間チェック.
	/// </summary>
	private void SoundUpdate()
    {
		if (m_SoundCtrlList.Count <= 0)
		{
			return;
		}

		// Walking backwards keeps removals from shifting the entries that have not been visited
		// yet.
		int i = m_SoundCtrlList.Count - 1;

		for (; i >= 0; i--)
		{
			// Destroyed controllers compare equal to null through Unity's overload and are removed
			// without calling Destroy.
			if (m_SoundCtrlList[i] == null)
			{
				m_SoundCtrlList.Remove(m_SoundCtrlList[i]);
				continue;
			}

			if (m_SoundCtrlList[i].IsSePlaying == false)
			{
				Destroy(m_SoundCtrlList[i].gameObject);
				m_SoundCtrlList.Remove(m_SoundCtrlList[i]);
				continue;
			}
		}
	}
}
