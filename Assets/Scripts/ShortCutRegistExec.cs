/*
 * Shows one page of shortcut slots so the player can pick where an item, skill, emotion or special
 * action given to Create should go, then hands that choice to ShortCutChangeExec. Create
 * instantiates the panel and calls Init, which saves and overrides ShortCutManager's mode, fills
 * the header through a SetLabel overload and builds the bars for the current page with CreateExec.
 * The page arrows ask ShortCutManager to change page, and PageUpdate, registered on the manager's
 * onUpdateShortCut event, wraps the page number and rebuilds the bars and focus links. Choosing a
 * bar by tap or by a control-pad shortcut button hides this panel until the change dialog reports
 * back, and OnDestroy restores the saved mode and removes the listener.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShortCutRegistExec : UiPanelControl {
	[SerializeField]
	private UILabel TitleLabel;
	[SerializeField]
	private UILabel CancelButtonLabel;
	[SerializeField]
	private UILabel PageLabel;
	[SerializeField]
	private UILabel PageNumLabel;
	[SerializeField]
	private GameObject m_LeftPageObj;
	[SerializeField]
	private GameObject m_RightPageObj;
	[SerializeField]
	private UILabel ShortCutNameLabel;
	[SerializeField]
	private UILabel SkillLevelTextLabel;
	[SerializeField]
	private UILabel SkillLevelLabel;
	[SerializeField]
	private UILabel SkillUseSpLabel;
	[SerializeField]
	private UISprite ItemTexture;
	[SerializeField]
	private UILabel pageDiscLabel;
	[SerializeField]
	private UIDraggablePanel parentDraggablePanel;
	[SerializeField]
	private UIGrid m_Grid;

	/// <summary>
	/// Holds the bars of the current page only, in ascending slot order; DeleteBar empties it
	/// before each rebuild, and the focus code reads its first and last entries.
	/// </summary>
	private List<ShortCutBar> barList;
	private GameObject m_barPrefab;

	/// <summary>
	/// Zero-based page on screen; PageUpdate wraps it into 0..ShortcutPageMax-1, and page p starts
	/// at slot p*POKET_ITEM_COUNT.
	/// </summary>
	private int numPage;
	/// <summary>
	/// These names are passed with this GameObject as callback targets, so they must match the
	/// SelectExec and ShortcutPressExec methods below.
	/// </summary>
	private readonly string SELECT_METHOD_NAME = "SelectExec";
	private readonly string SHORTCUT_PRESS_METHOD_NAME = "ShortcutPressExec";

	/// <summary>
	/// The entry to register, built by whichever SetLabel overload ran; SelectExec compares it with
	/// the chosen slot's data.
	/// </summary>
	public object shortcutData;
	/// <summary>
	/// Set by SetLabel; SelectExec uses it to choose the duplicate test, and the exit and back
	/// handlers close only for the kinds they list.
	/// </summary>
	private ShortcutKind m_shortCutKind;

	/// <summary>
	/// Callback from Create: called with true after a change completes, with false on exit or back.
	/// </summary>
	private System.Action<bool> result;

	/// <summary>
	/// The manager's mode from before Init replaced it; OnDestroy writes it back.
	/// </summary>
	private ShortcutMode m_mode;

	//メッセージ受け渡し用
	public static ShortCutRegistExec m_inst;

	/// <summary>
	/// ショートカット登録
	/// </summary>
	/// <param name="info">Item, Skill, Emotion等</param>
	/// <param name="kind">ショートカットの種類</param>
	public static ShortCutRegistExec Create<T>(System.Action<bool> res, T info, ShortcutKind kind, ShortcutMode mode = ShortcutMode.Normal) {

		/* 登録の準備 */
		ShortCutRegistExec _exec = CommonApiBase.CreateUi("AppendPrefab/UI/ShortCut/ShortCutRegistExec", "ShortCutRegistExec").GetComponent<ShortCutRegistExec>();
		// Awake has already run during creation, so barList and focus exist here; Start runs
		// later, after Init has filled the labels.
		_exec.Init<T>(res, info, kind, mode);

		/* インスタンスを返す */
		return _exec;
	}

	/// <summary>
	/// The mode must be swapped before CreateExec, because CreateExec picks the emotion or the
	/// normal shortcut array from the manager's current mode.
	/// </summary>
	private void Init<T>(System.Action<bool> res, T info, ShortcutKind kind, ShortcutMode mode) {
		result = res;

		//今の設定
		m_mode = ShortCutManager.m_inst.Mode;

		ShortCutManager.m_inst.Mode = mode;
			
		// 種別に応じて初期化
		ItemInfo _item = info as ItemInfo;
		SkillInfo _skill = info as SkillInfo;
		EmotionElement _emotion = info as EmotionElement;
		SkillItemElement _skillItem = info as SkillItemElement;
		if(kind == ShortcutKind.Item) {
			if(_item != null) {
				SetLabel(_item);
			}
		} else if(kind == ShortcutKind.Skill) {
			if(_skill != null) {
				SetLabel(_skill);
			}
		} else if(kind == ShortcutKind.Emotion) {
			if(_emotion != null) {
				SetLabel(_emotion);
			}
		} else if(_skillItem != null) {
			SetLabel(_skillItem);
		}

		HelpBookManager.m_inst.HelpUpdateMessage(6);

		// The title follows the mode argument, not the kind.
		if(mode == ShortcutMode.Emotion) {
			TitleLabel.text = StringTable.GetStringTable((StringTable.TableData)1132);
		} else {
			TitleLabel.text = StringTable.GetStringTable((StringTable.TableData)1126);
		}

		// 生成実行
		CreateExec();
	}
	/// <summary>
	/// Registers the instance, places the panel 310 units right of the UI root's left edge, loads
	/// the bar prefab and hooks PageUpdate, all before Init runs. For example, a root width of 1136
	/// gives x = -568 + 310 = -258.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		//自分をセットする
		m_inst = this;

		pageDiscLabel.text = StringTable.GetStringTable((StringTable.TableData)144);

		var transform = this.transform;
		var pos = transform.localPosition;
		CancelButtonLabel.text       = StringTable.GetStringTable((StringTable.TableData)1127);
		transform.localPosition = new UnityEngine.Vector3(-(GameSystemBase.UIRootWidth * 0.5f) + 310f,
															pos.y,
															pos.z);
		// ショートカットバーのプレハブをロード
		m_barPrefab			= (GameObject)Resources.Load("Prefab/UI/ShortCut/ShortcutBar");

		// リストの生成
		barList	= new List<ShortCutBar>();

		//ショートカット情報が更新されたらページ数を更新
		ShortCutManager.m_inst.onUpdateShortCut.AddListener(PageUpdate);

		// Focus is built here from an empty bar list; CreateExec later replaces its parts once
		// bars exist.
		SetFocus();
	}
	/// <summary>
	/// Runs as a coroutine behind a connect dialog. It waits for the page maximum to refresh,
	/// ignores the result callback, asks the manager for numPage, routes the pad's shortcut buttons
	/// to ShortcutPressExec and shows them.
	/// </summary>
	IEnumerator Start() {
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.UpdateShortcutPageMax((dst) => { }, this);
		ShortCutManager.m_inst.ShortCutChange(numPage);
		UIManager.playerControlPad.SetShortcutSendObject(
			gameObject, SHORTCUT_PRESS_METHOD_NAME
		);
		ShortCutManager.m_inst.ShortCutButtonUpdate();
		CommonUtilBase.DeleteConnectDialog();
		UIManager.playerControlPad.ShortcutVisible = true;
	}

	/// <summary>
	/// ショートカット実行作成関数
	/// </summary>
	private void CreateExec() {
		// Every call rebuilds from scratch, so the previous page's bars are destroyed first.
		DeleteBar();

		//スキルショートカットの生成
		int oldIndex = numPage*ShortCutManager.POKET_ITEM_COUNT;

		int _start		= oldIndex;
		ShortcutData[] _list	= null;
		ShortcutMode _mode		= ShortCutManager.m_inst.Mode;
		if(_mode == ShortcutMode.Emotion)
			_list	= ShortCutManager.m_inst.myEmotionCharaShortcut.shortcutData;
		else
			_list	= ShortCutManager.m_inst.myCharaShortcut.shortcutData;
		for(int i=_start; i<_start+ShortCutManager.POKET_ITEM_COUNT;++i) {
			// Empty slots get no bar, so a bar's list position isn't its slot; the slot travels in
			// the bar's index instead.
			if(_list[i] == null) continue;
			var item = _list[i];
			// The generic argument matches the stored kind. Attack, Jump, Step and SkillBoost
			// share SpecialShortcutData, and any other kind is passed as the base type.
			switch(item.kind) {
				case ShortcutKind.Skill:
					var _skilldata = _list[i] as SkillShortcutData;
					CreateBar<SkillShortcutData>(_skilldata, i+1);
					break;
				case ShortcutKind.Item:
					var _itemdata = _list[i] as ItemShortcutData;
					CreateBar<ItemShortcutData>(_itemdata, i+1);
					break;
				case ShortcutKind.Emotion:
					var _emotiondata = _list[i] as EmotionShortcutData;
					CreateBar<EmotionShortcutData>(_emotiondata, i+1);
					break;
				case ShortcutKind.Attack:
				case ShortcutKind.Jump:
				case ShortcutKind.Step:
				case ShortcutKind.SkillBoost:
					var _skillitemdata = _list[i] as SpecialShortcutData;
					CreateBar<SpecialShortcutData>(_skillitemdata, i+1);
					break;
				default:
					var _ele = _list[i] as ShortcutData;
					CreateBar<ShortcutData>(_ele, i+1);
					break;
			}
		}
		// The grid lays out the new bars before the focus list is rebuilt from barList.
		m_Grid.Reposition();

		LabelUpdate();

		// The old focus list still names the destroyed bars, so it is rebuilt and the links redone
		// for the new bars.
		focusList = GetFocusObjList();
		m_FocusCom.SetParts(focusList, false);
		init_focus_items_link();
	}

	/// <summary>
	/// ショートカットバーの生成
	/// </summary>
	private void CreateBar<T>(T data, int index) where T : ShortcutData {
		// Each bar is parented to the grid, made to drag the shared scroll panel, and set to
		// report clicks to SelectExec with its 1-based slot index.
		GameObject _bar	= CommonApiBase.CreatePreUI(m_barPrefab, m_Grid.transform);
		if(_bar != null) {
			var _drag = _bar.AddComponent<UIDragPanelContents>();
			_drag.draggablePanel = parentDraggablePanel;
		}
		ShortCutBar _compornent = _bar.GetComponent<ShortCutBar>();
		_compornent.SetInfo<T>(this.gameObject, SELECT_METHOD_NAME, data, index);
		barList.Add(_compornent);
	}

	/// <summary>
	/// ショートカットバーの削除
	/// </summary>
	private void DeleteBar() {
		// DestroyImmediate removes the bars at once, so the Reposition later in CreateExec doesn't
		// lay out old ones.
		if(barList != null) {
			for(int i=0;i<barList.Count;++i) {
				DestroyImmediate(barList[i].gameObject);
			}
			barList.Clear();
		}
	}

	#region SET_LABEL

	/// <summary>
	/// ラベルの設定
	/// </summary>
	public void SetLabel(ItemInfo in_itemInfo) {

		// Item rows show the held count in the level slot and hide the SP label.
		m_shortCutKind = ShortcutKind.Item;

		shortcutData = new ItemShortcutData(in_itemInfo);

		ShortCutNameLabel.text		= in_itemInfo.m_itemName;
		SkillLevelTextLabel.text	= "     所持数: ";
		SkillLevelLabel.text		= in_itemInfo.m_itemNum.ToString();
		SkillUseSpLabel.enabled		= false;

		AtlasResources.inst.SetItemSpriteAtlas(ItemTexture, in_itemInfo.m_itemTexture);
	}

	/// <summary>
	/// ラベルの設定
	/// </summary>
	public void SetLabel(SkillInfo in_skillInfo) {
		// Uses the skill instance the manager already has registered when there is one, otherwise
		// a new one from master data, and passes it through SkillCoolingCheck.
		SkillItemElement _element = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(in_skillInfo.skillItemNo);
		var chara_skill = ShortCutManager.m_inst.GetRegistSkillInstance(_element.skill_item_no);
		if(chara_skill == null) {
			chara_skill = new SkillInstance(_element);
		}
		m_shortCutKind = ShortcutKind.Skill;
		shortcutData = new SkillShortcutData(
			ShortCutManager.m_inst.SkillCoolingCheck(
				chara_skill as SkillInstance
			), 
			in_skillInfo
		);

		ShortCutNameLabel.text       = in_skillInfo.skillName;
		SkillLevelTextLabel.text     = "        Lv.";
		SkillLevelLabel.text         = in_skillInfo.skillLevel.ToString();
		SkillUseSpLabel.text         = string.Format(StringTable.GetStringTable((StringTable.TableData)118), in_skillInfo.skillUseSp);
		// Level text and value are hidden for skills whose master entry has unique_flg set.
		SkillLevelTextLabel.enabled  = !_element.unique_flg;
		SkillLevelLabel.enabled      = !_element.unique_flg;
		SkillUseSpLabel.enabled      = true;

		AtlasResources.inst.SetSkillSpriteAtlas(ItemTexture, in_skillInfo.textureName);
	}

	//感情のラベル設定
	public void SetLabel(EmotionElement in_emotionEle) {

		m_shortCutKind = ShortcutKind.Emotion;

		shortcutData = new EmotionShortcutData(in_emotionEle);

		ShortCutNameLabel.text			= in_emotionEle.emotion_name;
		SkillLevelTextLabel.enabled		= false;
		SkillLevelLabel.enabled			= false;
		SkillUseSpLabel.enabled			= false;

		// Emotion icons always come from emotion_atlas1, set directly rather than through an
		// AtlasResources helper.
		ItemTexture.atlas		= AtlasResources.inst.emotion_atlas1;
		ItemTexture.spriteName	= in_emotionEle.iconPath;		
	}

	//SkillItemのマスターデータ情報
	public void SetLabel(SkillItemElement in_skillItemEle) {

		// Trigger values 7, 8, 9 and 11 select Attack, Jump, Step and SkillBoost; any other value
		// leaves m_shortCutKind as it was.
		if(in_skillItemEle.trigger == 7) {
			m_shortCutKind = ShortcutKind.Attack;
		} else if(in_skillItemEle.trigger == 8) {
			m_shortCutKind = ShortcutKind.Jump;
		} else if(in_skillItemEle.trigger == 9) {
			m_shortCutKind = ShortcutKind.Step;
		} else if(in_skillItemEle.trigger == 11) {
			m_shortCutKind = ShortcutKind.SkillBoost;
		}

		shortcutData = new SpecialShortcutData(in_skillItemEle);

		ShortCutNameLabel.text = in_skillItemEle.japanese_name;
		SkillLevelTextLabel.enabled = false;
		SkillLevelLabel.enabled = false;
		SkillUseSpLabel.enabled = false;
		AtlasResources.inst.SetSkillSpriteAtlas(ItemTexture, in_skillItemEle.icon_texture_name);
	}

	#endregion

	/// <summary>
	/// 選択時の処理
	/// </summary>
	private void SelectExec(ShortCutBar bar) {
		// Filled by the bar's callback with the slot's current kind, data, 1-based index and name.
		ShortcutKind kind = ShortcutKind.Non;
		object selectData = null;
		int index = 0;
		string beforeName = string.Empty;

		//登録する情報
		object _data = shortcutData;

		//選択の時のショートカット情報
		bar.GetShortcutData(delegate (ShortcutKind k, object d, int i, string n) {
			kind = k;
			selectData = d;
			index = i;
			beforeName = n;
		});

		var _skill = (shortcutData as SkillShortcutData);
		var _select_skill = (selectData as SkillShortcutData);

		var _item = (shortcutData as ItemShortcutData);
		var _select_item = (selectData as ItemShortcutData);

		var _emotion = (shortcutData as EmotionShortcutData);
		var _select_emotion = (selectData as EmotionShortcutData);

		var _skillItem = (shortcutData as SpecialShortcutData);
		var _select_skillItem = (selectData as SpecialShortcutData);

		//指定したポケットに同じものが設定されていれば解除
		if(m_shortCutKind == ShortcutKind.Skill) {
			if( (kind == ShortcutKind.Skill)
					&& (_skill != null) && (_select_skill != null)
					&& (_skill.skillInfo != null) && (_select_skill.skillInfo != null)
					&& (_skill.skillInfo.skillNo == _select_skill.skillInfo.skillNo) ) {
				_data = new ShortcutData();
			}
		} else if(m_shortCutKind == ShortcutKind.Item) {
			if( (kind == ShortcutKind.Item)
					&& (_item != null) && (_select_item != null)
					&& (_item.itemUniqueID > 0) && (_select_item.itemUniqueID > 0)
					&& (_item.itemUniqueID == _select_item.itemUniqueID) ) {
				_data = new ShortcutData();
			}
		} else if(m_shortCutKind == ShortcutKind.Emotion) {
			if( (kind == ShortcutKind.Emotion)
					&& (_emotion != null) && (_select_emotion != null)
					&& (_emotion.emotionEle != null) && (_select_emotion.emotionEle != null)
					&& (_emotion.emotionEle.emotion_no == _select_emotion.emotionEle.emotion_no) ) {
				_data = new ShortcutData();
			}
		} else if( m_shortCutKind == ShortcutKind.Attack || m_shortCutKind == ShortcutKind.Jump
				|| m_shortCutKind == ShortcutKind.Step || m_shortCutKind == ShortcutKind.SkillBoost ) {
			if( ( kind == ShortcutKind.Attack || kind == ShortcutKind.Jump 
						|| kind == ShortcutKind.Step || kind == ShortcutKind.SkillBoost )
					&& (_skillItem != null) && (_select_skillItem != null)
					&& (_skillItem.ele != null) && (_select_skillItem.ele != null)
					&& (_skillItem.ele.skill_item_no == _select_skillItem.ele.skill_item_no) ) {
				_data = new ShortcutData();
			}
		}

		// The panel and the pad shortcuts are hidden while ShortCutChangeExec runs. On true the
		// result callback fires and the panel is destroyed; on false the panel is shown again.
		UIManager.playerControlPad.ShortcutVisible = false;
		CommonUtilBase.SetActiveRecursively(gameObject, false);

		// 変更カーソル
		ShortCutChangeExec.Create(
			(bool res) => {
				if(res) {
					// 終了
					result(true);
					UIManager.playerControlPad.ShortcutVisible = true;
					DestroyImmediate(gameObject);
				} else {
					// キャンセルされた場合は再表示
					CommonUtilBase.SetActiveRecursively(gameObject, true);
				}
			},
			selectData, _data, index, beforeName
		);
	}

	/// <summary>
	/// ショートカットのボタンが押された時
	/// </summary>
	/// <param name="type"></param>
	private void ShortcutPressExec(TouchButtonManager.ButtonType type) {
		// Button type 0 is the page button and pages to the manager's current index; any other
		// type maps to slot type-1 on the current page, so type 1 picks the bar of the first slot.
		if(type == 0) {
			PageUpdate(ShortCutManager.m_inst.ShortCutIndex);
		} else {
			// Bars are searched by slot index, not by list position, because empty slots have no
			// bar; pressing the button of an empty slot does nothing.
			int index = numPage*ShortCutManager.POKET_ITEM_COUNT + (int)type;
			for(int b=0; b<barList.Count; ++b) {
				int barIndex = -1;
				barList[b].GetShortcutData(delegate (ShortcutKind kind, object data, int slotIndex, string shortcutName) {
					barIndex = slotIndex;
				});
				if(barIndex == index) {
					SelectExec(barList[b]);
					break;
				}
			}
		}
	}

	/// <summary>
	/// ページの更新
	/// </summary>
	public void PageUpdate(int in_page) {

		// An unchanged page returns early, so a repeated event doesn't rebuild.
		if(numPage == in_page) return;

		// The page colliders stay off during the rebuild, so the arrows can't be pressed
		// mid-change.
		m_LeftPageObj.GetComponent<Collider>().enabled = false;
		m_RightPageObj.GetComponent<Collider>().enabled = false;

		numPage = in_page;

		// Out-of-range pages wrap around. With 3 pages, -1 becomes 2 and 3 becomes 0.
		if(numPage < 0) {
			numPage = ShortCutManager.m_inst.ShortcutPageMax - 1;
		}

		if(numPage >= ShortCutManager.m_inst.ShortcutPageMax) {
			numPage = 0;
		}

		CreateExec();

		m_LeftPageObj.GetComponent<Collider>().enabled = true;
		m_RightPageObj.GetComponent<Collider>().enabled = true;

		// The scroll panel returns to its default position and clip, so a new page doesn't keep
		// the old scroll offset.
		parentDraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
		parentDraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;
	}

	private void LabelUpdate() {
		// Shows a 1-based page. With numPage 0 and 3 pages, it reads as the table prefix followed
		// by "1 / 3".
		PageLabel.text		= StringTable.GetStringTable((StringTable.TableData)1128) + (numPage + 1).ToString() + " / " + ShortCutManager.m_inst.ShortcutPageMax;
		PageNumLabel.text	= (numPage + 1).ToString();
	}

	/// <summary>
	/// ボタンが押された時の処理
	/// </summary>
	public override void OnChildClick(GameObject component) {

		// The arrows wrap the same way PageUpdate does but only ask the manager to change page;
		// only PageUpdate assigns numPage.
		int index = numPage;
		switch (component.name) {
			case "PageUpObj":
				index++;
				if(index >= ShortCutManager.m_inst.ShortcutPageMax) {
					index = 0;
				}
				if(index != numPage)
					ShortCutManager.m_inst.ShortCutChange(index);
				break;
			case "PageDownObj":
				index--;
				if(index < 0) {
					index = ShortCutManager.m_inst.ShortcutPageMax - 1;
				}
				if(index != numPage)
					ShortCutManager.m_inst.ShortCutChange(index);
				break;
			case "ExitObj":
				// Exit reports false and closes only for the kinds listed here; any other kind
				// leaves the panel open.
				ShortcutKind _kind = m_shortCutKind;
				switch (_kind) {
					case ShortcutKind.Skill:
					case ShortcutKind.Item:
					case ShortcutKind.Emotion:
					case ShortcutKind.Attack:
					case ShortcutKind.Jump:
					case ShortcutKind.Step:
					case ShortcutKind.SkillBoost:
						result(false);
						DestroyImmediate(gameObject);
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Back reports false and closes, just as exit does, for the kinds listed.
	/// </summary>
	public override void OnBackKey() {
		var _kind = m_shortCutKind;
		switch (_kind)
		{
			case ShortcutKind.Skill:
			case ShortcutKind.Item:
			case ShortcutKind.Attack:
			case ShortcutKind.Jump:
			case ShortcutKind.Step:
			case ShortcutKind.SkillBoost:
				result(false);
				DestroyImmediate(gameObject);
				break;
			case ShortcutKind.Emotion:
				result(false);
				DestroyImmediate(gameObject);
				break;
		}
	}


	private void OnDestroy() {

		//プレイヤーコントローラーの表示を戻す
		if(UIManager.playerControlPad) {
			if(UIManager.playerControlPad.gameObject) {
				if(UIManager.playerControlPad.isShortcutRegist)
					UIManager.playerControlPad.ShortcutVisible = false;
			}
		}

		if(ShortCutManager.m_inst) {
			//イベントの解除
			ShortCutManager.m_inst.onUpdateShortCut.RemoveListener(PageUpdate);

			ShortCutManager.m_inst.Mode = m_mode;

			//勝手に閉じられたとき
			ShortCutManager.m_inst.ShortCutButtonUpdate();
		}
	}

	/// <summary>
	/// NGUI clip ranges are centre x, centre y, width and height; PageUpdate restores both values
	/// on every page change.
	/// </summary>
	private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15f, 0, -1f);
	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0f, 0f, 520f, 360f);

	private UIFocusableComponent m_FocusCom = null;
	private List<GameObject> focusList = null;
	/// <summary>
	/// Bar count from the last link build, read by the ignore condition in SetFocus; it is -1 until
	/// links are first built.
	/// </summary>
	private int barlist_count = -1;

	/// <summary>
	/// カーソル設定
	/// </summary>
	private void SetFocus() {
		// defaultMoveIgnoreCond skips default movement for entries at index barlist_count or
		// later, which are the page arrows and the cancel button because GetFocusObjList puts the
		// bars first. With no bars, nothing is skipped.
		focusList = GetFocusObjList();
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(focusList.ToArray(), UIFocusableComponent.OperationMode.ITEMS_ONLY, this.gameObject);
		m_FocusCom.disableDefaultLRMove = true;
		m_FocusCom.SetCancelButtonChange(CancelButtonLabel.transform.parent.gameObject);
		m_FocusCom.defaultMoveIgnoreCond = (GameObject selObj) => {
			return (0 < barlist_count) && (barlist_count <= focusList.IndexOf(selObj));
		};
	}
	private void init_focus_items_link() {
		// Reads the first and last bar of the current page; with no bars only the old links are
		// cleared.
		barlist_count = barList.Count;
		m_FocusCom.ResetItemLinkElem();
		if(barList.Count == 0) {
			return;
		}
		var bar_head = barList[0].gameObject;
		var bar_tail = barList[barList.Count - 1].gameObject;

		// Each element gives one focus target its neighbours, tying the first and last bars of the
		// page to the cancel button and the page arrows.
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
			CancelButtonLabel.transform.parent.gameObject, m_LeftPageObj, bar_head, null, null
		));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
			bar_head, CancelButtonLabel.transform.parent.gameObject, null, null, null
		));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
			bar_tail, null, m_LeftPageObj, null, null
		));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
			m_LeftPageObj, bar_tail, CancelButtonLabel.transform.parent.gameObject, m_RightPageObj, null
		));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
			m_RightPageObj, bar_tail, CancelButtonLabel.transform.parent.gameObject, null, m_LeftPageObj
		));
	}

	/// <summary>
	/// 初期のフォーカスリスト
	/// </summary>
	private List<GameObject> GetFocusObjList() {
		// The order is bars first, then the left arrow, the right arrow and cancel; the ignore
		// condition in SetFocus relies on it.
		List<GameObject> fol_list = new List<GameObject>();

		foreach(var entry in barList) {
			fol_list.Add(entry.gameObject);
		}
		fol_list.Add(m_LeftPageObj);
		fol_list.Add(m_RightPageObj);
		fol_list.Add(CancelButtonLabel.transform.parent.gameObject);

		return fol_list;
	}

}
