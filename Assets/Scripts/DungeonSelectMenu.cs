/*
 * Runs a dungeon selection panel for an NPC: on creation it fills its labels, hides the help
 * button unless an enabled invite entry links a help book, sets input focus over three buttons,
 * hides the main UI and blocks gameplay. A click is routed by button name to open the evolution or
 * challenge dungeon menu (handing the NPC on), show help, or close. Any click other than help then
 * destroys the panel. Closing by button or back key restores the main UI and gameplay.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonSelectMenu : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_EvoDungeonButtonLebel;

	[SerializeField]
	private UILabel m_ChallengeDungeonButtonLebel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private GameObject m_helpBookButton;

	private NPCElement _npcElement;

	private HelpBookElement m_helpBookElement = null;

	/// <summary>
	/// Update clears this every frame, so only the first click in a frame is handled.
	/// </summary>
	private bool m_isClick = false;

	public virtual NPCElement npcElement
	{
		get
		{
			return _npcElement;
		}
		set
		{
			_npcElement = value;
			// Prepends campaign text to the plain label that SetText wrote in Awake, so setting
			// the NPC afterwards replaces it.
			m_ChallengeDungeonButtonLebel.text = RoutineCampaignUtil.GetCampaignNPCText(value) + StringTable.GetStringTable(StringTable.TableData.SEL_ダンジョン挑戦);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		SetText();
		SetHelpBookElement();
		SetFocus();
		UIManager.MainUIVisible = false;
		m_isClick = false;
		SceneManager.invalidGamePlay = true;
	}

	private void SetText()
	{
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.DUNGEON_NPC_TITLE);
		m_EvoDungeonButtonLebel.text = StringTable.GetStringTable(StringTable.TableData.SEL_進化合成);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MBFV_FR_閉じる);
		m_ChallengeDungeonButtonLebel.text = StringTable.GetStringTable(StringTable.TableData.SEL_ダンジョン挑戦);
	}

	private void SetHelpBookElement()
	{
		// The help book is looked up only when an invite entry exists and is enabled; otherwise it
		// stays null and the button is hidden.
		if (GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.DungeonSelectManager) is ContentInviteElement c && c.isEnable)
		{
			m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(c.help_book_id);
		}
		if (m_helpBookElement == null)
		{
			m_helpBookButton.SetActive(value: false);
		}
	}

	public override void OnChildClick(GameObject component)
	{
		if (m_isClick)
		{
			return;
		}
		m_isClick = true;
		string name = component.name;
		if (name == "ButtonEvoDungeon")
		{
			ClickEvoDungeonButton();
		}
		else if (name == "ButtonChallengeDungeon")
		{
			ClickChallengeDungeonButton();
		}
		else if (name == "ButtonHelp")
		{
			ClickHelpBookButton();
		}
		else if (name == "CloseButton")
		{
			ClickClose();
		}
		// A help click keeps the panel, which is only hidden while help shows.
		if (component.name != "ButtonHelp")
		{
			Object.Destroy(base.gameObject);
		}
	}

	private void Update()
	{
		m_isClick = false;
	}

	private void ClickEvoDungeonButton()
	{
		GameObject menuObject = Object.Instantiate(Resources.Load(ResourcePathManager.GetEvolutionDungeonMenuPrefabPath())) as GameObject;
		EvolutionDungeonMenuManager menuManager = menuObject.GetComponent<EvolutionDungeonMenuManager>();
		menuManager.npcElement = npcElement;
	}

	private void ClickChallengeDungeonButton()
	{
		GameObject menuObject = Object.Instantiate(Resources.Load(ResourcePathManager.GetChallengeDungeonMenuPrefab())) as GameObject;
		ChallengeDungeonMenuManager menuManager = menuObject.GetComponent<ChallengeDungeonMenuManager>();
		menuManager.npcElement = npcElement;
	}

	private void ClickClose()
	{
		SceneManager.invalidGamePlay = false;
		UIManager.MainUIVisible = true;
	}

	private void ClickHelpBookButton()
	{
		if (!(m_helpBookElement == null))
		{
			base.gameObject.SetActive(value: false);
			// The delegate passed here reactivates this panel.
			HelpContentExec.Create(delegate
			{
				base.gameObject.SetActive(value: true);
			}, m_helpBookElement);
		}
	}

	public override void OnBackKey()
	{
		ClickClose();
		Object.Destroy(base.gameObject);
	}

	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.INPUT, base.gameObject);
	}

	/// <summary>
	/// The help button is left out of focus navigation.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		return new List<GameObject>
		{
			m_EvoDungeonButtonLebel.transform.parent.gameObject,
			m_ChallengeDungeonButtonLebel.transform.parent.gameObject,
			m_CloseButtonLabel.transform.parent.gameObject
		};
	}
}
