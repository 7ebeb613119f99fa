/*
 * Represents one map field as a clickable icon: setters update a flag, a battle marker and a
 * player marker from field data, and Execute passes the icon's MetaData to the assigned click
 * callback.
 */
using System;
using UnityEngine;

namespace WvWMenu
{
	public class MapIcon : ButtonCommandComponent
	{
		public class MetaData
		{
			public FieldInfo field_info;
			public bool in_player = false;
		}
		
		[SerializeField]
		private int m_map_no = 0;
		[SerializeField]
		private UISprite m_force_icon = null;
		[SerializeField]
		private GameObject m_battle_icon = null;
		[SerializeField]
		private GameObject m_player_icon = null;
		
		public Action<MetaData> click_action
		{
			set { m_click_action = value; }
		}

		public int field_no
		{
			get { return this.m_map_no; }
		}
		
		private void Awake()
		{
			// MetaData is created here, so SetFieldInfo and SetInPlayer must not run before Awake;
			// all icons start hidden.
			m_meta_data = new MetaData();
			m_force_icon.gameObject.SetActive(false);
			m_battle_icon.gameObject.SetActive(false);
			m_player_icon.gameObject.SetActive(false);
		}

		public void SetFieldInfo(FieldInfo field_info)
		{
			m_meta_data.field_info = field_info;
			
			switch (field_info.force_no)
			{
				case 1:
				{
					m_force_icon.spriteName = "wvw_flag_red";
					break;
				}
				case 2:
				{
					m_force_icon.spriteName = "wvw_flag_blue";
					break;
				}
				case 3:
				{
					m_force_icon.spriteName = "wvw_flag_green";
					break;
				}				
				default:
				{
					break;
				}
			}
			// Force 0 or less hides the flag; a force_no above 3 shows it with whatever sprite it
			// already had.
			m_force_icon.gameObject.SetActive(field_info.force_no > 0);
			// Example: 49 players keeps the battle icon hidden, 50 shows it.
			m_battle_icon.gameObject.SetActive(field_info.player_count >= kShowBattleIconThreshold);
		}

		public void SetInPlayer(bool in_player)
		{
			m_meta_data.in_player = in_player;
			m_player_icon.gameObject.SetActive(in_player);
		}

		public override void Execute()
		{
			if (m_click_action != null)
			{
				// The same MetaData object is passed on every click, holding the latest field info
				// and player flag.
				m_click_action(m_meta_data);
			}
		}
		
		private const string kRedForceIconName   = "wvw_flag_red";
		private const string kBlueForceIconNane  = "wvw_flag_blue";
		private const string kGreenForceIconName = "wvw_flag_green";
		private const int kShowBattleIconThreshold = 50;

		private Action<MapIcon.MetaData> m_click_action;
		private MetaData m_meta_data;
	}
}
