/*
 * Applies server responses about field actors and the local player: casts, skill use, traps,
 * jumps, rolls, avatar looks, experience, stats, field and portal changes, item drops and status
 * conditions. Each handler casts the generic ResponsePacket to its concrete type, which assumes
 * the dispatcher routes only matching packets here. The action handlers share one pattern: they
 * ignore packets before login, find the actor through GetFieldPlayerCtrlWithRequest by seat number
 * and start position, skip unrendered partners, replay the action and refresh the actor's alive
 * time. The other handlers update the local player's state, UI or managers.
 */
using UnityEngine;
using System.Text;
using static GameConstants;


public partial class NetManager : MonoBehaviour
{
    // ------------------------
    #region // ターゲット
    private void ExcuteSystemPacketEvent_PACKET_TYPE_CASTSPELL(PacketType packetType, ResponsePacket packet)
    {
        // Action packets that arrive before login are dropped, not queued, so nothing from them is
        // replayed later.
        if (!isLogined)
        {
            return;
        }

        // An explicit cast throws InvalidCastException if a packet of another type is routed to
        // this handler.
        CastSpellResponsePacket receiver = (CastSpellResponsePacket)packet;
        Vector3 posInit = new Vector3(receiver.inX, receiver.inY, receiver.inZ);
        
        // The start position goes along with the seat number, and the result may be null; the
        // checks below handle that case.
        FieldPlayerController SCd = GetFieldPlayerCtrlWithRequest(receiver.inSeatNumber, posInit);

        if (SCd == null)
        {
            return;
        }
        else if (SCd.fieldPlayer.playerType == PlayerType.PARTNER && SCd.isRendering == false)
        {
            // A partner that is not being rendered gets no action, and its alive time is not
            // refreshed either.
            return;
        }

        // The actor starts from the packet's position and casts toward the packet's target point;
        // targetPostSelected is passed through unchanged.
        SCd.SetCastSpell(posInit,
            new Vector3(receiver.inTargetX, receiver.inTargetY, receiver.inTargetZ),
            receiver.inSkillID,
            receiver.targetPostSelected);

        // Alive time is refreshed only after an action was applied, so packets that were ignored
        // above never keep an actor alive.
        SCd.ResetAliveTime();
    }
    #endregion

    // ------------------------
    #region // スキル
    private void ExcuteSystemPacketEvent_PACKET_TYPE_INVOKESKILL(PacketType packetType, ResponsePacket packet)
    {
        if (!isLogined)
        {
            return;
        }

        InvokeSkillResponsePacket receiver = (InvokeSkillResponsePacket)packet;
        Vector3 posInit = receiver.inPos;

        FieldPlayerController SCd = GetFieldPlayerCtrlWithRequest(receiver.inSeatNumber, posInit);

        if (SCd == null)
        {
            return;
        }
        else if (SCd == PlayerController.inst)
        {
            // When the lookup returns the same object as PlayerController.inst, the local player
            // is not animated through SetInvokeSkill; the skill looked up by ID is handed to
            // addInteruptSkill instead.
            SkillElement skill = GlobalResources.GLOBAL_RESOURCES.skillData.GetSkillElement(receiver.inSkillID);
            PlayerController.inst.addInteruptSkill(skill);
            return;
        }
        else if (SCd.fieldPlayer.playerType == PlayerType.PARTNER && SCd.isRendering == false)
        {
            return;
        }

        // This non-directional variant passes false for target selection and Vector3.zero as
        // direction, where the directional handler below forwards values from its packet.
        SCd.SetInvokeSkill(posInit,
            new Vector3(receiver.inTarget.x, receiver.inTarget.y, receiver.inTarget.z),
            receiver.inSkillID,
            receiver.adjust, false, Vector3.zero);

        SCd.ResetAliveTime();
    }
    #endregion

