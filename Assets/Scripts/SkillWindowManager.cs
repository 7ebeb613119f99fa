/*
 * Holds the player's learned-skill state for the skill menu and answers skill-tree queries against
 * the global skill master data. Awake hides the main UI, reads two timing constants and opens the
 * skill menu window, whose close callback restores the UI and destroys this object.
 * LearnSkillUpdate is a coroutine that reloads learned, slot and reincarnation-bonus skills and
 * cleared quests through CommonApi, picks the skill being charged and rescales the other charge
 * times. Update then counts that skill's charge down each frame until it finishes and sets
 * IsRefreshSkillUpdate, which stays set until LearnSkillUpdate runs to its end again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Avabel;
using static GameConstants;

public class SkillWindowManager : MonoBehaviour
{
	/// <summary>
	/// Static handle to the live instance, set in Awake and cleared in OnDestroy, so it is null
	/// while no skill window exists.
	/// </summary>
	public static SkillWindowManager m_inst;

	/// <summary>
	/// 習得済スキルリスト.
	/// </summary>
	List<LerningSkillLoadResponsePacket.LerningSkillInfo> m_LearnSkills = new List<LerningSkillLoadResponsePacket.LerningSkillInfo>();

	/// <summary>
	/// Returns a new array on each call, so callers cannot change the list itself, and the elements
	/// are copies of value-type entries.
	/// </summary>
	public LerningSkillLoadResponsePacket.LerningSkillInfo[] LearnSkills
	{
		get
		{
			return m_LearnSkills.ToArray();
		}
	}

	/// <summary>
	/// Skill numbers learned from slots, as returned by the last load, and null until
	/// LearnSkillUpdate has received them.
	/// </summary>
	private int[] m_LearnSkillsFromSlot = null;

	private int[] m_LearnSkillsFromReinBonus = null;

	public int[] LearnSkillsFromSlot { get { return m_LearnSkillsFromSlot; } }

	public int[] LearnSkillsFromReinBonus { get { return m_LearnSkillsFromReinBonus; } }

	/// <summary>
	/// 更新対象のスキルの情報.
	/// </summary>
	private LerningSkillLoadResponsePacket.LerningSkillInfo? m_RefreshSkill = null;

	/// <summary>
	/// Position of m_RefreshSkill inside m_LearnSkills, used by Update to store the decremented
	/// copy back. It is reset to -1 at the start of each reload.
	/// </summary>
	private int m_RefreshSkillIndex = 0;

	public LerningSkillLoadResponsePacket.LerningSkillInfo? RefreshSkill { get { return m_RefreshSkill; } }

	public List<QuestClearInfo> QuestClearList { get; set; }

	private bool m_IsRefreshSkillUpdate = false;

	public bool IsRefreshSkillUpdate { get { return m_IsRefreshSkillUpdate; } }

	/// <summary>
	/// Both maxima are read once in Awake from the first value of a constant-table entry and are
	/// combined in LearnSkillUpdate into a seconds ratio.
	/// </summary>
	private int m_RefreshSkillRestTimeMax = 0;

	private int m_RefreshSkillChargeTimeMax = 0;

	int m_NumJobNo = 1;


	public int NumJobNo
	{
		get
		{
			return m_NumJobNo;
		}
		set
		{
			m_NumJobNo = value;
		}
	}

	void Awake()
	{
		m_inst = this;
		UIManager.MainUIVisible = false;

		//スキル習得可能時間上限.
		m_RefreshSkillRestTimeMax = System.Int32.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.REFRESH_SKILL_REST_TIME_MAX).value[0]);
		//スキル習得完了までに必要な時間.
		m_RefreshSkillChargeTimeMax = System.Int32.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.REFRESH_SKILL_CHARGE_TIME_MAX).value[0]);

		QuestClearList = new List<QuestClearInfo>();

		// The close callback undoes the UI hiding done above and destroys this manager, and
		// OnDestroy then clears m_inst.
		SkillMenuWindow.Create(
			(windowResult) =>
			{
				UIManager.MainUIVisible = true;
				GameObject.Destroy(gameObject);
			}
		);
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	void Update()
	{
		if (!m_RefreshSkill.HasValue)
		{
			return;
		}

		if (m_IsRefreshSkillUpdate)
		{
			return;
		}

		var rSkill = m_RefreshSkill.Value;

		// Only a positive remaining time is counted down, so a zero or negative value leaves the
		// skill as it is.
		if (rSkill.charged_time.TotalSeconds > 0)
		{
			// Example: 2.5 s left and a 0.016 s frame leave 2.484 s.
			TimeSpan time = rSkill.charged_time - TimeSpan.FromSeconds((double)Time.deltaTime);

			// A countdown that would reach zero or drop below it is not written; it completes.
			if (time <= TimeSpan.FromMilliseconds(0))
			{
				m_IsRefreshSkillUpdate = true;
				return;
			}

			// LerningSkillInfo is a value type, so the change is made on a copy. It must be stored
			// back both in m_RefreshSkill and at m_RefreshSkillIndex in the list before readers of
			// LearnSkills can see it.
			rSkill.charged_time = time;
			m_RefreshSkill = rSkill;
			m_LearnSkills[m_RefreshSkillIndex] = rSkill;
			// The flag is set once the countdown completes; it stops any further countdown until
			// LearnSkillUpdate reloads the data and clears it at the end.
		}
	}

	/// <summary>
	/// Refreshes the skill.
	/// </summary>
	public IEnumerator LearnSkillUpdate()
	{
		// Clearing the charging skill first makes Update return early during the reload, until the
		// loop below picks a new one.
		m_RefreshSkill = null;
		m_RefreshSkillIndex = -1;
		m_LearnSkills.Clear();
		QuestClearList.Clear();

		//どこから習得したかの情報と、スキルの情報を取得.
		yield return CommonApi.LerningSkillLoadListStart((LerningSkillLoadResponsePacket.LerningSkillInfo[] skillitem_noS_, int[] slot_skillitem_noS, int[] reincarnation_bonus_skillitem_noS) =>
		{
			m_LearnSkills.AddRange(skillitem_noS_);
			m_LearnSkillsFromSlot = slot_skillitem_noS;
			m_LearnSkillsFromReinBonus = reincarnation_bonus_skillitem_noS;
		}, true, true);

		// Slot and reincarnation-bonus skills are appended as entries that carry only a number and
		// a null enable. GetIsLearn counts them, while the charge loop below skips them.
		if (m_LearnSkillsFromSlot != null && m_LearnSkillsFromSlot.Length > 0)
		{
			LerningSkillLoadResponsePacket.LerningSkillInfo[] skills = new LerningSkillLoadResponsePacket.LerningSkillInfo[m_LearnSkillsFromSlot.Length];
			for (int i = 0; i < skills.Length; i++)
			{
				skills[i].skillitem_no = m_LearnSkillsFromSlot[i];
				skills[i].enable = null;
			}
			m_LearnSkills.AddRange(skills);
		}

		if (m_LearnSkillsFromReinBonus != null && m_LearnSkillsFromReinBonus.Length > 0)
		{
			LerningSkillLoadResponsePacket.LerningSkillInfo[] skills = new LerningSkillLoadResponsePacket.LerningSkillInfo[m_LearnSkillsFromReinBonus.Length];
			for (int i = 0; i < skills.Length; i++)
			{
				skills[i].skillitem_no = m_LearnSkillsFromReinBonus[i];
				skills[i].enable = null;
			}
			m_LearnSkills.AddRange(skills);
		}

		//習得中のスキル処理.
		for (int i = 0; i < m_LearnSkills.Count; i++)
		{
			LerningSkillLoadResponsePacket.LerningSkillInfo skill_info = m_LearnSkills[i];

			if (!skill_info.enable.HasValue)
			{
				continue;
			}

			// An enabled entry is the skill being charged, and if several are enabled the last one
			// in the list wins.
			if (m_LearnSkills[i].enable.Value)
			{
				m_RefreshSkill = m_LearnSkills[i];
				m_RefreshSkillIndex = i;
				continue;
			}

			//経過時間を使ってcharged_timeを作る.
			double sec = m_RefreshSkillChargeTimeMax / m_RefreshSkillRestTimeMax;

			// For a disabled entry the loaded time is treated as elapsed rest time and turned into
			// remaining charge time. With ratio 2 and 600 s loaded, 3600 - 1200 = 2400 s, and any
			// loaded time past 1800 s is clamped to 0.
			double refreshSec = m_RefreshSkillChargeTimeMax - m_LearnSkills[i].charged_time.TotalSeconds * sec;

			if (refreshSec < 0.0)
			{
				refreshSec = 0.0;
			}

			LerningSkillLoadResponsePacket.LerningSkillInfo rss = m_LearnSkills[i];
			rss.charged_time = TimeSpan.FromSeconds(refreshSec);
			m_LearnSkills[i] = rss;
		}

		yield return CommonApi.QuestClearListStart((QuestClearListResponse res) =>
		{
			QuestClearList.AddRange(res.infoS);
		});

		// Clearing the flag last lets Update resume counting only after both loads have been
		// applied.
		m_IsRefreshSkillUpdate = false;
	}

	/// <summary>
	/// Returns true when the skill's trigger is one of the three listed values, or when some
	/// learned skill is on the same node per CompareSkill_Node with an equal or higher level. For
	/// example, owning level 3 satisfies a level 2 requirement on that node. Learned numbers that
	/// are missing from the master data are skipped.
	/// </summary>
	public bool GetIsLearn(int in_skillItemNo)
	{
		SkillItemData dataSkillItemData = GlobalResources.GLOBAL_RESOURCES.skillItemData;

		SkillItemElement baseData = dataSkillItemData.find(in_skillItemNo);

		//トリガー効果判定.
		if (baseData.trigger == 8
			|| baseData.trigger == 9
			|| baseData.trigger == 7)
		{
			return true;
		}

		int baseSkillItemNo = 0;

		foreach (var data in m_LearnSkills)
		{
			baseSkillItemNo = data.skillitem_no;

			SkillItemElement ownedData = dataSkillItemData.find(baseSkillItemNo);

			if (ownedData != null)
			{
				if (dataSkillItemData.CompareSkill_Node(baseData.skill_item_no, ownedData.skill_item_no) == true)
				{
					if (ownedData.skill_level >= baseData.skill_level)
					{
						//同じスキルツリー番号、かつ条件を満たしているスキル.
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// その主キーが前提になってる条件が満たされたスキルかどうかを返す.
	/// </summary>
	/// <param name="in_skills"></param>
	/// <returns></returns>
	public bool IsPreconditionSkill(int[] in_skills)
	{
		//本来主キーはここに入ってはいけない.
		if (in_skills[0] <= 0)
		{
			return true;
		}

		// The array is read up to its first non-positive entry, and the loop stops at the first
		// skill GetIsLearn rejects. The result is true only when every number before the
		// terminator is learned, so {101, 205, 0} checks 101 and 205. An empty array throws at
		// in_skills[0].
		bool isSkill = false;

		int baseSkillItemNo = 0;

		for (int i = 0; i < in_skills.Length; i++)
		{
			baseSkillItemNo = in_skills[i];
			if (baseSkillItemNo <= 0)
			{
				break;
			}

			isSkill = GetIsLearn(baseSkillItemNo);

			if (!isSkill)
			{
				break;
			}
		}

		return isSkill;
	}

	/// <summary>
	/// Gets the pre condition skill.
	/// </summary>
	/// <returns>The pre condition skill.</returns>
	/// <param name="in_skills">In skills.</param>
	public SkillItemElement GetPreconditionSkill(int[] in_skills)
	{
		// Returns the master entry for the first unlearned prerequisite in order. It returns null
		// when the list starts with a non-positive value or when every prerequisite before the
		// terminator is learned.
		SkillItemElement skillEle = null;

		if (in_skills[0] <= 0)
		{
			return skillEle;
		}

		for (int i = 0; i < in_skills.Length; i++)
		{
			int baseSkillItemNo = in_skills[i];
			if (baseSkillItemNo <= 0)
			{
				break;
			}

			if (GetIsLearn(baseSkillItemNo))
			{
				//スキルを習得している場合.
				continue;
			}
			else
			{
				SkillItemData skillItemData = GlobalResources.GLOBAL_RESOURCES.skillItemData;

				skillEle = skillItemData.find(baseSkillItemNo);
				break;
			}
		}
		return skillEle;
	}

	public SkillItemElement GetLernMaxLevelSkill(SkillItemElement base_skillEle)
	{
		//同じスキルツリーにある習得しているスキルの中で、習得条件を満たしていて、最大のレベルのスキルのデータ(enableは見ない）.
		SkillItemElement findSkillEle = base_skillEle;

		List<SkillItemElement> ownedNodeSkills = GetSkillTreeNodeSkill(base_skillEle.skill_item_no);

		if (ownedNodeSkills == null)
		{
			return null;
		}

		// Each learned skill that is a tree node with a level above the base overwrites the
		// previous match. The result is therefore the last such match in m_LearnSkills order
		// rather than a compared maximum, and with no match the base element is returned.
		foreach (LerningSkillLoadResponsePacket.LerningSkillInfo data in m_LearnSkills)
		{
			int skillItemNo = data.skillitem_no;

			foreach (SkillItemElement ownedNodeSkill in ownedNodeSkills)
			{
				if (skillItemNo != ownedNodeSkill.skill_item_no)
				{
					continue;
				}
				if (ownedNodeSkill.skill_level <= base_skillEle.skill_level)
				{
					continue;
				}
				findSkillEle = ownedNodeSkill;
			}
		}

		return findSkillEle;
	}
	/// <summary>
	/// Finds the next level skill.
	/// </summary>
	/// <returns>The next level skill.</returns>
	/// <param name="skillItemNo">Skill item no.</param>
	public List<SkillItemElement> FindNextLevelSkill(int skillItemNo)
	{
		//Nextスキルが習得できるかどうか.
		SkillItemElement baseSkillItemEle = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(skillItemNo);

		if (baseSkillItemEle == null)
			return null;

		SkillItemData gSkillItemData = GlobalResources.GLOBAL_RESOURCES.skillItemData;
		// Candidates come from the whole tree, walked from its level-one entry. One is kept only
		// if it is exactly one level higher, allowed at the player's reincarnation count, and
		// lists this skill as its first prerequisite, so several branches can qualify.
		SkillItemElement baseLv1Ele = gSkillItemData.GetLevelOneSkill(skillItemNo);

		if (baseLv1Ele == null)
			return null;

		List<SkillItemElement> lv1Skills = GetSkillTreeNodeSkill(baseLv1Ele.skill_item_no);

		if (lv1Skills == null)
			return null;

		List<SkillItemElement> skills = new List<SkillItemElement>();

		foreach (SkillItemElement ele in lv1Skills)
		{
			if (ele.skill_level != baseSkillItemEle.skill_level + 1)
				continue;
			if (PlayerController.inst.playerStatus.reincarnationCount < ele.limit_reincarnation_count_min)
				continue;

			//前提のステータスが育成技かどうか.
			if (ele.precondition_skill_item_no[0] != baseSkillItemEle.skill_item_no)
				continue;
			skills.Add(ele);
		}
		// An empty result is returned as null, not as an empty list.
		if (skills.Count <= 0) return null;
		return skills;
	}

	public List<SkillItemElement> FindTargetLevelSkill(int skillItemNo, int in_lv)
	{
		//このスキルツリーにあって、
		//in_lvが指定された中で、
		SkillItemElement baseLv1Ele = GlobalResources.GLOBAL_RESOURCES.skillItemData.GetLevelOneSkill(skillItemNo);
		if (baseLv1Ele == null)
			return null;

		List<SkillItemElement> lv1Skills = GetSkillTreeNodeSkill(baseLv1Ele.skill_item_no);

		List<SkillItemElement> outSkills = new List<SkillItemElement>();
		// Every tree node at the requested level is kept, whether it is learned or not.
		foreach (SkillItemElement ele in lv1Skills)
		{
			if (ele.skill_level != in_lv)
				continue;
			outSkills.Add(ele);
		}
		if (outSkills.Count <= 0) return null;
		return outSkills;
	}
	public List<SkillItemElement> GetSkillTreeNodeSkill(int skillItemNo)
	{
		SkillItemData dataSkillItemData = GlobalResources.GLOBAL_RESOURCES.skillItemData;
		SkillItemElement baseSkillItemEle = dataSkillItemData.find(skillItemNo);

		if (baseSkillItemEle == null)
		{
			return null;
		}

		//同じスキルツリー番号に所属するスキルを探しだす.
		List<SkillItemElement> skills = new List<SkillItemElement>();

		// Walks the master elements in enumeration order and accepts only the element numbered one
		// past the last accepted one, so a tree is a run of consecutive numbers. A successor whose
		// first prerequisite is the previous number extends the chain, and one that shares a
		// collected node's first prerequisite and level joins as a sibling branch. Anything else
		// ends the walk.
		int in_tree_number = baseSkillItemEle.skill_item_no;
		skills.Add(dataSkillItemData.find(in_tree_number));

		bool isFinish = false;
		foreach (SkillItemElement ownedNodeSkill in dataSkillItemData.elements)
		{
			if (in_tree_number + 1 != ownedNodeSkill.skill_item_no) //備考：前提条件がスキルツリールートにするための処理で使っていやがるので.
			{
				continue;
			}

			// A level-one element starts a new tree, so the walk ends here.
			if (ownedNodeSkill.skill_level == 1)
			{
				break;
			}

			if (ownedNodeSkill.precondition_skill_item_no[0] == in_tree_number)
			{
				skills.Add(ownedNodeSkill);
				in_tree_number++;
				continue;
			}

			// Example: 100 (lv1), 101 (lv2, needs 100), 102 (lv3, needs 101), 103 (lv3, needs
			// 101), 104 (lv1). 101 and 102 chain, 103 matches 102 as a sibling, and 104 stops the
			// walk.
			isFinish = false;
			foreach (SkillItemElement nodeSkill in skills)
			{
				if (nodeSkill.precondition_skill_item_no[0] != ownedNodeSkill.precondition_skill_item_no[0])
				{
					continue;
				}

				if (nodeSkill.skill_level != ownedNodeSkill.skill_level)
				{
					continue;
				}

				skills.Add(ownedNodeSkill);
				isFinish = true;
				break;
			}

			if (isFinish == false)
			{
				break;
			}

			in_tree_number++;
		}
		return skills;
	}

	/// <summary>
	/// スロットから習得したスキルなのかを返す.
	/// </summary>
	/// <returns>The from slot.</returns>
	/// <param name="_skillItemNo">Skill item no.</param>
	public bool IsSkillFromSlot(int _skillItemNo)
	{
		//スロットが見つかっていない.
		if (m_LearnSkillsFromSlot == null)
		{
			return false;
		}
		//スロットなし.
		if (m_LearnSkillsFromSlot.Length <= 0)
		{
			// With an empty slot array, no skill counts as coming from a slot.
			return false;
		}
		// Linear scan of the slot numbers from the last load.
		for (int i = 0; i < m_LearnSkillsFromSlot.Length; i++)
		{
			if (m_LearnSkillsFromSlot[i] == _skillItemNo)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance is quest cleared the specified QuestNO.
	/// </summary>
	/// <returns><c>true</c> if this instance is quest clear; otherwise, <c>false</c>.</returns>
	public bool IsClearQuest(int quest_no)
	{
		// QuestClearList is filled by LearnSkillUpdate, so before that load it is empty and every
		// quest reads as not cleared.
		foreach (QuestClearInfo info in QuestClearList)
		{
			if (quest_no == info.quest_id)
			{
				return true;
			}
		}
		return false;
	}

	void OnDestroy()
	{
		// Leaves m_inst null instead of referring to the destroyed component.
		m_inst = null;
	}
}
