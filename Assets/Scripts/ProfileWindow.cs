/*
 * Drives a profile window: Awake builds the caption text table, hides the main UI, records the
 * local player's number, sets up the help book button and links focus between the introduction
 * input and the close button. Start fills the static captions and then runs SetLabel, which
 * requests character stats from the server, fills the value labels, and fetches the saved
 * introduction and creation date. The close button or back key runs SaveProfile, which sends the
 * introduction, shows the main UI again and destroys the window. The league result, name change
 * history and help book windows hide this panel and reactivate it from their callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プロフィールウィンドウ制御クラス
/// </summary>
public class ProfileWindow : UiPanelControl
{
	/// <summary>
	/// ラベルのデータ
	/// </summary>
	[Serializable]
	struct UILabels
	{
		/// <summary>
		/// Each row pairs a caption label (name, filled by SetText) with a value label (input,
		/// filled by SetLabel).
		/// </summary>
		public UILabel name;
		public UILabel input;
	}
	/// <summary>
	/// 表示する文字の类型
	/// </summary>
	private enum TEXT_KEY
	{
		/// <summary>
		/// The values double as integer keys into m_TextDict, and LoadText loops from 0 to the
		/// member count, so they must run from 0 without gaps in declaration order.
		/// </summary>
		TITLE = 0,
		NAME = 1,
		GUILD_NAME = 2,
		JOB_NAME = 3,
		NO_GUILD_MSG = 4,
		INSPECTION = 5,
		MONEY = 6,
		DP = 7,
		INTRODUCE = 8,
		PLAESE_INPUT_MSG = 9,
		CLOSE = 10,
	}

	/// <summary>
	/// 名前のラベルのデータ
	/// </summary>
	[SerializeField]
	private UILabels m_NameLabels;

	/// <summary>
	/// 基本ＬＶのラベルのデータ
	/// </summary>
	[SerializeField]
	private UILabels m_BaseLvLabels;

	/// <summary>
	/// 基本ＥＸＰのラベルのデータ
	/// </summary>
	[SerializeField]
	private UILabels m_BaseEXPLabels;

	[SerializeField]
	private UILabels m_JobLabels;
	[SerializeField]
	private UILabels m_GuildLabels;
	[SerializeField]
	private UILabels m_HomeLabels;
	[SerializeField]
	private UILabels m_IDLabels;
	[SerializeField]
	private UILabels m_CreatedDateLabels;
	[SerializeField]
	private UILabels m_InspectionLabels;
	[SerializeField]
	private UILabels m_MoneyLabels;
	[SerializeField]
	private UILabels m_DPLabels;
	/// <summary>
	/// 自己紹介欄のラベル
	/// </summary>
	[SerializeField]
	private GameObject m_IntroductionLabel;
	/// <summary>
	/// 閉じるラベル
	/// </summary>
	[SerializeField]
	private GameObject m_CloseButton;
	/// <summary>
	/// 入力ラベル
	/// </summary>
	[SerializeField]
	private GameObject m_InputLabel;
	/// <summary>
	/// タップメッセージ ここをタップすると編集が可能になるクラス
	/// </summary>
	[SerializeField]
	private GameObject m_TapMessage;

	/// <summary>
	/// リーグ戦結果表示ボタン 
	/// </summary>
	[SerializeField]
	GameObject m_LeagueResultButtonObj;

	/// <summary>
	/// ヘルプ本ボタン 
	/// </summary>
	[SerializeField]
	GameObject m_helpBookButton;


	/// <summary>
	/// 自己紹介欄の
	/// </summary>
	[SerializeField]
	private UIInput m_IntroductionInput;

	#region ラベル用
	/// <summary>
	/// ウインドウラベルのラベル
	/// </summary>
	[SerializeField]
	private UILabel m_TitleLabel;

	/// <summary>
	/// 閉じるラベルのラベル
	/// </summary>
	[SerializeField]
	private UILabel m_CloseLabel;

	/// <summary>
	/// 自己紹介ラベルのラベル
	/// </summary>
	[SerializeField]
	private UILabel m_IntroduceNameLabel;

	/// <summary>
	/// タップをしてくだされるメッセージのラベル
	/// </summary>
	[SerializeField]
	private UILabel m_PleaseTapMsgLabel;

	/// <summary>
	/// リーグ戦結果表示ボタンラベル
	/// </summary>
	[SerializeField]
	UILabel m_LeagueResultButtonLabel;

	#endregion ラベル用

	/// <summary>
	/// 自己紹介欄のラベルのコンポーネント
	/// </summary>
	private UILabel m_IntroductionLabelCom;
	/// <summary>。
	/// プレイヤー番号
	/// </summary>
	int m_MyPlayerNo;

	/// <summary>
	/// Copied from the name value label at the end of SetLabel and passed to the league result
	/// window; it stays null until the profile request has finished.
	/// </summary>
	string m_MyPlayerName;

	//--ヘルプ表示用--
	//現在表示しているコンテンツの情報
	private HelpBookElement helpBookElement;

	/// <summary>
	/// 表示する文字の辞書
	/// </summary>
	private CompactDictionary<int, string> m_TextDict;

	/// <summary>
	/// 文字を読み込む
	/// </summary>
	private void LoadText()
	{
		// The loop adds one entry per enum value (eleven, keys 0 to 10) so that every key exists,
		// and the assignments below then replace each of those eleven entries with its table
		// string.
		m_TextDict = new CompactDictionary<int, string>();
		string key;
		for (int i = 0; i < Enum.GetNames(typeof(TEXT_KEY)).Length; i++)
		{
			key = Constants.UILabel.PROFILE + i;
			m_TextDict.Add(i, StringTable.Get(STRING_CATEGORY.MY_RECORD, key));
		}
		m_TextDict[(int)TEXT_KEY.TITLE] = StringTable.GetStringTable(StringTable.TableData.PROFILE_TITLE);
		m_TextDict[(int)TEXT_KEY.NAME] = StringTable.GetStringTable(StringTable.TableData.PROFILE_NAME);
		m_TextDict[(int)TEXT_KEY.GUILD_NAME] = StringTable.GetStringTable(StringTable.TableData.PROFILE_GUILD_NAME);
		m_TextDict[(int)TEXT_KEY.JOB_NAME] = StringTable.GetStringTable(StringTable.TableData.PROFILE_JOB_NAME);
		m_TextDict[(int)TEXT_KEY.NO_GUILD_MSG] = StringTable.GetStringTable(StringTable.TableData.PROFILE_NO_GUILD_MSG);
		m_TextDict[(int)TEXT_KEY.INSPECTION] = StringTable.GetStringTable(StringTable.TableData.PROFILE_INSPECTION);
		m_TextDict[(int)TEXT_KEY.MONEY] = StringTable.GetStringTable(StringTable.TableData.PROFILE_MONEY);
		m_TextDict[(int)TEXT_KEY.DP] = StringTable.GetStringTable(StringTable.TableData.PROFILE_DP);
		m_TextDict[(int)TEXT_KEY.INTRODUCE] = StringTable.GetStringTable(StringTable.TableData.PROFILE_INTRODUCE);
		m_TextDict[(int)TEXT_KEY.PLAESE_INPUT_MSG] = StringTable.GetStringTable(StringTable.TableData.PROFILE_PLEASE_INPUT_MSG);
		m_TextDict[(int)TEXT_KEY.CLOSE] = StringTable.GetStringTable(StringTable.TableData.PROFILE_CLOSE);
	}

	protected override void Awake()
	{
		base.Awake();
		LoadText();
		// Cached because SaveProfile sends this label's text and the sub-window callbacks check
		// it.
		m_IntroductionLabelCom = m_IntroductionLabel.GetComponent<UILabel>();
		// The main UI stays hidden until SaveProfile makes it visible again.
		UIManager.MainUIVisible = false;

		// Depends on the player's own object existing in the scene when the window is created.
		m_MyPlayerNo = GameObject.Find(SceneManager.MY_PLAYER_NAME).GetComponent<FieldPlayer>().playerNo;
		// The introduction input and the close button are the only focus targets.
		List<GameObject> focusList = new List<GameObject>();
		focusList.Add(m_IntroductionInput.gameObject);
		focusList.Add(m_CloseButton);

		//ヘルプ本関係の処理
		//ヘルプ本コンテンツを取得
		ContentInviteElement? Element = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.Profile);

		// A help book is looked up only when an invite entry exists for this window and is
		// enabled. Otherwise helpBookElement stays null, and the button is hidden below.
		if (Element.HasValue)
		{
			ContentInviteElement helpInviteElement = Element.Value;
			if (helpInviteElement.isEnable)
			{
				//ヘルプ本Idを取得
				helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(helpInviteElement.help_book_id);
			}
		}

		//ヘルプ本が無い場合はボタンを無効化
		if (helpBookElement == null)
		{
			m_helpBookButton.SetActive(false);
		}

		// Default movement is turned off, so only the two links added below apply, and focus can
		// move only between the input and the close button.
		UIFocusableComponent focusCom = UIFocusableComponent.CreateAndSetFocus(focusList.ToArray(), UIFocusableComponent.OperationMode.BUTTON, gameObject);
		focusCom.disableDefaultMove = true;
		focusCom.AddItemLinkElem
			(new UIFocusableItemLinkElem(m_IntroductionInput.gameObject, null, m_CloseButton, null, null));
		focusCom.AddItemLinkElem
			(new UIFocusableItemLinkElem(m_CloseButton, m_IntroductionInput.gameObject, null, null, null));
	}

	/// <summary>
	/// テキスト類の文字列を変更する
	/// </summary>
	private void SetText()
	{
		// Most captions come from m_TextDict. The ID, home, created date and league button
		// captions are read straight from the string table.
		m_TitleLabel.text = m_TextDict[(int)TEXT_KEY.TITLE];
		m_NameLabels.name.text = m_TextDict[(int)TEXT_KEY.NAME];
		m_GuildLabels.name.text = m_TextDict[(int)TEXT_KEY.GUILD_NAME];
		m_JobLabels.name.text = m_TextDict[(int)TEXT_KEY.JOB_NAME];
		m_IDLabels.name.text = StringTable.GetStringTable(StringTable.TableData.PROFILE_ID);
		m_IntroduceNameLabel.text = m_TextDict[(int)TEXT_KEY.INTRODUCE];
		m_PleaseTapMsgLabel.text = m_TextDict[(int)TEXT_KEY.PLAESE_INPUT_MSG];
		m_CloseLabel.text = m_TextDict[(int)TEXT_KEY.CLOSE];
		m_HomeLabels.name.text = StringTable.GetStringTable(StringTable.TableData.PROFILE_HOME);
		m_InspectionLabels.name.text = m_TextDict[(int)TEXT_KEY.INSPECTION];
		m_MoneyLabels.name.text = m_TextDict[(int)TEXT_KEY.MONEY];
		m_DPLabels.name.text = m_TextDict[(int)TEXT_KEY.DP];
		m_CreatedDateLabels.name.text = StringTable.GetStringTable(StringTable.TableData.PROFILE_CREATED_DATE);
		m_LeagueResultButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PROFILE_LEAGUE_RESULT_BUTTON);
	}

	/// <summary>
	/// スタートメソッド
	/// </summary>
	/// <returns></returns>
	System.Collections.IEnumerator Start()
	{
		// Captions are set at once, and the server-driven values arrive later in a separate
		// coroutine, so Start itself ends at once.
		SetText();
		StartCoroutine(SetLabel());
		yield break;
	}

	/// <summary>
	/// ラベルの文字を変更する
	/// </summary>
	/// <returns></returns>
	IEnumerator SetLabel()
	{
		string jobName = null;
		ChrStatRequestPacket req = new ChrStatRequestPacket();
		ChrStatResponsePacket resPacket = null;
		// resPacket is set only inside the callback, and every line below reads it once the
		// exchange has finished.
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(x => { resPacket = x; }, req);

		jobName = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName(resPacket.inJobNo);

		m_NameLabels.input.text = SceneManager.fieldPlayerManager.GetMyPlayer().GetComponent<FieldPlayer>().playerName;
		m_BaseLvLabels.input.text = resPacket.inBaseLv.ToString();
		m_JobLabels.input.text = jobName;
		// The current and needed EXP are joined with a slash, for example 120 and 500 show as
		// "120/500".
		m_BaseEXPLabels.input.text = resPacket.inNowExp + "/" + resPacket.inNeedExp;
		m_IDLabels.input.text = string.Format(StringTable.Get(STRING_CATEGORY.CLUB, "1497"), m_MyPlayerNo);
		m_InspectionLabels.input.text = CommonUtil.GetTextOfMoneyAmount(resPacket.Inspection, false);
		m_MoneyLabels.input.text = string.Format(StringTable.Get(STRING_CATEGORY.CLUB, "3007"), resPacket.inHaveMoney);

		// The maximum DP falls back to 0 when the constant is missing or its first value is not an
		// integer. For example, "100" gives 100 and "abc" gives 0.
		int tmpMaxDP = 0;
		ConstElement data = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DP_MAX);
		if (data != null)
		{
			int dpMax = 0;
			if (int.TryParse(data.value[0], out dpMax))
			{
				tmpMaxDP = dpMax;
			}
		}
		m_DPLabels.input.text = string.Format(StringTable.Get(STRING_CATEGORY.MY_RECORD, "1022"), resPacket.inAdventurePoint, tmpMaxDP);

		// The home label is left unchanged when no field matches the home field number.
		FieldElement fieldData =
			GlobalResources.GLOBAL_RESOURCES.fieldData.find(NetManager.inst.homeFieldNo);
		if (fieldData != null)
		{
			m_HomeLabels.input.text = fieldData.field_jname;
		}
		// An empty guild name shows the no-guild message instead.
		if (resPacket.inGuildName != string.Empty)
		{
			m_GuildLabels.input.text = resPacket.inGuildName;
		}
		else
		{
			m_GuildLabels.input.text = m_TextDict[(int)TEXT_KEY.NO_GUILD_MSG];
		}

		// The saved introduction is passed through the word filter and then the invalid-character
		// replacement before it is shown. The tap hint appears only when no introduction is saved.
		// The creation date is a Unix timestamp, formatted with a pattern from the string table.
		yield return CommonApi.GetCharacterProfileStart(data1 =>
		{
			if (data1.message != string.Empty)
			{
				m_IntroductionInput.text =
					CommonUtilBase.ReplaceInvalidChars(GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(data1.message));
				m_TapMessage.SetActive(false);
			}
			else
			{
				m_TapMessage.SetActive(true);
			}
			m_CreatedDateLabels.input.text = CommonUtilBase.UnixTimeStampToDateTime(data1.create_date).ToString(StringTable.Get(STRING_CATEGORY.MY_RECORD, "1020"));
		}, m_MyPlayerNo);

		// This runs only after both requests have finished.
		m_MyPlayerName = m_NameLabels.input.text;
	}

	/// <summary>
	/// 子オブジェクトのクリック時
	/// </summary>
	/// <param name="component"></param>
	public override void OnChildClick(GameObject component)
	{
		// Clicks are told apart by the clicked object's name.
		string name = component.name;
		if (name == Constants.UIObjectName.CLOSE_BUTTON)
		{
			// Closing always goes through SaveProfile, which also destroys this window.
			StartCoroutine(SaveProfile());
		}
		else if (name == Constants.UIObjectName.INTRODUCTION_INPUT)
		{
			// Hides the tap hint once the user starts editing.
			CommonUtilBase.SetActiveRecursively(m_TapMessage, false);
		}

		else if (name == m_helpBookButton.name)
		{
			OnClickHelpBook();
		}
		//リーグ戦結果ボタン
		else if (name == Constants.UIObjectName.PROFILE_LEAGUE_RESULT_BUTTON)
		{
			// The whole panel is hidden while the league result window is open. Reactivating it
			// recursively in the callback can turn the tap hint back on, so the hint is hidden
			// again when the introduction already has text.
			CommonUtilBase.SetActiveRecursively(gameObject, false);
			LeagueResultWindow.Create(
				() =>
				{
					CommonUtilBase.SetActiveRecursively(gameObject, true);
					if (!string.IsNullOrEmpty(m_IntroductionLabelCom.text))
					{
						m_TapMessage.SetActive(false);
					}
				}, m_MyPlayerNo, m_MyPlayerName);
		}
		//名前変更履歴ボタン
		else if (name == Constants.UIObjectName.NAME_CHANGE_HISTORY_BUTTON)
		{
			// The same hide-and-restore pattern as the league result button, here for the name
			// change history task.
			CommonUtilBase.SetActiveRecursively(gameObject, false);
			NameChangeHistory.StartTask(
				() =>
				{
					CommonUtilBase.SetActiveRecursively(gameObject, true);
					if (!string.IsNullOrEmpty(m_IntroductionLabelCom.text))
					{
						m_TapMessage.SetActive(false);
					}
				}, m_MyPlayerNo);
		}
	}

	//ヘルプ本表示
	private void OnClickHelpBook()
	{
		// Reached only when a help book was found in Awake. Otherwise the button was hidden there.
		if (helpBookElement == null)
		{
			return;
		}

		// The panel stays inactive until the help content's callback runs, whatever result value
		// it passes.
		gameObject.SetActive(false);

		HelpContentExec content = HelpContentExec.Create((bool res) =>
		{
			gameObject.SetActive(true);
		}, helpBookElement);
	}

	/// <summary>
	/// バックキーが押された時
	/// </summary>
	public override void OnBackKey()
	{
		// The back key behaves like the close button.
		StartCoroutine(SaveProfile());
	}

	/// <summary>
	/// プロフィールを保存
	/// </summary>
	/// <returns></returns>
	IEnumerator SaveProfile()
	{
		// Turning off the colliders stops taps on the close button and the input while the save
		// request runs, so a second SaveProfile cannot start.
		m_CloseButton.GetComponent<UnityEngine.BoxCollider>().enabled = false;
		m_InputLabel.GetComponent<UnityEngine.BoxCollider>().enabled = false;
		CommonUtilBase.CreateConnectDialog();
		// The result callback is empty, so the window closes and is destroyed after the request
		// finishes, whatever the outcome.
		yield return CommonApi.SetCharacterProfileStart(obj =>
			{

			}, m_IntroductionLabelCom.text);

		CommonUtilBase.DeleteConnectDialog();

		// Restores the main UI that Awake hid.
		UIManager.MainUIVisible = true;

		Destroy(gameObject);
	}

	/// <summary>
	/// 決定
	/// </summary>
	private void OnSubmit()
	{
		// Invalid characters are replaced first and the word filter runs second, the reverse of
		// the order used when the saved text is loaded.
		string str = CommonUtilBase.ReplaceInvalidChars(m_IntroductionInput.text);

		str = GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(str);

		m_IntroductionInput.text = str;
		// An introduction that is empty after filtering brings the tap hint back.
		if (string.IsNullOrEmpty(str))
		{
			m_TapMessage.SetActive(true);
		}
	}
}
