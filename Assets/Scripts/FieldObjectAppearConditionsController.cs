/*
 * Decides when a conditionally shown field object may appear: a time flag and a quest flag must
 * both be true. The controller resets both flags from its element, and its callers then feed in
 * quest results and the current time. Each of those calls also reports whether the object should
 * be kept at all.
 */
using UnityEngine;

public class FieldObjectAppearConditions
{
	private bool m_time = false;

	private bool m_quest_state = false;

	public FieldObjectAppearConditions ()
	{
		
	}

	public bool time {
		set {
			m_time = value;
		}
	}

	public bool quest_state {
		get {
			return m_quest_state;
		}
		set {
			m_quest_state = value;
		}
	}

	public bool is_clear_conditions {
		get {
			return (m_time && m_quest_state);
		}
	}
}

public class FieldObjectAppearConditionsController
{
	private FieldObjectAppearConditions m_condition = new FieldObjectAppearConditions ();

	private FieldObjectElement m_element;

	private FieldObjectController m_controller;

	public FieldObjectAppearConditionsController ()
	{
	}

	public FieldObjectElement element {
		get {
			return m_element;
		}
		set {
			m_element = value;
			// Time stays unmet until the first SetNowTime call. An element with quest_id 0 has no
			// quest requirement, so its quest flag starts met.
			m_condition.time = false;
			m_condition.quest_state = (m_element.quest_id == 0);
		}
	}

	public FieldObjectController controller {
		get {
			return m_controller;
		}
		set {
			m_controller = value;
		}
	}

	public bool is_clear_conditions {
		get {
			return m_condition.is_clear_conditions;
		}
	}

	/// <summary>
	/// Returns false when the object should be dropped, and a null result from the element keeps
	/// it. For an element with a quest and quest_state 0, is_cleard true gives false and is_cleard
	/// false gives true. A quest_state of 1 always gives true.
	/// </summary>
	public bool SetQuestState (int quest_id, bool is_cleard)
	{
		var result = m_element.IsClearQuestStateCondition (quest_id, is_cleard);
		if (result.HasValue) {
			m_condition.quest_state = result.Value;
			if (m_element.quest_id != 0) {
				if (m_element.quest_state != 0 || is_cleard) {
					return (m_element.quest_state == 1);
				}
			}
		}
		return true;
	}

	public bool SetNowTime (System.DateTime now_time)
	{
		m_condition.time = m_element.IsCelarTimeCondition (now_time);
		return !m_element.IsPastEndTime (now_time);
	}
}
