/*
 * Handles the server's push packets. Each handler casts the packet to its own concrete type, then
 * passes its contents on to the field players, the menu icons, the system chat, a message box or
 * an open menu. A packet of any other type makes the cast throw InvalidCastException. Handlers
 * that look a player up by seat number drop the packet when no field player holds that seat.
 */
using System;
using UnityEngine;

/// <summary>
/// Handlers of the pushes NetManager.ExchangePacket.cs registers in systemPacketMetaDictionary that no part of
/// NetManager declares.
/// </summary>
public partial class NetManager : MonoBehaviour
{
	private void ExcuteSystemPacketEvent_PACKET_TYPE_CHRBUF(PacketType packetType, ResponsePacket packet)
	{
		// The full and the minimum buff packets both end in playerCtrl.SetBuf, each cast to its
		// own packet type.
		playerCtrl.SetBuf((CharBufPacket)packet);
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE_CHRBUF_MIN(PacketType packetType, ResponsePacket packet)
	{
		playerCtrl.SetBuf((CharBufMinimumPacket)packet);
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE_FORCE_CLIENT_SHOW_SESSION(PacketType packetType, ResponsePacket packet)
	{
		CommonApiBase.MessageBoxStart(((SessionNoticePacket)packet).message);
	}

	/// <summary>
	/// Emotion number 0 ends the player's emotion (as PlayerController sends it); any other starts it.
	/// </summary>
	private void ExcuteSystemPacketEvent_PACKET_TYPE_EMOTION_KBN(PacketType packetType, ResponsePacket packet)
	{
		EmotionNoticePacket receiver = (EmotionNoticePacket)packet;
		// A null result means no field player sits at that seat, so the notice is ignored.
		FieldPlayerController ctrl = fieldPlayerManager.GetFieldPlayerBySeatId(receiver.seatNo);
		if (ctrl == null)
		{
			return;
		}
		if (receiver.emotionNo == 0)
		{
			ctrl.EndEmotion();
			return;
		}
		// An emotion number missing from the emotion data does nothing, so the player's current
		// emotion keeps playing.
		EmotionElement element = GlobalResources.GLOBAL_RESOURCES.emotionData.find(receiver.emotionNo);
		if (element != null)
		{
			ctrl.StartEmotion(element);
		}
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE__MOVE_LIGHT_WVW_WEAPON(PacketType packetType, ResponsePacket packet)
	{
		InstallationWeapon.InstallationWeaponExec.UpdateBoardingWeaponWhithFieldPlayer((MoveWvWWeaponResponsePacket)packet, null);
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE_INVENTORYNOTIFYFULL(PacketType packetType, ResponsePacket packet)
	{
		// The full notice is shown here; the reduce packet below resets it.
		SceneManager.ShowInventoryNotifyFullMessage();
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE_INVENTORYNOTIFY_REDUCE(PacketType packetType, ResponsePacket packet)
	{
		SceneManager.ResetInventoryNotifyFullMessage();
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE_PVP_NOTIFY(PacketType packetType, ResponsePacket packet)
	{
		// PvP notices act only while a dungeon controller exists; outside one they are dropped.
		if (GameSystem.inst.dungenController != null)
		{
			GameSystem.inst.dungenController.ResponseNotify(((PvpNotifyResponsePacket)packet).type);
		}
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE_ACHIEVE_NOTIFY(PacketType packetType, ResponsePacket packet)
	{
		MenuIconExec.AddIcon(MenuIconDatas.IconKind.Achieve);
	}

	/// <summary>
	/// The notice carries no icon picture, so only the removal (icon 0) changes the life bar.
	/// </summary>
	private void ExcuteSystemPacketEvent_PACKET_TYPE_HEAD_ICON_SET(PacketType packetType, ResponsePacket packet)
	{
		HeadIconSetNoticePacket receiver = (HeadIconSetNoticePacket)packet;
		FieldPlayerController ctrl = fieldPlayerManager.GetFieldPlayerBySeatId(receiver.seatNo);
		// A nonzero icon number leaves the player untouched.
		if (ctrl != null && receiver.iconNo == 0)
		{
			ctrl.DeleteGeneralIcon();
		}
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE_FORCE_ENEMY_REMOVE(PacketType packetType, ResponsePacket packet)
	{
		fieldPlayerManager.Remove(((ForceEnemyRemovePacket)packet).seatNo);
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE_FRIEND_ASK_KBN(PacketType packetType, ResponsePacket packet)
	{
		MenuIconExec.AddIcon(MenuIconDatas.IconKind.Apply);
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE_CREATION_KBN(PacketType packetType, ResponsePacket packet)
	{
		Chat.AddMessage(ChatType.SYSTEM, ((CreationNoticePacket)packet).message);
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE_CREATION_MULTI_KBN(PacketType packetType, ResponsePacket packet)
	{
		// Each message becomes its own system chat line, in the order the packet lists them.
		foreach (string message in ((CreationMultiNoticePacket)packet).messages)
		{
			Chat.AddMessage(ChatType.SYSTEM, message);
		}
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE_PET_EQUPPING_STATE(PacketType packetType, ResponsePacket packet)
	{
		PetEquippingStatePacket receiver = (PetEquippingStatePacket)packet;
		FieldPlayerController ctrl = fieldPlayerManager.GetFieldPlayerBySeatId(receiver.seatNo);
		if (ctrl == null)
		{
			return;
		}
		// TakePetNo is stored first, then SetPetInfo applies the same pet number to the player.
		ctrl.TakePetNo = receiver.petNo;
		ctrl.SetPetInfo(receiver.petNo);
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE_NICOTEAM_GET_SCORE(PacketType packetType, ResponsePacket packet)
	{
		NicoTeamScoreNoticePacket receiver = (NicoTeamScoreNoticePacket)packet;
		if (NicoEventMenuManager.m_instance != null)
		{
			// Second counts become TimeSpans, so restTime_sec 90 gives 1 minute 30 seconds. The
			// notice is ignored when no event menu instance exists.
			NicoEventMenuManager.m_instance.SetScoreInfo(TimeSpan.FromSeconds(receiver.restTime_sec), receiver.scoreInfo, TimeSpan.FromSeconds(receiver.restStartTime_sec));
		}
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE_EVERYDAYLOGIN_NOTIFY(PacketType packetType, ResponsePacket packet)
	{
		MenuIconExec.AddIcon(MenuIconDatas.IconKind.LoginBonus);
	}

	private void ExcuteSystemPacketEvent_PACKET_TYPE_WVW_FORCE_GET_OUT_WEAPON(PacketType packetType, ResponsePacket packet)
	{
		// The forced get-out acts only while the player is on a weapon; otherwise the packet has
		// no effect.
		if (PlayerController.inst != null && PlayerController.inst.boardingWeapon != null)
		{
			InstallationWeapon.InstallationWeaponExec.Depianing();
		}
	}
}
