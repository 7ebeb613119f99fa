/*
 * Runs the packets that the socket thread has received, and reacts to system packets such as chat,
 * system messages, commands, mobs leaving the field and skill hits. ExecuteReceivePacket drains
 * the socket into the current buffer and runs each packet against two time budgets, one for system
 * packets and one for all packets. Packets that run out of time go to the next buffer, and
 * SwitchPacketBuffer is then called. System packets found in systemPacketMetaDictionary run their
 * own handler first, and every packet that is not deferred also goes to packetRecieveEvent.
 */
using UnityEngine;
using static GameConstants;

public partial class NetManager : MonoBehaviour
{
    #region ▼スレッドから受け取ったパケットの実行
    /// <summary>
    /// スレッドから受け取ったパケットの実行
    /// </summary>
    private void ExecuteReceivePacket()
    {
        // Both limits are read once here, so they stay the same for the whole pass.
        var systemExecMaxTime = this.systemPacketExecMaxTime;
        var allExecMaxTime = this.allPacketExecMaxTime;

        //スレッドから受け取ったパケットをバッファに追加する
        while (this.socketWapper != null)
        {
            //解析対象のパケットのタイプと中身を取得する
            var type = default(PacketType);
            // Packets are pulled until _Receive returns null, which empties the socket queue into
            // the current buffer before anything runs.
            var packet = this.socketWapper._Receive(out type);

            //処理対象のパケットが取得出来なかった時点でループを抜ける
            if (packet == null)
            {
                break;
            }

            this.responsePacketBufferCurrent.Add(new ReceivePacketInfo(type, packet));
        }

        // Reset before Start, so elapsed time counts only this pass and not earlier frames.
        this.packetExecRunTimer.Reset();
        this.packetExecRunTimer.Start();

        var isTimeOver = false;
        for (var i = 0; i < this.responsePacketBufferCurrent.Count; i++)
        {
            var packetInfo = this.responsePacketBufferCurrent[i];

            //実行可能時間を過ぎたパケットは次回に回す
            if (isTimeOver)
            {
                // Once the overall budget is exceeded, every remaining packet is deferred in its
                // original order without being run.
                this.responsePacketBufferNext.Add(packetInfo);
                continue;
            }

            //システムパケットのイベントが登録されているかチェク
            if (systemPacketMetaDictionary.TryGetValue(packetInfo.type, out var systemPacketMeta))
            {
                //システムパケットの実行可能時間が過ぎた場合は次回に回す
                if (this.packetExecRunTimer.Elapsed.TotalSeconds >= systemExecMaxTime)
                {
                    // The system limit is checked before the handler runs, so a late system packet
                    // is deferred whole and skips packetRecieveEvent as well.
                    this.responsePacketBufferNext.Add(packetInfo);
                    continue;
                }

                // A system packet that runs here still falls through to the normal event below, so
                // it is handled twice.
                systemPacketMeta.action(packetInfo.type, packetInfo.packet);
            }

            //通常のパケットを実行
            if (packetRecieveEvent != null)
                this.packetRecieveEvent(packetInfo.type, packetInfo.packet);

            //バッファの終わりで抜ける
            if (this.responsePacketBufferCurrent.Count <= 0)
            {
                // A handler may empty the current buffer during this loop, and this stops
                // iteration over a list that no longer holds the packets.
                break;
            }

            //パケットの実行可能時間が過ぎた場合は以降を次回に回す
            if (this.packetExecRunTimer.Elapsed.TotalSeconds >= allExecMaxTime)
            {
                // The overall limit is checked after a packet runs, so the packet that crosses it
                // still finishes. For example, with a limit of 0.005 s, if elapsed reaches 0.006 s
                // after packet 3, packets 4 onward are deferred.
                isTimeOver = true;
            }
        }

        // Deferred packets are already in the next buffer, so clearing the current one drops only
        // packets that were handled.
        this.responsePacketBufferCurrent.Clear();
        this.SwitchPacketBuffer();

        //実行時間を停止する
        this.packetExecRunTimer.Stop();
    }
    #endregion

    #region ▼システムパケットのイベント
    private void ExcuteSystemPacketEvent_PACKET_TYPE_ERROR(PacketType packetType, ResponsePacket packet)
    {
        var errorPacket = (ErrorResponsePacket)packet;
    }

    private void ExcuteSystemPacketEvent_PACKET_TYPE_COMMAND(PacketType packetType, ResponsePacket packet)
    {
        var packetData = (CommandPacket)packet;

        // コマンドの解読
        var args = packetData.all_args.Split(' ');

        // コマンドの実行
        DoCommand(packetData.command, args);
    }

    private void ExcuteSystemPacketEvent_PACKET_TYPE_PING(PacketType packetType, ResponsePacket packet)
    {
    }

    private void ExcuteSystemPacketEvent_PACKET_TYPE_CHAT(PacketType packetType, ResponsePacket packet)
    {
        var chatPacket = (ChatResponsePacket)packet;
        // Chat is ignored while login is in progress, and also when the sender's character number
        // is on the black list.
        if (!isLoginProgress)
        {
            if (BlackListManager.NotContains(chatPacket.inCharacterNo))
            {
                Chat.AddMessage(chatPacket.inName, chatPacket.inMessage, (int)chatPacket.inChatType, chatPacket.inCharacterNo, chatPacket.inCharacterIsGm, chatPacket.inTargetCharacterNo);
            }
        }
    }

