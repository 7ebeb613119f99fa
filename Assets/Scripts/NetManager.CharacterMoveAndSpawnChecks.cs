/*
 * Moves characters identified by seat number, and decides whether the server should be asked about
 * a seat that has no controller yet. MoveCharacter and MoveCharacterImmediate look up the
 * controller. When a position is given for an unknown seat, GetFieldPlayerCtrlWithRequest checks
 * range and seat bounds, then asks CheckSendCharaInfoRequest whether there is display room before
 * it queues a ChrInfoRequestPacket, returning null so that move is dropped. Room is judged against
 * per-kind display limits; when full, CheckAddFieldPlayer may pick a shown character, which is
 * then removed. Refused seats wait in a per-kind retry list, and pending requests are refreshed in
 * place.
 */
using System.Collections.Generic;

using UnityEngine;
using static GameConstants;


public partial class NetManager : MonoBehaviour
{
    /// <summary>
    /// A null pos or rot falls back to the controller's current position or rotation. The branches
    /// are checked in order: a large height teleports and returns early, a non-rendered or emoting
    /// OPC snaps, a stationary WvW object is placed, and anything else moves through SetMoveTo.
    /// </summary>
    private void MoveCharacter(SeatNo inSeatNumber, Vector3? pos, Vector3? rot, bool force_prefer = false, bool ignore_range = false)
    {
        // Before login nothing is moved and no info request can be queued.
        if (!isLogined)
        {
            return;
        }
        FieldPlayerController fieldPlayerController;
        // Only a known position can start a request for an unseen seat; with a null pos an unknown
        // seat is simply ignored.
        if (pos.HasValue)
        {
            fieldPlayerController = GetFieldPlayerCtrlWithRequest(inSeatNumber, pos.Value, force_prefer, ignore_range, rot);
        }
        else
        {
            fieldPlayerController = fieldPlayerManager.GetFieldPlayerBySeatId(inSeatNumber);
        }
        // Null is also the normal result just after a request was queued, so the move is dropped
        // until the character exists.
        if (fieldPlayerController == null)
        {
            return;
        }
        // Example: pos.y = -1500 gives 1500 > 1000, so the character is placed at once and
        // ResetAliveTime and the boarding reset are skipped.
        if (pos.HasValue && Mathf.Abs(pos.Value.y) > 1000f)
        {
            fieldPlayerController.SetMoveImmediate(pos.Value, rot.HasValue ? rot.Value : fieldPlayerController.transform.rotation.eulerAngles);
            return;
        }
        if (fieldPlayerController.fieldPlayer.playerType == PlayerType.OPC && !fieldPlayerController.isRendering)
        {
            fieldPlayerController.SetMoveImmediate(pos.HasValue ? pos.Value : fieldPlayerController.transform.position, rot.HasValue ? rot.Value : fieldPlayerController.transform.rotation.eulerAngles);
        }
        else if (fieldPlayerController.fieldPlayer.playerType == PlayerType.OPC && fieldPlayerController.getIsEmotioning())
        {
            fieldPlayerController.SetMoveImmediate(pos.HasValue ? pos.Value : fieldPlayerController.transform.position, rot.HasValue ? rot.Value : fieldPlayerController.transform.rotation.eulerAngles);
        }
        else if (fieldPlayerController.WvWObjectInfo != null && fieldPlayerController.WvWObjectInfo.stationaryFlg)
        {
            fieldPlayerController.SetPositionImmediate(pos.HasValue ? pos.Value : fieldPlayerController.transform.position, rot.HasValue ? rot.Value : fieldPlayerController.transform.rotation.eulerAngles);
        }
        else
        {
            fieldPlayerController.SetMoveTo(pos.HasValue ? pos.Value : fieldPlayerController.transform.position, rot.HasValue ? rot.Value : fieldPlayerController.transform.rotation.eulerAngles);
        }
        fieldPlayerController.ResetAliveTime();
        // Only characters other than the own PC lose the boarding flag on a move.
        if (!fieldPlayerController.isOwnPC)
        {
            fieldPlayerController.IsBoarding = false;
        }
    }

