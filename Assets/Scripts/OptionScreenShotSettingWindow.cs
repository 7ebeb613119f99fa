/*
 * Lets the player toggle three screenshot options: monster name labels, the photographing
 * notification log and the photo mode shutter sound. Create builds the window from its prefab and
 * stores a settings object and a callback. Awake fills the fixed texts and links the buttons to
 * this panel, and Start shows the current values and locks focus to the four buttons. Each toggle
 * button flips one flag and refreshes its own label. Close or the back key hands the edited
 * settings to the callback and then destroys the window.
 */
using UnityEngine;

/// <summary>
/// スクリーンショット設定ウィンドウ
/// </summary>
public class OptionScreenShotSettingWindow : UiPanelControl
{
    #region フィールド

    /// <summary>
    /// ウインドウタイトルLabel
    /// </summary>
    [SerializeField]
    private UILabel windowTitleLabel = null;

    /// <summary>
    /// 画面内のモンスターラベルを表示選択項目Label
    /// </summary>
    [SerializeField]
    private UILabel dispNPCMonsterNameLabel = null;

    /// <summary>
    /// 画面内のモンスターラベルを表示選択項目ButtonLabel
    /// </summary>
    [SerializeField]
    private UILabel dispNPCMonsterNameButtonLabel = null;

    /// <summary>
    /// 撮影ログ表示選択項目Label
    /// </summary>
    [SerializeField]
    private UILabel dispPhotographingNotificationLogLabel = null;

    /// <summary>
    /// 撮影ログ表示選択項目ButtonLabel
    /// </summary>
    [SerializeField]
    private UILabel dispPhotographingNotificationLogButtonLabel = null;

    /// <summary>
    /// フォトモード撮影音選択項目Label
    /// </summary>
    [SerializeField]
    private UILabel enableShutterSoundLabel = null;

    /// <summary>
    /// フォトモード撮影音選択項目ButtonLabel
    /// </summary>
    [SerializeField]
    private UILabel enableShutterSoundButtonLabel = null;

    /// <summary>
    /// 閉じるボタンラベル
    /// </summary>
    [SerializeField]
    private UILabel closeButtonLabel = null;

    /// <summary>
    /// 画面内のモンスターラベルを表示選択項目Button
    /// </summary>
    [SerializeField]
    private GameObject dispNPCMonsterNameButton = null;

    /// <summary>
    /// 撮影ログ表示選択項目Button
    /// </summary>
    [SerializeField]
    private GameObject dispPhotographingNotificationLogButton = null;

    /// <summary>
    /// フォトモード撮影音選択項目Button
    /// </summary>
    [SerializeField]
    private GameObject enableShutterSoundButton = null;

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    [SerializeField]
    private GameObject closeButton = null;

    /// <summary>
    /// 設定
    /// </summary>
	private OptionControlSettingWindow.ControlSetting setting;

    /// <summary>
    /// 結果受取用
    /// </summary>
	private System.Action<OptionControlSettingWindow.ControlSetting> result;

    #endregion

    #region メソッド
    
    /// <summary>
    /// Create
    /// </summary>
	public static OptionScreenShotSettingWindow Create(System.Action<OptionControlSettingWindow.ControlSetting> result, OptionControlSettingWindow.ControlSetting setting)
    {
		// The prefab must carry an OptionScreenShotSettingWindow component, or GetComponent
		// returns null and the next line throws.
		var window = CommonApiBase.CreateUi (GameConstants.UI_ROOT_PATH, "Prefabs/Screen/Option/ScreenShotSettingWindow").GetComponent<OptionScreenShotSettingWindow>();
		// These fields are set only after the prefab has been created, so Awake cannot read them;
		// Start and the click handlers can.
		window.result = result;
		window.setting = setting;
		return window;		
	}

    /// <summary>
    /// 起動
    /// </summary>
    protected override void Awake ()
	{
		// The base Awake runs first, so the panel's own setup comes before the labels and buttons
		// here.
		base.Awake ();

		windowTitleLabel.text = StringTable.GetStringTable (StringTable.TableData.OptionScreenShotSettingWindow_Title);
		dispNPCMonsterNameLabel.text = StringTable.GetStringTable (StringTable.TableData.OptionScreenShotSettingWindow_DispNPCMonsterName);
		// The value labels stay blank until Start calls ChangeDispObj, because setting is not yet
		// assigned at this point.
		dispNPCMonsterNameButtonLabel.text = "";
		dispPhotographingNotificationLogLabel.text = StringTable.GetStringTable (StringTable.TableData.OptionScreenShotSettingWindow_DispPhotographingNotificationLog);
		dispPhotographingNotificationLogButtonLabel.text = "";
		enableShutterSoundLabel.text = StringTable.GetStringTable (StringTable.TableData.OptionScreenShotSettingWindow_EnableShutterSound);
		enableShutterSoundButtonLabel.text = "";
		closeButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.Common_ClosingButton);

