/*
 * Tracks the live switch action for each switch id and drops entries whose object is gone before
 * every lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchActionManager {
	private CompactDictionary<int, ISwitchAction> m_actions = new CompactDictionary< int, ISwitchAction>();

	public void CheckAction(int id) {
		if(m_actions.ContainsKey(id)) {
			if(m_actions[id] == null || m_actions[id].IsPlaying() == false) {
				m_actions.Remove(id);
			}
		}
	}

	/// <summary>
	/// Any action already live under this id is cleared first, which also frees the key for Add.
	/// </summary>
	public void AddAction(int id, ISwitchAction action) {
		CheckAction(id);
		if(m_actions.ContainsKey(id)) {
			ClearAction(id);
		}
		m_actions.Add(id, action);
	}

	public bool IsPlayingAction(int id) {
		CheckAction(id);
		if(m_actions.ContainsKey(id)) {
			return m_actions[id].IsPlaying();
		}

		return false;
	}

	public void ClearAction(int id) {
		CheckAction(id);
		if(m_actions.ContainsKey(id)) {
			m_actions[id].ClearAction();
			m_actions.Remove(id);
		}
	}

	/// <summary>
	/// Forgets the action without calling ClearAction, so the action keeps running.
	/// </summary>
	public void RemoveAction(int id) {
		CheckAction(id);
		if(m_actions.ContainsKey(id)) {
			m_actions.Remove(id);
		}
	}
}
