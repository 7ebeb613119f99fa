/*
 * Handles server packets that create characters or move them. Mob and other-player info packets
 * each take and remove the pending entry for their seat from charaInfoRequestList, using its
 * position, rotation and priority flags. Characters outside the receive radius are dropped, while
 * those refused by the add checks are queued in a retry-wait list for about ten seconds later.
 * Accepted characters are created through mobManager or opcManager, filled from the packet and
 * registered with the minimap. Movement packets are ignored until isLogined is set, then routed to
 * MoveCharacter, MoveCharacterImmediate or, for adjust moves, straight to the controller.
 */
using UnityEngine;
using static GameConstants;




public partial class NetManager : MonoBehaviour
{
    #region Private Methods

    #region Packet Response

    /// <summary>
    /// PACKET_TYPE_MOBINFOの受信処理
    /// </summary>
    /// <param name="packetType"></param>
    /// <param name="packet"></param>
    void ExcuteSystemPacketEvent_PACKET_TYPE_MOBINFO(PacketType packetType, ResponsePacket packet)
    {
        var response = packet as MobInfoResponsePacket;

        // The request is matched by seat number and removed even when the mob is later rejected,
        // so each request is consumed only once.
        int requestListIndex = charaInfoRequestList.FindIndex(x => x.seatId == response.inSeatNumber);

        // Stays null when no request for this seat is pending; the placeholder position and
        // default flags below are then used.
        CharaInfoRequest? request = null;

        //リクエストはリストから削除(完了)
        if (requestListIndex >= 0)
        {
            request = charaInfoRequestList[requestListIndex];
            charaInfoRequestList.RemoveAt(requestListIndex);
        }

        // A mob already present for this seat is left unchanged, although its request was still
        // removed above.
        FieldPlayerController mobCtrl = mobManager.GetMobBySeatId(response.inSeatNumber);
        if (mobCtrl)
            return;

        // Summons whose summoner seat is the main player's seat skip the distance check and start
        // from the player's position.
        bool isMainPlayerPetSummon = (response.playerSummonerSeatNo == mainPlayer.SeatId);

        //未リクエスト時は遠すぎる位置にセットして描画上見えなくする
        Vector3 currentMoveVelocity = new Vector3(sqrDisplayPriorityOverThreshold, sqrDisplayPriorityOverThreshold, -10000.0f);

        // Defaults used when no request matches: the distance check applies, no preferred
        // priority, and zero rotation.
        bool ignoreRange = false;
        bool preferred = false;
        Vector3 reqChrInfoRot = Vector3.zero;

        // A matching request overrides this below, so the player's position only applies when a
        // pet summon arrives unrequested.
        if (isMainPlayerPetSummon)
            currentMoveVelocity = playerCtrl.transform.position;

        if (request != null)
        {
            currentMoveVelocity = request.Value.position;
            ignoreRange = request.Value.ignore_range;
            // chrInfoReqRot is nullable; without it the rotation stays Vector3.zero.
            reqChrInfoRot = request.Value.chrInfoReqRot != null ? request.Value.chrInfoReqRot.Value : reqChrInfoRot;
            preferred = request.Value.forcePrefer;
        }

        // Squared distances are compared, so sqr_xxxx_recieve_radius holds a squared radius; with
        // no request, the placeholder position is the one measured.
        if (!ignoreRange && !isMainPlayerPetSummon)
        {
            //相対的に完全に遠いところは、0とスルー
            float inspantVec = Vector3.SqrMagnitude(currentMoveVelocity - PlayerController.inst.transform.position);
            if (inspantVec > playerCtrl.sqr_xxxx_recieve_radius)
            {
                // Only a mob reported with no HP rate, or a rate of zero or less, has its pending
                // creation cancelled; a live mob out of range is simply skipped.
                if (response.hp_rate_100 == null || response.hp_rate_100 <= 0)
                    mobManager.CancelCreateMobID(null, response.inSeatNumber);
                return;
            }
        }

        // When CheckAddMob refuses, the seat is queued to be asked again 10 seconds after
        // Time.timeSinceLevelLoad, keeping the preferred flag; a refusal at 42.5 s gives a retry
        // time of 52.5 s.
        if (!CheckAddMob(response.inSeatNumber, currentMoveVelocity, preferred, isMainPlayerPetSummon))
        {
            mobInfoReqRetryWaitList.Add(new ChrInfoRetryWait(response.inSeatNumber, Time.timeSinceLevelLoad + 10.0f, preferred));

            if (response.hp_rate_100 == null || response.hp_rate_100 <= 0)
                mobManager.CancelCreateMobID(null, response.inSeatNumber);
            return;
        }

        Monster data = GlobalResources.GLOBAL_RESOURCES.monsterData[response.inMonsterNumber];

        // A missing monster entry is treated as fatal: the number is logged, play is marked
        // invalid, the socket closes and an error dialog leads back to the title.
        if (data == null)
        {
            CommonApi.ChatLog(ChatType.SYSTEM, string.Format("{0}", response.inMonsterNumber));
            SceneManager.invalidGamePlay = true;
            CloseSocket();
            StartCoroutine(CommonApi.OpenErrorDialog(() => StartCoroutine(ReturnToTitleTask()), StringTable.SystemUI9, StringTable.SystemUI11, true));
            mobManager.CancelCreateMobID(null, response.inSeatNumber);
            return;
        }

        // Returns when the mesh resources can't be prepared; the request is already removed and no
        // retry is queued on this path.
        if (!mobManager.loadResouceExtra(data.msh_name))
            return;

        // On WvW servers, stationary mob-type WvW objects get their own creation path; every other
        // case uses AddNewMob.
        if (!ServerInfo.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo))
        {
            mobCtrl = mobManager.AddNewMob(response.inSeatNumber, response.playerSummonerSeatNo, currentMoveVelocity);
        }
        else
        {
            WvWObjectElement wvwObject = GlobalResources.GLOBAL_RESOURCES.wvwObjectData[response.WvWObjectNo];

            if (wvwObject != null && wvwObject.stationaryFlg && wvwObject.IsMobType)
                mobCtrl = mobManager.AddNewWvWMob(response.inSeatNumber, currentMoveVelocity, wvwObject);
            else
                mobCtrl = mobManager.AddNewMob(response.inSeatNumber, response.playerSummonerSeatNo, currentMoveVelocity);
        }

