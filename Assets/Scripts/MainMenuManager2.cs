/*
 * Runs the second main-menu layout: a default menu and a chat menu toggled through one storage
 * button, plus HUD icon positions scaled by the status bar. Awake wires the storage button click
 * and the open and close tween events of both menus. Start then fixes the initial state (chat
 * closed, default open) and hides everything through Visible. The storage button's on-state is
 * recomputed whenever either menu finishes a tween. Both back-key and pad-input handling give an
 * open submenu priority over everything else.
 */
using System.Collections;
using UnityEngine;


public class MainMenuManager2 : IMainMenuManager
{
#pragma warning disable 414
	[SerializeField]
	private DefaultMenuSelectUI m_default_menu;
	[SerializeField]
	private ChatMenuSelectUI m_chat_menu;
	[SerializeField]
	private RemarkTypeSelectUI m_remark_type_select_ui;
	[SerializeField]
	private CustomButton m_storage_button;
	[SerializeField]
	private MenuButton[] _menuButttons;
	[SerializeField]
	private MenuButton[] _fixedMenuButtons;

	[SerializeField]
	private GameObject[] focusObjects;

	[SerializeField]
	private UILabel shopButtonLabel;
	[SerializeField]
	private UILabel shopBoxButtonLabel;
	[SerializeField]
	private UILabel itemBagButtonLabel;
	[SerializeField]
	private UISprite _bagFullMarkIconSprite;
#pragma warning restore 414

	/// <summary>
	/// Menu that ClickStorageButton reopens; Start sets it to the default menu, and a click may
	/// retarget it to a menu whose CloseStart returned false.
	/// </summary>
	private TweenStoragePanel m_open_menu;

	/// <summary>
	/// チャットウィンドウ展開状態か.
	/// </summary>
	private bool m_visible = true;

	private MenuButton[] menuButtons { get { return _menuButttons; } }
	private MenuButton[] fixedMenuButtons { get { return _fixedMenuButtons; } }

	private UISprite bagFullMarkIconSprite { get { return _bagFullMarkIconSprite; } }

	public override GameObject exitButton { get; set; }

	/// <summary>
	/// チャットウィンドウ展開状態か.
	/// </summary>
	/// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
	public override bool Visible
	{
		get { return m_visible; }
		// Shows or hides both menus and the storage button together; Start calls this with false,
		// so the field's initial true only lasts until then.
		set
		{
			m_visible = value;

			if (value) {
				m_default_menu.Show();
				m_chat_menu.Show();
			} else {
				m_default_menu.Hide();
				m_chat_menu.Hide();
			}

			m_storage_button.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// アイテムストレージが一杯です表示マークの表示非表示.
	/// </summary>
	/// <value><c>true</c> if is inventory full inform mark disp; otherwise, <c>false</c>.</value>
	public override bool IsInventoryFullInformMarkDisp
	{
		get { return base.IsInventoryFullInformMarkDisp; }
		set
		{
			// The base class keeps the value and the bag-full sprite is switched to match, so the
			// getter never looks at the sprite.
			base.IsInventoryFullInformMarkDisp = value;
			this.bagFullMarkIconSprite.enabled = value;
		}
	}

	public override bool isEnablePadInputCheck
	{
		// Pad input is enabled only while neither menu has a submenu open; one open submenu in
		// either menu blocks it.
		get { return !this.m_default_menu.IsOpeningSubMenu() && !this.m_chat_menu.IsOpeningSubMenu();  }
	}

	/// <summary>
	/// エグジットボタンのローカル座標.
	/// </summary>
	/// <value>The exit button position.</value>
	private Vector3 exitButtonPos
	{
		get
		{
			Vector3 scale = UIManager.inst.mainUi.status_bar.transform.localScale;
			float base_height = GameSystemBase.UIRootHeight * 0.5f;
			// X sits 363 units right of the root's left edge, scaled by the status bar; Y blends
			// between the root's top edge and 286 by the vertical scale, so scale 1 gives 286, and
			// height 720 with scale 0.5 gives 360 - 74 * 0.5 = 323.
			return new Vector3(-GameSystemBase.UIRootWidth * 0.5f + 363.0f * scale.x, base_height - (base_height - 286.0f) * scale.y, -2.0f);
		}
	}

	/// <summary>
	/// タイマーアイコンのローカル座標.
	/// </summary>
	/// <value>The timer position.</value>
	public override Vector3 timerPos
	{
		// Unlike the scaled icon positions, this one sits at the root's left edge at a fixed
		// height of 193.
		get { return new Vector3(-GameSystemBase.UIRootWidth * 0.5f, 193.0f, 5.0f); }
	}

	/// <summary>
	/// 色カスタム機能アイコンのローカル座標.
	/// </summary>
	/// <value>The auto button position.</value>
	public override Vector3 autoButtonPos
	{
		get { return new Vector3(-GameSystemBase.UIRootWidth * 0.5f + 325.0f, 145.0f, 5.0f); }
	}

	/// <summary>
	/// タイムセール開催アイコンのローカル座標.
	/// </summary>
	/// <value>The pickup event list icon position.</value>
	public override Vector3 noticeSaleIconPos
	{
		get
		{
			Vector3 scale = UIManager.inst.mainUi.status_bar.transform.localScale;
			float base_height = GameSystemBase.UIRootHeight * 0.5f;
			float base_width = 430.0f;

			// The sale icon and the pickup event list icon share one row: when the pickup icon
			// exists this one shifts from 430 to 550, and pickupEventListIconPos makes the mirror
			// check.
			if (PickupEventListExec.Instance != null && PickupEventListExec.Instance.IsCraetedIcon())
			{
				base_width = 550.0f;
			}
		
			// Same vertical rule as exitButtonPos with 250 instead of 286; at scale 0.8 the
			// horizontal offset is 430 * 0.8 = 344, or 550 * 0.8 = 440.
			return new Vector3(-GameSystemBase.UIRootWidth * 0.5f + (base_width * scale.x), base_height - (base_height - 250.0f) * scale.y, -2.0f);
		}
	}

	/// <summary>
	/// ピックアップイベント一覧画面アイコンのローカル座標.
	/// </summary>
	/// <value>The pickup event list icon position.</value>
	public override Vector3 pickupEventListIconPos
	{
		get
		{
			Vector3 scale = UIManager.inst.mainUi.status_bar.transform.localScale;
			float base_height = GameSystemBase.UIRootHeight * 0.5f;
			float base_width = 430.0f;

			// Mirror of noticeSaleIconPos: this icon moves to 550 once the sale icon has been
			// created.
			if (SceneManager.noticeSaleExec.IsIconCreated())
			{
				base_width = 550.0f;
			}

			return new Vector3(-GameSystemBase.UIRootWidth * 0.5f + (base_width * scale.x), base_height - (base_height - 250.0f) * scale.y, -2.0f);
		}
	}

	protected override void Awake()
	{
		base.Awake();

		this.shopBoxButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Shop_eShopButton_CategoryWindowTitle);
		this.shopButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Shop_eShopButton);
		this.itemBagButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Inventory_eInventoryButton);

