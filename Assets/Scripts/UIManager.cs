using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// UI design quantity management
/// </summary>
public partial class UIManager : MonoBehaviour
{
	static public UIManager inst;
	private HashSet<string> uiDeleteIgnoreList;
	static public TouchManager touchManager;
	static public PlayerControlPad playerControlPad;

	#region For tutorial function
	private static bool is_temporarily_off; //Has it been temporarily turned off?
	private static bool is_return_temprorarily_off = true; //Will it be temporarily turned off and restored?
	#endregion

	public enum SCALE_TYPE
	{
		TYPE1,	//standard
		TYPE2,	//reduction
	};

	public const float SCALE_TYPE1 = 1.0f;	//standard
	public const float SCALE_TYPE2 = 0.8f;	//reduction
	public const float SCALE_TARGET_INCH = 6.0f;

	// Scale type
	private SCALE_TYPE screen_scale_type;

	// adjustment rate
	private float adjustment_rate;
	//dpi
	private float screen_dpi = 0;
	// inch
	private float screen_inch = 0;
	// 6.0inch with ratio
	private float screen_rate;

	#region UIManagerIs the main UI event of the operation
	//Called when the Exit button is created (the settings of the Exit UI have already been applied to the instance generated in this function)
	//Assuming registration of OnDestroyEvent in ExitButton basically (UIManager has been replaced as a mechanism to encapsulate the division of press generation / destruction of Exit UI)
	public event Action OnExitButtonCreate;
	//Called at the timing of releasing Exit Button (You can assume that the setting of Exit UI has been already set to the instance to release in this function) common mechanism outside generation / destruction source
	public event Action OnExitButtonDestroy;
	#endregion

	//The second layer screen size is scaling countermeasure
	public SCALE_TYPE ScreenScaleType
	{
		get{return screen_scale_type;}
		set{ screen_scale_type = value;}
	}
	//dpi
	public float ScreenDPI{ get{ return screen_dpi;} }
	//inch
	public float ScreenInch{ get{ return screen_inch;} }
	//ratio
	public float ScreenRate{ get{ return screen_rate;} }
	//adjustment rate
	public float AdjustmentRate{ get{ return adjustment_rate;} }
	//6.0-The inch and above whether or not the terminal goal
	public bool IsScaleTarget{ get{ return SCALE_TARGET_INCH <= screen_inch; } }

	readonly float[] SCALE_TYPE_TABLE = {
		SCALE_TYPE1, // SCALE_TYPE.TYPE1
		SCALE_TYPE2, // SCALE_TYPE.TYPE2
	};

	//Object existing in UIManager
	private const float TOUCH_EFF_TIME = 0.3f;
	private const float TOUCH_EFF_SIZE_FROM = 0.55f;
	private const float TOUCH_EFF_SIZE_TO = 1.75f;
	private const float TOUCH_EFF_ALP_FROM = 1.0f;
	private const float TOUCH_EFF_ALP_TO = 0.15f;
	//For touch effects objects
	private UISprite touch_sprite;
	//Display touch effect?
	private bool b_disp_touch_eff = false;
	//Touch effect playtime
	private float touch_eff_time = 0.0f;
	//Touch coordinates (converted to caught system)
	private Vector2 touch_pos;
	//Did you touch?
	private bool b_is_touch;
	//The base size of the touch effect sprite
	private float scale_base;

	/// <summary>
	/// UIredo rate
	/// </summary>
	public float uiRate { get; private set; }
	public MainUI mainUi{ get; set; }
	public IMainMenuManager main_menu_manager
	{
		get
		{
			return (mainUi ? mainUi.mainMenuManager : null);
		}
	}
	public MenuIconManagerBase menuIconManager
	{
		get
		{
			return (mainUi ? mainUi.menuIconManager : null);
		}
	}
	public GameObject exit_button
	{
		get
		{
			// Checks mainUi but not main_menu_manager, so a mainUi without a menu manager would
			// throw here.
			return (mainUi ? main_menu_manager.exitButton : null);
		}
	}
	public static StatusBar statusBar
	{
		get
		{
			return (inst && inst.mainUi ? inst.mainUi.status_bar : null);
		}
	}
	public UIFocusableComponent top_ui_focus { get; private set; }
	public bool exit_button_visible { set { m_exit_button_visible = value; } }

