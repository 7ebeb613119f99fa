/*
 * Shows the voice chat status widget as either a loading indicator or a transmit button, tinted
 * white when in a room and gray otherwise. refreshState picks the state from VoiceChatManager and,
 * when no manager exists, from whether PartyManager reports any party members. It reruns in Start,
 * on enable, when the party refreshes and whenever the manager raises its initialize, kill or
 * ready-to-talk events, which Start subscribes and OnDestroy removes. Instance exposes the most
 * recently awakened object.
 */
using UnityEngine;

public class VoiceChatStatus : MonoBehaviour
{
    [SerializeField]
    private GameObject _loadingStatus;

    [SerializeField]
    private GameObject _transmitButton;

    private UISprite _transmitButtonSprite;

    public static VoiceChatStatus Instance { get; private set; }

    public bool Visible
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            gameObject.SetActive(value);
        }
    }

    private void Awake()
    {
        // The last object to wake replaces Instance; OnDestroy clears it only if it still points
        // here.
        Instance = this;
        _transmitButtonSprite = _transmitButton.GetComponent<UISprite>();
    }

    private void Start()
    {
        VoiceChatManager.OnInitialize += VoiceChatOnInitializedCallback;
        VoiceChatManager.OnKill += VoiceChatOnKillCallback;
        VoiceChatManager.OnReadyToTalk += new System.Action<bool>(OnReadyToTalkCallback);
        refreshState();
    }

    private void OnDestroy()
    {
        VoiceChatManager.OnInitialize -= VoiceChatOnInitializedCallback;
        VoiceChatManager.OnKill -= VoiceChatOnKillCallback;
        // Removing a newly created delegate works because delegate equality compares target and
        // method.
        VoiceChatManager.OnReadyToTalk -= new System.Action<bool>(OnReadyToTalkCallback);

        if (Instance == this)
            Instance = null;
    }

    private void OnEnable()
    {
        refreshState();
    }


    public void SetClassicUIPosition()
    {
        // Only the classic menu layout repositions the widget, at a fixed offset from the channel
        // display.
        if ((OptionGraphicSettingWindow.MenuType)CommonApi.LoadMenuType() != OptionGraphicSettingWindow.MenuType.CLASSIC)
            return;
        ChannelDisp chanel = ChannelDisp.inst;
        gameObject.transform.localPosition = chanel.transform.localPosition + new Vector3(-120f, -6, 0);
    }



    private void refreshState()
    {
        if (null != VoiceChatManager.Instance)
        {
            // In a room the button shows white; while connecting only the loading indicator shows.
            if (VoiceChatManager.Instance.InRoom)
            {
                _loadingStatus.SetActive(false);
                _transmitButton.SetActive(true);

                _transmitButtonSprite.color = Color.white;
            }
            else if (VoiceChatManager.Instance.IsConnecting)
            {
                _loadingStatus.SetActive(true);
                _transmitButton.SetActive(false);
            }
            else
            {
                _loadingStatus.SetActive(false);
                _transmitButton.SetActive(true);
                _transmitButtonSprite.color = Color.gray;
            }
        }
        else
        {
            _loadingStatus.SetActive(false);
            // With no manager and no party members the button is hidden; with members it shows
            // gray.
            if (PartyManager.inst == null || PartyManager.inst.memberInfoS == null || PartyManager.inst.memberInfoS.Length == 0)
            {
                _transmitButton.SetActive(false);
            }
            else
            {
                _transmitButton.SetActive(true);
                _transmitButtonSprite.color = Color.gray;
            }
        }
    }

    private void VoiceChatOnInitializedCallback()
    {
        refreshState();
    }

    private void VoiceChatOnKillCallback()
    {
        refreshState();
    }

    private void OnReadyToTalkCallback(bool isReady)
    {
        refreshState();
    }
    public void OnRefreshParty()
    {
        refreshState();
    }

    public void TransmitOnClick()
    {
        // Cancels all shortcut buttons before opening the voice chat window.
        ShortCutManager.m_inst.AllButtonCancel();
        VoiceChatWindow.Create(null);
    }
}