    private void ExcuteSystemPacketEvent_PACKET_TYPE_SYSMSG(PacketType packetType, ResponsePacket packet)
    {
        var sysMsgPacket = (SysMsgResponsePacket)packet;
        Chat.AddMessage("システム", sysMsgPacket.inMessage, ChatType.SYSTEM);
    }

    private void ExcuteSystemPacketEvent_PACKET_TYPE_MOBFIELDOUT(PacketType packetType, ResponsePacket packet)
    {
        var mobfieldOutPacket = (MobfieldOutResponse)packet;
        fieldPlayerManager.Remove(mobfieldOutPacket.seatId);
    }

    private void ExcuteSystemPacketEvent_PACKET_TYPE_HITSKILL(PacketType packetType, ResponsePacket packet)
    {
        var hitSkillPacket = (HitSkillResponsePacket)packet;
        var hitNode = fieldPlayerManager.GetFieldPlayerBySeatId(hitSkillPacket.inHitSeatNumber);
        if (hitNode == null) return;

        var hitFieldPlayer = hitNode.fieldPlayer;
        if (hitFieldPlayer == null) return;

        //攻撃者のプレイヤー番号を取得
        var owner = fieldPlayerManager.GetFieldPlayerBySeatId(hitSkillPacket.res_owner_seat_no);
        // Stays 0 when the attacker's seat is not found, and that value is passed to the
        // damage-draw check.
        var deleteDamageNo = 0;
        if (owner != null && owner.fieldPlayer != null)
            deleteDamageNo = owner.fieldPlayer.playerNo;

        bool isPlayer = hitFieldPlayer.playerType == PlayerType.PLAYER;

        //死亡エフェクト用に残HP割合を更新
        hitNode.stHpRate = hitSkillPacket.inHitHpPercent;

        if (isPlayer)
        {
            var playerController = hitNode as PlayerController;
            // Only the player's local HP is reduced here, and by the raw signed damage.
            playerController.playerStatus.hp -= hitSkillPacket.inDamage;
        }

        var isDamageDraw = SceneManager.inst.GetDamageDraw(hitFieldPlayer.playerNo, deleteDamageNo);
        var isKillException = false;
        // In a tech battle room, an EPC hit with owner seat 0 shows no damage and dies through
        // KillException instead of Kill.
        if (TechBattleRoomController.instance && hitFieldPlayer.playerType == PlayerType.EPC && hitSkillPacket.res_owner_seat_no == 0)
        {
            isDamageDraw = false;
            isKillException = true;
        }

        //ダメージを表示
        if (isDamageDraw)
        {
            var damage = hitSkillPacket.inDamage;
            // The damage type is chosen from the signed value before Abs, so the sign still
            // affects the type even though the displayed number is positive.
            var damageType = this.GetDamageType(damage, isPlayer);
            damage = Mathf.Abs(damage);
            var scale = GetShowDamageScale(damageType, hitSkillPacket.atkElementNo, hitSkillPacket.defElementNo, isPlayer);

            if (isPlayer)
            {
                var targetPosition = hitFieldPlayer.transform.position;
                // Players show damage at half height, while others show it at full height, and
                // only when visible and allowed.
                targetPosition.y += hitFieldPlayer.tall * 0.5f;

                this.ShowDamage(damageType, damage, targetPosition, this.showDefaultDamageColor, scale, hitSkillPacket);
            }
            else if (hitSkillPacket.viewDamage && hitFieldPlayer.FieldPlayerCtrl.isRendering && CheckOtherPlayerShowDamege(hitFieldPlayer))
            {
                var targetPosition = hitFieldPlayer.transform.position;
                targetPosition.y += hitFieldPlayer.tall;

                this.ShowDamage(damageType, damage, targetPosition, this.showDefaultDamageColor, scale, hitSkillPacket);
                hitFieldPlayer.FieldPlayerCtrl.SetHpBarShowStartTime();
            }
        }

        // Only a hit that leaves 0% HP or less goes on to the death handling below.
        if (hitSkillPacket.inHitHpPercent > 0) return;

        if (isPlayer)
        {
            var playerController = hitNode as PlayerController;
            playerController.playerStatus.hp = 0;

            if (TutorialManager.inst)
            {
                // In the tutorial, Kill runs before the isDead check, and the retry progress is
                // saved, which skips the revive UI and dialog.
                playerController.Kill();
                TutorialManager.inst.m_Progress = TutorialManager.TutorialProgress.BATTLE_RETRY;
                TutorialManager.inst.SaveProgress();
                return;
            }

            if (playerController.isDead) return;

            if (TowerAttackController.m_inst)
            {
                TowerAttackController.m_inst.DestroyObjReviveUI();
            }

            playerController.Kill();

            //戦闘復帰用のダイアログ表示
            StartReturnHomePointDialog();
        }
        else
        {
            // The minimap icon is removed before the kill for every non-player that dies, and in
            // the tutorial that death marks it as ended.
            MiniMapWindow.inst.RemoveIconMobOrOPC(hitFieldPlayer.FieldPlayerCtrl);

            if (isKillException)
            {
                hitFieldPlayer.FieldPlayerCtrl.KillException();
            }
            else
            {
                hitFieldPlayer.FieldPlayerCtrl.Kill();
            }

            if (TutorialManager.inst)
            {
                TutorialManager.inst.m_Progress = TutorialManager.TutorialProgress.TUTORIAL_END;
                TutorialManager.inst.SaveProgress();
            }
        }
    }
    #endregion
}
