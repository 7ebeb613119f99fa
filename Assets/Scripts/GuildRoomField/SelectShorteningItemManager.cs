namespace GuildRoomField
{

	/// <summary>
	/// ドライアイスとギルドショートニングの値管理クラス
	/// </summary>
	public class SelectShorteningItemManager : ISelectShorteningItemManager
	{
		/// <summary>
		/// 消費に使用するドライアイスとギルドショートニングのID
		/// </summary>
		int	m_item_id;

		/// <summary>
		/// 鞄の中のアイテムのモジュールユニークナンバー
		/// </summary>
		long	m_uid_bag;

		/// <summary>
		/// 預かり箱の中のアイテムのモジュールユニークナンバー
		/// </summary>
		long	m_uid_garage;

		/// <summary>
		/// 鞄の中のアイテムの所持数
		/// </summary>
		int	m_amount_bag;

		/// <summary>
		/// 預かり箱の中のアイテムの所持数
		/// </summary>
		int	m_amount_garage;

		/// <summary>
		/// キャラクターを特訓させるために使用したアイテム数
		/// </summary>
		int	m_use_amount;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SelectShorteningItemManager()
		{
		}

		/// <summary>
		/// ドライアイスかギルドショートニングのID
		/// </summary>
		public int item_id
		{
			set
			{
				// Stored as given; nothing here checks it against the uids or amounts.
				m_item_id = value;
			}
			get
			{
				return m_item_id;
			}
		}

		/// <summary>
		/// 鞄の中のアイテムのモジュールユニークナンバー
		/// </summary>
		public long uid_bag
		{
			set
			{
				m_uid_bag = value;
			}
			get
			{
				return m_uid_bag;
			}
		}

		/// <summary>
		/// 預かり箱の中のアイテムのモジュールユニークナンバー
		/// </summary>
		public long uid_garage
		{
			set
			{
				m_uid_garage = value;
			}
			get
			{
				return m_uid_garage;
			}
		}

		/// <summary>
		/// 鞄の中のアイテムの所持数
		/// </summary>
		public int amount_bag
		{
			set
			{
				m_amount_bag = value;
			}
			get
			{
				return m_amount_bag;
			}
		}

		/// <summary>
		/// 預かり箱の中のアイテムの所持数
		/// </summary>
		public int amount_garage
		{
			set
			{
				m_amount_garage = value;
			}
			get
			{
				return m_amount_garage;
			}
		}

		/// <summary>
		/// 不足数を返す
		/// </summary>
		public int shortage_amount
		{
			get
			{
				// Missing count is use minus both stocks combined, clamped at zero; for example,
				// using 5 with 2 in the bag and 1 in the garage gives 2, while using 3 with 4 held
				// gives 0.
				int shortage_amount = m_use_amount - ( m_amount_bag + m_amount_garage );
				if( shortage_amount < 0 ){ shortage_amount = 0; }
				return shortage_amount;
			}
		}

		/// <summary>
		/// プレイヤーが使用したアイテムの個数
		/// </summary>
		public int use_amount
		{
			// No range check is made here, so a negative use always yields a shortage of 0.
			set
			{
				m_use_amount = value;
			}
			get
			{
				return m_use_amount;
			}
		}
	}
}
