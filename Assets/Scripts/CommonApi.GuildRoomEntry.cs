/*
 * Two guild room helpers. One moves the player to the map whose number is stored under a named
 * constant. The other sends a facility entry request and passes the unpacked response fields to a
 * callback.
 */
using static ServerDataDefine;
public partial class CommonApi : CommonUtil
{
	//指定した番号に合わせてギルドルームに行ってくだされ
	public static void GuildRoomEntry(){
		CommonApi.MapChangeInConstElement( "4mdcDI", 0 );
	}

	public static UnityEngine.Coroutine GuildRoomFacilityEntry( System.Action<ServerApiResult, long, GuildRoomFacilityInfo[], GuildRoomSectionInfo > dst, int facility_index ){
		// Splits the response into result, timestamp, decoration list and section before calling
		// dst; the request is built with the facility index and false.
		return NetManager.inst.ExchangePacket<GuildRoomFacilityEntryResponsePacket>( r => dst( r.Result, r.TimeStamp, r.DecorationList, r.Section ), GuildRoomFacilityEntryRequestPacket.Create( facility_index, false ) );
	}
}
