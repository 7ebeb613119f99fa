/*
 * Button command that runs its assigned action on Execute and does nothing while the action is
 * unset.
 */
using System;
using UnityEngine;

public class ActionCommandComponent : ButtonCommandComponent {
		private Action m_action;

		public Action action
		{set{ m_action = value;} }

		public override void Execute()
		{
			if(m_action != null)
			{
				m_action();
			}
		}
}