    #region // 設置型スキル
    private void ExcuteSystemPacketEvent_PACKET_TYPE_INVOKESKILL_WITH_DIRECTION(PacketType packetType, ResponsePacket packet)
    {
        if (!isLogined)
        {
            return;
        }

        InvokeSkillWithDirectionResponsePacket receiver = (InvokeSkillWithDirectionResponsePacket)packet;
        Vector3 posInit = receiver.inPos;

        FieldPlayerController SCd = GetFieldPlayerCtrlWithRequest(receiver.inSeatNumber, posInit);

        if (SCd == null)
        {
            return;
        }
        else if (SCd == PlayerController.inst)
        {
            SkillElement skill = GlobalResources.GLOBAL_RESOURCES.skillData.GetSkillElement(receiver.inSkillID);
            PlayerController.inst.addInteruptSkill(skill);
            return;
        }
        else if (SCd.fieldPlayer.playerType == PlayerType.PARTNER && SCd.isRendering == false)
        {
            return;
        }

        // Same flow as the plain skill handler, but targetPostSelected and direction come from the
        // packet.
        SCd.SetInvokeSkill(posInit,
            new Vector3(receiver.inTarget.x, receiver.inTarget.y, receiver.inTarget.z),
            receiver.inSkillID,
            receiver.adjust,
            receiver.targetPostSelected,
            receiver.direction);

        SCd.ResetAliveTime();
    }
    #endregion

    #region // 設置型スキル
    /// <summary>
    /// Unlike the action handlers, this one runs without a login check, and it has no actor lookup
    /// because each trap carries its own owner seat and team.
    /// </summary>
    private void ExcuteSystemPacketEvent_PACKET_TYPE_TRAP_KBN(PacketType packetType, ResponsePacket packet)
    {
        TrapInfoResponsePacket receiver = (TrapInfoResponsePacket)packet;
        TrapInfo[] trapInfoS = receiver.trapInfoS;

        int loop = 0;
        // Every trap entry is visited; an entry whose skill_id has no SkillElement is skipped
        // without affecting the others.
        while (loop < trapInfoS.Length)
        {
            TrapInfo trap = receiver.trapInfoS[loop];
            SkillElement element = GlobalResources.GLOBAL_RESOURCES.skillData.GetSkillElement(trap.skill_id);
            if (element != null)
            {
                // Collisions are registered on the shared attackCollisionManager under the trap's
                // uid, with its owner team, owner seat, start time and position from the packet
                // and a scale of 1f.
                CommonApi.GenerateSkillAttackCollisions(
            GameSystem.inst.attackCollisionManager,
            trap.trap_uid,
            trap.owner_teamType,
            trap.owner_seatId,
            null,
            element,
            trap.invokeStartTime,
            null,
            trap.ownerTargetPostSelected,
            trap.position,
            1f
        );
            }
            loop++;
        }
    }
    #endregion

    #region // ジャンプ
    private void ExcuteSystemPacketEvent_PACKET_TYPE_JUMP(PacketType packetType, ResponsePacket packet)
    {
        if (!isLogined)
        {
            return;
        }

        JumpResponsePacket receiver = (JumpResponsePacket)packet;
        Vector3 posInit = new Vector3(receiver.inX, receiver.inY, receiver.inZ);

        FieldPlayerController SCd = GetFieldPlayerCtrlWithRequest(receiver.inSeatNumber, posInit);

        if (SCd == null)
        {
            return;
        }
        else if (SCd.fieldPlayer.playerType == PlayerType.PARTNER && SCd.isRendering == false)
        {
            return;
        }

        // Besides the start position, the jump takes the sender's horizontal and vertical input
        // values.
        SCd.SetJumpFrom(posInit, receiver.inInputH, receiver.inInputV);
        
        SCd.ResetAliveTime();
    }
    #endregion

    // ------------------------
    #region // ローリング
    private void ExcuteSystemPacketEvent_PACKET_TYPE_ROLLING(PacketType packetType, ResponsePacket packet)
    {
        if (!isLogined)
        {
            return;
        }

        RollingResponsePacket receiver = (RollingResponsePacket)packet;
        Vector3 posInit = new Vector3(receiver.inX, receiver.inY, receiver.inZ);
        // The rotation arrives as three Euler angle components and is replayed together with the
        // start position.
        Vector3 movedEulerAngles = new Vector3(receiver.inRotationX, receiver.inRotationY, receiver.inRotationZ);

        FieldPlayerController SCd = GetFieldPlayerCtrlWithRequest(receiver.inSeatNumber, posInit);

        if (SCd == null)
        {
            return;
        }
        else if (SCd.fieldPlayer.playerType == PlayerType.PARTNER && SCd.isRendering == false)
        {
            return;
        }

        SCd.SetRollingFrom(posInit, movedEulerAngles);

        SCd.ResetAliveTime();
    }
    #endregion

