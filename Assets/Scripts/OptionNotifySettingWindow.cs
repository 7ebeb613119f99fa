/*
 * Shows a window of notification and display options and returns the edited settings through a
 * callback. Create instantiates the prefab, stores the callback, and assigns the initial settings
 * through a setter that also syncs the push-receive selector. Awake fills the fixed label texts,
 * hooks every button to relay its clicks to this panel, and hides the push controls when push
 * notifications are unavailable. Start then draws each option's current value and sets up focus
 * navigation. Each click changes m_setting and redraws, and closing by button or back key hands
 * m_setting to the callback and destroys the window.
 */
using UnityEngine;
using System;

/// <summary>
/// 通知設定ウインドウ
/// </summary>
public class OptionNotifySettingWindow : UiPanelControl
{

	// UI (プロパティウインドウ内)
	// ================================================================
	[SerializeField] private UILabel m_titleLabel;
	[SerializeField] private UILabel m_raidNotifyLabel;
	[SerializeField] private UILabel m_guerrillaNotifyLabel;
	[SerializeField] private UILabel m_siegeNotifyLabel;
	[SerializeField] private UILabel m_showDropLabel;
	[SerializeField] private UILabel m_pushNotifyLabel;
	[SerializeField] private UILabel m_InspectionDispLabel;
	/// <summary>
	/// These labels show each option's current value. Awake blanks most of them, and ChangeDispObj
	/// fills them once m_setting has been assigned.
	/// </summary>
	[SerializeField] private UILabel m_raidNotifyButtonLabel;
	[SerializeField] private UILabel m_guerrillaNotifyButtonLabel;
	[SerializeField] private UILabel m_siegeNotifyButtonLabel;
	[SerializeField] private UILabel m_showDropButtonLabel;
	[SerializeField] private UILabel m_pushNotifyButtonLabel;
	[SerializeField] private UILabel m_InspectionDispButtonLabel;
	[SerializeField] private UILabel m_closeButtonLabel;
	// ボタン
	[SerializeField] private GameObject m_raidNotifyButton;
	/// <summary>
	/// Awake adds a UiComponentControl to each button to relay its clicks to OnChildClick.
	/// OnChildClick matches on the GameObject's name, so renaming one of these objects in the
	/// prefab silently disables its handler.
	/// </summary>
	[SerializeField] private GameObject m_guerrillaNotifyButton;
	[SerializeField] private GameObject m_siegeNotifyButton;
	[SerializeField] private GameObject m_showDropButton;
	[SerializeField] private GameObject m_pushNotifyButton;
	[SerializeField] private GameObject m_InspectionDispButton;
	[SerializeField] private GameObject m_closeButton;

	// データ
	// ================================================================
	private OptionControlSettingWindow.ControlSetting m_setting;
	/// <summary>
	/// This callback is invoked only from CloseWindow, with the edited settings. When it is null,
	/// closing just destroys the window.
	/// </summary>
	private Action<OptionControlSettingWindow.ControlSetting> m_result;

	// util
	private UserPushNotifyReceiveSetting m_push_notify_receive_setting = new UserPushNotifyReceiveSetting();

	/// <summary>
	/// The property is write-only. Besides storing the settings, it moves the receive selector to
	/// the stored push type, so the first label and the first SelectNext start from that type
	/// rather than the selector's default.
	/// </summary>
	private OptionControlSettingWindow.ControlSetting setting
	{
		set
		{
			m_setting = value;
			m_push_notify_receive_setting.SetSelectReceiveType( m_setting.userPushNotifyReceiveType );
		}
	}



	/// <summary>
	/// 生成
	/// </summary>
	static public OptionNotifySettingWindow Create( Action<OptionControlSettingWindow.ControlSetting> result, OptionControlSettingWindow.ControlSetting init_setting )
	{
		// In Unity, Awake runs as the prefab is instantiated inside CreateUi, which is before the
		// two assignments below, so Awake must not read m_result or m_setting.
		OptionNotifySettingWindow instance = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "Prefabs/UI/OptionNotifySettingWindow" ).GetComponent<OptionNotifySettingWindow>();
		instance.m_result = result;
		instance.setting = init_setting;

