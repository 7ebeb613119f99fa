/*
 * Builds the guild menu. On start it hides the main UI and creates five guild panels under the UI
 * root, keeping their components. After one frame it fetches the player's guild and members behind
 * a connecting dialog. If the guild has no leader, it shows an OK message and calls AllDelete,
 * which restores the main UI and destroys the panels and this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildMenuExec : MonoBehaviour
{
	public GuildInfoExec			guildInfo;
	public GuildStatusExec		 	guildStatus;
	public GuildLevelUpInfoExec		guildLvUpInfo;
	public GuildLevelUpExec			guildLvUp;
	public GuildStyleListDetail		guildStyleListDetail;
	//header info
	public GuildInfo				m_guildInfo;
	public bool						m_masterFlag;
	public GuildMemberInfo[]		m_member_infos;
	public bool						m_subMasterFlag;
	public int						m_subMasterCount;
	public FriendInfo[]				m_friendInfo;

	// Use this for initialization
	IEnumerator Start ()
	{
		UIManager.MainUIVisible = false;
		{
			GameObject panelObject = CommonApiBase.CreateUi (GameConstants.UI_ROOT_PATH, "GuildMenuScene/GuildInfo");
			guildInfo = panelObject.GetComponent<GuildInfoExec> ();
		}
		{
			GameObject panelObject = CommonApiBase.CreateUi (GameConstants.UI_ROOT_PATH, "GuildMenuScene/GuildStatus");
			guildStatus = panelObject.GetComponent<GuildStatusExec> ();
		}
		{
			GameObject panelObject = CommonApiBase.CreateUi (GameConstants.UI_ROOT_PATH, "GuildMenuScene/CtasterDetail/CtDetail");
			guildLvUpInfo = panelObject.GetComponent<GuildLevelUpInfoExec> ();
		}
		{
			GameObject panelObject = CommonApiBase.CreateUi (GameConstants.UI_ROOT_PATH, "GuildMenuScene/GuildLevelUp");
			guildLvUp = panelObject.GetComponent<GuildLevelUpExec> ();
		}
		{
			GameObject panelObject = CommonApiBase.CreateUi (GameConstants.UI_ROOT_PATH, "GuildMenuScene/CatasterDetail/CtListDetail");
			guildStyleListDetail = panelObject.GetComponent<GuildStyleListDetail> ();
		}
		// Defers the guild request to the next frame, after the panels are created.
		yield return null;
		// No-op callback for the OK window; its result is ignored.
		System.Action<bool> cb = delegate(bool res) {};
		//get my guild info
		{
			CommonUtilBase.CreateConnectDialog();
			// Blocks the coroutine until the request finishes; the callback fills m_guildInfo and
			// m_member_infos, which the leader check below reads.
			yield return CommonApi.GetGuildInfoStart( 
			                                         delegate(GuildInfo info,GuildMemberInfo[] member) {
				m_guildInfo		= info;
				m_member_infos	= member;
			}
			                                         ,0
			                                         ,true );
			CommonUtilBase.DeleteConnectDialog();
		}
		// A leader_no of zero or less shows the lost-guild message and closes the menu.
		if( m_guildInfo.leader_no <= 0 ){
			OkWindowExec.Create(cb, StringTable.GetStringTable(StringTable.TableData.GUILDMENU_YOU_LOSE_YOUR_GUILD_TEXT), StringTable.GetStringTable(StringTable.TableData.GUILDMENU_ERROR_EVENTS_TITLE));
			AllDelete();
		}
	}

	public void AllDelete(){
		UIManager.MainUIVisible = true;

		DestroyImmediate( guildInfo.gameObject );
		DestroyImmediate( guildStatus.gameObject );
		DestroyImmediate( guildLvUpInfo.gameObject );
		DestroyImmediate( guildLvUp.gameObject );
		DestroyImmediate( guildStyleListDetail.gameObject );
		// This object is destroyed last, after every panel reference has been used.
		DestroyImmediate( this.gameObject );
	}
}
