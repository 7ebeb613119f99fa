/*
 * A modal options panel that lets the player flip one shortcut icon type flag and five display
 * flags on a ControlSetting, then hands the edited setting back through a callback when it closes.
 * Create instantiates the prefab and stores the callback and the setting. Awake fills the fixed
 * captions and attaches a UiComponentControl to each button. Start then paints the current values,
 * sets focus, and greys out the emotion button unless the shortcut mode is Emotion. OnChildClick
 * maps the clicked object's name to one handler per button, and the close button or the back key
 * returns the setting and destroys the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class OptionIconWindowDispSettingWindow : UiPanelControl
{
	[SerializeField]
	private UILabel windowTitleLabel;

	[SerializeField]
	private UILabel shortcutIconTypeLabel;

	[SerializeField]
	private UILabel shortcutIconTypeButtonLabel;

	[SerializeField]
	private UILabel dispChangeEmotionIconLabel;

	[SerializeField]
	private UILabel dispChangeEmotionIconButtonLabel;

	[SerializeField]
	private UILabel dispQuestProgressLabel;

	[SerializeField]
	private UILabel dispQuestProgressButtonLabel;

	[SerializeField]
	private UILabel dispCheckQuestIconLabel;

	[SerializeField]
	private UILabel dispCheckQuestIconButtonLabel;

	[SerializeField]
	private UILabel dispReturnIconLabel;

	[SerializeField]
	private UILabel dispReturnIconButtonLabel;

	[SerializeField]
	private UILabel dispPortraitIconLabel;

	[SerializeField]
	private UILabel dispPortraitIconButtonLabel;

	[SerializeField]
	private UILabel closeButtonLabel;

	[SerializeField]
	private GameObject shortcutIconTypeButton;

	[SerializeField]
	private GameObject dispChangeEmotionIconButton;

	[SerializeField]
	private GameObject dispQuestProgressButton;

	[SerializeField]
	private GameObject dispCheckQuestIconButton;

	[SerializeField]
	private GameObject dispReturnIconButton;

	[SerializeField]
	private GameObject dispPortraitIconButton;

	[SerializeField]
	private GameObject closeButton;

	/// <summary>
	/// Working setting that each toggle handler edits directly. It is passed to result when the
	/// panel closes.
	/// </summary>
	private OptionControlSettingWindow.ControlSetting setting;

	/// <summary>
	/// Callback that receives the edited setting on close. It may be null, in which case closing
	/// only destroys the panel.
	/// </summary>
	private System.Action<OptionControlSettingWindow.ControlSetting> result;

	/// <summary>
	/// Static, so it is shared by every instance of this panel. It is built on the first click and
	/// then reused for later clicks.
	/// </summary>
	private static Dictionary<string, int> childClickIndices;

	/// <summary>
	/// Use this instead of instantiating the prefab directly. result and setting are assigned only
	/// after CreateUi returns, so Awake may run before they exist. That is why the value labels are
	/// filled in Start rather than in Awake.
	/// </summary>
	public static OptionIconWindowDispSettingWindow Create(System.Action<OptionControlSettingWindow.ControlSetting> result, OptionControlSettingWindow.ControlSetting setting)
	{
		OptionIconWindowDispSettingWindow window = CreateUi(GameConstants.UI_ROOT_PATH, Module.gwo<string>(2061227597u)).GetComponent<OptionIconWindowDispSettingWindow>();
		window.result = result;
		window.setting = setting;
		return window;
	}

	protected override void Awake()
	{
		base.Awake();
		// Only the fixed captions are set here. Value labels are blanked or left as they are until
		// Start writes them from setting.
		SetLabelText(this.windowTitleLabel, GetString((StringTable.TableData)1504));
		SetLabelText(this.dispChangeEmotionIconLabel, GetString((StringTable.TableData)1483));
		SetLabelText(this.dispChangeEmotionIconButtonLabel, string.Empty);
		SetLabelText(this.dispQuestProgressLabel, GetString((StringTable.TableData)1500));
		SetLabelText(this.dispQuestProgressButtonLabel, string.Empty);
		SetLabelText(this.dispCheckQuestIconLabel, GetString((StringTable.TableData)1487));
		SetLabelText(this.dispCheckQuestIconButtonLabel, string.Empty);
		SetLabelText(this.dispReturnIconLabel, GetString((StringTable.TableData)1488));
		SetLabelText(this.dispPortraitIconLabel, GetString((StringTable.TableData)1510));
		SetLabelText(this.shortcutIconTypeLabel, GetString((StringTable.TableData)1501));
		SetLabelText(this.shortcutIconTypeButtonLabel, string.Empty);
		SetLabelText(this.closeButtonLabel, GetString((StringTable.TableData)0));
		// Each of the seven buttons gets a UiComponentControl whose panelControll refers back to
		// this panel.
		this.shortcutIconTypeButton.AddComponent<UiComponentControl>().panelControll = this;
		this.dispChangeEmotionIconButton.AddComponent<UiComponentControl>().panelControll = this;
		this.dispQuestProgressButton.AddComponent<UiComponentControl>().panelControll = this;
		this.dispCheckQuestIconButton.AddComponent<UiComponentControl>().panelControll = this;
		this.dispReturnIconButton.AddComponent<UiComponentControl>().panelControll = this;
		this.dispPortraitIconButton.AddComponent<UiComponentControl>().panelControll = this;
		this.closeButton.AddComponent<UiComponentControl>().panelControll = this;
	}

	private void Start()
	{
		// By the time Start runs, Create has assigned setting, so the value labels can now be
		// written before focus is set up.
		this.ChangeDispObj();
		this.SetFocus();
		// Outside Emotion mode, the emotion toggle's collider is disabled so it cannot be clicked,
		// and its label and sprite turn gray. Its current value is still shown and is returned
		// unchanged.
		if (ShortCutManager.m_inst.Mode != ShortcutMode.Emotion)
		{
			SetColliderEnabled(this.dispChangeEmotionIconButton.GetComponent<BoxCollider>(), false);
			SetWidgetColor(this.dispChangeEmotionIconButtonLabel, Color.gray);
			SetWidgetColor(this.dispChangeEmotionIconButton.GetComponentInChildren<UISprite>(), Color.gray);
		}
	}

	private void ChangeDispObj()
	{
		SetLabelText(this.dispChangeEmotionIconButtonLabel, OptionControlSettingWindow.CheckDispUnDispLabel(this.setting.showEmoIcon));
		SetLabelText(this.dispQuestProgressButtonLabel, OptionControlSettingWindow.CheckDispUnDispLabel(this.setting.questInfoDispEnable));
		SetLabelText(this.dispCheckQuestIconButtonLabel, OptionControlSettingWindow.CheckDispUnDispLabel(this.setting.showQuestIcon));
		SetLabelText(this.dispReturnIconButtonLabel, OptionControlSettingWindow.CheckDispUnDispLabel(this.setting.showHomeReturnIcon));
		SetLabelText(this.dispPortraitIconButtonLabel, OptionControlSettingWindow.CheckDispUnDispLabel(this.setting.showPortraitChatIcon));
		// A true shortcutIconType shows table entry 1502 and false shows 1503.
		// ClickShortCutIconType uses the same expression.
		SetLabelText(this.shortcutIconTypeButtonLabel, GetString(this.setting.shortcutIconType ? ((StringTable.TableData)1502) : ((StringTable.TableData)1503)));
	}

	public override void OnChildClick(GameObject component)
	{
		string name = GetObjectName(component);
		// Clicks on objects with a null name are ignored.
		if (name == null)
		{
			return;
		}
		// The table is filled only once. It has seven entries whose values 0 to 6 match the switch
		// cases below.
		if (childClickIndices == null)
		{
			Dictionary<string, int> dictionary = new Dictionary<string, int>(7);
			dictionary.Add(Module.gwl<string>(911279261u), 0);
			dictionary.Add(Module.gwm<string>(4107301437u), 4);
			dictionary.Add(Module.gwn<string>(2736163344u), 5);
			dictionary.Add(Module.gwn<string>(3829305490u), 3);
			dictionary.Add(Module.gwn<string>(3091921694u), 6);
			dictionary.Add(Module.gwp<string>(3091726638u), 1);
			dictionary.Add(Module.gwn<string>(2406272090u), 2);
			childClickIndices = dictionary;
		}
		int clickIndex;
		// A name that is not in the table falls through and does nothing.
		if (childClickIndices.TryGetValue(name, out clickIndex))
		{
			switch (clickIndex)
			{
			case 0:
				this.ClickCloseButton();
				return;
			case 1:
				this.ClickShortCutIconType();
				return;
			case 2:
				this.ClickDispChangeEmotionIconButton();
				return;
			case 3:
				this.ClickDispQuestProgressButton();
				return;
			case 4:
				this.ClickDispCheckQuestIconButton();
				return;
			case 5:
				this.ClickDispReturnIconButton();
				return;
			case 6:
				this.ClickDispPortraitIconButton();
				return;
			}
		}
	}

	/// <summary>
	/// The callback runs before the panel is destroyed, so the caller receives the setting while
	/// this panel still exists.
	/// </summary>
	private void ClickCloseButton()
	{
		if (this.result != null)
		{
			this.result(this.setting);
		}
		DestroyObject(GetGameObject(this));
	}

	private void ClickShortCutIconType()
	{
		// Each toggle flips one field and rewrites only that field's label. Nothing is saved until
		// the panel closes.
		this.setting.shortcutIconType = !this.setting.shortcutIconType;
		SetLabelText(this.shortcutIconTypeButtonLabel, GetString(this.setting.shortcutIconType ? ((StringTable.TableData)1502) : ((StringTable.TableData)1503)));
	}

	private void ClickDispChangeEmotionIconButton()
	{
		this.setting.showEmoIcon = !this.setting.showEmoIcon;
		SetLabelText(this.dispChangeEmotionIconButtonLabel, OptionControlSettingWindow.CheckDispUnDispLabel(this.setting.showEmoIcon));
	}

	private void ClickDispQuestProgressButton()
	{
		// Writes 1 under the quest panel's FIRST_DISP_KEY on every click, before the flag is
		// flipped, regardless of the flag's new value.
		SetPlayerPrefInt(QuestInfoPanelManager.FIRST_DISP_KEY, 1);
		this.setting.questInfoDispEnable = !this.setting.questInfoDispEnable;
		SetLabelText(this.dispQuestProgressButtonLabel, OptionControlSettingWindow.CheckDispUnDispLabel(this.setting.questInfoDispEnable));
	}

	private void ClickDispCheckQuestIconButton()
	{
		this.setting.showQuestIcon = !this.setting.showQuestIcon;
		SetLabelText(this.dispCheckQuestIconButtonLabel, OptionControlSettingWindow.CheckDispUnDispLabel(this.setting.showQuestIcon));
	}

	private void ClickDispReturnIconButton()
	{
		this.setting.showHomeReturnIcon = !this.setting.showHomeReturnIcon;
		SetLabelText(this.dispReturnIconButtonLabel, OptionControlSettingWindow.CheckDispUnDispLabel(this.setting.showHomeReturnIcon));
	}

	private void ClickDispPortraitIconButton()
	{
		this.setting.showPortraitChatIcon = !this.setting.showPortraitChatIcon;
		SetLabelText(this.dispPortraitIconButtonLabel, OptionControlSettingWindow.CheckDispUnDispLabel(this.setting.showPortraitChatIcon));
	}

	/// <summary>
	/// The back key behaves exactly like the close button, so edits are returned rather than
	/// discarded.
	/// </summary>
	public override void OnBackKey()
	{
		this.ClickCloseButton();
	}

	private void SetFocus()
	{
		// Focus is built recursively from this panel's own GameObject over the buttons listed by
		// GetFocusObjList.
		CreateAndSetFocus(this.GetFocusObjList(), UIFocusableComponent.OperationMode.Recursive, GetGameObject(this));
	}

	private GameObject[] GetFocusObjList()
	{
		// All seven buttons go into the list in this order: shortcut type, the five display
		// toggles, then close. CreateAndSetFocus receives them in the same order.
		List<GameObject> list = new List<GameObject>();
		list.Add(this.shortcutIconTypeButton);
		list.Add(this.dispChangeEmotionIconButton);
		list.Add(this.dispQuestProgressButton);
		list.Add(this.dispCheckQuestIconButton);
		list.Add(this.dispReturnIconButton);
		list.Add(this.dispPortraitIconButton);
		list.Add(this.closeButton);
		return list.ToArray();
	}

	/// <summary>
	/// This helper and those below each forward a single call to the engine, UI or game API. They
	/// add no checks, so a null argument fails exactly as the wrapped call would.
	/// </summary>
	internal static GameObject CreateUi(string rootPath, string prefabName)
	{
		return CommonApiBase.CreateUi(rootPath, prefabName);
	}

	internal static string GetString(StringTable.TableData key)
	{
		return StringTable.GetStringTable(key);
	}

	internal static void SetLabelText(UILabel label, string text)
	{
		label.text = text;
	}

	internal static void SetWidgetColor(UIWidget widget, Color color)
	{
		widget.color = color;
	}

	internal static void SetColliderEnabled(Collider collider, bool enabled)
	{
		collider.enabled = enabled;
	}

	internal static string GetObjectName(UnityEngine.Object obj)
	{
		return obj.name;
	}

	internal static GameObject GetGameObject(Component component)
	{
		return component.gameObject;
	}

	internal static void DestroyObject(UnityEngine.Object obj)
	{
		// Unity's Destroy is deferred until after the current frame's update, so code that runs
		// after this call in the same frame still sees the object.
		UnityEngine.Object.Destroy(obj);
	}

	internal static void SetPlayerPrefInt(string key, int value)
	{
		// PlayerPrefs.SetInt updates the stored value at once, but writing it to disk depends on
		// PlayerPrefs.Save or application exit.
		PlayerPrefs.SetInt(key, value);
	}

	internal static UIFocusableComponent CreateAndSetFocus(GameObject[] objects, UIFocusableComponent.OperationMode mode, GameObject root)
	{
		return UIFocusableComponent.CreateAndSetFocus(objects, mode, root);
	}
}
