using System;
using System.Collections;
using UnityEngine;

namespace GuildRoom {
	/// <summary>
	/// 家具売却管理
	/// </summary>
	public class FurnitureSaleManager : IFurnitureSaleManager {
		private Furniture[] m_furnitures = new Furniture[0];

		private MonoBehaviour m_behaviour;

		public FurnitureSaleManager(MonoBehaviour behaviour) {
			m_behaviour = behaviour;
		}

		public Furniture[] furnitures {
			get { return m_furnitures; }
			set { m_furnitures = value; }
		}

		/// <summary>
		/// 売却
		/// </summary>
		public Coroutine Sell(Action<ServerApiResult> dst) {
			return m_behaviour.StartCoroutine(SellTask(dst));
		}

		public IEnumerator SellTask(Action<ServerApiResult> dst) {
			ConnectCounter.GetInstance().PlusCount();

			// Takes a reference to the current array, so assigning a new array to furnitures
			// during the loop does not change which items are sold.
			Furniture[] sell_targets = m_furnitures;
			ServerApiResult sell_result = ServerApiResult.Success;

			// 家具の個数分だけ売却
			for(int i = 0; i < sell_targets.Length; ++i) {
				Furniture furniture = sell_targets[i];

				// Each sale is awaited before the next one starts, so requests go out one at a
				// time in array order. The first failing result stops the remaining sales.
				yield return CommonApi.GuildRoomFirnitureSel((result) => {
					sell_result = result;
				}, furniture.uid);
				if(sell_result != ServerApiResult.Success) {
					break;
				}
			}

			ConnectCounter.GetInstance().MinusCount();

			// Reports Success only if every individual sale call succeeded. An empty array still
			// sends this callback.
			dst(sell_result);
		}
	}
}
