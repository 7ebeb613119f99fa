/*
 * Bag window for leaving harvest selection. Closing it checks whether the paired select window
 * still holds items. If items remain it asks first: yes leaves, and no shows both windows again.
 * Leaving clears everything through the harvest manager, shows a closing message and then returns
 * to M.FIELD_VIEW, destroying both windows.
 */
using UnityEngine;

namespace GuildRoomField
{
	public class HarvestItemSelectBagWindow : ChallengeDungeonRewardBagWindow
	{
		public static readonly string kResourcePath = Module.PREFAB_ADD_PATH  + "HarvestItemSelectBagWindow";

		private HarvestItemSelectWindow m_harvest_item_select_window ;
		protected override void CloseButtonTask () {
			// 受け取りは全て受け取ったか
			if( !m_harvest_item_select_window.is_empty) {
				YesNoWindowWithMultiMessage.Create(
					result => {
						if( result == true ) {
							// 全て受け取らないで帰ろうとしたら
							CloseWindow();
						} else {
							// 戻った
							gameObject.SetActive( true ) ;
							m_harvest_item_select_window.gameObject.SetActive( true ) ;
						}

					}, 
					StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_CONFIRM_TITLE),
					StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_CONFIRM_MESSAGE),
					StringTable.GetStringTable(StringTable.TableData.COMMON_YES),
					StringTable.GetStringTable(StringTable.TableData.COMMON_NO)
				);
			} else {
				// 全て受け取れていたら帰る
				 CloseWindow();
			}
			// The dialog answer comes later, so both windows are hidden here on every path and
			// shown again only if the player answers no.
			gameObject.SetActive( false ) ;
			m_harvest_item_select_window.gameObject.SetActive( false ) ;
		}
		/// <summary>
		/// The same window also becomes the base class's cd_reward_box.
		/// </summary>
		public HarvestItemSelectWindow harvest_item_select_window { set { m_harvest_item_select_window = value ; cd_reward_box = value ; } }

		private string m_mightiness_name ;
		private string m_close_message ;
		public string mightiness_name { set { m_mightiness_name = value ; } }
		public string close_message { set { m_close_message = value ; } }
		private IWindowFactory m_factory ;
		public IWindowFactory factory { set { m_factory = value ;
				// Setting the factory also makes any window result go back to the field view.
				this.window_result = (result) => {
					m_factory.CreateWindow( M.FIELD_VIEW ) ;
				} ;
			} }


		private IHarvestManager m_harvest_manager ;
		public IHarvestManager harvest_manager { set { m_harvest_manager = value ; } }
		/************************************
		 *	削除								*
		 ************************************/
		public void CloseWindow() {
			// The closing message appears only after AllDestroy calls back; its OK opens the field
			// view and destroys both windows.
			m_harvest_manager.AllDestroy(()=>{

				OKWindowWithMultiMessage.Create( () => {
					m_factory.CreateWindow( M.FIELD_VIEW ) ;
					Destroy( this.gameObject ) ;
					Destroy( m_harvest_item_select_window .gameObject ) ;
				} , m_mightiness_name , m_close_message ) ;


			}) ;
		}
	}
}
