/*
 * Shows one player entry in the multi-address picker. Assigning MetaData stores the record and at
 * once writes its name and job name into the labels, and its level and id through format strings
 * from StringTable.
 */
using UnityEngine;

public class MailMultiAddressSelectBar : BarBase
{
	public class BarMetaData
	{
		public int id;
		public string name;
		public int level;
		public string job_name;
	}
	
	[SerializeField]
	private UILabel m_name_label;
	[SerializeField]
	private UILabel m_level_label;
	[SerializeField]
	private UILabel m_job_name_label;
	[SerializeField]
	private UILabel m_id_label;
	
	private BarMetaData	m_meta_data;

	public static readonly string	kResourcePath = "MailMultiAddressSelectBar";

	public override object MetaData
	{
		get
		{
			return m_meta_data;
		}
		set
		{
			// The cast throws if the value is not a BarMetaData. A null value passes the cast but
			// fails on the label writes below.
			m_meta_data = (BarMetaData)value;
			
			m_name_label.text = m_meta_data.name;
			m_level_label.text = string.Format(StringTable.GetStringTable((StringTable.TableData)2506), m_meta_data.level);
			m_job_name_label.text = m_meta_data.job_name;
			m_id_label.text = string.Format(StringTable.GetStringTable((StringTable.TableData)2507), m_meta_data.id);
		}
	}
}
