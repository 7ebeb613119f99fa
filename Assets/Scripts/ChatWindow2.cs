/*
 * A chat log panel that mirrors a shared chat-type display bitmask onto seven toggle buttons,
 * feeds log updates into a text window, and lets the player resize that window by dragging a
 * corner handle. Awake labels and wires the buttons and captures the text window's starting size.
 * Start subscribes to exit-button and chat-data events, and OnDestroy removes those subscriptions.
 * Button clicks go to chatDatas.DispChange, and the listener on onChatDispTypeChanged refreshes
 * every button's on state. PosSet scales the layout and recomputes the handle's allowed area,
 * which clamps the handle and resizes the text window.
 */
using UnityEngine;

public class ChatWindow2 : IChatWindow
{
	private const float OFF_SET = 20f;
	[SerializeField]
	private GameObject m_chat_log_window;

	[SerializeField]
	private ChatLogTextWindow2 m_chat_log_text_window;

	[SerializeField]
	private CustomButton m_shout_button;

	[SerializeField]
	private CustomButton m_guild_button;

	[SerializeField]
	private CustomButton m_whis_button;

	[SerializeField]
	private CustomButton m_party_button;

	[SerializeField]
	private CustomButton m_alli_button;

	[SerializeField]
	private CustomButton m_say_button;

	[SerializeField]
	private CustomButton m_sys_button;

	[SerializeField]
	private TweenStorageUI m_storage_ui;

	[SerializeField]
	private GameObject m_transform_button;

	[SerializeField]
	private Transform m_transform_button_sprite;

	[SerializeField]
	private UIPanel m_transform_area;

	[SerializeField]
	private GameObject m_window_storage_button;

	/// <summary>
	/// The text window's size at the current scale; it starts as the text window size in Awake and
	/// is rebuilt from windowMinDefault in PosSet.
	/// </summary>
	private Vector3 m_window_min_size;

	[SerializeField]
	private Transform[] _scaleableTransforms;

	/// <summary>
	/// The unscaled size, captured once in Awake, so that repeated PosSet calls scale from a fixed
	/// base instead of compounding.
	/// </summary>
	private Vector3 windowMinDefault { get; set; }

	private Transform[] scaleableTransforms
	{
		get
		{
			return this._scaleableTransforms;
		}
	}

	public override bool Visible
	{
		get
		{
			return this.m_chat_log_window.activeSelf;
		}
		set
		{
			this.m_chat_log_window.SetActive(value);
		}
	}

	/// <summary>
	/// Horizontal space to keep free on the right: the status bar width plus, when an exit button
	/// exists, the gap from its centre to the screen edge and its collider width (160 if it has no
	/// BoxCollider). For example, root width 1280, button at x=560, collider 80 at scale 1: 640-560
	/// = 80, plus 80, adds 160.
	/// </summary>
	private float statusBarWidth
	{
		get
		{
			float exitButtonSpace = 0f;
			GameObject exitButton = UIManager.inst.exit_button;
			if (exitButton)
			{
				float halfRootWidth = GameSystemBase.UIRootWidth * 0.5f;
				Vector3 localPosition = exitButton.transform.localPosition;
				float rightSpace = halfRootWidth - Mathf.Abs(localPosition.x);
				float colliderWidth = 160f;
				BoxCollider buttonCollider = exitButton.GetComponent<BoxCollider>();
				if (buttonCollider)
				{
					Vector3 size = buttonCollider.size;
					Vector3 localScale = exitButton.transform.localScale;
					colliderWidth = size.x * localScale.x;
				}
				exitButtonSpace = rightSpace + colliderWidth;
			}
			return UIManager.inst.GetStatusBarWidth() + exitButtonSpace;
		}
	}

	public override Vector3 ChatLogWindowPos
	{
		get
		{
			return this.m_chat_log_window.transform.localPosition;
		}
	}

