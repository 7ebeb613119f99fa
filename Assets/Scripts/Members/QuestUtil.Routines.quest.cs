using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed partial class QuestUtil
{
	// Proxies the obfuscator put in place of library calls and item/table lookups.
	private static string brkz(string a, string b)
	{
		return string.Concat(a, b);
	}

	private static string brkw(string format, object a, object b, object c)
	{
		return string.Format(format, a, b, c);
	}

	private static bool brmk(string a, string b)
	{
		return a == b;
	}

	private static bool brmi(ItemElement item)
	{
		return item.isWeapon;
	}

	private static bool brml(ItemElement item)
	{
		return item.isArmor;
	}

	private static bool brmm(ItemElement item)
	{
		return item.isAccessory;
	}

	private static bool brmn(ItemElement item)
	{
		return item.isAvatar;
	}

	private static void brmq(UISlicedSprite sprite, string spriteName)
	{
		sprite.spriteName = spriteName;
	}

	private static List<ConstElement> brmr(ConstData data, string const_name)
	{
		return data.FindList(const_name);
	}

	private static Monster brmf(MonsterListData data, long monster_no)
	{
		return data.find(monster_no);
	}

	/// <summary>A coroutine object whose steps come from Run (the routines below are handed out as such objects).</summary>
	private abstract class Routine : IEnumerator
	{
		private IEnumerator body;

		public object Current
		{
			get { return body == null ? null : body.Current; }
		}

		public bool MoveNext()
		{
			if (body == null)
			{
				body = Run();
			}
			return body.MoveNext();
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		protected abstract IEnumerator Run();
	}

	/// <summary>Makes the quest's own map room (MakeInstanceMap); on success the player enters it.</summary>
	private sealed class dwf : Routine
	{
		public QuestElement _questElement;
		public Action<ServerApiResult> dst;

		protected override IEnumerator Run()
		{
			ServerApiResult result = ServerApiResult.ERROR;
			CommonUtilBase.CreateConnectDialog();
			yield return CommonApi.MissionMakeRoomStart(delegate(ServerApiResult arg)
			{
				result = arg;
			}, _questElement.mapCode, Mathf.Max(1, _questElement.graid_capacity), 0, 600, string.Empty, string.Empty, FieldVsRule.QUEST, 0, _questElement.quest_id, 1, 999);
			CommonUtilBase.DeleteConnectDialog();
			if (dst != null)
			{
				dst(result);
			}
			if (result == ServerApiResult.OK)
			{
				yield return EnterInstanceMap(0);
				// The quest menus that made it close, as after entering the other quest maps.
				if (QuestOrderCategoryMenu.instance)
				{
					ForceAllDeleteQuestMenu();
				}
			}
		}
	}

	/// <summary>Enters a quest map room; room 0 asks the server for the player's room first.</summary>
	private sealed class dwh : Routine
	{
		public long _room_uid;

		protected override IEnumerator Run()
		{
			if (_room_uid == 0)
			{
				CommonUtilBase.CreateConnectDialog();
				yield return CommonApi.MissionListRoomStart(delegate(long arg1, PvpRoomInfo[] arg2)
				{
					_room_uid = arg1;
				}, 0);
				CommonUtilBase.DeleteConnectDialog();
			}
			CommonApi.PvpEnterMap(_room_uid);
		}
	}

	/// <summary>Makes the world boss room of the quest (MakeInstanceWorldBossMap); on success the player enters it.</summary>
	private sealed class dwj : Routine
	{
		public QuestElement _questElement;
		public Action<ServerApiResult, MapApiResult> dst;

		protected override IEnumerator Run()
		{
			ServerApiResult result = ServerApiResult.ERROR;
			MapApiResult mapResult = (MapApiResult)0;
			CommonUtilBase.CreateConnectDialog();
			yield return CommonApi.WorldBossQuestMakeRoomStart(delegate(ServerApiResult arg1, MapApiResult arg2)
			{
				result = arg1;
				mapResult = arg2;
			}, _questElement.mapCode, Mathf.Max(1, _questElement.graid_capacity), 0, 600, string.Empty, string.Empty, FieldVsRule.QUEST, 0, _questElement.quest_id, 1, 999);
			CommonUtilBase.DeleteConnectDialog();
			if (dst != null)
			{
				dst(result, mapResult);
			}
			if (result == ServerApiResult.OK)
			{
				yield return MakeWorldBossRoom(0);
			}
		}
	}

	/// <summary>Enters a world boss room (room 0: the player's room, as MakeWorldBossRoom).</summary>
	private sealed class dwl : Routine
	{
		public long _room_uid;

		protected override IEnumerator Run()
		{
			yield return MakeWorldBossRoom(_room_uid);
		}
	}

	/// <summary>Refetches the bag and storage of the open quest menu.</summary>
	private sealed class dwn : Routine
	{
		protected override IEnumerator Run()
		{
			if (QuestOrderCategoryMenu.instance == null)
			{
				yield break;
			}
			yield return CommonApi.GetInventoryItemListStart(delegate(InventoryListResponsePacket obj)
			{
				QuestOrderCategoryMenu.instance.Bag = obj.inBag;
			});
		}
	}

	/// <summary>
	/// Takes the next quest of a guerrilla raid quest and opens the portal to it (graid_next_quest
	/// at graid_next_portalPos); reports whether the next quest was taken.
	/// </summary>
	private sealed class dwo : Routine
	{
		public int quest_id;
		public Action<bool> _dst;

		protected override IEnumerator Run()
		{
			bool result = false;
			QuestElement quest = GlobalResources.GLOBAL_RESOURCES.questData.find(quest_id);
			if (quest != null && quest.graid_next_quest != 0)
			{
				yield return QuestAcceptCoroutineForEntrance(delegate(bool ok)
				{
					result = ok;
				}, quest.graid_next_quest);
				if (result)
				{
					SceneManager.portalManager.AddNewMapQuestPortal(quest.graid_next_portalPos, NetManager.inst.LastEnteredFieldNo, GameConstants.GetDungeonEntranceNo());
				}
			}
			if (_dst != null)
			{
				_dst(result);
			}
		}
	}
}
