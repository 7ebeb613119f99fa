using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
#if DEBUG
using UnityEngine.Assertions;
#endif // #if DEBUG

public class ThirdJobChangeMenuManager : MonoBehaviour {

	static ThirdJobChangeMenuManager inst;
	GameObject m_NowWindow;
	ThirdJobChangeMenu m_MainMenu;
	ThirdJobChangeUnlockMenu m_UnlockMenu;
	ThirdJobChangeSkillListMenu m_SkillListMenu;
	const byte TEXT_NONLV = 1;
	const byte TEXT_LOCKUI = 2;
	const byte TEXT_NONJEXP = 3;
	const byte TEXT_UNLOCKUI = 4;

	List<int> m_LearningSkillList;

	public List<JobElement> DispJobInfoList{
		get{ return m_DispJobInfo;}
		set{ m_DispJobInfo = value;}
	}
	List<JobElement> m_DispJobInfo;

	List<InventoryListResponsePacket.Bag> m_MyItemList;
	List<JobStrageRespons.JobStrageInfo> m_JobStrageInfo;
	int m_NowJobEXP;
	int m_NowJobNo;
	EquipListResponsePacket m_EquipItem;
	int m_NowLevel;
	int m_NPCNo;
	const int NOVIS_JOB_RANK = 0;
	const int FIRST_JOB_RANK = 1;
	const int SECOND_JOB_RANK = 2;
	const int THIRD_JOB_RANK = 3;

	string npcName;

	string unlockKey;

    public int NPCNo{
		set{
			m_NPCNo = value;
			npcName = GlobalResources.GLOBAL_RESOURCES.npcData.find(m_NPCNo).name;
		}
	}
	/// <summary>
	/// 現在のベースレベル
	/// </summary>
	public int NowLevel{
		get{return m_NowLevel;}
	}

    public static ThirdJobChangeMenuManager Inst {
		get{ return inst;}
	}

    public List<InventoryListResponsePacket.Bag> ItemList{
		get{ return m_MyItemList;}
	}

    public List<int> LearningSkillList{
		get{ return m_LearningSkillList;}
	}

    public List<JobStrageRespons.JobStrageInfo> JobStrageList{
		get{ return m_JobStrageInfo;}
	}

    public int NowJobNo{
		get{ return m_NowJobNo;}
	}

    public int NowJobEXP{
		get{ return m_NowJobEXP;}
	}

