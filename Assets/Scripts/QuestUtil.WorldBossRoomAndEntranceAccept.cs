/*
 * Accepts quests on the server and, for guerrilla raid quests, builds and then enters an instance
 * world boss map. It also fetches a room UID before entering a PvP map, and copies the server's
 * bag contents into the open category menu. Server results come back through callbacks that write
 * to captured locals, which are read only after the yielded call finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#region using ShareCommon
#endregion using ShareCommon

//--------------------------------------------------------------------------------
//	QuestUtil
//--------------------------------------------------------------------------------
public sealed partial class QuestUtil : QuestUtilBase
{
	//--------------------------------------------------------------------------------
	//  討伐戦ボスの部屋作成
	//--------------------------------------------------------------------------------
	static public IEnumerator MakeWorldBossRoom(long _room_uid)
	{
		// 部屋のUIDを取得する
		if (_room_uid == 0)
		{
			CommonUtilBase.CreateConnectDialog();

			// A room UID of 0 means no room was given, so a room UID is fetched from the server
			// first and the room list is ignored.
			yield return CommonApi.WorldBossQuestListRoomStart( ( long tryAccessToken, PvpRoomInfo[] rooms ) =>
				{
					_room_uid = tryAccessToken;
				}, 0 );

			CommonUtilBase.DeleteConnectDialog();
		}

		// If the callback never ran, _room_uid is still 0 when the map is entered.
		CommonApi.PvpEnterMap( _room_uid );
	}

	//--------------------------------------------------------------------------------
	//  所持品リストを取得してバッグに反映する
	//--------------------------------------------------------------------------------
	static public IEnumerator SetWithdrawalRecommendationPolicy()
	{
		// With no menu instance open, nothing is fetched and the coroutine ends at once.
		if ( QuestOrderCategoryMenu.instance != null )
		{
			yield return CommonApi.GetInventoryItemListStart( (_obj) => {
				QuestOrderCategoryMenu.instance.Bag = _obj.inBag;
			} );
		}
	}

	//--------------------------------------------------------------------------------
	//  クエストをうける
	//--------------------------------------------------------------------------------
	public static IEnumerator QuestAcceptCoroutineForEntrance( System.Action<bool> _dst, int quest_id )
	{
		// A null result skips the raid handling below, so an accepted quest is simply reported as
		// accepted.
		QuestElement quest_element = GlobalResources.GLOBAL_RESOURCES.questData.find( quest_id );
		bool _ret = false;

		{
			yield return CommonApi.QuestAcceptStart( (int _res) =>{
				ServerApiResult _result = ( ServerApiResult )_res;
				// CompleteTutorial also counts as a successful accept.
				_ret = _result == ServerApiResult.Success || _result == ServerApiResult.CompleteTutorial;
			}, quest_id, true );
		}

		if ( _ret ) {
			bool _success = false;
			// 討伐戦の場合は専用の処理を行う.
			if ( quest_element != null ) {
				if ( quest_element.isGuerrillaRaidQuest || quest_element.isGuerrillaRaidLimitQuest ) {
					yield return CommonUtilBase.StartCoroutine( MakeInstanceWorldBossMap( ( _res, _result_as_mapapi ) => {
						_success = ( _res == ServerApiResult.Success );
					}, quest_element ) );
					if ( _success ) {
						// The success is reported before the map is entered, and the yield break
						// skips the final report. _dst therefore runs once on every path.
						_dst( _ret );
						yield return CommonUtilBase.StartCoroutine( EnterInstanceWorldBossMap( 0L ) );
						yield break;
					}
					// 通信状況により失敗した場合は受注失敗として扱う.
					_ret = false;
				}
			}
		}
		_dst( _ret );
	}
}
