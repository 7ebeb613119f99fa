/*
 * Builds the first screen, where the player picks which skill item to change: it creates the
 * window, fills the list, wires the back button to close the flow with false, and wires the change
 * button to open type selection for the chosen item.
 */
using UnityEngine;

namespace ReincarnationBonusSkillChange
{
	public class SkillSelectWindowBuilder : ISkillSelectWindowBuilder
	{
		private UIFactory m_factory;
		private SkillSelectWindow m_window;

		public SkillSelectWindowBuilder(UIFactory factory)
		{
			m_factory = factory;
		}


		public void CreateWindow()
		{
			m_window = SkillSelectWindow.Create();
		}


		public void SetTitleText()
		{
			m_window.SetTitleText(m_factory.use_item_name);
		}


		/// <summary>
		/// The list arrives through a callback, and the null check relies on Unity's
		/// destroyed-object comparison, so a window already deleted by the back button is left
		/// alone.
		/// </summary>
		public void SetSkills()
		{
			var skill_list_acquisition = m_factory.operations.leaning_bonus_skill_list_acquisition;
			skill_list_acquisition.UpdateStart(() =>
			{
				if (m_window != null)
				{
					m_window.SetSkills(skill_list_acquisition.skill_items);
				}
			});
		}


		public void SetBackButtonCommand()
		{
			m_window.SetBackButtonCommand(() =>
			{
				if (m_window != null)
				{
					m_window.Delete();
				}

				m_factory.finished(false);
			});
		}


		public void SetChangeButtonCommand()
		{
			m_window.SetChangeButtonCommand(() =>
			{
				if (m_window != null)
				{
					// Hidden rather than deleted, so select_skill_item_id can still be read on the
					// next line.
					m_window.Hide();
				}

				m_factory.CreateSkillTypeSelectWindow(m_window.select_skill_item_id);
			});
		}


		public SkillSelectWindow GetWindow() { return m_window; }
	}
}
