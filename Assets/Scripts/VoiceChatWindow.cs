/*
 * Shows a voice chat settings panel whose on/off switches and volume slider read and write
 * GameSystem.inst.voiceChatConfig directly, so each change takes effect at once and Close only
 * saves it. Create builds the panel from its prefab and stores an optional callback. Awake wires
 * focus, the slider event and button touch routing, and Start fills in the localized texts and the
 * current settings. Clicks arrive through OnChildClick by object name, and the main UI stays
 * hidden for as long as the panel is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class VoiceChatWindow : UiPanelControl
{
    [SerializeField] UILabel m_TitleLabel;
    [SerializeField] UILabel m_ReceiveLabel;
    [SerializeField] UILabel m_recieiveOnOffButtonLabel;
    [SerializeField] UILabel m_ReceiveVolumeLabel;
    [SerializeField] UISlider m_voiceChatSlider;
    [SerializeField] UILabel m_SendLabel;
    [SerializeField] UILabel m_sendOnOffButtonLabel;
    [SerializeField] UILabel m_OkButtonLabel;
    /// <summary>
    /// Run once by Close after the settings are saved and just before the panel is destroyed; may
    /// be null.
    /// </summary>
    System.Action OnCloseCallback;

    public static VoiceChatWindow Create(System.Action callback = null)
    {
        var windowObject = CommonApiBase.CreateUi(UiPrefabPathDefine.PanelPath, UiPrefabPathDefine.VoiceChatWindowPath);
        var window = windowObject.GetComponent<VoiceChatWindow>();
        window.OnCloseCallback = callback;
        return window;
    }

    protected override void Awake()
    {
        base.Awake();

        //ボタンとスライダーをフォーカス対象にする
        SetFocus();

        //スライダーのEventReceiverをこのスクリプトにセット
        m_voiceChatSlider.eventReceiver = gameObject;
        // The slider calls the method named here on this object through its event receiver, so
        // renaming OnVoiceChatSliderChange without changing this string stops the volume from
        // being stored.
        m_voiceChatSlider.functionName = "OnVoiceChatSliderChange";

        //オンオフボタンのタッチを有効化
        m_recieiveOnOffButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_sendOnOffButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

    }

    void Start()
    {
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.VoiceChatSetting); //ボイスチャット設定
		
		//UI-->プレハブ化された部分の情報更新
		m_ReceiveLabel.text = StringTable.GetStringTable(StringTable.TableData.VoiceChatReceive);//音声受信
		m_ReceiveVolumeLabel.text = StringTable.GetStringTable(StringTable.TableData.VoiceChatReceiveVolume);//音声受信音量調整
		m_SendLabel.text = StringTable.GetStringTable(StringTable.TableData.VoiceChatSend);//音声送信
		m_OkButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.VoiceChatOk);//Okボタン

        // The receive switch shows the opposite of the mute flag, so isMuteVoiceChat false reads
        // as on.
        SetLabelOnOff(m_recieiveOnOffButtonLabel, !GameSystem.inst.voiceChatConfig.isMuteVoiceChat);
        SetLabelOnOff(m_sendOnOffButtonLabel, GameSystem.inst.voiceChatConfig.isSendVoiceChat);
        //ボイスチャットの音量を反映
        m_voiceChatSlider.sliderValue = GameSystem.inst.voiceChatConfig.voiceChatVolume;
        if(m_voiceChatSlider.sliderValue >= 1.0f)
        {
            m_voiceChatSlider.sliderValue = 0.99f;		//表記のため、一旦100%を無効化
        }
    }

    public void SetFocus()
    {
        // The four objects given to the focus component are the two switch buttons, the slider and
        // the OK button, which is the parent of its label.
        var focusList = new List<GameObject>();
        focusList.Add(m_recieiveOnOffButtonLabel.transform.parent.gameObject);
        focusList.Add(m_sendOnOffButtonLabel.transform.parent.gameObject);
        focusList.Add(m_voiceChatSlider.gameObject);
        focusList.Add(m_OkButtonLabel.transform.parent.gameObject);
        UIFocusableComponent.CreateAndSetFocus(focusList.ToArray(), UIFocusableComponent.OperationMode.ProcessingOnly, gameObject);
    }

    void OnEnable()
    {
        // Hides the main UI while the panel is open; Destroy in Close disables the object first,
        // so OnDisable shows the main UI again.
        UIManager.MainUIVisible = false;
    }

    void OnDisable()
    {
        UIManager.MainUIVisible = true;
    }

    void SetLabelOnOff(UILabel label, bool isOn)
    {
        if(isOn)
        {
            label.text = StringTable.GetStringTable(StringTable.TableData.VoiceChatOn);	//オン
        }
        else
        {
            label.text = StringTable.GetStringTable(StringTable.TableData.VoiceChatOff);	//オフ
        }
    }

    /// <summary>
    /// 音声受信のオンオフを切り替える
    /// </summary>
    void ClickReceiveOnOffButton()
    {
        // Turning mute on also forces sending off, so sending is never left on while receiving is
        // muted.
        GameSystem.inst.voiceChatConfig.isMuteVoiceChat = !GameSystem.inst.voiceChatConfig.isMuteVoiceChat;
        SetLabelOnOff(m_recieiveOnOffButtonLabel, !GameSystem.inst.voiceChatConfig.isMuteVoiceChat);
        if(GameSystem.inst.voiceChatConfig.isMuteVoiceChat)
        {
            GameSystem.inst.voiceChatConfig.isSendVoiceChat = false;
            SetLabelOnOff(m_sendOnOffButtonLabel, GameSystem.inst.voiceChatConfig.isSendVoiceChat);
        }
    }

    /// <summary>
    /// 音量スライダーの値が変更されたら呼ばれる
    /// </summary>
    void OnVoiceChatSliderChange()
    {
        //　1％刻み
        float voiceChatVolume = Mathf.RoundToInt(m_voiceChatSlider.sliderValue * 100) ;
        // Stores the slider value rounded to whole percent, e.g. 0.456 becomes 45.6, rounds to 46
        // and is stored as 0.46.
        GameSystem.inst.voiceChatConfig.voiceChatVolume = voiceChatVolume * 0.01F;
    }

    void ClickSendOnOffButton()
    {
        // While muted the send switch does nothing, which keeps the rule set up in
        // ClickReceiveOnOffButton.
        if(GameSystem.inst.voiceChatConfig.isMuteVoiceChat)
        {
            return;
        }

        if (GameSystem.inst.voiceChatConfig.isSendVoiceChat)
        {
            GameSystem.inst.voiceChatConfig.isSendVoiceChat = false;
            SetLabelOnOff(m_sendOnOffButtonLabel, GameSystem.inst.voiceChatConfig.isSendVoiceChat);
        }
        else
        {
            // Turning sending on waits for the answer from CheckSendWarning; only a yes sets the
            // flag and label, so a no leaves sending off.
            GameSystem.inst.voiceChatConfig.CheckSendWarning((bool isYes)=>
            {
                if(isYes)
                {
                    GameSystem.inst.voiceChatConfig.isSendVoiceChat = true;
                    SetLabelOnOff(m_sendOnOffButtonLabel, GameSystem.inst.voiceChatConfig.isSendVoiceChat);
                }
            });
        }
    }


    /// <summary>
    /// ボイスチャット設定ウィンドウを閉じる
    /// </summary>
    private void Close()
    {
        // The config is saved before the callback runs, so the callback sees the saved settings.
        GameSystem.inst.voiceChatConfig.Save();

        if (OnCloseCallback != null) OnCloseCallback();
        Destroy(gameObject);
    }

    /// <summary>
    /// ボタンをクリックしたときに引っかかる
    /// </summary>
    /// <param name="component">クリックされたオブジェクト</param>
    public override void OnChildClick(GameObject component)
    {
        // The two string cases must match the button object names in the prefab; any other name is
        // ignored.
        switch (component.name)
        {
            case UiComponentDefine.Decide:
                Close();
                break;
            case "RecieveSwitchButton":
                ClickReceiveOnOffButton();
                break;
            case "SendSwitchButton":
                ClickSendOnOffButton();
                break;
            default:
                break;
        }
    }

    public override void OnBackKey()
    {
        // The back key closes the panel the same way as OK, so the settings are saved here too.
        Close();
    }
}
