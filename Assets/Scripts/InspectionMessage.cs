/*
 * Shows an old and a new index value as money amounts and removes itself when clicked. Removal
 * waits until no blocking screen state is active.
 */
using UnityEngine;
using System.Collections;

public class InspectionMessage : MonoBehaviour {

	// 番号
	[SerializeField]
	UILabel m_OldIndexLabel;

	// 番号
	[SerializeField]
	UILabel m_NewIndexLabel;

	[SerializeField]
	TweenColorOutReceiver m_Receiver;

	/// <summary>
	/// False while any blocking state holds: a tutorial or paged message window, a dead or boarding
	/// player, PV playback, disabled main UI, an open main-menu window, or portrait mode.
	/// </summary>
	bool clickEnable {
		get {
			if( TutorialPagedMessageWindow.IsCreate() ||
				UGUI.PagedMessageWindow.IsCreated() ||
				( PlayerController.inst != null && PlayerController.inst.isDead ) ||
				( PvController.m_inst != null && PvController.m_inst.GetPvState() != PvController.PvState.Non ) ||
				!UIManager.MainUIEnabled ||
				( UIManager.inst.main_menu_manager != null && UIManager.inst.main_menu_manager.IsWindowOpen() ) ||
				( PlayerController.inst != null && PlayerController.inst.IsBoarding ) ||
				PortraitMode.instance != null ){
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Labels use the money-amount text format; dispTime goes to the tween receiver as its still
	/// time.
	/// </summary>
	public void SetMessage( TweenMessage.InspectionInfo info, float dispTime )
	{
		m_OldIndexLabel.text = CommonUtil.GetTextOfMoneyAmount( info.oldIndex, false );
		m_NewIndexLabel.text = CommonUtil.GetTextOfMoneyAmount( info.newIndex, false );
		m_Receiver.stillTime = dispTime;
	}

	/// <summary>
	/// A click during a blocked state is kept, not dropped: WaitUntil checks clickEnable every
	/// frame and destroys the message once it turns true.
	/// </summary>
	IEnumerator OnClick()
	{
		yield return new WaitUntil( () => clickEnable );
		Destroy( gameObject );
	}
}
