/*
 * Defines the list row for one monster in the monster book and the metadata it displays. Assigning
 * a BarMetaData through MetaData fills the name and attribute labels from the global monster
 * tables, showing the unknown string while the monster is unopened. The nested BarMetaData also
 * builds the detail-panel texts: the monster name, and a slash-joined drop list padded with
 * unknown entries up to the number of drop kinds recorded for that monster.
 */
using UnityEngine;

namespace MobBook
{
	public class MobBar : HighlightBarBase
	{
		[SerializeField] private UILabel m_name_label;
		[SerializeField] private UILabel m_attribute_label;

		/// <summary>
		/// Set only through the MetaData setter; stays null until the list assigns data.
		/// </summary>
		private BarMetaData m_meta_data;


		/// <summary>
		///  メタデータ
		/// </summary>
		public class BarMetaData
		{
			public int monster_id;
			public int[] drop_items;
			public bool is_opened;


			public BarMetaData()
			{
			}


			public BarMetaData(int monster_id, int[] drop_items, bool is_opened)
			{
				this.monster_id = monster_id;
				this.drop_items = drop_items;
				this.is_opened = is_opened;
			}


			/// <summary>
			/// Starts from the unknown string and replaces it only when the entry is opened and the
			/// ID resolves to a monster, so unopened or unresolved IDs both read as unknown.
			/// </summary>
			public string GetMonsterName()
			{
				var name = StringTable.GetStringTable(StringTable.TableData.COMMON_UNKNOWN);

				if (is_opened)
				{
					var monsters = GlobalResources.GLOBAL_RESOURCES.monsterData;
					var monster = monsters.find(monster_id);

					if (monster != null)
					{
						name = monster.monster_jname;
					}
				}

				return name;
			}


			/// <summary>
			/// Builds "name/name/..." with a trailing slash after every entry; unopened entries
			/// give an empty string.
			/// </summary>
			public string GetDropItemNames()
			{
				if (!is_opened)
				{
					return string.Empty;
				}

				var name = string.Empty;
				// Counts every entry in drop_items, including numbers skipped below because no
				// item matches, so those still fill slots before the unknown padding.
				var list_length = drop_items.Length;
				var items = GlobalResources.GLOBAL_RESOURCES.itemData;

				foreach (var drop_item_no in drop_items)
				{
					ItemElement item = items.find(drop_item_no);
					if (item == null)
					{
						continue;
					}

					var item_name = item.jpName;

					// 装備品はレベル分の記号を付ける
					if (item.isWeapon || item.isArmor)
					{
						// Adds one mark per item level, e.g. itemLv 3 runs lv = 2, 1, 0 and
						// appends three marks; itemLv 0 or lower appends none.
						for (int lv = item.itemLv - 1; lv >= 0; lv--)
						{
							item_name += StringTable.GetStringTable(StringTable.TableData.MOBBOOK_ITEM_LEVEL_MARK);
						}
					}

					name += string.Format("{0}/", item_name);
				}

				var drop = GlobalResources.GLOBAL_RESOURCES.monsterDropData.Find(monster_id);
				if (drop == null)
				{
					return name;
				}

				// 未登録の種類分は不明として表示
				var kind_num = drop.item_kind_num;
				// Example: 2 known drop items and item_kind_num 4 append two unknown entries; when
				// the list already holds kind_num or more, nothing is added.
				for (int i = list_length; i < kind_num; i++)
				{
					name += string.Format("{0}/", StringTable.GetStringTable(StringTable.TableData.COMMON_UNKNOWN));
				}

				return name;
			}
		}



		public MobBar() { }

		/// <summary>
		/// 初期化
		/// </summary>
		void Awake()
		{
			// Shows unknown until MetaData is set.
			m_name_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_UNKNOWN);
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

				// Unopened entries hide the attribute text entirely and show unknown as the name.
				if (!m_meta_data.is_opened)
				{
					m_name_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_UNKNOWN);
					m_attribute_label.text = string.Empty;
					return;
				}

				var monsters = GlobalResources.GLOBAL_RESOURCES.monsterData;
				Monster monster = monsters.find(m_meta_data.monster_id);

				// If the monster or its race is not found, both labels keep whatever text they had
				// before.
				if (monster == null)
				{
					return;
				}

				ElementType element = monster.GetElementType();
				MonsterRaceElement race = monster.GetRaceElement();

				if (race != null)
				{
					m_name_label.text = monster.monster_jname;
					m_attribute_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.MOBBOOK_ATTRIBUTE_FORMAT)
														   , CommonUtil.GetElementTypeName(element, true)
														   , race.name);
				}
			}
		}
	}
}
