/*
 * A window for choosing a voice pack, with a second mode that lists and previews the voice types
 * of the selected pack. A fixed pool of MAX_BAR_COUNT bars is built once in Start and refilled for
 * each page from either m_voicePackList or m_voiceList, depending on m_mode. ChangeWindow drives
 * every mode switch: it reloads types when needed, returns to page 1, selects the first bar and
 * then sets up the buttons for that mode. Button clicks go through OnChildClick, where
 * m_isClickUpdate keeps a second click from starting while one is being handled. The left button
 * passes the selected pack id to CloseCallback, the right button passes null, and the voice button
 * enters type mode for any entry except the default.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VoiceTypeSelectWindow : UiPanelControl {
	[SerializeField]
	private UILabel				m_TitleLabel;

	[SerializeField]
	private UILabel				m_leftButtonLabel;
	[SerializeField]
	private UILabel				m_middleButtonLabel;
	[SerializeField]
	private UILabel				m_rightButtonLabel;
	[SerializeField]
	private UILabel				m_selectVoiceLabel;

	[SerializeField]
	private UISprite			m_voiceSelectButton;

	[SerializeField]
	private BarPageControl		m_BarPageCtrl = null;

	private int					m_nowPage = 0;


	[SerializeField]
	private ScrollBarPanel_lambda	m_ScrollBarPanel;


	private UIFocusableComponent	m_focusCom;


	///////////////////////////////
	public System.Action<string> CloseCallback{private get;set;}

	//ボイスパック取得用ID
	public string VoicePackId{set{m_voicePackId = value;}}
	// ====================

	private List<VoiceBar>			m_barList;

	///////////////////////////////
	//ウィンドウ状態
	private MODE					m_mode;
	/// <summary>
	/// Holds pack ids for the player's sex, with the default entry at index 0; a bar's CategoryNo
	/// indexes into this list directly.
	/// </summary>
	private List<string>			m_voicePackList;

	//ボイスタイプ取得用リスト
	private List<VoiceInfo>			m_voiceList;

	//ボイスパック取得用ID
	private string					m_voicePackId;
	// ====================

	private CategoryBar				m_selectBar;

	/// <summary>
	/// Set while a button click is being handled so further clicks are ignored. OnEnable clears it
	/// as well, because disabling the object stops the handling coroutine before it can reset the
	/// flag.
	/// </summary>
	private bool					m_isClickUpdate;

	/// <summary>
	/// Size of the bar pool and the number of entries per page.
	/// </summary>
	private readonly int			MAX_BAR_COUNT	= 20;

	public static VoiceTypeSelectWindow CreateUI() {
		// Instantiates the window prefab through CommonApiBase and returns its
		// VoiceTypeSelectWindow component.
		return CommonApiBase.CreateUi("UiPrefab/VoiceSelect/VoiceTypeSelectWindow", "pre_CategoryBar").GetComponent<VoiceTypeSelectWindow>();
	}

	protected override void Awake() {
		base.Awake();
		// The window always opens in pack mode, on page 1.
		m_mode			= MODE.VOICE_PACK;
		m_TitleLabel.text = StringTable.GetStringTable( StringTable.TableData.boosterVoice_title );
		m_voiceSelectButton.spriteName = "se_propose_ss1ok";
		m_voicePackList = new List<string>();
		m_voiceList		= new List<VoiceInfo>();
		m_BarPageCtrl.NowPage = 1;
		m_barList		= new List<VoiceBar>();
	}

    void Start () {
		// CreateBar must run before ChangeWindow, because UpdateBar and the first-bar selection
		// index m_barList.
		CreateBar();
		GetVoicePacks();
		//---------------
		// Page
		m_BarPageCtrl.UpdateFunc = (page) =>
		{
			// After a page change the bars are refilled and the first bar on the new page is
			// selected; in pack mode this also moves m_voicePackId to that entry.
			UpdateBar();
			if(m_barList != null)
			{
				var bar = m_barList[0];
				ClickBar(bar.category.gameObject);
			}
		};

		// m_focusCom is still null at this point, so this first ChangeWindow skips SelectReset;
		// the focus component is created below, once every bar exists.
		ChangeWindow(MODE.VOICE_PACK);

		//---------------
		// バー関連処理
		m_ScrollBarPanel.BarClickFunc = (bar) =>
		{
			// Only clicks from the scroll panel pass isClick, so only they can play a voice.
			ClickBar(bar, true);
		};

		//---------------
		// Button関連処理
		m_focusCom = UIFocusableComponent.CreateAndSetFocus(
			GetFocusObjList().ToArray()
			, UIFocusableComponent.OperationMode.ALWAYS_CHECK
			, this.gameObject );
	}

	private void GetVoicePacks() {
		//初回はデフォルト取得
		m_voicePackList.Add(
			StringTable.GetStringTable(
				StringTable.TableData.VoiceDefault ));

		//性別によって取得
		byte player_sex = (byte)NetManager.inst.mainPlayer.FieldPlayerCtrl.GetAvatar.sex_no;
		// Appends the pack ids matching the player's sex after the default entry.
		GlobalResources.GLOBAL_RESOURCES.voiceData.GetPackIdSexType(player_sex, ref m_voicePackList);
	}

	private void GetVoiceTypes() {
		//ボイスパックIDから取得
		var packData = GlobalResources.GLOBAL_RESOURCES.voiceSettingsData.FindPacks(m_voicePackId);
		var jatgData = GlobalResources.GLOBAL_RESOURCES.voiceData;

		m_voiceList.Clear();
		// Merges entries by voiceType, and a type counts as released if any of its voices is
		// released. For example, two "greet" entries, one unreleased and one released, give a
		// single released "greet".
		var dic = new CompactDictionary<string, bool>();
		if(packData != null) {
			for(int i =0; i < packData.Length; i++) {
				var voice = jatgData.GetVoiceElement(m_voicePackId, packData[i].Value.voiceId);

				// Pack entries with no matching voice element are skipped.
				if(voice == null) {
					continue;
				}

				if(!dic.ContainsKey(packData[i].Value.voiceType)) {
					dic.Add(packData[i].Value.voiceType, voice.Value.release);
				} else if(voice.Value.release) {
					dic[packData[i].Value.voiceType] = voice.Value.release;
				}
			}
		}

		foreach(var p in dic.GetEnumerable()) {
			m_voiceList.Add(new VoiceInfo(p.Key, null, p.Value));
		}
	}

	/// <summary>
	/// ウィンドウを切り替える
	/// </summary>
	private void ChangeWindow(MODE mode) {
		m_mode = mode;
		// Type mode needs the selected pack id before GetVoiceTypes runs.
		if(mode == MODE.VOICE_TYPE) {
			GetVoiceTypes();
		}
		// Each mode switch starts again from page 1.
		m_BarPageCtrl.NowPage = 1;
		UpdateBar();

		if(m_barList != null) {
			var bar = m_barList[0];
			ClickBar(bar.category.gameObject);
		}

		// Pack mode reads m_voicePackId in SettingVoicePackWindow after the selection above has
		// set it.
		if(mode ==MODE.VOICE_PACK) {
			SettingVoicePackWindow();
		} else if(mode == MODE.VOICE_TYPE) {
			SettingVoiceTypeWindow();
		}
      //フォーカス解除
        if(m_focusCom != null) {
			m_focusCom.SelectReset();
		}
	}

	/// <summary>
	/// ボイスパック用に設定
	/// </summary>
	private void SettingVoicePackWindow() {
		m_leftButtonLabel.transform.parent.gameObject.SetActive(true);
		m_rightButtonLabel.transform.parent.gameObject.SetActive(true);
		m_voiceSelectButton.transform.parent.gameObject.SetActive(true);

		// The label sits 30 units left in pack mode and returns to 0 in type mode.
		m_selectVoiceLabel.transform.SetLocalPosX(-30f);

		m_leftButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.boosterVoice_leftButton );
		m_middleButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.boosterVoice_middleButton );
		m_rightButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.emptyVoice);

		m_middleButtonLabel.color = Color.yellow;

		// Hides the shop button when the platform setting or AcShopManager turns the shop off.
		if(AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop) {
			m_middleButtonLabel.transform.parent.gameObject.SetActive(false);
		}

		var packKeyName = GlobalResources.GLOBAL_RESOURCES.voiceData.GetPackName(m_voicePackId);
		if(string.IsNullOrEmpty(packKeyName)) {
			m_selectVoiceLabel.text = StringTable.GetStringTable( StringTable.TableData.voice_noPackName_label );
		} else
		{
			m_selectVoiceLabel.text = packKeyName;
		}
	   
	}

	/// <summary>
	/// ボイスタイプ用に設定
	/// </summary>
	private void SettingVoiceTypeWindow() {
		m_leftButtonLabel.transform.parent.gameObject.SetActive(false);
		m_rightButtonLabel.transform.parent.gameObject.SetActive(false);
		m_voiceSelectButton.transform.parent.gameObject.SetActive(false);

		m_selectVoiceLabel.transform.SetLocalPosX(0f);
		// Reactivated here because pack mode may have hidden this button.
		m_middleButtonLabel.transform.parent.gameObject.SetActive(true);
		m_middleButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.boosterVoice_backButton );
		m_middleButtonLabel.color = Color.white;
	}

	/// <summary>
	/// バーを初期化
	/// </summary>
	private void InitBar(CategoryBar bar) {
		//---------------
		//スクロールバーにある、カテゴリーバーの大きさを変更
		float width = m_ScrollBarPanel.BarRoot.cellWidth;
		float height = m_ScrollBarPanel.BarRoot.cellHeight;
		// Scales the background sprite and the collider to one grid cell so that every bar fills
		// its slot.
		bar.GetComponentInChildren<UISlicedSprite>().transform.localScale = new Vector3(width, height, 1f);
		//当たり判定を変更
		bar.GetComponent<BoxCollider>().size = new Vector3(width, height, 1f);
		// Removes the bar's UIButton, so clicks reach this window through the scroll panel's
		// BarClickFunc.
		GameObject.Destroy(bar.GetComponent<UIButton>());
	}

	/// <summary>
	/// プレイボタンを生成
	/// </summary>
	private void CreatePlayIcon(GameObject icon, CategoryBar bar) {
		UISlicedSprite s = icon.AddComponent<UISlicedSprite>();

		s.atlas = AtlasResources.inst.main_atlas1;
		s.spriteName = "icon_module_play.png";

		// One depth above the bar background, so the play icon draws on top of it.
		s.depth = bar.BackGround.depth + 1;

		icon.transform.parent = bar.transform;
		//---------------
		//位置調整
		icon.transform.localScale	= new Vector3(50f, 50f, 1f);
		icon.transform.localPosition = new Vector3(150f, 0f, 0f);
	}

	/// <summary>
	/// スクロールバーにあるバーを作成
	/// </summary>
	private void CreateBar() {
		GameObject barPrefab = (GameObject)Resources.Load("UiPrefab/Gacha/pre_CategoryBar");
		for(int i = 0; i < MAX_BAR_COUNT; i++) {
			//---------------
			//カテゴリーバー
			var bar = ChatWindowExec.CreatePreUI(barPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<CategoryBar>();
			// Lets dragging a bar scroll the panel it sits in.
			var contents = bar.gameObject.AddComponent<UIDragPanelContents>();
			contents.draggablePanel = m_ScrollBarPanel.draggablePanel;

			InitBar(bar);
			//---------------
			//プレイボタン生成
			var playIcon = new GameObject("PlayIcon");
			this.CreatePlayIcon(playIcon, bar);
			VoiceBar voiceBar = new VoiceBar(bar, playIcon.GetComponent<UISlicedSprite>());

			m_barList.Add(voiceBar);

			//---------------
			//スクロールバーに追加
			m_ScrollBarPanel.AddBar(bar.gameObject);
		}

		// Bars are reused for every page and mode; no bars are created after this point.
		m_ScrollBarPanel.ScrollReset();

	}

	/// <summary>
	/// クリック時の処理
	/// </summary>
	private void ClickBar(GameObject barObject, bool isClick = false) {
		CategoryBar bar = barObject.GetComponent<CategoryBar>();

		//ボイスパックかボイスタイプかによって変更
		MODE mode = m_mode;
		if(mode == MODE.VOICE_PACK) {
			// CategoryNo holds the absolute list index, so this works on any page.
			m_voicePackId = m_voicePackList[bar.CategoryNo];
        }
        else if (mode == MODE.VOICE_TYPE && isClick)
        {
            VoiceInfo voice = m_voiceList[bar.CategoryNo];
            // Voice types that are not released never play.
            if (voice.isRelease)
            {
                base.StartCoroutine(PlayVoice(voice));
            }
        }

		//----------------
		//以前のオブジェクトがあるなら黒に
		if(m_selectBar != null) {
			// The previous selection goes back to opaque black, and the new one becomes
			// translucent green.
			m_selectBar.BackGround.color = new Color32(  0,0,0,255);
		}

		//----------------
		//現在のオブジェクトを色を変して、名前を変更
		bar.BackGround.color = new Color32(  84,255,0,80);
		// In pack mode SettingVoicePackWindow later overwrites this label with the pack name
		// looked up by id.
		m_selectVoiceLabel.text = bar.CategoryName;
		m_selectBar = bar;
	}

	/// <summary>
	/// ボイスパック用の表示VoiceBarの更新
	/// </summary>
	void UpdateVoicePackBar(int _index) {
		//---------------
		//ページ設定
		m_BarPageCtrl.CalcMaxPage( m_voicePackList.Count, MAX_BAR_COUNT );

		string title;
		for(int i = 0; i < MAX_BAR_COUNT; i++) {
			// Example: with 25 packs and an offset of 20, bars 0 to 4 show entries 20 to 24, and
			// bars 5 to 19 are hidden.
			if(i + _index < m_voicePackList.Count) {
				string keyName = GlobalResources.GLOBAL_RESOURCES.voiceData.GetPackName(m_voicePackList[i + _index]);
				if(!string.IsNullOrEmpty(keyName)) {
					title = keyName;
				} else {
					title = StringTable.GetStringTable( StringTable.TableData.voice_noPackName_label );
				}

				var bar = m_barList[i];
				bar.category.CategoryName = title;
				bar.category.CategoryNo = i + _index;
				bar.category.gameObject.SetActive(true);
				// Pack bars have no play icon.
				bar.sprite.gameObject.SetActive(false);
				bar.category.UILableColor = Color.white;
			} else {
				var bar = m_barList[i];
				bar.category.gameObject.SetActive(false);
			}
		}

		// On the first page bar 0 is the default entry and is labelled as having no pack name.
		if(_index == 0) {
			//---------------
			//先頭はボイス無し
			var firstBar = m_barList[0];
			firstBar.category.CategoryName = StringTable.GetStringTable( StringTable.TableData.voice_noPackName_label );
		}
	}

	/// <summary>
	/// ボイスタイプ用の表示VoiceBarの更新
	/// </summary>
	void UpdateVoiceTypeBar(int _index) {
		//---------------
		//ページ設定
		m_BarPageCtrl.CalcMaxPage( m_voiceList.Count, MAX_BAR_COUNT );

		for(int i = 0; i < MAX_BAR_COUNT; i++) {
			var bar = m_barList[i];
			if(i + _index < m_voiceList.Count) {
				var list = m_voiceList[i + _index];
				bar.category.CategoryName = list.type;

				// Released types get white text and a play icon; unreleased ones get grey text and
				// no icon.
				if(list.isRelease) {
					bar.category.UILableColor = Color.white;
					bar.sprite.gameObject.SetActive(true);
				} else {
					bar.category.UILableColor = Color.grey;
					bar.sprite.gameObject.SetActive(false);
				}

				bar.category.CategoryNo = i + _index;
				bar.category.gameObject.SetActive(true);
			} else {
				bar.category.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// バーを更新
	/// </summary>
	void UpdateBar() {
		// Offset of the first entry on the page; for example, NowPageAsIdx 1 times 20 gives 20.
		var page = this.m_BarPageCtrl.NowPageAsIdx * MAX_BAR_COUNT;

		//ボイスパックかボイスタイプかによって変更
		var mode = m_mode;
		if(mode == MODE.VOICE_PACK) {
			UpdateVoicePackBar(page);
		} else if(mode == MODE.VOICE_TYPE) {
			UpdateVoiceTypeBar(page);
		}
		// Scrolls back to the start after every refill.
		m_ScrollBarPanel.ScrollReset();
	}

	/// <summary>
	/// 左ボタンクリック
	/// </summary>
	IEnumerator ClickLeftButton() {
		if(m_mode == MODE.VOICE_PACK) {
			// Returns the selected pack id to the caller and closes the window.
			CloseCallback.Invoke(m_voicePackId);
			Destroy(this.gameObject);
		}
		yield break;
	}

	/// <summary>
	/// 中央ボタンクリック
	/// </summary>
	IEnumerator ClickMiddleButton() {
		var mode = m_mode;
		if(mode == MODE.VOICE_TYPE) {
			ChangeWindow( MODE.VOICE_PACK );
		} else {
			// Hides the window while the shop is open and shows it again in the shop callback.
			// Disabling the object stops the running click coroutine, so the click flag is cleared
			// by OnEnable instead.
			this.gameObject.SetActive(false);
			AcShopManager.Create((res) =>
			{
				this.gameObject.SetActive(true);
				UIManager.MainUIVisible = false;
			}, AcShopTopWindow.AcShopCategory.VOICE_GACHA_ID);
		}
		yield break;
	}

	/// <summary>
	/// 右ボタンクリック
	/// </summary>
	IEnumerator ClickRightButton() {
		if(m_mode == MODE.VOICE_PACK) {
			// A null result means no voice was chosen.
			CloseCallback.Invoke(null);
			Destroy(this.gameObject);
		}
		yield break;
	}

	/// <summary>
	/// ボイス設定
	/// </summary>
	IEnumerator ClickVoiceButton() {
		// The default entry is stored as the same localized string that is compared here, so it
		// cannot enter type mode.
		bool isPack = m_voicePackId != StringTable.GetStringTable( StringTable.TableData.VoiceDefault );

		var mode = m_mode;
		if(isPack && mode == MODE.VOICE_PACK) {
			//---------------
			//ボイスタイプ変更
			ChangeWindow( MODE.VOICE_TYPE );
		}
		yield break;
	}

	/// <summary>
	/// ボイス再生
	/// </summary>
	IEnumerator PlayVoice(VoiceInfo voice) {
		string path = VoiceSoundManager.PlayVoiceName(m_voicePackId, voice.type);

		// A voice that is not available locally is downloaded first, with the connecting dialog
		// shown while the download runs.
		if(VoiceSoundManager.IsResourceCheck(path) == false) {
			CommonUtilBase.CreateConnectDialog();
			yield return VoiceSoundManager.DownloadResourceCoroutine(path, m_voicePackId, VoiceSoundManager.DELETE_TYPE.SHORT);
			CommonUtilBase.DeleteConnectDialog();
		}
        Vector3 pos = NetManager.inst.mainPlayer.transform.localPosition;
        // Plays at the main player's local position.
        VoiceSoundManager.Play_Sample(path, NetManager.inst.mainPlayer.playerNo,pos);
	}

	public override void OnChildClick(GameObject component) {
		if(!m_isClickUpdate) {
			m_isClickUpdate = true;
			StartCoroutine(OnChildTask(component));
		}
	}

	/// <summary>
	/// クリック時の処理
	/// </summary>
	IEnumerator OnChildTask(GameObject component) {
		string name = component.name;

		// Buttons are matched by GameObject name, so renaming one in the prefab disconnects it.
		if(name == "VoiceButton") {
			yield return ClickVoiceButton();
		} else if(name == "LeftButton") {
			yield return ClickLeftButton();
		} else if(name == "MiddleButton") {
			yield return ClickMiddleButton();
		} else if(name == "RightButton") {
			yield return ClickRightButton();
		}

		// Reached only if the object stays active for the whole handler.
		m_isClickUpdate = false;
	}

	public override void OnBackKey() {
		var mode = m_mode;
		// Back in type mode returns to pack mode; in pack mode it closes the window with a null
		// result.
		if(mode == MODE.VOICE_TYPE) {
			ChangeWindow( MODE.VOICE_PACK );
		} else {
			CloseCallback.Invoke(null);
			Destroy(this.gameObject);
		}
	}

	void OnEnable() {
		m_isClickUpdate = false;
	}

	public List<GameObject> GetFocusObjList() {
		// Focus order: all pool bars, then the page controls, then the left, middle, right and
		// voice buttons.
		List<GameObject> focusObjs = new List<GameObject>();
		for(int i = 0; i < m_barList.Count; i++) {
			focusObjs.Add(m_barList[i].category.gameObject);
		}
		focusObjs.AddRange(m_BarPageCtrl.GetFocusObjList());
		focusObjs.Add(m_leftButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_middleButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_rightButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_voiceSelectButton.transform.parent.gameObject);

		return focusObjs;
	}

	void OnDestroy() {

	}

	private enum MODE {
		VOICE_PACK			= 0,
		VOICE_TYPE			= 1,
	}

	///////////////////////////////
	private struct VoiceInfo {
		/// <summary>
		/// Voice type name; m_voiceList builds every entry with a null path.
		/// </summary>
		public string		type;
		public string		path;
		public bool			isRelease;

		public VoiceInfo(string _type, string _path, bool _release) {
			type		= _type;
			path		= _path;
			isRelease	= _release;
		}
	}

	///////////////////////////////
	private struct VoiceBar {
		/// <summary>
		/// The pooled bar and its play icon sprite, created together in CreateBar.
		/// </summary>
		public CategoryBar		category;
		public UISlicedSprite	sprite;
        

		public VoiceBar(CategoryBar _category, UISlicedSprite _sprite) {
			category	= _category;
			sprite		= _sprite;
		}
	}
}
