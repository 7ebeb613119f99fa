/*
 * Displays one element entry as a bar. Assigning MetaData casts the value to BarMetaData and
 * rewrites the label by filling a localized template with the element's name.
 */
using UnityEngine;
using System;

namespace MobBook
{
	public class ElementBar : BarBase 
	{
		[SerializeField]
		private UILabel m_name_label;

		private BarMetaData m_meta_data;

		public override object MetaData
		{
			get { return m_meta_data; }

			set
			{
				// Any other type throws InvalidCastException here; null casts fine but then throws
				// on the element_type read below.
				m_meta_data = ( BarMetaData ) value;

				var element_type_text = StringTable.GetStringTable(StringTable.TableData.STATUS_001);

				var element_name = CommonUtil.GetElementTypeName( m_meta_data.element_type, false );

				var text = string.Format(element_type_text, element_name );
				
				m_name_label.text = text;
			}
		}
		
		// -----------------------------------------------
		// - クラス
		// -----------------------------------------------
		public class BarMetaData : System.Object
		{
			public ElementType element_type;
			public BarMetaData() {}
			public BarMetaData( ElementType element_type )
			{
				this.element_type = element_type;
			}
		}
	}
}
