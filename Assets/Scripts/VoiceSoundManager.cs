/*
 * Keeps a single shared cache of loaded voice clips and a pool of positioned AudioSources, and
 * plays voices for characters subject to mute, volume, listener-limit and earshot settings.
 * Downloads put entries into the cache through _LoadVoice, keyed by file name without extension
 * and tagged with a pack id and a deletion rule. _Play looks a key up in that cache; on a miss it
 * starts a re-download that plays once the clip arrives. The pool in m_PlayList is shared by every
 * playback, idle sources are reused, and expired short-lived cache entries are dropped by the
 * throttled _DeleteResourceCheck.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Globalization;

/// <summary>
/// ボイスを再生する
/// </summary>
public class VoiceSoundManager
{
    /// <summary>
    /// Deletion rule for a cache entry: NONE stays until unloaded explicitly, SHORT is removed by
    /// _DeleteResourceCheck once its lifeTime has passed, and LONG is not matched by that removal
    /// so it also stays until unloaded.
    /// </summary>
    public enum DELETE_TYPE
    {
        NONE = 0,
        SHORT,
        LONG,
    }

    /// <summary>
    /// A cached voice: the loaded AudioSource whose clip is copied into pooled sources, plus its
    /// expiry, deletion rule, lookup key, owning pack and default playback delay. Being a struct,
    /// edits to an element of m_Resource must be written back into the list to persist.
    /// </summary>
    public struct ResourceData
    {
        public AudioSource source;
        public DateTime lifeTime;
        public DELETE_TYPE deleteType;
        public string key;
        public string packId;
        public float delay;

        public ResourceData(AudioSource _source, DateTime _lifetime, DELETE_TYPE _deleteType, string _key, string _packId, float _delay)
        {
            source = _source;
            lifeTime = _lifetime;
            deleteType = _deleteType;
            key = _key;
            packId = _packId;
            delay = _delay;
        }
    }

    public struct PlayData
    {
        public GameObject gameObject;
        public AudioSource source;
        public int characterId;

        /// <summary>
        /// Creates a new child GameObject under the given transform with its own AudioSource, so
        /// each pooled entry owns one speaker that can be placed independently.
        /// </summary>
        public PlayData(Transform transform, int _characterID)
        {
            gameObject = new GameObject();
            gameObject.transform.parent = transform;
            source = gameObject.AddComponent<AudioSource>();
            characterId = _characterID;
        }
    }

    /// <summary>
    /// Checked first by _Play, _PlayVoiceName, _PlayRandomVoiceName and _DownloadResourceCoroutine;
    /// when false they return without playing, choosing or downloading.
    /// </summary>
    private bool m_isAvailable;

    /// <summary>
    /// オブザベーションの番号ではない場合はこの値を直接設定する
    /// </summary>
    public const int EXCEPTION_PLAYER_NUMBER = -1;

    public const string NONE_VOICEPACK = "NONE_VOICE";

    private static VoiceSoundManager m_Instance = null;
    private static SoundManager m_SoundCtrl = null;
    /// <summary>
    /// Parent transform for every pooled speaker created in GetAudioSource.
    /// </summary>
    private GameObject m_VoiceObject;
    /// <summary>
    /// Pack ids seen by _LoadVoice; _Play matches their endings against a key prefix to choose
    /// where to re-download a missing voice.
    /// </summary>
    private List<string> m_LoadedPackId;
    /// <summary>
    /// The voice cache, searched linearly by key; _LoadVoice rejects a second entry with the same
    /// key.
    /// </summary>
    private List<ResourceData> m_Resource;
    /// <summary>
    /// Pooled speakers; an entry is reused whenever its source is not playing.
    /// </summary>
    private List<PlayData> m_PlayList;
    /// <summary>
    /// Next time _DeleteResourceCheck may sweep the cache; it moves forward by DELETE_INTERVAL
    /// seconds after each sweep.
    /// </summary>
    private DateTime m_DeleteCheckTime;
    /// <summary>
    /// Caps both concurrent playbacks and the number of pooled speakers in GetAudioSource.
    /// </summary>
    private int MAX_PLAY_COUNT = 50;
    /// <summary>
    /// Cache size below which new downloads are kept as NONE; downloads are refused once the cache
    /// holds more than this.
    /// </summary>
    private int MAX_RESOURCE_COUNT = 30;
    /// <summary>
    /// Seconds a SHORT entry lives after it is loaded or last played.
    /// </summary>
    private float DELETE_SHORT_TIME = 10.0f;
    private float DELETE_INTERVAL = 30.0f;
    /// <summary>
    /// Bits below the voice id that carry the delay in hundredths of a second in the network value.
    /// </summary>
    private byte DELAY_BITSHIFT = 7;
    /// <summary>
    /// Low seven bits set, value 127, used to pull the delay back out; only delays of 0 to 1.27
    /// seconds fit.
    /// </summary>
    private int MASKBIT = ((1 << 7) - 1);
    private float DOWNLOAD_TIMEOUT = 10.0f;
    private bool is_use_VoiceAccountList = false;
    /// <summary>
    /// Hearing distances in world units, indexed by the earshot setting cast to int, so that
    /// setting must be 0 to 3.
    /// </summary>
    private float[] earshotRanges =
    {
        3.0f,
        5.0f,
        10.0f,
        15.0f,
    };

    /// <summary>
    /// インスタンスの操作は一元で行う
    /// </summary>
    public static VoiceSoundManager GetInstance()
    {
        // Creates the shared instance on first use; every static wrapper goes through here.
        m_Instance = m_Instance ?? new VoiceSoundManager();
        return m_Instance;
    }

    /// <summary>
    /// 使えなかったら中断する
    /// </summary>
    public bool IsAvailable
    {
        get
        {
            return m_isAvailable;
        }
    }

    private VoiceConfig voiceConfig
    {
        get { return GameSystem.inst.voiceConfig; }
    }

    /// <summary>
    /// Set true only after the account voice list callback in SettingReleaseVoiceList has run.
    /// </summary>
    bool _isAlreadyGet = false;
    public bool isAlreadyGet
    {
        get { return _isAlreadyGet; }
    }

    public bool IS_USE_VOICEACCOUNTLIST
    {
        get { return is_use_VoiceAccountList; }
    }

    /// <summary>
    /// ボイスのロード
    /// </summary>
    /// <param name="resource">リソース</param>
    /// <param name="lifetime">ライフタイム</param>
    /// <param name="deleteType">ライフタイム中に削除可能かの判定</param>
    /// <param name="key">キー</param>
    /// <param name="delay">ディレイの有無</param>
    public static void LoadVoice(AudioSource resource, DateTime lifetime, DELETE_TYPE deleteType, string key, string packId, float delay = 0.0f)
    {
        GetInstance()._LoadVoice(resource, lifetime, deleteType, key, packId, delay);
    }
    /// <summary>
    /// Stores one loaded voice. The key is reduced to its file name without extension so a full
    /// path and a bare name match the same entry.
    /// </summary>
    private void _LoadVoice(AudioSource resource, DateTime lifetime, DELETE_TYPE deleteType, string key, string packId, float delay = 0.0f)
    {
        key = Path.GetFileNameWithoutExtension(key);
        for (int i = 0; i < m_Resource.Count; i++)
        {
            var Resource = m_Resource[i];
            if (Resource.key == key)
            {
                // 同じデータがあるのではじく
                return;
            }
        }
        // The pack id is recorded only when the key was new, since a duplicate key returns before
        // this point.
        if (!m_LoadedPackId.Contains(packId))
        {
            // パックが同じだったら入れない。
            m_LoadedPackId.Add(packId);
        }
        m_Resource.Add(new ResourceData(resource, lifetime, deleteType, key, packId, delay));
    }

    public static void UnLoadVoice(string key)
    {
        GetInstance()._UnLoadVoice(key);
    }
    /// <summary>
    /// Removes the first entry with the normalized key; _LoadVoice keeps keys unique, so at most
    /// one entry matches.
    /// </summary>
    private void _UnLoadVoice(string key)
    {
        key = Path.GetFileNameWithoutExtension(key);
        for (int i = 0; i < m_Resource.Count; i++)
        {
            var Resource = m_Resource[i];
            if (Resource.key == key)
            {
                m_Resource.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// 指定したパックを解放
    /// </summary>
    /// <param name="packId"></param>
    public static void UnLoadType(string packId)
    {
        GetInstance()._UnLoadType(packId);
    }
    private void _UnLoadType(string packId)
    {
        // Removes every entry of the pack; stepping i back keeps the element that slides into the
        // removed slot from being skipped.
        for (int i = 0; i < m_Resource.Count; i++)
        {
            var Resource = m_Resource[i];
            if (Resource.packId == packId)
            {
                m_Resource.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// 全てのボイスのロード解放
    /// </summary>
    public static void AllUnLoad()
    {
        // Empties the cache only; pooled speakers keep their assigned clips.
        GetInstance().m_Resource.Clear();
    }

    /// <summary>
    /// ボイスが再生中かどうかを返す
    /// </summary>
    /// <returns></returns>
    public static bool IsVoicePlaying(string key, int characterId)
    {
        return GetInstance()._IsVoicePlaying(key, characterId);
    }
    /// <summary>
    /// Matches on the speaker's object name, which _Play sets to the key before playing, and on the
    /// character that last used that speaker.
    /// </summary>
    private bool _IsVoicePlaying(string key, int characterId)
    {
        bool result = false;
        for (int i = 0; i < m_PlayList.Count; i++)
        {
            var playData = m_PlayList[i];
            if (playData.characterId == characterId)
            {
                if (m_PlayList[i].source.name == key && m_PlayList[i].source.isPlaying)
                {
                    result = true;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Sets volume on the cached source objects, not on the pooled speakers that actually play,
    /// whose volume _Play sets per call.
    /// </summary>
    public void SetVolume(float volume)
    {
        for (int i = 0; i < m_Resource.Count; i++)
        {
            var Resource = m_Resource[i];
            Resource.source.volume = volume;
        }
    }

    public void SetVolume(string packId, float volume)
    {
        for (int i = 0; i < m_Resource.Count; i++)
        {
            var Resource = m_Resource[i];
            if (Resource.packId == packId)
            {
                Resource.source.volume = volume;
            }
        }
    }

    /// <summary>
    /// 新規タスク取得。新規であればゲームオブジェクトを作る。
    /// </summary>
    /// <param name="resource">リソース</param>
    /// <param name="characterId"></param>
    /// <returns></returns>
    private AudioSource GetAudioSource(ResourceData resource, int characterId)
    {
        // A clip whose audio data has been unloaded is dropped from the cache and fetched again;
        // this call plays nothing and the caller gets null.
        if (resource.source.clip.loadState == AudioDataLoadState.Unloaded)
        {
            // 読み込みが外れているので取得し直す
            _UnLoadVoice(resource.key);

            // The two-argument ReDownload only reloads the clip; it does not replay the voice
            // afterwards.
            var task = ReDownload(resource.packId, resource.key);
            CommonUtilBase.StartCoroutine(task);
            return null;
        }

        var playCount = 0;
        var name = resource.source.clip.name;

        // 同じキャラクターが同じボイスを再生中でないか調べる
        for (int cnt = 0; cnt < m_PlayList.Count; cnt++)
        {
            // Only speakers currently playing count toward the limit, and a playing speaker with
            // the same character and clip name blocks a second overlapping start.
            if (m_PlayList[cnt].source.isPlaying)
            {
                if (characterId == m_PlayList[cnt].characterId && name == m_PlayList[cnt].source.clip.name)
                {
                    return null;
                }
                playCount++;
            }
        }

        // Blocks only when more than MAX_PLAY_COUNT are playing; with exactly 50 playing the
        // search for an idle speaker still runs.
        if (MAX_PLAY_COUNT < playCount)
        {
            // 同時再生数の上限
            return null;
        }

        // 再生していないオブジェクトを使い回す
        for (int i = 0; i < m_PlayList.Count; i++)
        {
            // The first idle speaker is reassigned; PlayData is a struct, so the copy is written
            // back to keep the new characterId in the list.
            if (!m_PlayList[i].source.isPlaying)
            {
                var data = m_PlayList[i];
                data.characterId = characterId;
                data.source.clip = resource.source.clip;
                m_PlayList[i] = data;
                return m_PlayList[i].source;
            }
        }

        // A new speaker is created only while the pool is smaller than MAX_PLAY_COUNT; with a full
        // pool and none idle, null is returned.
        if (m_PlayList.Count < MAX_PLAY_COUNT)
        {
            PlayData data = new PlayData(m_VoiceObject.transform, characterId);
            data.source.clip = resource.source.clip;
            m_PlayList.Add(data);
            return data.source;
        }
        return null;
    }

    /// <summary>
    /// 
    /// ボイス一覧データからランダムにボイスネームを発声させる
    /// 
    /// </summary>
    /// <param name="packId">パック指定</param>
    /// <returns>パック指定および音源保証状況から一覧より選ばれた音源名を返す</returns>
    public static string PlayVoiceName(string packId, string type)
    {
        return GetInstance()._PlayVoiceName(packId, type);
    }

    /// <summary>
    /// Returns null when unavailable and an empty string when any lookup fails, so callers must
    /// handle both.
    /// </summary>
    private string _PlayVoiceName(string packId, string type)
    {
        if (!m_isAvailable)
        {
            return null;
        }

        var VoiceSettingsData = GlobalResources.GLOBAL_RESOURCES.voiceSettingsData;
        if (VoiceSettingsData == null)
        {
            return string.Empty;
        }

        if (!VoiceSettingsData.CheckVoiceId(packId))
        {
            return string.Empty;
        }

        if (!VoiceSettingsData.CheckVoiceType(type))
        {
            return string.Empty;
        }

        var pack = VoiceSettingsData.FindPacks(packId);

        if (pack == null)
        {
            return string.Empty;
        }

        // Positions in pack whose voiceType equals type; later steps index pack through this list.
        List<int> index = new List<int>();
        // voiceTypeが一致すれば指定個所の要素を追記する
        for (var i = 0; i < pack.Length; i++)
        {
            var element = pack[i].Value;
            if (element.voiceType != type)
            {
                continue;
            }
            index.Add(i);
        }

        if (index.Count == 0)
        {
            return string.Empty;
        }

        // With one candidate the weighted draw is skipped and that entry's file path is returned.
        if (index.Count == 1)
        {
            return VoiceSettingsData.FindFilePath(packId, pack[index[0]].Value.voiceId);
        }

        // Builds running totals of the candidates' probability weights. With weights 10, 30 and 60
        // the bounds become 10, 40 and 100.
        int ave = 0;
        int count = index.Count;
        VoiceSettingsData.ProbabilityData[] bounds = new VoiceSettingsData.ProbabilityData[index.Count];
        for (var i = 0; i < count; i++)
        {
            // The stored probability is a running total, so bounds[i] is the upper bound of entry i
            // on the cumulative scale.
            var t = pack[index[i]].Value;
            ave += t.probability;
            bounds[i].probability = ave;
            bounds[i].excess = 0;
        }

        // Random.Range with int arguments excludes the upper value, so rand runs from 0 to ave
        // inclusive. With bounds 10, 40, 100, a draw of 25 fails the first test and selects the
        // second entry; a draw of 0 to 10 picks the first.
        var rand = UnityEngine.Random.Range(0, ave + 1);
        for (var i = 0; i < count; i++)
        {
            if (rand <= bounds[i].probability)
            {
                return VoiceSettingsData.FindFilePath(packId, pack[index[i]].Value.voiceId);
            }
        }
        // Reached only if no bound covers the draw, which the inclusive range above does not allow
        // when weights are non-negative.
        return string.Empty;
    }

    /// <summary>
    /// 
    /// ボイス一覧データからランダムにボイスネームを発声させる
    /// 
    /// </summary>
    /// <param name="packId">パック指定</param>
    /// <returns>パック指定および音源保証状況から一覧より選ばれた音源名を返す</returns>
    public static string PlayRandomVoiceName(string packId)
    {
        return GetInstance()._PlayRandomVoiceName(packId);
    }

    /// <summary>
    /// Unlike _PlayVoiceName, an unavailable manager returns an empty string here, and candidates
    /// come from voiceData rather than the settings data.
    /// </summary>
    private string _PlayRandomVoiceName(string packId)
    {
        if (!m_isAvailable)
        {
            return string.Empty;
        }

        var voiceData = GlobalResources.GLOBAL_RESOURCES.voiceData;
        var VoiceSettingsData = GlobalResources.GLOBAL_RESOURCES.voiceSettingsData;
        if (voiceData == null)
        {
            return string.Empty;
        }

        if (!VoiceSettingsData.CheckVoiceId(packId))
        {
            return string.Empty;
        }

        var pack = voiceData.FindPacks(packId);

        if (pack == null)
        {
            return string.Empty;
        }

        List<int> index = new List<int>();
        // ランダム対象であれば指定個所の要素を追記する
        for (var i = 0; i < pack.Length; i++)
        {
            // Only entries flagged random are candidates, and each has equal chance.
            var element = pack[i].Value;
            if (!element.random)
            {
                continue;
            }
            index.Add(i);
        }

        if (index.Count == 0)
        {
            return string.Empty;
        }

        // Picks an index from 0 to index.Count - 1 uniformly.
        var r = UnityEngine.Random.Range(0, index.Count);
        return voiceData.FindFilePath(packId, pack[index[r]].Value.voiceId, true);
    }
    /// <summary>
    /// ボイス番再生
    /// </summary>
    public static void SendVoiceInfo(string packid, string path, float delay)
    {
        GetInstance()._SendVoiceInfo(packid, path, delay);
    }
    /// <summary>
    /// Encodes voice id and delay into one int and sends it; ids of zero or below are not sent.
    /// </summary>
    private void _SendVoiceInfo(string packid, string path, float delay)
    {
        var voice_data = GlobalResources.GLOBAL_RESOURCES.voiceData;
        int voiceId = voice_data.GetVoiceId(packid, path);
        if (voiceId > 0)
        {
            // Example: voice id 5 with delay 0.5 gives 5 shifted by seven bits, 640, then OR 50,
            // so 690 is sent; _PlayOpc decodes 690 back to id 5 and 0.50 seconds.
            voiceId <<= DELAY_BITSHIFT;
            // Fractions below a hundredth of a second are truncated by the int cast.
            int work = (int)(delay * 100.0f);
            voiceId |= work;
            CommonApi.SendPlayVoice(voiceId);
        }
    }

    /// <summary>
    /// オブザベーション時の音声再生。選択した言語の「同意」を再生する。
    /// OPCボタン押下時/絵単独演出 のみ処理を行う。
    /// それ以外は呼ばれても処理は行わない。
    /// </summary>
    public static void PlayOpc(SeatNo seatNo, int voiceId)
    {
        CommonUtilBase.StartCoroutine(GetInstance()._PlayOpc(seatNo, voiceId));
    }

    /// <summary>
    /// オブザベーション時の音声再生。選択した言語の「同意」を再生する。
    /// OPCボタン押下時/絵単独演出 のみ処理を行う。
    /// それ以外は呼ばれても処理は行わない。
    /// </summary>
    public IEnumerator _PlayOpc(SeatNo seatNo, int voiceId)
    {
        // Each early exit stops the coroutine silently: no avatar, global mute, near-zero volume,
        // or an avatar that is not rendering.
        var avator = OPCManager.inst.GetOPCBySeatId(seatNo);
        if (avator == null)
        {
            yield break;
        }

        if (voiceConfig.isMuteVoice)
        {
            // 全体ミュート
            yield break;
        }

        if (Mathf.Abs(voiceConfig.voiceVolume) <= 0.001f)
        {
            //ボリュームが0なら実行しない
            yield break;
        }

        if (!avator.isRendering)
        {
            yield break;
        }

        string path = null;
        string packid = null;
        // Reverses _SendVoiceInfo: the low seven bits give hundredths of a second and the
        // remaining bits the voice id.
        int voiceIdInt = voiceId & MASKBIT;
        float voiceDelay = voiceIdInt / 100.0f;
        voiceId >>= DELAY_BITSHIFT;
        // path and packid stay null unless the lookup invokes the callback.
        GlobalResources.GLOBAL_RESOURCES.voiceData.GetVoicePathPackId(voiceId, (_path, _packid) =>
        {
            path = _path;
            packid = _packid;
        });

        // When the clip is not cached it is downloaded as a SHORT entry, and the coroutine waits
        // for that download before playing.
        if (!IsResourceCheck(path))
        {
            var task = _DownloadResourceCoroutine(path, packid, DELETE_TYPE.SHORT);
            yield return CommonUtilBase.StartCoroutine(task);
        }

        // The avatar is checked again because it may have been destroyed while the download was
        // awaited.
        if (avator != null)
        {
            // isDelaySet is true so the decoded delay is used, even when it is zero, instead of
            // the clip's stored delay.
            _Play(path, avator.fieldPlayer.playerNo, avator.transform.position, voiceDelay, isDelaySet: true);
        }
    }

    /// <summary>
    /// ボイスを再生する
    /// </summary>
    /// <param name="key">ボイスファイルのキー</param>
    /// <param name="characterId">キャラクターID</param>
    public static bool Play(string key, int characterId, Vector3 pos, float delay = 0f, bool isDelaySet = false)
    {
        return GetInstance()._Play(key, characterId, pos, delay, isDelaySet);
    }

    /// <summary>
    /// サンプル再生を行う
    /// </summary>
    public static bool Play_Sample(string key, int characterId, Vector3 pos, float delay = 0f, bool isDelaySet = false)
    {
        return GetInstance()._Play(key, characterId, pos, delay, isDelaySet, isSample:true);
    }

    /// <summary>
    /// 再生時のコールバック付き
    /// </summary>
    public static bool Play_CallBack(Action<AudioSource> res, string key, int characterId, Vector3 pos, float delay = 0f, bool isDelaySet = false, bool isSample = false)
    {
        return GetInstance()._Play(key, characterId, pos, delay, isDelaySet, isSample, res);
    }

    /// <summary>
    /// ボイスを再生する
    /// </summary>
    /// <param name="key">ボイスファイルのキー</param>
    /// <param name="characterId">キャラクターID</param>
    /// <param name="pos">ボイスを再生する距離</param>
    private bool _Play(string key, int characterId, Vector3 pos, float delay = 0f, bool isDelaySet = false, bool isSample = false, Action<AudioSource> res = null)
    {
        // Mute and zero volume stop normal playback but let samples through; samples are later
        // played at a fixed volume of 0.5.
        if (!m_isAvailable)
        {
            // ミュート状態なら実行しない
            return false;
        }

        if (voiceConfig.isMuteVoice)
        {
            // ミュート状態なら実行しない
            if (!isSample)
            {
                // 再生しない場合はfalse
                return false;
            }
        }
        else if (Mathf.Abs(voiceConfig.voiceVolume) <= 0.001f)
        {
            //ボリュームが0なら実行しない
            if (!isSample)
            {
                // 再生しない場合はfalse
                return false;
            }
        }

        bool isFound = false;
        int index = 0;
        // The key is normalized the same way as in _LoadVoice so paths and bare names match cache
        // keys.
        key = Path.GetFileNameWithoutExtension(key);
        if (string.IsNullOrEmpty(key))
        {
            return false;
        }

        for (int i = 0; i < m_Resource.Count; i++)
        {
            var Resource = m_Resource[i];
            if (Resource.key == key)
            {
                // 同じデータがあるのでそれを再生させる。
                index = i;
                isFound = true;
                break;
            }
        }

        // On a cache miss every loaded pack whose id ends with the key's first three text elements
        // starts a re-download that plays the voice when it arrives, and this call itself returns
        // false.
        if (!isFound)
        {
            // 読み込まれていないので、キーの先頭に合うパックから取得し直す
            string prefix = new StringInfo(key).SubstringByTextElements(0, 3);
            for (int i = 0; i < m_LoadedPackId.Count; i++)
            {
                if (m_LoadedPackId[i].EndsWith(prefix))
                {
                    CommonUtilBase.StartCoroutine(ReDownload(m_LoadedPackId[i], key, characterId, pos, delay, isDelaySet));
                }
            }
            return false;
        }

        // Listener filtering applies only to real players; EXCEPTION_PLAYER_NUMBER skips it.
        // Samples are always treated as the ME limit, so they play only for the local player's own
        // id.
        if (characterId != EXCEPTION_PLAYER_NUMBER)
        {
            OptionSoundSettingWindow.VoiceLimitType limitType = voiceConfig.voiceLimitType;
            if (isSample)
            {
                limitType = OptionSoundSettingWindow.VoiceLimitType.ME;
            }

            // When no main player exists both ME and PARTY checks let the voice through.
            if (limitType == OptionSoundSettingWindow.VoiceLimitType.ME)
            {
                // 自分のボイスのみ
                if (NetManager.inst.mainPlayer != null && NetManager.inst.mainPlayer.playerNo != characterId)
                {
                    // 再生しない場合はfalse
                    return false;
                }
            }
            else if (limitType == OptionSoundSettingWindow.VoiceLimitType.PARTY)
            {
                // パーティーメンバーのみ
                if (!PartyManager.inst.IsPartyMember(characterId) && NetManager.inst.mainPlayer != null && NetManager.inst.mainPlayer.playerNo != characterId)
                {
                    // 再生しない場合はfalse
                    return false;
                }
            }
        }

        // A null source means the clip was unloaded, the same voice is already playing for this
        // character, or the pool is full. If the entry was unloaded it has already been removed,
        // and returning here keeps the stale index from being used.
        AudioSource source = GetAudioSource(m_Resource[index], characterId);
        if (source == null)
        {
            return false;
        }

        // ギリギリの距離
        float distance = earshotRanges[(int)voiceConfig.earshot];

        // Playing a SHORT voice pushes its expiry DELETE_SHORT_TIME seconds ahead; this happens
        // before the distance test, so a voice refused for range still has its lifetime extended.
        if (m_Resource[index].deleteType == DELETE_TYPE.SHORT)
        {
            // 削除有効時間を更新する
            var value = m_Resource[index];
            value.lifeTime = DateTime.Now.AddSeconds(DELETE_SHORT_TIME);
            m_Resource[index] = value;
        }

        if (characterId != EXCEPTION_PLAYER_NUMBER) // ゲーム終了後のボイスは再生させたい為ここをスルー
        {
            // Compares squared distances to avoid a square root. With earshot index 1 the limit is
            // 5, so a speaker at (3, 0, 4) from the main player is exactly 5 away and still plays,
            // while (3, 0, 5) is refused.
            if (NetManager.inst.mainPlayer != null && NetManager.inst.mainPlayer.playerNo != characterId)
            {
                Vector3 mainpoint = NetManager.inst.mainPlayer.transform.localPosition;
                float x = 0, y = 0, z = 0;
                x = mainpoint.x - pos.x;
                y = mainpoint.y - pos.y;
                z = mainpoint.z - pos.z;
                if (x * x + y * y + z * z > distance * distance)
                {
                    // 再生しない場合はfalse
                    return false;
                }
            }
        }

        // 指定した位置にスピーカーを設置
        source.rolloffMode = AudioRolloffMode.Linear;
        // Linear rolloff makes the sound fade to silence at the same distance used as the cutoff
        // above.
        source.maxDistance = distance;

        source.transform.localPosition = pos;

        // Naming the speaker after the key is what lets _IsVoicePlaying find it.
        source.gameObject.name = key;

        // Without an explicit delay the cached per-voice delay is used, which is zero unless given
        // when the voice was loaded.
        if (!isDelaySet)
        {
            delay = m_Resource[index].delay;   // ボイスごとのDelayを掛ける
        }

        if (!isSample)
        {
            source.volume = voiceConfig.voiceVolume;
        }
        else
        {
            source.volume = 0.5f;
        }

        // The callback receives the speaker after playback has been scheduled, so it can adjust it
        // further.
        source.PlayDelayed(delay);
        if (res != null)
        {
            res(source);
        }
        return true;
    }

    /// <summary>
    /// 指定したレシースが存在するか調べる
    /// </summary>
    public static bool IsResourceCheck(string path)
    {
        return GetInstance()._IsResourceCheck(path);
    }
    /// <summary>
    /// True when any cache entry has the file name of the given path, ignoring directory and
    /// extension.
    /// </summary>
    private bool _IsResourceCheck(string path)
    {
        var key = Path.GetFileNameWithoutExtension(path);
        for (int i = 0; i < m_Resource.Count; i++)
        {
            var Resource = m_Resource[i];
            if (Resource.key == key)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// ボイスのライフタイムの削除の判定
    /// </summary>
    public static void DeleteResourceCheck()
    {
        // The sweep runs only when m_SoundCtrl is set.
        if (m_SoundCtrl != null)
        {
            GetInstance()._DeleteResourceCheck();
        }
    }
    public void _DeleteResourceCheck()
    {
        // Throttled so the cache is scanned at most once every DELETE_INTERVAL seconds however
        // often this is called.
        if (m_DeleteCheckTime < DateTime.Now)
        {
            m_DeleteCheckTime = DateTime.Now.AddSeconds(DELETE_INTERVAL);
            // Only SHORT entries past their lifeTime are dropped; NONE and LONG entries are never
            // removed here.
            m_Resource.RemoveAll(date => date.deleteType == DELETE_TYPE.SHORT && date.lifeTime < DateTime.Now);
        }
    }

    /// <summary>
    /// Builds the download path from a root, a folder named after the key's first three text
    /// elements plus a suffix, and the key, then waits for the download.
    /// </summary>
    public IEnumerator ReDownload(string packID, string key)
    {
        VoiceSettingsData voiceSettingsData = GlobalResources.GLOBAL_RESOURCES.voiceSettingsData;
        if (voiceSettingsData == null)
        {
            yield break;
        }
        string rootPath = Module.gwl<string>(2198177034u);
        StringInfo keyInfo = new StringInfo(key);
        string folderName = keyInfo.SubstringByTextElements(0, 3) + Module.gwo<string>(750776899u);
        string pathName = rootPath + folderName + key;
        yield return CommonUtilBase.StartCoroutine(DownloadResourceCoroutine(pathName, packID));
    }
    /// <summary>
    /// Same path building as the other overload, then plays the voice with the original arguments
    /// once the download finishes.
    /// </summary>
    public IEnumerator ReDownload(string packID, string key, int characterId, Vector3 pos, float delay, bool isDelaySet)
    {
        VoiceSettingsData voiceSettingsData = GlobalResources.GLOBAL_RESOURCES.voiceSettingsData;
        if (voiceSettingsData == null)
        {
            yield break;
        }
        string rootPath = Module.gwo<string>(1177844302u);
        StringInfo keyInfo = new StringInfo(key);
        string folderName = keyInfo.SubstringByTextElements(0, 3) + Module.gwn<string>(1026807145u);
        string pathName = rootPath + folderName + key;
        yield return CommonUtilBase.StartCoroutine(DownloadResourceCoroutine(pathName, packID));
        // Play runs only once the download has put the key in place; a failed or skipped
        // download plays nothing.
        if (IsResourceCheck(key))
        {
            Play(key, characterId, pos, delay, isDelaySet);
        }
    }

    /// <summary>
    /// ボイスデータのダウンロードを行う
    /// <param name="packId">ボイスパック番号</param>
    /// </summary>
    public void DownloadResourcePack(string packId)
    {
        // Starts an asset load for every file path of the pack without waiting; each result is
        // cached from its own callback.
        VoiceSettingsData voiceSettingsData = GlobalResources.GLOBAL_RESOURCES.voiceSettingsData;
        if (voiceSettingsData == null)
        {
            return;
        }

        string[] files = voiceSettingsData.FindFilePaths(packId);
        if (files == null)
        {
            return;
        }

        if (files.Length == 0)
        {
            return;
        }

        for (int i = 0; i < files.Length; i++)
        {
            DownloadResource(files[i], packId);
        }
    }

    /// <summary>
    /// ボイスのダウンロードを行えるように設定する
    /// <param name="pathName">ボイスのパス</param>
    /// <param name="id">パックのID</param>
    /// </summary>
    public void DownloadResource(string pathName, string id)
    {
        // Empty paths are ignored. The deletion rule is decided when the load completes, using the
        // cache size at that moment.
        if (!string.IsNullOrEmpty(pathName))
        {
            AssetBundleManager.LoadResourceCR
            (
                pathName,
                AssetBundleManager.UnloadTiming.FewSecondsLater,
                _obj =>
                {
                    GameObject loadedObject = _obj as GameObject;
                    if (loadedObject != null)
                    {
                        AudioSource source = loadedObject.GetComponent<AudioSource>();
                        if (source != null)
                        {
                            // Entries loaded while fewer than MAX_RESOURCE_COUNT are held are kept;
                            // once that many are held, new ones become short-lived.
                            var deleteType = m_Resource.Count < MAX_RESOURCE_COUNT ? DELETE_TYPE.NONE : DELETE_TYPE.SHORT;
                            // The full path is passed as key and _LoadVoice reduces it to the file
                            // name.
                            _LoadVoice(source, DateTime.Now.AddSeconds(DELETE_SHORT_TIME), deleteType, pathName, id);
                        }
                    }
                }
            );
        }
    }

    public static IEnumerator DownloadResourcePackCoroutine(string packId)
    {
        yield return CommonUtilBase.StartCoroutine(GetInstance()._DownloadResourcePackCoroutine(packId));
    }
    /// <summary>
    /// Starts one download per pack entry without waiting for it, yielding a frame between starts.
    /// Resident entries are forced to NONE; others get null so the cache size decides when they
    /// load.
    /// </summary>
    private IEnumerator _DownloadResourcePackCoroutine(string packId)
    {
        VoiceData voiceData = GlobalResources.GLOBAL_RESOURCES.voiceData;
        if (voiceData == null)
        {
            yield break;
        }
        var files = voiceData.FindPacks(packId);
        if (files == null)
        {
            yield break;
        }
        for (int i = 0; i < files.Length; i++)
        {
            VoiceElement file = files[i].Value;
            DELETE_TYPE? del = null;
            if (file.resident)
            {
                del = DELETE_TYPE.NONE;
            }
            CommonUtilBase.StartCoroutine(DownloadResourceCoroutine(file.voicePath, packId, del));
            yield return null;
        }
    }

    /// <summary>
    /// ボイスのダウンロードを行えるように設定する(コルーチンを使用する)
    /// <param name="pathName">再生するSEの末尾に付くパスの名前</param>
    /// <param name="id">バンドルネームのID</param>
    /// </summary>
    public static IEnumerator DownloadResourceCoroutine(string pathName, string id, DELETE_TYPE? delType = null)
    {
        yield return CommonUtilBase.StartCoroutine(GetInstance()._DownloadResourceCoroutine(pathName, id, delType));
    }
    /// <summary>
    /// Exits without loading for an empty path, an unavailable manager, a cache holding more than
    /// MAX_RESOURCE_COUNT entries, or a pack id equal to one specific value.
    /// </summary>
    private IEnumerator _DownloadResourceCoroutine(string pathName, string id, DELETE_TYPE? delType = null)
    {
        if (string.IsNullOrEmpty(pathName))
        {
            yield break;
        }
        if (!m_isAvailable)
        {
            yield break;
        }
        if (this.m_Resource.Count > MAX_RESOURCE_COUNT)
        {
            yield break;
        }
        if (id == Module.gwl<string>(58533353u))
        {
            yield break;
        }
        // Waits for the cache-or-download load; the callback adds the voice only if the result is
        // a GameObject carrying an AudioSource.
        yield return AssetBundleManager.LoadResourceCacheOrDownload(
                (_err, _obj) =>
                {
                    GameObject loadedObject = _obj as GameObject;
                    if (loadedObject != null)
                    {
                        AudioSource source = loadedObject.GetComponent<AudioSource>();
                        if (source != null)
                        {
                            // With no rule given, entries loaded while the cache holds fewer than
                            // MAX_RESOURCE_COUNT are kept and later ones become SHORT.
                            if (!delType.HasValue)
                            {
                                delType = m_Resource.Count < MAX_RESOURCE_COUNT ? DELETE_TYPE.NONE : DELETE_TYPE.SHORT;
                            }
                            this._LoadVoice(source, DateTime.Now.AddSeconds(DELETE_SHORT_TIME), delType.Value, pathName, id);
                        }
                    }
                },
                pathName,
                DOWNLOAD_TIMEOUT,
                AssetBundleManager.UnloadTiming.FewSecondsLater
        );
    }

    /// <summary>
    /// Returns null when the account voice list is not used, so callers yielding on it do not wait.
    /// </summary>
    public Coroutine SettingReleaseVoiceList()
    {
        if (!IS_USE_VOICEACCOUNTLIST)
        {
            return null;
        }
        // The received id list is passed by reference to the voice data, and the already-got flag
        // is set only after that check.
        return CommonApi.AccountVoiceList((int[] voiceid) =>
        {
            GlobalResources.GLOBAL_RESOURCES.voiceData.IsReleaseCheck(ref voiceid);
            _isAlreadyGet = true;
        });
    }

    /// <summary>
    /// Returns the player's stored voice pack, choosing and saving one on first use.
    /// </summary>
    public string VoiceIdSetting(FieldPlayer player)
    {
        // The preference key is the player number followed by a fixed suffix, so each player
        // number keeps its own choice.
        string key = PlayerPrefs.GetString(player.playerNo + Module.gwo<string>(3983494419u), string.Empty);
        if (string.IsNullOrEmpty(key) == false)
        {
            return key;
        }

        // The flag preference defaults to 1, so without it the default pack from the constant
        // table is chosen.
        if (PlayerPrefs.GetInt(Module.gwo<string>(4103125148u), 1) == 1)
        {
            ConstElement constel = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DEFAULT_VOICE_PACK);

            if (constel != null)
            {
                // The constant's value list is indexed by the avatar's sex number, which must be
                // within that list.
                key = constel.value[player.FieldPlayerCtrl.GetAvatar.sex_no];
            }
            else
            {
                key = Module.gwp<string>(375977764u);
            }
        }
        else
        {
            key = Module.gwn<string>(2725252647u);
        }

        // The chosen key is saved so later calls return it from the first lookup.
        PlayerPrefs.SetString(player.playerNo + Module.gwo<string>(3983494419u), key);

        // When a particular preference exists the flag preference is deleted, so later first-time
        // choices fall back to its default of 1.
        if (PlayerPrefs.HasKey(Module.gwm<string>(1793530646u)))
        {
            PlayerPrefs.DeleteKey(Module.gwo<string>(4103125148u));
        }
        return key;
    }
}
