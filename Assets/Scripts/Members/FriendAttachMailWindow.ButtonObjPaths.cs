using UnityEngine;

public partial class FriendAttachMailWindow
{
	// Object names of the clicked buttons: the buttons of GetFocusObjList (a label's button is its parent).
	private string _RECEIPT_BUTTON_OBJ_PATH
	{
		get { return m_ReceiptButtonLabel.transform.parent.name; }
	}

	private string _REPLY_BUTTON_OBJ_PATH
	{
		get { return NameOf(m_ReplyButtonObj); }
	}

	private string _DELETE_BUTTON_OBJ_PATH
	{
		get { return NameOf(m_DeleteButtontObj); }
	}

	private string _CLOSE_BUTTON_OBJ_PATH
	{
		get { return m_CloseButtonLabel.transform.parent.name; }
	}

	/// <summary>The protect button.</summary>
	private string _ADD_BUTTON_OBJS_PATH
	{
		get { return NameOf(m_ProtectionButtonObj); }
	}

	/// <summary>The sender's address button, which opens the profile (destroyed when the mail has no sender).</summary>
	private string _PROFILE_BUTTOnBJ_PATH
	{
		get { return NameOf(m_AddressButton); }
	}

	private static string NameOf(GameObject obj)
	{
		return (obj != null) ? obj.name : null;
	}
}