        mobCtrl.ResetAliveTime();

        mobManager.loadResouceExtra(data.msh_name);

        // When initialisation fails, the new GameObject is destroyed and nothing is registered
        // with the minimap or summon events.
        if (!mobCtrl.InitMob(response, data, mobManager))
        {
            Destroy(mobCtrl.gameObject);
            return;
        }

        // One is subtracted from each packet speed, so 1.25 gives a buff of 0.25 and 1.0 gives
        // none; float.MaxValue is passed as the duration.
        mobCtrl.SetSpeedBuf(response.moveSpeed - 1.0f, float.MaxValue);
        mobCtrl.SetAttackSpeedBuf(response.attackSpeed - 1.0f, float.MaxValue);
        mobCtrl.SetCastSpeedBuf(response.castSpeed - 1.0f, float.MaxValue);
        // teamType is read with .Value, so it must be present once the mob is created; a missing
        // hp_rate_100 leaves the new mob's full rate.
        if (response.hp_rate_100 != null)
            mobCtrl.stHpRate = response.hp_rate_100.Value;
        mobCtrl.fieldPlayer.teamType = response.teamType.Value;
        mobCtrl.IgnoreRangeDisp = ignoreRange;

        // The level is only overwritten when it is present and positive.
        if (response.level != null && response.level.Value > 0)
            mobCtrl.stBaseLevel = response.level;

        // Uses the same position that passed the range and add checks above.
        mobCtrl.SetPositionImmediate(currentMoveVelocity, reqChrInfoRot);

        // Minimap icons are added only when the minimap window exists.
        if (MiniMapWindow.inst)
        {
            MiniMapWindow.inst.AddMobIcon(mobCtrl);
            MiniMapWindow.inst.UpdateMOBIcon(response.inSeatNumber);
        }

        // Summon spawn, team and display events run after the mob is initialised and positioned.
        mobManager.ExecuteSummonMobSpawnEvent(mobCtrl);
        mobManager.ExecuteSummonMobTeamEvent(mobCtrl);
        mobManager.ExecuteSummonMobDispEvent(mobCtrl, SceneManager.inst.SummonDispSetting);
        SceneManager.mobManager.CheckCreateSeatIDMob(mobCtrl);

