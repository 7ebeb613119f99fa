using UnityEngine;

/// <summary>
/// One shortcut button of the HUD: holds what the slot triggers (a skill, an item, an emotion or
/// a special action), shows its icon, cool time, charge and item count, and reports a release to
/// the receiver set by the control pad. ShortCutTouchButtonRedirect mirrors these visuals when
/// the button itself is hidden.
/// </summary>
public class ShortCutTouchButtonController : TouchButtonController
{
	/// <summary>Set while shortcuts have no effect in the current area; items then fail to apply.</summary>
	public static bool IsInactive { get; set; }

	[SerializeField] private UISprite m_BtnTexture;
	[SerializeField] private UIFilledSprite m_CoolTexture;
	[SerializeField] private UIFilledSprite m_ChargeTexture;
	[SerializeField] protected UISprite frame_texture;
	[SerializeField] private UISprite m_SealedSkillTexture;
	[SerializeField] private UISprite m_EffectSprite;
	[SerializeField] private UIFilledSprite m_BoostFrameTexture;
	[SerializeField] private GameObject m_BoostEffect;
	[SerializeField] private UILabel m_DispNumLabel;
	[SerializeField] private UILabel m_CoolTimeLabel;
	/// <summary>Position of the button among the shortcut buttons; tells buttons apart.</summary>
	[SerializeField] private int m_Priority;

	private GameObject m_EventReceiver;
	private string m_CallWhenSelected;

	private float m_CoolStartTime;
	private float m_CoolEndTime;
	private float m_ChargeStartTime;
	private float m_ChargeEndTime;
	private float m_ForceNotUseEndTime;

	public ShortcutKind ShortCutKind { get; private set; }
	public SkillInstance SkillInst { get; private set; }
	public ItemInfo ItemInfo { get; private set; }
	public EmotionElement EmotionEle { get; private set; }
	/// <summary>Skill item of a special action (attack, jump, step, skill boost).</summary>
	public SkillItemElement SpecialEle { get; private set; }

	/// <summary>Equipment and bag the skill's weapon check was last made against.</summary>
	public EquipListResponsePacket EquipListPacket { get; set; }
	public InventoryListResponsePacket.Bag[] EquipListBags { get; set; }

	/// <summary>The skill is sealed (cannot be used) by a state effect.</summary>
	public bool is_sealed_skill;
	/// <summary>Set on every button while an item of the bar is being used.</summary>
	public bool UsedFlag { get; set; }
	/// <summary>Set while the slot's action is running; the press is ignored until it is cleared.</summary>
	public bool IsUnavailable { get; set; }
	/// <summary>Set when the current press must not trigger the slot on release.</summary>
	public bool CancelFlag { get; set; }

	/// <summary>Time the current press started.</summary>
	public float TouchStartTime { get; private set; }
	/// <summary>Charge level whose effect is shown; 0 when none.</summary>
	public int ChargingLevel { get; private set; }

	public int Priority { get { return m_Priority; } }
	public TouchButtonManager.ButtonType ButtonType { get { return m_ButtonType; } }

	public UISprite BtnTexture { get { return m_BtnTexture; } }
	public UIFilledSprite CoolTexture { get { return m_CoolTexture; } }
	public UIFilledSprite ChargeTexture { get { return m_ChargeTexture; } }
	public UISprite FrameTexture { get { return frame_texture; } }
	public UISprite SealedSkillTexture { get { return m_SealedSkillTexture; } }
	public UISprite EffectSprite { get { return m_EffectSprite; } }
	public UIFilledSprite BoostFrameTexture { get { return m_BoostFrameTexture; } }
	public GameObject BoostEffect { get { return m_BoostEffect; } }
	public UILabel DispNumLabel { get { return m_DispNumLabel; } }
	public UILabel CoolTimeLabel { get { return m_CoolTimeLabel; } }

	/// <summary>How long the button has been held; 0 when it is not pressed.</summary>
	public float TouchedTime
	{
		get { return m_isPress ? Time.time - TouchStartTime : 0f; }
	}