    /// <summary>
    /// Same lookup as MoveCharacter, but it always snaps, keeps the current rotation, sends no
    /// rotation with a request and then fires the summon mob spawn event.
    /// </summary>
    private void MoveCharacterImmediate(SeatNo inSeatNumber, Vector3? pos, bool force_prefer = false, bool ignore_range = false)
    {
        if (!isLogined)
        {
            return;
        }
        FieldPlayerController fieldPlayerController;
        if (pos.HasValue)
        {
            fieldPlayerController = GetFieldPlayerCtrlWithRequest(inSeatNumber, pos.Value, force_prefer, ignore_range, null);
        }
        else
        {
            fieldPlayerController = fieldPlayerManager.GetFieldPlayerBySeatId(inSeatNumber);
        }
        if (fieldPlayerController == null)
        {
            return;
        }
        fieldPlayerController.SetMoveImmediate(pos.HasValue ? pos.Value : fieldPlayerController.transform.position, fieldPlayerController.transform.rotation.eulerAngles);
        fieldPlayerController.ResetAliveTime();
        if (!fieldPlayerController.isOwnPC)
        {
            fieldPlayerController.IsBoarding = false;
        }
        mobManager.ExecuteSummonMobSpawnEvent(fieldPlayerController);
    }

    /// <summary>
    /// AdjustHeight changes the position through ref, so the adjusted value is the one assigned.
    /// </summary>
    private void SetCharacterPosition(Vector3 position, bool adjustHeight)
    {
        if (adjustHeight)
        {
            CommonUtilBase.AdjustHeight(ref position, displayPriorityOverThreshold);
        }
        playerGameObject.transform.position = position;
    }

    /// <summary>
    /// 座標情報が不足しているときに座標情報を要求する際に使用する
    /// </summary>
    /// <param name="ignore_range">trueの時、要求キューにキューイングされたReceive Radis までのチェックを無視する</param>
    /// <param name="rot">chr_Info_Requestが成功した時に設定する向き</param>
    private FieldPlayerController GetFieldPlayerCtrlWithRequest(SeatNo seatId, Vector3 position, bool isForcePrefer = false, bool ignore_range = false, Vector3? rot = null)
    {
        // An existing controller is returned before any range, bound or capacity check.
        FieldPlayerController fieldPlayerBySeatId = fieldPlayerManager.GetFieldPlayerBySeatId(seatId);
        if (fieldPlayerBySeatId != null)
        {
            return fieldPlayerBySeatId;
        }
        if (!ignore_range)
        {
            // Squared values are compared, so a seat 30 units away gives 900 and passes only if
            // sqr_xxxx_recieve_radius is at least 900.
            float sqrDistance = Vector3.SqrMagnitude(position - PlayerController.inst.transform.position);
            if (sqrDistance > playerCtrl.sqr_xxxx_recieve_radius)
            {
                return null;
            }
        }
        // Seats 1 through 1000 are valid, widened to 10000 when mob seats start above 256.
        // Example: startMobSeatNo = 300 gives maxOpcSeatNo 299 and maxSeatNo 10000, so seat 299 is
        // Opc and seat 300 is Mob.
        SeatNo minSeatNo = (SeatNo)1;
        SeatNo maxSeatNo = (SeatNo)1000;
        SeatNo maxOpcSeatNo;
        if (startMobSeatNo.HasValue)
        {
            maxOpcSeatNo = (SeatNo)(startMobSeatNo.Value - 1);
            if (startMobSeatNo.Value > 256)
            {
                maxSeatNo = (SeatNo)10000;
            }
        }
        else
        {
            maxOpcSeatNo = (SeatNo)Mathf.Max(SceneManager.currentField.capacity);
        }
        if ((int)seatId < (int)minSeatNo || (int)maxSeatNo < (int)seatId)
        {
            return null;
        }
        CharaInfoPlayerType playerType = ((int)seatId <= (int)maxOpcSeatNo) ? CharaInfoPlayerType.Opc : CharaInfoPlayerType.Mob;
        // A refusal leaves the seat in the retry-wait list and sends no packet.
        if (!CheckSendCharaInfoRequest(playerType, seatId, position, isForcePrefer))
        {
            return null;
        }
        // A pending request for this seat that is still inside its wait time gets its position and
        // rotation replaced, is stored back at its index, and no second packet is sent.
        int requestIndex = charaInfoRequestList.FindIndex((CharaInfoRequest info) => info.seatId == seatId);
        if (requestIndex >= 0)
        {
            CharaInfoRequest pendingRequest = charaInfoRequestList[requestIndex];
            if (!pendingRequest.isFinishWaitTime)
            {
                pendingRequest.position = position;
                pendingRequest.chrInfoReqRot = rot;
                charaInfoRequestList[requestIndex] = pendingRequest;
                return null;
            }
        }
        // The deadline is TimeInfo.time plus 10. A request whose wait time has finished reaches
        // this line too, so a fresh request is sent and the old entry is not removed here.
        charaInfoRequestList.Add(new CharaInfoRequest(seatId, TimeInfo.time + 10f, position, playerType, ignore_range, rot, isForcePrefer));
        SendPacket(new ChrInfoRequestPacket(seatId), true);
        return null;
    }

