/*
 * Builds the furniture categories that can be bought. It reads the server time and the room's
 * housing level, filters the global shop category data by both, and stores one bar entry per
 * matching category id. dst is called once m_categories has been replaced.
 */
using UnityEngine;
using System.Collections;
using System;

namespace MyRoom
{
	/** 購入用カテゴリー一覧取得クラス.
	  */
	public class PurchaseCategoryListAcquisition :IFurnitureCategoryListAcquisition
	{
		//カテゴリー一覧
		private FurnitureCategoryBar.BarMetaData[] m_categories = new FurnitureCategoryBar.BarMetaData[0];
		public FurnitureCategoryBar.BarMetaData[] categories {
			get {return m_categories;}
		}

		/** マイルーム開始処理.
		  * @return コルーチン.
		  */
		public Coroutine UpdateStart(Action dst)
		{
			return CommonUtilBase.StartCoroutine(UpdateTask(dst));
		}

		/** タスク本体.
		  */
		public IEnumerator UpdateTask(Action dst)
		{
			// The body runs once, since the condition is false.
			do {
				ConnectCounter.GetInstance().PlusCount();
				MyRoomShopItemCategoryElement[] elements_work;
				// The local clock is kept if the server-time callback never assigns a value.
				DateTime now_time = DateTime.Now;
				// Housing level 1 is used when base info does not report success.
				int housing_level = 1;
				//サーバー時刻取得
				yield return CommonApi.GetServerTime((DateTime server_time) =>
				{
					now_time = server_time;
				});
				yield return CommonApi.GetMyRoomBaseInfo((result, info) =>
				{
					if (result == ServerApiResult.Success) {
						housing_level = info.HousingLevel;
					}
				}, PlayerController.inst.fieldPlayer.playerNo);
				// The counter drops only after both requests have finished.
				ConnectCounter.GetInstance().MinusCount();
				elements_work = GlobalResources.GLOBAL_RESOURCES.myRoomShopItemCategoryData.FindAll(housing_level,now_time);
				int elements_length = elements_work.Length;
				// A new array is assigned, so callers that kept the old categories reference still
				// see the old list.
				m_categories = new FurnitureCategoryBar.BarMetaData[elements_length];
				for(int i = 0; i < elements_length; i++) {
					m_categories[i] = new FurnitureCategoryBar.BarMetaData(elements_work[i].id);
				}
			} while(false);
			dst();
			yield break;
		}
	}
}
