/*
 * Builds the second screen for one target skill item: it hands the shared change manager to the
 * window, loads the replacement candidates, wires the back button to return to skill selection,
 * and closes the flow with true when the manager reports a finished change.
 */
using UnityEngine;

namespace ReincarnationBonusSkillChange
{
	public class SkillTypeSelectWindowBuilder : ISkillTypeSelectWindowBuilder
	{
		private UIFactory m_factory;
		private SkillTypeSelectWindow m_window;
		private int m_target_skill_item_id;


		public SkillTypeSelectWindowBuilder(UIFactory factory, int target_skill_item_id)
		{
			m_factory = factory;
			m_target_skill_item_id = target_skill_item_id;
		}


		public void CreateWindow()
		{
			m_window = SkillTypeSelectWindow.Create();
		}


		public void SetSkillTypeChangeManager()
		{
			m_window.SetSkillTypeChangeManager(m_factory.operations.skill_type_change_manager, m_target_skill_item_id);
		}


		public void SetSkills()
		{
			var skill_type_list_acquisition = m_factory.operations.skill_type_list_acquisition;
			// The target id must be set on the shared acquisition object before Update, because
			// skill_items is read right after Update returns.
			skill_type_list_acquisition.skill_item_id = m_target_skill_item_id;
			skill_type_list_acquisition.Update();
			m_window.SetSkills(skill_type_list_acquisition.skill_items);
		}


		public void SetBackButtonCommand()
		{
			m_window.SetBackButtonCommand(() =>
			{
				if (m_window != null)
				{
					m_window.Delete();
				}

				// Deletes this window, then asks the factory to create the skill selection window
				// again.
				m_factory.CreateSkillSelectWindow();
			});
		}


		public void SetUseItemName()
		{
			m_window.SetUseItemName(m_factory.use_item_name);
		}


		public void SetSkillTypeChangeFinished()
		{
			// Depends on SetSkillTypeChangeManager having run first, because the window subscribes
			// to its manager's event.
			m_window.SetSkillTypeChangeFinished(() =>
			{
				if (m_window != null)
				{
					m_window.Delete();
				}

				m_factory.finished(true);
			});
		}


		public SkillTypeSelectWindow GetWindow() { return m_window; }
	}
}
