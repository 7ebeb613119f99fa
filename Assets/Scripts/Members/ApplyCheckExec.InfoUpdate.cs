using System.Collections;
using System.Collections.Generic;

public partial class ApplyCheckExec
{
	/// <summary>
	/// Shows the applications of a kind from its first page: the guild's pending applications are
	/// fetched again, and for party and friend applications the profile of each applying character
	/// not yet cached is fetched, before the bars are rebuilt.
	/// </summary>
	IEnumerator InfoUpdate(BarKind kind)
	{
		m_SelectKind = kind;
		ButtonColorChange();

		int count;
		if (kind == BarKind.Guild)
		{
			yield return CommonApi.ListGuildApplicationStart(infos =>
			{
				m_ApplyInfoArray = infos != null ? new List<GuildApplicationListRespons.GuildApplicationInfo>(infos) : new List<GuildApplicationListRespons.GuildApplicationInfo>();
			});
			count = m_ApplyInfoArray.Count;
		}
		else
		{
			List<FriendManager.ApplyInfo> applies = FriendManager.m_inst.GetApplyList((FriendManager.ApplyKind)kind);
			foreach (FriendManager.ApplyInfo apply in applies.ToArray())
			{
				int player_no = apply.playerNo;
				yield return GetProfile(player_no, profile =>
				{
					if (profile != null)
					{
						m_ProfDict[player_no] = profile.info;
					}
				});
			}
			count = applies.Count;
		}

		m_ApplyNumLabel.text = count.ToString();
		m_BarPageCtrl.CalcMaxPage(count, MAX_BAR_COUNT);
		m_BarPageCtrl.NowPage = 1;
		UpdateBar();
	}
}
