/*
 * Lets the player choose from eight type buttons which chat channel a remark goes to. Awake gives
 * each button an action that writes its ChatType into the shared chatDatas.remarkType, adds all
 * eight to an exclusive selection group, sets their labels and points them at this panel.
 * OnChildClick then runs a clicked child's command if its collider is enabled. Every frame, Update
 * enables or disables the guild, alliance, line and party buttons from the disable checker and
 * resets an unavailable choice to SAY. ChangeChatType updates the summary sprite and the group
 * selection for a type, then starts closing the panel.
 */
using UnityEngine;

/// <summary>
/// 発言タイプをセレクトするUI
/// </summary>
public class RemarkTypeSelectUI : TweenStoragePanel
{
    /// <summary>
    /// Shows the currently chosen type; the click helpers copy the chosen type's sprite name into
    /// it.
    /// </summary>
    [SerializeField] private UISprite m_remark_type_button_sprite;
    [SerializeField] private CustomButton m_shout_button;
    [SerializeField] private UISprite m_shout_sprite;
    [SerializeField] private CustomButton m_alli_button;
    [SerializeField] private UISprite m_alli_sprite;
    [SerializeField] private CustomButton m_line_button;
    [SerializeField] private UISprite m_line_sprite;
    [SerializeField] private CustomButton m_twitter_button;
    [SerializeField] private UISprite m_twitter_sprite;
    [SerializeField] private CustomButton m_say_button;
    [SerializeField] private UISprite m_say_sprite;
    [SerializeField] private CustomButton m_whis_button;
    [SerializeField] private UISprite m_whis_sprite;
    [SerializeField] private CustomButton m_guild_button;
    [SerializeField] private UISprite m_guild_sprite;
    [SerializeField] private CustomButton m_party_button;
    [SerializeField] private UISprite m_party_sprite;

    /// <summary>
    /// Holds all eight buttons; ChangeON switches the selection to one of them.
    /// </summary>
    private ExclusionSelectGroup m_exclusion_select_group;


    /// <summary>
    /// ChatDatasのキャッシュ
    /// </summary>
    private ChatDatas chatDatas { get { return GameSystem.inst.chatDatas; } }

    /// <summary>
    /// RemarkTypeDisableCheckerのキャッシュ
    /// </summary>
    private RemarkTypeDisableChecker m_disable_checker { get { return chatDatas.remarkTypeDisableChecker; } }

    protected override void Awake()
    {
        base.Awake();

        m_exclusion_select_group = new ExclusionSelectGroup();

        // Each action resolves chatDatas through GameSystem.inst at click time and only sets
        // remarkType; the sprite and selection change through ChangeChatType.
        m_shout_button.gameObject.AddComponent< ActionCommandComponent >().action = () => chatDatas.remarkType = ChatType.SHOUT;
        m_alli_button.gameObject.AddComponent< ActionCommandComponent >().action = () => chatDatas.remarkType = ChatType.ALLIANCE;
        m_line_button.gameObject.AddComponent< ActionCommandComponent >().action = () => chatDatas.remarkType = ChatType.LINE;
        m_twitter_button.gameObject.AddComponent< ActionCommandComponent >().action = () => chatDatas.remarkType = ChatType.TWITTER;
        m_say_button.gameObject.AddComponent< ActionCommandComponent >().action = () => chatDatas.remarkType = ChatType.SAY;
        m_whis_button.gameObject.AddComponent< ActionCommandComponent >().action = () => chatDatas.remarkType = ChatType.WHIS;
        m_guild_button.gameObject.AddComponent< ActionCommandComponent >().action = () => chatDatas.remarkType = ChatType.GUILD;
        m_party_button.gameObject.AddComponent< ActionCommandComponent >().action = () => chatDatas.remarkType = ChatType.PARTY;

        m_exclusion_select_group.AddRange( new[]
        {
            m_shout_button,
            m_alli_button,
            m_line_button,
            m_twitter_button,
            m_say_button,
            m_whis_button,
            m_guild_button,
            m_party_button,
        } );

        // Labels come from the string table; SHOUT uses the CRY entry and WHIS uses the WHISPER
        // entry.
        m_shout_button.label_text = StringTable.GetStringTable( StringTable.TableData.CHAT_TYPE_LABEL_CRY );
        m_alli_button.label_text = StringTable.GetStringTable( StringTable.TableData.CHAT_TYPE_LABEL_ALLIANCE );
        m_line_button.label_text = StringTable.GetStringTable( StringTable.TableData.CHAT_TYPE_LABEL_LINE );
        m_twitter_button.label_text = StringTable.GetStringTable( StringTable.TableData.CHAT_TYPE_LABEL_TWITTER );
        m_say_button.label_text = StringTable.GetStringTable( StringTable.TableData.CHAT_TYPE_LABEL_SAY );
        m_whis_button.label_text = StringTable.GetStringTable( StringTable.TableData.CHAT_TYPE_LABEL_WHISPER );
        m_guild_button.label_text = StringTable.GetStringTable( StringTable.TableData.CHAT_TYPE_LABEL_GUILD );
        m_party_button.label_text = StringTable.GetStringTable( StringTable.TableData.CHAT_TYPE_LABEL_PARTY );

        // Gives each button this panel as its control target.
        m_shout_button.SetPanelControl( this );
        m_alli_button.SetPanelControl( this );
        m_line_button.SetPanelControl( this );
        m_twitter_button.SetPanelControl( this );
        m_say_button.SetPanelControl( this );
        m_whis_button.SetPanelControl( this );
        m_guild_button.SetPanelControl( this );
        m_party_button.SetPanelControl( this );

        // Runs after the buttons are wired and before Update first reads the checker's flags.
        m_disable_checker.Init();
    }

