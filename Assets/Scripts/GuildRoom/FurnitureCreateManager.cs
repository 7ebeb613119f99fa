/*
 * Starts building a piece of furniture in the selected production frame. CreateStart runs
 * CreateStartTask as a coroutine on the given MonoBehaviour. The task sends the create request
 * using the category and costs set earlier through the properties. It then reloads production
 * situations from the server and writes the fresh situation for the same frame back into the frame
 * selector. select_frame_manager and the cost properties must be set before CreateStart, and the
 * caller receives the server result and the time left until the build finishes.
 */
using System;
using System.Collections;
using UnityEngine;
using GuildRoom;

namespace GuildRoom {
	/// <summary>
	/// 施設家具生成
	/// </summary>
	public class FurnitureCreateManager : ISelectCategoryManager, IFurnitureCreateManager {
		private ISelectProductionSituationManager m_select_frame_manager;
		private int m_furniture_category;
		private int m_cost_gp;
		private int m_cost_wood;
		private int m_cost_stone;
		private int m_cost_key_id;

		private IMaterialIteamManager m_material_item_manager;
		private MonoBehaviour m_behabiour;
		private IProductionSituationManager m_situation_manager;

		public FurnitureCreateManager(IMaterialIteamManager material_item_manager, MonoBehaviour behaviour, IProductionSituationManager situation_manager) {
			m_material_item_manager = material_item_manager;
			m_behabiour = behaviour;
			m_situation_manager = situation_manager;
		}

		public ISelectProductionSituationManager select_frame_manager {
			get { return m_select_frame_manager; }
			set { m_select_frame_manager = value; }
		}

		public int furniture_category {
			get { return m_furniture_category; }
			set { m_furniture_category = value; }
		}

		public int cost_gp {
			get { return m_cost_gp; }
			set { m_cost_gp = value; }
		}

		public int cost_wood {
			get { return m_cost_wood; }
			set { m_cost_wood = value; }
		}

		public int cost_stone {
			get { return m_cost_stone; }
			set { m_cost_stone = value; }
		}

		public int cost_key_id {
			get { return m_cost_key_id; }
			set { m_cost_key_id = value; }
		}

		/// <summary>
		/// 家具の生成開始
		/// </summary>
		/// <returns>The start.</returns>
		/// <param name="dst">Dst.</param>
		public Coroutine CreateStart(Action<ServerApiResult, TimeSpan> dst) {
			return m_behabiour.StartCoroutine(CreateStartTask(dst));
		}

		public IEnumerator CreateStartTask(Action<ServerApiResult, TimeSpan> dst) {
			bool in_bag = false;
			// Sent with the request to say whether the key item is in the bag; an amount of 0
			// counts as not held.
			in_bag = m_material_item_manager.material_info.GetItemAmountInBag(m_cost_key_id) > 0;

			// Stays Error if the create callback never assigns a result.
			ServerApiResult result = ServerApiResult.Error;

			// 生産開始
			ConnectCounter.GetInstance().PlusCount();
			yield return CommonApi.GuildRoomHouseCreate((create_result) => {
				result = create_result;
			}, m_select_frame_manager.situation.frame_index, m_furniture_category, m_cost_gp, m_cost_key_id, in_bag);

			// サーバーから情報を再取得
			yield return m_situation_manager.UpdateProductionSituation(() => {
			});

			// Stays zero when no situation is found for the frame; a finish_time already in the
			// past gives a negative span.
			TimeSpan remain_time = new TimeSpan(0, 0, 0);

			// 家具情報から建造物情報を取得
			ProductionSituation situation = m_situation_manager.GetSituation(m_select_frame_manager.situation.frame_index);
			if(situation != null) {
				remain_time = situation.finish_time - DateTime.Now;
				m_select_frame_manager.situation = situation;
			}

			// Lowered only after the refresh, so the counter stays raised across both server
			// calls.
			ConnectCounter.GetInstance().MinusCount();
			dst(result, remain_time);
		}
	}
}
