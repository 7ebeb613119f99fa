/*
 * List row for one possessed seed. Assigning MetaData stores the seed info and writes the seed's
 * name and amount into the label through a localized format string.
 */
using UnityEngine;

namespace GuildRoomField
{
	public class SeedBar : HighlightBarBase
	{
		[UnityEngine.SerializeField]
		private UILabel m_name_label;
		private BarMetaData m_meta_data;

		public override object MetaData
		{
			get
			{
				return m_meta_data;
			}
			set
			{
				m_meta_data = (BarMetaData)value;
				// If the seed id is not in the seed item data, the label keeps whatever text it
				// had before.
				var seed_element = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.Find(m_meta_data.seed_info.seed_id);
				if (seed_element != null)
				{
					m_name_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.seed_select_window_bar_name_amount), seed_element.name, m_meta_data.seed_info.amount);
				}
			}
		}

		public class BarMetaData
		{
			public PossessionSeedInfo seed_info;
		}
	}
}