    void Update()
    {
        // Only these four types can be disabled; the shout, twitter, say and whisper buttons keep
        // whatever state they had.
        m_guild_button.is_enabled = !m_disable_checker.is_guild_disable;
        m_alli_button.is_enabled = !m_disable_checker.is_alliance_disable;
        m_line_button.is_enabled = !m_disable_checker.is_line_disable;
        m_party_button.is_enabled = !m_disable_checker.is_party_disable;

        // If the selected type's button was just disabled, the remark type falls back to SAY; for
        // example, PARTY selected while party is disabled becomes SAY on this frame.
        if ((!m_party_button.is_enabled && chatDatas.remarkType == ChatType.PARTY) ||
            (!m_guild_button.is_enabled && chatDatas.remarkType == ChatType.GUILD) ||
            (!m_alli_button.is_enabled && chatDatas.remarkType == ChatType.ALLIANCE) ||
            (!m_line_button.is_enabled && chatDatas.remarkType == ChatType.LINE))
        {
            // Only the data value changes here; the displayed sprite and the group's ON button
            // change only through ChangeChatType.
            chatDatas.remarkType = ChatType.SAY;
        }
    }

    public override void OnChildClick( GameObject component )
    {
        ButtonCommandComponent command = component.GetComponent< ButtonCommandComponent >();
        var collider = component.GetComponent< Collider >();
        // Children lacking a ButtonCommandComponent or a collider, or whose collider is disabled,
        // are ignored.
        if( null != command && null != collider && collider.enabled ) {
            command.Execute();
        }
    }

    public void ChangeChatType(ChatType chat_type)
    {
        // Types outside the eight handled cases change nothing but still close the panel.
        switch (chat_type)
        {
            case ChatType.SHOUT: ClickShoutButton(); break;
            case ChatType.ALLIANCE: ClickAlliButton(); break;
            case ChatType.LINE: ClickLineButton(); break;
            case ChatType.TWITTER: ClickTwitterButton(); break;
            case ChatType.SAY: ClickSayButton(); break;
            case ChatType.WHIS: ClickWhisButton(); break;
            case ChatType.GUILD: ClickGuildButton(); break;
            case ChatType.PARTY: ClickPartyButton(); break;
        }

        // Closing follows every call, so choosing a type always dismisses the panel.
        CloseStart();
    }

    private void ClickShoutButton()
    {
        // Each click helper copies its type's sprite name to the summary sprite, then marks its
        // button as the group's selection; the eight helpers differ only in which fields they use.
        m_remark_type_button_sprite.spriteName = m_shout_sprite.spriteName;
        m_exclusion_select_group.ChangeON( m_shout_button );
    }

    private void ClickAlliButton()
    {
        m_remark_type_button_sprite.spriteName = m_alli_sprite.spriteName;
        m_exclusion_select_group.ChangeON( m_alli_button );
    }

    private void ClickLineButton()
    {
        m_remark_type_button_sprite.spriteName = m_line_sprite.spriteName;
        m_exclusion_select_group.ChangeON( m_line_button );
    }

    private void ClickTwitterButton()
    {
        m_remark_type_button_sprite.spriteName = m_twitter_sprite.spriteName;
        m_exclusion_select_group.ChangeON( m_twitter_button );
    }

    private void ClickSayButton()
    {
        m_remark_type_button_sprite.spriteName = m_say_sprite.spriteName;
        m_exclusion_select_group.ChangeON( m_say_button );
    }

    private void ClickWhisButton()
    {
        m_remark_type_button_sprite.spriteName = m_whis_sprite.spriteName;
        m_exclusion_select_group.ChangeON( m_whis_button );
    }

    private void ClickGuildButton()
    {
        m_remark_type_button_sprite.spriteName = m_guild_sprite.spriteName;
        m_exclusion_select_group.ChangeON( m_guild_button );
    }

    private void ClickPartyButton()
    {
        m_remark_type_button_sprite.spriteName = m_party_sprite.spriteName;
        m_exclusion_select_group.ChangeON( m_party_button );
    }
}
