/*
 * Handles the user raid reception flow and its notification bookkeeping. A coroutine fetches raid
 * info, shows a yes/no window whose text is refetched every 10 seconds, and sends an accept
 * request only if the player answers yes. A return point (field, position, yaw) is saved to
 * PlayerPrefs under keys suffixed with the player number; SaveReceptionBackInfo must run before
 * leaving so that ChangeMapUserRaidReception can move the player back there. The start, clear and
 * fail notification flags are kept per player and raid uid, either in PlayerPrefs keys or in a
 * static list, chosen again on each call by a const flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユーザ討伐処理ユーティリティクラス
/// </summary>
public sealed class UserRaidUtil
{
	/// <summary>
	/// 新方式のユーザ討伐報告を使っているかどうか
	/// </summary>
	public static bool IsEnableNewUserRaidNotify()
	{
		int value = 0;
		// The const is re-read on every call, so each notification method below picks its storage
		// at the moment it runs; int.Parse throws if the first value is not numeric.
		ConstElement new_user_raid_element = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.USE_NEW_USER_RAID_NOTIFY);
		if (new_user_raid_element != null)
		{
			value = int.Parse(new_user_raid_element.value[0]);
		}
		// Any value above zero selects the new method, not only 1, and negative values fall back
		// to the old one.
		return value > 0; // 0なら旧方式、1なら新方式
	}

	/// <summary>
	/// ボス受付クリック
	/// </summary>
	public static System.Collections.IEnumerator UserRaidPortalExec(Action<bool> _dst, int raid_uid)
	{
		// Stays false on a "no" answer and becomes true only when the accept call reports
		// USER_RAID_SUCCESS.
		bool _ret = false;
		// Filled by the callback passed to the next call, which this coroutine yields on before
		// building the window text.
		UserRaidInfoResponsePacket response = null;
		// 受付内容を確認しにいく
		yield return CommonApi.UserRaidGetInfoStart(delegate (UserRaidInfoResponsePacket res) { response = res; }, raid_uid);
		// 確認用の画面をだす
		bool yes = false;
		// The callback records the answer, and the loop below polls until the window object is
		// destroyed, which makes the Unity object test false.
		YesNoWindowWithFrame ynw = YesNoWindowWithFrame.Create(delegate (bool in_res) { yes = in_res; });
		ynw.SetUserRaidInfoLayout();
		ynw.SetButtonLabel(StringTable.GetStringTable(StringTable.TableData.ST_11), StringTable.GetStringTable(StringTable.TableData.ST_12));
		ynw.SetMsgLabel(StringTable.GetStringTable(StringTable.TableData.ST_4301), StringTable.GetStringTable(StringTable.TableData.ST_4304), GetUserRaidInfoString(response), string.Empty);
		// Frame time is summed, and once it passes 10 seconds (about 600 frames at 60 fps) the
		// info is fetched again and the message text replaced.
		float refreshTimer = 0.0f;
		while (ynw)
		{
			refreshTimer += Time.deltaTime;
			if (refreshTimer > 10.0f)
			{
				// 受付内容を更新する
				refreshTimer = 0.0f;
				yield return CommonApi.UserRaidGetInfoStart(delegate (UserRaidInfoResponsePacket res)
				{
					ynw.SetMsgLabel(StringTable.GetStringTable(StringTable.TableData.ST_4301), StringTable.GetStringTable(StringTable.TableData.ST_4304), GetUserRaidInfoString(res), string.Empty);
				}, raid_uid);
			}
			// Waits one frame per loop pass so the window can be answered.
			yield return null;
		}
		if (yes)
		{
			// 通信
			CommonUtilBase.CreateConnectDialog();
			// The connect dialog is shown only for the duration of the accept request and removed
			// once it returns.
			yield return CommonApi.UserRaidAcceptStart(delegate (UserRaidAcceptResponsePacket res) { _ret = res.result == ServerApiResult.USER_RAID_SUCCESS; }, raid_uid);
			CommonUtilBase.DeleteConnectDialog();
		}
		// Reports the outcome only after the window has closed and any accept request has
		// finished.
		_dst(_ret);
	} // UserRaidPortalExec()

	/// <summary>
	/// Joins six pieces: formatted reception index, boss name (with prefix) or empty, a label,
	/// remaining HP percent, a suffix, and minutes left; e.g. restHpRate 0.456 gives 45, and 90.9
	/// minutes gives 90, both truncated.
	/// </summary>
	private static string GetUserRaidInfoString(UserRaidInfoResponsePacket response)
	{
		// When the boss number has no entry in monster data, the name segment is left empty.
		Monster monster = GlobalResources.GLOBAL_RESOURCES.monsterData.find((int)response.bossMobNo);
		return string.Format("{0}{1}{2}{3}{4}{5}",
							 string.Format(StringTable.GetStringTable(StringTable.TableData.ST_4296), response.receptionIndex),
							 (monster != null) ? StringTable.GetStringTable(StringTable.TableData.ST_27) + monster.monster_jname : string.Empty,
							 StringTable.GetStringTable(StringTable.TableData.ST_4305),
							 (int)(response.restHpRate * 100.0f),
							 StringTable.GetStringTable(StringTable.TableData.ST_285),
							 string.Format(StringTable.GetStringTable(StringTable.TableData.ST_2037), (int)response.restTime.TotalMinutes));
	}

	/// <summary>
	/// 現在の状態を保存する(PlayerPrefsを使用)
	/// 自分のルームから移動させる場合は必ず使用すること
	/// </summary>
	public static void SaveReceptionBackInfo()
	{
		// Keys carry the player number so each player on the device keeps its own return point;
		// only the yaw of the rotation is stored.
		Vector3 pos = PlayerController.inst.transform.position;
		PlayerPrefs.SetInt("UserRaid_ReceptionBack_FieldNo" + NetManager.inst.mainPlayer.playerNo, NetManager.inst.channelFieldNo);
		PlayerPrefs.SetFloat("UserRaid_ReceptionBack_Position_X" + NetManager.inst.mainPlayer.playerNo, pos.x);
		PlayerPrefs.SetFloat("UserRaid_ReceptionBack_Position_Y" + NetManager.inst.mainPlayer.playerNo, pos.y);
		PlayerPrefs.SetFloat("UserRaid_ReceptionBack_Position_Z" + NetManager.inst.mainPlayer.playerNo, pos.z);
		PlayerPrefs.SetFloat("UserRaid_ReceptionBack_Rotation" + NetManager.inst.mainPlayer.playerNo, PlayerController.inst.transform.rotation.eulerAngles.y);
	} // SaveReceptionBackInfo()

	/// <summary>
	/// ユーザ討伐受付マップに移動する
	/// </summary>
	public static void ChangeMapUserRaidReception()
	{
		// With null room info, isUserRaidMap is false, so this overload only moves the player when
		// already on a reception map.
		ChangeMapUserRaidReception(null);
	}

	/// <summary>
	/// ユーザ討伐受付マップに移動する
	/// </summary>
	/// <param name="roomDetailInfo">現在いる部屋の詳細情報</param>
	public static void ChangeMapUserRaidReception(PvpRoomDetailInfo? roomDetailInfo)
	{
		// 受付マップかユーザ討伐のルーム以外からは何もしない
		if (isUserRaidReceptionMap() || isUserRaidMap(roomDetailInfo))
		{
			// A field number that was never saved reads as -1.
			int field_no = 0;
			Vector3 pos = new Vector3(0, 0, 0);
			float rotation = 0.0f;

			// 元の場所に戻る
			field_no = PlayerPrefs.GetInt("UserRaid_ReceptionBack_FieldNo" + NetManager.inst.mainPlayer.playerNo, -1);
			// Coordinates and yaw that were never saved read as 0.
			pos.x = PlayerPrefs.GetFloat("UserRaid_ReceptionBack_Position_X" + NetManager.inst.mainPlayer.playerNo, 0.0f);
			pos.y = PlayerPrefs.GetFloat("UserRaid_ReceptionBack_Position_Y" + NetManager.inst.mainPlayer.playerNo, 0.0f);
			pos.z = PlayerPrefs.GetFloat("UserRaid_ReceptionBack_Position_Z" + NetManager.inst.mainPlayer.playerNo, 0.0f);
			rotation = PlayerPrefs.GetFloat("UserRaid_ReceptionBack_Rotation" + NetManager.inst.mainPlayer.playerNo, 0.0f);

			// When field data has no entry for the saved number, the saved position is ignored and
			// only the home field number is sent.
			if (GlobalResources.GLOBAL_RESOURCES.fieldData.find(field_no) == null)
			{
				// 存在しないフィールドの場合はホームに飛ばす
				GameCommandApi.RequestCommand(EventCommandScript.COMMAND_CHANGE_MAP, new object[] { NetManager.inst.homeFieldNo });
				return;
			}

			// The five-value form restores the saved field, position and yaw together.
			GameCommandApi.RequestCommand(EventCommandScript.COMMAND_CHANGE_MAP, new object[] { field_no, pos.x, pos.y, pos.z, rotation });
		}
	} // ChangeMapUserRaidReception()

	/// <summary>
	/// ユーザ討伐受付マップにいるかどうか
	/// </summary>
	public static bool isUserRaidReceptionMap()
	{
		// Reception maps form an inclusive range from the base field number to base plus max; e.g.
		// base 500 and max 3 accept fields 500 to 503.
		ConstElement user_raid_major_field = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.USER_RAID_RECEPTION_FIELD_NO);
		ConstElement user_raid_max_num = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.USER_RAID_MAX_NUM);
		if (user_raid_major_field != null)
		{
			int field_no = NetManager.inst.channelFieldNo;
			int user_raid_major_field_no = int.Parse(user_raid_major_field.value[0]);
			int user_raid_max_num_ = 0;
			// Without the max const, the range shrinks to the base field alone; without the base
			// const, the method returns false.
			if (user_raid_max_num != null)
			{
				user_raid_max_num_ = int.Parse(user_raid_max_num.value[0]);
			}
			if (field_no >= user_raid_major_field_no)
			{
				if (field_no <= user_raid_major_field_no + user_raid_max_num_)
				{
					return true;
				}
			}
		}
		return false;
	} // isUserRaidReceptionMap()

	/// <summary>
	/// ユーザ討伐の権利が当たった部屋にいるかどうか
	/// </summary>
	public static bool isUserRaidMap(PvpRoomDetailInfo? roomDetailInfo)
	{
		// A null argument returns false before .Value is touched.
		return (roomDetailInfo != null) && (roomDetailInfo.Value.roomMode == PvpRoomMode.UserRaid);
	}

	/// <summary>
	/// ユーザ討伐部屋の総数を保存する(旧方式のみ)
	/// </summary>
	public static void SaveUserRaidTotalNum(int _num)
	{
		// Only the old method records a total; it keeps the highest count seen, which
		// UserRaidNotifyClear uses as its loop bound.
		if (IsEnableNewUserRaidNotify())
		{
			return;
		}
		int save_ = PlayerPrefs.GetInt("UserRaid_CheckTotalNum");
		if (save_ < _num)
		{
			PlayerPrefs.SetInt("UserRaid_CheckTotalNum", _num);
		}
	}

	/// <summary>
	/// ユーザ討伐部屋開始通知の情報があるかどうか
	/// </summary>
	public static bool isExistUserRaidStartKey(int _player_no, int _raid_uid)
	{
		// In the new method, all three isExist checks look at the same record, so one stored flag
		// makes all three report true.
		if (IsEnableNewUserRaidNotify())
		{
			return (FindNotifyInfo(_player_no, _raid_uid) != null);
		}
		return PlayerPrefs.HasKey("user_RaidStart" + _player_no + "_" + _raid_uid);
	}

	/// <summary>
	/// ユーザ討伐部屋開始通知済みかどうかを設定する
	/// </summary>
	public static void SetIntUserRaidStart(int _player_no, int _raid_uid, int _num)
	{
		// AddNotifyInfo treats only 1 as notified.
		if (IsEnableNewUserRaidNotify())
		{
			AddNotifyInfo(_player_no, _raid_uid, _num, RaidNotifyInfo.NotifyType.Start);
			return;
		}
		PlayerPrefs.SetInt("user_RaidStart" + _player_no + "_" + _raid_uid, _num);
	}


	/// <summary>
	/// ユーザ討伐通知が必要かどうか
	/// </summary>
	public static bool isUserRaidStartNotify(int _player_no, int _raid_uid)
	{
		// Under both methods, a raid with no stored record or key counts as still needing notice,
		// since a missing PlayerPrefs key reads as 0.
		if (IsEnableNewUserRaidNotify())
		{
			RaidNotifyInfo info = FindNotifyInfo(_player_no, _raid_uid);
			if (info != null)
			{
				return !info.notify_start;
			}
			return true;
		}
		// Any nonzero stored value counts as already notified.
		return (PlayerPrefs.GetInt("user_RaidStart" + _player_no + "_" + _raid_uid) == 0);
	}

	/// <summary>
	/// ユーザ討伐クリア通知の情報があるかどうか
	/// </summary>
	public static bool isExistUserRaidClearKey(int _player_no, int _raid_uid)
	{
		if (IsEnableNewUserRaidNotify())
		{
			return (FindNotifyInfo(_player_no, _raid_uid) != null);
		}
		return PlayerPrefs.HasKey("user_RaidClear" + _player_no + "_" + _raid_uid);
	}

	/// <summary>
	/// ユーザ討伐クリア通知済みかどうかを設定する
	/// </summary>
	public static void SetIntUserRaidClear(int _player_no, int _raid_uid, int _num)
	{
		if (IsEnableNewUserRaidNotify())
		{
			AddNotifyInfo(_player_no, _raid_uid, _num, RaidNotifyInfo.NotifyType.Clear);
			return;
		}
		PlayerPrefs.SetInt("user_RaidClear" + _player_no + "_" + _raid_uid, _num);
	}

	/// <summary>
	/// ユーザ討伐通知が必要かどうか
	/// </summary>
	public static bool isUserRaidClearNotify(int _player_no, int _raid_uid)
	{
		// Same lookup as the start check, but it reads the clear flag.
		if (IsEnableNewUserRaidNotify())
		{
			RaidNotifyInfo info = FindNotifyInfo(_player_no, _raid_uid);
			if (info != null)
			{
				return !info.notify_clear;
			}
			return true;
		}
		return (PlayerPrefs.GetInt("user_RaidClear" + _player_no + "_" + _raid_uid) == 0);
	}

	/// <summary>
	/// ユーザ討伐失敗通知の情報があるかどうか
	/// </summary>
	public static bool isExistUserRaidFailKey(int _player_no, int _raid_uid)
	{
		if (IsEnableNewUserRaidNotify())
		{
			return (FindNotifyInfo(_player_no, _raid_uid) != null);
		}
		return PlayerPrefs.HasKey("user_RaidFail" + _player_no + "_" + _raid_uid);
	}

	/// <summary>
	/// ユーザ討伐失敗通知済みかどうかを設定する
	/// </summary>
	public static void SetIntUserRaidFail(int _player_no, int _raid_uid, int _num)
	{
		if (IsEnableNewUserRaidNotify())
		{
			AddNotifyInfo(_player_no, _raid_uid, _num, RaidNotifyInfo.NotifyType.Fail);
			return;
		}
		PlayerPrefs.SetInt("user_RaidFail" + _player_no + "_" + _raid_uid, _num);
	}

	/// <summary>
	/// ユーザ討伐通知が必要かどうか
	/// </summary>
	public static bool isUserRaidFailNotify(int _player_no, int _raid_uid)
	{
		// Same lookup as the start check, but it reads the fail flag.
		if (IsEnableNewUserRaidNotify())
		{
			RaidNotifyInfo info = FindNotifyInfo(_player_no, _raid_uid);
			if (info != null)
			{
				return !info.notify_fail;
			}
			return true;
		}
		return (PlayerPrefs.GetInt("user_RaidFail" + _player_no + "_" + _raid_uid) == 0);
	}

	/// <summary>
	/// 不要なユーザ討伐の通知情報を削除する
	/// </summary>
	public static void UserRaidNotifyClear(int _player_no)
	{
		// The new method drops every record for the player; the old method instead resets flags to
		// 0 for raid uids 1 to the saved total, e.g. 1, 2 and 3 when the total is 3.
		if (IsEnableNewUserRaidNotify())
		{
			if (notifyList != null)
			{
				notifyList.RemoveAll(info => info.player_no == _player_no);
			}
			return;
		}
		int save_ = PlayerPrefs.GetInt("UserRaid_CheckTotalNum");
		for (int i = 1; i <= save_; i++)
		{
			if (isExistUserRaidClearKey(_player_no, i))
			{
				// Writing 0 keeps the key, so the isExist checks stay true while the isNotify
				// checks return true again.
				SetIntUserRaidClear(_player_no, i, 0);
			}
			if (isExistUserRaidFailKey(_player_no, i))
			{
				SetIntUserRaidFail(_player_no, i, 0);
			}
			if (isExistUserRaidStartKey(_player_no, i))
			{
				SetIntUserRaidStart(_player_no, i, 0);
			}
		}
	}

	/// <summary>
	/// Shared by all callers for the life of the process; the shown code never writes it to
	/// PlayerPrefs.
	/// </summary>
	static List<RaidNotifyInfo> notifyList = new List<RaidNotifyInfo>();

	// ユーザ討伐通知の情報
	private class RaidNotifyInfo
	{
		/// <summary>
		/// 通知の種類
		/// </summary>
		public enum NotifyType
		{
			Start, // 開始
			Clear, // クリア
			Fail, // 失敗
		}
		public int player_no; // 誰の通知か
		public int raid_uid; // 部屋
		public bool notify_start; // 開始通知を行ったかどうか
		public bool notify_clear; // クリア通知を行ったかどうか
		public bool notify_fail; // 失敗通知を行ったかどうか

		/// <summary>
		/// The flags start false, so a new record means no notice has been given yet.
		/// </summary>
		public RaidNotifyInfo(int player_no, int raid_uid)
		{
			this.player_no = player_no;
			this.raid_uid = raid_uid;
		}
		public override string ToString()
		{
			// Joins the fields with underscores, e.g. 7_12_True_False_False.
			return string.Format("{0}_{1}_{2}_{3}_{4}", player_no, raid_uid, notify_start, notify_clear, notify_fail);
		}
	}
	/// <summary>
	/// Returns null whenever the new method is off, so old-method callers never see list records.
	/// </summary>
	private static RaidNotifyInfo FindNotifyInfo(int _player_no, int _raid_uid)
	{
		RaidNotifyInfo info = null; // 見つからなかったらnull
		if (IsEnableNewUserRaidNotify())
		{
			if (notifyList != null)
			{
				int index = notifyList.FindIndex(item => item.player_no == _player_no && item.raid_uid == _raid_uid);
				if (index >= 0)
				{
					info = notifyList[index];
				}
			}
		}
		return info;
	}
	private static void AddNotifyInfo(int _player_no, int _raid_uid, int _num, RaidNotifyInfo.NotifyType _type)
	{
		// Only 1 becomes true; 0, 2 and any other value become false.
		bool value = _num == 1; // 旧方式と合わせるためint型をbool型に変換
		if (IsEnableNewUserRaidNotify())
		{
			// Updating the matching record in place keeps one record per player and raid pair and
			// leaves its other flags unchanged.
			int index = notifyList.FindIndex(item => item.player_no == _player_no && item.raid_uid == _raid_uid);
			if (index >= 0)
			{
				if (_type == RaidNotifyInfo.NotifyType.Start)
				{
					notifyList[index].notify_start = value;
				}
				else if (_type == RaidNotifyInfo.NotifyType.Clear)
				{
					notifyList[index].notify_clear = value;
				}
				else if (_type == RaidNotifyInfo.NotifyType.Fail)
				{
					notifyList[index].notify_fail = value;
				}
			}
			else
			{
				// A new record gets only the given flag; the other two stay false.
				RaidNotifyInfo info = new RaidNotifyInfo(_player_no, _raid_uid);
				if (_type == RaidNotifyInfo.NotifyType.Start)
				{
					info.notify_start = value;
				}
				else if (_type == RaidNotifyInfo.NotifyType.Clear)
				{
					info.notify_clear = value;
				}
				else if (_type == RaidNotifyInfo.NotifyType.Fail)
				{
					info.notify_fail = value;
				}
				notifyList.Add(info);
			}
		}
	}
} // UserRaidUtil
