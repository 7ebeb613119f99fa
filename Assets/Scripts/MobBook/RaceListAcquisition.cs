/*
 * Builds the mob book's race rows from the race sheet elements returned for display, one metadata
 * entry per element, in sheet order, carrying only the race id.
 */
using UnityEngine;

namespace MobBook
{
	/// <summary>
	/// 種族情報取得クラス
	/// </summary>
	public class RaceListAcquisition : IRaceListAcquisition
	{
		public RaceListAcquisition()
		{
		}

		private RaceBar.BarMetaData[] m_races = new RaceBar.BarMetaData[0];

		public RaceBar.BarMetaData[] races { get { return m_races; } }

		/// <summary>
		/// 更新
		/// </summary>
		public void Update()
		{
			MonsterRaceElement[] entitys = GlobalResources.GLOBAL_RESOURCES.monsterRaceData.GetDisplayMobBookElements();

			int max_count = entitys.Length;

			// The array is replaced whole on each call, so races stays empty until Update has run
			// at least once.
			m_races = new RaceBar.BarMetaData[max_count];

			for (int it = 0; it < max_count; it++)
			{
				//シートデータから
				MonsterRaceElement entity = entitys[it];
				//RaceIDデータを受け渡す
				m_races[it] = new RaceBar.BarMetaData(entity.id);
			}
		}
	}
}
