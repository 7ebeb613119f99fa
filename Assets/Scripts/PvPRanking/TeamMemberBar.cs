/*
 * Ranking bar that shows one team member's name, level and job through a CharacterBar.
 */
using UnityEngine;

namespace PvPRanking
{
	public class TeamMemberBar : BarBase
	{
		public class BarMetaData
		{
			public int character_no;

			public string name;

			public int level;

			public int job_id;

			public BarMetaData()
			{
			}

			public BarMetaData(int character_no, string name, int level, int job_id)
			{
				this.character_no = character_no;
				this.name = name;
				this.level = level;
				this.job_id = job_id;
			}
		}

		[SerializeField]
		private CharacterBar m_character_bar;

		private BarMetaData m_meta_data;

		public override object MetaData
		{
			get
			{
				return m_meta_data;
			}
			set
			{
				// A value that is not a BarMetaData throws on the cast; character_no is stored but
				// never displayed.
				m_meta_data = (BarMetaData)value;
				m_character_bar.SetInfo(m_meta_data.name, m_meta_data.level, m_meta_data.job_id);
			}
		}
	}
}
