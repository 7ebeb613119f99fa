/*
 * Moves the player into a character's room, and checks whether the player's own room is open. Each
 * server call is wrapped between ConnectCounter PlusCount and MinusCount so the connect indicator
 * covers the request. Room entry runs in a fixed order: the server entry check first, then loading
 * the room info through MyRoomEditManager, then requesting the map change. The caller learns the
 * outcome only through the dst callback.
 */
namespace MyRoomEnter
{
    using System.Collections;
    using UnityEngine;

    /// =========================================================================================
    ///                                         部屋移動
    /// -----------------------------------------------------------------------------------------
    /// １	コネクトインジケーター出す
    /// ２	Connectインジケータを点灯させることでエラーウィンドウがポップアップしないようにする
    /// 　  通信を行う
    /// ３	コネクトインジケーター消す
    /// =========================================================================================
	public class RoomEnterManager : IRoomEnterManager
	{
		/// <summary>
		/// Whose room is entered. 0 means the field player's own playerNo is used.
		/// </summary>
		private int m_character_id;

        public int character_id
        {
            get { return m_character_id; }
            set { m_character_id = value; }

        }

		/// <summary>
		/// Runs EnterRoomTask on the shared coroutine runner. dst gets Ok only after the room info
		/// is set and the map change is requested; otherwise it gets the error from the entry
		/// check.
		/// </summary>
		public Coroutine EnterRoom( System.Action<ServerApiResult> dst )
		{
			return CommonUtilBase.StartCoroutine( EnterRoomTask( dst ));
		}

		public IEnumerator EnterRoomTask( System.Action<ServerApiResult> dst )
		{
			ServerApiResult server_api_result = ServerApiResult.Ok;

			ConnectCounter.GetInstance().PlusCount();

			// Copied to a local so the rest of this run uses one id. For example, 0 becomes the
			// field player's playerNo, e.g. 12, and 12 is sent to both server calls.
			int character_id = m_character_id;
            if ( character_id == 0 )
            {
                character_id = PlayerController.inst.fieldPlayer.playerNo;
			}

			yield return CommonApi.CheckMyRoomEnter(
					( result ) => {
									server_api_result = result;
								  }
					, character_id
					);


			// The counter is lowered before the result check, so the indicator is cleared on both
			// the error and the success path.
			ConnectCounter.GetInstance().MinusCount();
			// On failure dst receives the server error, and neither the room info load nor the map
			// change happens.
			if ( server_api_result != ServerApiResult.Ok )
			{
				dst.Invoke(server_api_result);
				yield break;
			}

			// The map change and the Ok callback run inside SetRoomInfo's completion callback, so
			// the room is switched only after its info is loaded.
			yield return MyRoomEdit.MyRoomEditManager.GetInstance().SetRoomInfo(
					( ) => {
								CommonApi.MapChangeCharactorRoom(character_id);
								dst.Invoke(ServerApiResult.Ok);
						   }
					, character_id
					, false
					);

		}
	}

    /// =========================================================================================
    ///                                         部屋が解放されているか取得
    /// -----------------------------------------------------------------------------------------
    ///　１	　　コネクトインジケータを出す
    ///　２	　　部屋が解放されているか取得
    ///　３	　　コネクトインジケータを消す
    /// =========================================================================================
    public class RoomOpenStatusAcquisition : IRoomOpenStatusAcquisition
    {
        /// <summary>
        /// Set to true only when the last GetMyRoomBaseInfo call returned Ok. The returned base
        /// info itself is not read.
        /// </summary>
        private bool m_is_opened;

        public bool is_opened
        {
            get { return m_is_opened; }
            set { m_is_opened = value; }
        }

        /// --------------------------------------------------------------
        ///  更新処理開始
        /// --------------------------------------------------------------
        public Coroutine UpdateStart(System.Action dst)
        {
            ConnectCounter.GetInstance().PlusCount();
            return CommonApi.GetMyRoomBaseInfo
                (
                    (result, my_room_base_info) =>
                    {
                        ConnectCounter.GetInstance().MinusCount();
                        // Any non-Ok result, such as an error for a locked room, leaves is_opened
                        // false before dst is called.
                        m_is_opened = result == ServerApiResult.Ok;
						dst();
                    },PlayerController.inst.fieldPlayer.playerNo
                );
        }

    }
}
