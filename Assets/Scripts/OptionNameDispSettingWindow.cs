/*
 * Shows a popup where three display options for names and HP bars are toggled, then hands the
 * edited settings back through a callback on close. Create instantiates the prefab and stores the
 * callback and the starting settings. Awake fills the fixed captions and wires the four buttons to
 * OnChildClick. Start then writes the value labels from the stored settings and sets up focus.
 * Each click flips or steps one field of the stored settings and refreshes only its label. Closing
 * by button or by back key invokes the callback with the settings and destroys the window.
 */
using System;
using UnityEngine;

public class OptionNameDispSettingWindow : UiPanelControl
{
	[SerializeField]
	private UILabel windowTitleLabel;
	
	[SerializeField]
	private UILabel dispHPBarPlayerNameLabel;
	
	[SerializeField]
	private UILabel dispHPBarPlayernameButtonLabel;
	
	[SerializeField]
	private UILabel dispMyIconLabel;
	
	[SerializeField]
	private UILabel dispMyIconButtonLabel;
	
	[SerializeField]
	private UILabel dispOtherNameLabel;
	
	[SerializeField]
	private UILabel dispOtherNameButtonLabel;
	
	[SerializeField]
	private UILabel closeButtonLabel;
	
	[SerializeField]
	private GameObject dispHPBarPlayerNameButton;
	
	[SerializeField]
	private GameObject dispMyIconButton;
	
	[SerializeField]
	private GameObject dispOtherNameButton;
	
	[SerializeField]
	private GameObject closeButton;

	/// <summary>
	/// Create assigns this after instantiation, so Awake never reads it; Start and the click
	/// handlers work on it.
	/// </summary>
	private OptionGraphicSettingWindow.GraphicSetting setting;

	/// <summary>
	/// Invoked on close with the edited settings; if it is null, closing only destroys the window.
	/// </summary>
	private Action<OptionGraphicSettingWindow.GraphicSetting> result;

	public static OptionNameDispSettingWindow Create(Action<OptionGraphicSettingWindow.GraphicSetting> result, OptionGraphicSettingWindow.GraphicSetting setting)
	{
		// The prefab must carry this component, because the GetComponent result is used without a
		// null check.
		var window	    = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefabs/OptionNameDispSettingWindow").GetComponent<OptionNameDispSettingWindow>();
		window.result 	= result;
		window.setting 	= setting;
		return window;
	}
	
	protected override void Awake() {
		base.Awake();
		windowTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_OPTION_SETTING_WINDOW_02_WINDOW_TITLE);
		dispHPBarPlayerNameLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_OPTION_SETTING_WINDOW_02_HP_BAR_PLAYER_NAME);
		// The value labels start empty and are filled in Start from the stored settings.
		dispHPBarPlayernameButtonLabel.text = string.Empty;
		dispMyIconLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_OPTION_SETTING_WINDOW_02_DISP_MY_ICON);
		dispMyIconButtonLabel.text = string.Empty;
		dispOtherNameLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_OPTION_SETTING_WINDOW_02_DISP_OTHER_NAME);
		dispOtherNameButtonLabel.text = string.Empty;
		closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CLOSE);
		dispHPBarPlayerNameButton.AddComponent<UiComponentControl>().panelControll = this;
		dispMyIconButton.AddComponent<UiComponentControl>().panelControll = this;
		dispOtherNameButton.AddComponent<UiComponentControl>().panelControll = this;
		closeButton.AddComponent<UiComponentControl>().panelControll = this;
	}
	
	void Start () {
		ChangeDispObj();
		SetFocus();
	}

	private void ChangeDispObj () 
	{
		dispHPBarPlayernameButtonLabel.text = OptionGraphicSettingWindow.CheckDispUnDispLabel(setting.myLifeBarAndNameEnable);
		
		dispMyIconButtonLabel.text = OptionGraphicSettingWindow.CheckDispUnDispLabel(setting.showLifeBarIconEnable);
		
		SetDispOtherLabel(setting.name);
	}
	
	//--------------------------リスナー---------------------------------------
	public override void OnChildClick(GameObject component)
	{
		string name = component.name;

		// Buttons are matched by GameObject name, so renaming one in the prefab makes its clicks
		// do nothing; unknown names fall through with no effect.
		switch(name)
		{
		case "BarAndNameButton":		//HPバー＆プレイヤー名 表示
			ClickDispHPBarPlayerNameButton();
			break;
			
		case "MyIconButton":			//HPバーアイコン＆レベル 表示
			ClickDispMyIconButton();
			break;
			
		case "OtherNameButton":			//他プレイヤーネーム 表示
			ClickDispOtherNameButton();
			break;
			
		case "CloseButton":				//ウィンドウを閉じる
			ClickCloseButton();
			break;
		}
	}
	
	private void ClickCloseButton()
	{
		// The callback runs before Destroy, and Destroy only takes effect at the end of the frame,
		// so the window still exists while the receiver handles the settings.
		if (result != null) result( setting ); 	
		Destroy(gameObject);
	}
	
	private void ClickDispHPBarPlayerNameButton()
	{
		setting.myLifeBarAndNameEnable = !setting.myLifeBarAndNameEnable;
		
		dispHPBarPlayernameButtonLabel.text = OptionGraphicSettingWindow.CheckDispUnDispLabel(setting.myLifeBarAndNameEnable);
	}
	
	private void ClickDispMyIconButton()
	{
		setting.showLifeBarIconEnable = !setting.showLifeBarIconEnable;
		
		dispMyIconButtonLabel.text = OptionGraphicSettingWindow.CheckDispUnDispLabel(setting.showLifeBarIconEnable);
	}
	
	private void ClickDispOtherNameButton()
	{
		// This steps the enum value and wraps modulo 4; NameNum starts at 1 (NON), so the 0 after ALL becomes NON.
		setting.name = (OptionGraphicSettingWindow.NameNum)(int)((int)(setting.name + 1) % 4);
		if((int)setting.name == 0)
		{
			setting.name = OptionGraphicSettingWindow.NameNum.NON;
		}
		SetDispOtherLabel(setting.name);
	}
	
	/// <summary>
	/// Any value other than NON, ALL or PARTY leaves the label text as it was.
	/// </summary>
	private void SetDispOtherLabel(OptionGraphicSettingWindow.NameNum name)
	{
		if(name == OptionGraphicSettingWindow.NameNum.NON)
		{
			dispOtherNameButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_OPTION_SE_SETTING_WINDOW_02_DISP_OTHER_NAME_NONE);
		}
		else if(name == OptionGraphicSettingWindow.NameNum.ALL)
		{
			dispOtherNameButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_OPTION_SE_SETTING_WINDOW_02_DISP_OTHER_NAME_ALL);
		}
		else if(name == OptionGraphicSettingWindow.NameNum.PARTY)
		{
			dispOtherNameButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_OPTION_SE_SETTING_WINDOW_02_DISP_OTHER_NAME_PARTY);
		}
	}
	
	public override void OnBackKey()
	{
		// The back key follows the same path as the close button, so the callback fires either
		// way.
		ClickCloseButton();
	}
	
	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(), UIFocusableComponent.OperationMode.WHOLE, gameObject);
	}
	
	private GameObject[] GetFocusObjList()
	{
		// The order is HP bar, own icon, other names, close; these are the same four objects that
		// Awake wired for clicks.
		GameObject[] array = new GameObject[]
		{
			dispHPBarPlayerNameButton,
			dispMyIconButton,
			dispOtherNameButton,
			closeButton
		};
		
		return array;
	}
}
