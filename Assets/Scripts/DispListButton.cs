/*
 * Turns the display of one chat category on or off. Each button works out its chat type from its
 * GameObject name and reads the current on/off state from GameSystem.inst.chatDatas in Awake. Each
 * click flips that state, writes it back through DispChange and, when a DetailChatExec exists,
 * asks it to rebuild its bar. The name lookup table is static, so it is built once and shared by
 * every button.
 */
using System.Collections.Generic;
using UnityEngine;

public class DispListButton : MonoBehaviour
{
    [SerializeField]
    UILabel m_buttonLabel = null;

    [SerializeField]
    UISlicedSprite m_buttonBack = null;

    /// <summary>
    /// Type名から int値を見つけるための辞書
    /// </summary>
    private static Dictionary<string, int> sTypeNameToIntDict = null;

    public ChatTypeInfo chatTypeInfo { get; private set; }

    private bool m_dispOnOffFlag = true;
    public bool dispOnOffFlag
    {
        get { return m_dispOnOffFlag; }
        set
        {
            m_dispOnOffFlag = value;
            // Off tints the back sprite with m_color (grey at 0.6) and on restores white; the
            // label itself is never changed.
            if (!m_dispOnOffFlag)
                m_buttonBack.color = m_color;
            else
                m_buttonBack.color = Color.white;
        }
    }

    private Color m_color = new Color(0.6f, 0.6f, 0.6f);

    // 表示設定を反映させるチャットマスクビット値
    public int category_bit { get { return this.chatTypeInfo.mask_bit; } }

    void Awake()
    {
        // This must run before the next line, since category_bit reads mask_bit from chatTypeInfo.
        this.chatTypeInfo = GetChatType(this.gameObject);
        this.dispOnOffFlag = GameSystem.inst.chatDatas.TypeEnabled(this.category_bit);
    }

    void OnClick()
    {
        this.dispOnOffFlag = !this.dispOnOffFlag;
        GameSystem.inst.chatDatas.DispChange(this.chatTypeInfo.type, this.dispOnOffFlag);
        if (DetailChatExec.m_instance != null)
            DetailChatExec.m_instance.RecreateBar();
    }

    ChatTypeInfo GetChatType(GameObject component)
    {
        if(null == DispListButton.sTypeNameToIntDict)
        {
            // ボタンの種類を表すオブジェクト名から、Type を見つける辞書
            var dic = new Dictionary<string, int>(7);
            dic.Add(Define.DispWindowSayButton, 0);
            dic.Add(Define.DispWindowSystemButton, 1);
            dic.Add(Define.DispWindowPartyButton, 2);
            dic.Add(Define.DispWindowGuildButton, 3);
            dic.Add(Define.DispWindowWhisperButton, 4);
            dic.Add(Define.DispWindowAllianceButton, 5);
            dic.Add(Define.DispWindowShoutButton, 6);

            sTypeNameToIntDict = dic;
        }

        int mode;
        // A null name, or one that is not among the seven keys, falls through to SAY, so a renamed
        // button still works but controls the SAY category.
        if (component.name != null && sTypeNameToIntDict.TryGetValue(component.name, out mode))
        { // 見つけた
            switch (mode)
            {
                case 0: return ChatTypeInfo.GetChatTypeInfo(ChatType.SAY);
                case 1: return ChatTypeInfo.GetChatTypeInfo(ChatType.SYSTEM);
                case 2: return ChatTypeInfo.GetChatTypeInfo(ChatType.PARTY);
                case 3: return ChatTypeInfo.GetChatTypeInfo(ChatType.GUILD);
                case 4: return ChatTypeInfo.GetChatTypeInfo(ChatType.WHIS);
                case 5: return ChatTypeInfo.GetChatTypeInfo(ChatType.ALLIANCE);
                case 6: return ChatTypeInfo.GetChatTypeInfo(ChatType.SHOUT);

                default: break;
            }
        }

        // 見つけられなかった場合
        return ChatTypeInfo.GetChatTypeInfo(ChatType.SAY);
    }
}
