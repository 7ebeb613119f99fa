/*
 * Shows one friend in a permission list: assigning MetaData stores the friend info and hands it to
 * the serialized character bar, and the static comparers order bar metadata by name, level or job.
 */
using UnityEngine;

namespace MyRoom
{
	public class PermissionBar : HighlightBarBase
	{
		public class BarMetaData
		{
			public FriendInfo friend_info;

			public BarMetaData() {}

			public BarMetaData(FriendInfo friend_info)
			{
				this.friend_info = friend_info;
			}
		}

		private BarMetaData m_meta_data;
		public override object MetaData
		{
			get	{ return m_meta_data; }
			set {
				// Only BarMetaData is accepted; any other type throws on the cast, and null fails
				// on the next line.
				m_meta_data = (BarMetaData)value;
				m_character_bar.SetFriendInfo(m_meta_data.friend_info);
			}
		}

		public static int NameAZSort(object object1, object object2)
		{
			BarMetaData metadata1 = (BarMetaData)object1;
			BarMetaData metadata2 = (BarMetaData)object2;
			// Ordinal order compares character codes, so uppercase names come before lowercase
			// ones.
			return string.CompareOrdinal(metadata1.friend_info.inCharaName, metadata2.friend_info.inCharaName);
		}

		public static int LevelAscendingSort(object object1, object object2)
		{
			BarMetaData metadata1 = (BarMetaData)object1;
			BarMetaData metadata2 = (BarMetaData)object2;
			// Level 3 against level 10 gives -7, so lower levels sort first.
			return metadata1.friend_info.inLevel - metadata2.friend_info.inLevel;
		}

		public static int LevelDescendingSort(object object1, object object2)
		{
			return -LevelAscendingSort(object1, object2);
		}

		public static int JobSort(object object1, object object2)
		{
			BarMetaData metadata1 = (BarMetaData)object1;
			BarMetaData metadata2 = (BarMetaData)object2;
			return metadata1.friend_info.inJobNo - metadata2.friend_info.inJobNo;
		}

        [SerializeField]
        private CharacterBar m_character_bar;
    }
}
