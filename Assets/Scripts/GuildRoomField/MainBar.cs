/*
 * Shows one field's seed name and a countdown to its finish time, using the FrameSituation in the
 * bar's metadata. Update redraws the remaining time each frame until it runs out. It then shows
 * the harvest text and turns itself off. An empty field shows a fixed text instead of both.
 */
using UnityEngine;

namespace GuildRoomField
{
    /// <summary>
    /// ハーベスト画面メインバー制御クラス
    /// </summary>
	public class MainBar : HighlightBarBase
	{
		public class BarMetaData
		{
			public	FrameSituation	situation;
		}

		// inspector
		[SerializeField]		
		private UILabel					m_name_label;		
		[SerializeField]		
		private UILabel					m_time_label;		
		//
		private	BarMetaData			    m_meta_data;

        public override object MetaData {
            get { return m_meta_data; }
			set {
				// Any value that is not a BarMetaData throws InvalidCastException here.
				m_meta_data	= (BarMetaData)value;
				var		seed		= GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.Find(m_meta_data.situation.seed_id);
				if(seed != null ) {
					m_name_label.text	= seed.name;
				}

				// Runs after the seed lookup, so an empty field's text replaces any seed name.
				if (m_meta_data.situation.is_empty) {
					m_name_label.text	= StringTable.GetStringTable( StringTable.TableData.EMPTY_BAR_TEXT);
					m_time_label.text	= string.Empty;
				}
			}
		}
		// unity event
		void Update()
		{
			if(m_meta_data == null) {
				return;
			}

			if (m_meta_data.situation.is_empty) {
				return;
			}

			// A positive span means time remains, e.g. 90 seconds left gives a rest-time text.
			var				restNowTime	= m_meta_data.situation.finish_time - System.DateTime.Now;
			if(restNowTime.TotalSeconds > 0 ) {	
				m_time_label.text	= CommonApi.GetRestTimeText(restNowTime, false);
			} else {
				// 経過後
				m_time_label.text	= StringTable.GetStringTable( StringTable.TableData.HARVEST_SELECT_MESSAGE);
				// Stops Update once due; assigning new MetaData does not switch it back on.
				enabled				= false;
			}
		}
	}
}
