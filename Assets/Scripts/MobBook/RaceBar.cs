/*
 * A list row that shows one monster race; setting MetaData looks up the race by its byte ID and
 * shows its name.
 */
using UnityEngine;

namespace MobBook
{
	/// <summary>
	/// 種族バー
	/// </summary>
	public class RaceBar : BarBase
	{
		[SerializeField] private UILabel m_name_label;     // 名前ラベル

		private BarMetaData m_meta_data;


		/// <summary>
		/// メタデータ
		/// </summary>
		public class BarMetaData
		{
			public byte id;


			public BarMetaData() { }


			public BarMetaData(byte id)
			{
				this.id = id;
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
				m_meta_data = (BarMetaData)value;

				var races = GlobalResources.GLOBAL_RESOURCES.monsterRaceData;
				var race = races.find(m_meta_data.id);

				// An ID with no matching race leaves the label showing its previous text.
				if (race != null)
				{
					m_name_label.text = race.name;
				}
			}
		}
	}
}
