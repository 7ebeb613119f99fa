using System;
using System.Collections.Generic;
using UnityEngine;


#if UNITY_EDITOR
using UnityEditor;
#endif

public class TechBattleRoomCreateSettingMenu : UiPanelControl
{
	#region SerializeField
	[SerializeField] private UILabel leftTitleLabel;
	[SerializeField] private UILabel rightTitleLabel;

	[SerializeField] private UILabel courseLabel;
	[SerializeField] private UILabel courseTextLabel;

	[SerializeField] private UILabel ruleLabel;
	[SerializeField] private UILabel ruleTextLabel;

	[SerializeField] private UILabel targetScoreLabel;
	[SerializeField] private UILabel targetScoreTextLabel;

	[SerializeField] private UILabel costLabel;
	[SerializeField] private UILabel costTextLabel;

	[SerializeField] private UILabel keyItemLabel;
	[SerializeField] private UILabel keyItemTextLabel;

	[SerializeField] private UILabel supInspectionLabel;
	[SerializeField] private UILabel supInspectionTextLabel;

	[SerializeField] private UILabel limitlLevleLabel;
	[SerializeField] private UILabel limitlLevleTextLabel;

	[SerializeField] private UILabel bestscoreLabel;
	[SerializeField] private UILabel bestscoreTextLabel;

	[SerializeField] private UILabel participationNumLabel;
	[SerializeField] private UILabel participationNumTextLabel;

	[SerializeField] private UILabel menberSettingTextLabel;
	[SerializeField] private GameObject settingAreaRoot;
	[SerializeField] private LimitLvInput limitLevelInput;

	[SerializeField] private UICheckbox notificationCheckBox;
	[SerializeField] private UILabel notificationTextLabel;
	[SerializeField] private Collider notificationCollider;


	//ボタン関連
	[SerializeField] private GameObject backButtonObj;
	[SerializeField] private UILabel backButtonLabel;
	[SerializeField] private GameObject createButtonObj;
	[SerializeField] private UILabel createButtonLabel;

	//説明欄
	[SerializeField] private ItemDescPanel techBattleInfoDesc;

	[SerializeField] private PullDownListButton recruitTypePullDownButton;
	#endregion SerializeField

	#region private
	//ボタン押下時に結果を返すためのメンバ
	private TechnicalBattleElement selectTechBattleInfo;
	private int startWaitTime;
	private Action<GameConstants.WindowResult> result;

	//ボタン用メッソド
	private Action clickBackButtonFnc = null;
	private Action clickCreateButtonFnc = null;
	private Action backKeyFnc = null;
	#endregion private

	#region プロパティ
	private TechBattleManager.recruitType nowType;
	#endregion プロパティ

	#region プルダウン
	[SerializeField] private GameObject pullDownButtonObj;
	[SerializeField] private UISprite pullDownButtonSprite;
	[SerializeField] private Collider pullDownButtonCollider;
	[SerializeField] private UISprite pullDownAllowSprite;
	#endregion プルダウン
	private UIFocusableComponent focusCom;

	private RoutineCampaignElement	campaignElement { get; set; }

	//=============================================
	//Method
	//=============================================
	protected override void Awake()
	{
		base.Awake();
		SetForcus();
	}

	/// <summary>
	/// イベント作成
	/// </summary>
	/// <param name="dst">結果をコールバック</param>
	/// <param name="selectElement">選択中の選択</param>
	/// <returns>作成されたメニュー</returns>
	public static TechBattleRoomCreateSettingMenu Create( Action<GameConstants.WindowResult> dst,TechnicalBattleElement selectElement)
	{
		//戦技場作成メニューを作成
		var techBattleRoomCreateSetting = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH,
			"UiTechBattleRoomCreateSettingMenu ver 1").GetComponent<TechBattleRoomCreateSettingMenu>();