	/// <summary>The slot cannot be used now: sealed, or blocked for a while after an equipment change.</summary>
	public bool NotUseButton
	{
		get { return is_sealed_skill || Time.time < m_ForceNotUseEndTime; }
	}

	void Awake()
	{
		ButtonDownEvent += delegate { return Input.GetButtonDown(m_KeyName); };
		ButtonUpEvent += delegate { return Input.GetButtonUp(m_KeyName); };
		ButtonPressingEvent += delegate { return Input.GetButton(m_KeyName); };
		ButtonDownExecEvent += delegate
		{
			TouchStartTime = Time.time;
			CancelFlag = false;
		};
		ButtonUpExecEvent += delegate
		{
			ButtonReleaseExec();
		};
		m_BornPos = transform.localPosition;
		SetFrameSpriteAtlas(null);
		Init();
	}

	protected override void Update()
	{
		CheckRemoveChargeEffect();
		if (IsDeadCheck())
		{
			return;
		}
		base.Update();
		ShortCutUpdate();
	}

	/// <summary>Sets the frame sprite of the button (the renewal UI variant uses its own atlas).</summary>
	protected virtual void SetFrameSpriteAtlas(UIAtlas normalAtlas)
	{
		if (frame_texture != null && normalAtlas != null)
		{
			frame_texture.atlas = normalAtlas;
		}
	}

	/// <summary>Receiver of the release: method_name is sent to obj with the button type.</summary>
	public void SetSendObject(GameObject obj, string method_name)
	{
		m_EventReceiver = obj;
		m_CallWhenSelected = method_name;
	}

	/// <summary>
	/// Reports the release of a usable slot to the receiver (the shortcut registration while it is open); else an
	/// item slot uses its item, once no item of the bar is being used (the player reads the skill, attack and emotion
	/// slots' releases).
	/// </summary>
	public void ButtonReleaseExec()
	{
		bool canceled = CancelFlag;
		CancelFlag = false;
		if (canceled || IsUnavailable || ShortCutKind == ShortcutKind.Non)
		{
			return;
		}
		TouchButtonManager.SetNow(m_ButtonType);
		if (m_EventReceiver != null)
		{
			m_EventReceiver.SendMessage(m_CallWhenSelected, (object)m_ButtonType, SendMessageOptions.DontRequireReceiver);
		}
		else if (ShortCutKind == ShortcutKind.Item && ItemInfo != null && !UsedFlag)
		{
			ShortCutManager.m_inst.AllItemUseFlag(true);
			ShortCutManager.m_inst.StartCoroutine(ShortCutManager.m_inst.ShortCutItemUse(this));
		}
	}

	/// <summary>Empties the slot and clears every display.</summary>
	public void Init()
	{
		DataReset();
		IsUnavailable = false;
		CancelFlag = false;
		UsedFlag = false;
		ButtonReset();
	}

	/// <summary>Empties the slot.</summary>
	public void DataReset()
	{
		ShortCutKind = ShortcutKind.Non;
		SkillInst = null;
		ItemInfo = null;
		EmotionEle = null;
		SpecialEle = null;
		is_sealed_skill = false;
		m_CoolStartTime = m_CoolEndTime = 0f;
		m_ForceNotUseEndTime = 0f;
		ChargeEffectReset();
	}

	/// <summary>Redraws the button for what the slot holds now.</summary>
	public void ButtonReset()
	{
		m_isPress = false;
		bool hasContent = ShortCutKind != ShortcutKind.Non;
		if (m_BtnTexture != null)
		{
			m_BtnTexture.enabled = hasContent;
		}
		if (m_DispNumLabel != null)
		{
			m_DispNumLabel.enabled = ShortCutKind == ShortcutKind.Item && ItemInfo != null;
		}
		ShortCutUpdate();
	}

	/// <summary>Redraws the button after its slot was set.</summary>
	public void Reset()
	{
		ButtonReset();
	}

