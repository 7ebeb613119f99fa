/*
 * Shows a planted plot's seed name, a growth message, a live countdown and an accelerate button.
 * SetFrameSituation fills the labels and enables the component. Update then refreshes the
 * countdown every frame until the finish time passes. At that point it greys out and disables the
 * button and turns itself off. Awake adds the window-switching component that SetWindowFactory
 * later reads, so SetWindowFactory must be called after Awake.
 */
using UnityEngine;
using System;

namespace GuildRoomField
{
	public class DetailWindow : UiPanelControl
	{

		/************************************
		 *	オーバーライド						*
		 ************************************/
		protected override void Awake()
		{
			base.Awake();
			// The button is the label's parent object, and clicking it switches the parent window
			// to M.ACCELE_WINDOW.
			m_shortening_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(transform.parent.gameObject, M.ACCELE_WINDOW);
		}
		public	 virtual void SetWindowFactory( IWindowFactory factory )
		{
			// GetComponent finds the ChangeWindowComponent only because Awake added it.
			m_shortening_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
		}
		[SerializeField] private UILabel m_title_label      ;
		[SerializeField] private UILabel m_harvest_label      ;
		[SerializeField] private UILabel m_time_label       ;
		[SerializeField] private UILabel m_message_label    ;
		[SerializeField] private UILabel m_shortening_button_label ;

		protected UILabel shortening_button_label { get { return m_shortening_button_label ; } }

		private DateTime m_finish_time ;
		protected string harvest_text { set { m_harvest_label.text = value ; } }


		/// <summary>
		/// FrameSituationの情報を表示する
		/// </summary>
		/// <param name="situation"></param>
		public void SetFrameSituation( FrameSituation situation )
		{
			GuildRoomSeedItemElement element = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.Find(situation.seed_id) ;
			if( element != null ) {
				m_title_label.text = element.name;
				double grow_total_time = element.GetHarvestTime().TotalSeconds ;
				m_finish_time   = situation.finish_time;
				
				// Enabling the component restarts Update, which Update itself may have turned off
				// for an earlier, finished situation.
				base.enabled = true ;
				TimeSpan rest =m_finish_time - DateTime.Now ;
				double rest_double = rest.TotalSeconds;
				
				// Growth progress as a whole percent: for a 3600 s grow time with 900 s left,
				// (3600 - 900) / 3600 * 100 = 75; when more time remains than the total, the value
				// is negative and becomes 0.
				int f = (int)((grow_total_time - rest_double) / grow_total_time * 100 ) ;
				if( f < 0 ) { f = 0 ; }
				m_message_label.text = GlobalResources.GLOBAL_RESOURCES.npcTextData.GetRandomText(element.grow_text_id,f) ;
				// Restores the button look and state that Update greys out once growth is done.
				m_shortening_button_label.color = Color.white;
				m_shortening_button_label.transform.parent.GetComponent<UIButton>().isEnabled = true;
			}
		}

		/// <summary>
		/// Adding UiComponentControl routes clicks on the button to this panel's OnChildClick.
		/// </summary>
		protected virtual void Start()
		{
			// ボタンの追加
			m_shortening_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			m_harvest_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_HARVEST);
			m_shortening_button_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_ACCELERATE);
		}

		// Update is called once per frame
		void Update()
		{
			TimeSpan rest =m_finish_time - DateTime.Now ;
			if( rest.TotalSeconds > 0 ) {
				m_time_label.text = CommonApi.GetRestTimeText( rest, false ) ;
			} else {
				// 成長完了
				m_time_label.text = CommonApi.GetRestTimeText( rest, false ) ;
				// Past the finish time nothing is left to accelerate, so the button is disabled
				// and greyed.
				m_shortening_button_label.transform.parent.GetComponent<UIButton>().isEnabled = false ;
				m_shortening_button_label.color = Color.gray;
				// Stops Update until SetFrameSituation enables the component again.
				base.enabled = false ;
			}
		}
		public override void OnChildClick(GameObject component)
		{
			ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
			if(command != null) { command.Execute(); }
		}

		/// <summary>
		/// The accelerate button is the only focus target.
		/// </summary>
		public virtual GameObject[] GetFocusObjects() { return new GameObject[]{ m_shortening_button_label.transform.parent.gameObject
		} ; }
	}
}
