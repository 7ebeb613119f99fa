/*
 * Holds voice volume, mute, voice limit type and earshot, saved in PlayerPrefs with the enums
 * stored as their int values. Load treats the mute key as the marker for saved data; if it is
 * missing, defaults are applied and written.
 */
using UnityEngine;

public class VoiceConfig
{
    public VoiceConfig()
    {
        SetDefault();
    }

    public float voiceVolume { get; set; }
    public bool isMuteVoice { get; set; }
    public OptionSoundSettingWindow.VoiceLimitType voiceLimitType { get; set; }
    public OptionSoundSettingWindow.Earshot earshot { get; set; }

    public void Load()
    {
        if (PlayerPrefs.HasKey("VOICE_MUTE"))
        {
            this.isMuteVoice = PlayerPrefs.GetInt("VOICE_MUTE") == 1 ? true : false;
            this.voiceVolume = (float)PlayerPrefs.GetInt("VOICE_VOL") * 0.01f;
            this.voiceLimitType = (OptionSoundSettingWindow.VoiceLimitType)PlayerPrefs.GetInt("VOICE_SETTING");
            this.earshot = (OptionSoundSettingWindow.Earshot)PlayerPrefs.GetInt("DISTANCE_SETTING");
        }
        else
        {
            this.SetDefault();
            this.Save();
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt("VOICE_MUTE", this.isMuteVoice ? 1 : 0);
        PlayerPrefs.SetInt("VOICE_VOL", (int)(this.voiceVolume * 100));
        PlayerPrefs.SetInt("VOICE_SETTING", (int)this.voiceLimitType);
        PlayerPrefs.SetInt("DISTANCE_SETTING", (int)this.earshot);
    }

    public void SetDefault()
    {
        this.isMuteVoice = false;
        this.voiceVolume = 0.5f;
        this.voiceLimitType = OptionSoundSettingWindow.VoiceLimitType.PARTY;
        this.earshot = OptionSoundSettingWindow.Earshot.LONG;

        // The constructor calls this, so GlobalResources.GLOBAL_RESOURCES and its constData must
        // be available whenever a VoiceConfig is created; if the element exists, a first value of
        // "1" makes voice muted by default.
        ConstElement constElm = GlobalResources.GLOBAL_RESOURCES.constData.Find("voiceCriManaValue");
        if (constElm != null)
        {
            this.isMuteVoice = "1" == constElm.value[0];
        }
    }
}