    // ------------------------
    #region // アバター
    private void ExcuteSystemPacketEvent_PACKET_TYPE_CHRAVATAR(PacketType packetType, ResponsePacket packet)
    {
        ChrAvatarResponsePacket receiver = (ChrAvatarResponsePacket)packet;

        int inSex = receiver.inSex_no;
        int inFace = receiver.inFace_no;
        int inHair = receiver.inHair_no;
        int inHairC = receiver.inHair_color_no;
        int inBodyC = receiver.inBody_color_no;
        // An avatar slot of 0 falls back to the equipped item number: avatarHead_no 0 with
        // inHead_no 35 gives 35, while avatarHead_no 12 gives 12 whatever is equipped. The four
        // accessories below have no such fallback.
        int head = (receiver.avatarHead_no == 0) ? receiver.inHead_no : receiver.avatarHead_no;
        int tops = (receiver.avatarTops_no == 0) ? receiver.inTops_no : receiver.avatarTops_no;
        int left = (receiver.avatarLeftweapon_no == 0) ? receiver.inLeftweapon_no : receiver.avatarLeftweapon_no;
        int right = (receiver.avatarRightweapon_no == 0) ? receiver.inRightweapon_no : receiver.avatarRightweapon_no;
        int bottoms = (receiver.avatarBottoms_no == 0) ? receiver.inBottoms_no : receiver.avatarBottoms_no;
        int accA = receiver.avatarAccessoryA_no;
        int accB = receiver.avatarAccessoryB_no;
        int accC = receiver.avatarAccessoryC_no;
        int accD = receiver.avatarAccessoryD_no;

        //アバター情報初期化
        AvatarDisplay avatar = AvatarDisplay.Create(inSex, inFace, inHair, head, tops, bottoms, inBodyC, inHairC, right, left, accA, accB, accC, accD);
        // The avatar has already been built, but it is discarded if the seat has no controller or
        // the controller is not rendering.
        FieldPlayerController facd = fieldPlayerManager.GetFieldPlayerBySeatId(receiver.inSeatNumber);
        if (facd == null)
        {
            return;
        }
        if (facd.isRendering == false)
        {
            return;
        }
        ItemElement weaponR = GlobalResources.GLOBAL_RESOURCES.itemData.GetItemElement(receiver.inRightweapon_no);
        // The weapon category comes from the equipped right weapon, not the avatar override; if
        // that item number is unknown, the first entry of weaponCategoryData is used.
        byte activeWeaponC = (weaponR != null) ? weaponR.itemsubKind : GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.elements[0].weaponCategoryNo;
        // The avatar is not applied at once: it is reserved as a task with the graphics quality
        // derived from the current option setting.
        facd.ReserveSetAvatarTask(avatar, activeWeaponC, facd.GetGraphicsQualityByOptionSetting(SceneManager.inst.GQAccess_Current));
        if (receiver.inSeatNumber == m_seatNo)
        {
            // Only the avatar for this client's own seat, m_seatNo, is cached in opcManager.
            opcManager.AddAvatarInfoTemp(receiver.inSeatNumber, avatar);
        }
    }
    #endregion

