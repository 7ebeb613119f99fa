using System.Collections;
using System.Collections.Generic;

public partial class PvRoomSearchWindow
{
	/// <summary>
	/// Fetches the room list again for the current category, keeps the rooms that pass the filters
	/// of the server kind and whose rule is permitted here, pages them by PAGE_MAX_BAR and shows
	/// the page. firstPage goes back to the first page (a page past the new end always does);
	/// connectDialog shows the connect dialog while the server is asked.
	/// </summary>
	private IEnumerator GetRoomInfoList(bool firstPage, bool connectDialog)
	{
		if (connectDialog)
		{
			CommonUtilBase.CreateConnectDialog();
		}
		PvpRoomInfo[] rooms = new PvpRoomInfo[0];
		yield return CommonApi.PvpListRoomStart(delegate(long id, PvpRoomInfo[] list)
		{
			rooms = list ?? new PvpRoomInfo[0];
		}, 0, GetSeachTeamType(m_NowCategory), isCountMode);
		bool isSport = GameConstants.IsSportServer(ServerInfo.currentServerInfo.serverGroupNo);
		PvRoomFilter[] filters = isSport ? m_sport_filters : m_filters;
		List<PvpRoomInfo> passed = new List<PvpRoomInfo>();
		foreach (PvpRoomInfo room in rooms)
		{
			if (System.Array.TrueForAll(filters, filter => filter(room)))
			{
				passed.Add(room);
			}
		}
		PvpRoomInfo[] permitted = new PvpRoomInfo[0];
		yield return GetPermitLocaleRoomList(delegate(PvpRoomInfo[] list)
		{
			permitted = list;
		}, passed.ToArray());
		if (connectDialog)
		{
			CommonUtilBase.DeleteConnectDialog();
		}
		m_RoomInfoList.Clear();
		m_MaxPage = CreateRoomInfoList(0, new List<PvpRoomInfo>(permitted)) + 1;
		if (firstPage || m_MaxPage <= m_NowPage)
		{
			m_NowPage = 0;
		}
		if (m_RoomBarList.Count > 0)
		{
			UpdatePage();
		}
	}
}
