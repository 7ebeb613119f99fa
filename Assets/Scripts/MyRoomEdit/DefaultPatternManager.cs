/*
 * Supplies the default ceiling, wall and floor pattern indices for room editing. Each starts from
 * a built-in value and is overridden by its const data entry, which the constructor reads once.
 */
namespace MyRoomEdit
{
	public class DefaultPatternManager : GuildRoomEdit.IDefaultPatternManager
	{
		private int m_ceiling = 100011;
		/// <summary>
		/// 天井デフォルトのインデックス
		/// </summary>
		public int ceiling
		{
			get{ return m_ceiling; }
		}
		private int m_wall = 200011;

		/// <summary>
		/// 壁デフォルトのインデックス
		/// </summary>
		public int wall
		{
			get{ return m_wall; }
		}
		private int m_floor = 300011;
		/// <summary>
		/// 床デフォルトのインデックス
		/// </summary>
		public int floor
		{
			get{ return m_floor; }
		}


		public DefaultPatternManager()
		{
			ConstElement const_element = null;

			// An entry is applied only when it is found and its first value is non-empty; an
			// unparsable value makes TryParse set the field to 0 instead of keeping the built-in
			// default.
			const_element = GlobalResources.GLOBAL_RESOURCES.constData.Find( "MYROOM_DEFAULT_CEILING");
			if( const_element != null && ! string.IsNullOrEmpty( const_element.value[0]))
			{
				int.TryParse( const_element.value[0], out m_ceiling);
			}

			const_element = GlobalResources.GLOBAL_RESOURCES.constData.Find( "MYROOM_DEFAULT_WALL");
			if( const_element != null && ! string.IsNullOrEmpty( const_element.value[0]))
			{
				int.TryParse( const_element.value[0], out m_wall);
			}

			const_element = GlobalResources.GLOBAL_RESOURCES.constData.Find( "MYROOM_DEFAULT_FLOOR");
			if( const_element != null && ! string.IsNullOrEmpty( const_element.value[0]))
			{
				int.TryParse( const_element.value[0], out m_floor);
			}
		}
	}
}
