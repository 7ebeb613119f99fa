/*
 * Holds BGM and SE volume and mute settings, saved in PlayerPrefs as 0/1 flags and integer
 * percentages, and raises bgmDataChanged with the mute flag and volume whenever either BGM value
 * is assigned. Load treats the BGM mute key as the marker for saved data; if it is missing,
 * defaults are applied and written.
 */
using UnityEngine;

public class SoundConfig
{
    public SoundConfig()
    {
        SetDefault();
    }

    private float _bgmVolume;
    private bool _isMuteBgm;

    /// <summary>
    /// Starting with an empty handler lets the setters invoke the event without a null check when
    /// nothing has subscribed.
    /// </summary>
    private event System.Action<bool, float> _bgmDataChanged = (isMute, volume) => { };
    public event System.Action<bool, float> bgmDataChanged
    {
        add
        {
            _bgmDataChanged += value;
        }
        remove
        {
            _bgmDataChanged -= value;
        }
    }

    public float bgmVolume
    {
        get
        {
            return _bgmVolume;
        }
        set
        {
            _bgmVolume = value;
            _bgmDataChanged(this.isMuteBgm, _bgmVolume);
        }
    }

    public float seVolume { get; set; }

    public bool isMuteBgm {
        get
        {
            return _isMuteBgm;
        }
        set
        {
            _isMuteBgm = value;
            _bgmDataChanged(_isMuteBgm, this.bgmVolume);
        }
    }

    public bool isMuteSe { get; set; }

    public void Load()
    {
        if (PlayerPrefs.HasKey("SOUND_MUTE_BGM"))
        {
            this.isMuteBgm = PlayerPrefs.GetInt("SOUND_MUTE_BGM") == 1 ? true : false;
            this.isMuteSe = PlayerPrefs.GetInt("SOUND_MUTE_SE") == 1 ? true : false;
            // Stored as a percentage, so a saved 50 reads back as 0.5.
            this.bgmVolume = (float)PlayerPrefs.GetInt("SOUND_BGM_VOL") * 0.01f;
            this.seVolume = (float)PlayerPrefs.GetInt("SOUND_SE_VOL") * 0.01f;
        }
        else
        {
            this.SetDefault();
            this.Save();
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt("SOUND_MUTE_BGM", this.isMuteBgm ? 1 : 0);
        PlayerPrefs.SetInt("SOUND_MUTE_SE", this.isMuteSe ? 1 : 0);
        // The int cast truncates, so 0.555 is saved as 55.
        PlayerPrefs.SetInt("SOUND_BGM_VOL", (int)(this.bgmVolume * 100));
        PlayerPrefs.SetInt("SOUND_SE_VOL", (int)(this.seVolume * 100));
    }

    public void SetDefault()
    {
        // Each BGM assignment fires bgmDataChanged, so subscribers are notified twice here.
        this.isMuteBgm = false;
        this.isMuteSe = false;
        this.bgmVolume = 0.5f;
        this.seVolume = 0.5f;
    }
}
