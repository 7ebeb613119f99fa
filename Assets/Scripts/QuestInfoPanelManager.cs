/*
 * Shows the player's tracked quest in a panel that expands and collapses with a scale tween and an
 * optional rotation tween. The SetQuestData coroutine accepts a quest, asks for confirmation when
 * a different quest is already tracked, builds a kind-specific IQuestInfoPanel and then expands
 * the panel. Progress calls (SetTarget*Info, UpdateTargetInfo) write into that panel object, and
 * UpdateLabelText redraws its lines only while the state is Open. eState drives clicks and the
 * clear sequence, with tween finish handlers continuing each step. The tracked quest id is stored
 * in PlayerPrefs per character, so LoadQuestID should run before SaveQuestID writes anything
 * meaningful.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class QuestInfoPanelManager : UiPanelControl
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened panel becomes the shared instance.
	/// </summary>
	public static QuestInfoPanelManager Instance;

	protected enum eState : byte
	{
		Loading,
		Select,
		Open,
		Close,
		Clear
	}

	public static readonly string FIRST_DISP_KEY;

	/// <summary>
	/// Set to 3 in the static constructor. Mob targets use indexes 0 to TARGET_MAX-1 in the panel's
	/// target table, and item targets are shifted by TARGET_MAX, so item slot 0 is index 3.
	/// </summary>
	public static readonly byte TARGET_MAX;

	public static readonly string CLEAR_COLOR;

	public static readonly string NORMAL_COLOR;

	private static readonly string QUEST_COLOR;

	private readonly string QUEST_SAVE_KEY = Module.gwl<string>(1645185589u);

	/// <summary>
	/// Both values are in back-panel scale units. One line plus padding is 40, and three lines plus
	/// padding is 80.
	/// </summary>
	private readonly int ONE_LINE = 20;

	private readonly int OFFSET = 20;

	/// <summary>
	/// -1 means no quest is tracked; SuspendQuest restores this value.
	/// </summary>
	private int m_iQuestId = -1;

	private int m_iCharacterID = -1;

	[SerializeField]
	private GameObject m_goBackPanel;

	[SerializeField]
	private GameObject m_goOpenClose;

	[SerializeField]
	private UILabel m_ulQuestInfo;

	private string m_sQuestName = string.Empty;

	/// <summary>
	/// Captured once in Awake, so tweens only ever change the height.
	/// </summary>
	private float m_fWidth;

	private float m_fHeight;

	protected eState m_eState;

	private IQuestInfoPanel m_qipQuestInfo;

	private TweenScale m_tsAnimation;

	private TweenRotation m_trAnimation;

	/// <summary>
	/// Holds the target item id for each slot, or -1 when the slot is empty. UpdateTargetInfo and
	/// the two-argument SetTargetItemInfo match inventory against it.
	/// </summary>
	private int[] m_qtiTargetItemId = new int[TARGET_MAX];

	private DateTime m_updateTargetInfoTime;

	public IQuestInfoPanel CurrentQuestInfo => m_qipQuestInfo;

	public new int QuestID => m_iQuestId;

	/// <summary>
	/// Setting true is honoured only when isCanQuestInfoVisible allows it; the label, background
	/// and toggle button always share one visibility.
	/// </summary>
	public new virtual bool Visible
	{
		set
		{
			bool visible;
			if (value)
			{
				visible = isCanQuestInfoVisible;
			}
			else
			{
				visible = false;
			}
			value = visible;
			m_ulQuestInfo.enabled = value;
			m_goBackPanel.SetActive(value);
			m_goOpenClose.SetActive(value);
		}
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so the panel stays hidden until that key
	/// holds a non-zero value.
	/// </summary>
	protected bool isCanQuestInfoVisibleSetting => QuestID > 0 && CommonApi.LoadQuestInfoDispEnbale() && PlayerPrefs.GetInt(FIRST_DISP_KEY) != 0;

	/// <summary>
	/// The control-pad checks apply only when a control pad exists. Any single blocking condition,
	/// such as the listed server type, controllers or room editors, hides the panel.
	/// </summary>
	protected bool isCanQuestInfoVisibleField => !((UIManager.playerControlPad != null && (!UIManager.playerControlPad.Visible || (bool)NicoEventMenuManager.m_instance || MyRoomEdit.MyRoomEditManager.GetInstance().IsMyRoom(SceneManager.netManager.channelFieldNo))) || GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo) || (MenuIconManagerBase.inst != null && !MenuIconManagerBase.inst.IsIconEnable) || (bool)GameSystem.inst.dungenController || (bool)GameSystem.inst.battleRoyaleEventController || (bool)GameSystem.inst.asfGuildBattleEventController || GuildRoomEdit.GuildRoomEditManager.GetInstance().edit_manager != null);

	protected bool isCanQuestInfoVisible => isCanQuestInfoVisibleField && isCanQuestInfoVisibleSetting;

	/// <summary>
	/// Starts hidden and sized for one line. The collider gets size (0.3, 1, 1) and center (0.15,
	/// -0.5, 0), so it extends right and down from the panel's pivot.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		Visible = false;
		m_updateTargetInfoTime = DateTime.Now;
		m_fWidth = m_goBackPanel.transform.localScale.x;
		m_fHeight = ONE_LINE + OFFSET;
		m_tsAnimation = m_goBackPanel.GetComponent<TweenScale>();
		m_tsAnimation.to = new Vector3(m_fWidth, m_fHeight);
		m_trAnimation = m_goOpenClose.GetComponent<TweenRotation>();
		BoxCollider boxCollider = m_goBackPanel.GetComponent<BoxCollider>();
		if (boxCollider != null)
		{
			boxCollider.size = new Vector3(0.3f, 1f, 1f);
			boxCollider.center = new Vector3(boxCollider.size.x / 2f, (0f - boxCollider.size.y) / 2f, 0f);
		}
	}

	/// <summary>
	/// Runs the coroutine with an empty callback, so the caller cannot tell whether the player
	/// accepted.
	/// </summary>
	public void SetQuestData(QuestElement _qe, QuestAcceptInfo? _qai, InventoryListResponsePacket.Bag[] _bag = null, EquipListResponsePacket _equip = null, int[] _achieve = null)
	{
		StartCoroutine(SetQuestData(delegate
		{
		}, _qe, _qai, _bag, _equip, _achieve));
	}

	/// <summary>
	/// A null quest resets the panel to Select. A quest whose accept info is disabled shows the
	/// Select text and clears the item slots but keeps m_iQuestId. Otherwise the quest replaces the
	/// current one and the panel expands.
	/// </summary>
	public IEnumerator SetQuestData(Action<bool> act, QuestElement _qe, QuestAcceptInfo? _qai, InventoryListResponsePacket.Bag[] _bag = null, EquipListResponsePacket _equip = null, int[] _achieve = null)
	{
		if (_qe == null)
		{
			m_eState = eState.Select;
			ClearLabelText(m_eState);
			AnimationOpenClose(_rotate: true);
			SuspendQuest();
			yield break;
		}
		if (_qai.HasValue && !_qai.Value.isEnableQuest)
		{
			ClearLabelText(eState.Select);
			ClearTargetInfo();
			yield break;
		}
		if (!_qe.isAccountQuest)
		{
			Visible = true;
		}
		// Gives the number of characters that fit on a line. For example, lineWidth 300 at x scale
		// 10 gives 28, so names of 28 or more characters are cut to 26.
		int maxLength = m_ulQuestInfo.lineWidth / (int)m_ulQuestInfo.transform.localScale.x - 2;
		// Confirmation is needed only when another quest is tracked. Declining reports false and
		// leaves every field unchanged.
		if (m_iQuestId >= 0 && m_iQuestId != _qe.quest_id)
		{
			bool isOverwrite = false;
			string questName = null;
			if (_qe.quest_name.Length >= maxLength)
			{
				questName = Module.gwo<string>(1593679323u) + QUEST_COLOR + _qe.quest_name.Substring(0, maxLength - 2) + Module.gwp<string>(1543933335u);
			}
			else
			{
				questName = Module.gwn<string>(4051541777u) + QUEST_COLOR + _qe.quest_name;
			}
			yield return CommonApiBase.YesNoDialogTask(delegate(bool result)
			{
				isOverwrite = result;
			}, StringTable.GetStringTable((StringTable.TableData)2866), string.Format(StringTable.GetStringTable((StringTable.TableData)2870), questName), StringTable.GetStringTable((StringTable.TableData)11), StringTable.GetStringTable((StringTable.TableData)12), true, null, null, UIWidget.Pivot.Center, true, true);
			if (!isOverwrite)
			{
				act(false);
				yield break;
			}
		}
		m_iQuestId = _qe.quest_id;
		// Target ids of 0 or less become -1, so the item-matching loops skip those slots.
		m_qtiTargetItemId[0] = ((_qe.targetItem1.id > 0) ? _qe.targetItem1.id : (-1));
		m_qtiTargetItemId[1] = ((_qe.targetItem2.id > 0) ? _qe.targetItem2.id : (-1));
		m_qtiTargetItemId[2] = ((_qe.targetItem3.id > 0) ? _qe.targetItem3.id : (-1));
		// Without a rotation tween, a fixed table string is shown instead of the quest name.
		if ((bool)m_trAnimation)
		{
			if (_qe.quest_name.Length >= maxLength)
			{
				m_sQuestName = Module.gwp<string>(1244689386u) + QUEST_COLOR + _qe.quest_name.Substring(0, maxLength - 2) + Module.gwn<string>(1988419400u);
			}
			else
			{
				m_sQuestName = Module.gwn<string>(4051541777u) + QUEST_COLOR + _qe.quest_name;
			}
		}
		else
		{
			m_sQuestName = Module.gwp<string>(1244689386u) + StringTable.GetStringTable((StringTable.TableData)2873);
		}
		// The state is set to Close here so that the ClickBack call below switches it to Open and
		// plays the expand tween.
		m_eState = eState.Close;
		ClearLabelText(m_eState);
		QuestElement.QUEST_KIND questKind = (QuestElement.QUEST_KIND)_qe.quest_kind;
		int[] achieve = null;
		switch (questKind)
		{
		case QuestElement.QUEST_KIND.DEFEAT:
			m_qipQuestInfo = new DefeatQuestInfoPanel();
			m_qipQuestInfo.Init(_qe, _qai, null, null, null);
			break;
		case QuestElement.QUEST_KIND.COLLECT:
			m_qipQuestInfo = new CollectQuestInfoPanel();
			m_qipQuestInfo.Init(_qe, _qai, _bag, _equip, null);
			break;
		case QuestElement.QUEST_KIND.DEFEAT_COLLECT:
			m_qipQuestInfo = new DefColQuestInfoPanel();
			m_qipQuestInfo.Init(_qe, _qai, _bag, _equip, null);
			break;
		case QuestElement.QUEST_KIND.SPECIAL_DEFEAT:
			m_qipQuestInfo = new SplDefQuestInfoPanel();
			m_qipQuestInfo.Init(_qe, _qai, _bag, _equip, null);
			break;
		// Achievement quests wait for the cleared-achievement list before building their panel.
		case QuestElement.QUEST_KIND.ACHIEVEMENT:
			achieve = null;
			yield return CommonApi.AchieveGetClearListStart(delegate(int[] dst)
			{
				achieve = dst;
			});
			m_qipQuestInfo = new AchievementQuestInfoPanel();
			m_qipQuestInfo.Init(_qe, _qai, _bag, _equip, achieve);
			break;
		}
		// m_fHeight may have grown through AddLine since ClearLabelText reset it, so the tween
		// target is refreshed before expanding.
		m_tsAnimation.to = new Vector3(m_fWidth, m_fHeight);
		// The state can only differ from Close if QuestClear ran while the achievement request was
		// pending.
		if (m_eState != eState.Clear)
		{
			ClickBack();
		}
		SaveQuestID();
		act(true);
	}

	/// <summary>
	/// Each call adds one line of height. The new height takes effect the next time the tween
	/// target is assigned.
	/// </summary>
	public void AddLine()
	{
		m_fHeight += ONE_LINE;
	}

	/// <summary>
	/// Updates for another quest id, or with negative values, are ignored.
	/// </summary>
	public void SetTargetMobInfo(int _qid, int _idx, int _current)
	{
		if (m_iQuestId == _qid && m_qipQuestInfo != null && _idx >= 0 && _current >= 0)
		{
			m_qipQuestInfo.SetTargetInfo(_idx, _current);
		}
	}

	public void SetTargetItemInfo(int _qid, int _idx, int _current)
	{
		if (m_iQuestId == _qid && m_qipQuestInfo != null && _idx >= 0 && _current >= 0)
		{
			m_qipQuestInfo.SetTargetInfo(_idx + TARGET_MAX, _current);
		}
	}

	/// <summary>
	/// Adds _itemCnt to the stored count of every slot whose target item matches _itemId, so an id
	/// repeated across slots updates each of them.
	/// </summary>
	public void SetTargetItemInfo(int _itemId, int _itemCnt)
	{
		if (_itemId >= 0 && m_qipQuestInfo != null)
		{
			for (int i = 0; i < TARGET_MAX; i++)
			{
				if (m_qtiTargetItemId[i] == _itemId)
				{
					m_qipQuestInfo.SetTargetInfo(i + TARGET_MAX, m_qipQuestInfo.GetTargetInfo(TARGET_MAX + i) + _itemCnt);
				}
			}
		}
	}

	/// <summary>
	/// Clears only the slot ids; counts already stored in the panel object stay as they are.
	/// </summary>
	private void ClearTargetInfo()
	{
		for (int i = 0; i < TARGET_MAX; i++)
		{
			m_qtiTargetItemId[i] = -1;
		}
	}

	/// <summary>
	/// Passes index -1 with the achievement id as the value.
	/// </summary>
	public void SetTargetAchieveInfo(int _achieveID)
	{
		if (_achieveID > 0 && m_qipQuestInfo != null)
		{
			m_qipQuestInfo.SetTargetInfo(-1, _achieveID);
		}
	}

	/// <summary>
	/// With checkTimeSpan set, calls less than 0.5 seconds apart are dropped. Counts are taken as
	/// absolute values from the first bag entry with a matching item number. If that entry is
	/// equipped, the slot is set to 0.
	/// </summary>
	public IEnumerator UpdateTargetInfo(EquipListResponsePacket _equip = null, bool checkTimeSpan = false)
	{
		if (checkTimeSpan)
		{
			if (DateTime.Now - m_updateTargetInfoTime < TimeSpan.FromSeconds(0.5))
			{
				yield break;
			}
			m_updateTargetInfoTime = DateTime.Now;
		}
		InventoryListResponsePacket.Bag[] bags = null;
		yield return CommonApi.GetInventoryItemListStart(delegate(InventoryListResponsePacket obj)
		{
			bags = obj.inBag;
		});
		for (int i = 0; i < TARGET_MAX; i++)
		{
			if (m_qtiTargetItemId[i] <= 0)
			{
				continue;
			}
			bool notFound = true;
			for (int j = 0; j < bags.Length; j++)
			{
				if (m_qtiTargetItemId[i] == bags[j].itemNo)
				{
					if (_equip == null || !CommonUtil.CheckEquip(_equip, bags[j].itemUniqueNo))
					{
						SetTargetItemInfo(m_iQuestId, i, bags[j].itemCount);
						notFound = false;
					}
					break;
				}
			}
			if (notFound)
			{
				m_qipQuestInfo.SetTargetInfo(i + TARGET_MAX, 0);
			}
		}
		UpdateLabelText();
	}

	/// <summary>
	/// The label is toggled off and on only when it is already enabled, so a hidden panel stays
	/// hidden.
	/// </summary>
	public void UpdateLabelText()
	{
		if (m_eState == eState.Open && m_qipQuestInfo != null)
		{
			ClearLabelText(m_eState);
			UILabel ulQuestInfo = m_ulQuestInfo;
			ulQuestInfo.text += m_qipQuestInfo.GetTargetLabel();
			if (m_ulQuestInfo.enabled)
			{
				m_ulQuestInfo.enabled = false;
				m_ulQuestInfo.enabled = true;
			}
		}
	}

	/// <summary>
	/// Sets the text and height for a state. Select is 3 lines (80), Clear is 3 lines (80), and
	/// Open and Close are 1 line (40). Only Select drops the panel object and retargets the tween.
	/// </summary>
	private void ClearLabelText(eState _state)
	{
		switch (_state)
		{
		case eState.Select:
			m_ulQuestInfo.text = Module.gwo<string>(1593679323u) + StringTable.GetStringTable((StringTable.TableData)2868) + Module.gwl<string>(2839202155u) + NORMAL_COLOR + StringTable.GetStringTable((StringTable.TableData)2869);
			m_fHeight = ONE_LINE * 3 + OFFSET;
			m_qipQuestInfo = null;
			m_tsAnimation.to = new Vector3(m_fWidth, m_fHeight);
			break;
		case eState.Clear:
		{
			string stringTable = StringTable.GetStringTable((StringTable.TableData)2871);
			m_ulQuestInfo.text = m_sQuestName + CLEAR_COLOR + Module.gwo<string>(1283031023u) + stringTable;
			m_fHeight = ONE_LINE + ONE_LINE * 2 + OFFSET;
			break;
		}
		case eState.Open:
			m_ulQuestInfo.text = m_sQuestName;
			m_fHeight = ONE_LINE + OFFSET;
			break;
		case eState.Close:
			m_ulQuestInfo.text = m_sQuestName;
			m_fHeight = ONE_LINE + OFFSET;
			break;
		case eState.Loading:
			break;
		}
	}

	/// <summary>
	/// Clicks are ignored while the player is dead, and only the child with the matching name acts.
	/// </summary>
	public override void OnChildClick(GameObject _component)
	{
		if (!PlayerController.inst.IsDead)
		{
			string text = _component.name;
			if (text == Module.gwm<string>(3833900909u))
			{
				ClickBack();
			}
		}
	}

	/// <summary>
	/// Select and Clear open another UI. Open and Close toggle the panel: each names the handler
	/// the tween invokes on finish, then plays it reverse to collapse or forward to expand.
	/// </summary>
	private void ClickBack()
	{
		switch (m_eState)
		{
		case eState.Loading:
			break;
		case eState.Select:
			CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwn<string>(1114220627u));
			break;
		case eState.Open:
			m_ulQuestInfo.text = m_sQuestName;
			m_tsAnimation.callWhenFinished = Module.gwn<string>(1493582519u);
			AnimationOpenClose(_rotate: false);
			m_eState = eState.Close;
			break;
		case eState.Close:
			m_ulQuestInfo.text = m_sQuestName;
			m_tsAnimation.callWhenFinished = Module.gwo<string>(3836315438u);
			AnimationOpenClose(_rotate: true);
			m_eState = eState.Open;
			break;
		case eState.Clear:
			CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwm<string>(1436818061u));
			break;
		}
	}

	/// <summary>
	/// The default -1 suspends whatever quest is tracked, while a positive id suspends only that
	/// quest. The cleared id (-1) is also persisted.
	/// </summary>
	public void SuspendQuest(int _qid = -1)
	{
		if (_qid <= 0 || m_iQuestId == _qid)
		{
			m_eState = eState.Select;
			m_qipQuestInfo = null;
			m_iQuestId = -1;
			ClearTargetInfo();
			ClearLabelText(m_eState);
			SaveQuestID();
			AnimationOpenClose(_rotate: true);
		}
	}

	/// <summary>
	/// From Open, the panel collapses first and the finish handler continues the sequence. From
	/// Close, the panel is relabelled with the clear text and expands at once. Any other state only
	/// becomes Clear.
	/// </summary>
	public void QuestClear()
	{
		if (m_eState == eState.Open)
		{
			m_ulQuestInfo.text = m_sQuestName;
			m_tsAnimation.callWhenFinished = Module.gwl<string>(2065477627u);
			AnimationOpenClose(_rotate: false);
		}
		else if (m_eState == eState.Close)
		{
			ClearLabelText(eState.Clear);
			m_tsAnimation.to = new Vector3(m_fWidth, m_fHeight);
			AnimationOpenClose(_rotate: true);
		}
		m_eState = eState.Clear;
	}

	/// <summary>
	/// The state becomes Open before UpdateLabelText, because UpdateLabelText redraws only in Open.
	/// </summary>
	public void CancelClear()
	{
		if (m_eState == eState.Clear)
		{
			m_eState = eState.Open;
			UpdateLabelText();
			m_tsAnimation.to = new Vector3(m_fWidth, m_fHeight);
			AnimationOpenClose(_rotate: true);
		}
	}

	/// <summary>
	/// The key is the save key followed by the character id, which is -1 until LoadQuestID runs.
	/// </summary>
	private void SaveQuestID()
	{
		PlayerPrefs.SetInt(QUEST_SAVE_KEY + m_iCharacterID, m_iQuestId);
	}

	/// <summary>
	/// Loading makes ClickBack ignore clicks. The scale is set immediately rather than tweened, and
	/// the stored id defaults to -1 when the key is missing.
	/// </summary>
	public void LoadQuestID(int _characterId)
	{
		m_eState = eState.Loading;
		m_ulQuestInfo.text = Module.gwo<string>(1593679323u) + StringTable.GetStringTable((StringTable.TableData)2610);
		m_fHeight = ONE_LINE + OFFSET;
		TransformExtend.SetLocalScaleY(m_goBackPanel.transform, m_fHeight);
		m_tsAnimation.to = new Vector3(m_fWidth, m_fHeight);
		if ((bool)m_trAnimation)
		{
			m_trAnimation.Play(false);
		}
		m_iCharacterID = _characterId;
		m_iQuestId = PlayerPrefs.GetInt(QUEST_SAVE_KEY + m_iCharacterID, -1);
	}

	/// <summary>
	/// true plays the tweens forward to expand, and false plays them reverse to collapse.
	/// </summary>
	private void AnimationOpenClose(bool _rotate)
	{
		m_tsAnimation.Play(_rotate);
		if ((bool)m_trAnimation)
		{
			m_trAnimation.Play(_rotate);
		}
	}

	/// <summary>
	/// Runs after the expand tween. It draws the target lines, retargets the tween to the new
	/// height, and clears the handler so it does not fire on the next tween.
	/// </summary>
	public void OnFinishTweenScaleOpen()
	{
		UpdateLabelText();
		m_tsAnimation.to = new Vector3(m_fWidth, m_fHeight);
		m_tsAnimation.callWhenFinished = string.Empty;
	}

	public void OnFinishTweenScaleClose()
	{
		m_ulQuestInfo.text = m_sQuestName;
		m_tsAnimation.callWhenFinished = string.Empty;
	}

	/// <summary>
	/// Runs after the collapse started by QuestClear. After a 0.4 second delay it expands again to
	/// three lines, with another finish handler set.
	/// </summary>
	public void OnFinishTweenScaleClearClose()
	{
		m_ulQuestInfo.text = m_sQuestName;
		m_tsAnimation.SetDelay(0.4f);
		m_fHeight = ONE_LINE + ONE_LINE * 2 + OFFSET;
		m_tsAnimation.to = new Vector3(m_fWidth, m_fHeight);
		m_tsAnimation.callWhenFinished = Module.gwp<string>(3205555590u);
		AnimationOpenClose(_rotate: true);
	}

	public void OnFinishTweenScaleClearOpen()
	{
		m_ulQuestInfo.text = m_sQuestName + CLEAR_COLOR + Module.gwm<string>(3882410139u) + StringTable.GetStringTable((StringTable.TableData)2871);
		m_tsAnimation.callWhenFinished = string.Empty;
	}

	static QuestInfoPanelManager()
	{
		FIRST_DISP_KEY = Module.gwo<string>(1303073999u);
		TARGET_MAX = 3;
		CLEAR_COLOR = Module.gwp<string>(2397340294u);
		NORMAL_COLOR = Module.gwn<string>(2133328376u);
		QUEST_COLOR = Module.gwp<string>(1163866157u);
	}
}
