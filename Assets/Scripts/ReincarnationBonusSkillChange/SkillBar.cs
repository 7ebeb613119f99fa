/*
 * A highlightable list bar that shows one skill item: setting its metadata looks the item up in
 * the global skill item table and fills the name, icon and skill point cost labels.
 */
using UnityEngine;

namespace ReincarnationBonusSkillChange
{
	public class SkillBar : HighlightBarBase
	{
		[SerializeField]
		private UILabel m_name_label;
		[SerializeField]
		private UILabel m_sp_label;
		[SerializeField]
		private UISprite m_icon;

		private BarMetaData m_meta_data;


		public override object MetaData
		{
			get { return m_meta_data; }
			// The value must be a BarMetaData, since another type throws InvalidCastException and
			// null throws when the id is read; if the item id is not found, every label keeps what
			// it showed before.
			set
			{
				m_meta_data = (BarMetaData)value;
				var skill_item_data = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(m_meta_data.skill_item_id);

				if (skill_item_data != null)
				{
					m_name_label.text = skill_item_data.japanese_name;
					AtlasResources.inst.SetSkillSpriteAtlas(m_icon, skill_item_data.icon_texture_name);

					SkillElement skill_data = GlobalResources.GLOBAL_RESOURCES.skillData.find(skill_item_data.charge0_normal_skill_id);

					if (skill_data != null)
					{
						// The ITEM string table entry is the format pattern and
						// consume_skill_point is its only argument; the cost comes from the item's
						// charge0_normal_skill_id skill.
						m_sp_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.ITEM), skill_data.consume_skill_point);
					}
					else
					{
						m_sp_label.text = string.Empty;
					}
				}
			}
		}

		/// <summary>
		/// Per-bar data handed to BarListManager and read back on click; it carries only the skill
		/// item id.
		/// </summary>
		public class BarMetaData
		{
			public int skill_item_id;

			public BarMetaData()
			{
			}


			public BarMetaData(int skill_item_id)
			{
				this.skill_item_id = skill_item_id;
			}
		}
	}
}
