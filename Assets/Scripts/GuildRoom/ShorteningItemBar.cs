/*
 * A list bar that, when given its metadata, looks up an item by number and shows that item's name
 * and icon.
 */
using UnityEngine;

namespace GuildRoom
{
	public class ShorteningItemBar : BarBase
	{
		[SerializeField]
		private UILabel m_name_label;

		[SerializeField]
		private UISprite m_icon_sprite;

		private BarMetaData m_meta_data;

		public class BarMetaData
		{
			public int item_no;
		}

		public override object MetaData
		{
			get { return m_meta_data; }
			set
			{
				// Any value that is not a BarMetaData throws here, and a null value fails on the
				// item_no read below.
				this.m_meta_data = (BarMetaData)value;
				ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.m_meta_data.item_no);

				// An unknown item number leaves the label and sprite as they were.
				if (item != null)
				{
					this.m_name_label.text = item.jpName;
					this.m_icon_sprite.spriteName = item.iconPath;
				}
			}
		}
	}
}