	/// <summary>
	/// Set the visibility of UI other than system
	/// </summary>
	public static bool MainUIVisible
	{
		set
		{
			// A direct visibility change while the UI is temporarily off overrides it. The later
			// restore call then leaves the UI as set here instead of forcing it back on.
			if(is_temporarily_off)
				is_return_temprorarily_off = false;				//Cancel the restoration after temporary disappearance

			if(statusBar != null)
				statusBar.Visible = value;			//State number

			if(playerControlPad != null)
				playerControlPad.Visible = value;				//Virtual stick system

			if(Chat.ChatWindow != null)
				Chat.ChatWindow.Visible = value;					//chat menu

			if(inst.main_menu_manager != null)
				inst.main_menu_manager.Visible = value;		//Main menu button group

			if(inst.mainUi.shop_shortcut != null)
				inst.mainUi.shop_shortcut.Visible = value;				//Store shortcut button

			if(MiniMapWindow.inst != null)
				MiniMapWindow.inst.Visible = value;					//Small window

			if(ChannelDisp.inst != null)
				ChannelDisp.inst.Visible = value;					//CH display system

			if(GameSystem.inst.dungenController != null)
				GameSystem.inst.dungenController.visible = value;		//Dungeon button system

			if(SystemIcon.inst != null)
				SystemIcon.inst.Visible = value;			//System icon button

			if(NicoEventMenuManager.m_instance != null)			//Niconico event
				NicoEventMenuManager.m_instance.Visible = value;

			GameSystem.inst.guideLineManager.Visible = value;			//Guide line

			TutorialGuideCreate.visible = value;							//Tutorial button

			if(VoiceChatStatus.Instance != null)					//Voice Chat
				VoiceChatStatus.Instance.Visible = value;

			SceneManager.noticeSaleExec.NoticeSaleIconVisible(value);		// NOTICE Sale  related.

			if(PlayerController.inst != null && PlayerController.inst.IsBoarding)
				InstallationWeapon.InstallationWeaponExec.BoardingIconState();			//Installation-type weapon boarding button related

			// Hiding the UI also drops gamepad focus, which re-enables the control pad.
			// top_ui_focus has to have been created by SetFocus before the UI is ever hidden.
			if(!value && inst.top_ui_focus.gameObject.activeSelf)
				inst.VisibleFocus(false);

			if(PickupEventListExec.Instance != null)					//Activity event ornament
				PickupEventListExec.Instance.SetIconVisible(value);

			if(inst.mainUi.webStreamWindow != null)
				inst.mainUi.webStreamWindow.visible = value;		//Web streaming window

			if( TutorialFlowManager.instance != null )
				TutorialFlowManager.instance.MainUIVisibleFunc( value );		//Reflection on tutorial processing
		}
	}

	public static bool MainUIEnabled
	{
		get { return playerControlPad.Enabled; }
		set { playerControlPad.Enabled = value; }
	}

	/// <summary>
	/// Event readout processing show menu turned off temporarily disappears ( Items other than the main UI use this function only when you temporarily disappear for production reasons. )
	/// </summary>
	public static void MainUIVisibleTemporarilyOFF()
	{
		// MainUIEnabled reads playerControlPad directly, so the pad has to exist before this is
		// called.
		if(MainUIEnabled)
		{//Only when the object is seen
			// This flag is set before MainUIVisible runs, and is_temporarily_off only after it.
			// The setter therefore does not cancel its own restore. Reordering these lines would
			// disable the restore.
			is_return_temprorarily_off = true;
			MainUIVisible = false;
			is_temporarily_off = true;
		}
	}

	/// <summary>
	/// Event Reading Process Restore the menu that was turned off temporarily and disappeared ( Items other than the main UI use this function only when you temporarily restore for production reasons. )
	/// </summary>
	public static void MainUIVisibleReturnTemporarilyOFF()
	{
		if (is_temporarily_off)
		{
			if (is_return_temprorarily_off)
				MainUIVisible = true;
		}
		// Cleared even when nothing was restored, so one temporary-off is matched by at most one
		// restore.
		is_temporarily_off = false;
	}

