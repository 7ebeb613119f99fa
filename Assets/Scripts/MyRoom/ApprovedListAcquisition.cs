/*
 * Fetches the room's friend list from the server and splits it by the Enable flag. Friends with
 * Enable false become candidates and the rest become approved characters, each wrapped in bar
 * metadata. Both arrays are rebuilt inside the single response callback before dst runs.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public class ApprovedListAcquisition : IApprovedListAcquisition
	{
		/// <summary>
		/// Both arrays start empty, so the getters return zero-length arrays rather than null
		/// before the first response arrives.
		/// </summary>
		private PermissionBar.BarMetaData[] m_candidates = new PermissionBar.BarMetaData[0];
		private PermissionBar.BarMetaData[] m_approved_characters = new PermissionBar.BarMetaData[0];

		public PermissionBar.BarMetaData[] candidates { get { return m_candidates; } }
		public PermissionBar.BarMetaData[] approved_characters { get { return m_approved_characters; } }

		public Coroutine UpdateStart(Action dst)
		{
			// The count goes up before the request and down first thing in the callback, so each
			// call adds and removes exactly one.
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.GetMyRoomFriendInfo( (result, friend_infos) => {
				ConnectCounter.GetInstance().MinusCount();
				// FindAll keeps the response order. With Enable true, false, false, candidates
				// gets 2 entries and approved gets 1.
				MyRoomFriendInfo[] unapproved_friend_infos = Array.FindAll(friend_infos, friend_info =>  !friend_info.Enable);
				m_candidates = new PermissionBar.BarMetaData[unapproved_friend_infos.Length];
				for (int i = 0; i < m_candidates.Length; ++i)
				{
					m_candidates[i] = new PermissionBar.BarMetaData(unapproved_friend_infos[i].GetFriendInfo());
				}

				MyRoomFriendInfo[] approved_friend_infos = Array.FindAll(friend_infos, friend_info =>  friend_info.Enable);
				m_approved_characters = new PermissionBar.BarMetaData[approved_friend_infos.Length];
				for (int i = 0; i < m_approved_characters.Length; ++i)
				{
					m_approved_characters[i] = new PermissionBar.BarMetaData(approved_friend_infos[i].GetFriendInfo());
				}

				// dst is called only after both arrays have been replaced, so the caller sees a
				// consistent pair.
				dst();
			} );
		}
	}
}