		// Set through the property so the bag-full sprite is disabled as well as the base flag
		// cleared.
		this.IsInventoryFullInformMarkDisp = false;

		{
			this.m_storage_button.SetPanelControl(this);
			// Clicking the storage button runs ClickStorageButton through an added
			// ActionCommandComponent.
			this.m_storage_button.gameObject.AddComponent<ActionCommandComponent>().action = this.ClickStorageButton;

			// Every open and close completion of either menu recomputes the storage button's
			// on-state, whichever menu moved.
			this.m_default_menu.OnFinishedOpen += this.OnFinishedMainMenuTween;
			this.m_default_menu.OnFinishedClose += this.OnFinishedMainMenuTween;
			this.m_chat_menu.OnFinishedOpen += this.OnFinishedMainMenuTween;
			this.m_chat_menu.OnFinishedClose += this.OnFinishedMainMenuTween;
		}
	}

	private void Start()
	{
		// The initial layout is set here (chat closed, default open and recorded as the menu to
		// reopen), and only then is everything hidden.
		this.m_chat_menu.Close();
		this.m_default_menu.Open();
		this.m_open_menu = this.m_default_menu;

		// デフォルト非表示.
		this.Visible = false;

		{
			// The null test sits in the loop condition, so an unassigned array skips the wiring;
			// each button asks GetEnable whether it may be used and calls CreateUIManager when
			// clicked.
			for (var i = 0; menuButtons != null && i < menuButtons.Length; ++i)
			{
				this.menuButtons[i].enableCheckFunc = this.GetEnable;
				this.menuButtons[i].onClickAction = this.CreateUIManager;
			}
		}
	}

	/// <summary>
	/// 特定ボタンが利用出来るか.
	/// </summary>
	/// <returns><c>true</c>, if enable was gotten, <c>false</c> otherwise.</returns>
	/// <param name="menuKind">Menu kind.</param>
	public override bool GetEnable(IMainMenuManager.UIManagerKind menuKind)
	{
		// A disabled MenuButton.Current vetoes every kind before the base rules are consulted.
		if (!MenuButton.Current.enabled) return false;
		return base.GetEnable(menuKind);
	}

	private void Update()
	{
		// Nothing is done without a player; while the player is dead, the default menu is asked to
		// close its submenu on every frame, not just once.
		if (PlayerController.inst == null) return;
		if (PlayerController.inst.isDead)
		{
			this.m_default_menu.CloseSubMenuStart();
			return;
		}
	}

	/// <summary>
	/// オブジェクト内の処理でボタンが押されたとき.
	/// </summary>
	/// <param name="component">Component.</param>
	public override void OnChildClick(GameObject component)
	{
		// Clicks are dropped while paused. A child named ExitButton, the name CreateExitButton
		// assigns, starts the room exit coroutine on this component; any other child runs its
		// ButtonCommandComponent if it has one.
		if (PauseFilter.isPause) return;

		var parent_name = component.name;

		if (parent_name == null) return;

		if (parent_name == "ExitButton")
		{
			this.StartCoroutine(CommonApi.ExitRoomTask());
			return;
		}
		var button = component.GetComponent<ButtonCommandComponent>();
		if (button != null) button.Execute();
	}

	/// <summary>
	/// 紡ぎイベント用フォーカスオブジェクト.
	/// </summary>
	/// <returns>The focus object.</returns>
	public override GameObject[] GetFocusObjects() { return this.focusObjects; }

	/// <summary>
	/// ストレージボタンが押された時.
	/// </summary>
	private void ClickStorageButton()
	{
		// is_close stays true only if both menus started closing, and then nothing opens. Each
		// menu whose CloseStart returns false becomes the open target; the chat check runs last,
		// so if both return false the default menu opens. Example: default returns true and chat
		// false, so the default menu opens.
		bool is_close = true;
		if (!this.m_default_menu.CloseStart())
		{
			this.m_open_menu = this.m_chat_menu;
			is_close = false;
		}
		if (!this.m_chat_menu.CloseStart())
		{
			this.m_open_menu = this.m_default_menu;
			is_close = false;
		}
		if (!is_close) this.m_open_menu.OpenStart();
	}

	/// <summary>
	/// メインメニュー全般のトゥイーン終了時.
	/// </summary>
	private void OnFinishedMainMenuTween()
	{
		// The button is on only when neither menu is opening.
		this.m_storage_button.is_on = !this.m_default_menu.is_opening && !this.m_chat_menu.is_opening;
	}

	/// <summary>
	/// 戻るキーで手動で閉じたとき.
	/// </summary>
	public override void OnBackKey()
	{
		// Checked in strict order, each step ending the handling: default submenu, chat submenu,
		// then the menu icon manager if it consumes the key; logout starts only when none of them
		// acts.
		if (!this.isBackKeyEnable) return;

		if (this.m_default_menu.IsOpeningSubMenu())
		{
			this.m_default_menu.CloseSubMenuStart();
			return;
		}
		if (this.m_chat_menu.IsOpeningSubMenu())
		{
			this.m_chat_menu.CloseSubMenuStart();
			return;
		}
		if (GameSystem.inst.uiManager.mainUi.menuIconManager.OnBackKey()) return;

		this.LogoutTask();
	}

	/// <summary>
	/// メインメニュー開閉コルーチン.
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	/// <returns>The open close exec.</returns>
	public override IEnumerator MainMenuOpenCloseExec(bool value)
	{
		// Yields a single frame and ends without opening or closing anything.
		yield return null;
	}

	/// <summary>
	/// 何れかのウィンドウが開いているか.
	/// </summary>
	/// <returns><c>true</c>, if window open was ised, <c>false</c> otherwise.</returns>
	public override bool IsWindowOpen()
	{
		// Always false in this layout, as is IsClosing.
		return false;
	}

	public override bool IsClosing()
	{
		return false;
	}

	/// <summary>
	/// ゲーム終了ボタンを生成する.
	/// </summary>
	/// <param name="dispText">若しfindTextがNullのとき表示する文字列を引継ぎ.</param>
	public override GameObject CreateExitButton(string dispText)
	{
		// The name is set so OnChildClick recognises this object as the exit button; the position
		// is computed once here, so later status bar scale changes do not move it.
		this.exitButton = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ExitButton");
		this.exitButton.name = "ExitButton";
		this.exitButton.transform.localPosition = this.exitButtonPos;
		return this.exitButton;
	}

	/// <summary>
	/// ゲーム終了ボタンを破棄する.
	/// </summary>
	public override void DestroyExitButton()
	{
		// Unity's object test is also false for an already destroyed object, so a second call does
		// nothing; the reference is cleared after the destroy request.
		if (this.exitButton)
		{
			Destroy(this.exitButton);
			this.exitButton = null;
		}
	}

	public override void CheckFixedMenuEnabled()
	{
		// Each fixed button re-evaluates its enabled state; an unassigned array is skipped.
		if (this.fixedMenuButtons != null)
		{
			for (var i = 0; i < this.fixedMenuButtons.Length; ++i)
			{
				this.fixedMenuButtons[i].UpdateEnabled();
			}
		}
	}
}
