using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Matching of an official PvP tournament's team: the matching button looks for the room the
/// server has matched the team into and enters it. Entering reports REGIST in the qualifying
/// and OK in the final selection; closing reports WINDOW_CLOSE. The server knows the team
/// (team_no) of the player, so the room list asks for the player's own team's room.
/// </summary>
public class OfficialPvMatchingWindow : UiPanelControl
{
	/// <summary>Organize type of the room list that gives the room of one's own team.</summary>
	private const int MY_TEAM_ROOM_ORGANIZE_TYPE = 4;

	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_TimeLabel;

	private Action<GameConstants.WindowResult> m_Result;
	private OfficialPvElement m_PvInSessionEle;
	private OfficialPvRulesElement m_PvInSessionRule;
	private OfficialPvMenuManager.OfficialPvState m_State;
	private bool m_IsProcessing;

	public static OfficialPvMatchingWindow Create(Action<GameConstants.WindowResult> res, OfficialPvElement ele, OfficialPvRulesElement rule, int team_no, OfficialPvMenuManager.OfficialPvState state)
	{
		var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "OfficialPvMatchingWindow").GetComponent<OfficialPvMatchingWindow>();
		window.m_Result = res;
		window.m_PvInSessionEle = ele;
		window.m_PvInSessionRule = rule;
		window.m_State = state;
		return window;
	}

	private void Start()
	{
		if (m_TitleLabel != null)
		{
			m_TitleLabel.text = m_PvInSessionEle.tournament_name;
		}
		// The hours of the day the matches are played.
		if (m_TimeLabel != null && m_PvInSessionRule != null)
		{
			m_TimeLabel.text = m_PvInSessionRule.game_start_time + " - " + m_PvInSessionRule.game_end_time;
		}
	}

	public override void OnChildClick(GameObject component)
	{
		if (m_IsProcessing)
		{
			return;
		}
		switch (component.name)
		{
		case "MatchingButton":
			StartCoroutine(Matching());
			break;
		case "BackButton":
			Close(GameConstants.WindowResult.WINDOW_CLOSE);
			break;
		}
	}

	public override void OnBackKey()
	{
		if (OverlayUiPanelControl.isExist || m_IsProcessing)
		{
			return;
		}
		Close(GameConstants.WindowResult.WINDOW_CLOSE);
	}

	/// <summary>Enters the team's room, or tells that no room has been matched yet.</summary>
	private IEnumerator Matching()
	{
		m_IsProcessing = true;
		long room_uid = 0;
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.OfficialPvpListRoomStart(delegate(long uid, PvpRoomInfo[] rooms)
		{
			room_uid = uid;
		}, MY_TEAM_ROOM_ORGANIZE_TYPE, m_PvInSessionEle.tournament_no);
		CommonUtilBase.DeleteConnectDialog();
		m_IsProcessing = false;
		if (room_uid == 0)
		{
			OkWindowExec.Create(delegate(bool res)
			{
			}, StringTable.SystemUI38, StringTable.GetStringTable(StringTable.TableData.PVP_MATCHING_WAITING));
			yield break;
		}
		NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;
		CommonApi.PvpEnterMap(room_uid);
		Close(m_State == OfficialPvMenuManager.OfficialPvState.Qualifying ? GameConstants.WindowResult.REGIST : GameConstants.WindowResult.OK);
	}

	private void Close(GameConstants.WindowResult res)
	{
		if (m_Result != null)
		{
			m_Result(res);
		}
		Destroy(gameObject);
	}
}
