/*
 * Runs a job-change menu as a Unity component. Start fetches the stored-job list and the character
 * status from the server. It then picks a path from the current job's rank, the level, whether the
 * job is stored, and the job experience. Jobs that are already stored, and ranks other than 0 and
 * 1, go to Init, which loads skills, equipment and items, builds the second-job list, may show a
 * one-time master message, learns bonus skills and builds three windows. m_NowWindow tracks the
 * one visible window, and the static instance gives those windows access to the shared lists until
 * Close clears it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;
using UGUI;

/// <summary>
/// 転職メニューのマネージャー
/// </summary>
public partial class SecondJobChangeMenuManager : MonoBehaviour {
	/// <summary>
	/// Message IDs passed to PagedMassageExec and looked up together with m_NPCNo in the NPC text
	/// data; TEXT_NONLV is shown both for rank 0 jobs and for a level below the threshold.
	/// </summary>
	private const byte	TEXT_NONLV				= 1;
	private const byte	TEXT_LOCKUI				= 2;
	private const byte	TEXT_NONJEXP			= 3;
	private const byte	TEXT_UNLOCKUI			= 4;

	/// <summary>
	/// Set in Awake and cleared in Close, so Inst returns null once the menu has closed.
	/// </summary>
	static SecondJobChangeMenuManager inst;		// 転職メニューのインスタンス

	/// <summary>
	/// Each Change method hides this window before showing its own, so CreateWindow must have set
	/// it before any of them is called.
	/// </summary>
	GameObject						m_NowWindow;				// 現在表示中のウィンドウ
	SecondJobChangeMenu				m_MainMenu;					// メイン画面
	SecondJobChangeUnlockMenu		m_UnlockMenu;				// 解除可能転職画面
	SecondJobChangeSkillListMenu	m_SkillListMenu;			// スキル一覧画面

	List<int>						m_LearningSkillList;		// 習得しているスキルのリスト
	List<JobElement>				m_DispJobInfo;				// 表示する転職情報のリスト
	List<InventoryListResponsePacket.Bag>	m_MyItemList;		// プレイヤーの持ち物
	List<JobStrageRespons.JobStrageInfo>	m_JobStrageInfo;	// 転職格納情報
	/// <summary>
	/// Filled only by GetReincarnationHistory; IsExistReincarnationHistory reads it without a null
	/// check, so that coroutine has to finish first.
	/// </summary>
	ReincarnationHistoryInfo[]		m_ReincarnationHistoryInfo;	// 転生履歴
	int								m_NowJobEXP;				// 現在の転職経験値
	int								m_NowJobNo;					// 現在の転職No
	int								m_BaseJobNo;				// 基本職
	/// <summary>
	/// Set by GetEquipInfo and read by CheckEquipItem, so GetMyItem has to run after GetEquipInfo,
	/// as Init does.
	/// </summary>
	EquipListResponsePacket			m_EquipItem;				// 装備情報

	int								m_NowLevel				= 0;// 現在のレベル
	int								m_NPCNo					= 0;// NPC番号
	string							npcName					= null;// NPC名
	// NPC番号セット
	public int NPCNo{
		// The NPC name is looked up as soon as the number is assigned; PagedMassageExec shows
		// npcName with each message, so set this before Start reaches its first message.
		set{
			m_NPCNo = value;
			npcName = GlobalResources.GLOBAL_RESOURCES.npcData.find(m_NPCNo).name;
		}
	}
	// 現在のレベルを取得
	public int NowLevel{
		get{ return m_NowLevel; }
	}
	// インスタンスを取得
	public static SecondJobChangeMenuManager Inst
	{
		get{ return inst; }
	}
	//-------------------------------------------------------------
	// プレイヤーの持ち物を取得
	
	public List<InventoryListResponsePacket.Bag>	ItemList{
		get{ return m_MyItemList; }
	}

	public List<JobElement> DispJobInfoList{
		get{ return m_DispJobInfo; }
		set{ m_DispJobInfo = value; }
	}

	// スキルリストを取得
	public List<int> LearningSkillList
	{
		get{ return m_LearningSkillList; }
	}

	// JOB格納リストを取得
	public List<JobStrageRespons.JobStrageInfo> JobStrageList
	{
		get{ return m_JobStrageInfo; }
	}

	// 現在のJOBNoを取得
	public int NowJobNo{
		get{ return m_NowJobNo; }
	}

	// 現在のJOB経験値を取得
	public int NowJobEXP{
		get{ return m_NowJobEXP; }
	}

	//-------------------------------------------------------------
	void Awake()
	{
		// Hides the main UI and sets SceneManager.invalidGamePlay while the menu is open; Close
		// restores both values.
		UIManager.MainUIVisible = false;
		SceneManager.invalidGamePlay = true;
		// インスタンスを登録
		inst = this;
		// The lists are created once here and afterwards only cleared and refilled, so the
		// references returned by the properties stay the same objects.
		m_JobStrageInfo = new List<JobStrageRespons.JobStrageInfo>();
		m_DispJobInfo = new List<JobElement>();
		m_MyItemList = new List<InventoryListResponsePacket.Bag>();
		m_LearningSkillList = new List<int>();
	}

	// Use this for initialization
	IEnumerator Start () {
		// 転職可能レベルの値を取得する
		int needlevel = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.SECOND_JOBCHANGE_LEVEL).value[0]);
		// 転職に必要なJEXPを取得する
		int needJEXP = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.SECOND_JOBCHANGE_NEED_JEXP).value[0]);
		// Stored-job info and character status are loaded first because every branch below reads
		// m_NowJobNo, m_NowLevel, m_NowJobEXP or m_JobStrageInfo.
		yield return GetJobStrageInfo();
		// キャラの状態を取得する
		yield return GetCharStat();
		// 現在の職業を取得する
		JobElement job = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(m_NowJobNo);
		if (job == null) {
			Close();
			yield break;
		}
		// Branch order: rank 0 shows TEXT_NONLV and closes; any rank other than 0 or 1 goes
		// straight to Init; rank 1 must pass the level check, then either has a storage entry
		// (Init) or takes the unlock path. Example: rank 1 at level 30 with needlevel 50 shows
		// TEXT_NONLV and closes.
		if (job.jobRank == 0) {
			yield return CommonUtilBase.StartCoroutine(PagedMassageExec(TEXT_NONLV));
			Close();
		} else if (job.jobRank != 1) {
			yield return CommonUtilBase.StartCoroutine(PagedMassageExec(TEXT_UNLOCKUI));
			// Init runs as a separate coroutine and Start ends here without closing, so the menu
			// stays open; every path that does not reach Init calls Close.
			StartCoroutine(Init());
		} else if (needlevel > m_NowLevel) {
			yield return CommonUtilBase.StartCoroutine(PagedMassageExec(TEXT_NONLV));
			Close();
		} else {
			// 現在の職業が格納されているかチェック
			bool IsJobFind = false;
			// A stored entry whose job_no equals the current job's id means the job was already
			// unlocked.
			foreach (JobStrageRespons.JobStrageInfo inf in m_JobStrageInfo) {
				if (inf.job_no == job.id) {
					IsJobFind = true;
					break;
				}
			}
			if (IsJobFind) {
				yield return CommonUtilBase.StartCoroutine(PagedMassageExec(TEXT_UNLOCKUI));
				StartCoroutine(Init());
			} else {
				yield return CommonUtilBase.StartCoroutine(PagedMassageExec(TEXT_LOCKUI));
				// Enough job experience leads to the unlock prompt; with needJEXP 1000 and 999
				// current, TEXT_NONJEXP is shown instead. The menu closes afterwards in both
				// cases, so a successful unlock does not open the windows in this run.
				if (m_NowJobEXP >= needJEXP) {
					// 転職開放条件チェック
					yield return CommonUtilBase.StartCoroutine(CheckSecondJobRelease(needJEXP));
				} else {
					yield return CommonUtilBase.StartCoroutine(PagedMassageExec(TEXT_NONJEXP));
				}
				Close();
			}
		}
	}
	// 初期化（必要な情報を取得してウィンドウを作る）
	private IEnumerator Init()
	{
		// The connect dialog covers the three server requests; equipment is fetched before items
		// because GetMyItem filters equipped items through m_EquipItem.
		CommonUtilBase.CreateConnectDialog ();
		// 習得済みスキルリストを取得する
		yield return GetLerningSkillList();
		// 装備情報を取得する
		yield return GetEquipInfo();
		// 持ち物を取得する
		yield return GetMyItem();
		CommonUtilBase.DeleteConnectDialog ();
		// 転職リストを作る
		CreateChangeJobList();
		if (isMasterRegistMsg()) {
			// マスター登録メッセージを出す
			OKWindowWithFrame masterOK = OKWindowWithFrame.Create(false);
			masterOK.SetModal();
			masterOK.SetMsg(StringTable.GetStringTable(StringTable.TableData.MASTER_REGIST_TITLE),
			                StringTable.GetStringTable(StringTable.TableData.MASTER_REGIST_MSG1),
			                StringTable.GetStringTable(StringTable.TableData.MASTER_REGIST_MSG2));
			EffectManager.inst.StartJob3Effect();
			// A destroyed Unity object compares as false, so this loop waits until the player
			// closes the window.
			while(masterOK)
			{
				yield return null;
			}
		}
		// ボーナススキルを習得
		yield return LearningBonusSkill();
		CreateWindow();
	}

	//-------------------------------------------------------------
	// ウィンドウを作る
	private void CreateWindow()
	{
		// All three windows share the origin position; the main menu is initialised and made
		// current, while the other two are created inactive and initialised only when switched to.
		Vector3 pos = new Vector3(0,0,0);
		// メインメニューのウィンドウを作り、設定
		m_MainMenu = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, PREFAB_NAME_MENU).GetComponent<SecondJobChangeMenu>();
		m_MainMenu.transform.localPosition = pos;
		m_MainMenu.Init();
		m_NowWindow = m_MainMenu.gameObject;
		// アンロックメニューのウィンドウを作る
		m_UnlockMenu = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, PREFAB_NAME_UNLOCK).GetComponent<SecondJobChangeUnlockMenu>();
		m_UnlockMenu.transform.localPosition = pos;
		m_UnlockMenu.gameObject.SetActive(false);
		// スキルリストメニューのウィンドウを作る
		m_SkillListMenu = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, PREFAB_NAME_LIST).GetComponent<SecondJobChangeSkillListMenu>();
		m_SkillListMenu.transform.localPosition = pos;
		m_SkillListMenu.gameObject.SetActive(false);
	}
	//-------------------------------------------------------------
	// 自分を殺す
	public void Close()
	{
		// Every window has a null check because Start calls Close on paths where CreateWindow
		// never ran and the windows do not exist.
		inst = null;
		// メニューを破棄する
		if(m_MainMenu != null){
			Destroy(m_MainMenu.gameObject);
		}
		if(m_UnlockMenu != null){
			Destroy(m_UnlockMenu.gameObject);
		}
		if(m_SkillListMenu != null){
			Destroy(m_SkillListMenu.gameObject);
		}
		UIManager.MainUIVisible = true;
		SceneManager.invalidGamePlay = false;
		Destroy(this.gameObject);
	}
	//-------------------------------------------------------------
	//転職解放ウィンドウを作る
	public void ChangeUnlockMenu(JobElement info)
	{
		// 現在表示されているメニューを非表示にする
		m_NowWindow.SetActive(false);
		// アンロックメニューを表示する
		m_UnlockMenu.gameObject.SetActive(true);
		// アンロックメニューを出す
		m_UnlockMenu.Init(info);
		// Recorded so the next switch hides the unlock window.
		m_NowWindow = m_UnlockMenu.gameObject;
	}
	//-------------------------------------------------------------
	// スキルリストメニューを作る
	public void ChangeSkillListMenu(SecondJobChangeMenuBar bar)
	{
		// 現在表示されているメニューを非表示にする
		m_NowWindow.SetActive(false);
		// スキルリストメニューを表示する
		m_SkillListMenu.gameObject.SetActive(true);
		// スキルリストメニューを出す
		m_SkillListMenu.Init(bar);
		m_NowWindow = m_SkillListMenu.gameObject;
	}
	//-------------------------------------------------------------
	// メインメニューを作る
	public void ChangeMainMenu()
	{
		// 現在表示されているメニューを非表示にする
		m_NowWindow.SetActive(false);
		// メインメニューを表示する
		m_MainMenu.gameObject.SetActive(true);
		// Init runs again on every return to the main menu, not only when it is created.
		m_MainMenu.Init();
		m_NowWindow = m_MainMenu.gameObject;
	}
	//-------------------------------------------------------------
	// プレイヤーの持ち物を取得
	public IEnumerator GetMyItem()
	{
		// Cleared first so repeated calls do not duplicate entries; unlocked garage items are
		// added first, then bag items that are neither locked nor equipped.
		m_MyItemList.Clear();
		// 倉庫のアイテムを取得する
		yield return CommonApi.ListupGarageStart(
				(InventoryListResponsePacket.Bag[] garageItems, int garageMax) =>{
					foreach(var data in garageItems)
					{
						// ロックされていないものを入れる
						if(!data.locked)
						{
							m_MyItemList.Add(data);
						}
					}
				}
			);
		// 現在の持ち物をリクエスト
		yield return CommonApi.GetInventoryItemListStart(
				(InventoryListResponsePacket inventory) =>{
					foreach(var data in inventory.inBag)
					{
						// ロックされているアイテムは除く
						if(data.locked)
						{
							continue;
						}
						// 装備しているアイテムは除く
						if(!CheckEquipItem(data.itemUniqueNo))
						{
							m_MyItemList.Add(data);
						}
					}
				}
			);
	}
	//-------------------------------------------------------------
	// 装備しているアイテムか
	private bool CheckEquipItem(long itemUID)
	{
		// Returns true as soon as the unique number is found in the equipment list from
		// GetEquipInfo, which must have set m_EquipItem.
		long[] equipLItem = m_EquipItem.inEquipItemList;
		for(int i = 0; i < equipLItem.Length; i++)
		{
			if(itemUID == equipLItem[i])
			{
				return true;
			}
		}
		// 装備している装備
		long[] equipJItem = m_EquipItem.inEquipItemList;
		for(int i = 0; i < equipJItem.Length; i++)
		{
			if(itemUID == equipJItem[i])
			{
				return true;
			}
		}
		return false;
	}
	//-------------------------------------------------------------
	// 装備情報を取得する
	public IEnumerator GetEquipInfo()
	{
		
		yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>(
				(equipList) =>
				{
					m_EquipItem = equipList;
				}, new EquipListRequestPacket()
			);
	}
	//-------------------------------------------------------------
	// 転職リストを作る
	public void CreateChangeJobList()
	{
		m_DispJobInfo.Clear();
		// Replaces the list with the second jobs that the static job data gives for the current
		// job number.
		m_DispJobInfo.AddRange(GlobalResources.GLOBAL_RESOURCES.jobData.GetSecondJobElements(m_NowJobNo));
	}
	//-------------------------------------------------------------
	// スキルリストを取得する
	private IEnumerator GetLerningSkillList()
	{
		m_LearningSkillList.Clear();

		yield return CommonApi.LerningSkillLoadListStart(
				(int[] skillNos) =>
				{
					foreach(var data in skillNos)
					{
						m_LearningSkillList.Add(data);
					}
				}, true
			);
	}
	// JOBストレージ情報を取得する
	public IEnumerator GetJobStrageInfo()
	{
		m_JobStrageInfo.Clear();
		// 格納されているJOB情報を取得
		yield return CommonApi.GetJobStrageList(
				(JobStrageRespons.JobStrageInfo[] jobStrageInfos) =>{
					foreach(var data in jobStrageInfos)
					{
						m_JobStrageInfo.Add(data);
					}
				}
			);
	}
	// キャラの状態を取得する
	public IEnumerator GetCharStat()
	{
		// One status request fills the job experience, job number and base level that Start
		// branches on.
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(
				(chrStat) =>
				{
					m_NowJobEXP = chrStat.inJobNowExp;
					m_NowJobNo = chrStat.inJobNo;
					m_NowLevel = chrStat.inBaseLv;
				}, new ChrStatRequestPacket()
			);
	}
	public IEnumerator GetReincarnationHistory()
	{
		yield return CommonApi.ReincarnationHistoryStart((ReinCarnationHistoryResponsePacket dst)=>{
				m_ReincarnationHistoryInfo = dst.infoS;
			});
	}

	public bool IsExistReincarnationHistory(int jobID)
	{
		// Linear scan that compares each history entry's feature_no with the job id.
		for(int i = 0; i < m_ReincarnationHistoryInfo.Length; i++)
		{
			if(m_ReincarnationHistoryInfo[i].feature_no == jobID)
		   		return true;
		}
		return false;
	}
	//-------------------------------------------------------------
	// 職業をマスターしているか
	public bool isMaster(int jobID)
	{
		// True only when a stored entry for the job also has is_skill_complete set; a job that is
		// stored but not complete gives false.
		foreach (JobStrageRespons.JobStrageInfo data in m_JobStrageInfo) {
			if (jobID == data.job_no && data.is_skill_complete) {
				return true;
			}
		}
		return false;
	}

	private bool isMasterRegistMsg()
	{
		JobElement job = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(m_NowJobNo);
		// The message is considered only when the current job has rank 2, is mastered in storage,
		// and is not itself one of the listed second jobs.
		if (job.jobRank == 2 && isMaster(job.id) && !m_DispJobInfo.Contains(job)) {
			// 既にマスター済み職業に格納済みの職業に出ており、表示対象？転職先ではない場合
			JobStrageRespons.JobStrageInfo target = m_JobStrageInfo.Find(inf => inf.job_no == m_NowJobNo);
			// A nonzero master_skillitem_no marks the read flag at once and still returns true, so
			// the message appears this time but the flag is already set for later checks.
			// Otherwise the message appears until it has been marked read, and it is marked read
			// the first time it is shown.
			if (target.master_skillitem_no != 0 || !IsMasterRegistMsgRead(job.id)) {		// マスターボーナスでの転生の場合は即時記録する。（次のメッセージはその他の転職先が選択可能であることを示しているメッセージである）
				// 一度も見たことがない場合は出す
				MarkMasterRegistMsgAsRead(job.id);
				return true;
			}
		}
		return false;
	}
	//-------------------------------------------------------------
	// プレイヤー番号と職業IDからマスター登録メッセージ既読フラグのキーを作る
	private static string GetMasterRegistMsgReadKey(int jobId)
	{
		// The key combines the player number and the job id, formatted with the invariant culture,
		// so the read flag is kept per player and per job in PlayerPrefs; only the key's presence
		// is checked, never its stored value.
		return string.Format(CultureInfo.InvariantCulture, GameConstants.DATA_KEY_PATTERN_MASTER_MSG_READ_FLAG, NetManager.inst.mainPlayer.playerNo, jobId);
	}

	private static bool IsMasterRegistMsgRead(int jobId)
	{
		var key = GetMasterRegistMsgReadKey(jobId);
		return PlayerPrefs.HasKey(key);
	}

	private static void MarkMasterRegistMsgAsRead(int jobId)
	{
		var key = GetMasterRegistMsgReadKey(jobId);
		PlayerPrefs.SetInt(key, 1);
	}

	//-------------------------------------------------------------
	// ページ管理用のメッセージ
	private IEnumerator PagedMassageExec(byte textID)
	{
		// ページ送りメッセージの準備
		UGUI.PagedMessageWindow pagedMsg = UGUI.PagedMessageWindow.Create(null, 0f);
		//要素番号；NPC番号は、m_NPCNo
		pagedMsg.SetMessageInfo(GlobalResources.GLOBAL_RESOURCES.npcTextData.GetText(m_NPCNo, textID), npcName);

		// ページ送りメッセージが終わるまで
		while(pagedMsg)
		{
			// Yields one frame at a time until the paged window is destroyed, so callers that
			// yield on this coroutine resume after the player has gone through every page.
			yield return null;
		}
	}
	// 転職を解放するか
	private IEnumerator CheckSecondJobRelease(int needJEXP)
	{
		// Set by the yes/no callback; it stays false if the window closes without the callback
		// setting it.
		bool isFlag = false;
		YesNoWindowWithFrame frame = YesNoWindowWithFrame.Create((result)=>
		{
			isFlag = result;
		});
		frame.SetModal();
		frame.SetMsgLabel(
			StringTable.GetStringTable(StringTable.TableData.SECONDJOBCHANGE_NAME),
			StringTable.GetStringTable(StringTable.TableData.CHANGE_BUTTON_TXT1),
			string.Format(StringTable.GetStringTable(StringTable.TableData.CHANGE_BUTTON_TXT2), needJEXP, m_NowJobEXP),
			string.Empty
		);
		frame.SetButtonLabel(StringTable.GetStringTable(StringTable.TableData.YES), StringTable.GetStringTable(StringTable.TableData.NO));
		// Waits until the yes/no window has been destroyed before acting on the answer.
		while(frame)
		{
			yield return null;
		}
		if(isFlag)
		{
			// res starts as NG, so the error text is shown unless the callback reports OK.
			ServerApiResult res = ServerApiResult.NG;
			// The plain OK window is created before the request but gets text and buttons only on
			// failure; the final loop waits until it is inactive and then destroys it immediately.
			GameObject windowObject = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, PREFAB_OKWINDOW);
			OKWindow ok = windowObject.AddComponent<OKWindow>();
				
			yield return CommonApi.LiberationJobStart(
					(ServerApiResult apiResult) => {
						res = apiResult;
					}, m_NowJobNo
				);
				
			// 解放成功なら成功表示
			if(res == ServerApiResult.OK) {
				OKWindowWithFrame requestOK = OKWindowWithFrame.Create(false);
				// モーダル化させる
				requestOK.SetModal();
				requestOK.SetMsg(StringTable.GetStringTable(StringTable.TableData.SECONDJOBCHANGE_NAME),
				                 StringTable.GetStringTable(StringTable.TableData.LIBERAL_MSG1),
				                 StringTable.GetStringTable(StringTable.TableData.LIBERAL_MSG2));

				// On success a framed window and an effect are shown, and the coroutine waits
				// until the player closes that window.
				EffectManager.inst.StartJob1Effect();

				while(requestOK) {
					yield return null;
				}

			} else {
				ok.SetButtonText(StringTable.GetStringTable(StringTable.TableData.CLOSE));
				ok.SetText(StringTable.GetStringTable(StringTable.TableData.LIBERAL_ERROR), StringTable.GetStringTable(StringTable.TableData.LIBERAL_ERROR));
				ok.SetModal();
			}
				
			while(windowObject.activeSelf) {
				yield return null;
			}
			DestroyImmediate(windowObject);
				
		}
	}
	// ボーナススキルを習得する
	private IEnumerator LearningBonusSkill()
	{
		string lernMessage = "";
		OkWindowExec okExec = null;
		ReinCarnationLearningBonusSkillResponsePacket response = null;
		// The response is set by the callback and is read only after the request coroutine has
		// finished.
		yield return CommonApi.ReincarnationBonusSkillLearningStart((ReinCarnationLearningBonusSkillResponsePacket learningResponse)=>{
				response = learningResponse;
			});
		if(response.result == ServerApiResult.OK){
			// The names of the learned skills found in the skill data are joined with no
			// separator, and unknown numbers are skipped; skills named A and B give "AB" after the
			// message text.
			for(int i = 0; i < response.learningSkillItemNoS.Length; i++){
				SkillItemElement element = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(response.learningSkillItemNoS[i]);
				if(element != null){
					lernMessage += string.Format("{0}", element.japanese_name);
				}
			}
			//OKダイアログの表示
			okExec = OkWindowExec.CreateLabelScrollMenu(
				(bool res) => {
				},
				StringTable.GetStringTable(StringTable.TableData.OK),
				StringTable.GetStringTable(StringTable.TableData.MSG_SE_LEARNINGSKILL_NEW) + lernMessage
			);
			// 処理の終了を待つ
			while(okExec != null)
				yield return null;
		}
	}
}
