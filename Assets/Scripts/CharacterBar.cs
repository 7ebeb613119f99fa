/*
 * Fills the labels of a character bar, either from separate name, level and job values or from a
 * FriendInfo record. Any label left unassigned in the inspector is skipped.
 */
using UnityEngine;

public class CharacterBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_character_name_label = null;
	[SerializeField]
	private UILabel m_level_label = null;
	[SerializeField]
	private UILabel m_job_name_label = null;
	[SerializeField]
	private UILabel m_login_status_label = null;
	[SerializeField]
	private UILabel m_id_label = null;

	/// <summary>
	/// キャラ情報を表示させる
	/// </summary>
	/// <param name="name">キャラ名.</param>
	/// <param name="level">レベル</param>
	/// <param name="job_id">職業ID</param>
	public void SetInfo(string name , int level , int job_id)
	{
		if (m_character_name_label != null) 
		{
			m_character_name_label.text = name;
		}
		if (m_job_name_label != null) 
		{
			// The job ID is turned into a short job name through the global job data.
			m_job_name_label.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(job_id);
		}
		if (m_level_label != null) 
		{
			// The level is inserted into a format string taken from the string table.
			m_level_label.text = string.Format( StringTable.GetStringTable(StringTable.TableData.취미레벨) ,level);
		}
	}

	/// <summary>
	/// フレンド情報情報をバーに表示させる
	/// </summary>
	/// <param name="friend_info">Friend info.</param>
	public void SetFriendInfo(FriendInfo friend_info)
	{
		if (m_character_name_label != null) 
		{
			m_character_name_label.text = friend_info.inCharaName;
		}
		if (m_level_label != null) 
		{
			m_level_label.text = string.Format( StringTable.GetStringTable(StringTable.TableData.취미레벨) ,friend_info.inLevel);
		}
		if (m_job_name_label != null) 
		{
			m_job_name_label.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(friend_info.inJobNo);
		}
		// Only the friend variant fills the ID and login status labels.
		if (m_id_label != null) 
		{
			m_id_label.text = string.Format( StringTable.GetStringTable(StringTable.TableData.캐릭터아이디) ,friend_info.inCharaNo);
		}

		if (m_login_status_label != null) 
		{
			// Logged-in friends show their login channel through a table format string; others
			// show the table's fixed offline text.
			if (friend_info.inLogined) 
			{
				m_login_status_label.text = string.Format( StringTable.GetStringTable(StringTable.TableData.로그인채널) ,friend_info.login_channel);
			} 
			else 
			{
				m_login_status_label.text = StringTable.GetStringTable(StringTable.TableData.오프라인) ;
			}
		}
	}
}
