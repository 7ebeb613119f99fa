/*
 * Runs the sound options panel, which has four volume sliders, four mute toggles and buttons for
 * voice pack, voice limit and earshot, and edits the shared configs on GameSystem.inst directly.
 * Awake wires the sliders to handler methods by name and attaches click forwarders to each
 * button's parent. A click then flows through OnChildClick to ClickTask, which dispatches on the
 * clicked object's name. SetManager must run before Start, because SetText and the mute labels
 * read their text from the manager. LoadSetting and SaveSetting move the configs and the
 * per-player voice pack to and from storage, and ChangeDispObj pushes the current values back onto
 * the controls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class OptionSoundSettingWindow : UiPanelControl
{
	/// <summary>
	/// The owning manager, supplied by SetManager. It provides the text entries, the busy flag
	/// checked on each click, and the m_SelectCom object that is hidden while the pack selector is
	/// open.
	/// </summary>
	private OptionWindowManager m_Mane;
	/// <summary>
	/// The voice pack id being edited. It reaches PlayerPrefs and the player only in SaveSetting,
	/// so a pack chosen in the selector is not kept unless SaveSetting runs afterwards.
	/// </summary>
	public OptionSoundSettingWindow.SoundSetting m_Setting;
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_bgmLabel;
	[SerializeField] private UILabel m_seLabel;
	[SerializeField] private UILabel m_uiSeLabel;
	[SerializeField] private UILabel m_voiceLabel;
	[SerializeField] private UILabel m_voicePackLabel;
	[SerializeField] private UILabel m_voiceLimitTypeLabel;
	[SerializeField] private UILabel m_voiceEarshotLabel;
	[SerializeField] private UILabel m_bgmOnOffButtonLabel;
	[SerializeField] private UILabel m_seOnOffButtonLabel;
	[SerializeField] private UILabel m_uiSeOnOffButtonLabel;
	[SerializeField] private UILabel m_voiceOnOffButtonLabel;
	[SerializeField] private UILabel m_voicePackNameButtonLabel;
	[SerializeField] private UILabel m_voiceLimitTypeButtonLabel;
	[SerializeField] private UILabel m_voiceEarshotButtonLabel;
	[SerializeField] private UISlider m_bgmSlider;
	[SerializeField] private UISlider m_seSlider;
	[SerializeField] private UISlider m_uiSeSlider;
	[SerializeField] private UISlider m_voiceSlider;
	/// <summary>
	/// Maps clicked object names to the case numbers in ClickTask. It is static, built on the first
	/// click and then shared by every instance of the panel.
	/// </summary>
	private static Dictionary<string, int> m_componentFuncDict;
	/// <summary>
	/// Member order matters: ClickTask cycles by adding one modulo the member count, giving SHORT,
	/// MIDDLE, LONG and back to SHORT. A new member joins the cycle automatically, but
	/// ChangeVoiceEarDistanceButtonLabel needs its own branch for it.
	/// </summary>
	public enum Earshot
	{
		SHORT,
		MIDDLE,
		LONG
	}
	public struct SoundSetting
	{
		public string voicePack;
	}
	/// <summary>
	/// Cycled the same way as Earshot: ALL, PARTY, ME, then ALL again.
	/// </summary>
	public enum VoiceLimitType
	{
		ALL,
		PARTY,
		ME
	}
	/// <summary>
	/// Each UiComponentControl forwards clicks on a button's parent object to OnChildClick. The
	/// sliders call back by a method name string, so renaming any On...SliderChange method breaks
	/// its slider with no compile error.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_bgmOnOffButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_bgmSlider.eventReceiver = this.gameObject;
		m_bgmSlider.functionName = "OnBGMSliderChange";
		m_seOnOffButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_seSlider.eventReceiver = this.gameObject;
		m_seSlider.functionName = "OnSESliderChange";

		m_uiSeOnOffButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_uiSeSlider.eventReceiver = this.gameObject;
		m_uiSeSlider.functionName = "OnUISESliderChange";
		m_voiceOnOffButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_voicePackNameButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_voiceLimitTypeButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_voiceEarshotButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_voiceSlider.eventReceiver = this.gameObject;
		m_voiceSlider.functionName = "OnVoiceSliderChange";
	}
	private void Start()
	{
		SetText();
	}
	/// <summary>
	/// Reads m_Mane, so it fails if SetManager has not been called before Start.
	/// </summary>
	private void SetText()
	{
		m_TitleLabel.text = m_Mane.m_TextDict[9];
		m_bgmLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_SOUND_TITLE_BGM);
		m_seLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_SOUND_TITLE_SE);
		m_uiSeLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_SOUND_TITLE_UI_SE);
		m_voiceLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_SOUND_TITLE_VOICE);
		m_voicePackLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_SOUND_TITLE_VOICE_PACK);
		m_voiceLimitTypeLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_SOUND_TITLE_VOICE_SCALE);
		m_voiceEarshotLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_SOUND_TITLE_VOICE_EARSHOT);
		string _voicePackName = StringTable.GetStringTable(StringTable.TableData.SELECT_PLAYER_NONE_VOICE);
		// When not logged in, the none-voice text is always shown. When logged in, the pack name
		// is shown, and a null or empty lookup falls back to the same none text.
		if (NetManager.inst.isLogin)
		{
			_voicePackName = GlobalResources.GLOBAL_RESOURCES.voiceData.GetPackName(m_Setting.voicePack);
			if (string.IsNullOrEmpty(_voicePackName))
			{
				_voicePackName = StringTable.GetStringTable(StringTable.TableData.SELECT_PLAYER_NONE_VOICE);
			}
		}
		m_voicePackNameButtonLabel.text = _voicePackName;
	}
	public override void OnChildClick(GameObject component)
	{
		// While the manager reports an update task, clicks are dropped rather than queued.
		if (m_Mane.IsUpdateTask)
		{
			return;
		}
		StartCoroutine(this.ClickTask(component));
	}
	/// <summary>
	/// The coroutine has no yield before its end, so StartCoroutine runs the whole handler
	/// immediately within the click's frame.
	/// </summary>
	private IEnumerator ClickTask(GameObject component)
	{
		if (null == OptionSoundSettingWindow.m_componentFuncDict)
		{
			OptionSoundSettingWindow.m_componentFuncDict = new Dictionary<string, int>(7)
			{
				{
					"Bg_BGM_OnOff_Right",
					0
				},
				{
					"Se_OnOff_Right",
					1
				},
				{
					"Ui_Se_OnOff_Right",
					2
				},
				{
					"Voice_OnOff_Right",
					3
				},
				{
					"Voice_Scale_Right",
					4
				},
				{
					"Voice_Earshot_Right",
					5
				},
				{
					"Voice_Pack_Right",
					6
				}
			};
		}
		// Objects whose names are not in the table are ignored. The table names must match the
		// button parents wired in Awake.
		string id = component.gameObject.name;
		int index = 0;
		if (id != null && OptionSoundSettingWindow.m_componentFuncDict.TryGetValue(id, out index))
		{
			switch (index)
			{
			case 0:
				this.ClickBGMOnOffButton();
				break;
			case 1:
				this.ClickSEOnOffButton();
				break;
			case 2:
				this.ClickUISEOnOffButton();
				break;
			case 3:
				this.ClickVoiceOnOffButton();
				break;
			case 4:
				// Example: ME is 2, and (2 + 1) % 3 gives 0, so the next value is ALL.
				GameSystem.inst.voiceConfig.voiceLimitType = (OptionSoundSettingWindow.VoiceLimitType)(((int)GameSystem.inst.voiceConfig.voiceLimitType + 1) % System.Enum.GetValues(typeof(OptionSoundSettingWindow.VoiceLimitType)).Length);
				this.ChangeVoiceEarLimitButtonLabel();
				break;
			case 5:
				// Example: LONG is 2, so the next value wraps to SHORT.
				GameSystem.inst.voiceConfig.earshot = (OptionSoundSettingWindow.Earshot)(((int)GameSystem.inst.voiceConfig.earshot + 1) % System.Enum.GetValues(typeof(OptionSoundSettingWindow.Earshot)).Length);
				this.ChangeVoiceEarDistanceButtonLabel();
				break;
			case 6:
				this.CreateVoiceTypeSelectWindow();
				break;
			}
		}
		yield break;
	}
	public void SetManager(OptionWindowManager in_Mane)
	{
		m_Mane = in_Mane;
	}
	private void ClickBGMOnOffButton()
	{
		GameSystem.inst.soundConfig.isMuteBgm = !GameSystem.inst.soundConfig.isMuteBgm;
		this.ChangeMuteLabel(m_bgmOnOffButtonLabel, GameSystem.inst.soundConfig.isMuteBgm);
	}
	private void ClickSEOnOffButton()
	{
		GameSystem.inst.soundConfig.isMuteSe = !GameSystem.inst.soundConfig.isMuteSe;
		this.ChangeMuteLabel(m_seOnOffButtonLabel, GameSystem.inst.soundConfig.isMuteSe);
	}
	private void ClickUISEOnOffButton()
	{
		GameSystem.inst.uiSoundConfig.isMuteUi = !GameSystem.inst.uiSoundConfig.isMuteUi;
		this.ChangeMuteLabel(m_uiSeOnOffButtonLabel, GameSystem.inst.uiSoundConfig.isMuteUi);
	}
	private void ClickVoiceOnOffButton()
	{
		GameSystem.inst.voiceConfig.isMuteVoice = !GameSystem.inst.voiceConfig.isMuteVoice;
		this.ChangeMuteLabel(m_voiceOnOffButtonLabel, GameSystem.inst.voiceConfig.isMuteVoice);
	}
	/// <summary>
	/// Text entry 48 is shown for a muted channel and 47 otherwise. The four toggle handlers flip
	/// their config flag first and then pass the new value here.
	/// </summary>
	private void ChangeMuteLabel(UILabel label, bool isMute)
	{
		if (isMute)
		{
			label.text = m_Mane.m_TextDict[48];
			return;
		}
		label.text = m_Mane.m_TextDict[47];
	}
	/// <summary>
	/// Does nothing when not logged in. Otherwise it opens the selector on the current pack and
	/// hides this panel and the manager's m_SelectCom until the selector closes.
	/// </summary>
	private void CreateVoiceTypeSelectWindow()
	{
		if (!NetManager.inst.isLogin)
		{
			return;
		}
		VoiceTypeSelectWindow voiceTypeSelectWindow = VoiceTypeSelectWindow.CreateUI();
		voiceTypeSelectWindow.VoicePackId = m_Setting.voicePack;
		// A null or empty result keeps the current pack, but both hidden objects are still shown
		// again.
		voiceTypeSelectWindow.CloseCallback = delegate(string arg)
		{
			if (!string.IsNullOrEmpty(arg))
			{
				this.m_Setting.voicePack = arg;
				string _voicePackName = GlobalResources.GLOBAL_RESOURCES.voiceData.GetPackName(this.m_Setting.voicePack);
				if (string.IsNullOrEmpty(_voicePackName))
				{
					_voicePackName = StringTable.GetStringTable(StringTable.TableData.SELECT_PLAYER_NONE_VOICE);
				}
				this.m_voicePackNameButtonLabel.text = _voicePackName;
			}
			this.gameObject.SetActive(true);
			this.m_Mane.m_SelectCom.gameObject.SetActive(true);
		};
		this.gameObject.SetActive(false);
		this.m_Mane.m_SelectCom.gameObject.SetActive(false);
	}
	/// <summary>
	/// A value outside the three members leaves the label text unchanged.
	/// </summary>
	private void ChangeVoiceEarLimitButtonLabel()
	{
		OptionSoundSettingWindow.VoiceLimitType voiceLimitType = GameSystem.inst.voiceConfig.voiceLimitType;
		if (voiceLimitType == OptionSoundSettingWindow.VoiceLimitType.ALL)
		{
			this.m_voiceLimitTypeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_SOUND_VOICE_LIMIT_ALL);
			return;
		}
		if (voiceLimitType == OptionSoundSettingWindow.VoiceLimitType.PARTY)
		{
			this.m_voiceLimitTypeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_SOUND_VOICE_LIMIT_PARTY);
			return;
		}
		if (voiceLimitType != OptionSoundSettingWindow.VoiceLimitType.ME)
		{
			return;
		}
		this.m_voiceLimitTypeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_SOUND_VOICE_LIMIT_ME);
	}
	/// <summary>
	/// Follows the same pattern for earshot: an unknown value leaves the label as it was.
	/// </summary>
	private void ChangeVoiceEarDistanceButtonLabel()
	{
		OptionSoundSettingWindow.Earshot earshot = GameSystem.inst.voiceConfig.earshot;
		if (earshot == OptionSoundSettingWindow.Earshot.SHORT)
		{
			this.m_voiceEarshotButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_SOUND_VOICE_EARSHOT_SHORT);
			return;
		}
		if (earshot == OptionSoundSettingWindow.Earshot.MIDDLE)
		{
			this.m_voiceEarshotButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_SOUND_VOICE_EARSHOT_MIDDLE);
			return;
		}
		if (earshot != OptionSoundSettingWindow.Earshot.LONG)
		{
			return;
		}
		this.m_voiceEarshotButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_SOUND_VOICE_EARSHOT_LONG);
	}
	/// <summary>
	/// Rounds to a whole percent before storing. A slider value of 0.537 becomes 54 and is stored
	/// as 0.54.
	/// </summary>
	private void OnBGMSliderChange()
	{
		int percent = Mathf.RoundToInt(this.m_bgmSlider.sliderValue * 100f);
		GameSystem.inst.soundConfig.bgmVolume = (float)percent * 0.01f;
	}
	/// <summary>
	/// Uses the same percent rounding as the BGM handler.
	/// </summary>
	private void OnSESliderChange()
	{
		int percent = Mathf.RoundToInt(this.m_seSlider.sliderValue * 100f);
		GameSystem.inst.soundConfig.seVolume = (float)percent * 0.01f;
	}
	private void OnUISESliderChange()
	{
		int percent = Mathf.RoundToInt(this.m_uiSeSlider.sliderValue * 100f);
		GameSystem.inst.uiSoundConfig.uiVolume = (float)percent * 0.01f;
	}
	private void OnVoiceSliderChange()
	{
		int percent = Mathf.RoundToInt(this.m_voiceSlider.sliderValue * 100f);
		GameSystem.inst.voiceConfig.voiceVolume = (float)percent * 0.01f;
	}
	/// <summary>
	/// Resets the sound, voice and UI sound configs, picks a default pack from the main player's
	/// sex_no, then refreshes every control. Without a main player the pack stays as it was.
	/// </summary>
	public void DefaultSetting()
	{
		GameSystem.inst.soundConfig.SetDefault();
		GameSystem.inst.voiceConfig.SetDefault();
		GameSystem.inst.uiSoundConfig.SetDefault();
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DEFAULT_VOICE_PACK);
		FieldPlayer mainPlayer = NetManager.inst.mainPlayer;
		if (mainPlayer != null)
		{
			int sex = mainPlayer.FieldPlayerCtrl.GetAvatar.sex_no;
			// The constant's value list is indexed by sex_no, so it needs an entry for every
			// sex_no a player can have. When the default-pack constant is absent, sex_no 1 gets
			// the first id and every other value gets the second.
			this.m_Setting.voicePack = (constElement != null) ? constElement.value[sex] : ((sex == 1) ? "74001" : "74011");
		}
		this.ChangeDispObj();
	}
	/// <summary>
	/// Restores the configs from storage but does not refresh the controls, so call ChangeDispObj
	/// afterwards to show the loaded values. The pack key is the player number followed by vpack,
	/// and it defaults to the player's current VoiceID.
	/// </summary>
	public void LoadSetting()
	{
		GameSystem.inst.soundConfig.Load();
		GameSystem.inst.voiceConfig.Load();
		GameSystem.inst.voiceChatConfig.Load();
		GameSystem.inst.uiSoundConfig.Load();
		FieldPlayer mainPlayer = NetManager.inst.mainPlayer;
		if (mainPlayer != null)
		{
			this.m_Setting.voicePack = PlayerPrefs.GetString(mainPlayer.playerNo + "vpack", mainPlayer.FieldPlayerCtrl.VoiceID);
		}
	}
	/// <summary>
	/// Writes the pack to the same PlayerPrefs key that LoadSetting reads and applies it to the
	/// player at once. Without a main player, nothing is stored for the pack.
	/// </summary>
	public void SaveSetting()
	{
		GameSystem.inst.soundConfig.Save();
		GameSystem.inst.voiceConfig.Save();
		GameSystem.inst.uiSoundConfig.Save();
		GameSystem.inst.voiceChatConfig.Save();
		FieldPlayer mainPlayer = NetManager.inst.mainPlayer;
		if (mainPlayer != null)
		{
			PlayerPrefs.SetString(mainPlayer.playerNo + "vpack", this.m_Setting.voicePack);
			mainPlayer.FieldPlayerCtrl.VoiceID = this.m_Setting.voicePack;
		}
	}
	/// <summary>
	/// Copies each volume onto its slider, showing any stored value of 1 or more as 0.99. It then
	/// refreshes every mute, limit, earshot and pack label from the current state.
	/// </summary>
	public void ChangeDispObj()
	{
		UISlider slider = this.m_bgmSlider.GetComponent<UISlider>();
		slider.sliderValue = GameSystem.inst.soundConfig.bgmVolume;
		if (1f <= slider.sliderValue)
		{
			slider.sliderValue = 0.99f;
		}
		this.ChangeMuteLabel(this.m_bgmOnOffButtonLabel, GameSystem.inst.soundConfig.isMuteBgm);
		slider = this.m_seSlider.GetComponent<UISlider>();
		slider.sliderValue = GameSystem.inst.soundConfig.seVolume;
		if (1f <= slider.sliderValue)
		{
			slider.sliderValue = 0.99f;
		}
		this.ChangeMuteLabel(this.m_seOnOffButtonLabel, GameSystem.inst.soundConfig.isMuteSe);

		slider = this.m_uiSeSlider.GetComponent<UISlider>();
		slider.sliderValue = GameSystem.inst.uiSoundConfig.uiVolume;
		if (1f <= slider.sliderValue)
		{
			slider.sliderValue = 0.99f;
		}
		this.ChangeMuteLabel(this.m_uiSeOnOffButtonLabel, GameSystem.inst.uiSoundConfig.isMuteUi);
		slider = this.m_voiceSlider.GetComponent<UISlider>();
		slider.sliderValue = GameSystem.inst.voiceConfig.voiceVolume;
		if (1f <= slider.sliderValue)
		{
			slider.sliderValue = 0.99f;
		}
		this.ChangeMuteLabel(this.m_voiceOnOffButtonLabel, GameSystem.inst.voiceConfig.isMuteVoice);
		this.ChangeVoiceEarLimitButtonLabel();
		this.ChangeVoiceEarDistanceButtonLabel();
		string _voicePackName = GlobalResources.GLOBAL_RESOURCES.voiceData.GetPackName(this.m_Setting.voicePack);
		if (string.IsNullOrEmpty(_voicePackName))
		{
			_voicePackName = StringTable.GetStringTable(StringTable.TableData.SELECT_PLAYER_NONE_VOICE);
		}
		m_voicePackNameButtonLabel.text = _voicePackName;
	}
	/// <summary>
	/// ButtonOff and ButtonOn block or allow input by toggling the colliders below this panel.
	/// </summary>
	public void ButtonOff()
	{
		this.CollsionChange(this.gameObject, false);
	}
	public void ButtonOn()
	{
		this.CollsionChange(this.gameObject, true);
	}
	/// <summary>
	/// Walks the hierarchy depth first and sets every BoxCollider found on a descendant at any
	/// depth. The root object passed in is never changed itself.
	/// </summary>
	private void CollsionChange(GameObject rootobj, bool isFlag)
	{
		int i = 0;
		while (i < rootobj.transform.childCount)
		{
			GameObject child = rootobj.transform.GetChild(i).gameObject;
			this.CollsionChange(child, isFlag);
			BoxCollider boxCollider = child.GetComponent<BoxCollider>();
			if (boxCollider != null)
			{
				boxCollider.enabled = isFlag;
			}
			i++;
		}
	}
	/// <summary>
	/// Returns eleven objects in layout order: for BGM, SE, UI SE and voice, each channel's toggle
	/// followed by its slider, then the pack, limit and earshot buttons.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.Add(this.m_bgmOnOffButtonLabel.transform.parent.gameObject);
		focusObjs.Add(this.m_bgmSlider.gameObject);
		focusObjs.Add(this.m_seOnOffButtonLabel.transform.parent.gameObject);
		focusObjs.Add(this.m_seSlider.gameObject);
		focusObjs.Add(this.m_uiSeOnOffButtonLabel.transform.parent.gameObject);
		focusObjs.Add(this.m_uiSeSlider.gameObject);
		focusObjs.Add(this.m_voiceOnOffButtonLabel.transform.parent.gameObject);
		focusObjs.Add(this.m_voiceSlider.gameObject);
		focusObjs.Add(this.m_voicePackNameButtonLabel.transform.parent.gameObject);
		focusObjs.Add(this.m_voiceLimitTypeButtonLabel.transform.parent.gameObject);
		focusObjs.Add(this.m_voiceEarshotButtonLabel.transform.parent.gameObject);
		return focusObjs;
	}
	/// <summary>
	/// Only hides elements. When voice is available nothing is shown again, so anything hidden by
	/// an earlier call stays hidden.
	/// </summary>
	public void SealedVoice()
	{
		if (!VoiceSoundManager.GetInstance().IsAvailable)
		{
			this.m_voicePackLabel.transform.gameObject.SetActive(false);
			this.m_voiceLimitTypeLabel.transform.gameObject.SetActive(false);
			this.m_voiceEarshotLabel.transform.gameObject.SetActive(false);
			this.m_voiceLabel.transform.gameObject.SetActive(false);
			this.m_voiceOnOffButtonLabel.transform.parent.gameObject.SetActive(false);
			this.m_voicePackNameButtonLabel.transform.gameObject.SetActive(false);
			this.m_voicePackNameButtonLabel.transform.parent.gameObject.SetActive(false);
			this.m_voiceLimitTypeButtonLabel.transform.parent.gameObject.SetActive(false);
			this.m_voiceEarshotButtonLabel.transform.parent.gameObject.SetActive(false);
			this.m_voiceSlider.gameObject.SetActive(false);
		}
	}
}
