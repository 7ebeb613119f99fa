/*
 * Builds the room-type bars for the purchase screen. The player's current room type and the
 * server's selectable types are collected into one list. Then each room type in the global data is
 * marked locked if its cost level is above the housing level, and selectable if its id is in that
 * list. dst runs after m_rooms has been rebuilt.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace MyRoom
{
	/** 購入部屋一覧取得クラス.
	  */
	public class PurchaseRoomListAcquisition : IPurchaseRoomListAcquisition
	{
		//部屋一覧
		private PurchaseRoomBar.BarMetaData[] m_rooms = new PurchaseRoomBar.BarMetaData[0];
		public PurchaseRoomBar.BarMetaData[] rooms {
			get { return m_rooms; }
		}

		public Coroutine UpdateStart(Action dst)
		{
			return CommonUtilBase.StartCoroutine(UpdateTask(dst));
		}

		public IEnumerator UpdateTask(Action dst)
		{
			do {
				// The level stays 1 when no base info is returned.
				int housing_level = 1;
				List<int> selectable_room_types = new List<int>();
				//通信
				ConnectCounter.GetInstance().PlusCount();
				yield return CommonApi.GetMyRoomBaseInfo((result, my_room_base_info) => {
					// Unlike the category list, the result is not checked here; the info fields
					// are read whenever info is returned.
					if(my_room_base_info == null) return;
					housing_level = my_room_base_info.HousingLevel;
					// The room the player already has counts as selectable even if the server list
					// leaves it out.
					selectable_room_types.Add(my_room_base_info.MyRoomType);
				}, PlayerController.inst.fieldPlayer.playerNo);
				yield return CommonApi.GetSelectableMyRoomTypes((result, room_types) => {
					if(room_types != null) selectable_room_types.AddRange(room_types);
				});
				ConnectCounter.GetInstance().MinusCount();
				MyRoomTypeElement[] elements_work = GlobalResources.GLOBAL_RESOURCES.myRoomTypeData.elements;
				int elements_length = elements_work.Length;
				m_rooms = new PurchaseRoomBar.BarMetaData[elements_length];
				for(int i = 0; i < elements_length; i++) {
					MyRoomTypeElement element = elements_work[i];
					// Duplicate ids in the list do not matter here; the check is only whether an
					// id is present.
					bool selectable = (selectable_room_types.FindIndex(room => (room == element.myroom_type_id)) >= 0);
					// The second argument is the locked flag: a cost_level of 3 with a
					// housing_level of 2 gives true.
					m_rooms[i] = new PurchaseRoomBar.BarMetaData (element.myroom_type_id,(element.cost_level > housing_level),selectable);
				}
			} while(false);
			dst();
			yield break;
		}
	}
}
