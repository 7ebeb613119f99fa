/*
 * Holds the placement number chosen when selecting accessories and the like; it starts at 1 and
 * accepts any int.
 */
namespace GuildRoomEdit
{
	public class SelectPlacementManager : ISelectPlacementManager
	{
		private int m_placement_no = 1;
		#region ISelectPlacementManager member
	    /// <summary>
	    /// 配置番号（アクセサリなどを選んだとき） default(1).
	    /// </summary>
	    public int placement_no
	    {
	        get { return m_placement_no; }
	        set { m_placement_no = value; }
	    }
		#endregion
	}
}
