/*
 * Handles server notifications and sends the local player's actions for this partial NetManager.
 * Most notify handlers cast the ResponsePacket to its concrete type and then update a field
 * player, a UI window or an event controller. They return quietly when the needed object does not
 * exist. The Send methods build each request through PacketRequestProxy.inst and pass it to
 * SendPacket with true; some first check login or damage state. The coroutines chain channel
 * selection, app version checks, reconnects and map/user packet sends to move between worlds, the
 * world gateway and the character's own server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class NetManager : MonoBehaviour
{
    // イベントポータルのパーティクル削除情報
    private static List<int> deletePortalId = new List<int>();

    /// <summary>
    /// Replays another player's weapon spell cast. It is ignored until isLogined is set. Caster and
    /// target positions come straight from the packet's in-coordinates.
    /// </summary>
    private void ExcuteSystemPacketEvent_PACKET_TYPE_CASTSPELL_WEAPON_KBN(PacketType packetType, ResponsePacket packet)
    {
        if ( !isLogined ) {
            return;
        }

        CastSpellInWeaponResponsePacket decCastSpellInWeaponPacket = ( CastSpellInWeaponResponsePacket )packet;

        Vector3 position = new Vector3 ( decCastSpellInWeaponPacket.inX,
            decCastSpellInWeaponPacket.inY, decCastSpellInWeaponPacket.inZ );
        Vector3 targetPos = new Vector3 ( decCastSpellInWeaponPacket.inTargetX,
            decCastSpellInWeaponPacket.inTargetY, decCastSpellInWeaponPacket.inTargetZ );
        // The seat number and reported position are passed to GetFieldPlayerCtrlWithRequest; a
        // null result means no controller is available for that seat, and the packet is dropped.
        FieldPlayerController fieldPlayerController = GetFieldPlayerCtrlWithRequest ( decCastSpellInWeaponPacket.inSeatNumber,
            position, false, false, null );
        if ( fieldPlayerController == null ) {
            return;
        }
        // Dungeon OPCs that are not currently rendering skip the cast. Other player types cast
        // even when not rendered.
        if ( fieldPlayerController.fieldPlayer.playerType == GameConstants.PlayerType.DUNGEON_OPC && !fieldPlayerController.isRendering ) {
            return;
        }

        fieldPlayerController.SetCastSpell (
            position, targetPos,
            decCastSpellInWeaponPacket.inSkillID, decCastSpellInWeaponPacket.targetPostSelected );

        // Runs after SetCastSpell, so each received cast counts as activity for the caster's alive
        // timer.
        fieldPlayerController.ResetAliveTime ();
    }

    /// <summary>
    /// Shows an OK window with a fixed title and message from the string table and no callback. No
    /// field of the packet is read.
    /// </summary>
    private void ExcuteSystemPacketEvent_PACKET_TYPE_REFILE_FORCED_MOVE_MAP(PacketType packetType, ResponsePacket packet)
    {
        ReliefForcedMoveMapNoticeResponsePacket responsePacket = (ReliefForcedMoveMapNoticeResponsePacket)packet;

        OkWindowExec.Create(null, StringTable.Get(StringTable.TableData.RELIEF_FORCED_MOVE_MAP_TITLE), StringTable.Get(StringTable.TableData.RELIEF_FORCED_MOVE_MAP_MESSAGE));
    }

    /// <summary>
    /// Passes the previous and current inspection values as a pair to TweenMessage, which queues
    /// them for display.
    /// </summary>
    private void ExcuteSystemPacketEvent_PACKET_TYPE_INSPECTION_NOTIFY(PacketType packetType, ResponsePacket packet)
    {
        InspectionNotifyResponsePacket responsePacket = (InspectionNotifyResponsePacket)packet;
        TweenMessage.AddInspectionQueue ( responsePacket.oldInspection, responsePacket.nowInspection );
    }

    /// <summary>
    /// Rebuilds one player's avatar after an equipment change. Face, hair, body colour and hair
    /// colour are copied from the avatar's current _org values, so only the worn items change.
    /// Tops, bottoms, cap and both weapons prefer the avatar item and fall back to the equipped
    /// item. Accessories use only the avatar slots. The new display and weapon kind are queued on
    /// the controller with the quality level from the current graphics option.
    /// </summary>
    private void ExcuteSystemPacketEvent_PACKET_TYPE_EQUIP_RELOAD ( PacketType packetType, ResponsePacket packet )
    {
        EquipReloadResponse equipReloadAckPacket = (EquipReloadResponse)packet;

        FieldPlayerController fieldPlayerController = fieldPlayerManager.GetFieldPlayerBySeatId ( equipReloadAckPacket.seatId );
        if ( fieldPlayerController == null ) {
            return;
        }
        AvatarDisplay avatarDisp = fieldPlayerController.GetAvatar;
        int sexNo = avatarDisp.sex_no;
        int faceId = avatarDisp.face_id_org;
        int hairId = avatarDisp.hair_id_org;
        int bodyColorId = avatarDisp.body_color_id_org;
        int hairColorId = avatarDisp.hair_color_id_org;

        // Example: avatarTopsItemNo 0 and TopsItemNo 120 give 120, while avatarTopsItemNo 305
        // gives 305 whatever is equipped.
        int topsId = SelectSuitableItemId ( equipReloadAckPacket.avatarTopsItemNo, equipReloadAckPacket.TopsItemNo );
        int bottomsId = SelectSuitableItemId ( equipReloadAckPacket.avatarBottomsItemNo, equipReloadAckPacket.BottomsItemNo );
        int accessory1Id = equipReloadAckPacket.avatarAccessory1ItemNo;
        int accessory2Id = equipReloadAckPacket.avatarAccessory2ItemNo;
        int accessory3Id = equipReloadAckPacket.avatarAccessory3ItemNo;
        int accessory4Id = equipReloadAckPacket.avatarAccessory4ItemNo;
        int capId = SelectSuitableItemId ( equipReloadAckPacket.avatarCapsItemNo, equipReloadAckPacket.CapsItemNo );

        // 武器が見つからない場合はデフォルトの武器種として扱う
        byte weaponKind = GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.elements[0].weaponCategoryNo;

        // Weapon kind is looked up from the real Weapon1ItemNo, not the avatar weapon, so the
        // animation type follows the equipped weapon even when its look is overridden.
        ItemElement itemE = GlobalResources.GLOBAL_RESOURCES.itemData.GetItemElement ( equipReloadAckPacket.Weapon1ItemNo );
        if ( itemE != null ) {
            weaponKind = itemE.itemsubKind;
        }

        int weapon1Id = SelectSuitableItemId ( equipReloadAckPacket.avatarWeapon1ItemNo, equipReloadAckPacket.Weapon1ItemNo );
        int weapon2Id = SelectSuitableItemId ( equipReloadAckPacket.avatarWeapon2ItemNo, equipReloadAckPacket.Weapon2ItemNo );

        AvatarDisplay disp = AvatarDisplay.Create ( sexNo, faceId, hairId, capId, topsId, bottomsId, bodyColorId, hairColorId, weapon1Id, weapon2Id,
            accessory1Id, accessory2Id, accessory3Id, accessory4Id );

        fieldPlayerController.OverWriteReserveAvatarTask ( disp,
            weaponKind,
            fieldPlayerController.GetGraphicsQualityByOptionSetting ( SceneManager.inst.GQAccess_Current ) );
    }

    /// <summary>
    /// Inventory-full flag. The bag-full notify sets it to true and the bag-free notify clears it,
    /// each together with the UI mark.
    /// </summary>
    public virtual bool isBugFull { get; set; }

    /// <summary>
    /// Shows the inventory-full mark and sets isBugFull in the same step so the two stay in
    /// agreement.
    /// </summary>
    private void ExcuteSystemPacketEvent_PACKET_TYPE_BAG_FULL_ICON_NOTIFY(PacketType packetType, ResponsePacket packet)
    {
        UIManager.inst.IsInventoryFullInformMarkDisp = true;
        isBugFull = true;
    }

    /// <summary>
    /// Clears both the inventory-full mark and isBugFull.
    /// </summary>
    private void ExcuteSystemPacketEvent_PACKET_TYPE_BAG_FREE_ICON_NOTIFY(PacketType packetType, ResponsePacket packet)
    {
        UIManager.inst.IsInventoryFullInformMarkDisp = false;
        isBugFull = false;
    }

    private void ExcuteSystemPacketEvent_PACKET_TYPE_DUNGEON_ENEMY_COUNT_NOTIFY(PacketType packetType, ResponsePacket packet)
    {
        DungeonEnemyRest packet_dungeon_rest = (DungeonEnemyRest)packet;

        //イベントダンジョンリスナーのnullチェックはここで行う
        if ( GameSystem.inst.dungenController != null ) {
            // Remaining count is passed first and maximum second. Outside an event dungeon the
            // controller is null and the notify is ignored.
            GameSystem.inst.dungenController.ReceiveEnemyCountNotify ( packet_dungeon_rest.remainingCount, packet_dungeon_rest.maxCount );
        }
    }

    /// <summary>
    /// Plays the guild battle start effect only when a battle event controller exists. Otherwise
    /// the notify has no effect.
    /// </summary>
    private void ExcuteSystemPacketEvent_PACKET_TYPE_ASF_GUILD_BATTLE_NOTIFY_START(PacketType packetType, ResponsePacket packet)
    {
        if ( GameSystem.inst.asfGuildBattleEventController != null ) {
            GameSystem.inst.asfGuildBattleEventController.CreateStartEffect ();
        }
    }

    /// <summary>
    /// Same guard as the start notify, for the finish effect.
    /// </summary>
    private void ExcuteSystemPacketEvent_PACKET_TYPE_ASF_GUILD_BATTLE_NOTIFY_FINISH(PacketType packetType, ResponsePacket packet)
    {
        if ( GameSystem.inst.asfGuildBattleEventController != null ) {
            GameSystem.inst.asfGuildBattleEventController.CreateFinishEffect ();
        }
    }

    private void ExcuteSystemPacketEvent_PACKET_TYPE_TEAM_TYPE_CHANGE_NOTIFY(PacketType packetType, ResponsePacket packet)
    {
        TeamTypeChangeNotifyResponsePacket decTeamTypeChangeNotifyPacket = ( TeamTypeChangeNotifyResponsePacket )packet;
        FieldPlayerController controller = fieldPlayerManager.GetFieldPlayerBySeatId ( decTeamTypeChangeNotifyPacket.seatNo );

        if ( controller == null ) {
            return;
        }

        // The new team type is stored before any refresh, so the icon and life bar updates below
        // read the new value.
        controller.fieldPlayer.teamType = decTeamTypeChangeNotifyPacket.teamType;

        // When the local player's team changes, the relation to every other character may change.
        // The manager-wide checks therefore run for all OPC and MOB icons and life bars, not for
        // one seat.
        if ( controller == PlayerController.inst ) {
            if ( MiniMapWindow.inst != null ) {
                MiniMapWindow.inst.CheckChangeOPCIcon ();
                MiniMapWindow.inst.CheckChangeMOBIcon ();
            }
            if ( SceneManager.opcManager != null ) {
                SceneManager.opcManager.UpdateLifeBarPanel ();
            }
            if ( SceneManager.mobManager != null ) {
                SceneManager.mobManager.UpdateLifeBarPanel ();
                SceneManager.mobManager.UpdateSummonMobTeamEvent ();
            }
        }
        else if ( controller.IsOPC ) {
            if ( MiniMapWindow.inst != null ) {
                MiniMapWindow.inst.UpdateOPCIcon ( decTeamTypeChangeNotifyPacket.seatNo );
            }
            controller.LifeBarColorUpdate ();
        }
        else if ( controller.IsMob ) {
            if ( MiniMapWindow.inst != null ) {
                MiniMapWindow.inst.UpdateMOBIcon ( decTeamTypeChangeNotifyPacket.seatNo );
            }
            controller.LifeBarColorUpdate ();
            if ( SceneManager.mobManager != null ) {
                SceneManager.mobManager.ExecuteSummonMobTeamEvent ( controller );
            }
        }
    }


    /// <summary>
    /// Shows the auto-hunt icon for the target seat when autohunt_status is nonzero and hides it
    /// for 0. Unknown seats are ignored.
    /// </summary>
    private void ExcuteSystemPacketEvent_PACKET_TYPE_AUTO_HUNT_STATUS_NOTICE(PacketType packetType, ResponsePacket packet)
    {
        AutoHuntStatusNotice responsePacket = (AutoHuntStatusNotice)packet;
        FieldPlayerController controller = fieldPlayerManager.GetFieldPlayerBySeatId ( ( SeatNo )responsePacket.target_seat_no );
        if ( controller != null ) {
            controller.ShowAutoIcon ( responsePacket.autohunt_status != 0 );
            return;
        }
    }
    /// <summary>
    /// 攻撃結果送信
    /// </summary>
    /// <param name="skill_no">実行されたスキルID</param>
    /// <param name="hitAreaNo">あたり判定</param>
    /// <param name="seatId">攻撃相手の座席番号</param>
    /// <param name="length">自分と相手との距離の長さ</param>
    /// <param name="hit_pos">当たった位置</param>
    /// <param name="col_angle">当たった場所の法線方向</param>
    /// <param name="partNumber">あたり判定対象のパーツSeatNo(0~2)</param>
    public void SendAttack(int skill_no, int hitAreaNo, SeatNo seatId, float length, Vector3 hit_pos, Vector3 col_angle, int partNumber)
    {
        // Attack results are dropped without error when not logged in or while
        // SceneManager.invalidGamePlay is set.
        if ( !isLogin ) {
            return;
        }
        if ( SceneManager.invalidGamePlay ) {
            return;
        }
        SendPacket ( PacketRequestProxy.inst.
            RequestAttackSkill ( skill_no, hitAreaNo, seatId, length, hit_pos, col_angle, partNumber ), true );
    }

    /// <summary>
    /// 防御結果送信
    /// </summary>
    /// <param name="skill_no">実行されたスキルID</param>
    /// <param name="hitAreaNo">あたり判定</param>
    /// <param name="seatId">防御相手の座席番号</param>
    /// <param name="length">自分と相手との距離の長さ</param>
    /// <param name="hit_pos">当たった位置</param>
    /// <param name="col_angle">当たった場所の法線方向</param>
    public void SendDefense(int skill_no, int hitAreaNo, SeatNo seatId, float length, Vector3 hit_pos, Vector3 col_angle)
    {
        // Defense results are also dropped while isDamageAnnul is set. This check comes before the
        // invalidGamePlay check.
        if ( !isLogin || isDamageAnnul ) {
            return;
        }
        if ( SceneManager.invalidGamePlay ) {
            return;
        }
        SendPacket ( PacketRequestProxy.inst.
            RequestDefenseSkill ( skill_no, hitAreaNo, seatId, length, hit_pos, col_angle ), true );
    }

    /// <summary>
    /// 召喚獣攻撃結果送信
    /// </summary>
    /// <param name="skill_no">スキルNo</param>
    /// <param name="hitAreaNo">あたり判定</param>
    /// <param name="attackerSeatNumber">攻撃者シートナンバー</param>
    /// <param name="defenderSeatNumber">防御者シートナンバー</param>
    /// <param name="length">自分と相手との距離の長さ</param>
    /// <param name="hit_pos">当たった位置</param>
    /// <param name="col_angle">当たった場所の法線方向</param>
    /// <param name="partNumber">あたり判定対象のパーツSeatNo(0~2)</param>
    public void SendSummonMobAttack(int skill_no, int hitAreaNo, SeatNo attackerSeatNumber, SeatNo defenderSeatNumber, float length, Vector3 hit_pos, Vector3 col_angle, int partNumber)
    {
        // Summon attacks check only isLogin before sending, not invalidGamePlay.
        if ( !isLogin ) {
            return;
        }
        SendPacket ( PacketRequestProxy.inst.
            RequestAttackSummonMob ( skill_no, hitAreaNo, attackerSeatNumber, defenderSeatNumber, length, hit_pos, col_angle, partNumber ), true );
    }

    /// <summary>
    /// 召喚獣防御結果送信
    /// </summary>
    /// <param name="skill_no">スキルNo</param>
    /// <param name="hitAraeNo">あたり判定</param>
    /// <param name="attackerSeatNumber">攻撃者シートナンバー</param>
    /// <param name="defenderSeatNumber">防御者シートナンバー</param>
    /// <param name="length">自分と相手との距離の長さ</param>
    /// <param name="hit_pos">当たった位置</param>
    /// <param name="col_angle">当たった場所の法線方向</param>
    public void SendSummonMobDefense(int skill_no, int hitAraeNo, SeatNo attackerSeatNumber, SeatNo defenderSeatNumber, float length, Vector3 hit_pos, Vector3 col_angle)
    {
        // Summon defenses are suppressed when logged out or while isDamageAnnul is set.
        if ( !isLogin || isDamageAnnul ) {
            return;
        }
        SendPacket ( PacketRequestProxy.inst.
            RequestDefenseSummonMob ( skill_no, hitAraeNo, attackerSeatNumber, defenderSeatNumber, length, hit_pos, col_angle ), true );
    }


    /// <summary>
    /// 座標送信
    /// </summary>
    /// <param name="pos">座標</param>
    /// <param name="rot">向き</param>
    public void SendMove(Vector3 pos, Vector3 rot)
    {
        // Splits position and rotation into six floats for the request. Nothing is checked before
        // sending.
        SendPacket ( PacketRequestProxy.inst.
            RequestPostPosition ( pos.x, pos.y, pos.z, rot.x, rot.y, rot.z ), true );
    }

    //ジャンプ
    //inputH:キャラクターが持つ慣性方向水平軸
    //inputV:キャラクターが持つ慣性方向垂直軸
    //x：(世界)座標x
    //y：(世界)座標y
    //z：(世界)座標z
    public void SendJump(float inputH, float inputV, float x, float y, float z)
    {
        // Sends the inertia axes and world position without any login or state check.
        SendPacket ( PacketRequestProxy.inst.
            RequestJump ( inputH, inputV, x, y, z ), true );
    }

    //転がり
    public void SendRolling(float rotationX, float rotationY, float rotationZ, float x, float y, float z)
    {
        // Rotation is sent before position, matching RequestRolling's argument order.
        SendPacket ( PacketRequestProxy.inst.
            RequestRolling ( rotationX, rotationY, rotationZ, x, y, z ), true );
    }
    //移動を伴うスキル
    public void SendAdjustMove(int skillNo, float targetX, float targetY, float targetZ, float x, float y, float z, bool tgtPosSelected)
    {
        // tgtPosSelected is passed through unchanged to the request.
        SendPacket ( PacketRequestProxy.inst.
            RequestAdjustMove ( skillNo, targetX, targetY, targetZ, x, y, z, tgtPosSelected ), true );
    }

	/// <summary>
	/// キャスとスペルを送信
	/// </summary>
	/// <param name="skillNo">スキルの番号</param>
	/// <param name="targetX">ターゲットのx座標</param>
	/// <param name="targetY">ターゲットのy座標</param>
	/// <param name="targetZ">ターゲットのz座標</param>
	/// <param name="x">キャラクターのx座標</param>
	/// <param name="y">キャラクターのy座標</param>
	/// <param name="z">キャラクターのz座標</param>
	/// <param name="tgtPosSelected">地面選択時対象がいるか</param>
    public void SendCastSpell(int skillNo, float targetX, float targetY, float targetZ, float x, float y, float z, bool tgtPosSelected) 
    {	
		// A local player on foot sends the weapon cast request. A boarding player, or no
		// PlayerController (Unity's bool check is also false for a destroyed object), sends the
		// plain cast request instead.
		if (PlayerController.inst) {
			if (!PlayerController.inst.IsBoarding) {
				SendPacket (PacketRequestProxy.inst.
					RequestCastSpellInWeapon (skillNo, targetX, targetY, targetZ, x, y, z, tgtPosSelected), true);
			} else {
	            SendPacket(PacketRequestProxy.inst.
                    RequestCastSpell(skillNo, targetX, targetY, targetZ, x, y, z, tgtPosSelected), true);
			}
		} else {
			SendPacket (PacketRequestProxy.inst.
				RequestCastSpell (skillNo, targetX, targetY, targetZ, x, y, z, tgtPosSelected), true);
		}
    }

	/// <summary>
	/// 武器スキル発動開始
	/// </summary>
	/// <param name="skillNo">スキルID</param>
	/// <param name="targetX">所有者が指定した目標座標X</param>
	/// <param name="targetY">所有者が指定した目標座標Y</param>
	/// <param name="targetZ">所有者が指定した目標座標Z</param>
	/// <param name="x">プレイヤー位置</param>
	/// <param name="y">プレイヤー位置</param>
	/// <param name="z">プレイヤー位置</param>
	/// <param name="tgtPosSelected">地面選択時対象がいるか</param>
    /// <param name="skillDirection">スキルを発動するキャラクターが現在向いている向き</param>
    public void SendInvokeSkill(int skillNo, float targetX, float targetY, float targetZ, float x, float y, float z, bool tgtPosSelected, Vector3 skillDirection)
	{
		// This uses the opposite branch from SendCastSpell. Boarding, or no local player, sends
		// RequestInvokeSkill with the facing direction split into x, y and z. A local player on
		// foot sends RequestCastSpell, and skillDirection is dropped.
		if (PlayerController.inst) {
			if (PlayerController.inst.IsBoarding) {
	            SendPacket(PacketRequestProxy.inst.RequestInvokeSkill(skillNo, targetX, targetY, targetZ, x, y, z, tgtPosSelected, skillDirection.x, skillDirection.y, skillDirection.z), true);
			} else {
				SendPacket(PacketRequestProxy.inst.
					RequestCastSpell(skillNo, targetX, targetY, targetZ, x, y, z, tgtPosSelected), true);
			}
		} else {
            SendPacket(PacketRequestProxy.inst.RequestInvokeSkill(skillNo, targetX, targetY, targetZ, x, y, z, tgtPosSelected, skillDirection.x, skillDirection.y, skillDirection.z), true);
		}
    }

    /// <summary>
    /// 状態変化通知
    /// </summary>
    /// <param name="state">状態</param>
    public void SendAutoState(byte state)
    {
        // Sends the single state byte as given.
        SendPacket(PacketRequestProxy.inst.
            RequestAutoState(state), true
        );
    }

    /// <summary>
    /// 世界移動
    /// </summary>
    /// <returns></returns>
    private bool IsWorldChange(int nextMapNo)
    {
        // Returns true only when all three hold: world selection is active, nextMapNo exists in
        // fieldData, and the current server ID is not a known world. Example: isWorldSelect true,
        // map found, ContainsWorld false gives true. If any one fails, the result is false.
        FieldElement nextField = GlobalResources.GLOBAL_RESOURCES.fieldData.find(nextMapNo);
        if (ChannelSelectWindow.isWorldSelect)
        {
            if (nextField != null && !ServerInfo.ContainsWorld(ServerInfo.currentServerInfo.serverID))
            {
                return true;
            }
        }

        return false;
    }

    IEnumerator ChangeWorld(System.Action<bool> callBack, int mapNo)
    {
        // Waits for login before opening the channel window, then waits for the window to open and
        // for a world to be chosen.
        yield return StartCoroutine(WaitLogin());

        ChannelSelectWindow window = UIManager.inst.GetWindow<ChannelSelectWindow>(WINDOW_ID.CHANNEL_SELECT);

        yield return StartCoroutine(_OpenWindow(window));

        yield return StartCoroutine(_SelectWorld());

        if (ServerInfo.currentServerInfo == null)
        {
            // No server chosen ends the coroutine here, and callBack is not invoked on this path.
            yield break;
        }

        //WvW中専用
        goToWvWWorld = false;
        // goToWvWWorld is reset first, then set only when the chosen server is s_world_id_0.
        if (ServerInfo.currentServerInfo.serverID == ServerInfo.s_world_id_0)
        {
            goToWvWWorld = true;
        }

        // 情報取得前にゲートウェイ先のサーバーを一時的に保存する。
        LobbySceneManager.lobbyModelStore.GetLobbyModel().SetGateway(ServerInfo.currentServerInfo);
        // The model is fetched after SetGateway so it carries the saved gateway. int.Parse throws
        // if playerNo is not numeric.
        var lobbyModel = LobbySceneManager.lobbyModelStore.GetLobbyModel();
        var playerNo = int.Parse(lobbyModel.param.playerNo);

        // ワールド移行で切断されたのでコネクト貼りなおす
        yield return CommonReconnectWvwWServer(
            taskTitle: SceneManager.inst.WordSelectWindow.SelectWorldNameText.text,
            subTitle: StringTable.Get(STRING_CATEGORY.WORLD_SELECT, 9016),
            isLogin: false,
            playerNo: playerNo,
            isFromTitle: true,
            isAvaUpdate: false
        );

        // IsWorldChange is evaluated after the first reconnect. A world change checks expansion
        // pack downloads and reconnects again with avatar update on; otherwise only the map packet
        // is sent.
        if (IsWorldChange(mapNo))
        {
            yield return StartCoroutine(CheckExpansionPackDownload());
            // ワールド移行で切断されたのでコネクト貼りなおす
            yield return CommonReconnectWvwWServer(
                taskTitle: SceneManager.inst.WordSelectWindow.SelectWorldNameText.text,
                subTitle: StringTable.Get(STRING_CATEGORY.WORLD_SELECT, 9016),
                isLogin: false,
                playerNo: playerNo,
                isFromTitle: true,
                isAvaUpdate: true
            );
        }
        else
        {
            PacketQueue.MapPacketSend();
        }

        // プレイヤーの名前足りてないの修正のために追加
        PacketQueue.UserPacketUpdateSend();
        callBack(true);
    }

    /// <summary>
    /// Requests the hybrid gateway list; its callback publishes true to settingWvW. The wait ends
    /// once settingWvW.Value is true, so a value already true from an earlier run ends it at once.
    /// </summary>
    IEnumerator SettingWvW()
    {
        // wvwマップリストを取得
        PacketRequestProxy.inst.RequestHybridGwList((hybridGwList) =>
        {
            settingWvW.Publish(true);
        });
        yield return new WaitWhile( () => settingWvW.Value == false);
    }

    public UnityEngine.Coroutine LoginWvsWStart(int playerNo)
    {
        // Logs in with channel 0, map 0, no avatar update and the app version check enabled.
        return StartCoroutine(LoginWvsWTask(playerNo, true, 0, 0, false,true));
    }

    /// <summary>
    /// ゲートウェイサーバーにログインする
    /// </summary>
    /// <param name="playerNo">プレイヤー番号</param>
    /// <param name="isLogin">ログインする？</param>
    /// <param name="requestChannel">切りたいチャンネル</param>
    /// <param name="mapNo">行きたいマップNO</param>
    /// <param name="isAvaUpdate">アバター情報を更新するか</param>
    /// <param name="isCheckAppVersion">アプリに配布されている制限バージョンを確認するか</param>
    /// <returns></returns>
    private IEnumerator LoginWvsWTask(int playerNo, bool isLogin, int requestChannel, int mapNo, bool isAvaUpdate, bool isCheckAppVersion)
    {
        // ワールドゲートウェイ経由前にクライアントの制限バージョンを確認する
        yield return CheckAppVersion(playerNo, isCheckAppVersion);

        var taskTitle = StringTable.Get(STRING_CATEGORY.WORLD_SELECT, 3110);
        var subTitle = StringTable.Get(STRING_CATEGORY.WORLD_SELECT, 3111);
        yield return CommonReconnectWvwWServer(taskTitle, subTitle, isLogin, playerNo, false, isAvaUpdate, requestChannel, false, true);
    }

    public UnityEngine.Coroutine ChangeWvsWToOriginalServerStart()
    {
        return StartCoroutine(ChangeWvsWToOriginalServerTask());
    }

    /// <summary>
    /// ワールドゲートウェイからオリジナルサーバーに移行する
    /// </summary>
    /// <returns></returns>
    private IEnumerator ChangeWvsWToOriginalServerTask()
    {
        // Finds the lobby character whose characterno matches the current one. Each matching entry
        // makes that character's server current and reconnects with login off.
        foreach (var info in LobbySceneManager.lobbyModelStore.GetLobbyModel().playerCharacterInfos)
        {
            if (!info.characterno.Equals(LobbySceneManager.lobbyModelStore.GetLobbyModel().param.characterno))
                continue;

            var useServerInfo = ServerInfo.FindServerInfo(info.serverno);
            //開発鯖と本番鯖の差異吸収
            if (useServerInfo == null)
            {
                // If serverno is not found as is, it is parsed and offset by
                // s_develop_server_diff. If that also fails, currentServerInfo becomes null.
                useServerInfo = ServerInfo.FindServerInfo(int.Parse(info.serverno) + ServerInfo.s_develop_server_diff);
            }
            ServerInfo.currentServerInfo = useServerInfo;
            // int.Parse throws if playerno is not numeric, which aborts the coroutine.
            var playerNo = int.Parse(info.playerno);

            var taskTitle = StringTable.Get(STRING_CATEGORY.WORLD_SELECT, 3110);
            var subTitle = StringTable.Get(STRING_CATEGORY.WORLD_SELECT, 3111);
            yield return CommonReconnectWvwWServer(taskTitle, subTitle, false, playerNo, false, false, 0, true, false);
        }
    }

    /// <summary>
    /// Ignores res: shows the main UI and marks the guild room as open on the shared instance.
    /// </summary>
    private static void OnOkCallback(bool res) {
        UIManager.MainUIVisible = true;
        inst.isGuildRoomOpen = true;
    }

    private static void OnClicLobby(bool res) {
    }

    private static void OnCheckAuthenticationCookie ( AuthenticationCookieResponse.AuthenticationCookieInfo dst ) {
        // On a non-development server, an authentication result of 0 restarts the app through
        // CommonUtilBase.ReStart. Development servers never restart here.
        if ( !GameSystemBase.isDevelopServer && dst.isAuthentication == 0 ) {
            CommonUtilBase.ReStart ();
        }
    }

    /// <summary>
    /// An avatar ID of 0 means no avatar override, so the equipped item ID is used; any nonzero
    /// avatar ID wins.
    /// </summary>
    private static int SelectSuitableItemId(int avatarId, int equipId)
    {
        return avatarId != 0 ? avatarId : equipId;
    }
}