    /// <summary>
    /// 3次職転職メニューオブジェクトの作成
    /// </summary>
    public static ThirdJobChangeMenuManager Create(){
		return CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject,GameConstants.UI_ROOT_PATH,string.Format("UI/0990_MainUI/03_ThirdJob"),true).GetComponent<ThirdJobChangeMenuManager>();
	}

    void Awake(){

		UIManager.MainUIVisible = false;
		m_LearningSkillList = new List<int>();
		m_JobStrageInfo = new List<JobStrageRespons.JobStrageInfo>();
		SceneManager.invalidGamePlay = true;
		m_DispJobInfo = new List<JobElement> ();
		m_MyItemList = new List<InventoryListResponsePacket.Bag>();
		inst = this;
		unlockKey = String.Format(GameConstants.THIRD_JOB_RELEASE, PlayerController.inst.fieldPlayer.playerNo.ToString() );
	}

	///////////////////////////////////////////////////////////////////////////
	///	FrameWork
	///////////////////////////////////////////////////////////////////////////
	IEnumerator Start(){

		int level = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.THIRD_JOBCHANGE_LEVEL).value[0]);

		yield return GetJobStrageInfo();

		yield return GetCharcterStatus();

		//現在のジョブの情報を取得する
		JobElement info = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID (m_NowJobNo);

		if (level > m_NowLevel) {
			yield return CommonUtilBase.StartCoroutine( PagedMassageExec (TEXT_NONLV) );
			Close();
		} else if (info == null) {
			Close();

		//職のランク「２」は二次職を表しています。
		} else if (info.jobRank == SECOND_JOB_RANK) {

			bool isFirstRelease = !PlayerPrefs.HasKey(unlockKey);
			if (isFirstRelease) {
				yield return CommonUtilBase.StartCoroutine (CheckThirdJobRelease ());
			}
			if (!isFirstRelease) {
				yield return CommonUtilBase.StartCoroutine (PagedMassageExec (TEXT_UNLOCKUI));
			}
			StartCoroutine( Init() );

		//職のランク「０」は初期職、「１」は一次職を表しています。
		} else if (info.jobRank == NOVIS_JOB_RANK || info.jobRank == FIRST_JOB_RANK) {

			yield return CommonUtilBase.StartCoroutine (PagedMassageExec (TEXT_NONLV));
			Close ();

		//職のランク「３」は三次職を表しています。
		} else if (info.jobRank >= THIRD_JOB_RANK) {
			yield return CommonUtilBase.StartCoroutine (PagedMassageExec (TEXT_UNLOCKUI));
			StartCoroutine( Init() );
		}
	}

	IEnumerator Init(){

		CommonUtilBase.CreateConnectDialog();

		yield return GetLearnSkillList();

		yield return GetEquipInfo();

		yield return GetMyItem();

		CommonUtilBase.DeleteConnectDialog();

		if (IsMasterRegistMsg ()) {
			OKWindowWithFrame window = OKWindowWithFrame.Create (false);
			window.SetMsg (StringTable.GetStringTable (StringTable.TableData.ThirdJob_Unlock_left),
				StringTable.GetStringTable (StringTable.TableData.ThirdJob_Unlock_center),
				StringTable.GetStringTable (StringTable.TableData.ThirdJob_Unlock_right));
			window.SetModal ();

			while (window) yield return null;
		}

		yield return LearningBonusSkill();

		CreateChangeJobList();

		CreateWindow();

		EffectManager.inst.StartJob3Effect ();
	}

	void CreateWindow(){
		Vector3 pos = new Vector3(0f,0f,0f);

		//メインメニュー作成
		m_MainMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, string.Format("UI/0990_MainUI/03_ThirdJob/0000_MainMenu")).GetComponent<ThirdJobChangeMenu>();
		m_MainMenu.Init();
		m_NowWindow = m_MainMenu.gameObject;

		//解放クエストを表示を作成
		m_UnlockMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, string.Format("UI/0990_MainUI/03_ThirdJob/0003_UnlockMenu")).GetComponent<ThirdJobChangeUnlockMenu>();
		m_UnlockMenu.transform.localPosition = pos;
		m_UnlockMenu.gameObject.SetActive(false);

		//スキルリストメニュー作成
		m_SkillListMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, string.Format("UI/0990_MainUI/03_ThirdJob/0004_SkillListMenu")).GetComponent<ThirdJobChangeSkillListMenu>();
		m_SkillListMenu.transform.localPosition = pos;
		m_SkillListMenu.gameObject.SetActive(false);

		m_MainMenu.transform.localPosition = pos;
	}

	public void Close()
	{
		inst = null;
		if (m_MainMenu != null) {
			UIManager.MainUIVisible = true;
			SceneManager.invalidGamePlay = false;
			GameObject.Destroy (m_MainMenu.gameObject);
		}

		if (m_UnlockMenu != null) {
			GameObject.Destroy (m_UnlockMenu.gameObject);
		}

		if (m_SkillListMenu != null) {
			GameObject.Destroy (m_SkillListMenu.gameObject);
		}
		GameObject.Destroy(this.gameObject);
	}

	///////////////////////////////////////////////////////////////////////////
	///	玩家情報を取得
	///////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 玩家のジョブEXP、ジョブおよびベースレベルを取得する
    /// </summary>
	public IEnumerator GetCharcterStatus () {

		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(
			(chrStat) =>
			{
				m_NowJobEXP = chrStat.inJobNowExp;
				m_NowJobNo = chrStat.inJobNo;
				m_NowLevel = chrStat.inBaseLv;
			}, new ChrStatRequestPacket()
		);
	}

	///////////////////////////////////////////////////////////////////////////
	///	巣を取得
	///////////////////////////////////////////////////////////////////////////
	public IEnumerator GetJobStrageInfo () {

		m_JobStrageInfo.Clear();
		yield return CommonApi.GetJobStrageList((JobStrageRespons.JobStrageInfo[] res) => {
			foreach (JobStrageRespons.JobStrageInfo info in res) {
				m_JobStrageInfo.Add(info);
			}
		});
	}

	///////////////////////////////////////////////////////////////////////////
	///	次職のためのジョブリスト
	///////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 転職後に取得できるジョブデータのリストを取得する
    /// </summary>
	public void CreateChangeJobList()
	{	
		m_DispJobInfo.Clear ();
		m_DispJobInfo.AddRange(GlobalResources.GLOBAL_RESOURCES.jobData.GetThirdJobElements(m_NowJobNo));
	}

	///////////////////////////////////////////////////////////////////////////
	///	スキルリストを取得
	///////////////////////////////////////////////////////////////////////////
	IEnumerator GetLearnSkillList(){
		m_LearningSkillList.Clear ();

		yield return CommonApi.LerningSkillLoadListStart((int[] skillNos) => {
			foreach (int skillID in skillNos) {
				m_LearningSkillList.Add(skillID);
			}
		}, true);
	}

	///////////////////////////////////////////////////////////////////////////
	///	装備情報を取得
	///////////////////////////////////////////////////////////////////////////
	public IEnumerator GetEquipInfo()
	{
		//装備情報取得
		yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>(
			(equipList)=>
			{
				m_EquipItem = equipList;
			},new EquipListRequestPacket());
	}

	///////////////////////////////////////////////////////////////////////////
	///	ユーザーアイテム情報を取得
	///	小屋とインベントリのアイテムを取得する。
	///	ロック中のアイテムと装備中のアイテムは含めない。
	///////////////////////////////////////////////////////////////////////////
	public IEnumerator GetMyItem()
	{
		m_MyItemList.Clear();
		//アイテム情報取得
		yield return CommonApi.ListupGarageStart((InventoryListResponsePacket.Bag[] garageItems, int garageMax) => {
			foreach (InventoryListResponsePacket.Bag info in garageItems) { 
				if(info.locked)
				{
					continue;
				}
				m_MyItemList.Add(info);
			}
		});
		yield return CommonApi.GetInventoryItemListStart(
			(InventoryListResponsePacket inventory)=>
			{
				foreach(InventoryListResponsePacket.Bag info in inventory.inBag)
				{
					if(CheckEquipItem(info.itemUniqueNo))
					{
						continue;
					}
					if(info.locked)
					{
						continue;
					}
					m_MyItemList.Add(info);
				}
			});
	}

	///////////////////////////////////////////////////////////////////////////
	///	装備情報の検索
	///	itemUIDのアイテムを装備していればtrue
	///////////////////////////////////////////////////////////////////////////
	bool CheckEquipItem(long itemUID)
	{
		foreach(long itemID in m_EquipItem.inEquipItemList)
		{
			if(itemUID == itemID)
			{
				return true;
			}
		}
		return false;
	}

	///////////////////////////////////////////////////////////////////////////
	///	説明を表示
	///////////////////////////////////////////////////////////////////////////
	IEnumerator PagedMassageExec (byte textID){

		UGUI.PagedMessageWindow window = UGUI.PagedMessageWindow.Create (null, 0f);
		window.SetMessageInfo(GlobalResources.GLOBAL_RESOURCES.npcTextData.GetText(m_NPCNo,textID) , npcName);

		while (window) yield return null;
	}

	/// <summary>
	/// 3次職解放のお知らせ
	/// </summary>
	IEnumerator CheckThirdJobRelease(){

		PlayerPrefs.SetInt (unlockKey, 1);
		OKWindowWithFrame window = OKWindowWithFrame.Create (false);
		window.SetMsg (StringTable.GetStringTable (StringTable.TableData.ThirdJob_Release_left),
			StringTable.GetStringTable (StringTable.TableData.ThirdJob_Release_center),
			StringTable.GetStringTable (StringTable.TableData.ThirdJob_Release_right));
		EffectManager.inst.StartJob1Effect ();
		window.SetModal ();

		while (window) yield return null;
	}

    public void ChangeMainMenu(){
		m_NowWindow.SetActive(false);
		m_MainMenu.gameObject.SetActive(true);
		m_MainMenu.Init();
		m_NowWindow = m_MainMenu.gameObject;
	}

    public void ChangeUnlockMenu(JobElement info){
		m_NowWindow.SetActive(false);
		m_UnlockMenu.gameObject.SetActive(true);
		m_UnlockMenu.Init(info);
		m_NowWindow = m_UnlockMenu.gameObject;
	}

    public void ChangeSkillListMenu(ThirdJobChangeMenuBar bar){
		m_NowWindow.SetActive(false);
		m_SkillListMenu.gameObject.SetActive(true);
		m_SkillListMenu.Init(bar);
		m_NowWindow = m_SkillListMenu.gameObject;
	}

    public bool IsMaster(int jobID){
		foreach (JobStrageRespons.JobStrageInfo info in m_JobStrageInfo) {
			if (jobID == info.job_no) {
				if (info.is_skill_complete){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// ジョブマスター報告お知らせ
	/// （次ジョブリリース条件のスキルを持っていたら、報告モーダルウインドウ出力）
	/// </summary>
	bool IsMasterRegistMsg()
	{
		JobElement info = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID (m_NowJobNo);
		if (info.jobRank == 3) { // 3次職マスター
			JobStrageRespons.JobStrageInfo strage = m_JobStrageInfo.Find ((JobStrageRespons.JobStrageInfo inf) => inf.job_no == m_NowJobNo);
			if (strage.master_skillitem_no != 0) {
				if (IsMaster (info.id) == true) {
					if (IsMasterRegistMsgRead (info.id) == false) {
						MarkMasterRegistMsgAsRead (info.id);
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// ジョブマスター報告済みチェック（のキー）
	/// </summary>
	static string GetMasterRegistMsgReadKey(int jobId)
	{
		return string.Format(CultureInfo.InvariantCulture, "{0}_JobMasterRegistMsg_{1}", NetManager.inst.mainPlayer.playerNo, jobId);
	}

	/// <summary>
	/// ジョブマスター報告済みチェック
	/// </summary>
	static bool IsMasterRegistMsgRead(int jobId)
	{
		return PlayerPrefs.HasKey(GetMasterRegistMsgReadKey(jobId));
	}

	/// <summary>
	/// ジョブマスター報告済み
	/// </summary>
	static void MarkMasterRegistMsgAsRead(int jobId)
	{
		PlayerPrefs.SetInt(GetMasterRegistMsgReadKey(jobId), 1);
	}

	///////////////////////////////////////////////////////////////////////////
	///	ジョブマスターボーナス取得
	///////////////////////////////////////////////////////////////////////////
	IEnumerator LearningBonusSkill(){
		ReinCarnationLearningBonusSkillResponsePacket response = null;
		yield return CommonApi.ReincarnationBonusSkillLearningStart((ReinCarnationLearningBonusSkillResponsePacket learningResponse) => {
			response = learningResponse;
		});

		if (response.result == ServerApiResult.BonusSkillLearned) {
			string skillNames = string.Empty;
			for (int i = 0; i < response.learningSkillItemNoS.Length; i++) {
				SkillItemElement skillItem = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(response.learningSkillItemNoS[i]);
				if (skillItem == null) {
					continue;
				}
				skillNames = skillNames + string.Format("\n{0}", skillItem.japanese_name);
			}

			OkWindowExec window = OkWindowExec.CreateLabelScrollMenu((bool res) => { },
				StringTable.GetStringTable(StringTable.TableData.Common_Info),
				StringTable.GetStringTable(StringTable.TableData.ThirdJob_BonusSkill_Learned) + skillNames);

			while (window) yield return null;
		}
	}
}
