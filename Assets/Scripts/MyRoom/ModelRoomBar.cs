/*
 * Shows one model-room row in a highlight list. Setting MetaData stores a BarMetaData and puts the
 * name of the field looked up by field_no into the label.
 */
using UnityEngine;

namespace MyRoom
{
	public class ModelRoomBar : HighlightBarBase
	{
		[SerializeField]
		private UILabel m_name_label;
		private BarMetaData m_meta_data;

		public override object MetaData
		{
			get
			{
				return this.m_meta_data;
			}
			set
			{
				this.m_meta_data = (BarMetaData)value;
				FieldElement fieldElement = GlobalResources.GLOBAL_RESOURCES.fieldData.find(this.m_meta_data.field_no);
				// An unknown field_no leaves whatever text the label already had.
				if (fieldElement != null)
				{
					this.m_name_label.text = fieldElement.field_jname;
				}
			}
		}

		public class BarMetaData
		{
			public int field_no;

			public BarMetaData()
			{
			}

			public BarMetaData(int field_no)
			{
				this.field_no = field_no;
			}
		}
	}
}
