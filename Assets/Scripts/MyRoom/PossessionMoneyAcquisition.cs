/*
 * Refreshes the money the character holds by exchanging a character status packet with the server
 * and storing the amount it reports.
 */
namespace MyRoom
{
	public class PossessionMoneyAcquisition : IPossessionMoneyAcquisition
	{
		private int m_possession_money;

		public int possession_money
		{
			get
			{
				return m_possession_money;
			}
			set
			{
				m_possession_money = value;
			}
		}

		public UnityEngine.Coroutine UpdateStart(System.Action dst)
		{
			// Paired with the decrement in the response handler, which runs before the callback.
			ConnectCounter.GetInstance().PlusCount();

			return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(
				response =>
				{
					ConnectCounter.GetInstance().MinusCount();
					m_possession_money = response.inHaveMoney;
					dst();
				},
				new ChrStatRequestPacket()
			);
		}
	}
}
