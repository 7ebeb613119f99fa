/*
 * Keeps two my-room publish settings: whether friends may enter while the owner is absent, and a
 * visitor capacity that also serves as the profile-entry flag. UpdateStart loads both from the
 * room base info. ReflectionAbsenceStart sends the current absence flag to the server, and
 * ReflectionProfileStart sends a new capacity. Each request raises the ConnectCounter before it
 * starts and lowers it in its callback, so the two stay paired.
 */
using UnityEngine;
using System;

namespace MyRoom
{
	/** マイルーム管理クラス.
	  */
	public class PublishSettingManager : IPublishSettingManager
	{
		private int	max_person = 0;
		private bool m_entry_in_absence = true;		
		private bool m_entry_from_profile = true;		//プロフィールからの入室フラグ

		public PublishSettingManager()
		{
		}

		/// <summary>
		/// The setter changes only the local value; ReflectionAbsenceStart must be called to send
		/// it to the server.
		/// </summary>
		public bool entry_in_absence {
			get { return m_entry_in_absence; }
			set { m_entry_in_absence = value; }
		}

		/** マイルーム開始処理.
		  * @return コルーチン.
		  */
		public Coroutine UpdateStart(Action dst)
		{
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.GetMyRoomBaseInfo((result, my_room_base_info) =>
			{
				ConnectCounter.GetInstance().MinusCount();
				m_entry_in_absence = my_room_base_info.FriendEnterRoomFlg;
				// A capacity of 0 turns profile entry off, and a capacity of 3 turns it on.
				m_entry_from_profile = (my_room_base_info.Capacity > 0) ;
				max_person = my_room_base_info.Capacity;
				dst();
			}, PlayerController.inst.fieldPlayer.playerNo);
		}

		/** 留守も訪問可.
		  * @return コルーチン.
		  */
		public Coroutine ReflectionAbsenceStart(Action<ServerApiResult> dst)
		{
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.ChangeMyRoomFriendOpen(result =>
			{
				ConnectCounter.GetInstance().MinusCount();
				dst(result);
			}, m_entry_in_absence);
		}

		public bool entry_from_profile {
			get { return m_entry_from_profile; }
		}

		public int maxPerson {
			get { return max_person; }
		}

		/** プロフィール閲覧時の通信入室可否.
		  * @return コルーチン.
		  */
		public Coroutine ReflectionProfileStart(Action<ServerApiResult> dst,int person)
		{
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.ChangeMyRoomProfileOpen(result =>
			{
				ConnectCounter.GetInstance().MinusCount();
				if (result == ServerApiResult.Success) {
					// The capacity is stored only on success, so after a failed call maxPerson
					// still shows the last value the server accepted.
					max_person = person;
				}
				dst(result);
			},person);
		}
	}
}