		// Each button gets a component that points back to this panel through panelControll;
		// OnChildClick then tells the buttons apart by GameObject name.
		dispNPCMonsterNameButton.AddComponent<UiComponentControl>().panelControll = this;
		dispPhotographingNotificationLogButton.AddComponent<UiComponentControl>().panelControll = this;
		enableShutterSoundButton.AddComponent<UiComponentControl>().panelControll = this;
		closeButton.AddComponent<UiComponentControl>().panelControll = this;
	}

    /// <summary>
    /// Scene起動後、初期化
    /// </summary>
	private void Start()
	{
        // 表示の更新
		ChangeDispObj ();

        // フォーカスのセット
        SetFocus();
	}

    /// <summary>
    /// 表示の更新
    /// </summary>
    private void ChangeDispObj()
	{
		// The two visibility options use the show/hide label helper, while the shutter sound uses
		// the on/off helper.
		dispNPCMonsterNameButtonLabel.text = OptionControlSettingWindow.CheckDispUnDispLabel (setting.npc_monster_name_enable);
		dispPhotographingNotificationLogButtonLabel.text = OptionControlSettingWindow.CheckDispUnDispLabel (setting.photographing_notification_log_enable);
		enableShutterSoundButtonLabel.text = OptionControlSettingWindow.CheckOnOffLabel (setting.shutter_sound_enable);
	}

    /// <summary>
    /// ボタンなどの押された処理
    /// </summary>
	public override void OnChildClick(GameObject component)
	{
		// The branches below compare against fixed GameObject names, so renaming a button in the
		// prefab makes its click do nothing here.
		var name = component.name;
		// A name with no match falls through every branch and is ignored.
		if (name == null)
			return;

		if (name.Equals("DispNPCMonsterNameButton"))
			ClickDispNPCMonsterNameButton ();
		else if (name.Equals("DispPhotographingNotificationLogButton"))
			ClickPhotographingNotificationLogButton ();
		else if (name.Equals("EnableShutterSoundButton"))
			ClickEnableShutterSoundButton ();
		else if (name.Equals("CloseButton"))
			ClickCloseButton ();
	}

    /// <summary>
    /// 決定ボタン
    /// </summary>
	private void ClickCloseButton()
	{
		// The callback gets the edited setting, which is the only way the changes leave this
		// window; with a null callback the edits are dropped.
		if (result != null) 
			result (setting);

        // Destroying the window ends it, so a window from Create is closed once.
        Destroy(gameObject);	
	}

    /// <summary>
    /// 画面内のモンスターラベルを表示ボタン
    /// </summary>
    private void ClickDispNPCMonsterNameButton()
    {
        // Example: if npc_monster_name_enable is true, one click makes it false and the label is
        // rebuilt from the new value.
        setting.npc_monster_name_enable = !setting.npc_monster_name_enable;
        dispNPCMonsterNameButtonLabel.text = OptionControlSettingWindow.CheckDispUnDispLabel(setting.npc_monster_name_enable);	
	}

    /// <summary>
    /// 撮影ログ表示ボタン
    /// </summary>
    private void ClickPhotographingNotificationLogButton()
    {
        // The flag is flipped first and its label refreshed right after, so the text always shows
        // the current value.
        setting.photographing_notification_log_enable = !setting.photographing_notification_log_enable;
        dispPhotographingNotificationLogButtonLabel.text = OptionControlSettingWindow.CheckDispUnDispLabel(setting.photographing_notification_log_enable);	
	}

    /// <summary>
    /// フォトモード撮影音ボタン
    /// </summary>
    private void ClickEnableShutterSoundButton()
    {
        // Only this flag uses the on/off label, matching how ChangeDispObj shows it.
        setting.shutter_sound_enable = !setting.shutter_sound_enable;
        enableShutterSoundButtonLabel.text = OptionControlSettingWindow.CheckOnOffLabel(setting.shutter_sound_enable);	
	}

    /// <summary>
    /// バックキー
    /// </summary>
    public override void OnBackKey()
    {
        // 閉じるボタンと同様の処理
        ClickCloseButton();
    }

    /// <summary>
    /// フォーカスのセット
    /// </summary>
    private void SetFocus()
    {
        // 入力をすべてロックして移動可能なオブジェクトのリストを渡す
        UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(), UIFocusableComponent.OperationMode.LOCKED_ONLY_LIST, gameObject);
    }

    /// <summary>
    /// フォーカス可能なオブジェクトのリストを取得
    /// リストの並び順がフォーカスの動く順番
    /// </summary>
    /// <returns>フォーカス可能なオブジェクトのリスト</returns>
    private GameObject[] GetFocusObjList()
    {
        // The array order sets the focus order: the monster name button, then the log button, the
        // shutter sound button and the close button.
        GameObject[] objList =
        {
            dispNPCMonsterNameButton,
            dispPhotographingNotificationLogButton,
            enableShutterSoundButton,
            closeButton
        };

        // A new array is built on each call from the serialized button references.
        return objList;
    }

    #endregion
}
