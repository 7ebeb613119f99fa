/*
 * Shows the quest NPC menu and routes its button clicks. Awake fills the labels from the string
 * table, and each click runs OnClickTask as a coroutine. CloseButton destroys the panel at once.
 * Any other button first opens the NPC quest menu and hides this panel until that window is
 * destroyed. Then QuestButton closes the panel, and TalkButton shows a paged message in the same
 * hide-and-wait way. WindowOFF and WindowON set a flag so that the back key is ignored while a
 * child window is open.
 */
using UnityEngine;
using System.Collections;

public class QuestNpcMenu : UiPanelControl
{
	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UILabel m_closeButtonLabel;
	[SerializeField]
	private UILabel m_questButtonLabel;
	[SerializeField]
	private UILabel m_talkButtonLabel;

	/// <summary>
	/// True between WindowOFF and WindowON, so OnBackKey does nothing while a child window is
	/// shown.
	/// </summary>
	bool m_backEventSkip;

	protected override void Awake()
	{
		base.Awake();

		m_titleLabel.text = StringTable.GetStringTable( StringTable.TableData.QuestNPC_Title_Name );
		m_closeButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.QuestNPC_Button_Close );
		
		m_questButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.QuestNPC_Button_Name );

		m_talkButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.QuestNPC_Button_Talk );
	}



	public void WindowOFF()
	{
		m_backEventSkip = true;
		CommonUtilBase.SetChildActiveRecursively( this.gameObject , false);
	}

	public void WindowON()
	{
		m_backEventSkip = false;
		CommonUtilBase.SetChildActiveRecursively( this.gameObject , true);
	}

	IEnumerator NPCTalk( string _msg )
	{
		var messageWindow = UGUI.PagedMessageWindow.Create( null, 0 );
		if( messageWindow )
		{
			messageWindow.SetMessageInfo( _msg );	//	表示メッセージ設定
		}
		this.WindowOFF();
		// If Create returned nothing, the loop ends at once and the panel is shown again
		// immediately.
		while( messageWindow )		//	messageWindowが破棄されるまで待つ
		{
			yield return null;
		}
		this.WindowON();
	}

	void WindowClose()
	{
		Destroy( this.gameObject );
	}

	public override void OnChildClick ( GameObject component )
	{
		base.StartCoroutine(OnClickTask( component ));
	}
	
	IEnumerator OnClickTask( GameObject component )
	{
		string sName = component.name;

		if(sName == "CloseButton" )
		{
			this.WindowClose();

			yield break;
		}

		// Every name except CloseButton reaches this point, so TalkButton also opens the quest
		// menu and only talks after that menu is closed.
		GameObject window = QuestUtil.CreateNPCQuestMenu(new int[1] { 0 });

		this.WindowOFF();

		while( window )		//	windowが破棄されるまで待つ
		{
			yield return null;
		}

		this.WindowON();


		if( sName == "QuestButton" )
		{
			this.WindowClose();
		}
		
		if( sName == "TalkButton" )
		{
			yield return NPCTalk( StringTable.GetStringTable( StringTable.TableData.QuestNPC_Talk_02 ) );
		}

		yield return null;
		
	}


	/// <summary>
	/// Closes the panel only when no child window has hidden it.
	/// </summary>
	public override void OnBackKey ()
	{
		if( m_backEventSkip )
		{
			return;
		}
		WindowClose();
		
		return;
	}

}
