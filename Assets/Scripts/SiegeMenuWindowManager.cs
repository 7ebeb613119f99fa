/*
 * Runs the siege NPC menu. A single manager checks the player's guild and alliance through server
 * calls, works out whether a siege session is in progress, and finds which forts the alliance
 * owns. From those facts it opens a menu window in a chosen mode. When a fort is picked,
 * FortsSelectTask shows a destination dialog, checks ownership and entry time, and may let the
 * player pick a field from bars in the transport window before requesting a move command. The fort
 * list and time table filled by init, and the isSelected/selectedFieldNo pair set by button
 * callbacks, carry state between these coroutines.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SiegeMenuWindowManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake and cleared in Destroy; while it is non-null, Create hands back this instance
	/// instead of building another.
	/// </summary>
	public static SiegeMenuWindowManager inst = null;

	/// <summary>
	/// Built at the end of init; hidden while a fort is being handled and shown again whenever that
	/// flow backs out without moving.
	/// </summary>
	SiegeMenuWindow menuWindow = null;
	/// <summary>
	/// Created once in Awake and kept hidden until SelectFortsFieldExce fills it with field bars.
	/// </summary>
	TransportSelectWindow transportWindow = null;
	/// <summary>
	/// Filled by FortInfoListingStart in init and null before that; IsFortsOwnership checks for
	/// null, but isFortOwner and FortsSelectTaskInternal index it directly, so they rely on init
	/// having completed.
	/// </summary>
	SiegeFortSimpleInfo[] m_SiegeFortSimpleInfos = null;
	/// <summary>
	/// Set through the callback of GetNearInSessionTimeTable in init; JoinTowerExce reads its date
	/// and time strings to decide whether entry is open.
	/// </summary>
	SiegeTimeTableElement m_SiegeTimeTableEle = null;

	/// <summary>
	/// Read as minutes before the session end; the default is replaced in init when the constant
	/// table has a SIEGE_NON_ENTREE_TIME entry.
	/// </summary>
	int NON_ENTREE_TIME		= 3;		//締切時間(攻城戦バックアップ時などの制限)

	bool m_IsSession = false;
	bool m_isGuildMaster = false;
	bool m_isGuildSubMaster = false;
	int m_GuildNo = 0; 
	/// <summary>
	/// Three states: null while waiting, false after cancel or back key, true once a field bar is
	/// confirmed; SelectFortsFieldExce waits until it has a value.
	/// </summary>
	bool? isSelected = null;
	/// <summary>
	/// Meaningful only when isSelected is true.
	/// </summary>
	int selectedFieldNo = 0;

	public SiegeFortSimpleInfo[] SiegeFortSimpleInfos {get{return m_SiegeFortSimpleInfos;}}
	public SiegeTimeTableElement SiegeTimeTableEle {get{return m_SiegeTimeTableEle;}}
	public bool IsSession {get{return m_IsSession;}}
	public bool IsGuildMaster {get{return m_isGuildMaster;}}
	public bool IsGuildSubMaster {get{return m_isGuildSubMaster;}}
	public int GuildNo {get{return m_GuildNo;}}

	/// <summary>
	/// True if any listed fort's owner alliance equals alli_no; with forts owned by alliances 4 and
	/// 7, an alli_no of 7 gives true and 5 gives false.
	/// </summary>
	bool IsFortsOwnership(int alli_no)
	{
		if(m_SiegeFortSimpleInfos == null) return false;
		for(int i = 0; i < m_SiegeFortSimpleInfos.Length; i++){
			if(m_SiegeFortSimpleInfos[i].owner_allience_no == alli_no){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The transport window's back key, button and bar click callbacks are wired here before it is
	/// hidden, so SelectFortsFieldExce only has to fill bars and show it.
	/// </summary>
	void Awake()
	{		
		inst = this;
		transportWindow = TransportSelectWindow.Create();
		transportWindow.onBackKey += OnBackKey;
		transportWindow.onButtonClick += OnButtonClick;
		transportWindow.titleLabel.text = StringTable.GetStringTable(3511);
		transportWindow.cancelButtonLabel.text = StringTable.GetStringTable(2);
		transportWindow.barPanel.BarClickFunc = OnClickFortsFieldBar;
		transportWindow.gameObject.SetActive(false);
	}

	// ---------------------------------------------------------
	/// <summary>創成.</summary>
	public static SiegeMenuWindowManager Create(int npc_no, SiegeMenuWindow.CreateMode mode)
	{
		// A second call while a manager exists returns the running one, and its npc_no and mode
		// arguments are ignored.
		if(inst != null){
			return inst;
		} 

		GameObject root = new GameObject("SiegeMenuWindowManager");
		SiegeMenuWindowManager siegeWindowManager = root.AddComponent<SiegeMenuWindowManager>();
		// Init only starts the setup coroutine, so Create returns before any server call finishes
		// and the menu appears later.
		siegeWindowManager.Init(npc_no, mode);
		return siegeWindowManager;
	}

	Coroutine Init(int npc_no, SiegeMenuWindow.CreateMode mode)
	{
		return StartCoroutine(init(npc_no, mode));
	}

	/// <summary>
	/// Server steps run in order (guild, alliance, current time, fort list), and an early step can
	/// end the flow with a message before the later ones run.
	/// </summary>
	IEnumerator init(int npc_no, SiegeMenuWindow.CreateMode mode)
	{
		ConstElement nonEntreeTime = GlobalResources.GLOBAL_RESOURCES.constData.Find (GameConstants.SIEGE_NON_ENTREE_TIME);
		if(nonEntreeTime != null){
			// int.Parse throws if the constant's first value is not an integer.
			NON_ENTREE_TIME = int.Parse(nonEntreeTime.value [0]);
		}

		// This connecting dialog is deleted on each branch below before a message or choice window
		// is shown.
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.GetGuildInfoStart((guild_data, members) => {
			m_GuildNo = guild_data.guild_no;
			// The player is guild master when the guild leader number equals their chara number,
			// and sub master when the member matching their fieldPlayer number has sub_leader_flg
			// 1.
			m_isGuildMaster = guild_data.leader_no == PlayerController.inst.playerStatus.charaNo;
			var member = Array.Find(members, (item) => PlayerController.inst.fieldPlayer.playerNo == item.charactor_no);
			m_isGuildSubMaster = (member.sub_leader_flg == 1) ? true : false;
		}, 0, true);
		string npcName = GlobalResources.GLOBAL_RESOURCES.npcData.find(npc_no).name;

		// m_GuildNo stays 0 unless the callback sets a guild number, and zero or less means no
		// guild: the NPC's first text is shown, then the manager is destroyed once the player
		// closes it.
		if(m_GuildNo <= 0){
			CommonUtilBase.DeleteConnectDialog();
			yield return CreateMessageWindow(GlobalResources.GLOBAL_RESOURCES.npcTextData.GetText(npc_no, 1), npcName);
			Destroy();
			yield break;
		}

		var alli_no = 0;
		yield return CommonApi.SiegeGetAllianceInfo((data) => {alli_no = data.alli_no;}, 0);
		// Without an alliance, masters and sub masters are asked whether to make one (yes runs
		// MakeAllianceTask, no destroys), while other members get an OK notice and the manager is
		// destroyed at once without waiting for it.
		if(alli_no <= 0){
			CommonUtilBase.DeleteConnectDialog();
			if(m_isGuildMaster || m_isGuildSubMaster){
				YesNoExec.Create((res) => {
					if(res)
					{
						StartCoroutine(MakeAllianceTask());
					}
					else
					{
						Destroy();
					}
				}
				, StringTable.GetStringTable(3523)
				, StringTable.GetStringTable(3524)
				);
			}
			else{
				OkWindowExec.Create(
					(res) => { }
					, StringTable.GetStringTable(3521)
					, StringTable.GetStringTable(3522)
				);
				Destroy();
			}
			yield break;
		}

		var time = DateTime.Now;
		// The server time replaces the local time when the callback runs, so the session check
		// below follows the server clock.
		yield return OfficialPvMenuManager.GetNowTime((t) => time = t.Value, true);
		m_IsSession = GetNearInSessionTimeTable((table) => m_SiegeTimeTableEle = table, time);
		yield return CommonApi.FortInfoListingStart((res) => m_SiegeFortSimpleInfos = res);

		bool _isFortsOwner = false;
		if(alli_no > 0){
			_isFortsOwner = IsFortsOwnership(alli_no);
		}
		CommonUtilBase.DeleteConnectDialog();

		// During a session the caller's mode is kept and Home shows text 2; otherwise an owning
		// alliance gets FortsOwner (Home shows text 3), and everyone else sees text 2 and gets
		// FortsNotOwner.
		SiegeMenuWindow.CreateMode createMode = mode;
		if(m_IsSession){
			if(mode == SiegeMenuWindow.CreateMode.Home){
				yield return CreateMessageWindow(GlobalResources.GLOBAL_RESOURCES.npcTextData.GetText(npc_no, 2), npcName);
			}
		}
		else if(_isFortsOwner){
			if(mode == SiegeMenuWindow.CreateMode.Home){
				yield return CreateMessageWindow(GlobalResources.GLOBAL_RESOURCES.npcTextData.GetText(npc_no, 3), npcName);
			}
			createMode = SiegeMenuWindow.CreateMode.FortsOwner;
		}
		else{
			yield return CreateMessageWindow(GlobalResources.GLOBAL_RESOURCES.npcTextData.GetText(npc_no, 2), npcName);
			createMode = SiegeMenuWindow.CreateMode.FortsNotOwner;
		}

		// メニューウィンドウの生成
		menuWindow = SiegeMenuWindow.Create(
			new System.Action<GameConstants.WindowResult>(
				(res) => {
					// Any result from the menu window closes the whole manager.
					Destroy();						
				}
			)
			, createMode
		);
	}

	/// <summary>
	/// The transport window lives on its own object, so it is destroyed separately before this
	/// object; clearing inst lets Create build a fresh manager afterwards.
	/// </summary>
	void Destroy()
	{
		if(transportWindow) Destroy(transportWindow.gameObject);
		OfficialPvMenuManager.NowTime = null;
		inst = null;
		Destroy(gameObject);
	}
	
	// ---------------------------------------------------------
	IEnumerator CreateMessageWindow(string msg, string npcName)
	{	
		// Unity's overloaded == makes a destroyed window compare equal to null, which is what ends
		// this per-frame wait.
		var pageMsgWindow = UGUI.PagedMessageWindow.Create(null, 0f);
		pageMsgWindow.SetMessageInfo(msg, npcName);
		while(pageMsgWindow != null){
			yield return null;
		}
	}


	/// <summary>
	/// Started from the yes answer in init; closing the result window destroys the manager whether
	/// the call succeeded or not.
	/// </summary>
	IEnumerator MakeAllianceTask()
	{
		CommonUtilBase.CreateConnectDialog();
		// Starts as Error, so a callback that never fires counts as failure.
		ServerApiResult res = ServerApiResult.Error;
		yield return CommonApi.SiegeMakeAlliance((result) => res = result);
		CommonUtilBase.DeleteConnectDialog();
		var title = string.Empty;
		var message = string.Empty;
		if (res != ServerApiResult.Success) {
			title = StringTable.GetStringTable (3527);
			message = StringTable.GetStringTable (3528);
		}
		else
		{
			title = StringTable.GetStringTable (3525);
			message = StringTable.GetStringTable (3526);
		}
		OkWindowExec.Create (
			(bool _result) => {
				Destroy ();
			}
			, title
			, message
		);
	}

	
	/// <summary>
	/// When both the weekday and hold-time constants exist the result is computed from them;
	/// otherwise siegeTimeTableData.IsSession decides, and in both cases the element is passed to
	/// table.
	/// </summary>
	public static bool GetNearInSessionTimeTable(Action<SiegeTimeTableElement> table, DateTime now_time)
	{
		SiegeTimeTableElement timeTable = new SiegeTimeTableElement();
		bool isSession = false;

		var constele_wk = GlobalResources.GLOBAL_RESOURCES.constData.Find (GameConstants.SIEGE_HOLD_WEEKDAY);
		var constele = GlobalResources.GLOBAL_RESOURCES.constData.Find (GameConstants.SIEGE_HOLD_TIME);
		if(constele_wk != null && constele != null){
			// The constant is 1-based while DayOfWeek starts at Sunday = 0, so 1 maps to Sunday
			// and 7 to Saturday.
			System.DayOfWeek tgt_weekday = (System.DayOfWeek)(int.Parse(constele_wk.value[0]) - 1);
			var ts_start = TimeSpan.Parse(constele.value[0]);
			var ts_end = TimeSpan.Parse(constele.value[1]);
			// Both bounds are exclusive: a time exactly at the start or end time is not in
			// session.
			if(now_time.DayOfWeek == tgt_weekday && ts_start < now_time.TimeOfDay && ts_end > now_time.TimeOfDay)
			{
				isSession = true;
				timeTable.game_period = now_time;
			}
			else
			{
				isSession = false;
				// session開始までの時間
				var diff_day = (int)tgt_weekday - (int)now_time.DayOfWeek;
				if(diff_day < 0){
					diff_day += 7;
				}
				timeTable.game_period = now_time.AddDays(diff_day);
			}
			// The times are kept as text; JoinTowerExce parses them back with TimeSpan.Parse.
			timeTable.game_start_time = constele.value[0];
			timeTable.game_end_time = constele.value[1];
		}
		else{
			isSession = GlobalResources.GLOBAL_RESOURCES.siegeTimeTableData.IsSession((time_table) => timeTable = time_table, now_time);
		}

		table(timeTable);
		return isSession;
	}

	/// <summary>
	/// Entry point for a fort chosen in the menu window; it needs init to have filled the fort list
	/// and time table.
	/// </summary>
	public void FortsSelectTask(SiegeMenuWindow.CreateMode selectMode, SiegeFortsElement ele)
	{
		StartCoroutine(FortsSelectTaskInternal(selectMode, ele));
	}

	IEnumerator FortsSelectTaskInternal(SiegeMenuWindow.CreateMode selectMode, SiegeFortsElement ele)
	{
		// The menu stays hidden for the whole flow and is shown again on each path that ends
		// without moving.
		menuWindow.gameObject.SetActive(false);
		SiegeFortSimpleInfo fortInfo = Array.Find(m_SiegeFortSimpleInfos, (item) => item.fort_no == ele.fort_no);

		bool yes_no = false;
		yield return ShowDestinationDialog((res) => yes_no = res, ele, fortInfo);
		if(!yes_no){
			menuWindow.gameObject.SetActive(true);
			yield break;
		}

		// 目的地ウィンドウで是なら、移転確認ウィンドウへ移行する。
		int fieldNo = 0;
		CommonUtilBase.CreateConnectDialog();

		// ユーザーの争力情報を引っ張ってくる
		AllianceData allianceData = default(AllianceData);
		// The alliance is fetched again here, so ownership is checked against current server data,
		// not init's value.
		yield return CommonApi.SiegeGetAllianceInfo(
		                  (data) => {
			allianceData = data;
		}
		                  , 0
		                  );
		bool isOwner = isFortOwner(ele.fort_no, allianceData.alli_no);

		bool success = false;
		// FortsOwner mode goes through MoveTowerExce with the fort info; other modes go through
		// JoinTowerExce, which checks the entry time window.
		if(selectMode == SiegeMenuWindow.CreateMode.FortsOwner){
			yield return MoveTowerExce(
			(_success,_fieldNo) => { success = _success; fieldNo = _fieldNo; }
			, ele
			, fortInfo
			, isOwner
			);
		}
		else{
			yield return JoinTowerExce(
			(_success,_fieldNo) => { success = _success; fieldNo = _fieldNo; }
			, ele
			, isOwner
			);
		}

		if(!success){
			menuWindow.gameObject.SetActive(true);
			yield break;
		}

		int guildNo = 0;
		// The guild is checked again after the field choice; without one the move is refused and
		// the menu comes back after the OK.
		yield return CommonApi.GetGuildInfoStart(
                          (guild, members) => {guildNo = guild.guild_no;}
                        , 0
                        , false
                        );
		CommonUtilBase.DeleteConnectDialog();

		if(guildNo <= 0)
		{
			OkWindowExec.Create(
				(res) => {
					menuWindow.gameObject.SetActive (true);
				},
				StringTable.GetStringTable(3514),
				StringTable.GetStringTable(3515)
			);
			yield break;
		}

		// The entrance found for the chosen field supplies the position and angle passed with the
		// command, and the manager is destroyed right after sending, without waiting for a reply.
		FieldEntranceElement fieldEntranceElement = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(fieldNo, 0);
		GameCommandApi.RequestCommand(
			Module.gwn<string>(1260571226u),
			new object[]{
				fieldEntranceElement.field_no,
				fieldEntranceElement.position_x,
				fieldEntranceElement.position_y,
				fieldEntranceElement.position_z,
				fieldEntranceElement.angle
			}
		);
		Destroy();
	}

	/// <summary>
	/// Unlisted forts give false; a listed fort gives true only when its owner alliance equals
	/// allianceNo.
	/// </summary>
	bool isFortOwner(int fort_no, int allianceNo)
	{
		for(int i = 0; i < m_SiegeFortSimpleInfos.Length; i++){
			if(fort_no == m_SiegeFortSimpleInfos[i].fort_no){
				return m_SiegeFortSimpleInfos[i].owner_allience_no == allianceNo;
			}
		}
		return false;
	}

	// 部隊一覧取得
	public IEnumerator GetAllianceNames(Action<string> result, SiegeFortSimpleInfo info)
	{
		// With an owning alliance and guild, the owner's guild line comes first and the other
		// guilds follow; otherwise string 3510 is returned instead.
		string ownerLine = null;
		string otherLines = null;
		
		if(info.owner_allience_no > 0 && info.owner_guild_no > 0){
			CommonUtilBase.CreateConnectDialog();
			AllianceData[] temp_infoS = new AllianceData[0];
			yield return CommonApi.SiegeGetAllianceGuild((data)=>temp_infoS=data,info.owner_allience_no);
			CommonUtilBase.DeleteConnectDialog();
			
			for(int i=0;i<temp_infoS.Length;i++)
			{
				if(temp_infoS[i].guild_no == info.owner_guild_no)
				{
					ownerLine = string.Format(Module.gwm<string>(2134479071u), temp_infoS[i].guild_name);
				}
				else
				{
					otherLines += string.Format(Module.gwl<string>(1582585735u), temp_infoS[i].guild_name);
				}
			}
			// The owning guild's line comes first and the other guilds follow. A null otherLines adds
			// nothing to the string, and the trailing newline is trimmed.
			result((ownerLine+otherLines).TrimEnd(new [] {'\n'}));
		}
		else
		{
			result(StringTable.GetStringTable(3510));
		}
	}
	
	//--
	IEnumerator ShowDestinationDialog(Action<bool> result, SiegeFortsElement ele, SiegeFortSimpleInfo fortInfo)
	{
		// Message 3873 replaces 3512 when world select is on and the current server group differs
		// from the international server number.
		string msg = string.Format(StringTable.GetStringTable(3512), ele.fort_name);
		
		if (ChannelSelectWindow.isWorldSelect == true
			&& ServerInfo.currentServerInfo.serverGroupNo != ChannelSelectWindow.interNationalServerNo)
		{
			msg = string.Format(StringTable.GetStringTable(3873), ele.fort_name);
		}

		string msg_name = string.Format(StringTable.GetStringTable(3532), ele.fort_name);
		string msg_nameS = null;
		// Names are fetched before the dialog is built, so every label is filled when it first
		// appears.
		yield return GetAllianceNames((name) => msg_nameS = name, fortInfo);
		
		YesNoWindowWithFrame yesno_obj = YesNoWindowWithFrame.Create(result);	
		yesno_obj.SetModal();

		// An extra label parented to the dialog shows the fort name near the top, and the main
		// message is moved down and rescaled to make room.
		GameObject labelObject = new GameObject("segeNameLabel");
		UILabel siegeNameLabel = labelObject.AddComponent<UILabel>();
		labelObject.transform.parent = yesno_obj.transform;
		siegeNameLabel.font = yesno_obj.Msg.font;
		siegeNameLabel.text = msg_name;
		siegeNameLabel.transform.localPosition = new Vector3(0, 110, -1);
		siegeNameLabel.transform.localScale = new Vector3(30,30,1);
		yesno_obj.Msg.transform.SetLocalPosY (-60);
		yesno_obj.Msg.transform.localScale = new Vector3(28,28,1);
		
		yesno_obj.SetMsgLabel(StringTable.GetStringTable(3511), msg, msg_nameS, string.Empty);
		yesno_obj.SetButtonLabel (StringTable.GetStringTable (11), StringTable.GetStringTable (12));
		yesno_obj.FrameMsg.transform.SetLocalPosY (45);
		yesno_obj.FrameSprite.transform.SetLocalPosY (60);
		
		// Waits until the dialog object is gone; the answer reaches the caller through result,
		// which was given to the dialog.
		yield return new WaitWhile (() => yesno_obj);
	}
	//--
	IEnumerator MoveTowerExce(Action<bool, int> result, SiegeFortsElement ele, SiegeFortSimpleInfo fortInfo, bool isOwner)
	{
		int fieldNo = 0;
		// Non-owners are refused, and result gets false with field 0 when the OK window is closed.
		if(!isOwner)
		{
			CommonUtilBase.DeleteConnectDialog();
			var okwin = OkWindowExec.Create(
				(res) => {
					result(false, fieldNo);
				},
				StringTable.GetStringTable(3514),
				StringTable.GetStringTable(3515)
				);		
			yield return new WaitWhile (() => okwin);
			yield break;
		}

		AllianceData[] allianceDatas = new AllianceData[0];
		yield return CommonApi.SiegeGetAllianceGuild((data)=>allianceDatas=data, 0);
		// The player's guild is looked up among the alliance's guilds by m_GuildNo; its join_time
		// is multiplied by 1000 before conversion.
		AllianceData allianceData = Array.Find(allianceDatas, (item) => item.guild_no == m_GuildNo);
		DateTime allianceJoinTime = CommonUtilBase.UnixTimeStampToDateTime(allianceData.join_time * 1000L);

		// A guild that joined after the fort last changed owner is refused: owner change at 10:00
		// and join at 12:00 fails, while a join at 9:00 goes on to field selection.
		if(fortInfo.owner_change_time < allianceJoinTime)
		{
			CommonUtilBase.DeleteConnectDialog();
			var okwin = OkWindowExec.Create(
				(res) => {
					result(false, fieldNo);
				},
				StringTable.GetStringTable(3514),
				StringTable.GetStringTable(3516)
				);		
			yield return new WaitWhile (() => okwin);		
		}
		else
		{
			CommonUtilBase.DeleteConnectDialog();
			yield return SelectFortsFieldExce(result, ele.released_field_no);
		}
	}
	//--
	IEnumerator JoinTowerExce(Action<bool, int> result, SiegeFortsElement ele, bool isOwner)
	{
		int fieldNo = 0;
		DateTime now_time = DateTime.Now;
		yield return OfficialPvMenuManager.GetNowTime((t) => now_time = t.Value, true);

		// Reads the time table set in init rather than refreshing it.
		DateTime period = SiegeTimeTableEle.game_period;
		TimeSpan startTime = TimeSpan.Parse(SiegeTimeTableEle.game_start_time);
		TimeSpan endTime = TimeSpan.Parse(SiegeTimeTableEle.game_end_time);

		// Entry is open only on the period's date, from the start time until NON_ENTREE_TIME
		// minutes before the end: with 20:00–21:00 and 3 minutes, 20:00 is allowed and 20:57 is
		// refused.
		if(period.Year != now_time.Year
		   || period.Month != now_time.Month
		   || period.Day != now_time.Day
		   || startTime > now_time.TimeOfDay
		   || endTime.Add(-TimeSpan.FromMinutes(NON_ENTREE_TIME)) <= now_time.TimeOfDay
		   ){
			CommonUtilBase.DeleteConnectDialog();
			var okwin = OkWindowExec.Create(
				(res) => {
					result(false, fieldNo);
				},
				StringTable.GetStringTable(3514),
				StringTable.GetStringTable(3517)
				);		
			yield return new WaitWhile (() => okwin);	
		}
		else
		{
			CommonUtilBase.DeleteConnectDialog();
			// Owners pick among the fort's fields; others go straight to the first entry of
			// fort_field_no.
			if(isOwner){
				yield return SelectFortsFieldExce(result, ele.fort_field_no);
			}
			else{
				result(true, ele.fort_field_no[0]);
			}
		}
	}

	IEnumerator SelectFortsFieldExce(Action<bool, int> result, int[] fieldNos)
	{
		// Reset first, so a value left from an earlier selection does not end the wait at once.
		isSelected = null;

		CreateFortFieldBar(fieldNos);
		transportWindow.gameObject.SetActive(true);
		// Ends when OnButtonClick, OnBackKey or the confirm dialog in OnClickFortsFieldBar sets
		// isSelected.
		yield return new WaitWhile (() => isSelected.HasValue == false);

		transportWindow.gameObject.SetActive(false);
		result(isSelected.Value, selectedFieldNo);
	}

	// 選択肢にバーを作成
	void CreateFortFieldBar(int[] fieldNos)
	{
		// Old bars are removed so repeat calls do not stack them, and field numbers missing from
		// fieldData get no bar.
		transportWindow.barPanel.AllBarDestroy();		
		for(int i = 0; i < fieldNos.Length; i++){
			FieldElement fieldElem = GlobalResources.GLOBAL_RESOURCES.fieldData.find(fieldNos[i]);			
			if(fieldElem != null){
				GameObject fieldBarObject = CommonApiBase.CreateUi(Module.gwo<string>(1190965769u), Module.gwm<string>(987423185u), true);
				fieldBarObject.AddComponent<UIDragPanelContents>().draggablePanel = transportWindow.barPanel.draggablePanel;
				SiegeFieldBar siegeFieldBar = fieldBarObject.GetComponent<SiegeFieldBar>();
				siegeFieldBar.Init(fieldElem);
				transportWindow.barPanel.AddBar(fieldBarObject);
			}
		}
		transportWindow.SetFocus();
		transportWindow.barPanel.ScrollReset();
		transportWindow.barPanel.BarRoot.repositionNow = true;
	}
	
	//-- ボタン系
	void OnButtonClick(GameObject component)
	{
		string buttonName = component.name;
		// Only the cancel button ends the wait; other buttons are ignored.
		if(buttonName == nameof(TransportSelectWindow.CancelButton))
		{
			isSelected = false;
		}
	}
	
	//--
	void OnBackKey()
	{
		isSelected = false;
	}
	
	//--
	void OnClickFortsFieldBar(GameObject barObject)
	{
		if(barObject == null){
			return;
		}

		SiegeFieldBar bar = barObject.GetComponent<SiegeFieldBar>();
		if(bar != null){
			// The list is hidden while the confirm dialog is shown; no brings it back and keeps
			// the wait going, yes records the field and ends the wait.
			transportWindow.gameObject.SetActive(false);
			FieldElement fieldEle = GlobalResources.GLOBAL_RESOURCES.fieldData.find(bar.filedNo);
			// 確認ウィンドウを挟む
			YesNoExec.Create((res) => {
				if(res){
					isSelected = true;
					selectedFieldNo = bar.filedNo;
				}
				else{
					transportWindow.gameObject.SetActive(true);
				}
			}
			, StringTable.GetStringTable(3511)
			, string.Format(StringTable.GetStringTable(3512), fieldEle.field_jname)
			);

		}

		return;
	}	
}