	public bool MainMenuVisible
	{
		get { return main_menu_manager.Visible; }
		set { main_menu_manager.Visible = value; }
	}
	virtual public bool IsInventoryFullInformMarkDisp
	{
		set { main_menu_manager.IsInventoryFullInformMarkDisp = value; }
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
		inst = this;
		uiDeleteIgnoreList = new HashSet<string>();
		uiDeleteIgnoreList.Add("SystemIconBar");
		uiDeleteIgnoreList.Add("PlayerControlPad");
		uiDeleteIgnoreList.Add("StatusBar");
		
		touchManager = gameObject.AddComponent<TouchManager>();
		playerControlPad = (PlayerControlPad)UnityEngine.Object.FindObjectOfType(typeof(PlayerControlPad));
		// PlayerPrefs returns 0 when the key is absent, so a first run starts at TYPE1. A stored
		// value outside the enum range would make CalcDotRate index past SCALE_TYPE_TABLE.
		screen_scale_type = (SCALE_TYPE)PlayerPrefs.GetInt("scale_type");

		// CalcDotRate reads screen_scale_type, so the saved type has to be loaded before it runs.
		// The result is computed once at startup, so later resolution changes are not reflected.
		CalcDotRate();
		
		CalcUiRate(); //Calculate UI redo rate

	}

	void Update()
	{
		TouchEffectUpdate();

		if (main_menu_manager.Visible && SceneManager.invalidGamePlay == false)
		{
			if (main_menu_manager.isEnablePadInputCheck)
			{
				PadInputCheck();
			}
		}
	}

	void OnDestroy()
	{
		if (touch_sprite != null)
		{
			Destroy(touch_sprite);
		}
	}

	public void PadInputCheck()
	{
		if (PadInput.GetMenuButton())
			VisibleFocus(!top_ui_focus.gameObject.activeSelf);
	}

	public void SetFocus()
	{
		top_ui_focus = UIFocusableComponent.CreateAndSetFocus(GetTopUIFocusObjects().ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, inst.main_menu_manager.gameObject);
		top_ui_focus.onCancelKeyAction = () =>
		{
			VisibleFocus(false);
		};
		// The focus object is created with focus set, then released straight away. It becomes
		// active only when the menu button toggles it through VisibleFocus.
		UIFocusManager.RemoveFocus(top_ui_focus);
	}

	public void VisibleFocus(bool isVisible) 
	{
		if (isVisible)
		{
			// The part list is rebuilt every time focus is shown, because icons, minimap, chat and
			// the exit button come and go.
			top_ui_focus.SetParts(GetTopUIFocusObjects(), true);
			UIFocusManager.RequestFocus(top_ui_focus);
			// While the menu has gamepad focus the stick is disabled, so pad input drives only the
			// menu. Removing focus gives the stick back.
			playerControlPad.Enabled = false;
		}
		else
		{
			UIFocusManager.RemoveFocus(top_ui_focus);
			playerControlPad.Enabled = true;
		}
	}

	protected virtual List<GameObject> GetTopUIFocusObjects()
	{
		List<GameObject> gameObjects = new List<GameObject>();
		if (main_menu_manager != null)
		{
			if (mainUi.menuIconManager != null)
			{
				// The order here sets the horizontal focus order: menu icons, main menu, minimap,
				// dungeon buttons, chat, then the exit button last.
				gameObjects.AddRange(menuIconManager.GetFocusObjList());
			}
			gameObjects.AddRange(main_menu_manager.GetFocusObjects());

		}

		if (MiniMapWindow.inst != null)
		{
			gameObjects.AddRange(MiniMapWindow.inst.GetFocusObjList());
		}
		if (GameSystem.inst.dungenController != null)
		{
			gameObjects.AddRange(GameSystem.inst.dungenController.GetFocusObjects());
		}
		if (mainUi.chat_window != null)
		{
			gameObjects.AddRange(mainUi.chat_window.GetFocusObjects());
		}
		if(exit_button != null)
		{
			gameObjects.Add(exit_button);
		}
		return gameObjects;
	}

