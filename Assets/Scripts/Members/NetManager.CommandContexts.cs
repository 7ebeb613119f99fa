using System;
using UnityEngine;

/// <summary>
/// State the server commands of NetManager.DoCommand.cs (DoCommand) hand to their callbacks.
/// </summary>
public partial class NetManager : MonoBehaviour
{
	/// <summary>Command strings to their case numbers, built on first use.</summary>
	private static System.Collections.Generic.Dictionary<string, int> cpyt;
	/// <summary>Cached callbacks of the guild warning, the maintenance notice and the cookie check.</summary>
	private static Action<bool> cpyu;
	private static Action<bool> cpyv;
	private static Action<AuthenticationCookieResponse.AuthenticationCookieInfo> cpyw;

	/// <summary>
	/// Server notice for the system chat: the text of the key, filled with the arguments.
	/// </summary>
	private void DoSystemNotifyChatLog(string key, string[] args)
	{
		Chat.AddMessage(ChatType.SYSTEM, string.Format(StringTable.StringTableGetValue(key), args));
	}

	/// <summary>The revived player, refreshed from the server's replies.</summary>
	private sealed class gno
	{
		public PlayerController myPl;

		public void cqfi(ChrStatResponsePacket res)
		{
			myPl.playerStatus.SetStatus(res);
			myPl.SetHpRate(res.inHP, res.inMaxHP);
		}

		public void cqfj(CharSpecialBonusInfo info)
		{
			myPl.SetLoginBornusBuf(info);
		}
	}

	/// <summary>The siege object whose NPC is being spawned: it faces the object's rotation.</summary>
	private sealed class gnp
	{
		public WvWObjectElement wvwEle;

		public void cqfk(FieldPlayerController npc)
		{
			if (npc != null)
			{
				npc.transform.rotation = Quaternion.Euler(0f, wvwEle.rot, 0f);
			}
		}
	}

	/// <summary>The raid reward NPC: placed at the grounded position and tied to its raid.</summary>
	private sealed class gnq
	{
		public Vector3 pos;
		public int raid_uid;

		public void cqfm(FieldPlayerController npc)
		{
			if (npc != null)
			{
				npc.userRaidUID = raid_uid;
				npc.SetPositionImmediate(pos, npc.transform.eulerAngles);
			}
		}
	}

	/// <summary>The switch whose action is being made: the action gets its id.</summary>
	private sealed class gnr
	{
		public int id;

		public void cqfo(ISwitchAction action)
		{
			action.id = id;
		}
	}
}
