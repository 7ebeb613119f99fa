/*
 * Holds one plot's data: seed, finish time, harvest items and bonus. From this it works out
 * whether the plot is empty, growing or ready to harvest.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GuildRoomField
{
	public class FrameSituation
	{
		public int   id                   ;
		public int   seed_id              ;
		public bool  is_empty             { get { return state == 1                                     ; } }
		public int   state                {
			get {
				// Returns state code 3 (harvest), 1 (empty) or 2 (growing). The item flag wins, so
				// a plot with items counts as 3 even before its finish time. Otherwise seed_id 0
				// gives 1, and a seed with a future finish time gives 2.
				if( is_determine_item			) { return 3 ; } // Harvest
				if( seed_id <= 0				) { return 1 ; } // Empty
				if( DateTime.Now < finish_time	) { return 2 ; } // Growing
				return 3 ; // Harvest
			}
		}
		public TimeSpan rest_time { get { return finish_time - DateTime.Now                             ; } }
		public DateTime finish_time  ;

		public bool	  is_determine_item;

		public List<HarvestInfo> harvest_items = new List<HarvestInfo> ();
		public int 	  bonus_value ;

		/************************************
		 *	値コピー							*
		 ************************************/
		public void	Copy( FrameSituation value )
		{
			id			= value.id;
			seed_id		= value.seed_id;
			finish_time	= value.finish_time;
			// Only the list reference is copied, so both instances then share one harvest list.
			harvest_items = value.harvest_items;
			is_determine_item = value.is_determine_item;
			bonus_value = value.bonus_value;
		}
	}
}