    /// <summary>
    /// Picks the OPC or the mob retry-wait list, depending on type.
    /// </summary>
    private bool CheckSendCharaInfoRequest(CharaInfoPlayerType type, SeatNo seatId, Vector3 position, bool isForcePrefer)
    {
        List<ChrInfoRetryWait> requestInfoWaitList;
        if (type == CharaInfoPlayerType.Opc)
        {
            requestInfoWaitList = opcInfoReqRetryWaitList;
        }
        else
        {
            requestInfoWaitList = mobInfoReqRetryWaitList;
        }
        return CheckSendCharaInfoRequest(requestInfoWaitList, type, seatId, position, isForcePrefer);
    }

    /// <summary>
    /// On success any retry entry for the seat is dropped. On refusal the seat is added only once,
    /// so an existing entry keeps its first deadline and force flag.
    /// </summary>
    private bool CheckSendCharaInfoRequest(List<ChrInfoRetryWait> requestInfoWaitList, CharaInfoPlayerType type, SeatNo seatId, Vector3 position, bool isForcePrefer)
    {
        int waitIndex = requestInfoWaitList.FindIndex((ChrInfoRetryWait x) => x.seatId == seatId);
        if (CheckAddPlayer(type, seatId, position, isForcePrefer))
        {
            if (waitIndex >= 0)
            {
                requestInfoWaitList.RemoveAt(waitIndex);
            }
            return true;
        }
        if (waitIndex < 0)
        {
            requestInfoWaitList.Add(new ChrInfoRetryWait(seatId, TimeInfo.time + 10f, isForcePrefer));
        }
        return false;
    }

    /// <summary>
    /// Returns -1 for characters left out of distance ranking: ignored range, party members,
    /// force_send_collision, event staff, mobs summoned by the main player, those inside the inner
    /// threshold or at or past the outer one, and enemy mobs while a DefenseController exists.
    /// Otherwise it returns the squared distance.
    /// </summary>
    private float CalcDisplayPriority(SeatNo seatId, Vector3 position, FieldPlayerController fieldPlayerCtrl, bool isIgnoreRange)
    {
        if (isIgnoreRange)
        {
            return -1f;
        }
        if (PartyManager.inst.IsPartyMemberBySeatId(seatId))
        {
            return -1f;
        }
        if (fieldPlayerCtrl != null)
        {
            if (fieldPlayerCtrl.fieldPlayer.force_send_collision)
            {
                return -1f;
            }
            if (fieldPlayerCtrl.EventstaffType != 0)
            {
                return -1f;
            }
            if ((int)fieldPlayerCtrl.PlayerSummonerSeatNo == (int)mainPlayer.SeatId)
            {
                return -1f;
            }
        }
        // Copying the player's y makes the distance horizontal; an offset of (3, 50, 4) gives 25.
        position.y = playerCtrl.transform.position.y;
        float sqrDistance = Vector3.SqrMagnitude(position - playerCtrl.transform.position);
        if (sqrDistance <= sqrDisplayPriorityThreshold)
        {
            return -1f;
        }
        if (sqrDistance >= sqrDisplayPriorityOverThreshold)
        {
            return -1f;
        }
        if (DefenseController.instance != null && fieldPlayerCtrl != null && fieldPlayerCtrl.IsMob && fieldPlayerCtrl.fieldPlayer.teamType == GameConstants.TeamType.ENEMY)
        {
            return -1f;
        }
        return sqrDistance;
    }

