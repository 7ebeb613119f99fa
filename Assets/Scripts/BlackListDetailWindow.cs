/*
 * Shows the details of one other player (name, player number, level, job and profile message) and
 * offers buttons to blacklist, report or go back. The caller sets Player and then runs Init as a
 * coroutine, which fills the labels and requests the profile message. Start sets the button texts
 * and turns on the back key. Report and back clicks go to the callbacks given to Init. The
 * register click runs ClickRegist, which asks for confirmation, makes a chain of server calls,
 * refreshes the blacklist and shows a result dialog, with the back key blocked while it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ブラックリスト詳細ウィンドウ
/// </summary>
public class BlackListDetailWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_LeftTitleLabel;
    [SerializeField]
    private UILabel m_RightTitleLabel;
    [SerializeField]
    private UILabel m_RegistButtonLabel;
    [SerializeField]
    private UILabel m_ReportButtonLabel;
    [SerializeField]
    private UILabel m_BackButtonLabel;

    [SerializeField]
    private UILabel m_playerNoLabel;
    [SerializeField]
    private UILabel m_LevelLabel; //!< レベル　ジョブ
    [SerializeField]
    private UILabel m_JobNameLabel;
    [SerializeField]
    private UILabel m_IntroduceNameLabel;
    [SerializeField]
    private UILabel m_IntroduceLabel;
    BlackListSearchWindow.OPCInfo m_Player;
    /// <summary>
    /// Stays false until Start runs and is cleared while ClickRegist runs, so OnBackKey does
    /// nothing during those times.
    /// </summary>
    private bool m_isBackKey = false;
    /// <summary>
    /// Must be set before Init runs, because Init and ClickRegist read the name and playerNo from
    /// it.
    /// </summary>
    public BlackListSearchWindow.OPCInfo Player {
        get { return m_Player; }
        set { m_Player = value; }
    }
	private UIFocusableComponent m_FocusCom;
    /// <summary>
    /// 初期化処理
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Builds the focus list from the parents of the button labels, so those serialized labels
        // must already be assigned when Awake runs.
        SetFocus();
    }


	System.Action<GameObject> m_buckButtonAction;
	System.Action<GameObject> m_reportButtonAction;

	/// <summary>
	/// Must run before any button click or back key, because OnChildClick and OnBackKey invoke the
	/// callbacks stored here.
	/// </summary>
	public IEnumerator Init(System.Action<GameObject> reportButtonAction, System.Action<GameObject> buckeButtonAction)
	{
		m_reportButtonAction = reportButtonAction;
		m_buckButtonAction = buckeButtonAction;
		m_LeftTitleLabel.text = m_RightTitleLabel.text = m_Player.name;
		//ジョブ情報の取得
		m_playerNoLabel.text = string.Format("{0}{1}", StringTable.GetStringTable(StringTable.TableData.PlayerNo), m_Player.playerNo);
		m_LevelLabel.text = string.Format("{0}", m_Player.level);
		string job = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName(m_Player.jobNo);
		m_JobNameLabel.text = string.Format("{0}{1}", StringTable.GetStringTable(StringTable.TableData.PrarmJob), job);

		// The profile message is filled in inside the callback, and the coroutine then yields the
		// returned handle.
		object handle = CommonApi.GetCharacterProfileStart((profileInfo) => {
			m_IntroduceLabel.text = profileInfo.message;
		},m_Player.playerNo);
		yield return handle;
	}


	private void Start()
    {
		m_RegistButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BlackListRegist);
		m_ReportButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Report);
		m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Back);
		m_IntroduceNameLabel.text = GlobalResources.GLOBAL_RESOURCES.GetPrefix("") + StringTable.GetStringTable(StringTable.TableData.PlayerInroduce);
		m_isBackKey = true;
    }

	public override void OnChildClick(GameObject component)
	{
		// Dispatches on the name of the clicked child GameObject, and any other name is ignored.
		switch (component.name)
		{
			//ブラックリストに登録
			case "BlackListButton":
				StartCoroutine(ClickRegist());
				break;
			//通報
			case "ReportButton":
				m_reportButtonAction(gameObject);
				break;
			case "BackButton":
				m_buckButtonAction(gameObject);
				break;
		}
	}

	public override void OnBackKey()
	{
		if (m_isBackKey)
		{
			m_buckButtonAction(gameObject);
		}
	}

	IEnumerator ClickRegist()
	{
		YesNoWindow yesno;
		GameObject yesno_object;
		ServerApiResult result;

		// Blocks the back key for the whole sequence, and both the cancel path and the normal end
		// set it back to true.
		m_isBackKey = false;
		result = ServerApiResult.SERVER_API_RESULT_NG;

		//ブロックリストに登録しますか？
		yesno_object = CommonApiBase.CreateUi("CMN_YesNoWindow", "YesNoText");
		yesno = yesno_object.AddComponent<YesNoWindow>();
		yesno.SetText(StringTable.GetStringTable(StringTable.TableData.BlackListRegistTitle), string.Format(StringTable.GetStringTable(StringTable.TableData.BlackListRegistText), m_Player.name));
		yesno.SetButtonText(StringTable.GetStringTable(StringTable.TableData.Yes), StringTable.GetStringTable(StringTable.TableData.No));
		yesno.SetModal();

		//はいかいいえが呼ばれるまで待ち
		while (yesno_object.activeSelf)
		{
			yield return null;
		}
		bool isYes = yesno.m_result;
		DestroyImmediate(yesno_object);
		if (!isYes)
		{
			m_isBackKey = true;
			yield break;
		}

		CommonUtilBase.CreateConnectDialog();

		//新規登録
		yield return CommonApi.BlackListChangeStart((apiResult) => { result = apiResult; }, m_Player.playerNo, true);
		// Updates the local OPC manager's state whatever the server returned.
		OPCManager.inst.BlackListRegist(m_Player.playerNo, true);

		// Each later step runs only while result is OK, and each one overwrites result, so the
		// final dialog reflects the last call that was made.
		if (result == ServerApiResult.SERVER_API_RESULT_OK)
		{
			yield return CommonApi.DelFriend((apiResult) =>
			{
				result = apiResult;
			}, m_Player.playerNo);

			if (result == ServerApiResult.SERVER_API_RESULT_OK)
			{
				// Searches the list for a pending friend application from this player, and index
				// stays -1 when there is none.
				List<FriendManager.ApplyInfo> applyList = FriendManager.m_inst.GetApplyList(FriendManager.ApplyKind.Friend);
				int index = -1;
				int i = 0;
				while (i < applyList.Count)
				{
					if (applyList[i].playerNo == m_Player.playerNo)
					{
						index = i;
						break;
					}
					i++;
				}

				if (0 <= index)
				{
					yield return CommonApi.AnswerApplicationFriend((apiResult) =>
					{
						result = apiResult;
					}, m_Player.playerNo, false);

					if (result == ServerApiResult.SERVER_API_RESULT_OK)
					{
						// Removes the entry from the local list only after the server accepted the
						// answer with false.
						applyList.RemoveAt(index);
					}
				}
			}
		}

		if (result == ServerApiResult.SERVER_API_RESULT_OK)
		{
			bool isExist = false;
			// The callback sets isExist when any application carries this player's number, and if
			// none does, result keeps the OK from the friend step.
			yield return CommonApi.ListGuildApplicationStart((ary) =>
			{
				foreach (var elem in ary)
				{
					if (elem.charactor_no == m_Player.playerNo)
					{
						isExist = true;
						break;
					}
				}
			});

			if (isExist)
			{
				yield return CommonApi.RefuseGuildApplicationStart((apiResult) =>
				{
					result = apiResult;
				}, m_Player.playerNo);
			}
		}

		// Refreshes the blacklist on every path that reaches here, before the connect dialog is
		// removed.
		yield return BlackListManager.GetBlackListInfo();
		CommonUtilBase.DeleteConnectDialog();

		// A result that is neither OK nor NG shows no dialog at all.
		if (result == ServerApiResult.SERVER_API_RESULT_OK)
		{
			GameObject ok_object = CommonApiBase.CreateUi("CMN_YesNoWindow", "OKText");
			OKWindow ok = ok_object.AddComponent<OKWindow>();
			ok.SetText(StringTable.GetStringTable(StringTable.TableData.BlackListRegistCompleteTitle), string.Format(StringTable.GetStringTable(StringTable.TableData.BlackListRegistCompleteText), m_Player.name));
			ok.SetModal();

			while (ok_object.activeSelf)
			{
				yield return null;
			}
			Destroy(ok_object);
		}
		else if (result == ServerApiResult.SERVER_API_RESULT_NG)
		{
			GameObject error_object = CommonApiBase.CreateUi("CMN_OKWindow", "ErrorText");
			OKWindow error = error_object.AddComponent<OKWindow>();
			error.SetText(StringTable.GetStringTable(StringTable.TableData.BlackListRegistErrorTitle), StringTable.GetStringTable(StringTable.TableData.BlackListRegistErrorText));
			error.SetModal();

			while (error_object.activeSelf)
			{
				yield return null;
			}
			Destroy(error_object);
		}

		m_isBackKey = true;

		//60905 URLでホームへ飛んだ時のハンドリング
		if (BlackListManager.inst != null)
		{
			BlackListManager.inst.ChangeMain(true);
		}
	}


    /// <summary>
    /// フォーカスをセット
    /// </summary>
    private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, gameObject);
	}

	/// <summary>
	/// フォーカス対象のオブジェクトを取得
	/// </summary>
	/// <returns></returns>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> result = new List<GameObject>();

		// The order of these entries sets the horizontal focus order: register, then report, then
		// back.
		result.Add(m_RegistButtonLabel.transform.parent.gameObject);
		result.Add(m_ReportButtonLabel.transform.parent.gameObject);
		result.Add(m_BackButtonLabel.transform.parent.gameObject);
		return result;
	}

}
