/*
 * Fills one member row with name, level and short job name whenever MemberInfo is assigned; the
 * property can only be written, not read.
 */
using UnityEngine;

public class SiegeAllianceGuildMemberBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_NameLabel;
	[SerializeField]
	private UILabel m_LevelLabel;
	[SerializeField]
	private UILabel m_LevelTextLabel;
	[SerializeField]
	private UILabel m_JobLabel;

	private readonly int WINDOW_HALF_SIZE = 175;

	public GuildMemberInfo MemberInfo
	{
		set
		{
			m_NameLabel.text = value.name;
			m_LevelLabel.text	 = value.lv.ToString();
			m_JobLabel.text	 = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(value.job_no);
		}
	}
}
