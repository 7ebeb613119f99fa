/*
 * Fills one guild-member row and manages its scout-permission toggle. SetInfo copies the member
 * record and the viewer's rank flags into labels and a rank icon, then decides whether the toggle
 * is clickable. Update watches the PermmisionButton added in Awake and relabels the toggle when a
 * master or sub-master viewer flips it. Clicks go by SendMessage to the receiver given to SetInfo,
 * and IsPermmisionChanged and SendPermmision compare and submit the toggled value.
 */
using UnityEngine;
using System.Collections;

public partial class GuildMemberBar : MonoBehaviour 
{

	[SerializeField] private UILabel m_playerNoLabel;
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private UILabel levelLabel;
	[SerializeField] private UILabel	jobLabel;
	[SerializeField] private UILabel	onlineLabel;
	[SerializeField] private GameObject joinButton;
	[SerializeField] private UISlicedSprite joinBack;
	[SerializeField] private UILabel		joinLabel;
	[SerializeField] private UISprite		masterMark;
	[SerializeField] private UILabel		loginDateLabel;

	private const int WINDOW_HALF_SIZE = 155;
	private const string MASTER_ICON_NAME = "CrownIcon";
	private const string SUB_MASTER_ICON_NAME = "StarIcon";

	private  GuildMemberInfo   m_info;
	/// <summary>
	/// Rank of the viewing player, passed into SetInfo; m_member_master and m_member_sub_master
	/// hold the rank of the member shown.
	/// </summary>
	private  bool  m_masterFlag = false;
	
	private  UIPanel				m_panel;
	private	 Transform				parent;

	private GameObject				eventReceiver;
	private string					callWhenSelected;
	
	private PermmisionButton		joinPermmision;
	
	/// <summary>
	/// Last toggle value mirrored from joinPermmision, compared with m_info.permission_scout to
	/// detect an edit.
	/// </summary>
	private bool					joinFlag = false;

	private 	bool	m_subMasterFlag;

	private bool	m_member_sub_master;
	private bool	m_member_master;

	public GuildMemberInfo GetMemberInfo()
	{
		return m_info;
	}

	public bool GetMasterFlag()
	{
		return m_masterFlag;
	}

	public bool GetSubMasterFlag()
	{
		return m_subMasterFlag;
	}

	void Awake()
	{
		// SetInfo writes this component's flag, so Awake has to run before SetInfo.
		joinPermmision = joinButton.AddComponent<PermmisionButton>();
	}

	void	Start() 
	{
		parent = this.transform.parent.transform;
		// Expects the UIPanel on the bar's grandparent.
		m_panel = parent.parent.GetComponent<UIPanel>();
	}
	
	void	Update() 
	{
		if (m_masterFlag || m_subMasterFlag)
		{
			// Reacts only when the flag changes, so the label is rewritten once per toggle rather
			// than every frame.
			if (joinPermmision.permmisionFlag != joinFlag)
			{
				joinFlag = joinPermmision.permmisionFlag;

				if (joinFlag)
				{
					joinLabel.text = StringTable.GetStringTable( StringTable.TableData.ST_675 );
				}
				else
				{
					joinLabel.text = StringTable.GetStringTable( StringTable.TableData.ST_674 );
				}
				// Once switched on for a master or sub-master row, the toggle is locked and Update
				// never unlocks it.
				if (joinFlag && (m_member_master || m_member_sub_master))
				{
					joinButton.GetComponent<Collider>().enabled		= false;
					joinBack.enabled												= false;
				}
			}
		}
	}
	
	public void SetInfo(
	GameObject		in_eventReceiver,
	string			callName,
	GuildMemberInfo	in_info,
	bool			in_masterFlag,
	bool			in_subMasterFlag)
	{
		eventReceiver				= in_eventReceiver;
		callWhenSelected = callName;
		m_info						= in_info;
		m_masterFlag				= in_masterFlag;
		m_subMasterFlag				= in_subMasterFlag;

		// The member counts as master when the guild's leader_no equals its charactor_no; for the
		// icon, master wins over sub-master.
		m_member_master		= GuildManager.m_inst.guildMenu.m_guildInfo.leader_no == m_info.charactor_no;
		m_member_sub_master			= m_info.sub_leader_flg == 1;

		m_playerNoLabel.text		= string.Format(Settings.PlayerNoFormat, StringTable.GetStringTable( StringTable.TableData.ST_682 ), m_info.charactor_no);
		nameLabel.text				= m_info.name;
		levelLabel.text				= m_info.lv.ToString();
		jobLabel.text				= GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(m_info.job_no);
		if (m_info.login_active)
		{
			loginDateLabel.text		= "";
		}
		else
		{
			loginDateLabel.text		= GuildUtil.GetLastLoginTimeString(m_info.login_date);
		}
		if (m_info.login_active)
		{
			onlineLabel.text		= m_info.login_channel + "";
		}
		else
		{
			onlineLabel.text		= StringTable.GetStringTable( StringTable.TableData.ST_678 );
		}

		if (m_member_master)
		{
			masterMark.enabled		= true;
			masterMark.spriteName	= MASTER_ICON_NAME;
		}
		else if (m_member_sub_master)
		{
			masterMark.enabled		= true;
			masterMark.spriteName	= SUB_MASTER_ICON_NAME;
		}
		else
		{
			masterMark.enabled		= false;
		}

		joinLabel.text								= StringTable.GetStringTable( m_info.permission_scout ? StringTable.TableData.ST_675 : StringTable.TableData.ST_674 );
		joinFlag									= m_info.permission_scout;
		// Syncing the button means the next Update sees no change and keeps this label.
		joinPermmision.permmisionFlag				= joinFlag;

		var isSelf									= (m_info.charactor_no == PlayerController.inst.fieldPlayer.playerNo);
		// A viewer without either rank ends in the last branch for every row, so the toggle is
		// locked there.
		if (isSelf && joinFlag)
		{
			joinButton.GetComponent<Collider>().enabled	= false;
			joinBack.enabled							= false;
		}
		else if (m_masterFlag || m_subMasterFlag)
		{
			if (joinFlag && (m_member_master || m_member_sub_master))
			{
				joinButton.GetComponent<Collider>().enabled	= false;
				joinBack.enabled							= false;
			}
			else
			{
				joinButton.GetComponent<Collider>().enabled = true;
				joinBack.enabled							= true;
			}
		}
		else
		{
			joinButton.GetComponent<Collider>().enabled	= false;
			joinBack.enabled							= false;
		}

		if (isSelf)
		{
			// Only the player's own row publishes its permission to the shared GuildManager flag.
			GuildManager.permmisionFlag = m_info.permission_scout;
		}
	}
	
	private void OnClick()
	{
		// Passes this bar so the receiver can read GetMemberInfo; a receiver lacking the method
		// raises no error.
		eventReceiver.SendMessage(callWhenSelected, this, SendMessageOptions.DontRequireReceiver);
	}

	public IEnumerator SendPermmision(System.Action<ServerApiResult> res)
	{
		// Submits the current joinFlag for this member and hands the server result to res.
		yield return CommonApi.SetGuildPermmisionStart((apiResult) => res(apiResult), m_info.charactor_no, joinFlag, false);
	}


	public bool IsPermmisionChanged()
	{
		// m_info is not updated in this class, so this stays true after sending until SetInfo runs
		// again.
		return m_info.permission_scout != joinFlag;
	}
}
