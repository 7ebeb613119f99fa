using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Drives the defense reception flow as a chain of coroutines: Start loads server data once, then
/// each window task waits for its control's callback and starts the next task itself. Closing or
/// cancelling a sub-window leads back to TopWindowTask, and the object destroys itself on a
/// top-level Cancel or a failed data init.
/// </summary>
public class DefenseAcceptanceMode : MonoBehaviour
{
	/// <summary>
	/// Chooses the date FindDispDefenseData filters by: Last moves the server time back seven days
	/// before the range check.
	/// </summary>
	public enum Week
	{
		This,
		Last
	}

	/// <summary>
	/// Room options gathered by the create window and read by CreateRoomTask, CheckRoomJoinable and
	/// CreateRoomSettingStr.
	/// </summary>
	public class RoomSetting
	{
		public DefenseElement element { get; set; }

		public bool hasPassword { get; set; }

		public string password { get; set; }

		public int reincarnationMin { get; set; }

		public int reincarnationMax { get; set; }

		public int levelMin { get; set; }

		public int levelMax { get; set; }

		/// <summary>
		/// CreateRoomTask sends this value plus one to the server, so 3 recruits are sent as 4.
		/// </summary>
		public int recruitMemberNum { get; set; }
	}

	/// <summary>
	/// Sent with every room creation; Start reads it from the constant data and uses 1800 when that
	/// constant is missing.
	/// </summary>
	private int startWaitTime { get; set; }

	/// <summary>
	/// Bag items followed by garage items, built in Start and refilled in place by
	/// StaminaWindowTask.
	/// </summary>
	private List<InventoryListResponsePacket.Bag> itemList { get; set; }

	private ChrStatResponsePacket charaStatusPacket { get; set; }

	/// <summary>
	/// Refreshed by StaminaWindowTask, CreateRoomTask and JoinRoomTask, so the stamina checks work
	/// on server data fetched just before.
	/// </summary>
	private DefenseStatusGetResponse defenseStatusPacket { get; set; }

	private NPCElement npcElement { get; set; }

	private DefenseTopControl topControl { get; set; }

	private DefenseCreateControl createControl { get; set; }

	private DefenseJoinControl joinControl { get; set; }

	private DefenseRankingControl rankingControl { get; set; }

	private DefenseStaminaControl staminaControl { get; set; }

	/// <summary>
	/// npcElement is assigned after AddComponent, so Awake runs without it, but Start, which Unity
	/// defers until before the first frame update, already sees it.
	/// </summary>
	public static DefenseAcceptanceMode Create(NPCElement npcElement)
	{
		DefenseAcceptanceMode defenseAcceptanceMode = new GameObject("").AddComponent<DefenseAcceptanceMode>();
		defenseAcceptanceMode.npcElement = npcElement;
		return defenseAcceptanceMode;
	}

	/// <summary>
	/// All five window controls live on this same GameObject, so destroying it removes every window
	/// control at once.
	/// </summary>
	private void Awake()
	{
		CommonApiBase.AddDeleteUIObject(gameObject);
		topControl = gameObject.AddComponent<DefenseTopControl>();
		createControl = gameObject.AddComponent<DefenseCreateControl>();
		joinControl = gameObject.AddComponent<DefenseJoinControl>();
		rankingControl = gameObject.AddComponent<DefenseRankingControl>();
		staminaControl = gameObject.AddComponent<DefenseStaminaControl>();
	}

