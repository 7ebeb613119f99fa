/*
 * Shows one achievement's detail panel: its title, description, a progress line, a composed reward
 * text and a button to claim the reward. Create instantiates the panel prefab and passes the
 * callback and achievement to SetInfo, which fills the labels, decides whether the claim button
 * stays active and builds the focus navigation. Clicking the claim button runs GetRewardTask,
 * which asks the server for the reward. On success, dismissing the confirmation window updates
 * shortcuts and closes the panel with RewardOk; on failure the panel is hidden behind an error
 * window and shown again when that window is dismissed. Every call to Close reports a result to
 * the callback stored by SetInfo and then destroys the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementCategory : UiPanelControl
{
	/// <summary>
	/// Placed between the current and target values by GetValue, giving progress text such as
	/// "3/10".
	/// </summary>
	private const string ProgressSeparator = "/";
	private const string RewardHeading = "";
	private const string RewardTail = "";
	/// <summary>
	/// SendMessage name that SetInfo sends, with the argument true, to the object the focus
	/// component has just selected.
	/// </summary>
	private const string FocusMessageName = "OnHover";

	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_RewardButtonLabel;
	[SerializeField]
	private UILabel m_BackButtonLabel;
	[SerializeField]
	private UILabel m_ContentTextLabel;
	[SerializeField]
	private UILabel m_ProgressTextLabel;
	[SerializeField]
	private UILabel m_RewardTextLabel;
	[SerializeField]
	private UILabel m_ProgressLabel;
	[SerializeField]
	private UILabel m_RewardLabel;
	[SerializeField]
	private GameObject m_RewardButtonObj;
	[SerializeField]
	private ItemDescPanel m_DescPanel;
	/// <summary>
	/// Achievement shown by this panel. SetInfo assigns it, and every later method reads it, so
	/// SetInfo must run before any click is handled.
	/// </summary>
	private AchievementManager.AchievementInfo m_SelectInfo;
	/// <summary>
	/// Callback stored by SetInfo and invoked by Close just before the panel is destroyed.
	/// </summary>
	private Action<GameConstants.WindowResult> m_Result;
	/// <summary>
	/// Built by SetFocus; SetInfo selects the claim button through it.
	/// </summary>
	private UIFocusableComponent m_FocusCom;
	private bool m_WillCloseAll;

	/// <summary>
	/// When set, Close reports WindowResult.None instead of the result it was given, whatever that
	/// result was.
	/// </summary>
	public bool WillCloseAll
	{
		get
		{
			return this.m_WillCloseAll;
		}
		set
		{
			this.m_WillCloseAll = value;
		}
	}

	/// <summary>
	/// The prefab is looked up by the name "UIPanelAchievementCategory". On an active prefab Unity
	/// runs Awake during instantiation, so the fixed captions are in place before SetInfo fills in
	/// the per-achievement text.
	/// </summary>
	public static AchievementCategory Create(Action<GameConstants.WindowResult> res, AchievementManager.AchievementInfo in_info)
	{
		AchievementCategory category = CommonApiBase.CreateUi("UIPanelAchievementCategory", string.Empty).GetComponent<AchievementCategory>();
		category.SetInfo(res, in_info);
		return category;
	}

	/// <summary>
	/// Fills only the fixed captions from the string table; everything that depends on the
	/// achievement is written later by SetInfo.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.m_ContentTextLabel.text = StringTable.GetStringTable((StringTable.TableData)0x40A);
		this.m_ProgressTextLabel.text = StringTable.GetStringTable((StringTable.TableData)0x40B);
		this.m_RewardButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)0x40D);
		this.m_BackButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)0x40E);
		this.m_RewardTextLabel.text = StringTable.GetStringTable((StringTable.TableData)0x40C);
	}

	public void SetInfo(Action<GameConstants.WindowResult> res, AchievementManager.AchievementInfo in_info)
	{
		this.m_Result = res;
		this.m_SelectInfo = in_info;
		this.m_TitleLabel.text = this.m_SelectInfo.element.name;
		this.m_DescPanel.DescText = this.m_SelectInfo.element.description;
		// A cleared achievement shows target/target. Otherwise the current value is status.value_a
		// when a status exists, or 0 when it does not; GetValue may still replace that value for
		// kinds that read live player data.
		this.m_ProgressLabel.text = ((!this.m_SelectInfo.isClear) ? (((this.m_SelectInfo.status == null) ? this.GetValue(this.m_SelectInfo.element, 0L, false) : this.GetValue(this.m_SelectInfo.element, this.m_SelectInfo.status.Value.value_a, false))) : this.GetValue(this.m_SelectInfo.element, 0L, true));
		// Builds the reward text in a fixed order: money, experience, reward_jexp, shop coins,
		// gacha tickets, items, then an optional Beach resource. For example, money 500 and exp 20
		// give the formatted money with its suffix, then "/20", then the exp suffix.
		string rewardText = string.Empty;
		if (this.m_SelectInfo.element.reward_money > 0)
		{
			rewardText = rewardText + CommonUtil.GetTextOfMoneyAmount(this.m_SelectInfo.element.reward_money, false) + StringTable.GetStringTable((StringTable.TableData)0x95f);
		}
		if (this.m_SelectInfo.element.reward_exp > 0)
		{
			// Experience is joined to an earlier money part with a slash. It takes the same
			// suffix when it is the first entry.
			if (rewardText != string.Empty)
			{
				string[] expParts = new string[] { "/", this.m_SelectInfo.element.reward_exp.ToString(), StringTable.GetStringTable((StringTable.TableData)0x405) };
				rewardText = rewardText + string.Concat(expParts);
			}
			else
			{
				rewardText = rewardText + string.Concat(this.m_SelectInfo.element.reward_exp, StringTable.GetStringTable((StringTable.TableData)0x405));
			}
		}
		if (this.m_SelectInfo.element.reward_jexp > 0)
		{
			if (rewardText != string.Empty)
			{
				string[] jobExpParts = new string[] { "/", this.m_SelectInfo.element.reward_jexp.ToString(), StringTable.GetStringTable((StringTable.TableData)0x91c) };
				rewardText = rewardText + string.Concat(jobExpParts);
			}
			else
			{
				rewardText = rewardText + string.Concat(this.m_SelectInfo.element.reward_jexp, StringTable.GetStringTable((StringTable.TableData)0x91c));
			}
		}
		// Shop coins start on a new line when earlier currency text exists, and after
		// RewardHeading otherwise.
		if (this.m_SelectInfo.element.reward_shop_coin > 0)
		{
			if (string.IsNullOrEmpty(rewardText))
			{
				rewardText = rewardText + RewardHeading;
			}
			else
			{
				rewardText = rewardText + "\n";
			}
			rewardText = rewardText + string.Format(StringTable.GetStringTable((StringTable.TableData)0x401), this.m_SelectInfo.element.reward_shop_coin);
		}
		// Gacha tickets follow the previous text directly, with no separator.
		if (this.m_SelectInfo.element.reward_gacha_ticket > 0)
		{
			rewardText = rewardText + string.Format(StringTable.GetStringTable((StringTable.TableData)0x402), this.m_SelectInfo.element.reward_gacha_ticket);
		}
		rewardText = rewardText + RewardTail;
		// A line break separates the currency part from the item list only when some currency text
		// was written.
		if (rewardText != string.Empty)
		{
			rewardText = rewardText + "\n";
		}
		// Slots whose item_no is 0 or less are skipped. Each other slot adds the item's jpName,
		// "×", the count and a string-table suffix.
		for (int i = 0; i < this.m_SelectInfo.element.rewardItems.Length; i++)
		{
			if (this.m_SelectInfo.element.rewardItems[i].item_no > 0)
			{
				ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.m_SelectInfo.element.rewardItems[i].item_no);
				string descText = rewardText;
				object[] itemParts = new object[] { descText, element.jpName, "×", this.m_SelectInfo.element.rewardItems[i].item_num, StringTable.GetStringTable((StringTable.TableData)0x7a6) };
				rewardText = string.Concat(itemParts);
			}
		}
		// Which of the two closing strings is used depends on whether anything has been written so
		// far.
		if (rewardText != string.Empty)
		{
			rewardText = rewardText + StringTable.GetStringTable((StringTable.TableData)0x206e);
		}
		else
		{
			rewardText = rewardText + StringTable.GetStringTable((StringTable.TableData)0x206d);
		}
		AchievementElement.EtcRewardType etcRewardType = this.m_SelectInfo.element.etcRewardType;
		// The Beach reward is appended only when its time-limit resource is found; it gets no
		// separator before it.
		if (etcRewardType == AchievementElement.EtcRewardType.Beach)
		{
			int etcRewardId = this.m_SelectInfo.element.etcRewardId;
			TimeLimitResourceElement element2 = GlobalResources.GLOBAL_RESOURCES.timeLimitResourceData.find(etcRewardId);
			if (element2 != null)
			{
				string textOfMoneyAmount = rewardText;
				rewardText = string.Concat(new object[] { textOfMoneyAmount, element2.name, "×", this.m_SelectInfo.element.etcRewardCount });
			}
		}
		this.m_RewardLabel.text = rewardText;
		// The claim button is turned off unless the achievement is cleared, has clear info and
		// that info is not yet gained. Even then it is hidden on WvW and sport servers. When there
		// is no current server info, the button is left in its prefab state.
		if (this.m_SelectInfo.isClear && this.m_SelectInfo.clearInfo.HasValue && !this.m_SelectInfo.clearInfo.Value.gained)
		{
			if (ServerInfo.currentServerInfo != null)
			{
				if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.worldNo))
				{
					this.m_RewardButtonObj.SetActive(false);
				}
				else if (GameConstants.IsSportServer(ServerInfo.currentServerInfo.worldNo))
				{
					this.m_RewardButtonObj.SetActive(false);
				}
			}
		}
		else
		{
			this.m_RewardButtonObj.SetActive(false);
		}
		// SetFocus must run before the selection below, because it creates m_FocusCom. When the
		// button is active it becomes the initial selection; otherwise the focus component keeps
		// its own default.
		this.SetFocus();
		if (this.m_RewardButtonObj.activeSelf)
		{
			this.m_FocusCom.SelectObject(this.m_RewardButtonObj, false);
			this.m_FocusCom.selectedObject.SendMessage(FocusMessageName, true, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Returns a string-table heading followed by "current/target". The target is read from
	/// in_ele.value[0] or value[1], depending on the kind, and isClear replaces the current value
	/// with the target. For example, QuestClear with value 3 and value[0] "10" gives "3/10", and
	/// once cleared it gives "10/10". Some kinds ignore value and read live data instead: the
	/// player's level, the player's money or the party size.
	/// </summary>
	private string GetValue(AchievementElement in_ele, long value, bool isClear)
	{
		string progressText = string.Empty;
		AchieveType kind = (AchieveType) in_ele.kind;
		switch (kind)
		{
		case AchieveType.ReachANewPlayerRank:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1039);
			progressText = progressText + (!isClear ? value + ProgressSeparator + in_ele.value[0] : in_ele.value[0] + ProgressSeparator + in_ele.value[0]);
			break;

		case AchieveType.FurnishingItemRoom:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1039);
			progressText = progressText + (!isClear ? value + ProgressSeparator + in_ele.value[1] : in_ele.value[1] + ProgressSeparator + in_ele.value[1]);
			break;

		case AchieveType.FurnishingItemField:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1040);
			// Pass/fail kind: shown as a fixed "0/1" or "1/1".
			progressText = progressText + (!isClear ? 0 + ProgressSeparator + 1 : 1 + ProgressSeparator + 1);
			break;

		case AchieveType.AcquireEventRank:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1042);
			progressText = progressText + (!isClear ? value + ProgressSeparator + in_ele.value[0] : in_ele.value[0] + ProgressSeparator + in_ele.value[0]);
			break;

		case AchieveType.ReachLevelOfPlayer:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)0x416);
			// The current value is the player's live level, not the value argument.
			progressText = progressText + (!isClear ? PlayerController.inst.playerStatus.level + ProgressSeparator + in_ele.value[0] : in_ele.value[0] + ProgressSeparator + in_ele.value[0]);
			break;

		case AchieveType.AcquireCollectRank:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1043);
			progressText = progressText + (!isClear ? value + ProgressSeparator + in_ele.value[1] : in_ele.value[1] + ProgressSeparator + in_ele.value[1]);
			break;

		case AchieveType.HasMoney:
		{
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1044);
			// The target amount is parsed from value[0] and falls back to 0 when parsing fails.
			// Both amounts go through the money formatter and share one suffix, so player money
			// 250 against "1000" shows the formatted 250, "/", then the formatted 1000 with the
			// suffix.
			int money = 0;
			if (!int.TryParse(in_ele.value[0], out money))
			{
				money = 0;
			}
			progressText = progressText + (!isClear ? CommonUtil.GetTextOfMoneyAmount(PlayerController.inst.playerStatus.money, false) + ProgressSeparator + CommonUtil.GetTextOfMoneyAmount(money, false) + StringTable.GetStringTable((StringTable.TableData)0x95f) : CommonUtil.GetTextOfMoneyAmount(money, false) + ProgressSeparator + CommonUtil.GetTextOfMoneyAmount(money, false) + StringTable.GetStringTable((StringTable.TableData)0x95f));
			break;
		}

		case AchieveType.DefeatTheEnemyOnMap:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1039);
			progressText = progressText + (!isClear ? value + ProgressSeparator + in_ele.value[1] : in_ele.value[1] + ProgressSeparator + in_ele.value[1]);
			break;

		case AchieveType.PlayTimeOfPlayer:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1045);
			progressText = progressText + (!isClear ? value + ProgressSeparator + in_ele.value[0] : in_ele.value[0] + ProgressSeparator + in_ele.value[0]);
			break;

		case AchieveType.PlayTimeOfBattle:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1046);
			progressText = progressText + (!isClear ? value + ProgressSeparator + in_ele.value[0] : in_ele.value[0] + ProgressSeparator + in_ele.value[0]);
			break;

		case AchieveType.QuestClear:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1047);
			progressText = progressText + (!isClear ? value + ProgressSeparator + in_ele.value[0] : in_ele.value[0] + ProgressSeparator + in_ele.value[0]);
			break;

		case AchieveType.GotTheDesignatedItemOnMap:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1045);
			progressText = progressText + (!isClear ? value + ProgressSeparator + in_ele.value[1] : in_ele.value[1] + ProgressSeparator + in_ele.value[1]);
			break;

		case AchieveType.UseTheItem:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1041);
			progressText = progressText + (!isClear ? value + ProgressSeparator + in_ele.value[1] : in_ele.value[1] + ProgressSeparator + in_ele.value[1]);
			break;

		case AchieveType.MyFriendCheck:
			// When the friend count is not loaded yet, a placeholder is returned and a coroutine
			// fetches the friend list. Its callback writes straight into m_ProgressLabel, which
			// overwrites the placeholder once loading ends, so this branch assumes the result is
			// shown in that label.
			if (!isClear && !AchievementManager.m_inst.GetFriendCount().HasValue)
			{
				base.StartCoroutine(AchievementManager.m_inst.GetFriendList(loadEnd => this.m_ProgressLabel.text = AchievementManager.m_inst.GetFriendCount() + ProgressSeparator + in_ele.value[0]));
				progressText = StringTable.GetStringTable((StringTable.TableData)1141);
				break;
			}
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1048);
			progressText = progressText + (!isClear ? AchievementManager.m_inst.GetFriendCount() + ProgressSeparator + in_ele.value[0] : in_ele.value[0] + ProgressSeparator + in_ele.value[0]);
			break;

		// Same deferred loading as the friend case, using the guild member count.
		case AchieveType.MyGuildCheck:
			if (!isClear && !AchievementManager.m_inst.GetGuildMemberCount().HasValue)
			{
				base.StartCoroutine(AchievementManager.m_inst.GetGuildInfo(loadEnd => this.m_ProgressLabel.text = AchievementManager.m_inst.GetGuildMemberCount() + ProgressSeparator + in_ele.value[0]));
				progressText = StringTable.GetStringTable((StringTable.TableData)1141);
				break;
			}
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1049);
			progressText = progressText + (!isClear ? AchievementManager.m_inst.GetGuildMemberCount() + ProgressSeparator + in_ele.value[0] : in_ele.value[0] + ProgressSeparator + in_ele.value[0]);
			break;

		case AchieveType.MyPartyCheck:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1050);
			// The current value is the live number of entries in the party member array.
			progressText = progressText + (!isClear ? PartyManager.inst.memberInfoS.Length + ProgressSeparator + in_ele.value[0] : in_ele.value[0] + ProgressSeparator + in_ele.value[0]);
			break;

		case AchieveType.CostTheConsumptionCoin:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1058);
			progressText = progressText + (!isClear ? value + ProgressSeparator + in_ele.value[0] : in_ele.value[0] + ProgressSeparator + in_ele.value[0]);
			break;

		case AchieveType.AcquireAdventureRank:
		case AchieveType.RegularVisit:
		case AchieveType.IsTitleOwned:
		case AchieveType.EquipedTitle:
		// The listed kinds and any unknown kind are treated as pass/fail, shown as "0/1" or "1/1".
		default:
			progressText = progressText + StringTable.GetStringTable((StringTable.TableData)1041);
			progressText = progressText + (!isClear ? 0 + ProgressSeparator + 1 : 1 + ProgressSeparator + 1);
			break;
		}
		return progressText;
	}

	/// <summary>
	/// Shows the connect dialog only for the server call. Afterwards the whole panel is
	/// deactivated, so the result window is shown on its own.
	/// </summary>
	private IEnumerator GetRewardTask()
	{
		AchieveGainResponsePacket res = null;
		CommonUtilBase.CreateConnectDialog();
		// The callback stores the response; the coroutine resumes only after AchieveGainStart's
		// enumerator has finished.
		yield return CommonApi.AchieveGainStart(dst => res = dst, this.m_SelectInfo.element.achive_no);
		CommonUtilBase.DeleteConnectDialog();
		CommonUtilBase.SetActiveRecursively(base.gameObject, false);
		ServerApiResult result = res.result;
		string tex1 = string.Empty;
		string tex2 = string.Empty;
		if (res.result == ServerApiResult.Success)
		{
			// The heading depends on whether the reward went to the Box inventory. The reward text
			// already on the panel is reused as the body.
			tex2 = ((res.GainInventoryType == InventoryType.Box) ? StringTable.GetStringTable((StringTable.TableData)1057) : StringTable.GetStringTable((StringTable.TableData)1018)) + "\n" + this.m_RewardLabel.text;
			OkWindowExec.Create(a_res =>
			{
				this.ShortcutCheck(this.m_SelectInfo.element.rewardItems);
				AchievementManager.m_inst.isGetItrem = true;
				this.Close(GameConstants.WindowResult.RewardOk);
			}, StringTable.GetStringTable((StringTable.TableData)1051), tex2);
			// Ends here so that the failure handling below runs only for non-success results.
			yield break;
		}
		bool actFlg = false;
		switch (result)
		{
		// These failures list the reward item names under the message and use the plain OK window.
		case ServerApiResult.AchieveNotClear:
		case ServerApiResult.AchieveBoxFull:
			actFlg = true;
			tex1 = StringTable.GetStringTable((StringTable.TableData)1051);
			tex2 = StringTable.GetStringTable((StringTable.TableData)1055) + "\n" + this.GetRewardItemName();
			break;

		case ServerApiResult.AchieveNoGainResource:
			actFlg = true;
			tex1 = StringTable.GetStringTable((StringTable.TableData)1051);
			tex2 = StringTable.GetStringTable((StringTable.TableData)1053) + "\n" + this.GetRewardItemName();
			break;

		// Shows the total reward weight from CalcRewardItemWeight and uses the scrolling window,
		// because actFlg stays false.
		case ServerApiResult.AchieveInvalidParameter:
			tex1 = StringTable.GetStringTable((StringTable.TableData)1051);
			tex2 = string.Concat(new object[] { StringTable.GetStringTable((StringTable.TableData)1054), "\n", StringTable.GetStringTable((StringTable.TableData)2842), this.CalcRewardItemWeight() });
			break;

		default:
			tex1 = StringTable.GetStringTable((StringTable.TableData)1051);
			tex2 = StringTable.GetStringTable((StringTable.TableData)1056);
			break;
		}
		if (actFlg)
		{
			// Both window kinds reactivate the hidden panel when dismissed, so the player can try
			// to claim again or go back.
			OkWindowExec.Create(a_res => CommonUtilBase.SetActiveRecursively(base.gameObject, true), tex1, tex2);
		}
		else
		{
			OkWindowExec.CreateLabelScrollMenu(a_res => CommonUtilBase.SetActiveRecursively(base.gameObject, true), tex1, tex2);
		}
	}

	/// <summary>
	/// Lists the items the same way SetInfo does. The suffix is left off only for the last array
	/// slot, so when that slot is empty the last item listed still ends with the suffix.
	/// </summary>
	private string GetRewardItemName()
	{
		string itemNames = string.Empty;
		for (int i = 0; i < this.m_SelectInfo.element.rewardItems.Length; i++)
		{
			if (this.m_SelectInfo.element.rewardItems[i].item_no > 0)
			{
				ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.m_SelectInfo.element.rewardItems[i].item_no);
				string descText = itemNames;
				object[] itemParts = new object[] { descText, element.jpName, "×", this.m_SelectInfo.element.rewardItems[i].item_num, (i != this.m_SelectInfo.element.rewardItems.Length - 1) ? StringTable.GetStringTable((StringTable.TableData)0x7a6) : string.Empty };
				itemNames = string.Concat(itemParts);
			}
		}
		return itemNames;
	}

	/// <summary>
	/// Adds weight × count for each non-empty slot and casts to short at every step. For example,
	/// weights 5 and 2 with counts 3 and 4 give 15 + 8 = 23.
	/// </summary>
	private short CalcRewardItemWeight()
	{
		short totalWeight = 0;
		for (int i = 0; i < this.m_SelectInfo.element.rewardItems.Length; i++)
		{
			if (this.m_SelectInfo.element.rewardItems[i].item_no > 0)
			{
				ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.m_SelectInfo.element.rewardItems[i].item_no);
				totalWeight = (short) (totalWeight + (element.weight * this.m_SelectInfo.element.rewardItems[i].item_num));
			}
		}
		return totalWeight;
	}

	/// <summary>
	/// Runs only when the first slot holds an item. Each non-empty slot is registered with the
	/// quest info panel, whose label is refreshed each time. All collected item numbers then go to
	/// the shortcut manager in a single call.
	/// </summary>
	private void ShortcutCheck(AchievementElement.RewardItemInfo[] inItemReward)
	{
		List<int> autoKeys = new List<int>();
		if (inItemReward[0].item_no > 0)
		{
			for (int i = 0; i < inItemReward.Length; i++)
			{
				AchievementElement.RewardItemInfo info = inItemReward[i];
				if (info.item_no > 0)
				{
					autoKeys.Add(info.item_no);
					QuestInfoPanelManager.Instance.SetTargetItemInfo(info.item_no, (int) info.item_num);
					QuestInfoPanelManager.Instance.UpdateLabelText();
				}
			}
			ShortCutManager.m_inst.itemShortCutUpdate(autoKeys.ToArray());
		}
	}

	public override void OnChildClick(GameObject component)
	{
		// Runs as a coroutine so that the reward flow can wait on the server.
		base.StartCoroutine(this.OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		string compName = component.name;
		// The click is routed by the GameObject name; any other name does nothing.
		switch (compName)
		{
		case "GetSingleButton":
			yield return this.GetRewardTask();
			break;

		case "BackButton":
			this.Close(GameConstants.WindowResult.Close);
			break;
		}
	}

	public override void OnBackKey()
	{
		this.Close(GameConstants.WindowResult.Close);
	}

	/// <summary>
	/// The callback runs before DestroyImmediate, so it can still read this panel. Nothing should
	/// touch the panel after this call returns.
	/// </summary>
	private void Close(GameConstants.WindowResult windowResult)
	{
		if (this.m_WillCloseAll)
		{
			windowResult = GameConstants.WindowResult.None;
		}
		this.m_Result(windowResult);
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}

	/// <summary>
	/// Left and right moves are disabled, so navigation follows the list order. The cancel button
	/// maps to the back button's parent object, the same object that clicks on "BackButton" come
	/// from.
	/// </summary>
	private void SetFocus()
	{
		this.m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.DEFAULT, base.gameObject);
		this.m_FocusCom.disableDefaultLRMove = true;
		this.m_FocusCom.SetCancelButtonChange(this.m_BackButtonLabel.transform.parent.gameObject);
	}

	/// <summary>
	/// The order is the description panel's objects, then the claim button, then the back button.
	/// The claim button is included even when it is inactive.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> collection = new List<GameObject>();
		collection.AddRange(this.m_DescPanel.GetFocusObjList());
		collection.Add(this.m_RewardButtonObj);
		collection.Add(this.m_BackButtonLabel.transform.parent.gameObject);
		return collection;
	}
}
