/*
 * Moves the player to another map by requesting a "Field" game command. The map is given either by
 * number or by a constant whose first value holds the number.
 */
using UnityEngine;


public partial class CommonApi : CommonUtil {
	//指定したマップに移動する
	public static void MapChangeInConstElement( string const_name, int entrance_no = 0 ){
		// Stays 0 unless parsing succeeds. It is only used when the parse has set it.
		int map_no = 0;
		ConstElement constElement = ConstInfoExec.AcquisitionConst( GlobalResources.GLOBAL_RESOURCES.constData, const_name );
		// Nothing happens when the constant is missing, when its first value is empty, or when
		// that value is not an integer. For example, a value of "12" moves the player to map 12.
		if( constElement != null && !string.IsNullOrEmpty(constElement.value[0]) && int.TryParse( constElement.value[0], out map_no ) ){
			MapChange( map_no, entrance_no );
		}
	}

	//指定したマップに移動する
	public static void MapChange( int map_no, int entrance_no = 0 ){
		// Looks up the entrance given by entrance_no. When no entrance data exists, only
		// the map number is sent.
		FieldEntranceElement fieldEntranceElement = DataCatalogExec.LinqFieldEntrance( GlobalResources.GLOBAL_RESOURCES.fieldEntranceData, map_no, entrance_no );
		if( null != fieldEntranceElement ){
			GameCommandApi.RequestCommand("Field", new object[]{map_no,fieldEntranceElement.position_x,fieldEntranceElement.position_y,fieldEntranceElement.position_z});
		}else{
			GameCommandApi.RequestCommand("Field", new object[]{map_no} );
		}
	}

}
