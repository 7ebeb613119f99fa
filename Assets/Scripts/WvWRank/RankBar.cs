/*
 * Shows one rank row in a highlight list. Assigning MetaData looks up the rank's name by id, then
 * greys out the row and disables its clicks unless it is the player's next rank.
 */
using UnityEngine;

namespace WvWRank
{
	public class RankBar : HighlightBarBase
	{
		[SerializeField] UILabel m_name_label;
		[SerializeField] Collider m_collider;

		public class BarMetaData
		{
			public int id;
			public bool is_next_player_rank;
			public BarMetaData(){}
			public BarMetaData(int id, bool is_next_player_rank)
			{
				this.id = id;
				this.is_next_player_rank = is_next_player_rank;
			}
		}

		public override object MetaData { 
			get{ return m_meta_data; }
			set { 
				// Any value other than a BarMetaData makes this cast throw; a null value passes
				// the cast but fails when its id is read.
				m_meta_data = (BarMetaData)value;
				var element = GlobalResources.GLOBAL_RESOURCES.wvwRankData.GetOrDefault(m_meta_data.id);
				// An id with no rank entry leaves the previous label text in place.
				if (element != null)
				{
					m_name_label.text = element.Name;
				}
				m_name_label.color = m_meta_data.is_next_player_rank ? Color.white : Color.gray;
				m_collider.enabled = m_meta_data.is_next_player_rank;
			}
		}

		BarMetaData m_meta_data;
	}
}