	public override float logWindowWidth
	{
		get
		{
			// Scaled width plus the same 20 margin that UpdateTransformButtomMoveArea subtracts.
			return this.m_window_min_size.x + 20f;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_shout_button.label_text = StringTable.GetStringTable(StringTable.TableData.BTN_SHO);
		this.m_guild_button.label_text = StringTable.GetStringTable(StringTable.TableData.BTN_GU);
		this.m_whis_button.label_text = StringTable.GetStringTable(StringTable.TableData.BTN_TO);
		this.m_party_button.label_text = StringTable.GetStringTable(StringTable.TableData.BTN_PA);
		this.m_alli_button.label_text = StringTable.GetStringTable(StringTable.TableData.BTN_AL);
		this.m_say_button.label_text = StringTable.GetStringTable(StringTable.TableData.BTN_SA);
		this.m_sys_button.label_text = StringTable.GetStringTable(StringTable.TableData.BTN_SYS);
		this.m_shout_button.gameObject.AddComponent<ActionCommandComponent>().action = new System.Action(this.ClickShoutButton);
		this.m_guild_button.gameObject.AddComponent<ActionCommandComponent>().action = new System.Action(this.ClickGuildButton);
		this.m_whis_button.gameObject.AddComponent<ActionCommandComponent>().action = new System.Action(this.ClickWhisButton);
		this.m_party_button.gameObject.AddComponent<ActionCommandComponent>().action = new System.Action(this.ClickPartyButton);
		this.m_alli_button.gameObject.AddComponent<ActionCommandComponent>().action = new System.Action(this.ClickAlliButton);
		this.m_say_button.gameObject.AddComponent<ActionCommandComponent>().action = new System.Action(this.ClickSayButton);
		this.m_sys_button.gameObject.AddComponent<ActionCommandComponent>().action = new System.Action(this.ClickSysButton);
		this.m_shout_button.SetPanelControl(this);
		this.m_guild_button.SetPanelControl(this);
		this.m_whis_button.SetPanelControl(this);
		this.m_party_button.SetPanelControl(this);
		this.m_alli_button.SetPanelControl(this);
		this.m_say_button.SetPanelControl(this);
		this.m_sys_button.SetPanelControl(this);
		this.m_transform_button.AddComponent<UiComponentControl>().panelControll = this;
		// Both sizes start from the text window before any PosSet call, which relies on
		// windowMinDefault already being set.
		this.windowMinDefault = (this.m_window_min_size = this.m_chat_log_text_window.size);
	}

	private void Start()
	{
		// statusBarWidth depends on the exit button, so the handle's drag area is recomputed
		// whenever that button appears or goes away.
		UIManager.inst.OnExitButtonCreate += new System.Action(this.UpdateTransformButtomMoveArea);
		UIManager.inst.OnExitButtonDestroy += new System.Action(this.UpdateTransformButtomMoveArea);
		this.UpdateTransformButtomMoveArea();
		this.Visible = false;
		this.chatDatas.remarkTypeDisableChecker.Init();
		this.SetDisplayMask(this.chatDatas.displayBitMask);
		this.chatDatas.onDispLogChanged.AddListener(new UnityEngine.Events.UnityAction<ChatLogTextBar.BarMetaData[]>(this.SetLog));
		this.chatDatas.onChatDispTypeChanged.AddListener(new UnityEngine.Events.UnityAction<ChatType, bool>(this.DispTypeChange));
		this.m_chat_log_text_window.SetAllLogs(this.chatDatas.displayDatas);
		this.UpdateButtonEnable();
	}

	private void OnDestroy()
	{
		// A new delegate over the same target and method compares equal, so this removes the
		// handler added in Start.
		UIManager.inst.OnExitButtonCreate -= new System.Action(this.UpdateTransformButtomMoveArea);
		UIManager.inst.OnExitButtonDestroy -= new System.Action(this.UpdateTransformButtomMoveArea);
		this.chatDatas.onDispLogChanged.RemoveListener(new UnityEngine.Events.UnityAction<ChatLogTextBar.BarMetaData[]>(this.SetLog));
		this.chatDatas.onChatDispTypeChanged.RemoveListener(new UnityEngine.Events.UnityAction<ChatType, bool>(this.DispTypeChange));
	}

	public override void SetLog(ChatLogTextBar.BarMetaData[] meta_data)
	{
		this.m_chat_log_text_window.SetAllLogs(meta_data);
	}

	public override void DispTypeChange(ChatType type, bool visible)
	{
		this.UpdateButtonEnable();
	}

	/// <summary>
	/// The argument is ignored; the button states are read from chatDatas.displayBitMask.
	/// </summary>
	public override void SetDisplayMask(int display_mask)
	{
		this.UpdateButtonEnable();
	}

	/// <summary>
	/// A button is on when its type's mask_bit is set in the mask; for example, with a mask of 5
	/// and a mask_bit of 4, 5 &amp; 4 = 4 &gt; 0, so that button is on.
	/// </summary>
	private void UpdateButtonEnable()
	{
		int displayBitMask = this.chatDatas.displayBitMask;
		this.m_shout_button.is_on = ((displayBitMask & ChatTypeInfo.GetChatTypeInfo(ChatType.SHOUT).mask_bit) > 0);
		this.m_guild_button.is_on = ((displayBitMask & ChatTypeInfo.GetChatTypeInfo(ChatType.GUILD).mask_bit) > 0);
		this.m_whis_button.is_on = ((displayBitMask & ChatTypeInfo.GetChatTypeInfo(ChatType.WHIS).mask_bit) > 0);
		this.m_party_button.is_on = ((displayBitMask & ChatTypeInfo.GetChatTypeInfo(ChatType.PARTY).mask_bit) > 0);
		this.m_alli_button.is_on = ((displayBitMask & ChatTypeInfo.GetChatTypeInfo(ChatType.ALLIANCE).mask_bit) > 0);
		this.m_say_button.is_on = ((displayBitMask & ChatTypeInfo.GetChatTypeInfo(ChatType.SAY).mask_bit) > 0);
		this.m_sys_button.is_on = ((displayBitMask & ChatTypeInfo.GetChatTypeInfo(ChatType.SYSTEM).mask_bit) > 0);
	}

	public void ChatWindowDrawChange(int size_type)
	{
		// A positive size_type tweens forward; zero or a negative value tweens back.
		bool forward = size_type > 0;
		this.m_storage_ui.ForceChange(forward);
	}

	public override void ChatWindowWindowChange(int chatWindowUI)
	{
	}

	public override void PosSet(float scale)
	{
		this.m_chat_log_text_window.scale = scale;
		Vector3 localScale = new Vector3(scale, scale, 1f);
		// With a default of 400x200 and scale 1.5 this gives 600x300; z is reset next because the
		// multiply scales it too.
		this.m_window_min_size = this.windowMinDefault * scale;
		this.m_window_min_size.z = 1f;
		// The main menu is scaled together with the chat parts so they stay matched.
		Transform mainMenuManager = UIManager.inst.mainUi.mainMenuManager.transform;
		mainMenuManager.localScale = localScale;
		for (int i = 0; i < this.scaleableTransforms.Length; i++)
		{
			this.scaleableTransforms[i].localScale = localScale;
		}
		// The minimum size changed, so the handle's allowed area and clamped position must be
		// rebuilt.
		this.UpdateTransformButtomMoveArea();
	}

	public override void OnChildClick(GameObject component)
	{
		// A handle click only opens the storage panel when no tween is running and it is not
		// already forward.
		if (component == this.m_transform_button)
		{
			if (this.m_storage_ui.tween_enable)
			{
				return;
			}
			if (!this.m_storage_ui.is_forward)
			{
				this.m_storage_ui.ClickStorageButton();
			}
			return;
		}
		// Any other child runs its command only when it has both a command component and an
		// enabled collider.
		ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
		Collider childCollider = component.GetComponent<Collider>();
		if (command == null)
		{
			return;
		}
		if (childCollider == null)
		{
			return;
		}
		if (!childCollider.enabled)
		{
			return;
		}
		command.Execute();
	}

	public override void OnChildDrag(GameObject component, Vector2 delta)
	{
		// The delta is unused; the handle's current position sets the size, so a handle at (-350,
		// 180) gives a 350x180 window.
		if (component == this.m_transform_button)
		{
			Vector3 localPosition = this.m_transform_button.transform.localPosition;
			float width = Mathf.Abs(localPosition.x);
			float height = Mathf.Abs(localPosition.y);
			this.m_chat_log_text_window.SetSize(width, height);
		}
	}

	public override GameObject[] GetFocusObjects()
	{
		// The text window's drag collider, the seven filter buttons and the storage button.
		return new GameObject[]
		{
			this.m_chat_log_text_window.drag_collider.gameObject,
			this.m_shout_button.gameObject,
			this.m_guild_button.gameObject,
			this.m_whis_button.gameObject,
			this.m_party_button.gameObject,
			this.m_alli_button.gameObject,
			this.m_say_button.gameObject,
			this.m_sys_button.gameObject,
			this.m_window_storage_button
		};
	}

	public override bool IsOpenList
	{
		get
		{
			// This window has no pull-down list, so it never reports one as open.
			return false;
		}
	}

	public override void ClosePullDown()
	{
	}

	public override void MoveChatLogWindow(Vector3 v)
	{
	}

	public override void ResetChatLogWindowPosition()
	{
	}

	public override void UpdateTransformButtomMoveArea()
	{
		// Unity's overloaded equality makes this true once the component is destroyed, so a late
		// event call returns early.
		if (this == null)
		{
			return;
		}
		Vector2 reach = Vector2.zero;
		// Vertical reach is how far the window's top sits below 390; at y = -300 with height 200,
		// the reach is 390 - (-100) = 490.
		reach.y = 390f - (this.transform.localPosition.y + this.m_window_min_size.y);
		float rootWidth = GameSystemBase.UIRootWidth;
		Vector3 localPosition = this.m_chat_log_window.transform.localPosition;
		// With root width 1280, window x -620, width 400 and status bar 200, the reach is 1280 -
		// 1240 = 40; a negative result is clamped to 0.
		reach.x = rootWidth - (Mathf.Abs(localPosition.x) + this.m_window_min_size.x + this.statusBarWidth + 20f);
		if (reach.x < 0f)
		{
			reach.x = 0f;
		}
		Vector3 spritePosition = this.m_transform_button_sprite.localPosition;
		Vector3 localScale = this.m_transform_button_sprite.localScale;
		// The clip area is the reach plus the sprite scale in each axis, centred outward from the
		// window's minimum corner. With reach 40, scale 30, width 400 and sprite at 0: z = 70 and
		// x = -405, spanning -440 to -370.
		Vector4 clipRange = new Vector4();
		clipRange.z = reach.x + localScale.x;
		clipRange.w = reach.y + localScale.y;
		clipRange.x = -(this.m_window_min_size.x + clipRange.z * 0.5f - localScale.x) + spritePosition.x;
		clipRange.y = -(this.m_window_min_size.y + clipRange.w * 0.5f - localScale.y) + spritePosition.y;
		this.m_transform_area.clipRange = clipRange;
		// The area is turned into allowed handle positions: subtract the sprite offset and shrink
		// the max edge by the sprite size. In the example, x is clamped to [-440, -400], so the
		// width stays between 400 and 440.
		Rect restrictRect = new Rect(clipRange.x - clipRange.z * 0.5f, clipRange.y - clipRange.w * 0.5f, clipRange.z, clipRange.w);
		restrictRect.xMax -= spritePosition.x + localScale.x;
		restrictRect.xMin -= spritePosition.x;
		restrictRect.yMax -= spritePosition.y + localScale.y;
		restrictRect.yMin -= spritePosition.y;
		Vector3 buttonPosition = this.m_transform_button.transform.localPosition;
		buttonPosition.x = Mathf.Clamp(buttonPosition.x, restrictRect.xMin, restrictRect.xMax);
		buttonPosition.y = Mathf.Clamp(buttonPosition.y, restrictRect.yMin, restrictRect.yMax);
		this.m_transform_button.transform.localPosition = buttonPosition;
		// The clamped handle position is pushed into the text window size at once.
		this.OnChildDrag(this.m_transform_button, Vector2.zero);
	}

	/// <summary>
	/// Each click asks for the opposite of the button's current state; the button itself changes
	/// only when UpdateButtonEnable runs afterwards.
	/// </summary>
	private void ClickShoutButton()
	{
		this.chatDatas.DispChange(ChatType.SHOUT, !this.m_shout_button.is_on);
	}

	private void ClickGuildButton()
	{
		this.chatDatas.DispChange(ChatType.GUILD, !this.m_guild_button.is_on);
	}

	private void ClickWhisButton()
	{
		this.chatDatas.DispChange(ChatType.WHIS, !this.m_whis_button.is_on);
	}

	private void ClickPartyButton()
	{
		this.chatDatas.DispChange(ChatType.PARTY, !this.m_party_button.is_on);
	}

	private void ClickAlliButton()
	{
		this.chatDatas.DispChange(ChatType.ALLIANCE, !this.m_alli_button.is_on);
	}

	private void ClickSayButton()
	{
		this.chatDatas.DispChange(ChatType.SAY, !this.m_say_button.is_on);
	}

	private void ClickSysButton()
	{
		this.chatDatas.DispChange(ChatType.SYSTEM, !this.m_sys_button.is_on);
	}
}
