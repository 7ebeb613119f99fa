/*
 * Keeps the player's achievement list, grouped by category, and drives the achievement window and
 * its menu icon. ListUpdate builds the list by combining the static achievement definitions with
 * the server's status and clear records, and GetAchievementInfoList only returns data after it has
 * run. Awake must run first, because it creates the shared collections and sets the static m_inst
 * that ListUpdate itself goes through. Friend and guild member counts are loaded by separate
 * coroutines and are null until then or after Reset and AllDelete. achiveMessageWindow waits for
 * any hair salon UI to close, rebuilds the list, then opens the category menu at the given
 * achievement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
	public class AchievementInfo
	{
		/// <summary>
		/// status and clearInfo stay null when the server sent no record for this achievement, and
		/// isClear is set only when clearInfo is found.
		/// </summary>
		public AchieveStatus? status;
		public AchievementElement element;
		public AchieveClearInfo? clearInfo;
		public bool isClear;
	}

	public enum Result
	{
		Close,
		Update,
		Back
	}

	[HideInInspector]
	public List<string> newCategoryList;

	public static AchievementManager m_inst;

	/// <summary>
	/// After ListUpdate, only categories with at least one visible achievement remain as keys.
	/// </summary>
	private CompactDictionary<string, List<AchievementInfo>> AchievementInfoList;

	/// <summary>
	/// Null means not loaded yet, so callers can tell an unknown count from a real zero.
	/// </summary>
	private int? FriendCount = null;

	private int? GuildMemberCount = null;

	/// <summary>
	/// Set through isGetItrem and used once by AllDelete, which schedules a quest progress check
	/// and then clears it.
	/// </summary>
	private bool _isGetItem = false;

	public bool isGetItrem
	{
		set
		{
			_isGetItem = value;
		}
	}

	public int? GetFriendCount()
	{
		return FriendCount;
	}

	public int? GetGuildMemberCount()
	{
		return GuildMemberCount;
	}

	/// <summary>
	/// Returns null both before ListUpdate has run and when a category had no visible achievements
	/// and was removed.
	/// </summary>
	public List<AchievementInfo> GetAchievementInfoList(string categoryName)
	{
		if (AchievementInfoList.ContainsKey(categoryName))
		{
			return AchievementInfoList[categoryName];
		}
		return null;
	}

	public void AchievementInfoListReset()
	{
		AchievementInfoList.Clear();
	}

	private void Awake()
	{
		m_inst = this;
		newCategoryList = new List<string>();
		AchievementInfoList = new CompactDictionary<string, List<AchievementInfo>>();
	}

	public IEnumerator GetFriendList(Action<bool> loadEnd)
	{
		// When logged out, the count is set to 0 and loadEnd is called without any request.
		if (NetManager.inst.isLogin)
		{
			yield return CommonApi.ListingFriend(delegate(FriendInfo[] info)
			{
				FriendCount = info.Length;
				loadEnd(obj: true);
			}, request_login: false);
		}
		else
		{
			FriendCount = 0;
			loadEnd(obj: true);
		}
	}

	public IEnumerator GetGuildInfo(Action<bool> loadEnd)
	{
		// A guild count is requested only with a non-empty guild name and a login, otherwise it is
		// 0.
		if (PlayerController.inst.guildName != string.Empty && NetManager.inst.isLogin)
		{
			yield return CommonApi.GetGuildInfoStart(delegate(GuildInfo info, GuildMemberInfo[] memInfo)
			{
				GuildMemberCount = memInfo.Length;
				loadEnd(obj: true);
			});
		}
		else
		{
			GuildMemberCount = 0;
			loadEnd(obj: true);
		}
	}

	public void Reset()
	{
		newCategoryList.Clear();
		AchievementInfoListReset();
		MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.Achieve);
		FriendCount = null;
		GuildMemberCount = null;
	}

	public void AllDelete()
	{
		UIManager.MainUIVisible = true;
		SceneManager.invalidGamePlay = false;
		AchievementInfoListReset();
		FriendCount = null;
		GuildMemberCount = null;
		// Unlike Reset, the icon is kept while newCategoryList still has entries.
		if (newCategoryList.Count <= 0)
		{
			MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.Achieve);
		}
		if (_isGetItem)
		{
			SceneManager.questProgressManager.ReservationQuestProgressCheck(0f);
			_isGetItem = false;
		}
	}

	public IEnumerator AchieveBookMarkCreate(float waitTime)
	{
		// The icon is added only when CDgnController exists, PvController does not, and the server
		// is neither a WvW nor a sport server.
		if (PvController.m_inst != null || CDgnController.m_inst == null)
		{
			yield break;
		}
		if (ServerInfo.currentServerInfo != null && GameConstants.IsWvWServer(ServerInfo.currentServerInfo.worldNo))
		{
			yield break;
		}
		if (ServerInfo.currentServerInfo != null && GameConstants.IsSportServer(ServerInfo.currentServerInfo.worldNo))
		{
			yield break;
		}
		yield return new WaitForSeconds(waitTime);
		MenuIconExec.AddIcon(MenuIconDatas.IconKind.Achieve);
	}

	public void AchieveBuffCreate(AchievementElement ele)
	{
		// An empty buff string means the achievement gives no buff.
		if (!(ele.buff == string.Empty))
		{
			// Buff text is "kind value minutes", for example "HP 10 30": buffParams[1] fills the chat
			// text and buffParams[2] gives 30 * 60 = 1800 seconds.
			string[] buffParams = ele.buff.Split(' ');
			string message = string.Empty;
			// Freelance leaves the target at NONE but still applies the timed buff.
			BuffIconElement.Target target = BuffIconElement.Target.NONE;
			string buffKind = buffParams[0];
			if (buffKind == "Freelance")
			{
				message = string.Format(StringTable.GetStringTable(StringTable.TableData.COMMON_20100_ACHIEVEMENT_TEXT2000), buffParams[1]);
			}
			else if (buffKind == "HP")
			{
				message = string.Format(StringTable.GetStringTable(StringTable.TableData.COMMON_20100_ACHIEVEMENT_TEXT2001), buffParams[1]);
				target = BuffIconElement.Target.HP;
			}
			else if (buffKind == "ReviveTime")
			{
				message = string.Format(StringTable.GetStringTable(StringTable.TableData.COMMON_20100_ACHIEVEMENT_TEXT2002), buffParams[1]);
				target = BuffIconElement.Target.REVIVE_TIME;
			}
			Chat.AddMessage(string.Empty, message, ChatType.SYSTEM);
			PlayerController.inst.SetLoginBornusBuf((float)(int.Parse(buffParams[2]) * 60), effCreate: true, target);
		}
	}

	public IEnumerator ListUpdate()
	{
		CommonUtilBase.CreateConnectDialog();
		// The list is cleared so the category keys below can be added again from scratch.
		m_inst.AchievementInfoListReset();
		// Empty defaults keep the matching loops valid if a callback does not assign a result.
		AchieveStatus[] aInfos = new AchieveStatus[0];
		yield return CommonApi.AchieveGetStatusListStart(delegate(AchieveStatus[] dst)
		{
			aInfos = dst;
		});
		AchieveClearInfo[] clearAchives = new AchieveClearInfo[0];
		yield return CommonApi.AchieveGetClearInfoListStart(delegate(AchieveClearInfo[] dst)
		{
			clearAchives = dst;
		});
		// Local time is used if the server time callback does not assign one.
		DateTime serverTime = DateTime.Now;
		yield return CommonApi.GetServerTimeOnLocale(delegate(DateTime t)
		{
			serverTime = t;
		});
		string[] categoryNames = GlobalResources.GLOBAL_RESOURCES.achievementData.AllCategoryNames;
		foreach (string category in categoryNames)
		{
			AchievementInfoList.Add(category, new List<AchievementInfo>());
		}
		AchievementElement[] iArray = GlobalResources.GLOBAL_RESOURCES.achievementData.elements;
		foreach (AchievementElement ele in iArray)
		{
			AchievementInfo achievementInfo = new AchievementInfo();
			achievementInfo.element = ele;
			// The first status with a matching achive_no wins, and the same holds for clear
			// records below.
			foreach (AchieveStatus ai in aInfos)
			{
				if (ai.achive_no == ele.achive_no)
				{
					achievementInfo.status = ai;
					break;
				}
			}
			for (int j = 0; j < clearAchives.Length; j++)
			{
				AchieveClearInfo clr = clearAchives[j];
				if (clr.achive_no == ele.achive_no)
				{
					achievementInfo.clearInfo = clr;
					achievementInfo.isClear = true;
					break;
				}
			}
			// hide 1 means shown only once cleared, and hide 2 means never shown.
			if (achievementInfo.element.hide == 1 && !achievementInfo.isClear)
			{
				continue;
			}
			if (achievementInfo.element.hide == 2)
			{
				continue;
			}
			if (!achievementInfo.element.isPermitLocale)
			{
				continue;
			}
			// Outside its period, an achievement stays listed only if it is cleared and its reward
			// is not yet gained, for example cleared with gained false.
			if (!ele.isDuringPeriod(serverTime))
			{
				if (!achievementInfo.isClear || !achievementInfo.clearInfo.HasValue)
				{
					continue;
				}
				AchieveClearInfo value = achievementInfo.clearInfo.Value;
				if (value.gained)
				{
					continue;
				}
			}
			AchievementInfoList[ele.categoryName].Add(achievementInfo);
		}
		// Empty categories are collected first and removed afterwards so the dictionary is not
		// changed while it is enumerated.
		List<string> emptyCategories = new List<string>();
		foreach (KeyValuePair<string, List<AchievementInfo>> entry in AchievementInfoList.GetEnumerable())
		{
			if (entry.Value.Count <= 0)
			{
				emptyCategories.Add(entry.Key);
			}
		}
		foreach (string category in emptyCategories)
		{
			AchievementInfoList.Remove(category);
		}
		CommonUtilBase.DeleteConnectDialog();
	}

	public Coroutine AchiveMessageWindow(int achieveNo)
	{
		return StartCoroutine(achiveMessageWindow(achieveNo));
	}

	private IEnumerator achiveMessageWindow(int achieveNo)
	{
		if (HairSalonManager.Instance != null)
		{
			yield return StartCoroutine(HairSalonManager.Instance.Close());
		}
		// Waits frame by frame until the salon instance is gone, even after Close returns.
		while (HairSalonManager.Instance != null)
		{
			yield return null;
		}
		UIManager.MainUIVisible = false;
		AchievementElement ele = GlobalResources.GLOBAL_RESOURCES.achievementData.find(achieveNo);
		// Opening an achievement's category removes it from the new category list.
		newCategoryList.Remove(ele.categoryName);
		yield return ListUpdate();
		List<AchievementInfo> infoList = GetAchievementInfoList(ele.categoryName);
		// info is null when ListUpdate filtered this achievement out or dropped its whole
		// category.
		AchievementManager.AchievementInfo info = (infoList == null) ? null : infoList.Find((AchievementManager.AchievementInfo candidate) => candidate.element.achive_no == ele.achive_no);
		AchievementCategoryMenu cMenu = AchievementCategoryMenu.Create();
		// The category menu opens even when info is null, but the specific achievement is only
		// selected when it was found.
		AchievementResult result = cMenu.SelectExec(ele.categoryName);
		if (info == null)
		{
			yield break;
		}
		AchievementCategory category = result.SelectExec(info);
		category.WillCloseAll = true;
	}
}