	//Object that uses UISprite index on atlas
	private const string TOUCH_EFF_SPRITE_NAME = "touch_effect";
	private const string TOUCH_EFF_ATLAS_NAME = "TouchEffAtlas";
	private static UIAtlas _touchAtlas = null;
	private bool m_exit_button_visible = true;

	public static UIAtlas touchAtlas
	{
		get
		{
			// Built lazily, once per run. The atlas object is kept across scene loads and left
			// inactive, so it is not rendered itself.
			if (_touchAtlas == null)
			{
				_touchAtlas = CreateTouchEffectAtlas();
				return _touchAtlas;
			}
			else
			{
				return _touchAtlas;
			}
		}
	}

	//Touch effect update processing
	private void TouchEffectUpdate()
	{

		bool check;

		TapManager.OnUpdate();

		update_touch_effect();

		if (exit_button != null)
		{
			if (PlayerController.inst.isDead == false)
			{
				// The exit button is shown only while the player is alive, m_exit_button_visible
				// is true, and the main menu is visible. SetActive is called only when the state
				// actually changes.
				check = m_exit_button_visible;
			}
			else
			{
				check = false; // Dead
			}

			if (main_menu_manager != null)
			{
				check &= (main_menu_manager.Visible);//Main UI is visible
			}

			//The check condition and the application state of the game object of the exit button do not match
			if (exit_button.activeSelf != check)
			{
				exit_button.SetActive(check);
			}
		}
	}

	//Touch effect playback
	private void update_touch_effect()
	{
		// The touch position is converted every frame, but it is used only when a new effect
		// starts. A touch during a playing effect does not restart it.
		b_is_touch = TouchManager.GetTouchBegan(out touch_pos);

		//Touch coordinates (UIU)
		Vector3 effi_po = GameSystemBase.GetPositionOnUIRoot(new Vector3(touch_pos.x, touch_pos.y, 0));
		effi_po.z = -100.0f;//Priority

		//While the touch effect is played
		if (b_disp_touch_eff == true)
		{
			//Decrease of reproduction time
			touch_eff_time -= Time.deltaTime;

			//When it becomes 0 from that time, the touch effect of that is turned off
			if (touch_eff_time <= 0.0f)
			{
				if (touch_sprite != null)
				{
					touch_sprite.enabled = false;
				}
				b_disp_touch_eff = false;
			}
			else
			{
				//Rate (rocket loop)
				float rate = 1.0f - (touch_eff_time / TOUCH_EFF_TIME);

				//Increasing the rate (ease)
				rate = EaseCurve.ExpInOut(rate);

				//If it is the target, scale to that
				float size = (TOUCH_EFF_SIZE_FROM + ((TOUCH_EFF_SIZE_TO - TOUCH_EFF_SIZE_FROM) * rate)) * scale_base;
				touch_sprite.transform.localScale = new Vector3(size, size, 0.0f);

				//Level
				float alp = TOUCH_EFF_ALP_FROM + ((TOUCH_EFF_ALP_TO - TOUCH_EFF_ALP_FROM) * rate);
				touch_sprite.color = new Color(1.0f, 1.0f, 1.0f, alp);
			}
		}
		//When touched
		else if (b_is_touch == true)
		{
			// The sprite is rebuilt if it was destroyed or lost its atlas, for example after
			// AllUIDelete cleared the UI parent.
			if (null == touch_sprite || touch_sprite.isValid == false || null == touch_sprite.atlas)
			{
				//Create a touch effect sprite
				touch_sprite = UIUtil.CreateUISprite(touchAtlas, TOUCH_EFF_SPRITE_NAME, GameSystemBase.AnchorBottomLeft.gameObject, TOUCH_EFF_SPRITE_NAME);

				if (null != touch_sprite)
				{
					//Apply positions offset
					touch_sprite.transform.localPosition = effi_po;

					//Size current
					Vector3 spriteScale = touch_sprite.transform.localScale;
					// This scale is captured only when the sprite is created, so a reused sprite
					// keeps its first base scale.
					scale_base = spriteScale.x;

					//Priority
					touch_sprite.depth = 0;
				}
			}
			else
			{
				//Apply positions offset
				touch_sprite.transform.localPosition = effi_po;
			}

			//Set playback effect
			if (null != touch_sprite)
			{
				touch_sprite.enabled = true;
			}
			b_disp_touch_eff = true;
			touch_eff_time = TOUCH_EFF_TIME;
		}
	}

