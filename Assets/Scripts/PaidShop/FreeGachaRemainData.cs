/*
 * Tracks the remaining free gacha spins and raises onSpinChanged only when availability flips; the
 * constructor sets the count without firing it.
 */
using UnityEngine.Events;

namespace PaidShop
{
	/// <summary>
	/// 無料ガチャの残り回数データクラス
	/// </summary>
	public class FreeGachaRemainData
	{
		/// <summary>
		/// スピン状態が変化した時のイベントクラス
		/// </summary>
		public class SpinChangeEvent : UnityEvent<bool>
		{
		}

		private int _remainCount;
		private SpinChangeEvent _onSpinChanged = new SpinChangeEvent();

		public virtual SpinChangeEvent onSpinChanged { get { return _onSpinChanged; } }

		public FreeGachaRemainData( int remain )
		{
			_remainCount = remain;
		}

		/// <summary>
		/// 残り回数
		/// </summary>
		public int remainCount
		{
			get { return _remainCount; }
			set
			{
				// Availability is compared before and after the change, so 1 to 0 invokes false, 0
				// to 5 invokes true, and 3 to 2 invokes nothing; negative counts are treated as
				// none left.
				bool isRemainPrev = _remainCount > 0;
				_remainCount = value;
				bool isRemainNext = _remainCount > 0;
				if (isRemainPrev != isRemainNext)
				{
					//状態が変わったらイベント発行
					onSpinChanged.Invoke(isRemainNext);
				}
			}

		}

		/// <summary>
		/// 残り回数があるか
		/// </summary>
		public bool isRemaining
		{
			get { return remainCount > 0; }
		}
	}
}
