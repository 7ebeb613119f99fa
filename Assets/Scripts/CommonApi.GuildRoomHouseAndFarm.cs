/*
 * Static helpers that pass guild room, farm, house, my-room, push notification and
 * character-delete event requests to the server. Most of them copy their arguments into a request
 * packet, casting plain ints to enum types, and pass it to NetManager.inst.ExchangePacket with a
 * typed response callback that forwards the response to dst; they return the resulting Coroutine.
 * A few instead send a named command string with boxed arguments through
 * GameCommandApi.RequestCommand and return nothing, so the caller gets no completion signal from
 * them. The harvest-gain callback writes MyRoomFarmControllerCommon.FarmGiftCount, and the
 * screenshot helper guards itself with PlayerController.inst.is_taking_screenshot.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.GZip;
using UnityEngine;


/// <summary>
/// API共通処理
/// </summary>
public partial class CommonApi : CommonUtil 
{
	/// <summary>
	/// ギルド貸出更新
	/// </summary>
	/// <param name="facility_index">施設インデックス</param>
	/// <param name="facility_type">施設タイプ</param>
	public static Coroutine GuildRoomFacilityRental(Action<ServerApiResult> dst, int facility_index, int facility_type, int rental_date, bool bNewRental)
	{
		// facility_type is cast to StandGwFacilityKind without a range check, so any int produces
		// an enum value that is sent as is. The whole response is handed to dst as the
		// ServerApiResult.
		return NetManager.inst.ExchangePacket((GuildRoomFacilityRentalResponsePacket ret) =>
		{
			dst(ret);
		}, new GuildRoomFacilityRentalRequestPacket
		{
			facility_index = facility_index,
			facility_type = (StandGwFacilityKind)facility_type,
			rental_date = rental_date,
			is_new_rental = bNewRental
		});
	}

    /// <summary>
    /// Plants a seed in one farm plot, identified by facility type, farm kind and index. The item
    /// is sent both by item_id and by item_unique_id.
    /// </summary>
    public static Coroutine GuildRoomFarmPlantSeed(Action<ServerApiResult> dst, int facility_type, int farm_kind, int farm_index, int item_id, long item_unique_id)
    {
        return NetManager.inst.ExchangePacket((GuildRoomFarmPlantSeedResponsePacket ret) =>
        {
            dst(ret);
        }, new GuildRoomFarmPlantSeedRequestPacket
        {
            facility_type = (StandGwFacilityKind)facility_type,
            farm_kind = (StandGwFacilityFarmKind)farm_kind,
            farm_index = farm_index,
            item_id = item_id,
            item_unique_id = item_unique_id,
        });
    }


    /// <summary>
    /// Unlike most helpers here, dst receives the full harvest response packet rather than just a
    /// ServerApiResult, so the caller can read its fields directly.
    /// </summary>
    public static Coroutine GuildRoomFarmPlantHarvest(Action<GuildRoomFarmHarvestResponsePacket> dst, int facility_type, int farm_kind, int farm_index)
    {
        return NetManager.inst.ExchangePacket((GuildRoomFarmHarvestResponsePacket ret) =>
        {
            dst(ret);
        }, new GuildRoomFarmHarvestRequestPacket
        {
            facility_type = (StandGwFacilityKind)facility_type,
            farm_kind = (StandGwFacilityFarmKind)farm_kind,
            farm_index = farm_index,
        });
    }


    /// <summary>
    /// Two request shapes are built. When is_gain is true, is_bag and gain_count are copied in.
    /// When it is false, they keep the packet's defaults. For example, is_gain=false, is_bag=true,
    /// gain_count=3 sends only the farm identity, harvest_index and is_gain=false.
    /// </summary>
    public static Coroutine GuildRoomFarmPlantHarvestGain(Action<ServerApiResult> dst, int facility_type, int farm_kind, int farm_index, int harvest_index, bool is_gain, bool is_bag, int gain_count = 0)
    {      
        return NetManager.inst.ExchangePacket((GuildRoomFarmHarvestGainResponsePacket ret) =>
        {
            // dst runs before FarmGiftCount is updated below, so code inside the callback that
            // reads FarmGiftCount still sees the previous value.
            dst(ret);
            // ギフト受取数設定
            if(ret.gift)
            {
                // FarmGiftCount is overwritten only when the response's gift flag is set;
                // otherwise it keeps whatever value it already had.
                MyRoomFarmControllerCommon.FarmGiftCount = ret.harvest_gift;
            }
        }, is_gain ? new GuildRoomFarmHarvestGainRequestPacket
        {
            facility_type = (StandGwFacilityKind)facility_type,
            farm_kind = (StandGwFacilityFarmKind)farm_kind,
            farm_index = farm_index,
            harvest_index = harvest_index,
            is_gain = is_gain,
            is_bag = is_bag,
            gain_count = gain_count
        }:
        new GuildRoomFarmHarvestGainRequestPacket
        {
            facility_type = (StandGwFacilityKind)facility_type,
            farm_kind = (StandGwFacilityFarmKind)farm_kind,
            farm_index = farm_index,
            harvest_index = harvest_index,
            is_gain = is_gain,
        });
    }

	/// <summary>
	/// Sends only item_no and forwards the response unchanged as the result.
	/// </summary>
	public static Coroutine GuildRoomFirnitureSel(Action<ServerApiResult> dst, long item_no)
	{
		return NetManager.inst.ExchangePacket((GuildRoomFurnitureSelResponsePacket ret) =>
		{
			dst(ret);
		}, new GuildRoomFurnitureSelRequestPacket
		{
			item_no = item_no,
		});
	}

	/// <summary>
	/// ギルドルーム開店開始
	/// </summary>
	public static void GuildRoomOpenStart()
	{
		// Fire-and-forget command with an empty argument array. There is no callback, so the
		// caller cannot observe completion from this method.
		GameCommandApi.RequestCommand( "gw_notify_opening_guildroom", new object[0] );
	}
	
	/// <summary>
	/// ギルドルーム開店後の処理
	/// </summary>
	public static void GuildRoomOpenCheck()
	{
		// Same pattern as GuildRoomOpenStart, but with the end-of-opening command name.
		GameCommandApi.RequestCommand( "gw_notify_end_opening_guildroom", new object[0] );
	}

	/// <summary>
	/// キャラ削除回数の取得
	/// </summary>
	public static void AccountCharacterDeleteCount()
	{
		// Fire-and-forget request for delete counts. Unlike the daily variant below, nothing is
		// returned to the caller.
		GameCommandApi.RequestCommand( "AccountGetCharacterDeleteCounts", new object[0] );
	}

	/// <summary>
	/// 当日のキャラ削除回数の取得
	/// </summary>
	public static Coroutine AccountCharacterTodayDeleteCount( Action<int> dst )
	{
		// Request carries no fields. Only the todayDeleteCount integer is forwarded to dst, so the
		// caller never sees the response object itself.
		return NetManager.inst.ExchangePacket((AccountDailyCharacterDeleteCountResponsePacket ret) =>
		{
			dst( ret.todayDeleteCount );
		}, new AccountDailyCharacterDeleteCountRequestPacket 
		{
		});
	}

	/// <summary>
	/// ギルドルーム情報取得
	/// </summary>
	public static Coroutine GuildRoomRentalInfoGet(Action<GuildRoomRentalInfoResponsePacket> dst)
	{
		// Empty request; dst receives the whole rental info packet.
		return NetManager.inst.ExchangePacket((GuildRoomRentalInfoResponsePacket ret) =>
		{
			dst(ret);
		}, new GuildRoomRentalInfoRequestPacket
		{
		});
	}

	/// <summary>
	/// マイルーム更新開始
	/// </summary>
	/// <param name="slot_index">スロット番号</param>
	public static Coroutine GuildRoomHouseSlotLock(Action<ServerApiResult> dst, int slot_index, bool lock_start)
	{
		// slot_index and lock_start are forwarded unchanged. The same helper is used for both
		// values of lock_start.
		return NetManager.inst.ExchangePacket((GuildRoomHouseSlotLockResponsePacket ret) =>
		{
			dst(ret);
		}, new GuildRoomHouseSlotLockRequestPacket
		{
			slot_index = slot_index,
			lock_start = lock_start
		});
	}

	/// <summary>
	/// 素材情報取得
	/// </summary>
	public static Coroutine GuildRoomMaterialInfoGet(Action<GuildRoomMaterialInfo[]> dst)
	{
		// Only item_array is passed to dst. Whatever the array holds, including null or empty,
		// reaches the caller unchanged.
		return NetManager.inst.ExchangePacket((GuildRoomMaterialInfoResponsePacket ret) =>
		{
			dst(ret.item_array);
		}, new GuildRoomMaterialInfoRequestPacket
		{
		});
	}

	/// <summary>
	/// マイルーム作成
	/// </summary>
	public static Coroutine GuildRoomHouseCreate(Action<ServerApiResult> dst, int slot_index, int category, int use_guild_point, int use_key_item, bool use_key_from_bag)
	{
		// All five arguments are copied straight into the create request with no checks. The guild
		// point amount, key item and bag flag are left for the server to judge.
		return NetManager.inst.ExchangePacket((GuildRoomHouseCreateResponsePacket ret) =>
		{
			dst(ret);
		}, new GuildRoomHouseCreateRequestPacket
		{
			slot_index = slot_index,
			category = category,
			use_guild_point = use_guild_point,
			use_key_item = use_key_item,
			use_key_from_bag = use_key_from_bag
		});
	}

	/// <summary>
	/// 施設解放情報を取得
	/// </summary>
	public static Coroutine GuildRoomFacilityEnableRental(Action<int[], int[]> dst)
	{
		// is_testserver is read from NetManager.inst when the request is built, not when the
		// response arrives. dst receives the house and guild arrays as two separate arguments.
		return NetManager.inst.ExchangePacket((GuildRoomFacilityEnableRentalResponsePacket ret) =>
		{
			dst(ret.house_array, ret.guild_array);
		}, new GuildRoomFacilityEnableRentalRequestPacket
		{
            is_testserver = NetManager.inst.is_testserver
        });
	}

	/// <summary>
	/// スロット情報を取得
	/// </summary>
	public static Coroutine GuildRoomHouseSlotInfoGet(Action<GuildRoomHouseSlotInfo[]> dst)
	{
		// Only the house_slot_info array from the response is forwarded.
		return NetManager.inst.ExchangePacket((GuildRoomHouseSlotInfoResponsePacket ret) =>
		{
			dst(ret.house_slot_info);
		}, new GuildRoomHouseSlotInfoRequestPacket
		{
		});
	}

	/// <summary>
	/// 置物を外す
	/// </summary>
	public static void GuildRoomTakeFurniture(int slot_no)
	{
		// slot_no is boxed into a one-element argument array for the command. No result is
		// returned.
		GameCommandApi.RequestCommand("gw_stock_tent", new object[]{ slot_no });
	}

	/// <summary>
    /// レイアウト作成
    /// </summary>
    public static Coroutine GuildRoomHouseLayoutChange(Action<ServerApiResult> dst, long item_no, GuildRoomLayoutChangeType change_type, Vector3 pos, int direction, long parent_item_no, int attach_point, int position_1 = 0, int position_2 = 0)
    {
        // The enum change_type is sent as its int value, and the Vector3 is split into three float
        // fields. position_1 and position_2 default to 0 when callers omit them.
        return NetManager.inst.ExchangePacket((GuildRoomHouseLayoutChangeResponsePacket ret) =>
        {
            dst(ret);
        }, new GuildRoomHouseLayoutChangeRequestPacket
        {
            item_no = item_no,
            change_type = (int)change_type,
            pos_x = pos.x,
            pos_y = pos.y,
            pos_z = pos.z,
            direction = direction,
            parent_item_no = parent_item_no,
            attach_point = attach_point,
            position_1 = position_1,
            position_2 = position_2
        });
    }

    /// <summary>
    /// ガレージの情報取得
    /// </summary>
    public static Coroutine GuildRoomHouseGarageGet(Action<GuildRoomHouseGarageGetResponsePacket> dst)
    {
        // Empty request; dst gets the whole garage response.
        return NetManager.inst.ExchangePacket((GuildRoomHouseGarageGetResponsePacket ret) =>
        {
            dst(ret);
        }, new GuildRoomHouseGarageGetRequestPacket
        {
        });
    }

    /// <summary>
    /// レイアウト情報を取得
    /// </summary>
    public static Coroutine GuildRoomHouseLayoutGet(Action<GuildRoomHouseLayoutGetResponsePacket> dst)
	{
		// Empty request; dst gets the whole layout response.
		return NetManager.inst.ExchangePacket((GuildRoomHouseLayoutGetResponsePacket ret) =>
		{
			dst(ret);
		}, new GuildRoomHouseLayoutGetRequestPacket
		{
		});
	}

	/// <summary>
	/// スロットで設定できるカテゴリ情報を取得
	/// </summary>
	public static Coroutine GuildRoomHouseCreateCategoryGet(Action<GuildRoomHouseCreateCategoryGetResponsePacket> dst)
	{
		// Empty request; dst gets the whole category response.
		return NetManager.inst.ExchangePacket((GuildRoomHouseCreateCategoryGetResponsePacket ret) =>
		{
			dst(ret);
		}, new GuildRoomHouseCreateCategoryGetRequestPacket
		{
		});
	}

	/// <summary>
	/// 施設のセクション解放
	/// </summary>
	public static Coroutine GuildRoomRentalSectionOpen(Action<ServerApiResult> dst, int section_no)
	{
		// section_no is forwarded unchanged and the result goes back as a ServerApiResult.
		return NetManager.inst.ExchangePacket((GuildRoomRentalSectionOpenResponsePacket ret) =>
		{
			dst(ret);
		}, new GuildRoomRentalSectionOpenRequestPacket
		{
			section_no = section_no
		});
	}

	/// <summary>
	/// マイルーム更新開始
	/// </summary>
	public static Coroutine GuildRoomHouseLayoutStart(Action<ServerApiResult> dst, bool bStart)
	{
		// bStart is sent as change_start. The same call is used for both values of the flag.
		return NetManager.inst.ExchangePacket((GuildRoomHouseLayoutStartResponsePacket ret) =>
		{
			dst(ret);
		}, new GuildRoomHouseLayoutStartRequestPacket
		{
			change_start = bStart
		});
	}

	/// <summary>
	/// スロット解放
	/// </summary>
	/// <param name="slot_id">スロットID</param>
	public static Coroutine GuildRoomHouseSlotOpen(Action<ServerApiResult> dst, int slot_id)
	{
		// The request field is one higher than the argument: slot_id 0 is sent as open_slot_index
		// 1, and slot_id 4 as 5. Callers therefore pass a zero-based slot id.
		return NetManager.inst.ExchangePacket((GuildRoomHouseSlotOpenResponsePacket ret) =>
		{
            dst(ret);
		}, new GuildRoomHouseSlotOpenRequestPacket
		{
			open_slot_index = slot_id + 1
		});
	}

	/// <summary>
	/// 屋外施設への時間短縮アイテム
	/// </summary>
	/// <param name="facility_type">ロード時の施設タイプ</param>
	/// <param name="farm_kind">ロード時のファーム種別</param>
	/// <param name="farm_index">ロード時のファームインデックス</param>
	/// <param name="item_unique_id">アイテム一意ID</param>
	public static Coroutine GuildRoomFarmTimeItem(Action<ServerApiResult> dst, int facility_type, int farm_kind, int farm_index, long item_unique_id)
	{
		// Identifies the farm plot the same way as the seed and harvest helpers, plus the unique
		// id of the item being used.
		return NetManager.inst.ExchangePacket((GuildRoomFarmTimeItemResponsePacket ret) =>
		{
            dst(ret);
		}, new GuildRoomFarmTimeItemRequestPacket
		{
			facility_type = (StandGwFacilityKind)facility_type,
            farm_kind = (StandGwFacilityFarmKind)farm_kind,
            farm_index = farm_index,
            item_unique_id = item_unique_id,
		});
	}

	/// <summary>
	/// ハウスへの時間短縮アイテム
	/// </summary>
	/// <param name="slot_id">スロットID</param>
	/// <param name="item_unique_id">アイテム一意ID</param>
	public static Coroutine GuildRoomHouseTimeItem(Action<ServerApiResult> dst, int slot_id, long item_unique_id)
	{
		// House counterpart of the farm time item call. The slot is sent by slot_id without the +1
		// shift used by GuildRoomHouseSlotOpen.
		return NetManager.inst.ExchangePacket((GuildRoomHouseTimeItemResponsePacket ret) =>
		{
            dst(ret);
		}, new GuildRoomHouseTimeItemRequestPacket
		{
			slot_id = slot_id,
			item_unique_id = item_unique_id,
		});
	}

	/// <summary>
	/// 施設ファーム単品の取得
	/// </summary>
	public static Coroutine GuildRoomFarmSingleGet(Action<GuildRoomFarmSingleGetResponsePacket> dst, int facility_type, int farm_kind, int farm_index)
	{
		// Fetches one farm plot by facility type, farm kind and index, and forwards the full
		// response.
		return NetManager.inst.ExchangePacket((GuildRoomFarmSingleGetResponsePacket ret) =>
		{
			dst(ret);
		}, new GuildRoomFarmSingleGetRequestPacket
		{
			facility_type = (StandGwFacilityKind)facility_type,
			farm_kind = (StandGwFacilityFarmKind)farm_kind,
			farm_index = farm_index
		});
	}
	
	/// <summary>
	/// マイルームの内装レベル取得
	/// </summary>
	public static Coroutine GuildRoomHouseLevelGet(Action<GuildRoomHouseLevelGetResponsePacket> dst)
	{
		// Empty request; dst gets the whole level response.
		return NetManager.inst.ExchangePacket((GuildRoomHouseLevelGetResponsePacket ret) =>
		{
			dst(ret);
		}
		, new GuildRoomHouseLevelGetRequestPacket
		{
		});
	}

    /// <summary>
    /// ファームの収穫クリア
    /// </summary>
    public static Coroutine GuildRoomFarmHarvestClear(Action<ServerApiResult> dst, int facility_type, int farm_kind, int farm_index)
    {
        // Uses the same three identifying fields as the other farm helpers, casting the two ints
        // to their enum types.
        return NetManager.inst.ExchangePacket((GuildRoomFarmHarvestClearResponsePacket ret) =>
        {
            dst(ret);
        }
        , new GuildRoomFarmHarvestClearRequestPacket
        {
            facility_type = (StandGwFacilityKind)facility_type,
            farm_kind = (StandGwFacilityFarmKind)farm_kind,
            farm_index = farm_index
        });
    }

	/// <summary>
	/// キャラ削除リロールのスコア取得
	/// </summary>
	public static Coroutine Event201509GetScoreStart(Action<Event201509GetScoreResponse> dst)
	{
		// Empty request; dst gets the score response as is.
		return NetManager.inst.ExchangePacket((Event201509GetScoreResponse ret) =>
		{
			dst( ret );
		}, new Event201509GetScoreRequest
		{
		});
	}

	/// <summary>
	/// キャラ削除リロールのスクラッチ結果
	/// </summary>
	public static Coroutine Event201509GetResultStart(Action<Event201509GetResultResponse> dst)
	{	
		// Empty request; dst gets the result response as is.
		return NetManager.inst.ExchangePacket((Event201509GetResultResponse ret) =>
		{
			dst( ret );
		}, new Event201509GetResultRequest
		{
		});
	}

	/// <summary>
	/// キャラ削除リロールの報酬アイコン
	/// </summary>
	public static Coroutine Event201509GetRewardIconStart(Action<Event201509GetRewardIconResponse> dst, int character_no)
	{
		// character_no is sent in the request field char_No.
		return NetManager.inst.ExchangePacket((Event201509GetRewardIconResponse ret) =>
		{
			dst(ret);
		}
		, new Event201509GetRewardIconRequest
		{
			char_No = character_no
		});
	}
    
    /// <summary>
    /// recvMode is cast from short to PushNotificationMode without validation. The device model and
    /// OS strings are read from Unity's SystemInfo at call time and sent with the token.
    /// </summary>
    public static Coroutine SetupPushNotificatinos(Action<PushNotificationSetupResponsePacket> dst, string token, short recvMode)
    {
        return NetManager.inst.ExchangePacket((PushNotificationSetupResponsePacket ret) =>
        {
            dst(ret);
        }
        , new PushNotificationSetupRequestPacket
        {
            token = token,
            model = SystemInfo.deviceModel,
            os = SystemInfo.operatingSystem,
            pushNotificationMode = (PushNotificationMode)recvMode
        });
    }

    /// <summary>
    /// ソーシャル側へ通知依頼：フレンド宛
    /// </summary>
    public static Coroutine SendPushNotificationsToFriends(Action<PushNotificationMessageResponsePacket> dst, string message, int[] character_ids, string title)
    {
        // The message, title and recipient id array are passed through unchanged; this helper does
        // no filtering or length checks.
        return NetManager.inst.ExchangePacket((PushNotificationMessageResponsePacket ret) =>
        {
            dst(ret);
        }, new PushNotificationMessageRequestPacket
        {
            message = message,
            character_ids = character_ids,
            title = title
        });
    }

    /// <summary>
    /// ソーシャル側へ通知依頼：ギルド宛
    /// </summary>
    public static Coroutine SendPushNotificationsToGuilds(Action<PushNotificationGuildMessageResponsePacket> dst, string message, int guild_id, string title)
    {
        // Guild variant of the friend notification request, addressed by a single guild_id instead
        // of a character id array.
        return NetManager.inst.ExchangePacket((PushNotificationGuildMessageResponsePacket ret) =>
        {
            dst(ret);
        }
        , new PushNotificationGuildMessageRequestPacket
        {
            message = message,
            guild_id = guild_id,
            title = title
        });
    }

    /// <summary>
    /// プッシュ通知の受信モードを変更する(デバイスTokenを変更する)
    /// </summary>
    public static Coroutine SetReceptionModePushNotifications(Action<PushNotificationModeResponsePacket> dst, short recvMode)
    {
        // Sends only the new mode, again cast from short without validation.
        return NetManager.inst.ExchangePacket((PushNotificationModeResponsePacket ret) =>
        {
            dst(ret);
        }
        , new PushNotificationModeRequestPacket
        {
            pushNotificationMode = (PushNotificationMode)recvMode
        });
    }

    /// <summary>
    /// スクリーンショットを開始
    /// </summary>
    public static Coroutine StartScreenshot(Action dst)
    {
        // すでにスクリーンショット撮影中なら無視
        if (PlayerController.inst.is_taking_screenshot)
        {
            // Returns null instead of a Coroutine while a capture is in progress, so callers must
            // handle a null return.
            return null;
        }
        // The flag is set before the capture starts and cleared first thing in the completion
        // callback, whatever the result. That keeps a second request from starting a parallel
        // capture.
        PlayerController.inst.is_taking_screenshot = true;

        // The same setting value is passed for both of the last two StartScreenshot parameters
        // below.
        var enable_npc_monster_name = LoadScreenshotNPCMonsterNameEnable();

        GameFieldScreenshot ss = new GameFieldScreenshot();
		// The completion callback receives a success flag and a text. The text is used in both the
		// success and the failure message.
		return ss.StartScreenshot((bool result, string text) =>
        {
            PlayerController.inst.is_taking_screenshot = false;

            // スクリーンショット成否
            if (result)
            {
                // シャッター音の設定がオンか確認
                var shutter_sound_enable = LoadScreenshotShutterSoundEnable();
                // Shutter sound plays only on success, when the setting is on and a sound name can
                // be found.
                if (shutter_sound_enable)
                {
                    // Stays empty, and so no sound plays, if the SCREENSHOT_SHUTTER_SOUND element
                    // is missing or its first value is empty.
                    string sound_name = string.Empty;

                    // シャッター音の名前を取得
                    ConstElement world_constData = GlobalResources.GLOBAL_RESOURCES.constData.GetElement("SCREENSHOT_SHUTTER_SOUND");
                    if (world_constData != null)
                    {
                        sound_name = world_constData.value[0];
                    }

                    if (!string.IsNullOrEmpty(sound_name))
                    {
                        // The sound plays at the player's position with an empty completion
                        // callback and a 0.0f final argument.
                        SoundManager.inst.AddSound((SoundController sound_controller) =>
                        {
                        }, sound_name, PlayerController.inst.transform.position, 0.0f
                        );
                    }
                }
            }

            // チャットの表示
            if (Chat.ChatWindow != null)
            {
                // Read only when a chat window exists, so the log setting is not loaded otherwise.
                var log_enable = LoadScreenshotLogEnable();

                // Message choice: on success, SystemMessage-5055 formatted with text. On failure
                // with text, SystemMessage-5056 formatted with text. On failure with no text, the
                // plain SystemMessage-5057.
                string message = string.Empty;
                if (result)
                {
                    message = string.Format(StringMaster.GetString("SystemMessage-5055"), text);
                }
                else if (!string.IsNullOrEmpty(text))
                {
                    message = string.Format(StringMaster.GetString("SystemMessage-5056"), text);
                }
                else
                {
                    message = StringMaster.GetString("SystemMessage-5057");
                }

                // Failures are always posted; successes only when logging is enabled. For example,
                // result=true with log_enable=false posts nothing, while result=false posts
                // whatever log_enable is.
                if (!result || log_enable)
                {
                    Chat.AddMessage("EventMessage", message, ChatType.SYSTEM);
                }
            }
            }, enable_npc_monster_name, enable_npc_monster_name);
        }

    /// <summary>
    /// マイルームの情報を取得
    /// </summary>
    public static Coroutine GetMyRoomBaseInfo(Action<ServerApiResult, MyRoomBaseInfo> dst, int character_no)
    {
        // dst receives the response twice: once as the result, and once as its data payload.
        return NetManager.inst.ExchangePacket((MyRoomGetBaseInfoResponsePacket ret) =>
        {
            dst(ret, ret.data);
        }
        , new MyRoomGetBaseInfoRequestPacket
        {
            char_no = character_no
        });
    }

    /// <summary>
    /// マイルームを利用可能にする
    /// </summary>
    public static Coroutine OpenMyRoom(Action<ServerApiResult> dst, int myroom_type)
    {
        // myroom_type is sent as a plain int here, whereas ChangeMyRoomType casts to MyRoomType.
        return NetManager.inst.ExchangePacket((MyRoomOpenRoomResponsePacket ret) =>
        {
            dst(ret);
        }
        , new MyRoomOpenRoomRequestPacket
        {
            myroom_type = myroom_type
        });
    }

    /// <summary>
    /// マイルームに移動
    /// </summary>
    public static void MapChangeCharactorRoom(int room_character_no)
    {
        // The field id comes from the first value of the MYROOM_FIELD_ID constant. If the element
        // is missing or does not parse as an int, the method returns without sending any command.
        var data_ids_string = GlobalResources.GLOBAL_RESOURCES.constData.GetElement("MYROOM_FIELD_ID");
        if (data_ids_string == null)
        {
            return;
        }

        int field_id = 0;
        if (!int.TryParse(data_ids_string.value[0], out field_id))
        {
            return;
        }

        // Looks up entrance 0 of that field. Without one, the "camp" command is sent with zero
        // position and angle instead.
        var entrance = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.GetEntrance(field_id, 0);
        if (entrance == null)
        {
            // 共通マイルームへ移動
            GameCommandApi.RequestCommand("camp", new object[]{ field_id, 0,0,0,0, room_character_no});

            return;
        }

        // Argument order is field id, x, y, z, angle, then the character number of the room owner.
        GameCommandApi.RequestCommand("charactor_room", new object[]{ field_id, entrance.position_x, entrance.position_y, entrance.position_z, entrance.angle , room_character_no});
    }

    /// <summary>
    /// マイルームの編集モードに移動
    /// </summary>
    public static void MapChangeCharactorEditRoom()
    {
        // Reads the field id from MYROOM_EDIT_FIELD_ID and always uses the local player's own
        // charaNo rather than a passed character number.
        var data_ids_string = GlobalResources.GLOBAL_RESOURCES.constData.GetElement("MYROOM_EDIT_FIELD_ID");
        if (data_ids_string == null)
        {
            return;
        }

        int field_id = 0;
        if (!int.TryParse(data_ids_string.value[0], out field_id))
        {
            return;
        }

        // With no entrance 0, sends "mr_edit_mode" with zero coordinates. With an entrance, it
        // sends the same "charactor_room" command used by MapChangeCharactorRoom.
        var entrance = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.GetEntrance(field_id, 0);
        if (entrance == null)
        {
            // 共通マイルームへ移動
            GameCommandApi.RequestCommand("mr_edit_mode", new object[]{ field_id, 0,0,0,0, PlayerController.inst.playerStatus.charaNo});
            return;
        }

        GameCommandApi.RequestCommand( "charactor_room", new object[]{ field_id, entrance.position_x, entrance.position_y, entrance.position_z, entrance.angle, PlayerController.inst.playerStatus.charaNo});
    }

    /// <summary>
    /// 設定可能なマイルームのタイプリストを取得
    /// </summary>
    public static Coroutine GetSelectableMyRoomTypes(Action<ServerApiResult, int[]> dst)
    {
        // Empty request; dst gets the result and the data array of selectable type numbers.
        return NetManager.inst.ExchangePacket((MyRoomGetSelectableTypeResponsePacket ret) =>
        {
            dst(ret, ret.data);
        }
        , new MyRoomGetSelectableTypeRequestPacket {  }
        );
    }

    /// <summary>
    /// マイルームのタイプを変更する
    /// </summary>
    public static Coroutine ChangeMyRoomType(Action<ServerApiResult> dst, int myroomType)
    {
        // The int argument is cast to MyRoomType without a range check before sending.
        return NetManager.inst.ExchangePacket((MyRoomChangeTypeResponsePacket ret) =>
        {
            dst(ret);
        }
        , new MyRoomChangeTypeRequestPacket
        {
            myroom_type = (MyRoomType)myroomType
        });
    }

    /// <summary>
    /// Requests the layout list for character_no and passes the result together with the response's
    /// table array to dst.
    /// </summary>
    public static Coroutine GetMyRoomLayoutInfos(Action<ServerApiResult, MyRoomLayoutInfo[]> dst, int character_no)
    {
        return NetManager.inst.ExchangePacket((MyRoomGetLayoutInfoResponsePacket ret) =>
        {
            dst(ret, ret.table);
        }
        , new MyRoomGetLayoutInfoRequestPacket
        {
            character_no = character_no
        });
    }
}
