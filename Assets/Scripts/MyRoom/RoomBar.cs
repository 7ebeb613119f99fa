/*
 * Shows one room entry in a bar list. Assigning MetaData looks up the room type by id to fill the
 * name label, and shows the e label only when the room is in use.
 */
namespace MyRoom
{
	using UnityEngine;

	/// <summary>
	/// 部屋の適用を管理するクラス
	/// </summary>
	public class RoomBar : BarBase
	{

		[SerializeField] private UILabel m_name_label;
		[SerializeField] private UILabel m_e_label;


		override public object MetaData
		{
		  set
		  {
			  m_meta_data = (BarMetaData)value;
			  MyRoomTypeElement roomdata = GlobalResources.GLOBAL_RESOURCES.myRoomTypeData.Find(m_meta_data.id);
			  // An id with no room type entry leaves the name label's previous text in place.
			  if(roomdata != null)
			  {
				  m_name_label.text = roomdata.type_name ;
			  }
			  m_e_label.enabled = m_meta_data.is_using;
		  }
		  get { return m_meta_data; }
		}
		public class BarMetaData
		{
			public int id;
			public bool is_using;

			public BarMetaData() { }
			public BarMetaData(int id, bool is_using)
			{
				this.id = id;
				this.is_using = is_using;
			}

		}

		private BarMetaData m_meta_data;

	}
}