		techBattleRoomCreateSetting.selectTechBattleInfo = selectElement;
		techBattleRoomCreateSetting.campaignElement = RoutineCampaignUtil.FindActiveCampaign(selectElement);
		techBattleRoomCreateSetting.result = dst;
		return techBattleRoomCreateSetting;
	}

	public void Init()
	{
		ConstElement wait = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TECH_BATTLE_START_WAIT_TIME);
		startWaitTime = wait != null ? int.Parse(wait.value[0]) : 30 * 60;

		nowType = selectTechBattleInfo.course == 3 ? TechBattleManager.recruitType.Guild : TechBattleManager.recruitType.All;

		ChangeRecruitType(nowType);

		SetText();

		if (selectTechBattleInfo.course == 1)
		{
			settingAreaRoot.SetActive(false);
		}

		RegistClickButtonFnc();

		backButtonObj.AddComponent<UiComponentControl>().panelControll = this;
		createButtonObj.AddComponent<UiComponentControl>().panelControll = this;

		InitPullDown();
	}

	private void SetText()
	{
		TechnicalBattleElement.Type type = (TechnicalBattleElement.Type)selectTechBattleInfo.type;
		TechnicalBattleElement.Course course = (TechnicalBattleElement.Course)selectTechBattleInfo.course;

		// ------- 上部 名前とクリア条件 -------
		leftTitleLabel.text = selectTechBattleInfo.name;
		rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TECHBATTLE_UI_ROOM_CREATE_CLEAR_CONDITION);

		// ------- 戦技場基本情報 -------
		//基本情報
		courseTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TECHBATTLE_UI_ROOM_CREATE_COURSE);
		courseLabel.text = TechBattleManager.GetCourseNameText(course);

		//クリア条件
		ruleTextLabel.text = string.Format("{0}", StringTable.GetStringTable(StringTable.TableData.TECHBATTLE_UI_ROOM_CREATE_RULE));
		ruleLabel.text = TechBattleManager.GetRuleNameText(type);

		int targetScore = TechBattleManager.GetTargetScore(selectTechBattleInfo.id);

		//参加料
		costTextLabel.text = string.Format("{0}", StringTable.GetStringTable(StringTable.TableData.COMMON_COST));
		costLabel.text = string.Format("{0}", RoutineCampaignUtil.GetDPValueWithArrow(selectTechBattleInfo.cost_dp, campaignElement));

		//必須アイテム
		keyItemTextLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_KEYITEM);

		if (selectTechBattleInfo.key_Item != 0)
		{
			ItemElement rareElem = GlobalResources.GLOBAL_RESOURCES.itemData.find(selectTechBattleInfo.key_Item);
			keyItemLabel.text = rareElem.jpName;
		}
		else
		{
			keyItemLabel.text = StringTable.GetStringTable(StringTable.TableData.ROUTINE_TREASURE_BALL_DIV_TXT);
		}

		//推察推奨レヴェル
		supInspectionTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TECH_BATTLE_SUP_INSPECTION);
		supInspectionLabel.text = string.IsNullOrEmpty(selectTechBattleInfo.supposition_inspection) ? StringTable.GetStringTable(StringTable.TableData.ROUTINE_TREASURE_BALL_DIV_TXT) : selectTechBattleInfo.supposition_inspection;

		//推奨レヴェルテキスト
		limitlLevleTextLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_RECOMMEND_LV);

		//推奨レヴェル
		limitLevelInput.LimitLabelText = StringTable.GetStringTable(StringTable.TableData.RECOMMENDED_LEVEL_LIMIT_LABEL);
		InitLimitInput();
		if (selectTechBattleInfo.lv_limit == 0)
		{
			limitlLevleLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_NOTING);
		}
		else
		{
			limitlLevleLabel.text = selectTechBattleInfo.lv_limit.ToString();
			limitLevelInput.LimitLowLevel = selectTechBattleInfo.lv_limit;
		}

		//参加人数
		participationNumTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TECH_BATTLE_MAX_JOIN);
		participationNumLabel.text = selectTechBattleInfo.participationNum == 0 ? TechBattleManager.GetMaxJoinMember((TechnicalBattleElement.Course)selectTechBattleInfo.course).ToString() : (selectTechBattleInfo.participationNum).ToString();

		int bestScore = TechBattleManager.Inst.GetMyBestScore(selectTechBattleInfo.id);

		if (type == TechnicalBattleElement.Type.Score || type == TechnicalBattleElement.Type.Time)
		{
			targetScoreTextLabel.text = string.Format("{0}", StringTable.GetStringTable(StringTable.TableData.TECHBATTLE_UI_ROOM_CREATE_TARGET_SCORE));
		}
		else
		{
			targetScoreTextLabel.text = string.Format("{0}", StringTable.GetStringTable(StringTable.TableData.NAME_SCORE));
		}
		targetScoreLabel.text = string.Format("{0}", TechBattleManager.GetTargetScoreText(type, targetScore));

		bestscoreTextLabel.text = string.Format("{0}", StringTable.GetStringTable(StringTable.TableData.COMMON_BEST_SCORE));
		bestscoreLabel.text = string.Format("{0}", TechBattleManager.GetBestScoreText(type, bestScore));

		//説明欄
		SetDescription();

		//参加メンバーテキスト
		menberSettingTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TECH_BATTLE_CREATE_MENU_SUB_TITLE_TEXT);

		//集合時間設定
		notificationTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TECH_BATTLE_CREATE_MENU_CHK_NOW);

		//戻る
		backButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_BACK);

		//作成
		createButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TECH_BATTLE_CREATE_MENU_CREATE_TEXT);
	}

	private string descHeader
	{
		get
		{
			if( campaignElement == null )
			{
				return string.Empty;
			}

			return RoutineCampaignUtil.routineCampaignTextLine + RoutineCampaignUtil.GetRoutineCampaignText();	//ルーチンキャンペーンのお知らせ
		}
	}

	private void SetDescription()
	{
		if(string.IsNullOrEmpty(selectTechBattleInfo.description))
		{
			TechnicalBattleElement.Type type = (TechnicalBattleElement.Type)selectTechBattleInfo.type;
			switch (type)
			{
				case TechnicalBattleElement.Type.Score:
					techBattleInfoDesc.DescText = descHeader + StringTable.GetStringTable(StringTable.TableData.TECH_BATTLE_INFO_DESC_SCORE);
					break;
				case TechnicalBattleElement.Type.Time:
					techBattleInfoDesc.DescText = descHeader + StringTable.GetStringTable(StringTable.TableData.TECH_BATTLE_INFO_DESC_TIME);
					break;
				case TechnicalBattleElement.Type.Pursuit:
					techBattleInfoDesc.DescText = descHeader + StringTable.GetStringTable(StringTable.TableData.TECH_BATTLE_INFO_DESC_PURSUIT);
					break;
				case TechnicalBattleElement.Type.Speed:
					techBattleInfoDesc.DescText = descHeader + StringTable.GetStringTable(StringTable.TableData.TECH_BATTLE_INFO_DESC_SPEED);
					break;
			}
		}
		else
		{
			techBattleInfoDesc.DescText = descHeader + selectTechBattleInfo.description;
		}
	}

	//ボタンのファンクションのリセット
	private void RegistClickButtonFnc()
	{
		clickCreateButtonFnc = ClickCreateButton;
		clickBackButtonFnc = ClickBackButton;
		backKeyFnc = ClickBackButton;
	}

	private void ResetClickButtonFnc()
	{
		clickCreateButtonFnc = null;
		clickBackButtonFnc = null;
		backKeyFnc = null;
	}

	public override void OnBackKey()
	{
		if (clickBackButtonFnc != null)
		{
			clickBackButtonFnc();
		}
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;

		if (clickBackButtonFnc != null)
		{
			if (name == "ComponentBackButton")
			{
				clickBackButtonFnc();
			}
		}

		if (clickCreateButtonFnc != null)
		{
			if (name == "ComponentCreateButton")
			{
				clickCreateButtonFnc();
			}
		}
	}

	private void ClickBackButton()
	{
		ResetClickButtonFnc();
		result(GameConstants.WindowResult.Cancel);
		GameObject.Destroy(this.gameObject);
	}

	private void ClickCreateButton()
	{
		ResetClickButtonFnc();
		this.gameObject.SetActive(false);

		TechBattleManager.Inst.StartCoroutine(TechBattleManager.CheckCreateRoom(
			(GameConstants.WindowResult res) =>
			{
				if (res == GameConstants.WindowResult.Cancel)
				{
					this.gameObject.SetActive(true);
					RegistClickButtonFnc();			//戻って来たらフレーム消えとるから再登録
				}
				else if (res == GameConstants.WindowResult.Yes)
				{
					result(GameConstants.WindowResult.Yes);		//作成処理終了　戦技場部屋作成画面へ帰る
					Destroy(this.gameObject);
				}
			}, this.gameObject, selectTechBattleInfo, campaignElement, startWaitTime, limitLevelInput.LowLv, limitLevelInput.HighLv, 0, ReincarnationUtilBase.GetReincarnationCountMax(), notificationCheckBox.isChecked, nowType));

	}

	private void InitPullDown()
	{
		List<string> nameList = TechBattleManager.Inst.GetRecruitTypeNameList((TechnicalBattleElement.Course)selectTechBattleInfo.course);
		recruitTypePullDownButton.Init(nameList, (string selectName) =>
		{
			TechBattleManager.recruitType selectType = TechBattleManager.Inst.GetRecruitType(selectName);

			if (selectType == nowType)
			{
				return;
			}

			ChangeRecruitType(selectType);
			nowType = selectType;

		});

		//アンティは全体テキストだけ
		if (nameList.Count <= 1)
		{
			pullDownButtonSprite.enabled = false;
			pullDownButtonCollider.enabled = false;
			pullDownAllowSprite.enabled = false;
		}
	}

	private void ChangeRecruitType(TechBattleManager.recruitType type)
	{
		if (type == TechBattleManager.recruitType.All)
		{
			notificationCheckBox.isChecked = false;
			notificationTextLabel.color = Color.gray;
			notificationCheckBox.enabled = false;
			notificationCollider.enabled = false;
			InitLimitInput();
			limitLevelInput.ChangeState(true);
		}
		else if (type == TechBattleManager.recruitType.Party || type == TechBattleManager.recruitType.Guild)
		{
			notificationCheckBox.isChecked = true;
			notificationCheckBox.enabled = true;
			notificationCollider.enabled = true;
			notificationTextLabel.color = Color.white;
			InitLimitInput();
			limitLevelInput.ChangeState(false);
		}
	}

	private void InitLimitInput()
	{
		limitLevelInput.LimitHighLevel = ReincarnationUtilBase.GetMaxLevelFromReinCountMax();
		limitLevelInput.MyLevel = ReincarnationUtilBase.GetMaxLevelFromReinCountMax();
		limitLevelInput.HighLv = ReincarnationUtilBase.GetMaxLevelFromReinCountMax();
		limitLevelInput.LowLv = selectTechBattleInfo.lv_limit == 0 ? 1 : selectTechBattleInfo.lv_limit;
		limitLevelInput.isMyLevelCheck = false;
		limitLevelInput.LimitLowLevel = selectTechBattleInfo.lv_limit;
	}

	//フォーカス用処理
	private void SetForcus()
	{
		focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Vertical, this.gameObject);
	}

	/// <summary>
	/// フォーカスされるオブジェクトのリストを取得
	/// </summary>
	/// <returns></returns>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.Add(backButtonObj);
		focusObjs.Add(pullDownButtonObj);
		focusObjs.Add(notificationCheckBox.gameObject);
		focusObjs.Add(createButtonObj);

		return focusObjs;
	}
}
