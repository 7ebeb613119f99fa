/*
 * Drives a five-button submenu panel that slides in beside the main menu and opens a different set
 * of screens for each main-menu category. SubMenuSet labels the buttons for a category, greys out
 * and disables the collider of each button the manager reports as unavailable, records the
 * category, and hands arrow-key focus to the panel. ToggleExec plays the position tween to open or
 * close the panel. A toggle counter lets a newer toggle supersede one still waiting on its tween.
 * A click or a focused press maps the stored category and the button index through GetKind to a
 * screen kind, which the main menu manager is asked to create. Cancel closes the panel through a
 * coroutine run on the main menu window.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// サブメニューウィンドウ
/// </summary>
public partial class SubMenuWindow : UiPanelControl
{
	public MainMenuManager mainMenuManager { get; set; }

	/// <summary>
	/// Index of a button within the panel; GetKind pairs it with the current category to pick the
	/// screen that button opens.
	/// </summary>
	public enum ButtonNumber
	{
		BUTTON1,
		BUTTON2,
		BUTTON3,
		BUTTON4,
		BUTTON5,
	}

	[SerializeField]
	private UILabel		m_Button1Label;
	[SerializeField]
	private UILabel		m_Button2Label;
	[SerializeField]
	private UILabel		m_Button3Label;
	[SerializeField]
	private UILabel		m_Button4Label;
	[SerializeField]
	private UILabel		m_Button5Label;

	/// <summary>
	/// Buttons 3 to 5 can be inactive, so SubMenuSet reactivates them before relabelling.
	/// </summary>
	[SerializeField]
	private GameObject	m_Button3Obj;
	[SerializeField]
	private GameObject	m_Button4Obj;
	[SerializeField]
	private GameObject	m_Button5Obj;
	[SerializeField]
	private TweenPosition	m_TweenPos	= null;
	[SerializeField]
	private Transform	m_BackSpliteTr;
	[SerializeField]
	private UISprite	m_InformMark;		//通知マーク

	/// <summary>
	/// Category whose labels and targets are currently shown; NON means no submenu is selected, and
	/// ClickExec resolves every click against this value.
	/// </summary>
	private MainMenuWindow.MainMenuKind	m_MenuKind		= MainMenuWindow.MainMenuKind.NON;
	/// <summary>
	/// True from the moment a toggle to open starts until a toggle to close starts; ToggleExec
	/// compares against it to skip repeated requests.
	/// </summary>
	private bool						m_isOpenFlag	= false;
	/// <summary>
	/// True only while an opening slide is still playing, so callers can tell a settled panel from
	/// one mid-animation.
	/// </summary>
	private bool						m_IsOpening		= false;
	/// <summary>
	/// Incremented by each effective ToggleExec call; a running toggle keeps its own copy and stops
	/// early once the counter has moved on.
	/// </summary>
	private int							m_ToggleCount	= 0;
	private UIFocusableComponent m_FocusCom;

	#region PROPERTY
	public MainMenuWindow.MainMenuKind	MenuKind			{ get {return m_MenuKind;}}
	public bool							IsOpenFlag			{ get {return m_isOpenFlag;}}
	public bool							IsOpening			{ get {return m_IsOpening;}}
	public MainMenuWindow				MainMenu			{ get; set;}
	public UIFocusableComponent			FocusCom			{ get { return m_FocusCom; } }

	public bool SetInformMarkEnable
	{
		// The mark only shows when all three hold: the caller asks for it, the panel is open and
		// the ITEM category is shown, so a request while closed or on another category hides it.
		set{ m_InformMark.enabled = value && m_isOpenFlag && m_MenuKind == MainMenuWindow.MainMenuKind.ITEM;}
	}
	#endregion

	/// <summary>
	/// @Override
	/// 起動時処理.
	/// </summary>
	protected override void Awake() {
		base.Awake();

		// Shrinks the panel horizontally when the background is wider than the UI root. For
		// example, a background scale of 1600 against a root width of 1280 gives 0.8, so the panel
		// scale becomes (0.8, 1, 1).
		float posX = 0f;
		if( m_BackSpliteTr.localScale.x > GameSystemBase.UIRootWidth){
			posX = GameSystemBase.UIRootWidth / m_BackSpliteTr.localScale.x;
			transform.localScale = new Vector3( posX, 1, 1 );
		}

		// The slide target x is the background width after scaling, 1600 × 0.8 = 1280 in the
		// example above, so the open position follows the scale just chosen; this must run after
		// the scale change.
		m_TweenPos.to = new Vector3( m_BackSpliteTr.localScale.x * base.transform.localScale.x , -188 ,0 );
		// Init deactivates the panel, and SetFocus then builds the focus component for the five
		// buttons, which SubMenuSet later reuses through m_FocusCom.
		Init();
		SetFocus();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		m_MenuKind							= MainMenuWindow.MainMenuKind.NON;
		m_IsOpening							= false;
		// The tween is only rewound when the panel was open, so a closed panel's tween state is
		// left as is.
		if( m_isOpenFlag )
		{
			this.m_TweenPos.Reset( false );
			m_isOpenFlag					= false;
		}
		this.gameObject.SetActive( false );
	}

	/// <summary>
	/// @Override
	/// フレーム後処理.
	/// </summary>
	protected override void LateUpdate() {
	}

	/// <summary>
	/// サブメニュー 絵柄セット
	/// </summary>
	public void SubMenuSet( MainMenuWindow.MainMenuKind in_kind )
	{
		// Buttons 3 to 5 are made active before the enable check and labels, so every category
		// starts with all five visible.
		if( m_Button3Obj.activeInHierarchy == false )
		{
			m_Button3Obj.SetActive( true );
		}

		if( m_Button4Obj.activeInHierarchy == false )
		{
			m_Button4Obj.SetActive( true );
		}

		if( m_Button5Obj.activeInHierarchy == false )
		{
			m_Button5Obj.SetActive( true );
		}

		// 押せるボタンの判定
		this.SubButtonAllCheckEnable( in_kind );

		// Each category sets all five labels from the string table. NON and any other value fall
		// to default, which leaves the previous labels in place. Only ITEM can show the notify
		// mark, taking it from the manager's inventory-full flag.
		switch( in_kind )
		{
		case MainMenuWindow.MainMenuKind.CHARACTER:
			m_Button1Label.text = StringTable.GetStringTable( (StringTable.TableData)51 );
			m_Button2Label.text = StringTable.GetStringTable( (StringTable.TableData)52 );
			m_Button3Label.text = StringTable.GetStringTable( (StringTable.TableData)53 );
			m_Button4Label.text = StringTable.GetStringTable( (StringTable.TableData)54 );
			m_Button5Label.text = StringTable.GetStringTable( (StringTable.TableData)55 );
			m_InformMark.enabled = false;
			break;
		case MainMenuWindow.MainMenuKind.ITEM:
			m_Button1Label.text = StringTable.GetStringTable( (StringTable.TableData)56 );
			m_Button2Label.text = StringTable.GetStringTable( (StringTable.TableData)57 );
			m_Button3Label.text = StringTable.GetStringTable( (StringTable.TableData)58 );
			m_Button4Label.text = StringTable.GetStringTable( (StringTable.TableData)63 );
			m_Button5Label.text = StringTable.GetStringTable( (StringTable.TableData)59 );
			m_InformMark.enabled = mainMenuManager.IsInventoryFullInformMarkDisp;
			break;
		case MainMenuWindow.MainMenuKind.COMMUNITY:
			m_Button1Label.text = StringTable.GetStringTable( (StringTable.TableData)60 );
			m_Button2Label.text = StringTable.GetStringTable( (StringTable.TableData)61 );
			m_Button3Label.text = StringTable.GetStringTable( (StringTable.TableData)62 );
			m_Button4Label.text = StringTable.GetStringTable( (StringTable.TableData)64 );
			m_Button5Label.text = StringTable.GetStringTable( (StringTable.TableData)68 );
			m_InformMark.enabled = false;
			break;
		case MainMenuWindow.MainMenuKind.OPTION:
			m_Button1Label.text = StringTable.GetStringTable( (StringTable.TableData)65 );
			m_Button2Label.text = StringTable.GetStringTable( (StringTable.TableData)66 );
			m_Button3Label.text = StringTable.GetStringTable( (StringTable.TableData)67 );
			m_Button4Label.text = StringTable.GetStringTable( (StringTable.TableData)4005 );
			m_Button5Label.text = StringTable.GetStringTable( (StringTable.TableData)4006 );
			m_InformMark.enabled = false;
			break;
		case MainMenuWindow.MainMenuKind.JOURNAL:
			m_Button1Label.text = StringTable.GetStringTable( (StringTable.TableData)70 );
			m_Button2Label.text = StringTable.GetStringTable( (StringTable.TableData)71 );
			m_Button3Label.text = StringTable.GetStringTable( (StringTable.TableData)72 );
			m_Button4Label.text = StringTable.GetStringTable( (StringTable.TableData)73 );
			m_Button5Label.text = StringTable.GetStringTable( (StringTable.TableData)69 );
			m_InformMark.enabled = false;
			break;
		default:
			break;
		}

		// The category is stored even for NON, so clicks after a reset resolve through GetKind's
		// fallback.
		m_MenuKind = in_kind;

		// With no category there is nothing to navigate, so focus is only requested and the button
		// list refreshed for a real category.
		if( m_MenuKind == MainMenuWindow.MainMenuKind.NON )
		{
			return;
		}

		UIFocusManager.RequestFocus( m_FocusCom );
		m_FocusCom.SetParts(this.GetFocusObjList(), true);
	}

	/// <summary>
	///  押せるボタン判定
	/// </summary>
	private void SubButtonAllEnable()
	{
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
	} 

	/// <summary>
	/// Grey used for buttons the manager reports as unavailable.
	/// </summary>
	private static readonly Color OFF_BUTTON_COLOR = new Color32 (140, 140, 140, 255);
	/// <summary>
	/// For each button, asks the manager whether the screen that GetKind maps it to is enabled. A
	/// disabled button is greyed and its parent's collider is turned off so it cannot be clicked;
	/// an enabled one is restored to white with its collider on.
	/// </summary>
	private void SubButtonAllCheckEnable( MainMenuWindow.MainMenuKind mainMenuKind)
	{
		bool isEnableButton = this.mainMenuManager.GetEnable( this.GetKind(mainMenuKind, ButtonNumber.BUTTON1) );
		this.m_Button1Label.color = ( isEnableButton ) ? (Color.white) : (OFF_BUTTON_COLOR);
		this.m_Button1Label.transform.parent.GetComponent<Collider>().enabled = isEnableButton;
		
		isEnableButton = this.mainMenuManager.GetEnable( this.GetKind(mainMenuKind, ButtonNumber.BUTTON2) );
		this.m_Button2Label.color = ( isEnableButton ) ? (Color.white) : (OFF_BUTTON_COLOR);
		this.m_Button2Label.transform.parent.GetComponent<Collider>().enabled = isEnableButton;
		
		isEnableButton = this.mainMenuManager.GetEnable( this.GetKind(mainMenuKind, ButtonNumber.BUTTON3) );
		this.m_Button3Label.color = ( isEnableButton ) ? (Color.white) : (OFF_BUTTON_COLOR);
		this.m_Button3Label.transform.parent.GetComponent<Collider>().enabled = isEnableButton;
		
		isEnableButton = this.mainMenuManager.GetEnable( this.GetKind(mainMenuKind, ButtonNumber.BUTTON4) );
		this.m_Button4Label.color = ( isEnableButton ) ? (Color.white) : (OFF_BUTTON_COLOR);
		this.m_Button4Label.transform.parent.GetComponent<Collider>().enabled = isEnableButton;
		
		isEnableButton = this.mainMenuManager.GetEnable( this.GetKind(mainMenuKind, ButtonNumber.BUTTON5) );
		this.m_Button5Label.color = ( isEnableButton ) ? (Color.white) : (OFF_BUTTON_COLOR);
		this.m_Button5Label.transform.parent.GetComponent<Collider>().enabled = isEnableButton;
	}

	/// <summary>
	/// トグル処理コルーチン
	/// </summary>
	/// <returns>The exec.</returns>
	public IEnumerator ToggleExec( bool toggle )
	{
		// Asking for the state the panel already has does nothing, so the counter is not bumped
		// and an in-flight toggle is not cancelled.
		if ( this.m_isOpenFlag == toggle ) 
		{
			yield break;
		}

		this.m_isOpenFlag = toggle;
		this.m_IsOpening = false;
		// This call's id. Any later effective toggle increments the counter, which ends this
		// call's wait below.
		int toggleId = ++this.m_ToggleCount;

		if ( this.m_isOpenFlag )
		{
			//パネルを開く
			this.gameObject.SetActive( true );
			// When opening, a tween left in the forward direction is rewound first, so that Toggle
			// then plays it forward from the start instead of reversing.
			if ( this.m_TweenPos.direction == AnimationOrTween.Direction.Forward )
			{
				this.m_TweenPos.Reset( false );
			}
			this.m_IsOpening = true;
		}

		UITweener finishedTween = null;
		((UITweener)this.m_TweenPos).onFinished = t => { finishedTween = t; };
		this.m_TweenPos.Toggle();

		// Waits one frame at a time until one of three things happens: the tween finishes, a newer
		// toggle takes over, or NetManager reports the user is no longer logged in.
		while ( finishedTween == null && toggleId == this.m_ToggleCount && NetManager.inst.isLogin )
		{
			yield return null;
		}

		// A superseded call leaves the callback, category and active state to the newer call.
		if ( toggleId != this.m_ToggleCount )
		{
			yield break;
		}

		((UITweener)this.m_TweenPos).onFinished = null;

		// After closing, the category is cleared and the panel hidden. After opening, only the
		// opening flag is dropped, so the panel stays active with its category.
		if ( !this.m_isOpenFlag )
		{
			//パネルを閉じる
			this.m_MenuKind = MainMenuWindow.MainMenuKind.NON;
			this.gameObject.SetActive( false );
		}
		else
		{
			this.m_IsOpening = false;
		}
	}

	/// <summary>
	/// @Override
	/// クリック時処理.
	/// </summary>
	/// <param name="component">押されたコンポーネント</param>
	public override void OnChildClick( UnityEngine.GameObject component )
	{
		// Only the five button names trigger an action; clicks on any other child fall through
		// without effect.
		string buttonName = component.name;
		if(buttonName == null){
			return;
		}

		if( buttonName == V_Button1 )
		{
			ClickExec( SubMenuWindow.ButtonNumber.BUTTON1 );
		}
		else if( buttonName == V_Button2 )
		{
			ClickExec( SubMenuWindow.ButtonNumber.BUTTON2 );
		}
		else if( buttonName == V_Button3 )
		{
			ClickExec( SubMenuWindow.ButtonNumber.BUTTON3 );
		}
		else if( buttonName == V_Button4 )
		{
			ClickExec( SubMenuWindow.ButtonNumber.BUTTON4 );
		}
		else if( buttonName == V_Button5 )
		{
			ClickExec( SubMenuWindow.ButtonNumber.BUTTON5 );
		}
	}


	/// <summary>
	/// メインメニューの種類とボタンナンバーからUI表示管理に必要な情報を引っ張る
	/// </summary>
	/// <returns>画面表示のインデックス</returns>
	/// <param name="mainMenuKind">各ボタン種類</param>
	/// <param name="buttonNum">ボタン種類</param>
	public IMainMenuManager.UIManagerKind GetKind( MainMenuWindow.MainMenuKind mainMenuKind , SubMenuWindow.ButtonNumber buttonNum )
	{
		// Fixed table from category and button index to a screen kind. A category with no case,
		// NON included, returns All, and so does an index that matches no branch.
		switch( mainMenuKind )
		{
		case MainMenuWindow.MainMenuKind.CHARACTER:
			{
				if( buttonNum == SubMenuWindow.ButtonNumber.BUTTON1 )
				{
					return IMainMenuManager.UIManagerKind.STATUS;
				}
				else if( buttonNum == SubMenuWindow.ButtonNumber.BUTTON2 )
				{
					return IMainMenuManager.UIManagerKind.PROFILE;
				}
				else if( buttonNum == SubMenuWindow.ButtonNumber.BUTTON3 )
				{
					return IMainMenuManager.UIManagerKind.SKILL;
				}
				else if( buttonNum == SubMenuWindow.ButtonNumber.BUTTON4 )
				{
					return IMainMenuManager.UIManagerKind.EMOTION;
				}
				else if( buttonNum == SubMenuWindow.ButtonNumber.BUTTON5 )
				{
					return IMainMenuManager.UIManagerKind.CHAT_LOG;
				}
				break;
			}

		case MainMenuWindow.MainMenuKind.ITEM:
			{
				if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON1 )
				{
					return IMainMenuManager.UIManagerKind.EQUIP;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON2 )
				{
					return IMainMenuManager.UIManagerKind.AVATAR;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON3 )
				{
					return IMainMenuManager.UIManagerKind.ITEM_BAG;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON4 )
				{
					return IMainMenuManager.UIManagerKind.CASE_SELECT;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON5 )
				{
					return IMainMenuManager.UIManagerKind.BORNUS;
				}
				break;
			}

		case MainMenuWindow.MainMenuKind.COMMUNITY:
			{
				if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON1 )
				{
					return IMainMenuManager.UIManagerKind.FRIEND;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON2 )
				{
					return IMainMenuManager.UIManagerKind.BLACK_LIST;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON3 )
				{
					return IMainMenuManager.UIManagerKind.PARTY;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON4 )
				{
					return IMainMenuManager.UIManagerKind.GUILD;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON5 )
				{
					return IMainMenuManager.UIManagerKind.MAIL;
				}
				break;
			}

		case MainMenuWindow.MainMenuKind.JOURNAL:
			{
				if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON1 )
				{
					return IMainMenuManager.UIManagerKind.ACHIEVE;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON2 )
				{
					return IMainMenuManager.UIManagerKind.QUEST;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON3 )
				{
					return IMainMenuManager.UIManagerKind.COLLECT_BOOK;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON4 )
				{
					return IMainMenuManager.UIManagerKind.PET_COLLECTS;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON5 )
				{
					return IMainMenuManager.UIManagerKind.MONSTER_COLLECTS;
				}
				break;
			}

		case MainMenuWindow.MainMenuKind.OPTION:
			{
				if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON1 )
				{
					return IMainMenuManager.UIManagerKind.CONFIG;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON2 )
				{
					return IMainMenuManager.UIManagerKind.CHANNEL;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON3 )
				{
					return IMainMenuManager.UIManagerKind.HELP_BOOK;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON4 )
				{
					return IMainMenuManager.UIManagerKind.APPLY;
				}
				else if( (int)buttonNum == (int)SubMenuWindow.ButtonNumber.BUTTON5 )
				{
					return IMainMenuManager.UIManagerKind.LOG_OUT;
				}
				break;
			}
		default:
			{
				return IMainMenuManager.UIManagerKind.All;
			}
		}

		// ここまで来たら不正な呼び出しなので変なのを返します
		return IMainMenuManager.UIManagerKind.All;
	}

	/// <summary>
	/// UI起動処理
	/// </summary>
	/// <param name="in_buttonNo">In_button no.</param>
	public void ClickExec( SubMenuWindow.ButtonNumber in_buttonNo )
	{
		// Resolves the button against the category stored by the last SubMenuSet and asks the main
		// menu manager to create that screen.
		this.mainMenuManager.CreateUIManager(
			this.GetKind(this.m_MenuKind, in_buttonNo) );
	}

	/// <summary>
	/// 矢印によるアイコン選択の初期化を行う。
	/// </summary>
	private void SetFocus()
	{
		// Registers the five button objects, the buttons' parents, with the focus component. Each
		// link element below joins a button to the next and previous button through its last two
		// arguments, wrapping between 1 and 5, and leaves the two null slots unset.
		this.m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
			this.GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.Default,
			this.gameObject );

		this.m_FocusCom.AddItemLinkElem(
			new UIFocusableItemLinkElem(
				this.m_Button1Label.transform.parent.gameObject,
				null,
				null,
				this.m_Button2Label.transform.parent.gameObject,
				this.m_Button5Label.transform.parent.gameObject ) );
		
		this.m_FocusCom.AddItemLinkElem(
			new UIFocusableItemLinkElem(
				this.m_Button2Label.transform.parent.gameObject,
				null,
				null,
				this.m_Button3Label.transform.parent.gameObject,
				this.m_Button1Label.transform.parent.gameObject ) );
		
		this.m_FocusCom.AddItemLinkElem(
			new UIFocusableItemLinkElem(
				this.m_Button3Label.transform.parent.gameObject,
				null,
				null,
				this.m_Button4Label.transform.parent.gameObject,
				this.m_Button2Label.transform.parent.gameObject ) );
		
		this.m_FocusCom.AddItemLinkElem(
			new UIFocusableItemLinkElem(
				this.m_Button4Label.transform.parent.gameObject,
				null,
				null,
				this.m_Button5Label.transform.parent.gameObject,
				this.m_Button3Label.transform.parent.gameObject ) );
		
		this.m_FocusCom.AddItemLinkElem(
			new UIFocusableItemLinkElem(
				this.m_Button5Label.transform.parent.gameObject,
				null,
				null,
				this.m_Button1Label.transform.parent.gameObject,
				this.m_Button4Label.transform.parent.gameObject ) );
		
		// The cancel coroutine runs on MainMenu rather than on this panel, because ToggleExec
		// deactivates this object while closing, which would stop a coroutine running on it.
		this.m_FocusCom.onCancelKeyAction = () => { this.MainMenu.StartCoroutine( CancelAction() ); };
		// Turns off the default movement so arrow keys only follow the links set above.
		this.m_FocusCom.disableDefaultMove = true;
	}

	/// <summary>
	/// サブメニューよりキャンセルボタン処理
	/// </summary>
	/// <returns>なし</returns>
	private IEnumerator CancelAction()
	{
		// メインメニューを初期状態にする
		this.MainMenu.ButtonCollEnabledChange( false );
		// The main menu buttons' colliders stay off until the closing slide ends, so the menu
		// cannot be used mid-animation. Afterwards they are re-enabled, the highlight is cleared,
		// and SubMenuSet(NON) refreshes the button states and resets the category without
		// requesting focus.
		yield return this.MainMenu.StartCoroutine (this.ToggleExec (false));
		this.MainMenu.ButtonCollEnabledChange( true );
		this.MainMenu.ColorChange( MainMenuWindow.MainMenuKind.NON );
		this.SubMenuSet( MainMenuWindow.MainMenuKind.NON );
	}

	/// <summary>
	/// 矢印によるアイコン選択対象をリストにして返す
	/// </summary>
	/// <returns>矢印によるアイコン選択対象</returns>
	private List<GameObject> GetFocusObjList()
	{
		// Always returns the five button parents in order 1 to 5. SetFocus and SubMenuSet both use
		// this order when registering the focus items.
		var focusObjs= new List<GameObject>();
		focusObjs.Add( m_Button1Label.transform.parent.gameObject );
		focusObjs.Add( m_Button2Label.transform.parent.gameObject );
		focusObjs.Add( m_Button3Label.transform.parent.gameObject );
		focusObjs.Add( m_Button4Label.transform.parent.gameObject );
		focusObjs.Add( m_Button5Label.transform.parent.gameObject );
		return focusObjs;
	}
}
