/*
 * Builds a paged list of transporter destinations for one shop and NPC field, lets the player pick
 * one, and sends the choice to the server. Awake starts Init, which hides the window, awaits the
 * quest clear list, and stores the indices of matching entries from the global transport data in
 * m_transportIndices. InitBar then refreshes player status and builds the first page that has
 * bars. With no destinations an error dialog closes the window, with exactly one the submit dialog
 * opens straight away, and with two or more the window is shown. Close reports a bool to the
 * caller's callback and destroys the window, and m_backEventSkip marks when the window is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Avabel.AutoGuide;
using UnityEngine;

public class MainTowerTransporterLevelWindow : UiPanelControl, IAutoGuideFocusable
{
	private const string LevelBarObjectName = "MainTowerTransporterLevelBar";
	/// <summary>
	/// Bars per page; page N starts at index (N - 1) * 6 of m_transportIndices, so page 2 starts at
	/// index 6.
	/// </summary>
	private const int PAGE_BAR_MAX = 6;

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_CancelButtonLabel;

	[SerializeField]
	private UIGrid m_BarRoot;

	[SerializeField]
	private GameObject m_LeftButton;

	[SerializeField]
	private GameObject m_RightButton;

	/// <summary>
	/// Holds only the bars of the page now shown, and SetTransportLevelInfos rebuilds it.
	/// </summary>
	private List<MainTowerTransporterLevelBar> levelBarList = new List<MainTowerTransporterLevelBar>();

	private Vector4 offsetClipRange;

	private System.Action<bool> action;

	/// <summary>
	/// -1 means no item; any other value hides bar prices, is passed to the transport request and
	/// flips the submit dialog's last argument.
	/// </summary>
	private long m_UniqueItemNo = -1;
	private int m_PageNo = 1;
	private int m_MaxPage = 1;
	private int npcFieldNo;
	private int shop_no;

	private UIFocusableComponent m_FocusCom;
	/// <summary>
	/// True while the window is hidden; OnBackKey ignores the back key and MoveFocusPage waits
	/// while it is set.
	/// </summary>
	private bool m_backEventSkip = false;
	private List<int> m_transportIndices;

	private QuestClearInfo[] m_questClearInfo;
	private bool IsItemTransport { get { return m_UniqueItemNo != -1; } }

	/// <summary>
	/// Null until SetAutoGuideFocus runs; a bar whose mapId equals it gets a guide marker when
	/// built.
	/// </summary>
	private int? m_autoGuideTargetFieldNo;

	/// <summary>
	/// Sets no callback, leaves npcFieldNo and shop_no at 0 and m_UniqueItemNo at -1.
	/// </summary>
	public static MainTowerTransporterLevelWindow Create()
	{
		GameObject prefab = Resources.Load(GameConstants.MAIN_TOWER_TRANSPORTER_LEVEL_WINDOW_PREFAB_PATH) as GameObject;
		GameObject root    = GameObject.Find(GameConstants.UI_ROOT_PATH);
		GameObject window  = NGUITools.AddChild(root, prefab);
		MainTowerTransporterLevelWindow levelWindow = window.GetComponent<MainTowerTransporterLevelWindow>();
		return levelWindow;
	}

	public static MainTowerTransporterLevelWindow Create(System.Action<bool> result, int npc_Field_No, int in_shop_no)
	{
		return Create(result, npc_Field_No, in_shop_no, -1);
	}

	/// <summary>
	/// These fields are assigned after AddChild returns; Init reads shop_no and npcFieldNo only
	/// after awaiting the quest clear list.
	/// </summary>
	public static MainTowerTransporterLevelWindow Create(System.Action<bool> result, int npc_Field_No, int in_shop_no, long uniqueItemNo)
	{
		GameObject prefab = Resources.Load(GameConstants.MAIN_TOWER_TRANSPORTER_LEVEL_WINDOW_PREFAB_PATH) as GameObject;
		GameObject root    = GameObject.Find(GameConstants.UI_ROOT_PATH);
		GameObject window  = NGUITools.AddChild(root, prefab);

		MainTowerTransporterLevelWindow levelWindow = window.GetComponent<MainTowerTransporterLevelWindow>();
		levelWindow.action   = result;
		levelWindow.npcFieldNo = npc_Field_No;
		levelWindow.shop_no    = in_shop_no;
		levelWindow.m_UniqueItemNo = uniqueItemNo;
		return levelWindow;
	}

	private IEnumerator Init()
	{
		var elements = GlobalResources.GLOBAL_RESOURCES.mainTowerTransportData.elements;

		WindowOFF();
		yield return CommonApi.QuestClearListStart((res) =>
		{
			m_questClearInfo = res.infoS;
		});

		// Keeps an entry only if its shop and map match this window and its unlock quests are
		// cleared, preserving array order.
		for (int i = 0; i < elements.Length; ++i)
		{
			if (elements[i].shop_no != shop_no)
			{
				continue;
			}

			if (elements[i].mapId != npcFieldNo || !CheckUnlockQuestClear(elements[i]))
			{
				continue;
			}

			m_transportIndices.Add(i);
		}

		// Rounds up: 13 indices give 13 / 6 = 2 with remainder 1, so 3 pages; 0 indices give 0
		// pages, and InitBar's loop does not run.
		m_MaxPage = m_transportIndices.Count / PAGE_BAR_MAX;
		if (m_transportIndices.Count % PAGE_BAR_MAX != 0)
		{
			m_MaxPage++;
		}

		yield return InitBar();

		// With one bar InitBar has already opened the submit dialog, and with none the window is
		// closing, so only two or more bars reveal the list.
		if (levelBarList.Count >= 2)
		{
			WindowON();
		}
	}

	private IEnumerator InitBar()
	{
		CommonUtilBase.CreateConnectDialog();
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((obj) =>
		{
			PlayerController.inst.playerStatus.SetStatus(obj);
		}, new ChrStatRequestPacket());

		// Advances until a page yields bars; each index in range adds a bar, so the first page
		// stops the loop whenever any destination exists.
		while (m_PageNo <= m_MaxPage)
		{
			yield return SetTransportLevelInfos((m_PageNo - 1) * PAGE_BAR_MAX);

			if (levelBarList.Count != 0)
			{
				break;
			}

			m_PageNo++;
		}

		CommonUtilBase.DeleteConnectDialog();

		if (levelBarList.Count == 0)
		{
			var wnd = OkWindowExec.Create((res) => { }, StringTable.GetStringTable(StringTable.TableData.TELEPORTER_FAILURE_MESSAGE), StringTable.GetStringTable(StringTable.TableData.TELEPORTER_NO_DESTINATION_DIALOG));
			// Waits while wnd still evaluates true, so the window closes only after the dialog is
			// gone.
			yield return new WaitWhile(() => wnd);
			Close(false);
		}
		else if (levelBarList.Count == 1)
		{
			// isClose is true here, so cancelling or failing closes the whole window instead of
			// showing a one-item list.
			CreateSubmitDialog(levelBarList[0], true);
		}
	}

	/// <summary>
	/// On cancel or either of the two handled failure results, isClose chooses between Close(false)
	/// and WindowON; any other result closes with true.
	/// </summary>
	private void CreateSubmitDialog(MainTowerTransporterLevelBar bar, bool isClose)
	{
		MainTowerTransporterSubmitDialog.Create((isOk) =>
		{
			if (isOk == false)
			{
				if (isClose)
				{
					Close(false);
				}
				else
				{
					WindowON();
				}
				return;
			}

			CommonUtilBase.CreateConnectDialog();

			CommonApi.MainTowerTransportStart((result) =>
			{
				CommonUtilBase.DeleteConnectDialog();

				if (result == ServerApiResult.ANOTHER_TRANSPORTER_QUEST_CLEARED)
				{
					OkWindowExec.Create((res) =>
					{
						if (isClose) { Close(false); }
						else { WindowON(); }
					}, StringTable.GetStringTable(StringTable.TableData.TELEPORTER_FAILURE_MESSAGE), StringTable.GetStringTable(StringTable.TableData.TELEPORTER_FAILURE_DIALOG));
				}
				else if (result == ServerApiResult.ANOTHER_TRANSPORTER_STARTABLE_QUEST_EXIST)
				{
					OkWindowExec.Create((res) =>
					{
						if (isClose) { Close(false); }
						else { WindowON(); }
					}, StringTable.GetStringTable(StringTable.TableData.TELEPORTER_FAILURE_MESSAGE), StringTable.GetStringTable(StringTable.TableData.TELEPORTER_FAILURE_START_DIALOG));
				}
				else
				{
					Close(true);
				}
			}, bar.TransportLevelInfo.transportId, this, m_UniqueItemNo);
		}, bar.TransportLevelInfo, !IsItemTransport);
	}

	protected override void Awake()
	{
		base.Awake();

		m_TitleLabel.text        = StringTable.GetStringTable(StringTable.TableData.TELEPORTER_SELECT_PLACE);
		m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CANCEL_BTN);

		// Allocated here because Init, started on the next line, adds to it.
		m_transportIndices = new List<int>();
		StartCoroutine(Init());
	}

	private void Start()
	{
		// The arrow buttons get UiComponentControl so their clicks reach OnChildClick as "Left"
		// and "Right".
		m_LeftButton.AddComponent<UiComponentControl>().panelControll = this;
		m_RightButton.AddComponent<UiComponentControl>().panelControll = this;
	}

	private void Update()
	{
		// Checked every frame; logging out closes the window with true.
		if (NetManager.inst.isLogin == false)
		{
			Close(true);
		}
	}

	private void WindowOFF()
	{
		m_backEventSkip = true;

		CommonUtilBase.SetChildActiveRecursively(gameObject, false);
	}

	private void WindowON()
	{
		m_backEventSkip = false;

		CommonUtilBase.SetChildActiveRecursively(gameObject, true);
	}

	private void Close(bool _action)
	{
		// The callback runs before Destroy, so it sees the window still alive.
		if (action != null)
		{
			action(_action);
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// An unlock id above 0 must appear in the cleared list, and 0 or less means no requirement;
	/// with id1 = 0 and id2 = 15 only quest 15 is looked up.
	/// </summary>
	private bool CheckUnlockQuestClear(MainTowerTransportElement element)
	{
		int n;

		n = -1;
		if (element.unlock_quest_id1 > 0)
		{
			// A requirement with no cleared list loaded counts as locked.
			if (m_questClearInfo == null)
			{
				return false;
			}

			n = System.Array.FindIndex(m_questClearInfo, (info) =>
			{
				return info.quest_id == element.unlock_quest_id1;
			});

			if (n < 0)
			{
				return false;
			}
		}

		n = -1;
		if (element.unlock_quest_id2 > 0)
		{
			if (m_questClearInfo == null)
			{
				return false;
			}

			n = System.Array.FindIndex(m_questClearInfo, (info) =>
			{
				return info.quest_id == element.unlock_quest_id2;
			});

			if (n < 0)
			{
				return false;
			}
		}

		return true;
	}

	private IEnumerator SetTransportLevelInfos(int startIndex)
	{
		for (var i = 0; i < levelBarList.Count; i++)
		{
			// Destroy takes effect at frame end, so detaching first keeps old bars out of the grid
			// reposition below.
			levelBarList[i].gameObject.transform.parent = null;
			Destroy(levelBarList[i].gameObject);
		}

		levelBarList.Clear();

		var elements = GlobalResources.GLOBAL_RESOURCES.mainTowerTransportData.elements;
		// This local is the player's home field and hides the field of the same name; it only sets
		// the current location flag.
		var npcFieldNo = NetManager.inst.homeFieldNo;

		GameObject prefab = Resources.Load(GameConstants.MAIN_TOWER_TRANSPORTER_LEVEL_BAR_PREFAB_PATH) as GameObject;

		// startIndex 6 covers indices 6 to 11, stopping early when the list runs out.
		for (int i = startIndex; i < startIndex + PAGE_BAR_MAX; i++)
		{
			if (i >= m_transportIndices.Count)
			{
				break;
			}

			var index     = m_transportIndices[i];
			var element   = elements[index];
			var levelBar  = NGUITools.AddChild(m_BarRoot.gameObject, prefab);
			var levelInfo = levelBar.GetComponent<MainTowerTransporterLevelBar>();
			var bInCurrentLocation = false;

			levelBar.name = LevelBarObjectName;
			levelBar.AddComponent<UiComponentControl>().panelControll = this;
			levelInfo = levelBar.GetComponent<MainTowerTransporterLevelBar>();

			if (element.mapId == npcFieldNo)
			{
				bInCurrentLocation = true;
			}

			// A null target never equals an int, so no marker appears before SetAutoGuideFocus.
			if (element.mapId == m_autoGuideTargetFieldNo)
			{
				var component = UIAutoGuideFocus.Create(levelBar.transform);
				component.DockPosition = UIAutoGuideFocus.DockType.Right;
			}

			levelInfo.SetTransportLevelInfo(element, bInCurrentLocation);

			if (IsItemTransport)
			{
				levelInfo.SetPriceLabelEnable(false);
			}

			levelBarList.Add(levelBar.GetComponent<MainTowerTransporterLevelBar>());
		}

		// Rebuilding the focus list here keeps keyboard focus in step with the new bars.
		m_BarRoot.repositionNow = true;

		SetFocus();

		yield break;
	}

	/// <summary>
	/// Dispatches on the clicked object's name.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		var name = component.name;

		if (name == "Back")
		{
			Close(false);
		}
		else if (name == LevelBarObjectName)
		{
			var currentTransporterLevel = component.GetComponent<MainTowerTransporterLevelBar>();

			foreach (var levelBar in levelBarList)
			{
				levelBar.IsSelected = false;
			}

			currentTransporterLevel.IsSelected = true;

			// Hidden before the dialog opens; the dialog's cancel path calls WindowON to reveal it
			// again.
			WindowOFF();
			CreateSubmitDialog(currentTransporterLevel, false);
		}
		else if (name == "Left")
		{
			StartCoroutine(ShowBackPage());
		}
		else if (name == "Right")
		{
			StartCoroutine(ShowNextPage());
		}
	}

	private IEnumerator ShowNextPage()
	{
		WindowOFF();
		CommonUtilBase.CreateConnectDialog();

		int maxPage = m_PageNo + 1;

		// On the last page nothing is rebuilt, but the window is still hidden and shown again.
		if (maxPage <= m_MaxPage)
		{
			m_PageNo = maxPage;
			// ページ数
			yield return SetTransportLevelInfos((m_PageNo - 1) * PAGE_BAR_MAX);
		}

		CommonUtilBase.DeleteConnectDialog();
		WindowON();
	}

	private IEnumerator ShowBackPage()
	{
		WindowOFF();
		CommonUtilBase.CreateConnectDialog();

		// Page 1 is the floor; going back from it only toggles the window.
		if (m_PageNo - 1 > 0)
		{
			m_PageNo--;
			// ページ数
			yield return SetTransportLevelInfos((m_PageNo - 1) * PAGE_BAR_MAX);
		}

		CommonUtilBase.DeleteConnectDialog();
		WindowON();
	}

	public override void OnBackKey()
	{
		if (m_backEventSkip)
		{
			return;
		}

		Close(false);
	}

	private void SetFocus()
	{
		GameObject selectedObject = null;
		// The old focus component is destroyed and replaced so the new list takes effect, carrying
		// over its selection.
		if (m_FocusCom)
		{
			selectedObject = m_FocusCom.selectedObject;
			Destroy(m_FocusCom.gameObject);
		}

		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Both, gameObject);
		if (selectedObject)
		{
			m_FocusCom.selectedObject = selectedObject;
		}

		// Cancel moves focus to the cancel button, the label's parent, rather than closing.
		m_FocusCom.onCancelKeyAction = () => m_FocusCom.SelectObject(m_CancelButtonLabel.transform.parent.gameObject, pushUIStack:false);
	}

	private List<GameObject> GetFocusObjList()
	{
		var focusObjs = new List<GameObject>();
		foreach (var bar in levelBarList)
		{
			focusObjs.Add(bar.gameObject);
		}
		// Focus order is the bars, then left, cancel and right.
		focusObjs.Add(m_LeftButton);
		focusObjs.Add(m_CancelButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_RightButton);

		return focusObjs;
	}

	public void SetAutoGuideFocus(object parameter)
	{
		int mapId;

		if (parameter is int)
		{
			mapId = (int)parameter;
		}
		else
		{
			// Any non-int value must print as an integer, or int.Parse throws.
			mapId = int.Parse(parameter.ToString());
		}

		m_autoGuideTargetFieldNo = mapId;
		StartCoroutine(MoveFocusPage());
	}

	private IEnumerator MoveFocusPage()
	{
		// Waits until the window is shown, so paging does not run while Init or a dialog has it
		// hidden.
		while (m_backEventSkip)
		{
			yield return null;
		}

		var elements = GlobalResources.GLOBAL_RESOURCES.mainTowerTransportData.elements;

		for (int i = 0; i < m_transportIndices.Count; ++i)
		{
			var index = m_transportIndices[i];
			var element = elements[index];

			if (element.mapId != m_autoGuideTargetFieldNo)
			{
				continue;
			}

			// Index 8 gives page 8 / 6 + 1 = 2; m_PageNo is set to 3 so ShowBackPage steps back to
			// 2 and rebuilds it with the guide marker.
			var targetPage = i / PAGE_BAR_MAX + 1;
			m_PageNo = targetPage + 1;

			StartCoroutine(ShowBackPage());
			break;
		}
	}
}