	/// <summary>Shows or hides the skill boost frame and effect on the button.</summary>
	public void SetSkillBoostEnable(bool enable)
	{
		if (m_BoostFrameTexture != null)
		{
			m_BoostFrameTexture.enabled = enable;
			m_BoostFrameTexture.fillAmount = 1f;
		}
		if (m_BoostEffect != null)
		{
			m_BoostEffect.SetActive(enable);
		}
	}

	/// <summary>Drops the current press without triggering the slot.</summary>
	public void ButtonCancel()
	{
		if (m_isPress)
		{
			CancelFlag = true;
		}
		m_isPress = false;
		ChargeEffectReset();
	}

	/// <summary>A skill slot showing the skill's own icon.</summary>
	public void ShortCutSet(SkillInstance skill, string textureName, float coolStartTime, float coolEndTime)
	{
		DataReset();
		ShortCutKind = ShortcutKind.Skill;
		SkillInst = skill;
		SetIcon(textureName, AtlasKind.Skill);
		SetSkillCoolTime(coolStartTime, coolEndTime);
	}

	/// <summary>A skill slot with its weapon check state and seal state.</summary>
	public void ShortCutSet(SkillInstance skill, string textureName, float coolStartTime, float coolEndTime, EquipListResponsePacket eqListPacket, InventoryListResponsePacket.Bag[] eqListBags, float eqPacketUseTime, float forceNotUseSkillTime, bool isSealed)
	{
		ShortCutSet(skill, textureName, coolStartTime, coolEndTime);
		SetUsedWeaponCheckEqlistInfo(eqListPacket, eqListBags, eqPacketUseTime);
		SetForceNotUseSkill(forceNotUseSkillTime);
		is_sealed_skill = isSealed;
	}

	/// <summary>A skill slot showing the skill item's icon.</summary>
	public void ShortCutSet(SkillInstance skill, SkillItemElement skillItem)
	{
		ShortCutSet(skill, (skillItem != null) ? skillItem.icon_texture_name : string.Empty, skill.CoolStartTime, skill.CoolEndTime);
	}

	/// <summary>An item slot.</summary>
	public void ShortCutSet(ItemInfo info, float coolStartTime, float coolEndTime)
	{
		DataReset();
		ShortCutKind = ShortcutKind.Item;
		ItemInfo = info;
		SetIcon((info != null) ? info.m_itemTexture : string.Empty, AtlasKind.Item);
		SetCoolTime(coolStartTime, coolEndTime);
	}

	/// <summary>An emotion slot.</summary>
	public void ShortCutSet(EmotionElement emotion)
	{
		DataReset();
		ShortCutKind = ShortcutKind.Emotion;
		EmotionEle = emotion;
		if (m_BtnTexture != null && emotion != null)
		{
			m_BtnTexture.atlas = AtlasResources.inst.emotion_atlas1;
			m_BtnTexture.spriteName = emotion.icon_name;
		}
	}

	/// <summary>A special action slot (attack, jump, step, skill boost).</summary>
	public void ShortCutSet(ShortcutKind kind, SkillItemElement element, bool isSealed)
	{
		DataReset();
		ShortCutKind = kind;
		SpecialEle = element;
		is_sealed_skill = isSealed;
		SetIcon((element != null) ? element.icon_texture_name : string.Empty, AtlasKind.Skill);
	}

	/// <summary>Whether the slot triggers the given skill item.</summary>
	public bool IsInSkillItem(int skill_item_no)
	{
		if (SkillInst != null && SkillInst.SkillItemNo == skill_item_no)
		{
			return true;
		}
		return SpecialEle != null && SpecialEle.skill_item_no == skill_item_no;
	}

	public void SetCoolTime(float startTime, float endTime)
	{
		m_CoolStartTime = startTime;
		m_CoolEndTime = endTime;
	}

	public void SetSkillCoolTime(float startTime, float endTime)
	{
		SetCoolTime(startTime, endTime);
	}

	/// <summary>Window of the charge level being filled; (0, 0) empties the gauge.</summary>
	public void SetChargeTime(float startTime, float endTime)
	{
		m_ChargeStartTime = startTime;
		m_ChargeEndTime = endTime;
	}

