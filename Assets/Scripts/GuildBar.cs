/*
 * A clickable guild list entry that shows a guild's name, optionally a mark and a member count,
 * and passes its guild record to a callback when clicked. Awake sets a do-nothing callback, one
 * SetInfo overload then stores the record and the real callback, and SetMemberCount fills the
 * count label.
 */
using UnityEngine;

public class GuildBar : MonoBehaviour
{
    [SerializeField]
    UILabel nameLabel = null;

    [SerializeField]
    UILabel memberNumLabel = null;

	[SerializeField]
	UISprite eMark = null;

	[SerializeField]
	UILabel memberTextLabel = null;
    
	GuildRecruitListRespons.GuildRecruitInfo m_guildInfo = null;

    System.Action<GuildRecruitListRespons.GuildRecruitInfo> m_callWhenSelected;

	[SerializeField]
	UISlicedSprite m_windowFrame = null;

	UIPanel m_panel = null;
	Transform parent = null;
	readonly int WINDOW_HALF_SIZE = 160;	//!< ウィンドウの半分性の大きさ
    void Awake()
    {
		memberTextLabel.text = StringTable.GetStringTable( StringTable.TableData.GUILD_MEMBER_TEXT );
		// With this default, a click before SetInfo does nothing instead of calling a null
		// delegate.
		m_callWhenSelected = (GuildRecruitListRespons.GuildRecruitInfo arg) => { return; };
	}

	void Start()
	{
		parent = transform.parent;
		m_panel = parent.parent.GetComponent< UIPanel >();
	}

	void Update()
	{

    }

    // ギルド所属時
    public void SetInfo(GuildListExec listExec, System.Action<GuildRecruitListRespons.GuildRecruitInfo> dst, GuildRecruitListRespons.GuildRecruitInfo in_guildInfo)
    {
        m_callWhenSelected = dst;


        m_guildInfo = in_guildInfo;

		// 名前
		nameLabel.text = m_guildInfo.name;

		// The mark shows only when apply info is enabled and this guild's number equals either the
		// applied guild number or nonGuildInfo's number.
		if ( listExec.m_applyInfo.enable )
		{
			// 自分のギルドバーの場合
			if ( m_guildInfo.guild_no == listExec.m_applyInfo.guildNo )
			{
				//!< 所属ギルドマーク
				eMark.enabled = true;
			}
			else if ( listExec.nonGuildInfo.guild_no == in_guildInfo.guild_no )
			{
				//!< 所属ギルドマーク
				eMark.enabled = true;
			}
			else
			{
				//!< 所属ギルドマーク
				eMark.enabled = false;
			}
		}
		else
		{
			//!< 所属ギルドマーク
			eMark.enabled = false;
		}
	}

	/// <summary>
	/// Compact layout with the name centred and the mark and member labels hidden.
	/// </summary>
	public void SetInfo(System.Action<GuildRecruitListRespons.GuildRecruitInfo> dst, GuildRecruitListRespons.GuildRecruitInfo guildInfo)
    {
        m_callWhenSelected = dst;
        m_guildInfo = guildInfo;

        nameLabel.text = m_guildInfo.name;
        nameLabel.pivot = UIWidget.Pivot.Center;
        nameLabel.transform.SetLocalPosX(0);
        eMark.enabled = false;
        memberTextLabel.enabled = false;
        memberNumLabel.enabled = false;

        // Collider and frame are both set to 250 by 80, so the clickable area matches the visible
        // frame.
        gameObject.GetComponent<BoxCollider>().size = new Vector3(250f, 80f, 1f);
        m_windowFrame.gameObject.transform.localScale = new Vector3(250f, 80f, 0f);

	}

    public void SetMemberCount( int in_memberNum, int in_maxMember )
    {
        // For example, 12 and 30 give "12", then the text fetched from the native message table,
        // then "30".
        memberNumLabel.text = in_memberNum + Module.Native.NativeWrapper.ASMsgGetEventParam(Module.PdbEventParamLabeFileName3, Module.EventParamLabel3.MAP_TEXT_GUILD_31) + in_maxMember;
    }

    void OnClick()
    {
        m_callWhenSelected(m_guildInfo);
    }
}
