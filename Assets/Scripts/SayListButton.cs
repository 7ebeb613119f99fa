/*
 * Drives one channel button in a chat say-list. Start works out the button's channel from its
 * GameObject name, finds the parent ChatWindowExec and takes its first enabled state from the
 * Collider. Every frame, Update tints the background: white when the channel is the shared remark
 * type in GameSystem.inst.chatDatas, grey otherwise. For four channel types, Update also applies
 * flags from the disable checker. A click on an enabled button while the list is open makes its
 * channel the shared remark type and sets sayPopReserve on the window.
 */
using UnityEngine;

public class SayListButton : MonoBehaviour
{
    [SerializeField]
    private UILabel m_buttonLabel;
    [SerializeField]
    private UISlicedSprite m_buttonBack;

    private ChatWindowExec m_chatWindowExec;
    private ChatType m_chatTypeInfo;

    private RemarkTypeDisableChecker m_disable_checker
    {
        get { return GameSystem.inst.chatDatas.remarkTypeDisableChecker; }
    }

    public ChatType ChatTypeInfo{ get { return m_chatTypeInfo; } }

    /// <summary>
    /// Background tint for an enabled button whose channel is not the selected one.
    /// </summary>
    private UnityEngine.Color m_color = new UnityEngine.Color(0.6f, 0.6f, 0.6f);

    /// <summary>
    /// Background tint for a disabled button.
    /// </summary>
    private UnityEngine.Color m_DontColor = new Color32(80, 80, 80, 255);

    //ボタンを押せるか
    private bool isButtonEnable { get; set; }

    // Use this for initialization
    void Start()
    {
        //発言チャンネルウィンドウExecコンポーネント
        m_chatWindowExec = this.transform.GetComponentInParent<ChatWindowExec>();

        m_chatTypeInfo = this.GetChatType(this.gameObject);

        if (GameSystem.inst.chatDatas.remarkType == this.ChatTypeInfo)
        {
            m_buttonBack.color = UnityEngine.Color.white;
        }

        // For PARTY, LINE, ALLIANCE and GUILD buttons, Update overwrites this every frame from the
        // checker. Other buttons keep this value.
        this.isButtonEnable = this.GetComponent<Collider>().enabled;
    }

    private void OnClick()
    {
        if (this.isButtonEnable == false)
        {
            return;
        }

        if (m_chatWindowExec != null)
        {
            if (m_chatWindowExec.sayListOpenFlag)
            {
                if (m_buttonLabel != null)
                {
                    // Assigning here is enough for the highlight to follow, because Update greys
                    // every other button on its next frame.
                    GameSystem.inst.chatDatas.remarkType = m_chatTypeInfo;
                    m_chatWindowExec.sayPopReserve = true;
                    m_buttonBack.color = UnityEngine.Color.white;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_chatTypeInfo == ChatType.PARTY)
        {
            this.ButtonDisableCheck(m_disable_checker.is_party_disable);
        }
        else if (m_chatTypeInfo == ChatType.LINE)
        {
            this.ButtonDisableCheck(m_disable_checker.is_line_disable);
        }
        else if (m_chatTypeInfo == ChatType.ALLIANCE)
        {
            this.ButtonDisableCheck(m_disable_checker.is_alliance_disable);
        }
        else if (m_chatTypeInfo == ChatType.GUILD)
        {
            this.ButtonDisableCheck(m_disable_checker.is_guild_disable);
        }
        else
        {
            // Channels without a checker flag are never disabled here. Only their highlight
            // follows the selection.
            if (GameSystem.inst.chatDatas.remarkType != this.ChatTypeInfo)
            {
                m_buttonBack.color = m_color;
            }
            else
            {
                m_buttonBack.color = UnityEngine.Color.white;
            }
        }
    }

    //ボタン無効化チェック
    private void ButtonDisableCheck(bool _disable)
    {
        this.isButtonEnable = !_disable;

        if (_disable)
        {
            m_buttonBack.color = m_DontColor;
            m_buttonLabel.color = UnityEngine.Color.white;

            if (GameSystem.inst.chatDatas.remarkType == this.ChatTypeInfo)
            {
                // If the selected channel becomes disabled, the selection falls back to SAY. On
                // the next frame the SAY button turns white.
                GameSystem.inst.chatDatas.remarkType = ChatType.SAY;
            }
        }
        else
        {
            // The label is turned white only by the disabled branch. Checking for white means the
            // label is reset to black just once, when the button is re-enabled.
            if (m_buttonLabel.color == UnityEngine.Color.white)
            {
                m_buttonLabel.color = UnityEngine.Color.black;
            }
            if (GameSystem.inst.chatDatas.remarkType == this.ChatTypeInfo)
            {
                m_buttonBack.color = UnityEngine.Color.white;
            }
            else
            {
                m_buttonBack.color = m_color;
            }
        }
    }

    //データからどの発言チャンネルか求める
    private ChatType GetChatType(GameObject component)
    {
        switch (component.name)
        {
            case "SayList_Say_Object":
                return ChatType.SAY;
            case "SayList_Alliance_Object":
                return ChatType.ALLIANCE;
            case "SayList_Shout_Object":
                return ChatType.SHOUT;
            case "SayList_Party_Object":
                return ChatType.PARTY;
            case "SayList_Guild_Object":
                return ChatType.GUILD;
            case "SayList_Whis_Object":
                return ChatType.WHIS;
            case "SayList_Twitter_Object":
                return ChatType.TWITTER;
            case "SayList_Line_Object":
                return ChatType.LINE;
        }
        // Unknown object names fall through to SAY, so such a button selects and displays as the
        // SAY channel.
        return ChatType.SAY;
    }
}
