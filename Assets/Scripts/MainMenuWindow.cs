/*
 * Drives a slide-in main menu panel. Awake localizes the button labels, narrows the panel to the
 * UI root width and hides the shop button when configured to. It then calls Init, which picks a
 * button mode from the server type and deactivates the object, and SetFocus, which builds a grid
 * for key navigation. ToggleExec slides the panel open or shut with a position tween. Clicks reach
 * OnChildClick, which routes by child object name to OnClickTask; that either toggles the shared
 * SubMenuWindow or asks the manager to create another UI. m_ButtonSprites is indexed by
 * MainMenuKind values, and Init and ToggleExec share the open, opening and cancel flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メインメニューウィンドウ.
/// </summary>
public class MainMenuWindow : UiPanelControl
{
	/// <summary>
	/// Each button label sits under its button object: the code always reaches the button's
	/// Collider through the label's transform.parent.
	/// </summary>
	[SerializeField]
	private UILabel m_Button1Label;
	[SerializeField]
	private UILabel m_Button2Label;
	[SerializeField]
	private UILabel m_Button3Label;
	[SerializeField]
	private UILabel m_Button4Label;
	[SerializeField]
	private UILabel m_Button5Label;
	[SerializeField]
	private UILabel m_AcShopButtonLabel;
	[SerializeField]
	private UILabel m_ShopMailBoxButtonLabel;
	[SerializeField]
	private UILabel m_StatusEffectButtonLabel;
	[SerializeField]
	private UILabel m_ManagementMailButtonLabel;
	[SerializeField]
	private UILabel m_UpdateInformationButtonLabel;
	/// <summary>
	/// Unlike the other buttons, the shop is referenced as its own GameObject and goes into the
	/// focus list directly rather than through a label's parent.
	/// </summary>
	[SerializeField]
	private GameObject m_AcShopButtonObject;
	/// <summary>
	/// Indexed by (int)MainMenuKind: ColorChange highlights slot i only when i equals the kind, and
	/// ButtonCollEnabledChange skips the JOURNAL slot.
	/// </summary>
	[SerializeField]
	private UISlicedSprite[] m_ButtonSprites;
	/// <summary>
	/// Slides the menu in and out. Its "to" position is computed in Awake from the background
	/// width, and ToggleExec waits on its onFinished callback.
	/// </summary>
	[SerializeField]
	private TweenPosition m_TweenPos;
	/// <summary>
	/// Its x scale is treated as the background width when fitting the panel to the screen and
	/// placing the tween target.
	/// </summary>
	[SerializeField]
	private Transform m_BackSpliteTr;
	[SerializeField]
	private SubMenuWindow m_SubMenuWindow;
	[SerializeField]
	private UISprite m_InformMark;

	/// <summary>
	/// Replaced in SetFocus by the component it creates; ToggleExec re-registers the button list on
	/// it each time the menu opens.
	/// </summary>
	public UIFocusableComponent m_FocusCom;

	/// <summary>
	/// 選ばれた際のボタン色.
	/// </summary>
	private readonly Color32 SELECT_BUTTON_COLOR = new Color32(84, 255, 0, byte.MaxValue);

	/// <summary>オープン中か</summary>
	private bool m_isOpening = false;

	/// <summary>開かれているか</summary>
	private bool m_isOpenFlag = false;

	/// <summary>キャンセルボタンで閉じるか</summary>
	private bool m_isCancelFrag = false;

	/// <summary>ボタン名とボタン番号の対応表</summary>
	private static Dictionary<string, int> s_ButtonLabelTable;

	/// <summary>
	/// メインメニューマネージャを取得/設定.
	/// </summary>
	public MainMenuManager manager
	{
		// Assigned from outside. OnChildClick, the cancel-key action and ToggleExec all
		// dereference it, so it must be set before the menu is clicked or opened.
		get;
		set;
	}

	/// <summary>
	/// メインメニューが開かれているか.
	/// </summary>
	public bool IsOpenFlag { get { return m_isOpenFlag; } }

	/// <summary>
	/// キャンセルで閉じるか.
	/// </summary>
	public bool IsCancelFrag { set { m_isCancelFrag = value; } }

	/// <summary>
	/// 更新情報Button情報マークの表示設定.
	/// </summary>
	public bool SetInformMarkEnable { set { (m_InformMark as Behaviour).enabled = (value && m_isOpenFlag && m_SubMenuWindow.MenuKind!=MainMenuKind.ITEM); } }

	/// <summary>
	/// 起動時処理.
	/// </summary>
	protected override void Awake()
	{
		// 親クラス実行.
		base.Awake();

		// Find followed by .gameObject throws if this child is absent, so the prefab must contain
		// it.
		GameObject buttonObject = this.transform.Find("Panel(Load3)").gameObject;

		AddRedirectComponentToChild(buttonObject);
		// Copy of the background scale taken before any shrinking, so the check below compares the
		// unscaled width.
		Vector3 localSize = this.m_BackSpliteTr.localScale;

		// ビューポート幅を大きくするとスクリーン外側がタッチ判定を受けてしまうのでスクロールビュー外にはみ出さない幅を取得.
		// オブジェクト幅が基準幅を超えていたら縮小する.
		if (localSize.x > GameSystemBase.UIRootWidth)
		{
			// Example: with a UI root width of 1280 and a background x scale of 1600, the factor
			// is 0.8. The whole panel is scaled by 0.8, and the tween target x becomes 1600 × 0.8
			// = 1280.
			float fScaleWidth = GameSystemBase.UIRootWidth / this.m_BackSpliteTr.localScale.x;
			this.transform.localScale = new Vector3(fScaleWidth, 1.0f, 1.0f);
		}

		// Texts come from StringTable, so localization is fixed at Awake and is not refreshed
		// later.
		m_Button1Label.text = StringTable.GetStringTable(StringTable.MAINMENU_CHARACTER);
		m_Button2Label.text = StringTable.GetStringTable(StringTable.MAINMENU_ITEM);
		m_Button3Label.text = StringTable.GetStringTable(StringTable.MAINMENU_COMMUNITY);
		m_Button4Label.text = StringTable.GetStringTable(StringTable.MAINMENU_JOURNAL);
		m_Button5Label.text = StringTable.GetStringTable(StringTable.MAINMENU_OPTION);
		m_AcShopButtonLabel.text = StringTable.GetStringTable(StringTable.MAINMENU_SHOP);
		m_ShopMailBoxButtonLabel.text = StringTable.GetStringTable(StringTable.MAINMENU_SHOP_MAIL_BOX);
		m_StatusEffectButtonLabel.text = StringTable.GetStringTable(StringTable.STATUS_EFFECT);
		m_ManagementMailButtonLabel.text = StringTable.GetStringTable(StringTable.MANAGEMENT_MAIL);
		m_UpdateInformationButtonLabel.text = StringTable.GetStringTable(StringTable.UPDATE_INFORMATION);

		// アニメーションの座標を調整.
		this.m_TweenPos.to = new Vector3((this.m_BackSpliteTr.localScale.x * this.transform.localScale.x), -84.0f, -1.0f);

		// Either the platform setting or the AcShopManager flag hides the shop button. Only the
		// object is deactivated; it stays in the focus list and link table.
		if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
		{
			if(m_AcShopButtonObject != null)
			{
				m_AcShopButtonObject.SetActive(false);
			}
		}

		//全ての更新情報アイコンを非表示にする
		m_InformMark.enabled = false;

		// Init runs before SetFocus and deactivates the object, so the menu starts closed;
		// execution still continues into SetFocus in this same call.
		Init();
		SetFocus();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		// Checked in priority order: the fixed-shortcut field wins over a WvW server, which wins
		// over a sport server. Only the last branch re-enables colliders, so buttons disabled by
		// an earlier mode stay disabled until Init reaches the else branch.
		if (NetManager.inst != null && SceneManager.isFixedShortcutField)
		{
			FixedShortcutMode();
		}
		else if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo))
		{
			WvsWMode();
		}
		else if (GameConstants.IsSportServer(ServerInfo.currentServerInfo.serverGroupNo))
		{
			SportMode();
		}
		else
		{
			MainButtonAllEnable();
		}

		// If the menu was open, the tween is reset and the flag cleared so the state agrees with
		// the object being deactivated below.
		if (m_isOpenFlag)
		{
			// メニュー移動
			m_TweenPos.Reset(false);
			// 開いているフラグ
			m_isOpenFlag = false;
		}

		// キャンセルボタンで戻るフラグ
		m_isCancelFrag = m_isOpening;

		// The panel stays hidden until ToggleExec(true) reactivates it.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 遅延更新処理.
	/// </summary>
	protected override void LateUpdate()
	{
	}

	/// <summary>
	/// メインメニューのボタン全てクリック可能
	/// </summary>
	private void MainButtonAllEnable()
	{
		// Each button label turns white and its parent collider is enabled.
		m_Button1Label.color = Color.white;
		m_Button1Label.transform.parent.GetComponent<Collider>().enabled = true;
		m_Button2Label.color = Color.white;
		m_Button2Label.transform.parent.GetComponent<Collider>().enabled = true;
		m_Button3Label.color = Color.white;
		m_Button3Label.transform.parent.GetComponent<Collider>().enabled = true;
		m_Button4Label.color = Color.white;
		m_Button4Label.transform.parent.GetComponent<Collider>().enabled = true;
		m_Button5Label.color = Color.white;
		m_Button5Label.transform.parent.GetComponent<Collider>().enabled = true;
		// The shop label is yellow rather than white, so it stands out even when every button is
		// enabled.
		m_AcShopButtonLabel.color = Color.yellow;
		m_AcShopButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;
		m_ShopMailBoxButtonLabel.color = Color.white;
		m_ShopMailBoxButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;
		m_StatusEffectButtonLabel.color = Color.white;
		m_StatusEffectButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;
		m_ManagementMailButtonLabel.color = Color.white;
		m_ManagementMailButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;
		m_UpdateInformationButtonLabel.color = Color.white;
		m_UpdateInformationButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;
		// Clears any sprite highlight, because the sub-menu choice no longer holds after a mode
		// change.
		ColorChange(MainMenuKind.NON);
	}

	/// <summary>
	/// 固定ショートカットモード
	/// </summary>
	private void FixedShortcutMode()
	{
		// Only the first two buttons are grayed, and their colliders stay on. Their clicks are
		// instead ignored by cases 0 and 1 in OnClickTask while SceneManager.isFixedShortcutField
		// is set.
		ColorChange(MainMenuKind.NON);

		List<UILabel> labelList = new List<UILabel>();
		labelList.Add(m_Button1Label);
		labelList.Add(m_Button2Label);

		for (int i = 0; i < labelList.Count; i++)
		{
			UILabel label = labelList[i];
			GameObject button = label.transform.parent.gameObject;
			label.color = Color.gray;
		}

		labelList.Clear();
	}

	/// <summary>
	/// 野戦ｍｏｄｅ（管理メールとショップメールボックス、スポーツボタンが押せない）
	/// </summary>
	private void WvsWMode()
	{
		// Repeats Init's server check, so calling this on another server group changes nothing.
		if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo))
		{
			ColorChange(MainMenuKind.NON);

			List<UILabel> labelList = new List<UILabel>();
			// Shop mail box, Button4 (journal, by MainMenuKind order) and management mail are
			// grayed and their colliders disabled.
			labelList.Add(m_ShopMailBoxButtonLabel);
			labelList.Add(m_Button4Label);
			labelList.Add(m_ManagementMailButtonLabel);

			for (int i = 0; i < labelList.Count; i++)
			{
				UILabel label = labelList[i];
				GameObject button = label.transform.parent.gameObject;
				label.color = Color.gray;
				button.GetComponent<Collider>().enabled = false;
			}

			labelList.Clear();
		}
	}

	/// <summary>
	/// スポーツｍｏｄｅ（管理メールとアクセサリーショップ、ショップメールボックス、スポーツボタンが押せない）
	/// </summary>
	private void SportMode()
	{
		// Repeats Init's sport-server check, so calling this on another server group changes
		// nothing.
		if (GameConstants.IsSportServer(ServerInfo.currentServerInfo.serverGroupNo))
		{
			ColorChange(MainMenuKind.NON);

			List<UILabel> labelList = new List<UILabel>();
			// The same set as the WvW mode plus the shop button, all grayed with their colliders
			// disabled.
			labelList.Add(m_AcShopButtonLabel);
			labelList.Add(m_ShopMailBoxButtonLabel);
			labelList.Add(m_Button4Label);
			labelList.Add(m_ManagementMailButtonLabel);

			for (int i = 0; i < labelList.Count; i++)
			{
				UILabel label = labelList[i];
				GameObject button = label.transform.parent.gameObject;
				label.color = Color.gray;
				button.GetComponent<Collider>().enabled = false;
			}

			labelList.Clear();
		}
	}

	/// <summary>
	/// 色変更
	/// </summary>
	public void ColorChange(MainMenuKind in_kind)
	{
		// Example: ColorChange(MainMenuKind.ITEM) colors slot 1 with SELECT_BUTTON_COLOR and every
		// other slot white.
		for (int i = 0; i < m_ButtonSprites.Length; i++)
		{
			if (i == (int)in_kind)
				m_ButtonSprites[i].color = SELECT_BUTTON_COLOR;
			else
				m_ButtonSprites[i].color = Color.white;
		}
	}

	/// <summary>
	/// プレイヤー情報ウィンドウの開閉実行.
	/// </summary>
	/// <param name="toggle">トグルフラグ.</param>
	public IEnumerator ToggleExec(bool toggle)
	{
		// Stays null until the tween's finish callback stores the finished tweener; the loop below
		// polls it.
		UITweener tween = null;

		// When the requested state already holds, no animation runs, but the flag, focus and
		// cancel handling below still apply.
		if (toggle != this.m_isOpenFlag)
		{
			//着脱不可対策
			this.m_isOpening = true;

			if (toggle)
			{
				// Activated before Toggle so the tween can play while opening; a close keeps the
				// object active until its animation ends.
				gameObject.SetActive(true);
			}

			m_TweenPos.onFinished = delegate (UITweener t) { tween = t; };
			// Colliders stay off during the slide so a click cannot start another toggle
			// mid-animation.
			ButtonCollEnabledChange(false);
			m_TweenPos.Toggle();

			// Finishedのラムダがメインスレッドから実行されないため.
			while (tween == null)
			{
				// Yields one frame per check until the finish callback has fired.
				yield return 0;
			}

			// Cleared so later toggles do not write into this finished coroutine's captured local.
			m_TweenPos.onFinished = null;
			ButtonCollEnabledChange(true);

			if (!toggle)
			{
				gameObject.SetActive(false);
			}
		}
		this.m_isOpenFlag = toggle;

		// 開いていたらフォーカス制御に含める.
		if (toggle == true)
		{
			// The button list is rebuilt and focus requested on every open, so focus lands on the
			// menu after it slides in.
			m_FocusCom.SetParts(GetFocusObjList(), true);
			UIFocusManager.RequestFocus(m_FocusCom);
			// On open, the mark follows the manager's inventory-full flag.
			this.m_InformMark.enabled = manager.IsInventoryFullInformMarkDisp;
		}
		//着脱不可対策
		this.m_isOpening = false;

		// Set when the cancel button is to close the menu, or by Init when it ran during a toggle;
		// this drops any sub-menu highlight once.
		if (this.m_isCancelFrag)
		{
			this.m_isCancelFrag = false;
			this.ColorChange(MainMenuKind.NON);
		}

		yield return null;
	}

	/// <summary>
	/// 操作ボタンのコリジョンのオンオフ切り替え
	/// </summary>
	public void ButtonCollEnabledChange(bool in_enabled)
	{
		// Slot JOURNAL (3) is never touched, so that button's collider keeps whatever state the
		// server mode gave it.
		for (int i = 0; i < m_ButtonSprites.Length; i++)
		{
			if (i != (int)MainMenuKind.JOURNAL)
			{
				m_ButtonSprites[i].transform.parent.GetComponent<Collider>().enabled = in_enabled;
			}
		}
	}

	/// <summary>
	/// 子UIが選択された際に呼ばれます
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		// Clicks are dropped while the manager is closing; each accepted click starts its own
		// OnClickTask.
		if (this.manager.IsClosing())
		{
			return;
		}

		StartCoroutine(this.OnClickTask(component));
	}

	/// <summary>
	/// クリック時のタスク.
	/// </summary>
	private IEnumerator OnClickTask(GameObject component)
	{
		// Sets the sub menu's back-reference on every click.
		this.m_SubMenuWindow.MainMenu = this;

		string componentName = component.name;

		// Built lazily once and shared across instances through the static field. Keys are clicked
		// object names and values are the case numbers below; 0–4 match the MainMenuKind values.
		if (s_ButtonLabelTable == null)
		{
			var labelList = new Dictionary<string, int>(10)
			{
				{ "ButtonLabel1", 0 },
				{ "ButtonLabel2", 1 },
				{ "ButtonLabel3", 2 },
				{ "ButtonLabel4", 3 },
				{ "ButtonLabel5", 4 },
				{ "ButtonMailLabel", 5 },
				{ "ButtonShopMailBoxLabel", 6 },
				{ "ButtonStatusEffectLabel", 7 },
				{ "ButtonManagementMailLabel",8 },
				{ "ButtonUpdateInformationLabel",9 },
			};
			s_ButtonLabelTable = labelList;
		}

		int buttonIndex;
		// A null name or a name not in the table is ignored.
		if (componentName != null && s_ButtonLabelTable.TryGetValue(componentName, out buttonIndex))
		{
			switch (buttonIndex)
			{
				// Cases 0–4 follow the same pattern. Clicking the kind already shown closes the
				// sub menu and resets its highlight; otherwise the kind is set, highlighted and
				// opened.
				case 0:
					if (SceneManager.isFixedShortcutField)
						break;

					if (m_SubMenuWindow.MenuKind == MainMenuKind.CHARACTER)
					{
						ButtonCollEnabledChange(false);
						// Yielding the IEnumerator makes this coroutine wait until the sub menu's
						// ToggleExec finishes before colliders return.
						yield return m_SubMenuWindow.ToggleExec(false);
						ButtonCollEnabledChange(true);
						ColorChange(MainMenuKind.NON);
						m_SubMenuWindow.SubMenuSet(MainMenuKind.NON);
						//全ての更新情報アイコンを非表示にする
						m_InformMark.enabled = false;
						break;
					}

					m_SubMenuWindow.SubMenuSet(MainMenuKind.CHARACTER);
					ColorChange(MainMenuKind.CHARACTER);
					ButtonCollEnabledChange(false);
					yield return m_SubMenuWindow.ToggleExec(true);
					ButtonCollEnabledChange(true);
					break;
				case 1:
					if (SceneManager.isFixedShortcutField)
						break;

					if (m_SubMenuWindow.MenuKind == MainMenuKind.ITEM)
					{
						ButtonCollEnabledChange(false);
						yield return m_SubMenuWindow.ToggleExec(false);
						ButtonCollEnabledChange(true);
						ColorChange(MainMenuKind.NON);
						m_SubMenuWindow.SubMenuSet(MainMenuKind.NON);
						//全ての更新情報アイコンを非表示にする
						m_InformMark.enabled = false;
						break;
					}

					m_SubMenuWindow.SubMenuSet(MainMenuKind.ITEM);
					ColorChange(MainMenuKind.ITEM);
					ButtonCollEnabledChange(false);
					yield return m_SubMenuWindow.ToggleExec(true);
					ButtonCollEnabledChange(true);
					// Only the ITEM open path refreshes the mark from the manager's inventory-full
					// flag after the sub menu finishes opening.
					this.m_InformMark.enabled = manager.IsInventoryFullInformMarkDisp;
					break;
				case 2:
					if (m_SubMenuWindow.MenuKind == MainMenuKind.COMMUNITY)
					{
						ButtonCollEnabledChange(false);
						yield return m_SubMenuWindow.ToggleExec(false);
						ButtonCollEnabledChange(true);
						ColorChange(MainMenuKind.NON);
						m_SubMenuWindow.SubMenuSet(MainMenuKind.NON);
						//全ての更新情報アイコンを非表示にする
						m_InformMark.enabled = false;
						break;
					}

					m_SubMenuWindow.SubMenuSet(MainMenuKind.COMMUNITY);
					ButtonCollEnabledChange(false);
					yield return m_SubMenuWindow.ToggleExec(true);
					ButtonCollEnabledChange(true);
					// Here the highlight is applied only after the open animation finishes,
					// whereas the other kinds highlight before opening.
					ColorChange(MainMenuKind.COMMUNITY);
					break;
				case 3:
					if (m_SubMenuWindow.MenuKind == MainMenuKind.JOURNAL)
					{
						ButtonCollEnabledChange(false);
						yield return m_SubMenuWindow.ToggleExec(false);
						ButtonCollEnabledChange(true);
						ColorChange(MainMenuKind.NON);
						m_SubMenuWindow.SubMenuSet(MainMenuKind.NON);
						//全ての更新情報アイコンを非表示にする
						m_InformMark.enabled = false;
						break;
					}

					m_SubMenuWindow.SubMenuSet(MainMenuKind.JOURNAL);
					ColorChange(MainMenuKind.JOURNAL);
					ButtonCollEnabledChange(false);
					yield return m_SubMenuWindow.ToggleExec(true);
					ButtonCollEnabledChange(true);
					break;
				case 4:
					if (m_SubMenuWindow.MenuKind == MainMenuKind.OPTION)
					{
						ButtonCollEnabledChange(false);
						yield return m_SubMenuWindow.ToggleExec(false);
						ButtonCollEnabledChange(true);
						ColorChange(MainMenuKind.NON);
						m_SubMenuWindow.SubMenuSet(MainMenuKind.NON);
						//全ての更新情報アイコンを非表示にする
						m_InformMark.enabled = false;
						break;
					}

					m_SubMenuWindow.SubMenuSet(MainMenuKind.OPTION);
					ColorChange(MainMenuKind.OPTION);
					ButtonCollEnabledChange(false);
					yield return m_SubMenuWindow.ToggleExec(true);
					ButtonCollEnabledChange(true);
					break;
				case 5:
					// Cases 5–9 do not use the sub menu; they hand off to the manager with the
					// matching UIManagerKind.
					manager.CreateUIManager(IMainMenuManager.UIManagerKind.WEB_SHOP);
					break;
				case 6:
					manager.CreateUIManager(IMainMenuManager.UIManagerKind.SHOP_MAIL_BOX);
					break;
				case 7:
					manager.CreateUIManager(IMainMenuManager.UIManagerKind.STATUS_EFFECT);
					break;
				case 8:
					manager.CreateUIManager(IMainMenuManager.UIManagerKind.MANAGEMENT_MAIL);
					break;
				case 9:
					manager.CreateUIManager(IMainMenuManager.UIManagerKind.INFORMATION);
					break;
			}
		}
	}

	/////////////////////////////////////////////////////////////////////////////////////////////
	//	フォーカス
	/////////////////////////////////////////////////////////////////////////////////////////////
#region フォーカス

	/// <summary>
	/// フォーカス
	/// </summary>
	private void SetFocus()
	{
		// Built from the same ten objects as GetFocusObjList. disableDefaultMove is set so
		// movement follows the explicit links below instead of the grid.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.TWO_DIMENSIONAL_GRID, this.gameObject);
		m_FocusCom.disableDefaultMove = true;

		// The cancel key closes the whole main menu through the manager's open/close coroutine.
		m_FocusCom.onCancelKeyAction = () => { this.manager.StartCoroutine(this.manager.MainMenuOpenCloseExec(false)); };

		// The five main buttons form a loop: the fourth argument goes 1→2→3→4→5→1 and the fifth
		// argument reverses it. Each main button is paired through the second argument with the
		// side button on its row; the third argument is null.
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_Button1Label.transform.parent.gameObject, m_AcShopButtonObject, null, m_Button2Label.transform.parent.gameObject, m_Button5Label.transform.parent.gameObject));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_Button2Label.transform.parent.gameObject, m_ShopMailBoxButtonLabel.transform.parent.gameObject, null, m_Button3Label.transform.parent.gameObject, m_Button1Label.transform.parent.gameObject));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_Button3Label.transform.parent.gameObject, m_StatusEffectButtonLabel.transform.parent.gameObject, null, m_Button4Label.transform.parent.gameObject, m_Button2Label.transform.parent.gameObject));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_Button4Label.transform.parent.gameObject, m_ManagementMailButtonLabel.transform.parent.gameObject, null, m_Button5Label.transform.parent.gameObject, m_Button3Label.transform.parent.gameObject));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_Button5Label.transform.parent.gameObject, m_UpdateInformationButtonLabel.transform.parent.gameObject, null, m_Button1Label.transform.parent.gameObject, m_Button4Label.transform.parent.gameObject));
		// The side column loops through the fourth argument (shop→shop mail box→status
		// effect→management mail→update information→shop) and reverses through the fifth. The
		// third argument points back to the row's main button.
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_ManagementMailButtonLabel.transform.parent.gameObject, null, m_Button4Label.transform.parent.gameObject, m_UpdateInformationButtonLabel.transform.parent.gameObject, m_StatusEffectButtonLabel.transform.parent.gameObject));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_ShopMailBoxButtonLabel.transform.parent.gameObject, null, m_Button2Label.transform.parent.gameObject, m_StatusEffectButtonLabel.transform.parent.gameObject, m_AcShopButtonObject));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_StatusEffectButtonLabel.transform.parent.gameObject, null, m_Button3Label.transform.parent.gameObject, m_ManagementMailButtonLabel.transform.parent.gameObject, m_ShopMailBoxButtonLabel.transform.parent.gameObject));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_UpdateInformationButtonLabel.transform.parent.gameObject, null, m_Button5Label.transform.parent.gameObject, m_AcShopButtonObject, m_ManagementMailButtonLabel.transform.parent.gameObject));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_AcShopButtonObject, null, m_Button1Label.transform.parent.gameObject, m_ShopMailBoxButtonLabel.transform.parent.gameObject, m_UpdateInformationButtonLabel.transform.parent.gameObject));
	}

	/// <summary>
	/// FocusListに追加するオブジェクトのリストを作る
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		// A new list on each call, in the same order as the indices of s_ButtonLabelTable; it
		// includes the shop object even when Awake hid it.
		List<GameObject> objList = new List<GameObject>();
		objList.Add(m_Button1Label.transform.parent.gameObject);
		objList.Add(m_Button2Label.transform.parent.gameObject);
		objList.Add(m_Button3Label.transform.parent.gameObject);
		objList.Add(m_Button4Label.transform.parent.gameObject);
		objList.Add(m_Button5Label.transform.parent.gameObject);
		objList.Add(m_AcShopButtonObject);
		objList.Add(m_ShopMailBoxButtonLabel.transform.parent.gameObject);
		objList.Add(m_StatusEffectButtonLabel.transform.parent.gameObject);
		objList.Add(m_ManagementMailButtonLabel.transform.parent.gameObject);
		objList.Add(m_UpdateInformationButtonLabel.transform.parent.gameObject);

		return objList;
	}
#endregion 
	/////////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// メインメニューのボタンネーム
	/// </summary>
	public enum MainMenuKind : byte
	{
		/// <summary>
		/// Values double as indices into m_ButtonSprites and as case numbers 0–4 in OnClickTask, so
		/// reordering them changes which sprite and which click they match.
		/// </summary>
		CHARACTER = 0,
		ITEM = 1,
		COMMUNITY = 2,
		JOURNAL = 3,
		OPTION = 4,

		/// <summary>
		/// Used as "nothing selected" by ColorChange and SubMenuSet.
		/// </summary>
		NON = 5,
	};
}
