/*
 * Holds voice-chat settings whose setters act on VoiceChatManager at once: volume and transmit go
 * to a running instance, muting kills it, and unmuting starts one only when a party with members
 * exists and none is running. Those values and two warning-shown flags are persisted in
 * PlayerPrefs. CheckSendWarning shows a yes/no dialog until the user accepts once, after which it
 * reports true without asking.
 */
using UnityEngine;

public class VoiceChatConfig
{
    public VoiceChatConfig()
    {
        SetDefault();
    }

    private float _voiceChatVolume;
    private bool _isMuteVoiceChat;
    private bool _isSendVoiceChat;

    /// <summary>
    /// SetDefault leaves these flags untouched; Load overwrites each only when its own key exists.
    /// </summary>
    public bool isShownSendWarning;
    public bool isShownSilentModeWarning;

    public float voiceChatVolume
    {
        get
        {
            return _voiceChatVolume;
        }
        set
        {
            _voiceChatVolume = value;

            if (VoiceChatManager.Instance != null)
            {
                VoiceChatManager.Instance.SetVolume(_voiceChatVolume);
            }
        }
    }

    public bool isMuteVoiceChat
    {
        get
        {
            return _isMuteVoiceChat;
        }
        set
        {
            _isMuteVoiceChat = value;

            if (_isMuteVoiceChat)
            {
                VoiceChatManager.Kill();
            }
            else
            {
                // Starts voice chat only if there is a party with at least one member and no
                // instance is running yet.
                if (PartyManager.inst != null && PartyManager.inst.memberInfoS.Length > 0 && VoiceChatManager.Instance == null)
                {
                    VoiceChatManager.Initialize();
                }
            }
        }
    }
    public bool isSendVoiceChat {
        get
        {
            return _isSendVoiceChat;
        }
        set
        {
            _isSendVoiceChat = value;

            if (VoiceChatManager.Instance != null)
            {
                VoiceChatManager.Instance.Transmit = _isSendVoiceChat;
            }
        }
    }

    public void CheckSendWarning(System.Action<bool> act)
    {
        if (!this.isShownSendWarning)
        {
            string msg = StringTable.GetStringTable(StringTable.TableData.message);
            CommonApiBase.YesNoDialogStart(delegate (bool isYes)
            {
                if (isYes)
                {
                    this.isShownSendWarning = true;
                }
                // A No leaves the flag false, so the callback gets false and the dialog appears
                // again next call; acceptance is kept across sessions only after Save.
                act(this.isShownSendWarning);
            }, msg, true);
        }
        else
        {
            act(this.isShownSendWarning);
        }
    }
    /// <summary>
    /// The callback runs immediately; isShownSilentModeWarning is not consulted here.
    /// </summary>
    public void CheckSilentModeWarning(System.Action act)
    {
        act();
    }

    public void Load()
    {
        // The mute key marks saved data; the later keys are checked one by one, so any missing key
        // keeps the current value.
        if (PlayerPrefs.HasKey("VOICECHAT_MUTE"))
        {
            // Going through the setter means loading can kill or start VoiceChatManager as a side
            // effect.
            this.isMuteVoiceChat = PlayerPrefs.GetInt("VOICECHAT_MUTE") == 1 ? true : false;
            this.voiceChatVolume = (float)PlayerPrefs.GetInt("VOICECHAT_VOL") * 0.01f;

            if (PlayerPrefs.HasKey("VOICECHAT_SHOWN_SEND_WARNING"))
            {
                this.isShownSendWarning = PlayerPrefs.GetInt("VOICECHAT_SHOWN_SEND_WARNING") == 1 ? true : false;
            }

            if (PlayerPrefs.HasKey("VOICECHAT_SHOWN_SILENTMODE_WARNING"))
            {
                this.isShownSilentModeWarning = PlayerPrefs.GetInt("VOICECHAT_SHOWN_SILENTMODE_WARNING") == 1 ? true : false;
            }

            if (PlayerPrefs.HasKey("VOICECHAT_SENDINPUT"))
            {
                this.isSendVoiceChat = PlayerPrefs.GetInt("VOICECHAT_SENDINPUT") == 1 ? true : false;
            }
        }
        else
        {
            this.SetDefault();
            this.Save();
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt("VOICECHAT_MUTE", this.isMuteVoiceChat ? 1 : 0);
        PlayerPrefs.SetInt("VOICECHAT_VOL", (int)(this.voiceChatVolume * 100));
        PlayerPrefs.SetInt("VOICECHAT_SHOWN_SEND_WARNING", this.isShownSendWarning ? 1 : 0);
        PlayerPrefs.SetInt("VOICECHAT_SHOWN_SILENTMODE_WARNING", this.isShownSilentModeWarning ? 1 : 0);
        PlayerPrefs.SetInt("VOICECHAT_SENDINPUT", this.isSendVoiceChat ? 1 : 0);
    }

    public void SetDefault()
    {
        this.isMuteVoiceChat = false;
        this.voiceChatVolume = 0.8f;
        this.isSendVoiceChat = false;
    }
}
