/*
 * Builds the force status menu window: Create instantiates it under the UI root, Awake fills in
 * localized labels and attaches an ActionCommandComponent to the command buttons, and the
 * Set*ButtonCommand methods then store callbacks on those components. Clicks reach OnChildClick,
 * which runs whatever ButtonCommandComponent the clicked object carries, and the back key is
 * routed through the close button. Start builds horizontal focus navigation over the buttons
 * returned by GetFocusObjects. Two ForcePanel children display daily and total points.
 */
using System;
using UnityEngine;

namespace WvWMenu
{
	public class ForceStatusWindow : UiPanelControl
	{
		public static ForceStatusWindow Create()
		{
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.GetConst(ConstCategory.UI, ConstIndex.FORCE_STATUS_WINDOW_INDEX)).
			       GetComponent<ForceStatusWindow>();
		}
		
		protected override void Awake()
		{
			base.Awake();
			
			m_title_label.text = StringTable.GetStringTable(StringTable.TableData.kForceStatusTitle);
			m_influence_status_button.label_text = StringTable.GetStringTable(StringTable.TableData.kForceStatusInfluence);
			m_occupation_button.label_text = StringTable.GetStringTable(StringTable.TableData.kForceStatusOccupation);
			m_simple_command_button.label_text = StringTable.GetStringTable(StringTable.TableData.kForceStatusSimpleCommand);
			m_recent_log_button.label_text = StringTable.GetStringTable(StringTable.TableData.kForceStatusRecentLog);
			m_rank_info_button.label_text = StringTable.GetStringTable(StringTable.TableData.kForceStatusRankInfo);
			m_close_button.label_text = StringTable.GetStringTable(StringTable.TableData.kCommonClose);
			
			m_daily_status_panel.SetNameText(StringTable.GetStringTable(StringTable.TableData.kForceStatusDaily));
			m_total_status_panel.SetNameText(StringTable.GetStringTable(StringTable.TableData.kForceStatusTotal));
			
			// The Set*ButtonCommand methods look these components up with GetComponent, so they
			// must be called after Awake has added them.
			m_occupation_button.gameObject.AddComponent<ActionCommandComponent>();
			m_simple_command_button.gameObject.AddComponent<ActionCommandComponent>();
			m_recent_log_button.gameObject.AddComponent<ActionCommandComponent>();
			m_rank_info_button.gameObject.AddComponent<ActionCommandComponent>();
			
			m_close_button.gameObject.AddComponent<ActionCommandComponent>();
		}

		public void SetDailyForcePoint(int red, int blue, int green)
		{
			m_daily_status_panel.SetPoint(red, blue, green);
		}
		
		public void SetTotalForcePoint(int red, int blue, int green)
		{
			m_total_status_panel.SetPoint(red, blue, green);
		}

		public void SetOccupationButtonCommand(Action command)
		{
			m_occupation_button.GetComponent<ActionCommandComponent>().action = command;
		}
		
		public void SetSimpleCommandButtonCommand(Action command)
		{
			m_simple_command_button.GetComponent<ActionCommandComponent>().action = command;
		}
		
		public void SetRecentLogButtonCommand(Action command)
		{
			m_recent_log_button.GetComponent<ActionCommandComponent>().action = command;
		}

		public void SetRankInfoButtonCommand(Action command)
		{
			m_rank_info_button.GetComponent<ActionCommandComponent>().action = command;
		}
		
		public void SetCloseButtonCommand(Action command)
		{
			m_close_button.GetComponent<ActionCommandComponent>().action = command;
		}

		private void Start()
		{
			UpdateFocus();
		}

		public override void OnChildClick(GameObject component)
		{
			ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
			// Objects without a ButtonCommandComponent are ignored, so clicks on other children do
			// nothing.
			if (command != null)
			{
				command.Execute();
			}
		}
		
		public override void OnBackKey()
		{
			// The back key behaves exactly like pressing close, running the command set through
			// SetCloseButtonCommand.
			OnChildClick(m_close_button.gameObject);
		}
		
		private void UpdateFocus()
		{
			// An existing focus object is destroyed first so repeated calls do not leave several
			// focus controllers on the window.
			if (m_focus != null)
			{
				Destroy(m_focus.gameObject);
			}

			m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.Horizontal, gameObject);
		}
		
		protected virtual GameObject[] GetFocusObjects()
		{
			// Array order sets the left-to-right order for horizontal focus movement; subclasses
			// can override this to change the set.
			GameObject[] focus_objects = new GameObject[]
			{
				m_occupation_button.gameObject,
				m_simple_command_button.gameObject,
				m_recent_log_button.gameObject,
				m_close_button.gameObject
			};

			return focus_objects;
		}
		
		public void Delete()
		{
			Destroy(gameObject);
		}

		[SerializeField]
		private UILabel m_title_label;
		[SerializeField]
		private UITextButton m_influence_status_button;
		[SerializeField]
		private UITextButton m_occupation_button;
		[SerializeField]
		private UITextButton m_simple_command_button;
		[SerializeField]
		private UITextButton m_recent_log_button;
		[SerializeField]
		private UITextButton m_rank_info_button;
		[SerializeField]
		private UITextButton m_close_button;
		
		[SerializeField]
		private ForcePanel m_daily_status_panel;
		[SerializeField]
		private ForcePanel m_total_status_panel;

		/// <summary>
		/// Focus controller created by UpdateFocus; kept so it can be destroyed before a
		/// replacement is made.
		/// </summary>
		private UIFocusableComponent m_focus;
	}
}