	/// <summary>Shows the effect of a full charge (level maxChargeLv reached).</summary>
	public void ChargeEffectCreate(int maxChargeLv)
	{
		ChargingLevel = maxChargeLv + 1;
		if (m_EffectSprite != null)
		{
			m_EffectSprite.enabled = true;
		}
	}

	public void ChargeEffectReset()
	{
		ChargingLevel = 0;
		m_ChargeStartTime = m_ChargeEndTime = 0f;
		if (m_EffectSprite != null)
		{
			m_EffectSprite.enabled = false;
		}
		if (m_ChargeTexture != null)
		{
			m_ChargeTexture.enabled = false;
		}
	}

	/// <summary>Removes the charge effect once the button is no longer held.</summary>
	public void CheckRemoveChargeEffect()
	{
		if (!m_isPress && ChargingLevel > 0)
		{
			ChargeEffectReset();
		}
	}

	/// <summary>While the player is dead the press is dropped; returns whether he is.</summary>
	public bool IsDeadCheck()
	{
		if (PlayerController.inst == null || !PlayerController.inst.isDead)
		{
			return false;
		}
		ButtonCancel();
		return true;
	}

	public void SetUsedWeaponCheckEqlistInfo(EquipListResponsePacket eqListPacket, InventoryListResponsePacket.Bag[] bags, float useTime)
	{
		EquipListPacket = eqListPacket;
		EquipListBags = bags;
	}

	public void ResetUsedWeaponCheckEqlistInfo()
	{
		EquipListPacket = null;
		EquipListBags = null;
	}

	/// <summary>Blocks the slot for the given seconds (after an equipment change).</summary>
	public void SetForceNotUseSkill(float time)
	{
		m_ForceNotUseEndTime = (time > 0f) ? Time.time + time : 0f;
	}

	public void ResetForceNotUseSkill()
	{
		m_ForceNotUseEndTime = 0f;
	}

	/// <summary>Updates the cool time, charge, seal and item count displays.</summary>
	public void ShortCutUpdate()
	{
		float now = Time.time;
		bool cooling = m_CoolEndTime > now && m_CoolEndTime > m_CoolStartTime;
		if (m_CoolTexture != null)
		{
			m_CoolTexture.enabled = cooling;
			if (cooling)
			{
				m_CoolTexture.fillAmount = (m_CoolEndTime - now) / (m_CoolEndTime - m_CoolStartTime);
			}
		}
		if (m_CoolTimeLabel != null)
		{
			m_CoolTimeLabel.enabled = cooling;
			if (cooling)
			{
				m_CoolTimeLabel.text = Mathf.CeilToInt(m_CoolEndTime - now).ToString();
			}
		}
		bool charging = m_ChargeEndTime > m_ChargeStartTime;
		if (m_ChargeTexture != null)
		{
			m_ChargeTexture.enabled = charging;
			if (charging)
			{
				m_ChargeTexture.fillAmount = Mathf.Clamp01((now - m_ChargeStartTime) / (m_ChargeEndTime - m_ChargeStartTime));
			}
		}
		if (m_SealedSkillTexture != null)
		{
			m_SealedSkillTexture.enabled = NotUseButton;
		}
		if (m_DispNumLabel != null && ShortCutKind == ShortcutKind.Item && ItemInfo != null)
		{
			m_DispNumLabel.text = ItemInfo.m_itemNum.ToString();
		}
	}

	private enum AtlasKind
	{
		Skill,
		Item,
	}

	private void SetIcon(string spriteName, AtlasKind kind)
	{
		if (m_BtnTexture == null)
		{
			return;
		}
		m_BtnTexture.enabled = !string.IsNullOrEmpty(spriteName);
		if (!m_BtnTexture.enabled)
		{
			return;
		}
		if (kind == AtlasKind.Skill)
		{
			AtlasResources.inst.SetSkillSpriteAtlas(m_BtnTexture, spriteName);
		}
		else
		{
			AtlasResources.inst.SetItemSpriteAtlas(m_BtnTexture, spriteName);
		}
	}
}
