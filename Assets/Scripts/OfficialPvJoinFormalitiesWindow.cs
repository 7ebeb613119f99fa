/*
 * Shows one team's details for an official PvP tournament, either as an own-team view with an
 * apply button or as a rival view without it. Each Create overload instantiates its prefab and
 * runs the matching Init, which stores the callback, team and tournament element and fills the
 * value labels. Awake fills the fixed captions, hooks up the buttons and builds keyboard focus.
 * Start runs after Init, so it can fetch the team's rank and member list. Closing the window
 * always reports to the stored callback and destroys the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OfficialPvJoinFormalitiesWindow : UiPanelControl
{
	[SerializeField] private UILabel LeftTitleLabel;
	[SerializeField] private UILabel LeaderLabel;
	[SerializeField] private UILabel LeaderTextLabel;
	[SerializeField] private UILabel PointLabel;
	[SerializeField] private UILabel PointTextLabel;
	[SerializeField] private UILabel RankLabel;
	[SerializeField] private UILabel RankTextLabel;
	[SerializeField] private UILabel MemberLabel;
	[SerializeField] private UILabel MemberTextLabel;
	[SerializeField] private UILabel ApplyButtonLabel;
	[SerializeField] private UILabel BackButtonLabel;
	[SerializeField] private UILabel RightTitleLabel;
	[SerializeField] private UIDraggablePanel DraggablePanel;
	[SerializeField] private UIGrid MemberGrid;

	private OfficialPvpTeamdata selectTeamData;
	private OfficialPvElement PvInSessionEle;
	private List<PlayerInfoBar> barList;

	private UIFocusableComponent m_FocusCom;

	System.Action<GameConstants.WindowResult> result;

	private bool isProcessing;

	/// <summary>
	/// Opens the own-team view. The tournament element is looked up by tournament_no, and numMax is
	/// shown as the member cap.
	/// </summary>
	public static OfficialPvJoinFormalitiesWindow Create(System.Action<GameConstants.WindowResult> res, OfficialPvpTeamdata data, int tournament_no, int numMax)
	{
		var ui = CommonApiBase.CreateUi(GameWebAPI.RespDataEntranceMenuOP_GetMenuData.OPvPMenuAssetPath, "OfficialPvJoinFormalitiesUi").GetComponent<OfficialPvJoinFormalitiesWindow>();

		ui.Init(res, data, tournament_no, numMax);

		return ui;
	}

	/// <summary>
	/// Opens the rival view, which uses the tournament element it is given.
	/// </summary>
	public static OfficialPvJoinFormalitiesWindow Create(System.Action<GameConstants.WindowResult> res, OfficialPvpTeamdata data, OfficialPvElement ele)
	{
		var ui = CommonApiBase.CreateUi(GameWebAPI.RespDataEntranceMenuOP_GetMenuData.OPvPMenuAssetPath, "OfficialPvPJoinMenu_RivalJoinFormalitiesUi").GetComponent<OfficialPvJoinFormalitiesWindow>();

		ui.Init(res, data, ele);

		return ui;
	}


	void Init(System.Action<GameConstants.WindowResult> res, OfficialPvpTeamdata data, int tournament_no, int numMax)
	{
		result = res;

		selectTeamData = data;
		// Start and SetTeamMemberInfos use this element for the rank request and the member
		// request.
		PvInSessionEle = GlobalResources.GLOBAL_RESOURCES.officialPvData.find(tournament_no);

		LeaderLabel.text = selectTeamData.leader_name;
		PointLabel.text = selectTeamData.score + "pt";
		// For example, member_num 3 and numMax 5 show as "3/5".
		MemberLabel.text = selectTeamData.member_num + "/" + numMax;
	}

	void Init(System.Action<GameConstants.WindowResult> res, OfficialPvpTeamdata data, OfficialPvElement ele)
	{
		result = res;

		selectTeamData = data;
		PvInSessionEle = ele;

		// Replaces the caption that Awake puts in the left title with the team name.
		LeftTitleLabel.text = selectTeamData.team_name;
		LeaderLabel.text = selectTeamData.leader_name;
		PointLabel.text = selectTeamData.score + "pt";
		// The rival view shows only the member count, with no cap.
		MemberLabel.text = selectTeamData.member_num.ToString();

		// Rival view drops the apply button, so afterwards ApplyButtonLabel is gone and
		// GetFocusObjList leaves it out of the list.
		Destroy(ApplyButtonLabel.transform.parent.gameObject);

		Vector3 pos = BackButtonLabel.transform.parent.localPosition;
		// Centers the back button horizontally and keeps its y and z.
		BackButtonLabel.transform.parent.localPosition = new Vector3(0f, pos.y, pos.z);
	}

	protected override void Awake()
	{
		base.Awake();

		barList = new List<PlayerInfoBar>();

		LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.CHARACTERS_INFO_ONLY_BRANCH);
		LeaderTextLabel.text = StringTable.GetStringTable(StringTable.TableData.OP_PVP_JOIN_MENU_LEADER);
		PointTextLabel.text = StringTable.GetStringTable(StringTable.TableData.OP_PVP_COLOSSEUM_POINT);
		RankTextLabel.text = StringTable.GetStringTable(StringTable.TableData.OP_PVP_COLOSSEUM_RANK);
		MemberTextLabel.text = StringTable.GetStringTable(StringTable.TableData.OP_PVP_COLOSSEUM_MEMBER);
		ApplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SERVER_APPLICATION);
		BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SERVER_BACK);
		RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.OP_PVP_CREATE_TEAM);

		// These controls send clicks back through OnChildClick. OnClickTask then matches on the
		// clicked object's name.
		ApplyButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		BackButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		// At this point the focus list holds only the buttons. ResetFocus adds the member bars
		// once they exist.
		SetFocus();
	}

	IEnumerator Start()
	{
		CommonUtilBase.CreateConnectDialog();

		// Stays 0 if the callback never sets it, so the label then shows "--".
		int myRank = 0;
		yield return OfficialPvMenuManager.GetMyTeamRank((rank) =>
		{
			myRank = rank;
		} ,selectTeamData, false, PvInSessionEle);

		// A rank of 7 shows "7", and a rank of 0 or below shows "--".
		RankLabel.text = myRank > 0 ? myRank.ToString() : "--";

		yield return SetTeamMemberInfos();

		CommonUtilBase.DeleteConnectDialog();
	}


	IEnumerator SetTeamMemberInfos()
	{
		var barPrefab = (GameObject)Resources.Load("Prefab/OPvP/PlayerInfoBar");

		// Starts empty, so no bars are created if the callback never supplies data.
		OfficialPvPteamMemberData[] datas = new OfficialPvPteamMemberData[0];
		yield return CommonApi.OPvPGetMemberinfo((dst) =>
		{
			datas = dst;
		}, PvInSessionEle.tournament_no, selectTeamData.team_no);
		
		GameObject go = null;
		for (int i = 0; i < datas.Length; i++)
		{
			// If the prefab fails to instantiate, that member is skipped.
			go = CommonApiBase.CreatePreUI(barPrefab, MemberGrid.transform);

			if (go != null)
			{
				var bar = go.GetComponent<PlayerInfoBar>();
				var drag = go.AddComponent<UIDragPanelContents>();
				drag.draggablePanel = DraggablePanel;
				bar.SetInfo(gameObject, "OPvP", datas[i], 420f);
				barList.Add(bar);
			}
		}
		// Lays out the grid once, after all the bars have been added.
		MemberGrid.Reposition();

		// Adds the new bars to the focus list.
		ResetFocus();
	}

	IEnumerator TeamApplyExec()
	{
		CommonUtilBase.CreateConnectDialog();

		yield return CommonApi.OPvPApplication((res) =>
		{
			CommonUtilBase.DeleteConnectDialog();

			// Both branches report YES and destroy the window after the OK dialog closes. Only the
			// success branch hides the window first, and only the not-set branch puts the leader
			// name into its message.
			if (res == ServerApiResult.NOT_SET_TEAM_YET)
			{
				OkWindowExec.Create((o_res) =>
				{
					result.Invoke(GameConstants.WindowResult.YES);
					Destroy(this.gameObject);
				}, StringTable.GetStringTable(StringTable.TableData.SERVER_APPLICATION), string.Format(StringTable.GetStringTable(StringTable.TableData.OP_PVP_SETTING_ERROR) ,LeaderLabel.text));
			}
			else
			{
				gameObject.SetActive(false);
				OkWindowExec.Create((o_res) =>
				{
					result.Invoke(GameConstants.WindowResult.YES);
					Destroy(this.gameObject);
				}, StringTable.GetStringTable(StringTable.TableData.SERVER_APPLICATION), StringTable.GetStringTable(StringTable.TableData.OP_PVP_APPLICATION_END));
			}
		} ,selectTeamData.team_no, PvInSessionEle.tournament_no);

	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	protected virtual IEnumerator OnClickTask(GameObject component)
	{
		// While this is true, SelectExec ignores member selections. The flag is cleared one frame
		// later.
		isProcessing = true;

		string name = component.name;

		if(name == "ApplyButton")
		{
			// The application request is sent only if the player confirms.
			YesNoExec.Create((res) =>
			{
				if(res) StartCoroutine(TeamApplyExec());
			} ,StringTable.GetStringTable(StringTable.TableData.SERVER_APPLICATION), string.Format(StringTable.GetStringTable(StringTable.TableData.OP_PVP_ASK_APPLICATION), LeaderLabel.text));
		}
		else if(name == "BackButton")
		{
			// Destroy takes effect at the end of the frame, so the callback still runs while the
			// object is alive.
			Destroy(gameObject);
			result(GameConstants.WindowResult.NO);
		}

		yield return null;

		isProcessing = false;
	}

	public override void OnBackKey()
	{
		// The back key does nothing while an overlay panel, such as a confirmation dialog, is
		// open.
		if (OverlayUiPanelControl.isExist)
			return;

		result(GameConstants.WindowResult.NO);
		Destroy(gameObject);
	}

	/// <summary>
	/// Opens the profile of a member bar's player and hides this window until the profile reports
	/// back. Bars without member data are ignored.
	/// </summary>
	void SelectExec(PlayerInfoBar bar)
	{
		if (isProcessing)
			return;

		var data = bar.MemberData;

		if (!data.HasValue)
			return;

		FriendProfileExec.Create( (FriendManager.Result result) =>
		{
			gameObject.SetActive(true);

		},
		data.Value.char_no);

		gameObject.SetActive(false);
	}

	void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LINKAGE_PARENT, this.gameObject);
	}

	void ResetFocus()
	{
		m_FocusCom.SetParts(GetFocusObjList(), false);
	}

	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();

		// This is null in the rival view once Init's destroy has taken effect, so the apply button
		// is left out.
		if (ApplyButtonLabel != null)
			list.Add(ApplyButtonLabel.transform.parent.gameObject);
		list.Add(BackButtonLabel.transform.parent.gameObject);

		foreach (var bar in barList)
		{
			list.Add(bar.gameObject);
		}

		return list;
	}
}
