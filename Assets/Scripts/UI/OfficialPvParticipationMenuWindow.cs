using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One room of an official PvP tournament: the enter button goes into the room and reports
/// OUTPUT_RESULT; closing reports WINDOW_CLOSE. Whether the player plays or watches there
/// (isInspection, from the watching list) the server tells by the player's team in the room, so
/// the rule and the flag only come along with the room.
/// </summary>
public class OfficialPvParticipationMenuWindow : UiPanelControl
{
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_RoomNameLabel;
	[SerializeField] private UILabel m_MemberLabel;

	private Action<GameConstants.WindowResult> m_Result;
	private OfficialPvElement m_PvInSessionEle;
	private PvpRoomInfo m_RoomInfo;
	private bool m_IsProcessing;

	public static OfficialPvParticipationMenuWindow Create(Action<GameConstants.WindowResult> res, OfficialPvElement ele, OfficialPvRulesElement rule, PvpRoomInfo room, bool isInspection)
	{
		var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "OfficialPvParticipationMenuWindow").GetComponent<OfficialPvParticipationMenuWindow>();
		window.m_Result = res;
		window.m_PvInSessionEle = ele;
		window.m_RoomInfo = room;
		return window;
	}

	private void Start()
	{
		if (m_TitleLabel != null)
		{
			m_TitleLabel.text = m_PvInSessionEle.tournament_name;
		}
		if (m_RoomNameLabel != null)
		{
			m_RoomNameLabel.text = m_RoomInfo.roomName;
		}
		if (m_MemberLabel != null)
		{
			m_MemberLabel.text = m_RoomInfo.current_join + "/" + m_RoomInfo.maximum_join;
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
		case "EnterButton":
			StartCoroutine(Enter());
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

	/// <summary>Enters the room while it still exists; a room already gone is told and the window closes.</summary>
	private IEnumerator Enter()
	{
		m_IsProcessing = true;
		PvpRoomDetailInfo? detail = null;
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.PvpGetRoomDetailStart(delegate(PvpRoomDetailInfo? res)
		{
			detail = res;
		}, m_RoomInfo.room_uid);
		CommonUtilBase.DeleteConnectDialog();
		m_IsProcessing = false;
		if (!detail.HasValue)
		{
			OkWindowExec.Create(delegate(bool res)
			{
				Close(GameConstants.WindowResult.WINDOW_CLOSE);
			}, StringTable.SystemUI38, StringTable.GetStringTable(1995u));
			yield break;
		}
		// Playing or watching is told by the server from the player's team in the room.
		NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;
		CommonApi.PvpEnterMap(m_RoomInfo.room_uid);
		Close(GameConstants.WindowResult.OUTPUT_RESULT);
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