    // ------------------------
    #region // exp
    private void ExcuteSystemPacketEvent_PACKET_TYPE_EXP(PacketType packetType, ResponsePacket packet)
    {
        ExpResponsePacket receiver = (ExpResponsePacket)packet;

        // A mob seat makes this packet an experience pop-up at that mob; without one, it is
        // treated as a possible level-up of the local player.
        if (receiver.inIsMobSeatNumber)
        {
            FieldPlayerController facd = fieldPlayerManager.GetFieldPlayerBySeatId(receiver.inMobSeatNumber);
            if (facd == null)
            {
                return;
            }

            FieldPlayer mob = facd.fieldPlayer;
            Vector3 showPosition = CommonApi.GetFieldPlayerAliasedBasePos(mob);
            // The pop-up rises above the mob's base position by its height times
            // showExpOffsetScale, so taller mobs show it higher.
            showPosition.y += mob.tall * showExpOffsetScale;

            // The totals include the bonus, so the base part is the difference: inGotExp 120 with
            // inGotExpPlus 20 shows 100 plus 20; job experience is split the same way.
            int exp = receiver.inGotExp - receiver.inGotExpPlus;
            int expJob = receiver.inGotJobExp - receiver.inGotJobExpPlus;

            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(Module.gwo<string >(1348836120u), Module.gwl<string >(3850854527u), exp, receiver.inGotExpPlus);

            sb.Append(Module.gwm<string >(3882410139u));

            sb.AppendFormat(Module.gwm<string >(870435530u), Module.gwn<string >(828105257u), expJob, receiver.inGotJobExpPlus);

            ExpView.Instance.AddExpDisp(sb.ToString(), showPosition);
        }
        else if ( this.playerCtrl.playerStatus.level < receiver.inLevel )
        {
            // The old level is kept before it is overwritten, so the help book check below can
            // tell whether a threshold was crossed.
            int level = playerCtrl.playerStatus.level;

            playerCtrl.AddEffectStock(PlayerController.EffectType.LvUp);
            // The level is only raised, never lowered, because this branch requires the packet
            // level to be higher; it is narrowed to short to fit playerStatus.
            playerCtrl.playerStatus.level = (short)receiver.inLevel;
            UIManager.statusBar.LvUpFlag = true;

            // レベルが上がったらヘルプブック更新
            if (HelpBookManager.m_inst != null && level < 5 && receiver.inLevel >= 5)
            {
                // Fires only when level 5 is crossed: going from 4 to 6 triggers it, going from 5
                // to 6 does not.
                HelpBookManager.m_inst.HelpUpdateMessage(13);
            }
        }
    }
    #endregion

    // ------------------------
    #region  // HP・MP
    private void ExcuteSystemPacketEvent_PACKET_TYPE_CHRSTAT(PacketType packetType, ResponsePacket packet)
    {
        ChrStatResponsePacket receiver = (ChrStatResponsePacket)packet;
        // A packet with max HP 0 is ignored as a whole, leaving both the status and the HP rate
        // unchanged.
        if (receiver.inMaxHP == 0)
        {
            return;
        }
        playerCtrl.playerStatus.SetStatus(receiver);
        playerCtrl.SetHpRate(receiver.inHP, receiver.inMaxHP);
    }
    #endregion

    // ------------------------
    private void ExcuteSystemPacketEvent_PACKET_SKILL_STATUS_INFO(PacketType packetType, ResponsePacket packet)
    {
        SkillAdjustStatusResponse receiver = (SkillAdjustStatusResponse)packet;
        // The whole array reference is replaced by the packet's array, so any earlier entries are
        // dropped.
        playerCtrl.skillAdjustStatusS = receiver.infoS;
    }

    // ------------------------
    #region // フィールド切り替え
    private void ExcuteSystemPacketEvent_PACKET_TYPE_MOBFIELDCHANGE(PacketType packetType, ResponsePacket packet)
    {
        MobfieldChangeResponsePacket receiver = (MobfieldChangeResponsePacket)packet;
        // During login the packet is stored for later in fieldChangePacket; a second one arriving
        // before login finishes replaces the first.
        if (isLoginProgress)
        {
            fieldChangePacket = receiver;
            return;
        }

        StartChangeField(receiver);
    }
    #endregion

    // ------------------------
    #region // ポータルタッチ
    private void ExcuteSystemPacketEvent_PACKET_TYPE_PORTALTOUCH(PacketType packetType, ResponsePacket packet)
    {
        // Receiving this response re-enables play by clearing SceneManager.invalidGamePlay.
        PortalTouchResposePacket receiver = (PortalTouchResposePacket)packet;

        //通信終了でフィールド移動演出が発生して操作が出来ない状態でばぐった？ので
        SceneManager.invalidGamePlay = false;
    }

