/*
 * Holds the UI sound volume and mute flag, saved in PlayerPrefs as an integer percentage and a 0/1
 * flag; when the mute key is missing, Load applies the defaults (unmuted, 0.5) and saves them.
 */
using UnityEngine;

public class UISoundConfig
{
    public UISoundConfig()
    {
        this.SetDefault();
    }

    public float uiVolume { get; set; }
    public bool isMuteUi { get; set; }

    public void Load()
    {
        if (PlayerPrefs.HasKey("SOUND_MUTE_UI"))
        {
            this.isMuteUi = PlayerPrefs.GetInt("SOUND_MUTE_UI") == 1 ? true : false;
            this.uiVolume = (float)PlayerPrefs.GetInt("SOUND_UI_VOL") * 0.01f;
        }
        else
        {
            this.SetDefault();
            this.Save();
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt("SOUND_MUTE_UI", this.isMuteUi ? 1 : 0);
        PlayerPrefs.SetInt("SOUND_UI_VOL", (int)(this.uiVolume * 100));
    }

    public void SetDefault()
    {
        this.isMuteUi = false;
        this.uiVolume = 0.5f;
    }
}
