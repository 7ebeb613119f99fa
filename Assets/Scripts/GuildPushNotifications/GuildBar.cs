
/*
 * Guild row for the push-notification list that keeps a typed copy of its metadata, so a
 * must-select guild always reports as selected and keeps its indent enabled.
 */
namespace GuildPushNotifications
{
	// 行表示オブジェクト
	public class GuildBar : FriendPushNotifications.FriendBar
	{
		public override object MetaData {
			get
			{
				return m_meta_data;
			}
			set
			{
				base.MetaData = value;
				m_meta_data = (BarMetaData)value;
			} }
		public override bool IsSelected
		{
			get
			{
				return m_meta_data.is_must_select || base.IsSelected;
			}
			set
			{
				var temp = m_meta_data.is_must_select ? true : value;
				base.IsSelected = temp;
				indent.SetIndentEnabled(temp);
			}
		}

		private BarMetaData m_meta_data;

		// つながっているメタデータクラス
		public class BarMetaData : FriendPushNotifications.FriendBar.BarMetaData
		{
			public bool is_must_select;
		}
	}

}
