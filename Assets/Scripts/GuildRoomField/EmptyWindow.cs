/*
 * Window for an empty plot, listing the player's seeds in a scrolling bar list beside a plant
 * button that switches to M.FARMER_LIST_WINDOW. Awake attaches that switching component.
 * SetWindowFactory and SetPlantManager both look it up, so they depend on Awake having run.
 * SetPlantManager gives the list a SeedBarCommand that shares the plant manager and the button's
 * switcher. SetSeeds then fills the list and selects its first bar.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GuildRoomField
{
	public class EmptyWindow : UiPanelControl
	{

		/************************************
		 *	オーバーライド						*
		 ************************************/
		protected override void Awake()
		{
			base.Awake();
			m_plant_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(transform.parent.gameObject, M.FARMER_LIST_WINDOW);
		}
		
		[SerializeField] private UILabel m_title_label      ;
		[SerializeField] private UILabel m_message_label    ;
		[SerializeField] private UILabel m_plant_button_label ;
		[SerializeField] private BarListManager m_scroll_panel ;

		public  string message_text { set { m_message_label.text = value ; } }

		public void SetWindowFactory( IWindowFactory factory )
		{
			m_plant_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
		}
		/************************************
		 *	諸々設定関係						*
		 ************************************/
		public void SetPlantManager( IPlantManager plant_manager )
		{
			// The bar command holds the same ChangeWindowComponent as the plant button, so a bar
			// click and the button act on one switcher.
			m_scroll_panel.bar_command = new SeedBarCommand( plant_manager , m_plant_button_label.transform.parent.GetComponent<ChangeWindowComponent>() ) ;
		}

		private void Start()
		{
			// ボタンの追加
			m_plant_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			m_title_label.text         = StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_NOT_PLNAT_INFO ) ;
			m_plant_button_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_PLNAT ) ;
		}

		public void SetSeeds( PossessionSeedInfo[] seeds )
		{
			// Each seed becomes one bar entry at the same index, so the list keeps the input order
			// even though the loop runs backwards.
			SeedBar.BarMetaData[] metas = new SeedBar.BarMetaData[seeds.Length];
			for(int i = metas.Length - 1 ; i >= 0 ; --i) {
				metas[i] = new SeedBar.BarMetaData() ;
				metas[i].seed_info = seeds[i] ;
			}

			m_scroll_panel.meta_datas = metas ;
			// Clicking the first bar right away leaves a seed selected as soon as the list is
			// shown.
			m_scroll_panel.FirstBarClick();
		}
	
	
		public override void OnChildClick(GameObject component)
		{
			ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
			if(command != null)
			{ command.Execute(); }
		}
		public GameObject[] GetFocusObjects()
		{
			// Focus order is the list's own focus objects first, then the plant button last.
			List<GameObject> args = new List<GameObject>( m_scroll_panel.GetFocusObjects() );
			args.Add( m_plant_button_label.transform.parent.gameObject );
			return args.ToArray();
		}

	}
}