        // HPが0%で送られてきたら、すぐ削除検討する（巻き込まれ殺害モブが残存の対策）
        if (response.hp_rate_100 != null &&
           response.hp_rate_100.Value <= 0)
        {
            mobManager.CancelCreateMobID(null, response.inSeatNumber);
        }
    }

    /// <summary>
    /// PACKET_TYPE_CHRINFOの受信処理
    /// </summary>
    void ExcuteSystemPacketEvent_PACKET_TYPE_CHRINFO(PacketType packetType, ResponsePacket packet)
    {
        var response = packet as ChrInfoResponsePacket;

        // As in the mob handler, the pending entry is removed before any of the early returns
        // below.
        int requestListIndex = charaInfoRequestList.FindIndex(x => x.seatId == response.inSeatNumber);

        CharaInfoRequest? request = null;

        //リクエストはリストから削除(完了)
        if (requestListIndex >= 0)
        {
            request = charaInfoRequestList[requestListIndex];
            charaInfoRequestList.RemoveAt(requestListIndex);
        }

        // Spectators never get a controller.
        if (OPCManager.inst.IsSpectator(response.teamType))
            return;

        // A packet about the main player's own player number only updates its charge speed.
        if (response.inPlayerNo == mainPlayer.playerNo)
        {
            mainPlayer.FieldPlayerCtrl.SetPassib_chargeSpeed(response.base_chargeSpeed);
            return;
        }

        if (response.inSeatNumber == m_seatNo)
        {
            //自キャラの位置移動通知が横取りされてくるので、スキップ
            return;
        }

        FieldPlayerController opcCtrl = opcManager.GetOPCBySeatId(response.inSeatNumber);
        if (opcCtrl)
            return;

        bool isBlack = false;

        // isBlack comes back through the out parameter; when the check returns true, the seat is
        // added to the minimap's hidden list, and that entry is removed again once the icon is
        // added below.
        if (opcManager.CheckAddBlackListRegist(ref response.inPlayerNo, out isBlack))
            MiniMapWindow.inst.AddBLRegistUnDispOPCSeatNo(ref response.inSeatNumber);

        // Event staff bypass the distance check below and are preferred when a request exists.
        bool isEventStaff = response.eventstaff_type != 0;

        Vector3 currentMoveVelocity = new Vector3(sqrDisplayPriorityOverThreshold, sqrDisplayPriorityOverThreshold, -10000.0f);

        bool preferred = false;

        if (request != null)
        {
            currentMoveVelocity = request.Value.position;
            // preferred can only become true here, so event staff arriving without a request are
            // added with preferred false.
            preferred = request.Value.forcePrefer || isEventStaff;
        }

        // Other players have no ignore_range flag; only event staff skip the radius test, and
        // players out of range are dropped without a retry.
        if (!isEventStaff)
        {
            float sqrDistance = Vector3.SqrMagnitude(currentMoveVelocity - PlayerController.inst.transform.position);
            if (sqrDistance > playerCtrl.sqr_xxxx_recieve_radius)
                return;
        }

        // Refused players are retried after 10 seconds, the same as mobs.
        if (!CheckAddOtherPlayer(response.inSeatNumber, currentMoveVelocity, preferred, response.teamType))
        {
            opcInfoReqRetryWaitList.Add(new ChrInfoRetryWait(response.inSeatNumber, Time.timeSinceLevelLoad + 10.0f, preferred));
            return;
        }

        // guild_no, hp_rate_100 and teamType are read with .Value, so all three must be present
        // for a player to be created.
        opcCtrl = opcManager.AddNewOPC(ref response.inSeatNumber, GameConstants.PlayerType.OPC, ref currentMoveVelocity, ref response.inPlayerNo, ref response.inCharaName, response.guild_no.Value, ref response.alli_no);
        opcCtrl.stBaseLevel = response.level;

        opcCtrl.jobNo = response.inProfession;
        opcCtrl.guildName = response.guild_name;

        opcCtrl.stHpRate = response.hp_rate_100.Value;
        opcCtrl.fieldPlayer.teamType = response.teamType.Value;

        opcCtrl.EventstaffType = response.eventstaff_type;

        opcCtrl.ReincarnationCount = response.reincarnationCount;

        opcCtrl.LifeBarInit();
        opcCtrl.ResetAliveTime();
        opcCtrl.IsBlackList = isBlack;

        opcCtrl.SetServerStatus_moveSpeed(response.move_speed_rate);
        opcCtrl.SetWvWPlayerData(response.WvWPlayerData);

        opcCtrl.SetPassib_chargeSpeed(response.base_chargeSpeed);

        if (MiniMapWindow.inst)
        {
            MiniMapWindow.inst.AddOPCIcon(opcCtrl);
            MiniMapWindow.inst.UpdateOPCIcon(response.inSeatNumber);
            MiniMapWindow.inst.RemoveBLRegistUnDispOPCSeatNo(ref response.inSeatNumber);
        }

        // The auto icon is shown for any nonzero autorun_status.
        opcCtrl.ShowAutoIcon(response.autorun_status != 0);
    }
   

    /// <summary>
    /// PACKET_TYPE_MOVE_POSの受信処理
    /// </summary>
    /// <param name="packetType"></param>
    /// <param name="packet"></param>
    void ExcuteSystemPacketEvent_PACKET_TYPE_MOVE_POS(PacketType packetType, ResponsePacket packet)
    {
        // Movement packets that arrive before login are discarded, not queued.
        if (!isLogined)
            return;

        MovePosResponsePacket movepos = packet as MovePosResponsePacket;

        // Position only: the rotation is null and both flags are false.
        MoveCharacter(movepos.inSeatNumber, movepos.pos, null, false, false);
    }
    /// <summary>
    /// PACKET_TYPE_MOVE_LIGHTの受信処理
    /// </summary>
    /// <param name="packetType"></param>
    /// <param name="packet"></param>
    void ExcuteSystemPacketEvent_PACKET_TYPE_MOVE_LIGHT(PacketType packetType, ResponsePacket packet)
    {
        if (!isLogined)
            return;

        MoveLightResponsePacket movepos = packet as MoveLightResponsePacket;

        // The rotation is built from X and Y with Z set to zero, and the packet's force_prefer and
        // ignore_range are passed through.
        MoveCharacter(movepos.inSeatNumber, movepos.inPos, new Vector3(movepos.inRotX, movepos.inRotY, 0.0f) , movepos.force_prefer, movepos.ignore_range);
    }
    /// <summary>
    /// PACKET_TYPE_MOVE_DETAILの受信処理
    /// </summary>
    /// <param name="packetType"></param>
    /// <param name="packet"></param>
    void ExcuteSystemPacketEvent_PACKET_TYPE_MOVE_DETAIL(PacketType packetType, ResponsePacket packet)
    {
        if (!isLogined)
            return;

        MoveDetailResponsePacket movepos = packet as MoveDetailResponsePacket;

        MoveCharacter(movepos.inSeatNumber, movepos.inPos, movepos.inRot, false, false);
    }
    /// <summary>
    /// PACKET_TYPE_MOVE_POS_SHORTの受信処理
    /// </summary>
    /// <param name="packetType"></param>
    /// <param name="packet"></param>
    void ExcuteSystemPacketEvent_PACKET_TYPE_MOVE_POS_SHORT(PacketType packetType, ResponsePacket packet)
    {
        if (!isLogined)
            return;

        MovePosShortResponsePacket movepos = packet as MovePosShortResponsePacket;

        // Position only, like MOVE_POS, but this packet carries its own priority and range flags.
        MoveCharacter(movepos.inSeatNumber, movepos.pos, null, movepos.force_prefer, movepos.ignore_range);
    }
    /// <summary>
    /// PACKET_TYPE_MOVE_DIR_Yの受信処理
    /// </summary>
    /// <param name="packetType"></param>
    /// <param name="packet"></param>
    void ExcuteSystemPacketEvent_PACKET_TYPE_MOVE_DIR_Y(PacketType packetType, ResponsePacket packet)
    {
        if (!isLogined)
            return;

        MoveDirResponsePacket dir = packet as MoveDirResponsePacket;

        // Rotation only: a null position and a Y angle with the packet's flags.
        MoveCharacter(dir.inSeatNumber, null, new Vector3(0.0f, dir.inRotY, 0.0f) , dir.force_prefer, dir.ignore_range);
    }
    /// <summary>
    /// PACKET_TYPE_FORCE_WARPの受信処理
    /// </summary>
    /// <param name="packetType"></param>
    /// <param name="packet"></param>
    void ExcuteSystemPacketEvent_PACKET_TYPE_FORCE_WARP(PacketType packetType, ResponsePacket packet)
    {
        if (!isLogined)
            return;

        ForceWarpResponsePacket warp = packet as ForceWarpResponsePacket;

        // A forced warp uses the immediate path with both flags false.
        MoveCharacterImmediate(warp.inSeatNumber, warp.inPos, false, false);
    }

    /// <summary>
    /// PACKET_TYPE_ADJUSTMOVEの受信処理
    /// </summary>
    /// <param name="packetType"></param>
    /// <param name="packet"></param>
    void ExcuteSystemPacketEvent_PACKET_TYPE_ADJUSTMOVE(PacketType packetType, ResponsePacket packet)
    {
        if (!isLogined)
            return;

        AdjustMoveResponsePacket adjust = packet as AdjustMoveResponsePacket;

        Vector3 aPos = new Vector3(adjust.inX, adjust.inY, adjust.inZ);

        // This local playerCtrl hides the field of the same name for the rest of the method.
        FieldPlayerController playerCtrl = GetFieldPlayerCtrlWithRequest(adjust.inSeatNumber, aPos, false, false, null);

        if (!playerCtrl)
            return;

        // Other players that are not being rendered ignore adjust moves, while mobs and other
        // player types are still adjusted.
        if (playerCtrl.fieldPlayer.playerType == PlayerType.OPC && !playerCtrl.isRendering)
        {
            return;
        }

        playerCtrl.SetAdjustMove(aPos, new Vector3(adjust.inTargetX, adjust.inTargetY, adjust.inTargetZ), adjust.inSkillID, adjust.targetPostSelected);
        // The alive time is reset only when an adjust move is applied.
        playerCtrl.ResetAliveTime();
    }

    #endregion
    #endregion
}
