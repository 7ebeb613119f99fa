/*
 * Confirmation window for taking one harvested item, either into the bag or into the garage.
 * Create builds it from a prefab under the parent, stores the harvest manager and passes the
 * callback and item to Init. AcceptTask runs as a coroutine. It sends now_count as the request
 * amount and waits on the manager's Accept behind a connect dialog. On success it reports OK and
 * destroys the window. On failure it shows a message and reports NONE once that message is
 * dismissed.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GuildRoomField
{
	public class HarvestItemSelectAcceptWindow : ChallengeDungeonRewardAcceptWindow
	{
		/************************************
		 *	インスタンス作成					*
		 ************************************/
		public static HarvestItemSelectAcceptWindow Create( Action<GameConstants.WindowResult> callback , CatalogItemInfo in_item , IHarvestManager harvest_manager , GameObject parent )
		{
			HarvestItemSelectAcceptWindow window = CommonApiBase.CreateUi( parent , GameConstants.UI_ROOT_PATH , Module.PREFAB_ADD_PATH + "HarvestItemSelectAcceptWindow" , false ).GetComponent<HarvestItemSelectAcceptWindow>() ;
			window.harvest_manager = harvest_manager ;
			window.Init( callback , in_item , 0 ) ;

			return window ;
		}


		/************************************
		 *	長押し対応							*
		 ************************************/
		protected override IEnumerator AcceptTask( bool to_garage )
		{
			// ２重起動防止
			if( isExecuting ) { yield break ; }

			// This flag makes a second start return at once, so a long press cannot send the
			// request twice.
			isExecuting = true;

			// The amount must be set on the manager before Accept, because Accept takes no amount
			// argument.
			m_harvest_manager.accept_request_amount = now_count ;

			// Starts as a failure value, so the window reports failure unless the Accept callback
			// reports SUCCESS.
			ServerApiResult accept_result = ServerApiResult.PROGRAM_ERROR ;

			// ロック
			CommonUtilBase.CreateConnectDialog();

			yield return m_harvest_manager.Accept( (result)=>{
				accept_result = result ;
			} , to_garage ) ;

			// ロック解除
			CommonUtilBase.DeleteConnectDialog();

			if( accept_result == ServerApiResult.SUCCESS ) {
				window_result( GameConstants.WindowResult.OK ) ;

				// 最後は、必ず削除
				Destroy( this.gameObject ) ;
			} else {
				// 失敗した
				string message = StringTable.GetStringTable( StringTable.TableData.GUILD_ROOM_ACCEPT_FAILED ) ;
				// A full bag or full garage gets its own message, chosen by the destination; any
				// other failure keeps the generic message.
				if( accept_result == ServerApiResult.INVENTORY_STOCK_OVER ||
				    accept_result == ServerApiResult.GARAGE_STOCK_OVER ) {
					message = StringTable.GetStringTable( StringTable.TableData.GUILD_ROOM_BAG_FULL ) ;
					if( to_garage ) {
						message = StringTable.GetStringTable( StringTable.TableData.GUILD_ROOM_GARAGE_FULL ) ;
					}
				}
				OKWindowWithMultiMessage.Create( () => {
					window_result( GameConstants.WindowResult.NONE ) ;
					Destroy( this.gameObject ) ;
				} , StringTable.GetStringTable( StringTable.TableData.GUILD_ROOM_CONFIRM_TITLE ) , message ) ;

				// The window is hidden, not destroyed, while the message shows; it is destroyed in
				// the OK callback.
				gameObject.SetActive( false ) ;
			}
		}

		public IHarvestManager harvest_manager { set { m_harvest_manager = value ; } }
		private IHarvestManager m_harvest_manager ;
	}
}
