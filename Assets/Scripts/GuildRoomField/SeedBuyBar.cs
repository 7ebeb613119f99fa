/*
 * List row for a purchasable seed. Setting MetaData looks up the seed id and shows its name,
 * leaving the label unchanged if the id is unknown.
 */
namespace GuildRoomField
{
	public class SeedBuyBar : HighlightBarBase
	{
		[UnityEngine.SerializeField]
		private UILabel m_name_label;

		public class BarMetaData
		{
			public int seed_id;
		}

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
				var seed_element = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.Find(m_meta_data.seed_id);
				if (seed_element != null)
				{
					m_name_label.text = seed_element.name;
				}
			}
		}
	}
}
