/*
 * Builds the guild menu panel: on start it hides its children and asks the server for the player's
 * guild, then greys out and disables buttons depending on whether the player has a guild and what
 * rank they hold, and finally shows itself again. Clicks come in through OnChildClick and run as
 * one coroutine at a time, dispatched by the clicked child's object name to the create/breakup,
 * guild style, point-get shop, guild room and help book flows. Most flows hide this panel while
 * their dialog is open. On cancel or failure they call WindowDisp to bring the panel back; on
 * success they destroy it and show the main UI again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildNpcMenu : UiPanelControl
{
	[SerializeField] private GameObject CreateButton = default(GameObject);
	[SerializeField] private UISlicedSprite CreateBack = default(UISlicedSprite);
	[SerializeField] private UILabel CreateLabel = default(UILabel);
	/// <summary>
	/// Cleared while a point-get shop window is open, so OnBackKey does nothing until that window
	/// is gone.
	/// </summary>
	public bool m_enableBack = true;
	[SerializeField] private UISlicedSprite PointGetBack = default(UISlicedSprite);
	[SerializeField] private UILabel PointGetLabel = default(UILabel);
	[SerializeField] private GameObject m_helpBookButton = default(GameObject);
	[SerializeField] private GameObject m_guildStyleButton = default(GameObject);
	[SerializeField] private UISlicedSprite m_guildStyleBack = default(UISlicedSprite);
	[SerializeField] private UILabel m_guildStyleLabel = default(UILabel);
	[SerializeField] private GameObject m_guildRoomButton = default(GameObject);
	[SerializeField] private UISlicedSprite m_guildRoomBack = default(UISlicedSprite);
	[SerializeField] private UILabel m_guildRoomLabel = default(UILabel);
	private int leaderNo;
	private int m_guildLv;
	/// <summary>
	/// The grey tint is only visual; clicks are actually blocked by disabling the button's Collider
	/// alongside it.
	/// </summary>
	private readonly Color32 OFF_BUTTON_COLOR = new Color32(141, 141, 141, 255);
	private readonly Color32 ON_BUTTON_COLOR = new Color32(255, 255, 255, 255);
	private bool m_isLeader;
	private bool m_isSubLeader;
	private string m_guildName;
	public bool m_belongFlag;
	public GuildPointGetBag guildPointGetBag;
	public GuildPointGetDetail guildPointGetDetail;
	/// <summary>
	/// Set while OnClickTask runs so that extra clicks are ignored; WindowDisp also clears it when
	/// the panel is shown again.
	/// </summary>
	private bool m_isProcessing;
	private HelpBookElement m_helpBookElement;
	[SerializeField] private UILabel[] WordingLabels = default(UILabel[]);

	protected override void Awake()
	{
		base.Awake();
		// The inspector must assign at least six labels, since indexes 0 to 5 are written
		// unconditionally.
		WordingLabels[0].text = StringTable.GetStringTable(StringTable.TableData.R79_0002);
		WordingLabels[1].text = StringTable.GetStringTable(StringTable.TableData.R76_0005);
		WordingLabels[2].text = StringTable.GetStringTable(StringTable.TableData.R76_0007);
		WordingLabels[3].text = StringTable.GetStringTable(StringTable.TableData.R111_0009);
		WordingLabels[4].text = StringTable.GetStringTable(StringTable.TableData.R1_0061);
		WordingLabels[5].text = StringTable.GetStringTable(StringTable.TableData.R1_0062);
		SetHelpBookElement();
		SetFocus();
	}

	private void SetHelpBookElement()
	{
		// The help book is looked up only when an enabled invite entry exists; otherwise
		// m_helpBookElement stays null and the help button is hidden.
		var data = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.GuildRoomMenu);
		if (data.HasValue && data.Value.isEnable)
			m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(data.Value.help_book_id);

		if (m_helpBookElement == null)
			m_helpBookButton.SetActive(false);
	}

	private IEnumerator Start()
	{
		// ギルド未作成判定
		CommonUtilBase.SetChildActiveRecursively(gameObject, false);
		// Children are hidden before this check so no button can be clicked before its enabled
		// state is set from the server data.
		yield return GuildBelongCheck();

		WindowDisp();
	}

	private void ChangeGuildStyleButton(bool _b)
	{
		if (_b)
		{
			m_guildStyleButton.GetComponent<Collider>().enabled = true;
			m_guildStyleBack.color = ON_BUTTON_COLOR;
			m_guildStyleLabel.color = ON_BUTTON_COLOR;
		}
		else
		{
			m_guildStyleButton.GetComponent<Collider>().enabled = false;
			m_guildStyleBack.color = OFF_BUTTON_COLOR;
			m_guildStyleLabel.color = OFF_BUTTON_COLOR;
		}
	}

	private IEnumerator GuildBelongCheck()
	{
		GuildMemberInfo[] _members = null;

		CommonUtilBase.CreateConnectDialog();
		// The callback fills the guild fields. If it never runs, leaderNo keeps its default of 0
		// and the player is treated as having no guild.
		yield return CommonApi.GetGuildInfoStart((info, member) =>
		{
			leaderNo = info.leader_no;
			m_guildLv = info.lv;
			m_guildName = info.name;
			_members = member;
		}, 0, true);

		// A leader number of zero or below means no guild. Point-get, guild room and style buttons
		// are disabled, and the create button keeps its colliders and offers creation.
		if (leaderNo <= 0)
		{
			CreateLabel.text = StringTable.GetStringTable(StringTable.TableData.R76_0005);
			m_belongFlag = false;
			PointGetBack.transform.parent.GetComponent<Collider>().enabled = false;
			PointGetBack.color = OFF_BUTTON_COLOR;
			PointGetLabel.color = OFF_BUTTON_COLOR;
			m_guildRoomBack.transform.parent.GetComponent<Collider>().enabled = false;
			m_guildRoomBack.color = OFF_BUTTON_COLOR;
			m_guildRoomLabel.color = OFF_BUTTON_COLOR;
			ChangeGuildStyleButton(false);
		}
		else
		{
			CreateLabel.text = StringTable.GetStringTable(StringTable.TableData.R111_0003);
			// A member who is not the leader gets the create/breakup button disabled, so only the
			// leader can reach the breakup path in GuildCreateTask.
			if (leaderNo != PlayerController.inst.fieldPlayer.playerNo)
			{
				CreateButton.GetComponent<Collider>().enabled = false;
				CreateBack.color = OFF_BUTTON_COLOR;
				CreateLabel.color = OFF_BUTTON_COLOR;
			}
			// Style is disabled here in every case; WindowDisp decides its final state from rank
			// and guild level.
			ChangeGuildStyleButton(false);

			m_belongFlag = true;
			m_isLeader = leaderNo == PlayerController.inst.fieldPlayer.playerNo;

			if (_members != null)
			{
				var guildinfo = System.Array.Find(_members,
					info => PlayerController.inst.fieldPlayer.playerNo == info.charactor_no);

				m_isSubLeader = guildinfo.sub_leader_flg == 1;
			}
		}

		CommonUtilBase.DeleteConnectDialog();
	}

	public void WindowDisp()
	{
		CommonUtilBase.SetActiveRecursively(gameObject, true);
		// Style is enabled only for a leader or sub-leader whose guild level is at least 2. For
		// example, a leader of a level 1 guild sees it greyed out.
		ChangeGuildStyleButton((m_isLeader || m_isSubLeader) && !(m_guildLv < 2));
		if (m_helpBookElement == null)
			m_helpBookButton.SetActive(false);
		m_isProcessing = false;
	}

	/// <summary>
	/// Checks for a pending guild application first. If one blocks the action, it shows a notice
	/// and then redisplays the panel. Otherwise it opens the breakup dialog for members or the
	/// create dialog for non-members. It returns once a dialog is created, not when the dialog
	/// closes.
	/// </summary>
	public IEnumerator GuildCreateTask()
	{
		var enable = false;
		System.Nullable<bool> lastResult = null;
		System.Action<ServerApiResult> stop = _ => { };

		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.GetGuildApplicationStart((in_enable, in_no, in_result) =>
		{
			enable = in_enable;
			lastResult = in_result;
		});

		// When the query returned a result, the application is cancelled with a callback that
		// ignores its outcome.
		if (lastResult.HasValue)
			CommonApi.CancelGuildApplicationStart(stop);

		CommonUtilBase.DeleteConnectDialog();

		// enable comes from the application query, and true here leads only to the notice window,
		// not to create or breakup.
		if (enable)
		{
			CommonUtilBase.SetActiveRecursively(gameObject, false);
			OkWindowExec.Create(res =>
			{
				WindowDisp();
			}
			, StringTable.GetStringTable(StringTable.TableData.R1_0038)
			, StringTable.GetStringTable(StringTable.TableData.R111_0004) + "\n\n" + StringTable.GetStringTable(StringTable.TableData.R1_0039));
		}
		else
		{
			CommonUtilBase.SetActiveRecursively(gameObject, false);
			if (m_belongFlag)
			{
				// ギルド所属中
				GuildBreakupExec.Create(res =>
				{
					if (res == GuildManager.Result.Success)
					{
						DestroyImmediate(gameObject);
						UIManager.MainUIVisible = true;
					}
					else
						WindowDisp();
				});
			}
			else
			{
				GuildCreateExec.Create(res =>
				{
					if (res == GuildManager.Result.Success)
					{
						DestroyImmediate(gameObject);
						UIManager.MainUIVisible = true;
					}
					else
						WindowDisp();
				});
			}
		}
	}
	public override void OnChildClick(GameObject component)
	{
		// Guards against starting a second click flow while one is still running.
		if (m_isProcessing) return;

		StartCoroutine(OnClickTask(component));
	}
	private IEnumerator OnClickTask(GameObject component)
	{
		m_isProcessing = true;

		// Case labels must match the child GameObject names in the prefab exactly; unmatched names
		// do nothing.
		switch (component.name)
		{
			case "createButton":
				yield return GuildCreateTask();
				break;
			case "guildStyleButton":
				CommonUtilBase.SetActiveRecursively(gameObject, false);
				OkWindowExec.Create(_res =>
				{
					CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "");
					CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "");
				}
				, StringTable.GetStringTable(StringTable.TableData.R140_0001)
				, StringTable.TrimDoubleQuotes(StringTable.GetStringTable(StringTable.TableData.R140_0002)));
				// The panel is destroyed right after the dialog is created, so the dialog's
				// callback does not come back to this panel.
				DestroyImmediate(gameObject);
				UIManager.MainUIVisible = true;
				break;
			case "pointGetButton":
				CommonUtilBase.SetActiveRecursively(gameObject, false);
				// The first callback runs a single point-get and the second a bulk get. Each
				// forwards the four filter flags chosen in the select window.
				GuildPointGetSelect.Create(
					(isNoDetailCheck, isCntCheck, isNoUpgradeItemCheck, isNoRareItemCheck) =>
						CommonUtilBase.StartCoroutine(PointGetExec(isNoDetailCheck, isCntCheck, isNoUpgradeItemCheck, isNoRareItemCheck)),
					(isNoDetailCheck, isCntCheck, isNoUpgradeItemCheck, isNoRareItemCheck) =>
						CommonUtilBase.StartCoroutine(PointBulkGetExec(isNoDetailCheck, isCntCheck, isNoUpgradeItemCheck, isNoRareItemCheck)));
				break;
			case "guildRoomButton":
				yield return GuildRoomExec();
				break;
			case "HelpBookButton":
			case "HelpBookButton_guild":
				OnClickHelpBook();
				break;
		}

		// For the point-get case this runs at once, while the shop runs in its own coroutine; the
		// panel stays hidden until that coroutine calls WindowDisp.
		m_isProcessing = false;
	}

	public override void OnBackKey()
	{
		// Back is refused while a point-get shop is open, so this panel cannot be destroyed
		// underneath it.
		if (!m_enableBack)
			return;

		UIManager.MainUIVisible = true;
		DestroyImmediate(gameObject);
	}

	private void OnClickHelpBook()
	{
		if (m_helpBookElement == null) return;

		// The whole panel is deactivated and reactivated when the help content closes.
		gameObject.SetActive(false);
		HelpContentExec.Create(res => gameObject.SetActive(true), m_helpBookElement);
	}

	private void SetFocus()
	{
		var focusObjects = new List<GameObject>();
		focusObjects.Add(CreateButton);
		focusObjects.Add(m_guildStyleButton);
		focusObjects.Add(PointGetLabel.transform.parent.gameObject);
		focusObjects.Add(m_guildRoomButton);
		// List order sets the vertical focus order. This path must exist under the panel or the
		// .gameObject access throws.
		focusObjects.Add(transform.Find("no_guild/help_bookObj/HelpBookButton_guild").gameObject);
		focusObjects.Add(m_helpBookButton);

		UIFocusableComponent.CreateAndSetFocus(focusObjects.ToArray(), UIFocusableComponent.OperationMode.Vertical, gameObject);
	}

	private IEnumerator PointGetExec(bool IsNoDetailCheck, bool IsCntCheck, bool IsNoUpgradeItemCheck, bool IsNoRareItemCheck)
	{
		var shopWindowGo = Resources.Load("Prefabs/PointGetWindow/ShopWindow/ShopWindow");
		var shopObject = Instantiate(shopWindowGo);
		// Copies the prefab name so the instance is not named with the "(Clone)" suffix.
		shopObject.name = shopWindowGo.name;

		var shopWindow = ((GameObject)shopObject).GetComponent<ShopWindowManager>();
		shopWindow.IsNoDetailCheck = IsNoDetailCheck;
		shopWindow.IsCntCheck = IsCntCheck;
		shopWindow.IsNoUpgradeItemCheck = IsNoUpgradeItemCheck;
		shopWindow.IsNoRareItemCheck = IsNoRareItemCheck;

		shopWindow.SetGuildPointGet();

		m_enableBack = false;
		// A destroyed Unity object compares equal to null, so this polls once per frame until the
		// shop window is destroyed.
		while (shopObject != null)
		{
			yield return null;
		}

		m_enableBack = true;
		// The main UI is hidden again because this panel is about to be shown once more.
		UIManager.MainUIVisible = false;
		WindowDisp();
	}

	/// <summary>
	/// Same as PointGetExec, except the shop window is put into bulk-get mode.
	/// </summary>
	private IEnumerator PointBulkGetExec(bool IsNoDetailCheck, bool IsCntCheck, bool IsNoUpgradeItemCheck, bool IsNoRareItemCheck)
	{
		var shopWindowGo = Resources.Load("Prefabs/PointGetWindow/ShopWindow/ShopWindow");
		var shopObject = Instantiate(shopWindowGo);
		shopObject.name = shopWindowGo.name;

		var shopWindow = ((GameObject)shopObject).GetComponent<ShopWindowManager>();
		shopWindow.IsNoDetailCheck = IsNoDetailCheck;
		shopWindow.IsCntCheck = IsCntCheck;
		shopWindow.IsNoUpgradeItemCheck = IsNoUpgradeItemCheck;
		shopWindow.IsNoRareItemCheck = IsNoRareItemCheck;

		shopWindow.SetGuildPointBulkGet();

		m_enableBack = false;
		while (shopObject != null)
		{
			yield return null;
		}

		m_enableBack = true;
		UIManager.MainUIVisible = false;
		WindowDisp();
	}

	private IEnumerator GuildRoomExec()
	{
		CommonUtilBase.SetActiveRecursively(gameObject, false);

		// When the guild room is open, a yes/no dialog with the guild name offers to enter it;
		// otherwise the room creation dialog opens.
		if (NetManager.inst.isGuildRoomOpen)
		{
			YesNoExec.Create((result) =>
			{
				if (result)
				{
					CommonApi.GuildRoomEntry();
					UIManager.MainUIVisible = true;
					DestroyImmediate(gameObject);
				}
				else
					WindowDisp();
			}
			, StringTable.GetStringTable(StringTable.TableData.R121_0001)
			, string.Format(StringTable.GetStringTable(StringTable.TableData.R121_0002), m_guildName))
			.SetButtonText(StringTable.GetStringTable(StringTable.TableData.R121_0003), StringTable.GetStringTable(StringTable.TableData.R121_0004));

			// Waits only one frame; the dialog callback handles the outcome later.
			yield return null;
		}
		else
		{
			GuildRoomCreateExec.Create((result) =>
			{
				if (result == GuildManager.Result.Success)
				{
					DestroyImmediate(gameObject);
					UIManager.MainUIVisible = true;
				}
				else
					WindowDisp();
			});

			yield return null;
		}
	}
}
