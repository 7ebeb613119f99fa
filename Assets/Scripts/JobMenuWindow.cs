/*
 * Runs a job menu panel: it labels its buttons from JobWindowManager's text dictionary and sends
 * each child click, matched by object name, to one of three coroutines (status reset, skill reset,
 * job change). Each flow first hides the panel's children and blocks the back key through
 * ActiveOnOff(false), then shows a modal yes/no window, polls until it goes inactive and destroys
 * it. On "yes" the resets call a server API behind a connect dialog and report the outcome in a
 * modal OK window, while job change hands off to JobChangeMode and continues in JobChangeMsgTask.
 * On "no", ActiveOnOff(true) restores the children and the back key. m_isBackKey is the shared
 * flag that OnBackKey reads.
 */
using UGUI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JobMenuWindow : UiPanelControl
{
	//! 称号
	[SerializeField]
	private UILabel m_TitleLabel;
	//!	スキルリセットボタンラベル
	[SerializeField]
	private UILabel m_SkillResetButtonLabel;
	//! ステータスリセットボタンラベル
	[SerializeField]
	private UILabel m_StatusResetButtonLabel;
	//!	転職カウンタリセットボタンラベル
	[SerializeField]
	private UILabel m_ReJobChangeResetButtonLabel;
	//! 閉じるボタンラベル
	[SerializeField]
	private UILabel m_CloseButton;

	/// <summary>
	/// Stays false until Start runs and while a confirmation flow has the children hidden, so the
	/// back key cannot close the panel in the middle of a dialog.
	/// </summary>
	bool m_isBackKey;

	//------------------------------------------------------
	//! Awake
	//------------------------------------------------------	
	protected override void Awake()
	{
		base.Awake ();

		// Focus is built in Awake, before Start sets the label text, because GetFocusObjList needs
		// only the serialized labels' parent objects.
		SetFocus ();
	}

	//------------------------------------------------------
	//! Start
	//------------------------------------------------------	
	private void Start()
	{
		var jobMenuWindow = JobWindowManager.instance;

		//称号
		m_TitleLabel.text = jobMenuWindow.textDictionary[3];
		//スキルリセット
		m_SkillResetButtonLabel.text = jobMenuWindow.textDictionary[ 2 ];
		//ステータスリセット
		m_StatusResetButtonLabel.text = jobMenuWindow.textDictionary[ 0 ];
		//職業経験リセット
		m_ReJobChangeResetButtonLabel.text = jobMenuWindow.textDictionary[ 1 ];
		//閉じる
		m_CloseButton.text = jobMenuWindow.textDictionary[ 33 ];

		// Enabled only after the labels are filled; from here on ActiveOnOff sets it.
		m_isBackKey = true;
	}

	//------------------------------------------------------
	// @brief ボタンが押された
	// @param[in] メニューボタンのゲームオブジェクトコンポーネント
	//------------------------------------------------------	
	public override void OnChildClick(GameObject component)
	{
		string name = component.name;

		// Handlers are chosen by GameObject name, so renaming a button in the scene disconnects
		// it; the names differ, so at most one branch runs per click.
		if (name == "BackButtonImage")
		{
			gameObject.SetActive(false);
		}

		//ステータスボタン
		if (name == "StatusButton")
		{
			StartCoroutine(ClickStatusButton());
		}

		//スキルリセットボタン
		if (name == "ButtonSkillReset")
		{
			StartCoroutine(ClickSkillResetButton());
		}

		//転職ボタン
		if (name == "ButtonRejobchange")
		{
			StartCoroutine(ClickJobChangeButton());
		}
	}

	//------------------------------------------------------
	//! @brief	バックキーが押された
	//------------------------------------------------------	
	public override void OnBackKey()
	{
		if (m_isBackKey)
		{
			gameObject.SetActive(false);
		}
	}

	//------------------------------------------------------
	//! ステータスしょきか
	//------------------------------------------------------	
	private IEnumerator ClickStatusButton()
	{
		ActiveOnOff(false);

		// Pressing a button hides this window's object; the loop below waits one frame per pass
		// until that happens.
		GameObject yesnoObj = CommonApi.CreateUi("CommonYesNoWindow", "YesNoWindow");
		YesNoWindow yesno = yesnoObj.AddComponent<YesNoWindow>();
		yesno.SetText(JobWindowManager.instance.textDictionary[22],
					JobWindowManager.instance.textDictionary[23]);
		yesno.SetModal();
		yesno.SetButtonText(JobWindowManager.instance.textDictionary[35],
					JobWindowManager.instance.textDictionary[36]);

		// ウィンドウ閉じられるまで待ち
		while (yesnoObj.activeSelf)
		{
			yield return null;
		}

		// Read before DestroyImmediate, because the component is destroyed along with its object.
		bool result = yesno.m_result;

		// ウィンドウ閉じる
		DestroyImmediate(yesnoObj);

		//はい
		if (result)
		{
			CommonUtilBase.CreateConnectDialog();
			// Starts as NotResultCode, so if the callback never sets it, the check below takes the
			// failure branch (anything but Success).
			ServerApiResult apiResult = ServerApiResult.NotResultCode;
			// Waits for the API call; its callback writes the outcome into apiResult.
			yield return CommonApi.BeginnerStatusResetStart( _ => apiResult = _ );
			CommonUtilBase.DeleteConnectDialog();

			GameObject oKObj = CommonApi.CreateUi("CommonOKWindow", "OKWindow");
			OKWindow ok = oKObj.AddComponent<OKWindow>();
			ok.SetModal();

			if (apiResult != ServerApiResult.Success)
			{
				ok.SetText(JobWindowManager.instance.textDictionary[26],
							JobWindowManager.instance.textDictionary[27]);
			}
			else
			{
				ok.SetText(JobWindowManager.instance.textDictionary[24],
							JobWindowManager.instance.textDictionary[25]);
			}

			// ウィンドウ閉じられるまで待ち
			while (oKObj.activeSelf)
			{
				yield return null;
			}

			// ウィンドウ閉じる
			DestroyImmediate(oKObj);

			// Deactivation comes last because Unity stops this object's coroutines once it goes
			// inactive.
			gameObject.SetActive(false);
		}
		// いいえ
		else
		{
			ActiveOnOff(true);
		}
	}

	//------------------------------------------------------
	//! スキルリセットボタン(onClick)
	//------------------------------------------------------	
	private IEnumerator ClickSkillResetButton()
	{
		ActiveOnOff(false);

		GameObject yesnoObj = CommonApi.CreateUi("CommonYesNoWindow", "YesNoWindow");
		YesNoWindow yesno = yesnoObj.AddComponent<YesNoWindow>();
		yesno.SetModal();
		yesno.SetButtonText(JobWindowManager.instance.textDictionary[35],
			JobWindowManager.instance.textDictionary[36]);
		yesno.SetText(JobWindowManager.instance.textDictionary[15],
			JobWindowManager.instance.textDictionary[16] + "" + JobWindowManager.instance.textDictionary[17] + "");

		// ウィンドウ閉じられるまで待ち
		while (yesnoObj.activeSelf)
		{
			yield return null;
		}

		bool result = yesno.m_result;
		DestroyImmediate(yesnoObj);

		if (result)
		{
			ServerApiResult resetResult = ServerApiResult.NotResultCode;
			CommonUtilBase.CreateConnectDialog();
			yield return CommonApi.LerningSkillResetStart( apiResult => resetResult = apiResult );
			CommonUtilBase.DeleteConnectDialog();

			GameObject okObj = CommonApi.CreateUi("CommonOKWindow", "OKWindow");
			OKWindow ok = okObj.AddComponent<OKWindow>();
			ok.SetModal();

			if (resetResult != ServerApiResult.Success)
			{
				ok.SetText(JobWindowManager.instance.textDictionary[20],
					JobWindowManager.instance.textDictionary[21]);
			}
			else
			{
				// Skill shortcuts are cleared only on success, so a failed reset leaves the
				// shortcut bar as it was.
				RemoveSkill();
				ok.SetText(JobWindowManager.instance.textDictionary[18],
					JobWindowManager.instance.textDictionary[19]);
			}

			// ウィンドウ閉じられるまで待ち
			while (okObj.activeSelf)
			{
				yield return null;
			}
			// ウィンドウ閉じる
			DestroyImmediate(okObj);

			gameObject.SetActive(false);
		}
		else
		{
			ActiveOnOff(true);
		}
	}

	//------------------------------------------------------
	//! スキルリセットボタン（ショートカットウインドウで操作出来ないようにする）
	//------------------------------------------------------	
	void RemoveSkill()
	{
		// Each element is cast to ShortcutData, so the array must hold only that type.
		object[] shortcutlist = ShortCutManager.m_inst.myCharaShortcut.shortcutData;
		// Slot indices are gathered first and reset in a second pass. For example, skills in slots
		// 1 and 4 give {1, 4}, and ShortcutReset(1) then ShortcutReset(4) run after the scan has
		// finished.
		List<int> shortcutSlot = new List<int>();

		//スキルのショートカットがされているかどうか見る
		for (int j = 0; j < shortcutlist.Length; j++)
		{
			var shortdata = (ShortcutData)shortcutlist[j];

			if (shortdata.kind == ShortcutKind.Skill)
			{
				shortcutSlot.Add(j);
			}
		}

		for (int j = 0; j < shortcutSlot.Count; j++)
		{
			ShortCutManager.m_inst.ShortcutReset(shortcutSlot[j]);
		}

		// A single button refresh runs after all resets.
		ShortCutManager.m_inst.ShortCutButtonUpdate();
	}

	//------------------------------------------------------
	//! ジョブチェンジボタン(onClick)
	//------------------------------------------------------	
	private IEnumerator ClickJobChangeButton()
	{
		ActiveOnOff(false);

		GameObject yesnoObj = CommonApi.CreateUi("CommonYesNoWindow", "YesNoWindow");
		YesNoWindow yesno = yesnoObj.AddComponent<YesNoWindow>();
		yesno.SetModal();
		yesno.SetText(JobWindowManager.instance.textDictionary[28],
					JobWindowManager.instance.textDictionary[29]);
		yesno.SetButtonText(JobWindowManager.instance.textDictionary[35],
					JobWindowManager.instance.textDictionary[36]);

		// ウィンドウ閉じられるまで待ち
		while (yesnoObj.activeSelf)
		{
			yield return null;
		}

		bool result = yesno.m_result;
		DestroyImmediate(yesnoObj);

		//はい
		if (result)
		{

			// Unlike the reset flows, there is no OK window here. The children stay hidden until
			// JobChangeMode invokes the callback.
			JobChangeMode jobChangeMode = JobChangeMode.Create();
			//転職メッセージ
			jobChangeMode.Init((res, take_off) =>
			{
				// Unity's overloaded bool is false once this component is destroyed, so no
				// coroutine is started on a dead object.
				if (this)
				{
					//ジョブメニューボタンウインドウと転職メッセージをマネージャから監視させているので
					//ボタンウインドウのメソッドから監視コルーチンをやるように仕込む
					StartCoroutine(JobChangeMsgTask(res, take_off));
				}
			}, JobChangeMode.Mode.ReChange, JobWindowManager.instance.jobNo);

		}
		//いいえ
		else
		{
			ActiveOnOff(true);
		}
	}


	//転職重要メッセージ
	IEnumerator JobChangeMsgTask(bool res,bool take_off)
	{
		// res false restores the menu; res true shows the job change message and then closes the
		// panel.
		if (res)
		{
			//装備箇所が完璧にセットアップされたタイミング注意
			PagedMessageWindow pmw = PagedMessageWindow.Create(null);

			if (take_off)
			{
				// When take_off is true, an item window also appears using the take-off string.
				GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.JobChangeTakeOff), false);
			}

			// textDictionary[32] is used as a format string, and its {0} receives the job name.
			pmw.SetMessageInfo(string.Format(JobWindowManager.instance.textDictionary[32], JobWindowManager.instance.jobName));

			// Unity's null check ends the loop once the message window object has been destroyed.
			while (pmw)
			{
				yield return null;
			}

			gameObject.SetActive(false);
		}
		else
		{
			ActiveOnOff(true);
		}
	}


	//------------------------------------------------------
	//! 表示の操作
	//------------------------------------------------------	
	private void ActiveOnOff(bool isActive)
	{
		// Only direct children are toggled, so this object stays active and its running coroutines
		// continue.
		for (int i = 0; i < transform.childCount; ++i)
		{
			transform.GetChild(i).gameObject.SetActive(isActive);
		}

		m_isBackKey = isActive;
	}

	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.Vertical, gameObject);
	}

	List<GameObject> GetFocusObjList()
	{
		List<GameObject> objList = new List<GameObject>();
		// The list order (skill reset, status reset, job change, close) sets the vertical focus
		// order, and each entry is the label's parent object.
		objList.Add(m_SkillResetButtonLabel.transform.parent.gameObject);
		objList.Add(m_StatusResetButtonLabel.transform.parent.gameObject);
		objList.Add(m_ReJobChangeResetButtonLabel.transform.parent.gameObject);
		objList.Add(m_CloseButton.transform.parent.gameObject);

		return objList;
	}
}
