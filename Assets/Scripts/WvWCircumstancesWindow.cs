/*
 * Builds the WvW circumstances screen: a left menu, a background sprite and three panels (force
 * info, occupation, recent log), loaded from one of two prefabs picked by a platform setting.
 * Create instantiates the prefab and runs Init, which hides the main UI, sets the panel labels and
 * wires the menu, close and back callbacks. It then hides everything, starts OpenWindowTask and
 * sets focus. Every panel switch goes through SetWindowType, which toggles which child objects are
 * active. OpenWindowTask fills the log text, shows the force panel, then waits for force data
 * before occupation data. CloseWindow restores the main UI and destroys the whole object.
 */
using System;
using System.Linq;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class WvWCircumstancesWindow : MonoBehaviour
{
	/// <summary>
	/// Panel states handled by SetWindowType; Hidden turns off every panel as well as the left menu
	/// and background.
	/// </summary>
	public enum WindowType
	{
		Hidden,
		ForceInfo,
		Occupation,
		RecentLog
	}

	private const string RESOURCE_PATH = "ui/WvW/WvWCircumstancesWindow";
	/// <summary>
	/// Chosen when the platform data's IsNewVerWvWCircumstancesWindow is true; either path is
	/// appended to COMMOM_UI_ROOT.
	/// </summary>
	private const string RESOURCE_PATH2 = "ui/WvW/WvWCircumstancesWindow2";

	/// <summary>
	/// Toggled together with the left menu in SetLeftMenuActive, so it is visible only in the
	/// ForceInfo and RecentLog states.
	/// </summary>
	[SerializeField]
	private UISprite m_BackGroundSprite = null;
	[SerializeField]
	private WvWLeftMenuWindow m_LeftMenuWindow = null;
	[SerializeField]
	private WvWForceWindow m_ForceWindow = null;
	[SerializeField]
	private WvWOccupationWindow m_OccupationWindow = null;
	[SerializeField]
	private WvWInformationWindow m_RecentLogWindow = null;

	/// <summary>
	/// Both controllers are created with the component; OpenWindowTask binds them to their panels
	/// and updates them, and OccupationMapIcon reads m_Occupation by the selected icon index.
	/// </summary>
	private WvWForceInfoControler m_Force = new WvWForceInfoControler();
	private WvWOccupationControler m_Occupation = new WvWOccupationControler();

	/// <summary>
	/// Created on the first SetFocus call and reused by later calls.
	/// </summary>
	private UIFocusableComponent m_FocusCom = null;

	public WvWLeftMenuWindow LeftMenuWindow { get { return m_LeftMenuWindow; } }
	public WvWForceWindow ForceWindow { get { return m_ForceWindow; } }
	public WvWOccupationWindow OccupationWindow { get { return m_OccupationWindow; } }
	public WvWInformationWindow RecentLogWindow { get { return m_RecentLogWindow; } }

	public WvWForceInfoControler Force
	{
		get { return m_Force; }
	}

	/// <summary>
	/// 生成
	/// </summary>
	public static WvWCircumstancesWindow Create()
	{
		var prefab_path = UIResourcePath.COMMOM_UI_ROOT + (AvabelSetting.Instance.GetDataOnPlatform().IsNewVerWvWCircumstancesWindow ? RESOURCE_PATH2 : RESOURCE_PATH);
		var windowObject = CommonApiBase.CreateUi (GameConstants.UI_ROOT_PATH, prefab_path);
		var circumstancesWindow = windowObject.GetComponent<WvWCircumstancesWindow> ();

		// StartCoroutine runs OpenWindowTask synchronously up to its first yield, so the Hidden
		// state set here is replaced by ForceInfo before SetFocus runs.
		circumstancesWindow.Init ();
		circumstancesWindow.HiddenWindow();
		circumstancesWindow.OpenWindow();
		circumstancesWindow.SetFocus ();

		return circumstancesWindow;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		// Stays hidden until CloseWindow sets it back to true.
		UIManager.MainUIVisible = false;

		m_LeftMenuWindow.Init ();
		m_ForceWindow.Init ();
		m_OccupationWindow.Init ();
		m_RecentLogWindow.Init ();

		m_LeftMenuWindow.TitleText = StringTable.GetStringTable (StringTable.TableData.CIRCUMSTANCES_TITLE);
		m_LeftMenuWindow.Button1Text = StringTable.GetStringTable (StringTable.TableData.BATTLE_INFO);
		m_LeftMenuWindow.Button2Text = StringTable.GetStringTable (StringTable.TableData.FIELD_INFO);
		m_LeftMenuWindow.Button3Text = StringTable.GetStringTable (StringTable.TableData.RECENT_LOG);
		m_RecentLogWindow.TitleText = StringTable.GetStringTable (StringTable.TableData.RECENT_LOG);

		// Buttons 1 to 3 open the force, occupation and log panels; close and back both close the
		// whole screen.
		LeftMenuWindow.SetAction (WvWLeftMenuWindow.UIEventType.Button1Click, this.ShowForceWindow);
		LeftMenuWindow.SetAction (WvWLeftMenuWindow.UIEventType.Button2Click, this.ShowOccupationWindow);
		LeftMenuWindow.SetAction (WvWLeftMenuWindow.UIEventType.Button3Click, this.ShowRecentLogWindow);
		LeftMenuWindow.SetAction (WvWLeftMenuWindow.UIEventType.CloseButtonClick, this.CloseWindow);
		LeftMenuWindow.SetAction (WvWLeftMenuWindow.UIEventType.BackKey, this.CloseWindow);

		// Inside the occupation panel, back returns to force info instead of closing, while the
		// close button still destroys the screen.
		OccupationWindow.SetAction (WvWOccupationWindow.UIEventType.CloseButtonClick, this.CloseWindow);
		OccupationWindow.SetAction (WvWOccupationWindow.UIEventType.BackKey, this.ShowForceWindow);
		OccupationWindow.SetAction (WvWOccupationWindow.UIEventType.OccupationMapIcon, this.OccupationMapIcon);
	}

	/// <summary>
	/// 画面を開く
	/// </summary>
	private void OpenWindow()
	{
		StartCoroutine (OpenWindowTask ());
	}

	/// <summary>
	/// 未表示
	/// </summary>
	private void HiddenWindow()
	{
		this.SetWindowType (WvWCircumstancesWindow.WindowType.Hidden);
	}

	/// <summary>
	/// 部隊情報表示
	/// </summary>
	private void ShowForceWindow()
	{
		this.SetWindowType (WvWCircumstancesWindow.WindowType.ForceInfo);
	}

	/// <summary>
	/// 領地情報表示
	/// </summary>
	private void ShowOccupationWindow()
	{
		this.SetWindowType (WvWCircumstancesWindow.WindowType.Occupation);
	}

	/// <summary>
	/// 最近のログ表示
	/// </summary>
	private void ShowRecentLogWindow()
	{
		this.SetWindowType (WvWCircumstancesWindow.WindowType.RecentLog);
	}

	/// <summary>
	/// 画面を閉じる
	/// </summary>
	private void CloseWindow()
	{
		// Undoes Init's MainUIVisible change; destroying the game object also stops any coroutines
		// started on this component.
		UIManager.MainUIVisible = true;
		SceneManager.invalidGamePlay = false;
		Destroy (this.gameObject);
	}


	/// <summary>
	/// Fills the occupation panel for the selected map icon: owning force, field name, name and
	/// remaining HP of the field's tower monster, and player counts per force.
	/// </summary>
	private void OccupationMapIcon()
	{
		var mapInfo = m_Occupation.GetWvWField (m_OccupationWindow.SelectMapIconObjectIndex);

		m_OccupationWindow.SetForce (mapInfo.AreaInfo.Value.force_no);

		var field = GlobalResources.GLOBAL_RESOURCES.fieldData.find (mapInfo.AreaInfo.Value.field_no);

		if (field != null)
		{
			m_OccupationWindow.SetMapName (field.field_jname);
		}

		var obelisk = GlobalResources.GLOBAL_RESOURCES.wvwObjectData.FindObeliskByFieldID(mapInfo.AreaInfo.Value.field_no);
		if (obelisk != null) 
		{
			// The Tower entry of the obelisk's mobNos gives the monster whose name and HP are
			// shown.
			var monster = GlobalResources.GLOBAL_RESOURCES.monsterData.find (obelisk.mobNos [WvWForceType.Tower]);

			if (monster != null)
			{
				m_OccupationWindow.SetOccupationObjectName (monster.monster_jname);

				if (mapInfo.ObjInfo != null)
				{
					// Uses the object's own max HP when positive, otherwise the monster's base
					// value; e.g. mhp 0, status_mhp 5000, damege 1200 shows 3800.
					int hp = (mapInfo.ObjInfo.Value.mhp > 0)? mapInfo.ObjInfo.Value.mhp: monster.status_mhp;
					m_OccupationWindow.SetHP(hp - mapInfo.ObjInfo.Value.damege);
				}
				else
				{
					m_OccupationWindow.SetHP (monster.status_mhp);
				}
			}
			else
			{
				// With no tower monster, or no obelisk, the panel shows the NOT_OCCUPATION text
				// and HP 0.
				m_OccupationWindow.SetOccupationObjectName (StringTable.GetStringTable (StringTable.TableData.NOT_OCCUPATION));
				m_OccupationWindow.SetHP (0);
			}
		} 
		else 
		{
			m_OccupationWindow.SetOccupationObjectName (StringTable.GetStringTable (StringTable.TableData.NOT_OCCUPATION));
			m_OccupationWindow.SetHP (0);
		}

		if (mapInfo.FieldInfo != null) 
		{
			var fieldInfo = mapInfo.FieldInfo.Value;
			// Each force number 1 to 3 is looked up in force_no, and its index is used in
			// force_pc_num only if it lies inside that array; otherwise the count is 0. E.g.
			// force_no {2,1} and force_pc_num {10,4} give 4, 10, 0.
			int fieldForceIndex1 = System.Array.FindIndex (fieldInfo.force_no, forceNo => forceNo == 1);
			int fieldForceIndex2 = System.Array.FindIndex (fieldInfo.force_no, forceNo => forceNo == 2);
			int fieldForceIndex3 = System.Array.FindIndex (fieldInfo.force_no, forceNo => forceNo == 3);
			int fieldForceIndexMax = fieldInfo.force_pc_num.Length;

			bool isSetting1 = fieldForceIndex1 >= 0 && fieldForceIndex1 < fieldForceIndexMax;
			bool isSetting2 = fieldForceIndex2 >= 0 && fieldForceIndex2 < fieldForceIndexMax;
			bool isSetting3 = fieldForceIndex3 >= 0 && fieldForceIndex3 < fieldForceIndexMax;

			int pc_num1 = isSetting1? fieldInfo.force_pc_num [fieldForceIndex1]: 0;
			int pc_num2 = isSetting2? fieldInfo.force_pc_num [fieldForceIndex2]: 0;
			int pc_num3 = isSetting3? fieldInfo.force_pc_num [fieldForceIndex3]: 0;

			m_OccupationWindow.SetForceNum (pc_num1, pc_num2, pc_num3);
		} 
		else 
		{
			m_OccupationWindow.SetForceNum (0, 0, 0);
		}
	}

	/// <summary>
	/// 画面を開くタスク
	/// </summary>
	private IEnumerator OpenWindowTask()
	{
		WvWForceType forceType;

		var netPlayer = NetManager.inst.mainPlayer;
		// The player's team type is read as the force type passed to the force panel.
		forceType = (WvWForceType)netPlayer.teamType;

		if (WvWLog.Instance == null)
		{
			// The connect dialog shown here is removed below only once WvWLog.Instance exists.
			CommonUtilBase.CreateConnectDialog();
		}
			
		if (WvWLog.Instance != null && WvWLog.Instance.Log.Count > 0)
		{
			// Each log entry is appended followed by a newline.
			m_RecentLogWindow.InfoText = string.Empty;

			foreach (var log in WvWLog.Instance.Log)
			{
				m_RecentLogWindow.InfoText += log + Environment.NewLine;;
			}

		}
		else
		{
			// A missing log instance and an empty log both show the no-data text.
			m_RecentLogWindow.InfoText = StringTable.GetStringTable (StringTable.TableData.RECENT_LOG_NODATA);
		}

		if (WvWLog.Instance != null)
		{
			CommonUtilBase.DeleteConnectDialog();
		}

		// Runs before the first yield, so the force panel is already visible when Create returns.
		this.ShowForceWindow ();

		m_ForceWindow.SetForceInfo (m_Force, (int)forceType);
		// Force data is awaited before the occupation panel is bound and updated.
		yield return m_Force.UpdateForceInfo ();

		m_OccupationWindow.SetFieldInfo (m_Occupation);
		yield return m_Occupation.UpdateInfo ();
	}

	/// <summary>
	/// ウインドウ種類の設定
	/// </summary>
	/// <param name="windowType">Window type.</param>
	private void SetWindowType(WvWCircumstancesWindow.WindowType windowType )
	{
		// The left menu and background are shown only for ForceInfo and RecentLog; Occupation also
		// moves focus to the occupation panel and runs its SelectScrollMyMapIcon coroutine on this
		// component.
		switch ( windowType )
		{
			case WindowType.Hidden:
				this.SetLeftMenuActive (false);
				m_ForceWindow.gameObject.SetActive (false);
				m_OccupationWindow.gameObject.SetActive (false);
				m_RecentLogWindow.gameObject.SetActive (false);
				break;
			case WindowType.ForceInfo:
				this.SetLeftMenuActive (true);
				m_ForceWindow.gameObject.SetActive (true);
				m_OccupationWindow.gameObject.SetActive (false);
				m_RecentLogWindow.gameObject.SetActive (false);
				break;
			case WindowType.Occupation:
				this.SetLeftMenuActive (false);
				m_ForceWindow.gameObject.SetActive (false);
				m_RecentLogWindow.gameObject.SetActive (false);
				m_OccupationWindow.gameObject.SetActive (true);
				m_OccupationWindow.SetFocus ();
				StartCoroutine (m_OccupationWindow.SelectScrollMyMapIcon ());
				break;
			case WindowType.RecentLog:
				this.SetLeftMenuActive (true);
				m_ForceWindow.gameObject.SetActive (false);
				m_OccupationWindow.gameObject.SetActive (false);
				m_RecentLogWindow.gameObject.SetActive (true);
				break;
		}
	}

	/// <summary>
	/// 左メニュー表示設定
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	private void SetLeftMenuActive(bool isActive)
	{
		m_LeftMenuWindow.gameObject.SetActive (isActive);
		m_BackGroundSprite.gameObject.SetActive (isActive);
	}


	/// <summary>
	/// 操作フォーカスの設定
	/// </summary>
	public void SetFocus()
	{
		// Focus cycles up and down over the left menu buttons; the cancel key moves selection to
		// the close button rather than closing.
		if (m_FocusCom == null) 
		{
			m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
				m_LeftMenuWindow.GetButtons().ToArray(), 
				UIFocusableComponent.OperationMode.ENABLE_UP_DOWN, 
				this.gameObject);

			m_FocusCom.onCancelKeyAction = () => m_FocusCom.SelectObject (m_LeftMenuWindow.CloseButtonObject, false);
		} 

		// Selection is reset on every call, including the first.
		m_FocusCom.SelectReset();
	}
}