		return instance;
	}
	/// <summary>
	/// Besides the base setup, this only wires the buttons and writes labels that do not depend on
	/// the settings.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		// 参加・強襲
		m_raidNotifyButton.AddComponent<UiComponentControl>().panelControll = this;
		// ゲリラ
		m_guerrillaNotifyButton.AddComponent<UiComponentControl>().panelControll = this;

		// ラベル
		m_titleLabel.text = StringTable.GetStringTable( StringTable.TableData.OPTION_NOTIFY_TITLE );
		m_raidNotifyLabel.text = StringTable.GetStringTable( StringTable.TableData.OPTION_NOTIFY_RAID );
		m_guerrillaNotifyLabel.text = StringTable.GetStringTable( StringTable.TableData.OPTION_NOTIFY_GUERRILLA );
		m_siegeNotifyLabel.text = StringTable.GetStringTable( StringTable.TableData.OPTION_NOTIFY_SIEGE );
		m_showDropLabel.text = StringTable.GetStringTable( StringTable.TableData.OPTION_SHOW_DROP );
		m_pushNotifyLabel.text = StringTable.GetStringTable( StringTable.TableData.OPTION_PUSH_NOTIFY );
		m_InspectionDispLabel.text = StringTable.GetStringTable( StringTable.TableData.OPTION_INSPECTION_DISP );
		m_raidNotifyButtonLabel.text = string.Empty;
		m_guerrillaNotifyButtonLabel.text = string.Empty;
		m_siegeNotifyButtonLabel.text = string.Empty;
		m_showDropButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.OPTION_SHOW_DROP_ON );
		m_pushNotifyButtonLabel.text = string.Empty;
		m_InspectionDispButtonLabel.text = string.Empty;
		m_closeButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.COMMON_CLOSE );
		// 強襲
		m_siegeNotifyButton.AddComponent<UiComponentControl>().panelControll = this;
		// ドロップ表示
		m_showDropButton.AddComponent<UiComponentControl>().panelControll = this;
		
		// Only visibility changes here. The hidden push button still gets a click relay below and
		// stays in the focus list.
		bool isEnable = GameSystemBase.IsEnablePushNotifications;
		m_pushNotifyButton.gameObject.SetActive( isEnable );
		m_pushNotifyLabel.gameObject.SetActive( isEnable );
		
		// プッシュ通知設定
		m_pushNotifyButton.AddComponent<UiComponentControl>().panelControll = this;
		// 点検表示
		m_InspectionDispButton.AddComponent<UiComponentControl>().panelControll = this;
		// 閉じるボタン
		m_closeButton.AddComponent<UiComponentControl>().panelControll = this;
	}

	/// <summary>
	/// Start runs after Create has returned and assigned m_setting, which is why the value labels
	/// are drawn here rather than in Awake.
	/// </summary>
	private void Start()
	{
		ChangeDispObj();
		// フォーカス設定
		SetFocus();
	}

	// ================================================================
	// 表示反映
	// ================================================================

	/// <summary>
	/// 表示反映
	/// </summary>
	private void ChangeDispObj()
	{
		// 参加・強襲
		m_raidNotifyButtonLabel.text = m_setting.raidNotifyEnable ? StringTable.GetStringTable( StringTable.TableData.OPTION_NOTIFY_ON ) : StringTable.GetStringTable( StringTable.TableData.OPTION_NOTIFY_OFF );
		// ゲリラ
		m_guerrillaNotifyButtonLabel.text = m_setting.guerrillaNotifyEnable ? StringTable.GetStringTable( StringTable.TableData.OPTION_NOTIFY_ON ) : StringTable.GetStringTable( StringTable.TableData.OPTION_NOTIFY_OFF );
		// 強襲
		m_siegeNotifyButtonLabel.text = m_setting.siegeNotifyEnable ? StringTable.GetStringTable( StringTable.TableData.OPTION_NOTIFY_ON ) : StringTable.GetStringTable( StringTable.TableData.OPTION_NOTIFY_OFF );
		// ドロップ表示
		m_showDropButtonLabel.text = m_setting.showDropEnable ? StringTable.GetStringTable( StringTable.TableData.OPTION_SHOW_DROP_ON ) : StringTable.GetStringTable( StringTable.TableData.OPTION_SHOW_DROP_OFF );
		// プッシュ通知設定
		m_pushNotifyButtonLabel.text = m_push_notify_receive_setting.GetSelectReceiveType().name;
		// 点検表示
		m_InspectionDispButtonLabel.text = m_setting.inspectionDispEnable ? StringTable.GetStringTable( StringTable.TableData.OPTION_INSPECTION_DISP_ON ) : StringTable.GetStringTable( StringTable.TableData.OPTION_INSPECTION_DISP_OFF );
	}

	// ================================================================
	// UI反応
	// ================================================================
	/// <summary>
	/// ボタン操作
	/// </summary>
	public override void OnChildClick( GameObject component )
	{
		string cname = component.name;

		// A name that matches no case is ignored, so clicks from other relayed objects have no
		// effect.
		switch ( cname )
		{
			// コントロールに戻る
			case "OptionNotifySettingWindow_CloseButton":
				CloseWindow();
				break;
			// 参加・強襲
			case "OptionNotifySettingWindow_RaidNotifyButton":
				ClickRaidNotifyButton();
				break;
			// ゲリラ通知
			case "OptionNotifySettingWindow_GuerrillaNotifyButton":
				ClickGuerrillaNotifyButton();
				break;
			// 強襲
			case "OptionNotifySettingWindow_SiegeNotifyButton":
				ClickSiegeNotifyButton();
				break;
			// ドロップ表示
			case "OptionNotifySettingWindow_ShowDropButton":
				ClickShowDropButton();
				break;
			// プッシュ通知設定
			case "OptionNotifySettingWindow_PushNotifyButton":
				ClickPushNotifyButton();
				break;
			// 点検表示
			case "OptionNotifySettingWindow_InspectionDispButton":
				ClickInspectionDispButton();
				break;
		}
	}
	/// <summary>
	/// 参加・強襲
	/// </summary>
	private void ClickRaidNotifyButton()
	{
		// Each toggle handler flips one flag and then redraws every value label. For example,
		// raidNotifyEnable changing from true to false switches the raid label from the ON text to
		// the OFF text.
		m_setting.raidNotifyEnable = !m_setting.raidNotifyEnable;
		ChangeDispObj();
	}
	/// <summary>
	/// ゲリラ通知
	/// </summary>
	private void ClickGuerrillaNotifyButton()
	{
		m_setting.guerrillaNotifyEnable = !m_setting.guerrillaNotifyEnable;
		ChangeDispObj();
	}
	/// <summary>
	/// 強襲
	/// </summary>
	private void ClickSiegeNotifyButton()
	{
		m_setting.siegeNotifyEnable = !m_setting.siegeNotifyEnable;
		ChangeDispObj();
	}
	/// <summary>
	/// ドロップ表示
	/// </summary>
	private void ClickShowDropButton()
	{
		m_setting.showDropEnable = !m_setting.showDropEnable;
		ChangeDispObj();
	}
	/// <summary>
	/// プッシュ通知
	/// </summary>
	private void ClickPushNotifyButton()
	{
		// Unlike the boolean options, push settings cycle through the selector's receive types.
		// The chosen receive_type is written back into m_setting so that it reaches the callback
		// on close.
		m_push_notify_receive_setting.SelectNext();
		m_setting.userPushNotifyReceiveType = m_push_notify_receive_setting.GetSelectReceiveType().receive_type;
		ChangeDispObj();
	}
	/// <summary>
	/// 点検表示
	/// </summary>
	private void ClickInspectionDispButton()
	{
		m_setting.inspectionDispEnable = !m_setting.inspectionDispEnable;
		ChangeDispObj();
	}

	/// <summary>
	/// The back key goes through the same path as the close button, so any changes made are passed
	/// to the callback here too; there is no discard path.
	/// </summary>
	public override void OnBackKey()
	{
		CloseWindow();
	}

	/// <summary>
	/// ウインドウ閉じる
	/// </summary>
	private void CloseWindow()
	{
		// The callback is guarded because Create accepts a null result.
		if ( m_result != null )
		{
			m_result( m_setting );
		}
		// Destroying the GameObject removes the window and its button relays together.
		Destroy( this.gameObject );
	}
	/// <summary>
	/// フォーカス設定
	/// </summary>
	private void SetFocus()
	{
		// The focus order comes from GetFocusObjList, and the component is created in menu mode on
		// this window's GameObject.
		UIFocusableComponent focus = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList(), UIFocusableComponent.OperationMode.Menu, this.gameObject );
	}
	/// <summary>
	/// フォーカス制御対象のリスト生成
	/// </summary>
	private GameObject[] GetFocusObjList()
	{
		// 上から順に処理
		GameObject[] focus_obj_list =
		{
			// 参加・強襲
			m_raidNotifyButton,
			// ゲリラ通知
			m_guerrillaNotifyButton,
			// 強襲
			m_siegeNotifyButton,
			// ドロップ表示
			m_showDropButton,
			// プッシュ通知
			m_pushNotifyButton,
			// 点検表示
			m_InspectionDispButton,
			// 閉じるボタン
			m_closeButton
		};
		// Array order sets the focus navigation order, top to bottom. Reordering entries changes
		// the order in which the controls are visited.
		return focus_obj_list;
	}
}