	/// <summary>
	/// Atlas generated for touch effects temporarily
	/// </summary>
	/// <returns>The touch effect atlas.</returns>
	static public UIAtlas CreateTouchEffectAtlas()
	{
		//shader
		Shader shader = Shader.Find("Unlit/Transparent Colored");

		//For creating atlas
		Material material = new Material(shader);
		material.mainTexture = AtlasResources.inst.main_atlas1.texture;

		//Touch effect UIAtlasFor creating contents
		UIAtlas.Sprite touchSprite = new UIAtlas.Sprite();
		touchSprite.name = TOUCH_EFF_SPRITE_NAME;
		touchSprite.inner.xMin = 322.0f;
		touchSprite.inner.xMax = 450.0f;
		touchSprite.inner.yMin = 314.0f;
		touchSprite.inner.yMax = 442.0f;
		touchSprite.outer.xMin = 322.0f;
		touchSprite.outer.xMax = 450.0f;
		touchSprite.outer.yMin = 314.0f;
		touchSprite.outer.yMax = 442.0f;

		GameObject atlasObject = new GameObject();
		UIAtlas atlas = atlasObject.AddComponent<UIAtlas>();

		// When the main atlas has this sprite, its rectangles and coordinate mode are used.
		// Otherwise the hard-coded rectangles apply, read as pixels.
		UIAtlas.Sprite copy = AtlasResources.inst.main_atlas1.GetSprite(TOUCH_EFF_SPRITE_NAME);
		if (copy != null)
        {
			touchSprite.inner = copy.inner;
			touchSprite.outer = copy.outer;
			atlas.coordinates = AtlasResources.inst.main_atlas1.coordinates;
		}
		else
		{
			atlas.coordinates = UIAtlas.Coordinates.Pixels;
		}

		atlas.name = TOUCH_EFF_ATLAS_NAME;
		atlas.spriteMaterial = material;
		atlas.spriteList = new List<UIAtlas.Sprite>();
		atlas.spriteList.Add(touchSprite);
		DontDestroyOnLoad(atlas);
		atlas.gameObject.SetActive (false);

		return atlas;
	}

	/// <summary>
	/// Scaleの計算
	/// ※起動直後に計算してしまうし、画面サイズの変更は使わないようにで
	/// 動的計算の要請はないとする
	/// </summary>
	public void CalcDotRate()
	{
		//Information of the terminal screen
		float screenSize = Mathf.Sqrt(Mathf.Pow(Screen.width, 2) + Mathf.Pow(Screen.height, 2));
		screen_dpi = Screen.dpi;
		// Screen.dpi is 0 when the platform cannot report it. The screen is then treated as
		// exactly SCALE_TARGET_INCH, which avoids a division by zero and gives a screen_rate of 1.
		if (screen_dpi == 0)
		{
			screen_inch = SCALE_TARGET_INCH;
		}
		else
		{
			screen_inch = screenSize / screen_dpi;
		}
		//ratio
		screen_rate = SCALE_TARGET_INCH / screen_inch;
		//Sets the scaling factor according to the terminal size and type
		adjustment_rate = (IsScaleTarget ? SCALE_TYPE_TABLE[(int)screen_scale_type] : SCALE_TYPE1);
	}

	/// <summary>
	/// Scaleのレートを設定
	/// </summary>
	/// <param name="stype">Stype.</param>
	public void SetScaleRate(SCALE_TYPE stype)
	{
		// Changing the type does not rerun CalcDotRate, so adjustment_rate keeps the value
		// computed in Awake until it is recalculated.
		ScreenScaleType = stype;
		playerControlPad.Rescale();
	}

