/*
 * Holds a model room's field number and moves the player to that map when asked.
 */
namespace MyRoom
{
	public class GoModelRoomManager : IGoModelRoomManager
	{
		private int m_field_no;

		public int field_no
		{
			get
			{
				return m_field_no;
			}
			set
			{
				m_field_no = value;
			}
		}

		public void GoModelRoom()
		{
			CommonApi.MapChange(m_field_no, 0);
		}
	}
}