    //ポータルスポーン
    private void ExcuteSystemPacketEvent_PACKET_TYPE_PORTAL_SPAWN(PacketType packetType, ResponsePacket packet)
    {
        PortalSpawnResponsePacket receiver = (PortalSpawnResponsePacket)packet;

        // The portal is placed first, then the tower playing manager is created for the current
        // field name and channelFieldNo.
        portalManager.AddNewMyTowerPortal(new Vector3(receiver.inX, receiver.inY, receiver.inZ));
        MyTowerPlayingManager.CreateMyTowerPlayingManager(SceneManager.currentField.field_jname, channelFieldNo);
    }

    #endregion

    // ------------------------
    #region 取得アイテム
    private void ExcuteSystemPacketEvent_PACKET_TYPE_MOBDROP_ITEM(PacketType packetType, ResponsePacket packet)
    {
        MobdropResponsePacket receiver = (MobdropResponsePacket)packet;

        ItemElement itemElem = GlobalResources.GLOBAL_RESOURCES.itemData.GetItemElement(receiver.item_no);

        // An unknown item number shows no window and stocks no effect.
        if (itemElem == null)
        {
            return;
        }

        // Sacred and kizuna gains show a count of 1 and differ only in the last flag; all other
        // inventory types use the default branch.
        switch (receiver.gainInventoryType)
        {
            case InventoryType.SACRED:
               GainItemWindow.ShowGainItemWindow(itemElem, 1, false);
               break;
            case InventoryType.KIZUNA:
               GainItemWindow.ShowGainItemWindow(itemElem, 1, true);
               break;
            default:
               // While an evolution dungeon is in its Playing state, the real item is hidden
               // behind the NOT_SURE_ITEM message and the reward box icon shakes if one exists.
               if (EvolutionDungeonController.m_inst != null && EvolutionDungeonController.m_inst.GetState() == PvController.PvState.Playing)
               {
                   GainItemWindow.ShowGainItemWindow(CommonApi.GetMessageData(StringTable.TableData.NOT_SURE_ITEM), true);
                   if (RewardBoxIcon.inst != null)
                   {
                       RewardBoxIcon.inst.ShakeStart();
                   }
               }
               else
               {
                   GainItemWindow.ShowGainItemWindow(itemElem, 1, false);
               }
               break;
        }

        // Digital currency takes precedence, so an item that is both currency and rare stocks only
        // the currency effect.
        if (itemElem.IsDigitalCurrency())
        {
            PlayerController.inst.AddEffectStock(PlayerController.EffectType.DigialCurrency);
        }
        else if (itemElem.IsRareItem())
        {
            //貴重なアイテムは取り出し時に演出が出る
            PlayerController.inst.AddEffectStock(PlayerController.EffectType.RareDrop);
        }

        if (itemElem.itemKind == (byte)1 && itemElem.isShortCut != 0)
        {
            // Only items of kind 1 that have a shortcut flag refresh the shortcuts; the coroutine
            // runs on this NetManager, so Unity stops it if this object is destroyed or
            // deactivated.
            StartCoroutine(ShortCutManager.m_inst.ItemShortCutUpdate(receiver.item_no));
        }
    }
    #endregion

    // ------------------------
    #region 長時間スキル終了時の情報
    private void ExcuteSystemPacketEvent_PACKET_TYPE_LONGTIMESKILLINFO(PacketType packetType, ResponsePacket packet)
    {
        LongTimeSkillInfoPacket receiver = (LongTimeSkillInfoPacket)packet;

        FieldPlayerController ctrl = fieldPlayerManager.GetFieldPlayerBySeatId(receiver.seatNo);

        if (ctrl == null)
        {
            return;
        }
        // A seat with no controller drops the packet, so the long skill info is not kept for a
        // later lookup.
        ctrl.SetLogTimeSkill(receiver);
    }
    #endregion
    // ------------------------
    #region 状態異常など
    private void ExcuteSystemPacketEvent_PACKET_TYPE_CHRCOND(PacketType packetType, ResponsePacket packet)
    {
        CharConditionPacket receiver = (CharConditionPacket)packet;

        FieldPlayerController ctrl = fieldPlayerManager.GetFieldPlayerBySeatId(receiver.seatNo);

        if (ctrl == null)
        {
            return;
        }
        // The condition data is applied only to an actor already known to fieldPlayerManager, and
        // unknown seats are silently ignored.
        ctrl.SetCondition(receiver);
    }
    #endregion
}
