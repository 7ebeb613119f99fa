/*
 * Requests the character status from the server, raises the ConnectCounter while waiting, and
 * passes only the held money value to the callback.
 */
using System;
using UnityEngine;

namespace GuildRoomField
{
	public class MyDataManager : IMyDataManager
	{
		public MyDataManager()
		{
		}
		//------------------------------------------------------------
		// 所持金取得処理
		//------------------------------------------------------------
		public Coroutine GetMoney(Action<int> dst)
		{
			ConnectCounter.GetInstance().PlusCount();
			
			return CommonApi.GetCharaStatusStart((ChrStatResponsePacket result) =>
			{
				ConnectCounter.GetInstance().MinusCount();
				// 処理終了
				dst(result.inHaveMoney);
			});
		}
	}
}
