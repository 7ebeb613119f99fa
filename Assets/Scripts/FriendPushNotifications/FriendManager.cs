/*
 * Fetches the friend list from the server and keeps, as bar data, only the friends whose inLogined
 * flag is false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FriendPushNotifications
{
	public class FriendManager : IFriendManager
	{
		private List<FriendBar.BarMetaData> m_friend_infos = new List<FriendBar.BarMetaData>();

		public FriendBar.BarMetaData[] friend_infos
		{
			get
			{
				return m_friend_infos.ToArray();
			}
		}

		/// <summary>
		/// The connect counter goes up before the request and down again in the callback. The
		/// stored list is cleared and rebuilt before dst is invoked. If the callback never runs,
		/// the count stays raised and the old list is kept.
		/// </summary>
		public Coroutine Update(Action dst)
		{
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.ListingFriend(delegate(FriendInfo[] infos)
			{
				ConnectCounter.GetInstance().MinusCount();
				m_friend_infos.Clear();
				foreach (FriendInfo info in infos)
				{
					if (!info.inLogined)
					{
						FriendBar.BarMetaData meta_data = new FriendBar.BarMetaData();
						meta_data.name = info.inCharaName;
						meta_data.level = info.inLevel;
						meta_data.id = info.inCharaNo;
						m_friend_infos.Add(meta_data);
					}
				}
				dst();
			}, true);
		}
	}
}
