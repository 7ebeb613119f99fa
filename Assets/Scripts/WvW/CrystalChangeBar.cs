/*
 * One row of the crystal exchange list, showing a pack size and its cost and holding a counter for
 * how many packs are chosen. Each counter change becomes a crystal delta (packs × pack size) sent
 * to the CrystalCountManager shared by all rows. If the manager refuses the delta, the counter is
 * reset to the last accepted count. MetaData must be set before the counter reports a change,
 * because the callback reads m_meta_data.
 */
using UnityEngine;

namespace WvW
{
	public class CrystalChangeBar : BarBase
	{
		[SerializeField]
		private UILabel m_name_label;

		[SerializeField]
		private UILabel m_cost_label;

		[SerializeField]
		private UILabel m_count_label;

		[SerializeField]
		private CountUpDown m_counter;

		private BarMetaData m_meta_data;

		/// <summary>
		/// Last pack count the shared manager accepted; deltas are measured from it.
		/// </summary>
		private int m_now_count;

		public class BarMetaData
		{
			public int crystal_count;

			public CrystalCountManager crystal_counter;

			public int cost;

			public BarMetaData()
			{
			}

			public BarMetaData
			(
				int crystal_count,
				CrystalCountManager crystal_counter,
				int cost
			)
			{
				this.crystal_count = crystal_count;
				this.crystal_counter = crystal_counter;
				this.cost = cost;
			}
		}


		private void Awake()
		{
			// Routes every counter change through CounterValueChanged so the shared total stays in
			// step with this row.
			m_counter.call_back = CounterValueChanged;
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
				m_name_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.WVW_SHOP_CRYSTAL_CHANGE_BAR_NAME_MESSAGE), m_meta_data.crystal_count);
				m_cost_label.text = CommonUtil.GetTextOfMoneyAmount(m_meta_data.cost, false);

				m_count_label.text = m_counter.now_value.ToString();
				m_counter.now_value = m_counter.now_value; //1回もスライダー操作していない場合にメニュービューの更新処理と合わせるため
			}
		}

		public void CounterValueChanged( int now_value)
		{
			if (now_value == m_now_count) { return; }
			// Example: with 10 crystals per pack, going from 2 to 5 packs gives +30, and going
			// back to 1 gives -40.
			int crystalDelta = (now_value - m_now_count) * m_meta_data.crystal_count;
			if (!m_meta_data.crystal_counter.FluctuateCount(crystalDelta))
			{
				// Puts the counter back to the accepted count so the shown count matches the
				// shared total.
				m_counter.now_value = m_now_count;
				return;
			}
			m_now_count = now_value;
			m_count_label.text = now_value.ToString();
		}

		public GameObject[] GetFocusObjects()
		{
			return m_counter.GetFocusObjects();
		}
	}
}
