/*
 * Builds the list of seed ids allowed for the guild room's current kind and level at the server's
 * time, then checks them against items held in the bag and the garage. Each Task method runs as a
 * Unity coroutine. It awaits the server time, then the inventory, then the garage, in that order,
 * with ConnectCounter PlusCount and MinusCount around the requests. GetSeedsTask reports every
 * allowed seed with held amounts summed from both stores. GetNotPossessionSeedsTask reports the
 * allowed ids that remain after removing those found in either store. Results arrive only through
 * the callback, after the last request has yielded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoomField {

	/// <summary>
	/// シードの管理スクリプト
	/// </summary>
	public class SeedManager : ISeedManager
	{

		/// <summary>
		/// ステータス管理スクリプト
		/// </summary>
		IStatusManager m_status_manager;

		/// <summary>
		/// Host whose StartCoroutine runs the Task methods, so they share its lifetime.
		/// </summary>
		MonoBehaviour m_behaviour;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		///
		/// <param name="status_manager">
		/// ステータス管理スクリプト
		/// </param>
		///
		/// <param name="behaviour">
		/// MonoBehaviour
		/// </param>
		public SeedManager(	IStatusManager	status_manager,
							MonoBehaviour	behaviour )
		{
			m_status_manager = status_manager;

			m_behaviour = behaviour;
		}

		/// <summary>
		/// 表示できるシードを取得する
		/// </summary>
		///
		/// <param name="dst">
		/// コールバック
		/// </param>
		///
		/// <return>
		/// コルーチン
		/// </return>
		public Coroutine	GetSeeds( System.Action<PossessionSeedInfo[]>	dst )
        {
			return ( m_behaviour.StartCoroutine( GetSeedsTask( dst ) ) );
        }

		/// <summary>
		/// 表示できるシードを取得するの本体
		/// </summary>
		///
		/// <param name="dst">
		/// コールバック
		/// </param>
		///
		/// <return>
		/// IEnumerator
		/// </return>
		public IEnumerator	GetSeedsTask(System.Action<PossessionSeedInfo[]>	dst )
        {
			int[] seeds = null;

			ConnectCounter.GetInstance().PlusCount();

			System.DateTime	now_time = default( System.DateTime );
			// now_time is set inside the callback, and FindAll uses whatever value it holds once
			// this yield finishes.
			yield return CommonApi.GetServerTime( ( time ) => { now_time = time; } );

			// 現在のマップ状態に基づいたシード情報を取得する
			seeds = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.FindAll(
				m_status_manager.kind,
				m_status_manager.level,
				now_time );

			// Every allowed seed gets an entry starting with uid 0 and amount 0, so seeds held
			// nowhere are still reported with zero.
			PossessionSeedInfo[] result = new PossessionSeedInfo[seeds.Length];

			int index = seeds.Length - 1;
			while ( index >= 0 )
			{
				result[index] = new PossessionSeedInfo()
				{
					seed_id = seeds[index],
					item_uid = 0,
					amount = 0,
				};
				--index;
			}

			// 倉庫に格納されているカードのリストアップ
			yield return CommonApi.GetInventoryItemListStart( ( inventory ) => {
				var items = inventory.inBag;

				for( int i = 0; i < items.Length;++i )
				{
					var item = items[i];
					// FindIndex returns the first match, so if a seed id appears twice, only its
					// first entry receives counts.
					int result_index = System.Array.FindIndex( result, seed_info => seed_info.seed_id == item.itemNo );

					if( result_index < 0 )
					{
						continue;
					}

					// The uid is overwritten by each later match, so a garage hit replaces a bag
					// uid.
					result[result_index].item_uid = item.itemUniqueNo;
					// Amounts accumulate across both stores: 3 in the bag plus 2 in the garage
					// gives 5.
					result[result_index].amount += item.itemCount;
				}
			} );

			// 預かり所に格納されているカードのリストアップ
			yield return CommonApi.ListupGarageStart( ( items, type ) => {
				for( int i = 0; i < items.Length; ++i )
				{
					var item = items[i];
					int result_index = System.Array.FindIndex( result, seed_info => seed_info.seed_id == item.itemNo );

					if( result_index < 0 )
					{
						continue;
					}

					// Same matching as the bag pass, so garage amounts add onto the bag totals.
					result[result_index].item_uid = item.itemUniqueNo;
					result[result_index].amount += item.itemCount;
				}
			} );

			ConnectCounter.GetInstance().MinusCount();

			dst( result );
		}

		/// <summary>
		/// 表示できないシードを取得する
		/// </summary>
		///
		/// <param name="dst">
		/// コールバック
		/// </param>
		///
		/// <return>
		/// コルーチン
		/// </return>
		public Coroutine	GetNotPossessionSeeds( System.Action<int[]>	dst )
		{
			return ( m_behaviour.StartCoroutine( GetNotPossessionSeedsTask( dst ) ) );
		}

		/// <summary>
		/// 表示できないシードを取得するの本体
		/// </summary>
		///
		/// <param name="dst">
		/// コールバック
		/// </param>
		///
		/// <return>
		/// IEnumerator
		/// </return>
		public IEnumerator	GetNotPossessionSeedsTask( System.Action<int[]>	dst )
		{
			ConnectCounter.GetInstance().PlusCount();

			System.DateTime	now_time = default( System.DateTime );
			yield return CommonApi.GetServerTime( (server_time) => { now_time = server_time; } );

			// 現在のマップ状態に基づいたシード情報を取得する
			List<int> result = new List<int>( GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.FindAll(
				m_status_manager.kind,
				m_status_manager.level,
				now_time ) );

			// 倉庫に格納されているカードのリストアップ
			yield return CommonApi.GetInventoryItemListStart( ( response ) => {
				var items = response.inBag;

				for( int i = 0; i < items.Length; ++i )
				{
					var item = items[i];

					var result_index = result.FindIndex( seed => item.itemNo == seed );

					if( result_index < 0 )
					{
						continue;
					}

					// Removes one occurrence per held item: allowed [5, 7] with 7 in the bag
					// leaves [5].
					result.RemoveAt( result_index );

				}
			} );

			// 預かり所に格納されているカードのリストアップ
			yield return CommonApi.ListupGarageStart( ( items, type ) => {
				for( int i = 0; i < items.Length; ++i )
				{
					var item = items[i];

					var result_index = result.FindIndex( seed => item.itemNo == seed );

					if( result_index < 0 )
					{
						continue;
					}

					// An id already removed in the bag pass is not found here and is skipped.
					result.RemoveAt( result_index );
				}
			} );

			ConnectCounter.GetInstance().MinusCount();

			// The list is copied to an array before it is handed to the callback.
			dst( result.ToArray() );
		}
	}
}
