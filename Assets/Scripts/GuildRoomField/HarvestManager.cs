/*
 * Manages harvesting for the selected guild-room farm plot. It reads and edits the harvest list
 * kept on the select-frame manager's situation, and calls server APIs to refresh that list,
 * collect from it, collect everything, or clear the plot. Each request raises the ConnectCounter
 * before sending and lowers it once the response arrives. select_frame_manager must be assigned
 * before any member reads situation, because the constructor leaves it unset. Accept works from
 * accept_request_item and accept_request_amount, so callers, including AcceptAllTask, fill those
 * fields first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoomField
{
	public class HarvestManager : IHarvestManager
	{
		private ISelectFrameManager m_select_frame_manager;				// 選択状態管理クラス
		private CatalogItemInfo		m_accept_request_item;				// 受取りリクエストアイテム
		private int					m_accept_request_amount;			// 受取りリクエストアイテム数量

		private MonoBehaviour		m_behaviour;
		private IStatusManager		m_status_manager;					// ステータス管理クラス
		
		//==============================================================================
		// コンストラクタ
		//==============================================================================
		public HarvestManager(MonoBehaviour behaviour, IStatusManager status_manager)
		{
			m_behaviour = behaviour;
			m_status_manager = status_manager;
		}
		
		//==============================================================================
		// プロパティ
		//==============================================================================
		public IStatusManager status_manager { get { return m_status_manager; } }	// ステータス管理クラス
		public MonoBehaviour behaviour { get { return m_behaviour; } }

		public ISelectFrameManager select_frame_manager { get { return m_select_frame_manager; } set { m_select_frame_manager = value; } }			// 選択状態管理クラス
		public CatalogItemInfo[] accept_items { 
			get 
			{ 
				if(m_select_frame_manager.situation.harvest_items == null) return new CatalogItemInfo[0];
				return m_select_frame_manager.situation.harvest_items.ConvertAll(item => {
					CatalogItemInfo info = new CatalogItemInfo();
					info.item_no = item.item_id;
					info.item_amount = item.amount;
					// harvest_index is carried in build_lv; Accept later matches and sends this
					// value as the harvest key.
					info.build_lv = item.harvest_index;
					return info;
				}).ToArray();
			} 
		}	// 受取りアイテム一覧
		public CatalogItemInfo accept_request_item { get { return m_accept_request_item; } set { m_accept_request_item = value; } }							// 受取りリクエストアイテム
		public int accept_request_amount { get { return m_accept_request_amount; } set { m_accept_request_amount = value; } }								// 受取りリクエストアイテム数量


		//==============================================================================
		// 受取りリスト更新処理
		//==============================================================================
		public Coroutine UpdateAcceptItems(Action<ServerApiResult> dst)
		{
			ConnectCounter.GetInstance().PlusCount();
			
			// The request names the plot by facility id, kind and situation id; on success the
			// callback rebuilds the local list from the response.
			return CommonApi.GuildRoomFarmPlantHarvest((GuildRoomFarmHarvestResponsePacket response) =>
			{
				ConnectCounter.GetInstance().MinusCount();
				
				// On failure the list and bonus stay as they were and only the result is
				// forwarded.
				if (response.result != ServerApiResult.Success)
				{
					dst(response.result);
					return;
				}
				
				// リストの更新
				m_select_frame_manager.situation.harvest_items.Clear();
				for(int j = 0; j < response.harvest_info.Length; j ++)
				{
					GuildRoomHarvestInfo harvest = response.harvest_info[j];
					m_select_frame_manager.situation.harvest_items.Add(new HarvestInfo() { 
						item_id = harvest.item_id,
						amount = harvest.item_count,
						harvest_index = harvest.harvest_index
					});
				}
				
				// ボーナス値更新
				m_select_frame_manager.situation.bonus_value = response.new_bonus_value;
				
				// 処理終了
				dst(response.result);
			}, m_status_manager.facility_id, m_status_manager.kind, m_select_frame_manager.situation.id);
		}
		
		//==============================================================================
		// 受取り処理
		//==============================================================================
		public Coroutine Accept(Action<ServerApiResult> dst, bool to_garage)
		{
			ConnectCounter.GetInstance().PlusCount();
			// Sends build_lv as the harvest key, a fixed true flag, the negation of to_garage, and
			// the requested amount.
			return CommonApi.GuildRoomFarmPlantHarvestGain(result => 
			{
				ConnectCounter.GetInstance().MinusCount();
				
				//エラーチェック
				if (result == ServerApiResult.Success)
				{
					// 受取り数量を更新
					int index = m_select_frame_manager.situation.harvest_items.FindIndex(item => item.harvest_index == m_accept_request_item.build_lv);
					if(index >= 0) 
					{
						QuestInfoPanelManager.Instance.SetTargetItemInfo(m_select_frame_manager.situation.harvest_items[index].item_id, m_accept_request_amount);
						QuestInfoPanelManager.Instance.UpdateLabelText();
						// Example: an amount of 5 with a request of 3 leaves 2; a request of 5
						// leaves 0, and the entry is removed.
						m_select_frame_manager.situation.harvest_items[index].amount -= m_accept_request_amount;
						if(m_select_frame_manager.situation.harvest_items[index].amount <= 0)
						{
							m_select_frame_manager.situation.harvest_items.RemoveAt(index);
						}
					}
				}
				
				// 処理終了
				dst(result);
			}, m_status_manager.facility_id, m_status_manager.kind, m_select_frame_manager.situation.id, m_accept_request_item.build_lv, true, !to_garage, m_accept_request_amount);		// 回収はbuildIndexで見ているので注意
		}

		//==============================================================================
		// すべて受取り処理
		//==============================================================================
		public Coroutine AcceptAll(Action<CatalogItemInfo[], CatalogItemInfo[]> dst)
		{
			return behaviour.StartCoroutine(AcceptAllTask(dst));
		}
		
		// すべて受取り処理
		public IEnumerator AcceptAllTask(Action<CatalogItemInfo[], CatalogItemInfo[]> dst)
		{
			List<CatalogItemInfo> accept_items = new List<CatalogItemInfo>();
			List<CatalogItemInfo> fail_items = new List<CatalogItemInfo>();
			// Copied to an array because Accept removes entries from the live list while this loop
			// runs.
			HarvestInfo[] harvest_list = select_frame_manager.situation.harvest_items.ToArray();
			foreach(HarvestInfo item in harvest_list)
			{
				// Overwrites the shared request fields; after the loop they hold the last item's
				// values.
				m_accept_request_item = new CatalogItemInfo()
				{
					item_no = item.item_id, 
					item_amount = item.amount,
					build_lv = item.harvest_index
				};
				m_accept_request_amount = item.amount;

				// Starts as Error, so the item counts as failed unless the callback reports
				// Success.
				ServerApiResult accept_result = ServerApiResult.Error;
				// Passing false sends true for the negated to_garage flag; each item waits for its
				// own request before the next starts.
				yield return Accept((ServerApiResult result) => 
				{
					accept_result = result;
				}, false);
				if(accept_result == ServerApiResult.Success)
				{
					accept_items.Add(m_accept_request_item);
					// On success the quest panel is set here again for the same item and amount.
					QuestInfoPanelManager.Instance.SetTargetItemInfo(item.item_id, m_accept_request_amount);
					QuestInfoPanelManager.Instance.UpdateLabelText();
				}
				else
				{
					// A failed item is reported with its full requested amount.
					fail_items.Add(m_accept_request_item);
				}
			}
			
			// 処理終了
			dst(accept_items.ToArray(), fail_items.ToArray());
		}		

		//==============================================================================
		// 全滅処理
		//==============================================================================
		public Coroutine AllDestroy(Action dst)
		{
			return behaviour.StartCoroutine(AllDestroyTask(dst));
		}
		
		public IEnumerator AllDestroyTask(Action dst)
		{
			// Raised twice: the clear callback lowers one, and the final MinusCount lowers the
			// other, so the counter stays raised through the refetch.
			ConnectCounter.GetInstance().PlusCount();
			ConnectCounter.GetInstance().PlusCount();
			object coroutine = CommonApi.GuildRoomFarmHarvestClear((result) => 
			{
				ConnectCounter.GetInstance().MinusCount();
			}, m_status_manager.facility_id, m_status_manager.kind, m_select_frame_manager.situation.id);		// 全滅
			// The plot state is refetched only after the clear finishes; the clear result itself
			// is not checked.
			yield return coroutine;

			// 種植え状態再取得
			GuildRoomFarmSingleGetResponsePacket packet = null;
			coroutine = CommonApi.GuildRoomFarmSingleGet((response) =>
			{
				packet = response;
			}, m_status_manager.facility_id, m_status_manager.kind, m_select_frame_manager.situation.id);
			yield return coroutine;

			//エラーチェック
			if (packet.result == ServerApiResult.Success)
			{
				// 種植え状態更新
				m_select_frame_manager.situation.seed_id = packet.info.seed_item_id;
				m_select_frame_manager.situation.harvest_items.Clear();
				m_select_frame_manager.situation.is_determine_item = packet.info.harvest_flg;
				// Remaining seconds become an absolute local time; for example, time_left 90 gives
				// now plus 1 minute 30 seconds.
				m_select_frame_manager.situation.finish_time = System.DateTime.Now + new System.TimeSpan(0, 0, packet.info.time_left);
				m_select_frame_manager.situation.bonus_value = packet.info.bonus_value;

				// For kinds 3 and 4 the server's seed id is replaced by the tree or mine seed id;
				// other kinds keep the server value.
				switch(m_status_manager.kind)
				{
					case 3:
						m_select_frame_manager.situation.seed_id = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.GetTreeSeedID();
						break;
					case 4:
						m_select_frame_manager.situation.seed_id = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.GetMineSeedID();
						break;
				}

				// The scene controller is refreshed only when the instance is a
				// GuildRoomFarmController.
				GuildRoomFarmController controller = GuildRoomFarmController.instance as GuildRoomFarmController;
				if (controller != null)
				{
					controller.SetSituation(m_select_frame_manager.situation, m_status_manager.kind);
					controller.SetSectionExpAndLevel(m_status_manager.kind, packet.exp, packet.level);
				}
			}

			// Lowered and dst called whether or not the refetch succeeded.
			ConnectCounter.GetInstance().MinusCount();
			// 処理終了
			dst();
		}
	}
}
