/*
 * Private helper types and coroutines for NetManager's character-info, packet and session
 * handling. The request and retry-wait structs record a seat and a deadline checked against
 * Time.time. Received packets are paired with their type, and system packet metadata pairs a
 * blocked flag with a handler. The coroutines return to the title after a lost connection, send a
 * client log under authentication, load equipment and inventory onto an avatar, and suspend damage
 * for a set time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ICSharpCode.SharpZipLib.Zip;

public partial class NetManager : MonoBehaviour
{
	[Serializable]
	private struct CharaInfoRequest
	{
		[SerializeField] public SeatNo seatId;
		[SerializeField] public float waitEndTime;
		[SerializeField] public Vector3 position;
		[SerializeField] public CharaInfoPlayerType playerType;
		[SerializeField] public bool ignore_range;
		[SerializeField] public Vector3? chrInfoReqRot;
		[SerializeField] public bool forcePrefer;

		public CharaInfoRequest(SeatNo seatId, float waitEndTime, Vector3 position, CharaInfoPlayerType playerType, bool ignoreRange, Vector3? rotation, bool forcePrefer)
		{
			this.seatId = seatId;
			this.waitEndTime = waitEndTime;
			this.position = position;
			this.playerType = playerType;
			this.ignore_range = ignoreRange;
			this.chrInfoReqRot = rotation;
			this.forcePrefer = forcePrefer;
		}

		/// <summary>
		/// True only once Time.time strictly passes waitEndTime: with waitEndTime 10.0 it is still
		/// false at 10.0 and becomes true at 10.01.
		/// </summary>
		public bool isFinishWaitTime { get { return waitEndTime < Time.time; } }
	}
	
	[Serializable]
	private struct ChrInfoRetryWait
	{
		public SeatNo seatId;
		public float waitEndTime;
		public bool forcePrefer;
		public ChrInfoRetryWait(SeatNo seatId, float waitEndTime, bool forcePrefer)
		{
			this.seatId = seatId;
			this.waitEndTime = waitEndTime;
			this.forcePrefer = forcePrefer;
		}

		public bool isFinishWaitTime { get { return waitEndTime < Time.time; } }
	}

	/// <summary>
	/// Pairs a received packet with its type; packetType simply returns type.
	/// </summary>
	private struct ReceivePacketInfo
	{
		public PacketType type;
		public ResponsePacket packet;
		public PacketType packetType { get { return type; } }
		public ReceivePacketInfo(PacketType type, ResponsePacket packet)
		{
			this.type = type;
			this.packet = packet;
		}
	}

	/// <summary>
	/// Holds a blocked flag and the handler invoked with a packet's type and body.
	/// </summary>
	private struct SystemPacketMeta
	{
		public bool isBlocked;
		public System.Action<PacketType, ResponsePacket> action;
		public SystemPacketMeta(bool isBlocked, System.Action<PacketType, ResponsePacket> action)
		{
			this.isBlocked = isBlocked;
			this.action = action;
		}
	}

	IEnumerator LogoutToTitle()
	{
		connectionLostTime = -1f;
		isLoginWorking = false;

		DestroyLoadingWindowNow();

		// 誰もログインしていない状態で通信が切れている場合はクライアント内からログアウトとみなしてタイトルに戻る
		yield return CommonApiBase.MessageBoxTask(null, string.Empty, StringTable.SystemUI1, true);

		yield return LogoutStart();
	}

	IEnumerator AuthAndSendClientLog(string _title)
	{
		// Authentication runs only when not logged in, yet EndAuth is called in both cases.
		if (!isLogin)
		{
			yield return StartAuth();
		}

		string[] names = new string[]
			{
				"Command:", _title,
				"ApplicationPlatform:", Application.platform.ToString(),
				"ScreenWidth:", Convert.ToString(Screen.width),
				"ScreenHeight:", GameSystemBase.Language.ToString()
			};

		CommonApi.SendClientLog(string.Concat(names));

		EndAuth();
	}

	IEnumerator DoEquipListRequest(FieldPlayerController fieldPlayerCtrl)
	{
		EquipListResponsePacket eq_res = null;
		yield return inst.ExchangePacket((EquipListResponsePacket obj) => eq_res = obj, new EquipListRequestPacket());

		//持ち物も取得
		InventoryListResponsePacket.Bag[] bags = new InventoryListResponsePacket.Bag[0];
		yield return CommonApi.GetInventoryItemListStart((InventoryListResponsePacket obj) => bags = obj.inBag);

		yield return AvatarUtil.SetAvatarTask(fieldPlayerCtrl, eq_res, bags);
	}

	IEnumerator FlushDamageAnnulBehaviour(float time)
	{
		// With overlapping calls, the first to finish clears the flag while another is still
		// waiting.
		isDamageAnnul = true;
		yield return new WaitForSeconds(time);
		isDamageAnnul = false;
	}
	
	/// <summary>
	/// Matches on seat alone, so it can serve as a predicate for finding a seat's entry.
	/// </summary>
	bool isSameDummySummon(CharaInfoRequest item, SeatNo seatId)
	{
		return item.seatId == seatId;
	}

	bool isSameSummonRetryWait(ChrInfoRetryWait item, SeatNo seatId)
	{
		return item.seatId == seatId;
	}
}