    /// <summary>
    /// Any type other than Opc or Mob is refused.
    /// </summary>
    private bool CheckAddPlayer(CharaInfoPlayerType type, SeatNo seatId, Vector3 position, bool isForcePrefer)
    {
        if (type == CharaInfoPlayerType.Opc)
        {
            return CheckAddOtherPlayer(seatId, position, isForcePrefer);
        }
        if (type == CharaInfoPlayerType.Mob)
        {
            return CheckAddMob(seatId, position, isForcePrefer, false);
        }
        return false;
    }

    private bool CheckAddOtherPlayer(SeatNo seatId, Vector3 position, bool isForcePrefer)
    {
        // Pending requests count against the limit. Example: 18 shown plus 2 pending with a
        // maximum of 20 is not below it, so a removal candidate is searched.
        if (opcManager.GetOPCCount() + opcInfoRequestCount < opcDispMaxCount)
        {
            return true;
        }
        FieldPlayerController fieldPlayerController = null;
        bool result = CheckAddFieldPlayer(opcManager, seatId, position, isForcePrefer, out fieldPlayerController);
        if (fieldPlayerController != null)
        {
            // Outside PvP fields, removals happen at most once per 60 of TimeInfo.time; inside
            // that window the result is false even when a candidate was found.
            if (!opcManager.IsPvpField && lastOpcRemoveTime + 60f > TimeInfo.time)
            {
                return false;
            }
            lastOpcRemoveTime = TimeInfo.time;
            opcManager.Remove(fieldPlayerController);
        }
        return result;
    }

    /// <summary>
    /// Unlike the overload above, only shown OPCs count toward the limit, and no removal interval
    /// applies.
    /// </summary>
    private bool CheckAddOtherPlayer(SeatNo seatId, Vector3 position, bool isForcePrefer, GameConstants.TeamType? targetTeamType)
    {
        int opcCount = opcManager.GetOPCCount();
        if (opcCount < opcDispMaxCount)
        {
            return true;
        }
        GameConstants.TeamType teamType = PlayerController.inst.fieldPlayer.teamType;
        bool isIgnoreFriend = false;
        if (opcManager.IsPvpField && targetTeamType.HasValue && targetTeamType.Value == teamType)
        {
            int friendCount = 0;
            foreach (FieldPlayerController current in opcManager)
            {
                if (current.fieldPlayer.teamType == teamType)
                {
                    friendCount++;
                }
            }
            // Example: 20 shown OPCs with 8 allies gives 16 > 12, so allies are treated as
            // over-represented and the team-aware search is used.
            isIgnoreFriend = friendCount * 2 > opcCount - friendCount;
        }
        FieldPlayerController fieldPlayerController = null;
        bool result = CheckAddFieldPlayer(opcManager, seatId, position, isForcePrefer, isIgnoreFriend, teamType, out fieldPlayerController);
        if (fieldPlayerController != null)
        {
            opcManager.Remove(fieldPlayerController);
        }
        return result;
    }

    private bool CheckAddMob(SeatNo seatId, Vector3 pos, bool force_prefer, bool isOwnSummonMob)
    {
        if (mobManager.GetMobCount() + mobInfoRequestCount < mobDispMaxCount)
        {
            return true;
        }
        // The own summoned mob is allowed past a full limit without removing anything.
        if (isOwnSummonMob)
        {
            return true;
        }
        FieldPlayerController fieldPlayerController = null;
        bool result = CheckAddFieldPlayer(mobManager, seatId, pos, force_prefer, out fieldPlayerController);
        if (fieldPlayerController != null)
        {
            mobManager.Remove(fieldPlayerController);
        }
        return result;
    }

    private bool CheckAddFieldPlayer(IEnumerable<FieldPlayerController> fieldPlayerCtrls, SeatNo seatId, Vector3 position, bool isForcePrefer, bool isIgnoreFriend, GameConstants.TeamType allyTeamType, out FieldPlayerController removeController)
    {
        // The ally team is passed on only when isIgnoreFriend is true; otherwise the overload
        // without a team is used.
        if (isIgnoreFriend)
        {
            return CheckAddFieldPlayer(fieldPlayerCtrls, seatId, position, isForcePrefer, allyTeamType, out removeController);
        }
        return CheckAddFieldPlayer(fieldPlayerCtrls, seatId, position, isForcePrefer, out removeController);
    }
}
