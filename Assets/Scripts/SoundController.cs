/*
 * Plays a clip at a world position through an AudioSource that Awake finds on this object or adds
 * to it. CallSound sets up that source and starts it after a delay, and IsSePlaying and ClipName
 * let callers poll whether it is still sounding and what it played.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
    protected AudioSource m_AudioSource = null;

    protected string m_ClipName = string.Empty;
    public string ClipName
    {
        get { return m_ClipName; }
        set { m_ClipName = value; }
    }

    public bool IsSePlaying
    {
        get
        {
            // Reports false instead of throwing when no source exists.
            if (m_AudioSource == null)
                return false;

            return m_AudioSource.isPlaying;
        }
    }

    public bool IsLoop
    {
        set
        {
            // Setting this before Awake has run is silently ignored.
            if( m_AudioSource != null)
                m_AudioSource.loop = value;
        }
    }

    void Awake() {
        m_AudioSource = GetComponent<AudioSource>();
        if ( m_AudioSource == null)
            m_AudioSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// 音を鳴らす
    /// </summary>
    /// <param name="clip">再生する音</param>
    /// <param name="pos">音を再生する場所</param>
    /// <param name="delay">音を再生するまでのディレイ時間</param>
    /// <param name="volume">音のボリューム</param>
    /// <param name="max_hear">聞こえる最大距離</param>
    public void CallSound(AudioClip clip, Vector3 pos, float delay, float volume, float max_hear)
    {
        {
            if( m_AudioSource == null)
            {
                // Without a source, the object removes itself instead of playing.
                Destroy(gameObject);
                return;
            }

            if( clip != null )
                m_AudioSource.clip = clip;
            m_AudioSource.maxDistance = max_hear;
            m_AudioSource.priority = 128;
            m_AudioSource.volume = volume;
            this.transform.position = pos;
            this.transform.rotation = Quaternion.identity;

            m_ClipName = clip.name;
            // The delay is given in seconds.
            m_AudioSource.PlayDelayed(delay);
        }
    }
}
