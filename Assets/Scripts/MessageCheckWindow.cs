/*
 * A chat-input popup. Create instantiates it from a UI prefab, fills the input field and shows the
 * stored remark type. Start then runs a coroutine that asks for guild, alliance and party
 * membership and sets a bit in m_UnUSE_Mask for each channel the player cannot use, switching back
 * to Say if the current type is one of them. Only after that does it build the five category bars
 * and the main focus navigation. Speak passes the text to the sender and destroys the window.
 * Close and back report an empty string to the callback and destroy it. The chat-type button
 * toggles a tweened list whose bars call back into ClickChatType.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageCheckWindow : UiPanelControl
{
    [SerializeField]
    private InputCheck m_Input;

    public System.Action<string> inputText;

    [SerializeField]
    private UILabel m_Speech_Label;

    [SerializeField]
    private UILabel m_Close_Label;

    [SerializeField]
    private UILabel m_ChatType_Label;

    [SerializeField]
    private UILabel m_Title_Label;

    [SerializeField]
    private GameObject m_SpeechButton;

    [SerializeField]
    private GameObject m_ChatTypeButton;

    [SerializeField]
    private GameObject m_CloseButton;

    [SerializeField]
    private UIGrid m_ChatTypeGrid;

    [SerializeField]
    private TweenScale m_TweenScale;

    /// <summary>
    /// Assigned to each category bar as the method to call on this object when it is selected, so
    /// it must stay equal to ClickChatType's name.
    /// </summary>
    private string EVENT_METHOD_NAME = "ClickChatType";

    private CategoryBar[] m_ChatTypeBar;

    /// <summary>
    /// True while the chat-type list is open; ChatTypeOpen flips it, and ClickChatType ignores
    /// clicks while it is false.
    /// </summary>
    private bool m_sayPopingFlag;

    /// <summary>
    /// Bit 1 &lt;&lt; i marks bar i as unavailable, which grays it out and refuses its selection.
    /// SetAffiliationInfo sets only the Guild (2), Party (4) and Alliance (16) bits, so Say and
    /// Shout always stay usable.
    /// </summary>
    private int m_UnUSE_Mask;

    private IChatMessageSender m_message_sender;

    private chatType m_NowChatType = chatType.Say;

    private UIFocusableComponent m_FocusCom;

    private UIFocusableComponent m_ChatTypeFocusCom;

    /// <summary>
    /// The order here sets each bar's CategoryNo and its mask bit: 0 Say, 1 Guild, 2 Party, 3
    /// Shout, 4 Alliance. ClickChatType's switch relies on this order.
    /// </summary>
    private string[] m_ChatTypeBarName = new string[5]
    {
        StringTable.GetStringTable(StringTable.TableData.GUI_17),
        StringTable.GetStringTable(StringTable.TableData.GUI_19),
        StringTable.GetStringTable(StringTable.TableData.GUI_20),
        StringTable.GetStringTable(StringTable.TableData.GUI_21),
        StringTable.GetStringTable(StringTable.TableData.GUI_28)
    };

    /// <summary>
    /// The label is set before Start runs. A stored Guild, Party or Alliance type is therefore
    /// shown first and may be reset to Say once the coroutine finds that channel unavailable.
    /// </summary>
    public static MessageCheckWindow Create(System.Action<string> inputTextCallback, string message, IChatMessageSender message_sender, int maxText)
    {
        MessageCheckWindow window = CommonApiBase.CreateUi("MessageWindow", "MessageCheckWindow").GetComponent<MessageCheckWindow>();
        window.m_Input.maxChars = maxText;
        window.m_message_sender = message_sender;
        window.inputText = inputTextCallback;
        window.transform.SetLocalPosZ(-30f);
        window.SetMessage(message);
        window.SetChatType(GameSystem.inst.chatDatas.remarkType);
        return window;
    }

    private ChatDatas chatDatas => GameSystem.inst.chatDatas;

    protected override void Awake()
    {
        base.Awake();
        // One slot per name, so five bars.
        m_ChatTypeBar = new CategoryBar[m_ChatTypeBarName.Length];
        m_Speech_Label.text = StringTable.GetStringTable(StringTable.TableData.SYS_1701);
        m_Close_Label.text = StringTable.GetStringTable(StringTable.TableData.GUI_35);
        m_ChatType_Label.text = string.Empty;
        m_Title_Label.text = StringTable.GetStringTable(StringTable.TableData.GUI_34);
        m_Input.m_placeholderText = StringTable.GetStringTable(StringTable.TableData.SYS_1702);
    }

    private void Start()
    {
        Init();
        m_TweenScale.enabled = false;
        m_TweenScale.Reset(false);
        m_TweenScale.gameObject.SetActive(value: false);
    }

    /// <summary>
    /// Returns the coroutine handle of SetAffiliationInfo.
    /// </summary>
    private Coroutine Init()
    {
        return StartCoroutine(SetAffiliationInfo());
    }

    public System.Collections.IEnumerator SetAffiliationInfo()
    {
        // Stays 0 if the callback never runs, which is then handled the same as having no guild.
        int guild_No = 0;
        yield return CommonApi.GetGuildInfoStart(delegate (GuildInfo info, GuildMemberInfo[] guild_member)
        {
            guild_No = info.guild_no;
        }, 0, true);
        if (guild_No <= 0)
        {
            // Bit 2 is bar 1, Guild. The stored remarkType is also reset, so a later window does
            // not open on an unusable channel.
            m_UnUSE_Mask |= 2;
            if (m_NowChatType == chatType.Guild)
            {
                SetChatType(ChatType.SAY);
                chatDatas.remarkType = ChatType.SAY;
            }
        }
        int alliance_No = 0;
        yield return CommonApi.SiegeGetAllianceInfo(delegate (AllianceData info)
        {
            alliance_No = info.alli_no;
        }, 0);
        if (alliance_No <= 0)
        {
            m_UnUSE_Mask |= 16;
            if (m_NowChatType == chatType.Alliance)
            {
                SetChatType(ChatType.SAY);
                chatDatas.remarkType = ChatType.SAY;
            }
        }
        // If PartyManager.inst is null, the Party bit is not set and Party stays selectable.
        if (PartyManager.inst != null && PartyManager.inst.memberInfoS.Length <= 0)
        {
            m_UnUSE_Mask |= 4;
            if (m_NowChatType == chatType.Party)
            {
                SetChatType(ChatType.SAY);
                chatDatas.remarkType = ChatType.SAY;
            }
        }
        // Built after both requests so the gray state and the focus list reflect the final mask.
        CreateChatTypeBar();
        SetFocus();
    }

    public override void OnChildClick(GameObject component)
    {
        switch (component.name)
        {
            case "SpeakButton":
                ClickSpeechButton();
                break;
            case "ChatTypeButton":
                ClickChatTypeButton();
                break;
            case "CloseButton":
                ClickCloseButton();
                break;
        }
    }

    private void ClickSpeechButton()
    {
        // The inputText callback is not invoked on this path; the text goes only to the sender.
        m_message_sender.ChatMessageSend(m_Input.text);
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private void ClickCloseButton()
    {
        if (m_Input != null)
        {
            // Cancelling reports an empty string rather than the typed text.
            inputText(string.Empty);
        }
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private void ClickChatTypeButton()
    {
        ChatTypeOpen();
    }

    public void SetMessage(string inputMessage)
    {
        m_Input.text = string.Empty;
        m_Input.text = inputMessage;
    }

    /// <summary>
    /// WHIS, GAME_MASTER and ELECTION_INFO have no bar, so they keep the current type and only
    /// refresh its label. Unlisted values do the same through the default branch.
    /// </summary>
    public void SetChatType(ChatType SetType)
    {
        switch (SetType)
        {
            case ChatType.SAY:
                m_NowChatType = chatType.Say;
                break;
            case ChatType.WHIS:
            case ChatType.GAME_MASTER:
            case ChatType.ELECTION_INFO:
                SelectChatType(m_NowChatType);
                return;
            case ChatType.SHOUT:
                m_NowChatType = chatType.Shout;
                break;
            case ChatType.PARTY:
                m_NowChatType = chatType.Party;
                break;
            case ChatType.GUILD:
                m_NowChatType = chatType.Guild;
                break;
            case ChatType.ALLIANCE:
                m_NowChatType = chatType.Alliance;
                break;
            default:
                break;
        }
        SelectChatType(m_NowChatType);
    }

    /// <summary>
    /// Only the label changes; callers are responsible for writing chatDatas.remarkType.
    /// </summary>
    private void SelectChatType(chatType SelectType)
    {
        switch (SelectType)
        {
            case chatType.Say:
                m_ChatType_Label.text = StringTable.GetStringTable(StringTable.TableData.GUI_17);
                break;
            case chatType.Guild:
                m_ChatType_Label.text = StringTable.GetStringTable(StringTable.TableData.GUI_19);
                break;
            case chatType.Party:
                m_ChatType_Label.text = StringTable.GetStringTable(StringTable.TableData.GUI_20);
                break;
            case chatType.Shout:
                m_ChatType_Label.text = StringTable.GetStringTable(StringTable.TableData.GUI_21);
                break;
            case chatType.Alliance:
                m_ChatType_Label.text = StringTable.GetStringTable(StringTable.TableData.GUI_28);
                break;
        }
    }

    /// <summary>
    /// Creates one bar per name under the grid. Bar i checks mask bit 1 &lt;&lt; i, so a mask of 18
    /// (no guild, no alliance) grays bars 1 and 4 and leaves bars 0, 2 and 3 focusable. Grayed bars
    /// are still created but are left out of the focus list.
    /// </summary>
    private void CreateChatTypeBar()
    {
        GameObject original = (GameObject)Resources.Load("W1152/CategoryBar");
        int count = m_ChatTypeBar.Length;
        int maskBit = 1;
        int i = 0;
        List<GameObject> focusObjs = new List<GameObject>();
        for (; i < count; i++)
        {
            CategoryBar categoryBar = (m_ChatTypeBar[i] = CommonApiBase.CreateUi(m_ChatTypeGrid.gameObject, original, true).GetComponent<CategoryBar>());
            categoryBar.CategoryNo = i;
            categoryBar.CategoryName = m_ChatTypeBarName[i];
            Vector3 localScale = categoryBar.BackGround.transform.localScale;
            categoryBar.BackGround.transform.localScale = new Vector3(180f, localScale.y, localScale.y);
            Vector3 localPosition = categoryBar.transform.localPosition;
            categoryBar.transform.localPosition = new Vector3(localPosition.x, localPosition.y, 0f);
            categoryBar.eventReceiver = base.gameObject;
            categoryBar.callWhenSelected = EVENT_METHOD_NAME;
            // With the button component off, selection reaches this window only through
            // eventReceiver and callWhenSelected.
            categoryBar.GetComponent<UIButton>().enabled = false;
            categoryBar.UILableColor = Color.black;
            if ((m_UnUSE_Mask & maskBit) != 0)
            {
                categoryBar.BackGround.color = Color.gray;
            }
            else
            {
                categoryBar.BackGround.color = Color.white;
                focusObjs.Add(categoryBar.gameObject);
            }
            maskBit <<= 1;
        }
        focusObjs.Reverse();
        m_ChatTypeFocusCom = UIFocusableComponent.CreateAndSetFocus(focusObjs.ToArray(), UIFocusableComponent.OperationMode.SINGLE_ITEM_SELECT_ENABLE, base.gameObject);
        // Bar 0 is Say, whose bit is never set, so it is always in the focus list.
        m_ChatTypeFocusCom.SelectObject(m_ChatTypeBar[0].gameObject, false);
        m_ChatTypeGrid.Reposition();
    }

    /// <summary>
    /// Each call flips between open and closed. Closing hides the bar focus component. Opening
    /// shows it and requests focus. The input is disabled while the list is open, and the tween is
    /// toggled in both directions. Its object is activated each time because Start deactivated it.
    /// </summary>
    private void ChatTypeOpen()
    {
        if (m_sayPopingFlag)
        {
            m_ChatTypeFocusCom.gameObject.SetActive(value: false);
        }
        else
        {
            m_ChatTypeFocusCom.gameObject.SetActive(value: true);
            UIFocusManager.RequestFocus(m_ChatTypeFocusCom);
        }
        m_sayPopingFlag = !m_sayPopingFlag;
        m_Input.enabled = !m_sayPopingFlag;
        m_TweenScale.gameObject.SetActive(value: true);
        m_TweenScale.Toggle();
    }

    /// <summary>
    /// Say and Shout are accepted without a mask check. An unavailable channel keeps the list open
    /// and leaves remarkType unchanged.
    /// </summary>
    private void ClickChatType(CategoryBar bar)
    {
        if (!m_sayPopingFlag)
        {
            return;
        }
        bool closePopup = true;
        switch (bar.CategoryNo)
        {
            case 0:
                chatDatas.remarkType = ChatType.SAY;
                SelectChatType(chatType.Say);
                break;
            case 1:
                if ((m_UnUSE_Mask & 2) == 0)
                {
                    chatDatas.remarkType = ChatType.GUILD;
                    SelectChatType(chatType.Guild);
                }
                else
                {
                    closePopup = false;
                }
                break;
            case 2:
                if ((m_UnUSE_Mask & 4) == 0)
                {
                    chatDatas.remarkType = ChatType.PARTY;
                    SelectChatType(chatType.Party);
                }
                else
                {
                    closePopup = false;
                }
                break;
            case 3:
                chatDatas.remarkType = ChatType.SHOUT;
                SelectChatType(chatType.Shout);
                break;
            case 4:
                if ((m_UnUSE_Mask & 0x10) == 0)
                {
                    chatDatas.remarkType = ChatType.ALLIANCE;
                    SelectChatType(chatType.Alliance);
                }
                else
                {
                    closePopup = false;
                }
                break;
        }
        if (closePopup)
        {
            ChatTypeOpen();
        }
    }

    /// <summary>
    /// Builds the focus graph for the input field and the three buttons, with a link element tying
    /// each control to its neighbours. The close button acts as the cancel button.
    /// </summary>
    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SINGLE_ITEM_SELECT_ENABLE, base.gameObject);
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_Input.gameObject, m_SpeechButton, m_SpeechButton, null, null));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_SpeechButton, m_Input.gameObject, m_Input.gameObject, m_ChatTypeButton, m_CloseButton));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_ChatTypeButton, m_Input.gameObject, m_Input.gameObject, m_CloseButton, m_SpeechButton));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_CloseButton, m_Input.gameObject, m_Input.gameObject, m_SpeechButton, m_ChatTypeButton));
        m_FocusCom.SetCancelButtonChange(m_CloseButton);
        m_FocusCom.gameObject.SetActive(value: true);
        UIFocusManager.RequestFocus(m_FocusCom);
    }

    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        focusObjs.Add(m_Input.gameObject);
        focusObjs.Add(m_SpeechButton);
        focusObjs.Add(m_ChatTypeButton);
        focusObjs.Add(m_CloseButton);
        return focusObjs;
    }

    /// <summary>
    /// Handles the back key the same way as the close button.
    /// </summary>
    public override void OnBackKey()
    {
        if (m_Input != null)
        {
            inputText(string.Empty);
        }
        UnityEngine.Object.Destroy(base.gameObject);
    }

    /// <summary>
    /// Values are powers of two that line up with the mask bit of the matching bar index, from Say
    /// = 1 at bar 0 to Alliance = 16 at bar 4.
    /// </summary>
    private enum chatType
    {
        Say = 1,
        Guild = 2,
        Party = 4,
        Shout = 8,
        Alliance = 16
    }
}
