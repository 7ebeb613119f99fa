/*
 * A modal password-entry window for a room. Awake sizes a screen-wide collider and registers the
 * input field and the OK and Cancel buttons for mouse focus. Start then fills the labels from the
 * manager's text dictionary and the string table. Init stores the password in m_AnswerWord and
 * shows a tap prompt in the input. OK sets m_isResult to true before hiding the window, while
 * Cancel hides it and leaves m_isResult false.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvRoomPassInputWindow : UiPanelControl
{
	#region SERIALIZE_FIELD
	[SerializeField]
	private BoxCollider m_ScreenCollider;
	public UIInput m_Input;

	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_MsgLabel;
	[SerializeField]
	private UILabel m_OKButtonLabel;
	[SerializeField]
	private UILabel m_CancelButtonLabel;
	[SerializeField]
	private UILabel m_PassInputMsg;
	#endregion

	public string m_AnswerWord;
	public bool m_isResult;
	private UIFocusableComponent m_FocusCom;

	public string AnswerWord { get { return m_AnswerWord; } set { m_AnswerWord = value; } }

	protected override void Awake()
	{
		base.Awake();

		m_isResult = false;
		// Sizing the collider to the screen's pixel width and height makes it span the whole
		// screen, so clicks anywhere land on this window.
		m_ScreenCollider.size = new Vector3( Screen.width, Screen.height, 1.0f );
		SetFocus();
	}

	public void Modal()
	{
		Vector3 pos = this.gameObject.transform.position;
		// Scaling by lossyScale.z keeps the offset at -600 local units; for example, a
		// lossyScale.z of 0.0025 gives a world z of -1.5.
		pos.z = -600f * this.gameObject.transform.lossyScale.z;
		this.gameObject.transform.position = pos;
	}

	private void SetText()
	{
		PvRoomWindowManager mng = PvRoomWindowManager.inst;
		m_TitleLabel.text			= mng.m_TextDict[(int)PvRoomWindowManager.TEXT_KEY.PASS_TITLE];
		m_MsgLabel.text				= mng.m_TextDict[(int)PvRoomWindowManager.TEXT_KEY.PASS_MSG];
		m_OKButtonLabel.text		= mng.m_TextDict[(int)PvRoomWindowManager.TEXT_KEY.OK];
		m_CancelButtonLabel.text	= mng.m_TextDict[(int)PvRoomWindowManager.TEXT_KEY.CANCEL];
		m_PassInputMsg.text			= StringTable.GetStringTable( StringTable.TableData.PvRoomPassInputMsg );
	}

	void Start()
	{
		SetText();
	}

	void Update()
	{

	}

	public void Init( long uid, string pass )
	{
		m_AnswerWord	= pass;
		m_Input.label.text				= PvRoomWindowManager.inst.m_TextDict[ (int)PvRoomWindowManager.TEXT_KEY.PASSIN_TAP ];
	}

	public override void OnChildClick( GameObject component )
	{
		string componentName = component.name;
		if( componentName == FudaConst.BTN_OK )
		{
			ClickOK();
		}
		else if ( componentName == FudaConst.BTN_CANCEL )
		{
			// Only ClickOK sets m_isResult, so after Cancel it stays false.
			CommonUtilBase.SetActiveRecursively( this.gameObject, false );
		}
	}

	/// <summary>
	/// Left empty, so the back key does nothing while this window is shown.
	/// </summary>
	public override void OnBackKey()
	{
	}

	private void ClickOK()
	{
		m_isResult	= true;
		CommonUtilBase.SetActiveRecursively( this.gameObject, false );
	}

	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.MOUSE, this.gameObject );
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> wFocusObjList = new List<GameObject>();

		wFocusObjList.Add( m_Input.gameObject );
		// Each button is reached as its label's parent, so each label must stay a direct child of
		// its button.
		wFocusObjList.Add( m_OKButtonLabel.transform.parent.gameObject );
		wFocusObjList.Add( m_CancelButtonLabel.transform.parent.gameObject );

		return wFocusObjList;
	}
}
