/*
 * Sends a purchase request for one unit of the furniture in id, and passes the server's result to
 * dst. The connection counter goes up before the request and back down inside the callback.
 */
using System;
using UnityEngine;
namespace MyRoom
{
	//家具の購入を実行するクラス
	public class FurnitureBuyManager : IFurnitureBuyManager
	{
		int m_id;
		
		public int id
		{
			get
			{
				return m_id;
			}
			set
			{
				m_id = value;
			}
		}


	    //購入を送る
		public Coroutine BuyStart(Action<ServerApiResult> dst)
		{
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.PurchaseMyRoomItem(delegate(MyRoomPurchaseFurniureResponsePacket response)
			{
				ConnectCounter.GetInstance().MinusCount();
				dst(response.Result);
			}, m_id, 1);
		}
	}
}
