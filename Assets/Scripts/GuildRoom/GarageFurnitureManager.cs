/*
 * Keeps the list of furniture held in storage and the storage limit. The limit defaults to 100 and
 * is replaced by the first value of the "garage_max" constant when that entry exists.
 */
using System;
using UnityEngine;

namespace GuildRoom {
	/// <summary>
	/// 家具倉庫管理
	/// </summary>
	public class GarageFurnitureManager : IGarageFurnitureManager {
		private Furniture[] m_furnitures = new Furniture[0];

		private int m_garage_max = 100;	// 家具最大保持数

		public GarageFurnitureManager() {
			ConstElement garage_max_const = GlobalResources.GLOBAL_RESOURCES.constData.Find("garage_max");
			if(garage_max_const != null) {
				// A value that does not parse leaves the limit at 0, since TryParse writes 0 on
				// failure.
				int.TryParse(garage_max_const.value[0], out m_garage_max);
			}
		}

		/// <summary>
		/// 家具最大保持数
		/// </summary>
		/// <value>The garage max.</value>
		public int garage_max {
			get { return m_garage_max; }
		}

		public Furniture[] furnitures {
			get { return m_furnitures; }
		}

		/// <summary>
		/// 家具情報更新
		/// </summary>
		public UnityEngine.Coroutine UpdateFurniture(Action dst) {
			ConnectCounter.GetInstance().PlusCount();

			return CommonApi.GuildRoomHouseGarageGet((response) => {
				ConnectCounter.GetInstance().MinusCount();

				// 家具格納
				m_furnitures = new Furniture[response.dataS.Length];
				// Each entry keeps its response index, so the order matches the server data
				// despite the reverse loop; the array is replaced, not merged.
				for(int i = m_furnitures.Length - 1; i >= 0; --i) {
					m_furnitures[i] = new Furniture() {
						id = response.dataS[i].itemNo,
						uid = response.dataS[i].itemUniqueNo
					};
				}

				dst();
			});
		}
	}
}
