/*
 * A highlightable list row for one friend. Assigning MetaData fills in the name, the formatted
 * level, the formatted ID and the index text. Toggling IsSelected also turns the BarNameIndent on
 * or off, so the index shows and the name shifts only while the row is selected.
 */
using UnityEngine;

namespace FriendPushNotifications
{
	public class FriendBar : HighlightBarBase
	{
		/// <summary>
		/// This is plain row data. FriendManager fills in name, level and id but never sets index,
		/// so index keeps its default of 0 unless some other code assigns it.
		/// </summary>
		public class BarMetaData
		{
			public string name;

			public int level;

			public int id;

			public int index;
		}

		[SerializeField]
		private UILabel m_name_label;

		[SerializeField]
		private UILabel m_level_label;

		[SerializeField]
		private UILabel m_id_label;

		[SerializeField]
		private BarNameIndent m_indent;

		private BarMetaData m_meta_data;

		protected BarNameIndent indent
		{
			get
			{
				return m_indent;
			}
		}

		protected BarMetaData meta_data
		{
			get
			{
				return m_meta_data;
			}
		}

		public override object MetaData
		{
			get
			{
				return m_meta_data;
			}
			set
			{
				// The value is cast directly, so anything other than a BarMetaData throws here,
				// before any label changes.
				m_meta_data = (BarMetaData)value;
				SetLabelText(m_name_label, m_meta_data.name);
				SetLabelText(m_level_label, Format(GetString(StringTable.TableData.FRIEND_PUSH_NOTIFICATIONS_CONFIRMATION_WINDOW_LEVEL), m_meta_data.level));
				SetLabelText(m_id_label, Format(GetString(StringTable.TableData.FRIEND_PUSH_NOTIFICATIONS_CONFIRMATION_WINDOW_ID), m_meta_data.id));
				m_indent.SetIndexText(m_meta_data.index);
			}
		}

		public override bool IsSelected
		{
			get
			{
				return base.IsSelected;
			}
			set
			{
				base.IsSelected = value;
				// Selection drives the indent: when selected, the index label shows and the bar
				// moves by the configured space; when deselected, it goes back to x = 0.
				m_indent.SetIndentEnabled(value);
			}
		}

		internal static void SetLabelText(UILabel a, string b)
		{
			a.text = b;
		}

		internal static string GetString(StringTable.TableData a)
		{
			return StringTable.GetStringTable(a);
		}

		internal static string Format(string a, object b)
		{
			return string.Format(a, b);
		}
	}
}