	private IEnumerator Start()
	{
		ConstElement startWaitConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DEFENSE_START_WAIT_TIME);
		// Only the first value of the constant is parsed.
		startWaitTime = ((startWaitConst != null) ? int.Parse(startWaitConst.value[0]) : 1800);
		List<Coroutine> tasks = new List<Coroutine>();
		CommonUtilBase.CreateConnectDialog();
		ServerApiResult dataInitResult = ServerApiResult.Error;
		// Data init must succeed before anything else is requested; on failure the OK window is
		// shown and the object destroys itself once that window is gone.
		yield return CommonApi.DefenseDataInitStart(delegate(DefenseDataInitResponse res)
		{
			dataInitResult = res.result;
		});
		CommonUtilBase.DeleteConnectDialog();
		if (dataInitResult != ServerApiResult.Success)
		{
			OkWindowExec okWindow = OkWindowExec.Create((Action<bool>)null, StringTable.GetStringTable((StringTable.TableData)5611), StringTable.SystemUI1);
			// WaitWhile on a Unity object relies on its implicit bool, so the wait ends when the
			// window object is destroyed.
			yield return new WaitWhile(() => okWindow);
			UnityEngine.Object.Destroy(gameObject);
			yield break;
		}
		long reserveRoomNo = 0L;
		PvpRoomInfo[] roomList = null;
		// The five requests are all started before any is awaited, so they run at the same time;
		// the loop below only waits until each has finished.
		tasks.Add(CommonApi.DefenseListRoomStart(delegate(long reserve, PvpRoomInfo[] rooms)
		{
			reserveRoomNo = reserve;
			roomList = rooms;
		}, 0));
		InventoryListResponsePacket.Bag[] bagItems = null;
		tasks.Add(CommonApi.GetInventoryItemListStart(delegate(InventoryListResponsePacket items)
		{
			bagItems = items.inBag;
		}));
		InventoryListResponsePacket.Bag[] garageItems = null;
		tasks.Add(CommonApi.ListupGarageStart(delegate(InventoryListResponsePacket.Bag[] items, int _capacity)
		{
			garageItems = items;
		}));
		ChrStatResponsePacket charaStatus = null;
		tasks.Add(CommonApi.GetCharaStatusStart(delegate(ChrStatResponsePacket status)
		{
			charaStatus = status;
		}));
		DefenseStatusGetResponse defenseStatus = null;
		tasks.Add(CommonApi.DefenseStatusGetStart(delegate(DefenseStatusGetResponse defStatus)
		{
			defenseStatus = defStatus;
		}));
		for (int i = 0; i < tasks.Count; i++)
		{
			yield return tasks[i];
		}
		defenseStatusPacket = defenseStatus;
		charaStatusPacket = charaStatus;
		// The capacity is the exact combined length, and bag items come before garage items.
		itemList = new List<InventoryListResponsePacket.Bag>(bagItems.Length + garageItems.Length);
		itemList.AddRange(bagItems);
		itemList.AddRange(garageItems);
		bagItems = null;
		garageItems = null;
		charaStatus = null;
		defenseStatus = null;
		// Only this first TopWindowTask receives the room list; later returns to the top window
		// pass null.
		StartCoroutine(TopWindowTask(roomList));
		roomList = null;
	}

	/// <summary>
	/// Shows the top window and branches on the player's choice. Stamina refreshes data and then
	/// reopens the top window whatever the stamina window returned, while Cancel ends the whole
	/// mode by destroying the object.
	/// </summary>
	private IEnumerator TopWindowTask(PvpRoomInfo[] roomList)
	{
		DefenseTopControl.ResultType resultType = DefenseTopControl.ResultType.None;
		PvpRoomInfo? roomInfo = null;
		topControl.Init(delegate(DefenseTopControl.ResultType result, PvpRoomInfo? info)
		{
			resultType = result;
			roomInfo = info;
		}, npcElement, defenseStatusPacket, roomList);
		// The callback may fire at any later frame; the wait lasts until it reports a result other
		// than None.
		yield return new WaitWhile(() => resultType == DefenseTopControl.ResultType.None);
		switch (resultType)
		{
		case DefenseTopControl.ResultType.CreateRoom:
			StartCoroutine(CreateWindowTask());
			break;
		case DefenseTopControl.ResultType.JoinRoom:
			// JoinRoom expects the callback to have supplied room info; a null here would throw on
			// Value.
			StartCoroutine(JoinWindowTask(roomInfo.Value));
			break;
		case DefenseTopControl.ResultType.Ranking:
			StartCoroutine(RankingWindowTask());
			break;
		case DefenseTopControl.ResultType.Stamina:
			StartCoroutine(StaminaWindowTask(delegate
			{
				StartCoroutine(TopWindowTask(null));
			}));
			break;
		case DefenseTopControl.ResultType.Cancel:
			UnityEngine.Object.Destroy(gameObject);
			break;
		}
	}

	/// <summary>
	/// SetInfo runs once per visit, while the wait is split out so that a failed creation can call
	/// Continue and wait again without setting the window up anew.
	/// </summary>
	private IEnumerator CreateWindowTask()
	{
		createControl.SetInfo(npcElement, itemList, charaStatusPacket);
		yield return CreateWindowWaitTask();
	}

	/// <summary>
	/// CreateRoom starts CreateRoomTask and leaves the window open for a retry; Cancel destroys the
	/// window and returns to the top. Any other result ends this task without starting anything.
	/// </summary>
	private IEnumerator CreateWindowWaitTask()
	{
		DefenseCreateControl.ResultType resultType = DefenseCreateControl.ResultType.None;
		RoomSetting roomSetting = null;
		createControl.Init(delegate(DefenseCreateControl.ResultType result, RoomSetting setting)
		{
			resultType = result;
			roomSetting = setting;
		});
		yield return new WaitWhile(() => resultType == DefenseCreateControl.ResultType.None);
		if (resultType == DefenseCreateControl.ResultType.CreateRoom)
		{
			StartCoroutine(CreateRoomTask(roomSetting));
		}
		else if (resultType == DefenseCreateControl.ResultType.Cancel)
		{
			createControl.DestroyWindow();
			StartCoroutine(TopWindowTask(null));
		}
	}

	/// <summary>
	/// Room detail is fetched before the join window is filled; without detail an error is shown
	/// and the flow goes back to the top window.
	/// </summary>
	private IEnumerator JoinWindowTask(PvpRoomInfo roomInfo)
	{
		CommonUtilBase.CreateConnectDialog();
		PvpRoomDetailInfo? detailInfo = null;
		yield return CommonApi.PvpGetRoomDetailStart(delegate(PvpRoomDetailInfo? info)
		{
			detailInfo = info;
		}, roomInfo.room_uid);
		CommonUtilBase.DeleteConnectDialog();
		if (!detailInfo.HasValue)
		{
			OkWindowExec okWindow = OkWindowExec.Create((Action<bool>)null, StringTable.GetStringTable((StringTable.TableData)5644), StringTable.GetStringTable((StringTable.TableData)5650));
			// Polls once per frame until the window object is destroyed, which has the same effect
			// as WaitWhile.
			while (okWindow)
			{
				yield return null;
			}
			StartCoroutine(TopWindowTask(null));
			yield break;
		}
		joinControl.SetInfo(roomInfo, detailInfo.Value, itemList, charaStatusPacket);
		yield return JoinWindowWaitTask();
	}

	/// <summary>
	/// Works like CreateWindowWaitTask: JoinRoom hands the room uid from the reported detail to
	/// JoinRoomTask, and Cancel closes the window and returns to the top.
	/// </summary>
	private IEnumerator JoinWindowWaitTask()
	{
		DefenseJoinControl.ResultType resultType = DefenseJoinControl.ResultType.None;
		PvpRoomDetailInfo? detailInfo = null;
		joinControl.Init(delegate(DefenseJoinControl.ResultType result, PvpRoomDetailInfo? info)
		{
			resultType = result;
			detailInfo = info;
		});
		yield return new WaitWhile(() => resultType == DefenseJoinControl.ResultType.None);
		if (resultType == DefenseJoinControl.ResultType.JoinRoom)
		{
			PvpRoomDetailInfo value = detailInfo.Value;
			StartCoroutine(JoinRoomTask(value.room_uid));
		}
		else if (resultType == DefenseJoinControl.ResultType.Cancel)
		{
			joinControl.DestroyWindow();
			StartCoroutine(TopWindowTask(null));
		}
	}

	/// <summary>
	/// Only Close leads back to the top window; other results end the task.
	/// </summary>
	private IEnumerator RankingWindowTask()
	{
		DefenseRankingControl.ResultType resultType = DefenseRankingControl.ResultType.None;
		rankingControl.Init(delegate(DefenseRankingControl.ResultType result)
		{
			resultType = result;
		}, npcElement);
		yield return new WaitWhile(() => resultType == DefenseRankingControl.ResultType.None);
		if (resultType == DefenseRankingControl.ResultType.Close)
		{
			StartCoroutine(TopWindowTask(null));
		}
	}

	/// <summary>
	/// After the stamina window reports any result, inventory, garage and defense status are always
	/// reloaded, even when nothing was charged, and only then is resultAction called with the
	/// window's result.
	/// </summary>
	private IEnumerator StaminaWindowTask(Action<DefenseStaminaControl.ResultType> resultAction)
	{
		DefenseStaminaControl.ResultType resultType = DefenseStaminaControl.ResultType.None;
		staminaControl.Init(delegate(DefenseStaminaControl.ResultType result)
		{
			resultType = result;
		}, itemList, defenseStatusPacket);
		yield return new WaitWhile(() => resultType == DefenseStaminaControl.ResultType.None);
		CommonUtilBase.CreateConnectDialog();
		List<Coroutine> tasks = new List<Coroutine>();
		InventoryListResponsePacket.Bag[] bagItems = null;
		InventoryListResponsePacket.Bag[] garageItems = null;
		DefenseStatusGetResponse defenseStatus = null;
		tasks.Add(CommonApi.GetInventoryItemListStart(delegate(InventoryListResponsePacket items)
		{
			bagItems = items.inBag;
		}));
		tasks.Add(CommonApi.ListupGarageStart(delegate(InventoryListResponsePacket.Bag[] items, int _capacity)
		{
			garageItems = items;
		}));
		tasks.Add(CommonApi.DefenseStatusGetStart(delegate(DefenseStatusGetResponse defStatus)
		{
			defenseStatus = defStatus;
		}));
		for (int i = 0; i < tasks.Count; i++)
		{
			yield return tasks[i];
		}
		defenseStatusPacket = defenseStatus;
		// Clear and AddRange refill the existing list instead of replacing it with a new one.
		itemList.Clear();
		itemList.AddRange(bagItems);
		itemList.AddRange(garageItems);
		CommonUtilBase.DeleteConnectDialog();
		if (resultAction != null)
		{
			resultAction(resultType);
		}
	}

	/// <summary>
	/// Checks stamina against freshly fetched status: at zero or below it opens the stamina window,
	/// retrying the whole task on Charged and otherwise resuming the create window. After a
	/// successful creation, the reserve number from the room list is used as the room uid for
	/// entering the map.
	/// </summary>
	private IEnumerator CreateRoomTask(RoomSetting setting)
	{
		MapApiResult mapResult = MapApiResult.Failed;
		long room_uid = 0L;
		DefenseStatusGetResponse defenseStatus = null;
		yield return CommonApi.DefenseStatusGetStart(delegate(DefenseStatusGetResponse defStatus)
		{
			defenseStatus = defStatus;
		});
		defenseStatusPacket = defenseStatus;
		if (defenseStatus.stamina <= 0)
		{
			StartCoroutine(StaminaWindowTask(delegate(DefenseStaminaControl.ResultType res)
			{
				if (res == DefenseStaminaControl.ResultType.Charged)
				{
					StartCoroutine(CreateRoomTask(setting));
				}
				else
				{
					createControl.Continue();
					StartCoroutine(CreateWindowWaitTask());
				}
			}));
			yield break;
		}
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.DefenseMakeRoomStart(delegate(ServerApiResult server, MapApiResult map)
		{
			mapResult = map;
		}, 0, setting.recruitMemberNum + 1, setting.element.limit_time_sec, startWaitTime, string.Empty, setting.hasPassword ? setting.password : string.Empty, setting.element.id, setting.levelMin, setting.levelMax, setting.reincarnationMin, setting.reincarnationMax);
		if (mapResult == MapApiResult.Success)
		{
			// The room list is queried only after a successful creation, because its reserve value
			// is taken as the new room's uid.
			yield return CommonApi.DefenseListRoomStart(delegate(long reserve, PvpRoomInfo[] rooms)
			{
				room_uid = reserve;
			}, 0);
		}
		CommonUtilBase.DeleteConnectDialog();
		if (mapResult == MapApiResult.Success)
		{
			CommonApi.PvpEnterMap(room_uid);
			yield break;
		}
		// Result 53 gets a different message pair from every other failure; both paths then reopen
		// the create window for another try.
		if (mapResult != (MapApiResult)53)
		{
			OkWindowExec errorWindow = OkWindowExec.Create((Action<bool>)null, StringTable.GetStringTable((StringTable.TableData)5641), StringTable.GetStringTable((StringTable.TableData)5648));
			while (errorWindow)
			{
				yield return null;
			}
		}
		else
		{
			OkWindowExec fullWindow = OkWindowExec.Create((Action<bool>)null, StringTable.GetStringTable((StringTable.TableData)5642), StringTable.GetStringTable((StringTable.TableData)5649));
			while (fullWindow)
			{
				yield return null;
			}
		}
		createControl.Continue();
		StartCoroutine(CreateWindowWaitTask());
	}

	/// <summary>
	/// Follows the same stamina and retry pattern as CreateRoomTask, but instead of creating a room
	/// it reserves a place in an existing one before entering its map.
	/// </summary>
	private IEnumerator JoinRoomTask(long room_uid)
	{
		ServerApiResult result = ServerApiResult.Error;
		DefenseStatusGetResponse defenseStatus = null;
		yield return CommonApi.DefenseStatusGetStart(delegate(DefenseStatusGetResponse defStatus)
		{
			defenseStatus = defStatus;
		});
		defenseStatusPacket = defenseStatus;
		if (defenseStatus.stamina <= 0)
		{
			StartCoroutine(StaminaWindowTask(delegate(DefenseStaminaControl.ResultType res)
			{
				if (res == DefenseStaminaControl.ResultType.Charged)
				{
					StartCoroutine(JoinRoomTask(room_uid));
				}
				else
				{
					joinControl.Continue();
					StartCoroutine(JoinWindowWaitTask());
				}
			}));
			yield break;
		}
		CommonUtilBase.CreateConnectDialog();
		PvpRoomDetailInfo? detailInfo = null;
		yield return CommonApi.PvpGetRoomDetailStart(delegate(PvpRoomDetailInfo? info)
		{
			detailInfo = info;
		}, room_uid);
		if (detailInfo.HasValue)
		{
			PvpRoomDetailInfo detail = detailInfo.Value;
			// Reserving needs an unfinished room whose duration plus wait time is more than 10;
			// for example 6 + 4 = 10 is refused, 6 + 5 = 11 is tried. When this is skipped or no
			// detail came back, result stays Error and the join error is shown.
			if (!detail.finished && 10 < detail.duration_sec + detail.waitTime_sec)
			{
				yield return CommonApi.PvpReserveStart(delegate(ServerApiResult res)
				{
					result = res;
				}, room_uid);
			}
		}
		CommonUtilBase.DeleteConnectDialog();
		if (result == ServerApiResult.Success)
		{
			CommonApi.PvpEnterMap(room_uid);
			yield break;
		}
		OkWindowExec okWindow = OkWindowExec.Create((Action<bool>)null, StringTable.GetStringTable((StringTable.TableData)5644), StringTable.GetStringTable((StringTable.TableData)5650));
		while (okWindow)
		{
			yield return null;
		}
		joinControl.Continue();
		StartCoroutine(JoinWindowWaitTask());
	}

	/// <summary>
	/// Only missions flagged for constant display are listed, one name per line, with must-type
	/// missions in the first string and the others in the second. Returns false without calling
	/// stringDest when no mission array is found for the id.
	/// </summary>
	public static bool CreateMissionString(Action<string, string> stringDest, int defenseId)
	{
		DefenseMissionElement[] missions = GlobalResources.GLOBAL_RESOURCES.defenseMissionData.findArrayFromDefenseID(defenseId);
		if (missions == null)
		{
			return false;
		}
		StringBuilder mustMissions = new StringBuilder();
		StringBuilder otherMissions = new StringBuilder();
		for (int i = 0; i < missions.Length; i++)
		{
			DefenseMissionElement defenseMissionElement = missions[i];
			if (defenseMissionElement.isAlwaysDispType)
			{
				if (defenseMissionElement.isMustMissionType)
				{
					mustMissions.Append("").AppendLine(defenseMissionElement.name);
				}
				else
				{
					otherMissions.Append("").AppendLine(defenseMissionElement.name);
				}
			}
		}
		stringDest(mustMissions.ToString(), otherMissions.ToString());
		return true;
	}

	/// <summary>
	/// Collects a message for each unmet condition and always calls notEnoughTextDest, with an
	/// empty string when all conditions pass. The level range is inclusive, so with 10 to 20 a
	/// level of 20 passes and 21 fails. Reincarnation limits are not checked here.
	/// </summary>
	public static bool CheckRoomJoinable(Action<string> notEnoughTextDest, RoomSetting setting, List<InventoryListResponsePacket.Bag> itemList, ChrStatResponsePacket charaStatus, bool isJoin)
	{
		bool result = true;
		short inBaseLv = charaStatus.inBaseLv;
		int inReincarnationCount = charaStatus.inReincarnationCount;
		StringBuilder stringBuilder = new StringBuilder();
		if (inBaseLv < setting.levelMin || setting.levelMax < inBaseLv)
		{
			stringBuilder.Append(StringTable.GetStringTable((StringTable.TableData)5629)).Append("\n").AppendFormat(StringTable.GetStringTable((StringTable.TableData)5654), setting.levelMin, setting.levelMax);
			stringBuilder.AppendLine();
			result = false;
		}
		// The key item is required only when one is set and either consume_type is nonzero or the
		// check is for joining.
		if (setting.element.key_item != 0 && (setting.element.consume_type != 0 || isJoin))
		{
			// A matching item that is locked does not count as owned.
			int keyItemIdx = itemList.FindIndex((InventoryListResponsePacket.Bag item) => item.itemNo == setting.element.key_item && !item.locked);
			if (keyItemIdx < 0)
			{
				ItemElement keyItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(setting.element.key_item);
				stringBuilder.Append(StringTable.GetStringTable((StringTable.TableData)5631)).Append("\n").AppendLine(keyItem.jpName);
				result = false;
			}
		}
		notEnoughTextDest(stringBuilder.ToString());
		return result;
	}

	/// <summary>
	/// Produces three lines in order: the password state, the level range and the recruit count.
	/// </summary>
	public static string CreateRoomSettingStr(RoomSetting setting)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (setting.hasPassword)
		{
			stringBuilder.Append(StringTable.GetStringTable((StringTable.TableData)5635)).Append("\n").AppendLine(StringTable.GetStringTable((StringTable.TableData)5675));
		}
		else
		{
			stringBuilder.Append(StringTable.GetStringTable((StringTable.TableData)5635)).Append("\n").AppendLine(StringTable.GetStringTable((StringTable.TableData)5676));
		}
		stringBuilder.Append(StringTable.GetStringTable((StringTable.TableData)5629)).Append("\n").AppendFormat(StringTable.GetStringTable((StringTable.TableData)5654), setting.levelMin, setting.levelMax);
		stringBuilder.AppendLine();
		stringBuilder.Append(StringTable.GetStringTable((StringTable.TableData)5630)).Append("\n").AppendFormat(StringTable.GetStringTable((StringTable.TableData)5655), setting.recruitMemberNum);
		stringBuilder.AppendLine();
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Keeps the elements of the category that are locale-permitted, whose start and end dates both
	/// include the chosen time, and whose shop number the NPC contains. Returns null when the
	/// category lookup gives null; an empty array means nothing matched.
	/// </summary>
	public static DefenseElement[] FindDispDefenseData(DefenseElement.Category category, Week week, NPCElement npcElement)
	{
		DefenseElement[] defenses = GlobalResources.GLOBAL_RESOURCES.defenseData.findArray((byte)category);
		if (defenses == null)
		{
			return null;
		}
		DateTime serverTime = SceneManager.serverTimeManager.SeverTime;
		if (week == Week.Last)
		{
			// With Last, an element that ended three days ago still passes the range check,
			// because the comparison time lies seven days back.
			serverTime = serverTime.AddDays(-7.0);
		}
		return Array.FindAll(defenses, delegate(DefenseElement element)
		{
			if (!element.isPermitLocale)
			{
				return false;
			}
			return (!(serverTime < element.start_date) && !(serverTime > element.end_date) && npcElement.ContainShopNo(element.shop_no)) ? true : false;
		});
	}
}