	//UIをredoするときの数値計算
	private void CalcUiRate()
	{
		float myrate = PlayerControlPad.GetScreenRate();
		//1そのUI的に1が基準なので、それ以下の時は比率は変わらない。
		myrate = Mathf.Min(myrate, 1f);

		// Shrinks the UI only when the capped screen rate is above 0.65: e.g. rate 0.8 gives 1 -
		// (0.8 - 0.5) = 0.7, and rate 1.0 gives 0.5. At 0.65 or below uiRate stays 1. Because the
		// rate is capped at 1 first, uiRate never drops below 0.5.
		uiRate = ( 0.65f < myrate ? 1f - ( myrate - 0.5f ) : 1f );
	}

	//It deletes the object existing in Scene according to the stipulation.- NGUI UIParent is left.
	public void AllUIDelete()
	{
		Transform tt = GameObject.Find("NGUI UIParent").transform;
		for (int ii = 0; ii < tt.childCount; ii++)
		{
			Transform trns = tt.GetChild(ii);
			
			//Lay with those with the name included (since it is preferred to erase it, the condition is not at end and it is on this side)
			if (uiDeleteIgnoreList.Contains(trns.name) == true)
			{
				continue;
			}
			
			// Deactivating first hides the object at once, because Destroy only takes effect at
			// the end of the frame.
			trns.gameObject.SetActive(false);
			Destroy(trns.gameObject);
		}

		if (main_menu_manager != null)
		{
			main_menu_manager.DeleteNowManagerObj();
		}
		OverlayUiPanelControl.Reset();
		FriendManager.m_inst.AllDelete();
		if (CollectBookMenuManager.Inst != null)
		{
			CollectBookMenuManager.Inst.Close();
		}
		// After a wipe the main UI is forced visible again. This also cancels any pending
		// temporary-off restore.
		if (!main_menu_manager.Visible)
		{
			MainUIVisible = true;
		}
		playerControlPad.directionJoystick.ResetPos();
	}

	/// <summary>
	/// Get the width of the status bar
	/// </summary>
	/// <returns>The status bar width.</returns>
	virtual public float GetStatusBarWidth()
	{
		return mainUi.status_bar.width;
	}

	/// <summary>
	/// Get timer position
	/// </summary>
	/// <returns>The timer position.</returns>
	public Vector3 GetTimerPosition()
	{
		return main_menu_manager.timerPos;
	}

	public Vector3 GetAutoButtonPosition()
	{
		return main_menu_manager.autoButtonPos;
	}
	
	/// <summary>
	/// Exit button generation
	/// </summary>
	/// <returns>Button game object</returns>
	virtual public GameObject CreateExitButton()
	{
		// Passing the main menu as the panel control links the button to that panel, and the
		// button is then reparented to the center anchor.
		GameObject buttonGO = CreateExitButton((UiPanelControl)main_menu_manager);

		buttonGO.transform.SetParent(GameSystemBase.AnchorCenter.transform);

		return buttonGO;
	}
	
	/// <summary>
	/// Exit button generation
	/// </summary>
	/// <returns>Button game object</returns>
	virtual public GameObject CreateExitButton(UiPanelControl panelControll)
	{
		return CreateExitButton(StringTable.GetStringTable(StringTable.TableData.STAGE_EXIT), panelControll);
	}
	
	/// <summary>
	/// Exit button generation
	/// </summary>
	/// <returns>Button game object</returns>
	virtual public GameObject CreateExitButton(string dispText, UiPanelControl panelControll)
	{
		GameObject buttonGO = main_menu_manager.CreateExitButton(dispText);

		if (panelControll != null)
		{
			buttonGO.AddComponent<UiComponentControl>().panelControll = panelControll;
		}
		
		ExitButton exitButton = buttonGO.AddComponent<ExitButton>();
		//When the press destruction
		exitButton.OnDestroyEvent += () => 
		{
			//Unset
			if (main_menu_manager != null)
				main_menu_manager.exitButton = null;
			//Press destruction is also event publication
			if (OnExitButtonDestroy != null)
				OnExitButtonDestroy();
		};

		//When the press generation
		if (OnExitButtonCreate != null)
			OnExitButtonCreate();

		return buttonGO;
	}
	
	/// <summary>
	/// Exit button destruction (There is no interlocking processing with OnDestroyEvent of ExitButton) Destroy processing must be entrusted to the destruction side.
	/// </summary>
	public void DestroyExitButton()
	{
		main_menu_manager.DestroyExitButton();
	}
}
