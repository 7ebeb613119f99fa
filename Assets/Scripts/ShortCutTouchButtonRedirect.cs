/*
 * Mirrors a shortcut touch button onto a second on-screen button while the source button's object
 * is inactive in the hierarchy. Each frame it copies the source's icon, cooldown, charge, effect,
 * boost frame and item-count visuals onto its own sprites and labels, and it forwards presses back
 * to the source. Update fixes the order: charge-effect cleanup and the dead check on the source
 * first, then the press state if the shortcut is usable, then the source's ShortCutUpdate, then
 * each copy step. The effect sprite and boost effect are created here on demand and destroyed when
 * the source stops showing them.
 */
using System;
using UnityEngine;

public class ShortCutTouchButtonRedirect : TouchButtonController
{
	/// <summary>
	/// Must be assigned before the first Update, which reads it without checking for null.
	/// </summary>
	public ShortCutTouchButtonController sourceButton { get; set; }

	private void Awake()
	{
		// Unity's legacy input is polled for the button named m_KeyName, so that input can drive
		// this button as well as touch.
		this.ButtonDownEvent += delegate()
		{
			return Input.GetButtonDown(this.m_KeyName);
		};
		this.ButtonUpEvent += delegate()
		{
			return Input.GetButtonUp(this.m_KeyName);
		};
		this.ButtonPressingEvent += delegate()
		{
			return Input.GetButton(this.m_KeyName);
		};
		this.m_BornPos = base.transform.localPosition;
		// Every overlay starts hidden, and the copy steps in Update turn each one on only while
		// the source's matching sprite is enabled.
		this.m_ChargeTexture.enabled = false;
		this.m_CoolTexture.enabled = false;
		this.m_CoolTimeLabel.enabled = false;
		if (this.m_EffectSprite != null)
		{
			this.m_EffectSprite.enabled = false;
		}
		this.m_SealedSkillTexture.enabled = false;
		this.m_BoostFrameTexture.enabled = false;
	}

	protected override void Update()
	{
		// While the source button is visible it runs itself, so this copy stays idle and changes
		// nothing.
		if (this.sourceButton.gameObject.activeInHierarchy)
		{
			return;
		}
		this.sourceButton.CheckRemoveChargeEffect();
		if (this.sourceButton.IsDeadCheck())
		{
			return;
		}
		// The source's press state is copied before base.Update so the base logic sees the
		// source's press; when the shortcut is not usable, the base update is skipped entirely.
		if (this.isUseOkay)
		{
			this.m_isPress = this.sourceButton.IsPress;
			base.Update();
		}
		// Runs before the copy steps so they read the source's state as updated this frame.
		this.sourceButton.ShortCutUpdate();
		this.UpdateTexture();
		this.UpdateCoolTime();
		this.UpdateCharge();
		this.UpdateEffect();
		this.UpdateBoostFrame();
		this.UpdateItemNumber();
	}

	private void OnDestroy()
	{
		// The effect sprite is parented under GameSystemBase.AnchorCenter rather than this object,
		// so it has to be destroyed explicitly.
		if (this.sourceButton != null)
		{
			this.sourceButton.ButtonCancel();
		}
		if (this.m_EffectSprite != null)
		{
			UnityEngine.Object.Destroy(this.m_EffectSprite.gameObject);
		}
	}

	public override void PressExec(bool isPress, TouchButtonController.TapState state)
	{
		base.PressExec(isPress, state);
		// The base handling always runs, but the press reaches the source only when the shortcut
		// is usable.
		if (!this.isUseOkay)
		{
			return;
		}
		this.sourceButton.PressExec(isPress, state);
	}

	private void UpdateCoolTime()
	{
		bool enabled = this.sourceButton.CoolTexture.enabled;
		if (this.m_CoolTexture.enabled != enabled)
		{
			this.m_CoolTexture.enabled = enabled;
		}
		// The icon is dimmed to coolColor (alpha 0.4) during cooldown and set back to white
		// otherwise.
		if (enabled)
		{
			this.m_CoolTexture.fillAmount = this.sourceButton.CoolTexture.fillAmount;
			this.m_BtnTexture.color = ShortCutTouchButtonRedirect.coolColor;
		}
		else
		{
			this.m_BtnTexture.color = ShortCutTouchButtonRedirect.normalColor;
		}
		enabled = this.sourceButton.CoolTimeLabel.enabled;
		if (this.m_CoolTimeLabel.enabled != enabled)
		{
			this.m_CoolTimeLabel.enabled = enabled;
		}
		if (enabled)
		{
			this.m_CoolTimeLabel.text = this.sourceButton.CoolTimeLabel.text;
		}
	}

	private void UpdateCharge()
	{
		bool enabled = this.sourceButton.ChargeTexture.enabled;
		if (this.m_ChargeTexture.enabled != enabled)
		{
			this.m_ChargeTexture.enabled = enabled;
		}
		if (enabled)
		{
			this.m_ChargeTexture.fillAmount = this.sourceButton.ChargeTexture.fillAmount;
			this.m_ChargeTexture.color = this.sourceButton.ChargeTexture.color;
			// UpdateCharge runs after UpdateCoolTime, so a showing charge bar keeps the icon
			// dimmed even when the cooldown step has just set it white.
			this.m_BtnTexture.color = ShortCutTouchButtonRedirect.coolColor;
		}
	}

	private void UpdateEffect()
	{
		// The effect sprite exists only while the source has one: it is destroyed when the
		// source's is null and created lazily when it appears.
		if (this.sourceButton.EffectSprite == null)
		{
			if (this.m_EffectSprite != null)
			{
				UnityEngine.Object.Destroy(this.m_EffectSprite.gameObject);
				this.m_EffectSprite = null;
			}
			return;
		}
		if (this.m_EffectSprite == null)
		{
			this.EffectCreate();
		}
		this.m_EffectSprite.transform.localScale = this.sourceButton.EffectSprite.transform.localScale;
		this.m_EffectSprite.color = this.sourceButton.EffectSprite.color;
	}

	private void UpdateTexture()
	{
		bool enabled = this.sourceButton.BtnTexture.enabled;
		if (this.m_BtnTexture.enabled != enabled)
		{
			this.m_BtnTexture.enabled = enabled;
		}
		if (enabled)
		{
			// Atlas and sprite names are copied each frame the icon shows, so a shortcut set to
			// another skill or item shows its own.
			this.m_BtnTexture.atlas = this.sourceButton.BtnTexture.atlas;
			this.m_BtnTexture.spriteName = this.sourceButton.BtnTexture.spriteName;
			this.m_CoolTexture.atlas = this.sourceButton.CoolTexture.atlas;
			this.m_CoolTexture.spriteName = this.sourceButton.CoolTexture.spriteName;
			this.m_ChargeTexture.atlas = this.sourceButton.ChargeTexture.atlas;
			this.m_ChargeTexture.spriteName = this.sourceButton.ChargeTexture.spriteName;
			this.m_FrameTexture.atlas = this.sourceButton.FrameTexture.atlas;
			this.m_FrameTexture.spriteName = this.sourceButton.FrameTexture.spriteName;
		}
		// The sealed overlay's visibility is copied even when the icon itself is hidden.
		enabled = this.sourceButton.SealedSkillTexture.enabled;
		if (this.m_SealedSkillTexture.enabled != enabled)
		{
			this.m_SealedSkillTexture.enabled = enabled;
		}
	}

	private void UpdateItemNumber()
	{
		this.m_ItemNumLabel.enabled = this.sourceButton.DispNumLabel.enabled;
		if (this.m_ItemNumLabel.enabled)
		{
			// The scale is fixed at 35 by 35 rather than copied from the source label.
			this.m_ItemNumLabel.transform.localScale = new Vector3(35f, 35f, 1f);
			this.m_ItemNumLabel.color = this.sourceButton.DispNumLabel.color;
			this.m_ItemNumLabel.text = this.sourceButton.DispNumLabel.text;
			this.m_ItemNumLabel.effectColor = this.sourceButton.DispNumLabel.effectColor;
		}
	}

	private void EffectCreate()
	{
		// The sprite sits under AnchorCenter, so its position comes from this button's local
		// position, shifted left by half its width times this button's x scale; for example, an
		// effect x scale of 100 and a button scale of 0.8 move it 40 units left.
		this.m_EffectSprite = UIUtil.CreateUISprite(UIManager.touchAtlas, "border47", GameSystemBase.AnchorCenter.gameObject, "ShortCutButtonEffect");
		this.m_EffectSprite.gameObject.layer = AvabelLayerMask.inst.UI;
		this.m_EffectSprite.transform.localScale = this.m_FrameTexture.transform.localScale;
		Vector3 localPosition = base.transform.localPosition;
		localPosition.x -= this.m_EffectSprite.transform.localScale.x * 0.5f * base.transform.localScale.x;
		this.m_EffectSprite.transform.localPosition = localPosition;
		this.m_EffectSprite.depth = 0;
		this.m_EffectSprite.enabled = true;
	}

	private void UpdateBoostFrame()
	{
		bool enabled = this.sourceButton.BoostFrameTexture.enabled;
		// The colour is copied only when the visibility changes, while the fill amount is copied
		// every frame.
		if (this.m_BoostFrameTexture.enabled != enabled)
		{
			this.m_BoostFrameTexture.enabled = enabled;
			this.m_BoostFrameTexture.color = this.sourceButton.BoostFrameTexture.color;
		}
		if (enabled)
		{
			this.m_BoostFrameTexture.fillAmount = this.sourceButton.BoostFrameTexture.fillAmount;
			// The source's boost effect is instantiated once and parented here without keeping its
			// world position; each direct child's particle size is scaled by
			// LandscapeDeviceScreenHeight / DeviceScreenHeight (for 720 and 1080 that is about
			// 0.667), and particles the copy already emitted are cleared.
			if (this.m_BoostEffect == null && this.sourceButton.BoostEffect != null)
			{
				this.m_BoostEffect = UnityEngine.Object.Instantiate<GameObject>(this.sourceButton.BoostEffect);
				this.m_BoostEffect.transform.SetParent(base.transform, false);
				foreach (object child in this.m_BoostEffect.transform)
				{
					ParticleSystem particle = ((Transform)child).GetComponent<ParticleSystem>();
					particle.startSize *= (float)ScreenResolution.LandscapeDeviceScreenHeight / (float)ScreenResolution.DeviceScreenHeight;
					particle.Clear();
				}
			}
			return;
		}
		// Destroying the copy here makes the next showing instantiate a fresh one.
		if (this.m_BoostEffect != null)
		{
			UnityEngine.Object.Destroy(this.m_BoostEffect);
			this.m_BoostEffect = null;
		}
	}

	public override void PosSet(bool rescale, float scale, float adj_scale)
	{
		// The base position is (UIRootWidth/2, -UIRootHeight/2) minus m_Offset, with the rescale
		// branch widening x and lowering y by the extra size that scale adds. After scaling to
		// adj_scale, the button moves toward that corner by (1 - adj_scale) of the gap: with width
		// 1000, height 600, scale 1, offset (100, -80) and adj_scale 0.8, it goes from (400, -220)
		// to (420, -236).
		if (rescale)
		{
			float scaledWidth = GameSystemBase.UIRootWidth / scale;
			float extraHeight = GameSystemBase.UIRootHeight / scale - GameSystemBase.UIRootHeight;
			base.transform.localPosition = new Vector3(scaledWidth * 0.5f, GameSystemBase.UIRootHeight * -0.5f - extraHeight * 0.5f, base.transform.localPosition.z);
			base.transform.localPosition -= this.m_Offset;
			base.transform.localScale = new Vector3(adj_scale, adj_scale, 1f);
			float shrink = 1f - adj_scale;
			float toRight = GameSystemBase.UIRootWidth * 0.5f - base.transform.localPosition.x;
			float toBottom = GameSystemBase.UIRootHeight * -0.5f - base.transform.localPosition.y;
			base.transform.localPosition = new Vector3(base.transform.localPosition.x + toRight * shrink, base.transform.localPosition.y + toBottom * shrink, base.transform.localPosition.z);
			return;
		}
		base.transform.localPosition = new Vector3(GameSystemBase.UIRootWidth * 0.5f, GameSystemBase.UIRootHeight * -0.5f, base.transform.localPosition.z);
		base.transform.localPosition -= this.m_Offset;
	}

	/// <summary>
	/// Caches the item data lookup for the current shortcut item so it is repeated only when the
	/// item number changes.
	/// </summary>
	private ItemElement itemElement { get; set; }

	/// <summary>
	/// NotUseButton makes any kind usable. Otherwise a skill needs an instance whose skill_type is
	/// not 6, an item must be an equip item, emotion, attack, jump and step are always usable, and
	/// every other kind is not.
	/// </summary>
	protected virtual bool isUseOkay
	{
		get
		{
			if (this.sourceButton == null)
			{
				return false;
			}
			if (this.sourceButton.NotUseButton)
			{
				return true;
			}
			ShortcutKind shortCutKind = this.sourceButton.ShortCutKind;
			switch (shortCutKind)
			{
			case ShortcutKind.Skill:
				return this.sourceButton.SkillInst != null && this.sourceButton.SkillInst.normalSkill.skill_type != 6;
			case ShortcutKind.Item:
				return this.isUseOkayItem;
			case ShortcutKind.Emotion:
			case ShortcutKind.Attack:
			case ShortcutKind.Jump:
			case ShortcutKind.Step:
				return true;
			default:
				return false;
			}
		}
	}

	private bool isUseOkayItem
	{
		get
		{
			if (this.sourceButton == null)
			{
				this.itemElement = null;
				return false;
			}
			if (this.sourceButton.ItemInfo == null)
			{
				this.itemElement = null;
				return false;
			}
			// The cache is refreshed before the NotUseButton check, so it stays in step with the
			// source's item even when that early return is taken.
			if (this.itemElement == null || this.itemElement.itemNo != this.sourceButton.ItemInfo.m_itemNo)
			{
				this.itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.sourceButton.ItemInfo.m_itemNo);
			}
			if (this.sourceButton.NotUseButton)
			{
				return true;
			}
			if (this.sourceButton.ShortCutKind != ShortcutKind.Item)
			{
				return false;
			}
			if (this.itemElement == null)
			{
				return false;
			}
			return this.itemElement.isEquipItem;
		}
	}

	[SerializeField]
	private UISprite m_BtnTexture;

	[SerializeField]
	private UIFilledSprite m_CoolTexture;

	[SerializeField]
	private UIFilledSprite m_ChargeTexture;

	[SerializeField]
	private UISprite m_FrameTexture;

	[SerializeField]
	private UILabel m_ItemNumLabel;

	[SerializeField]
	private UILabel m_CoolTimeLabel;

	[SerializeField]
	private byte m_Priority;

	[SerializeField]
	private UISprite m_SealedSkillTexture;

	[SerializeField]
	private UISprite m_BoostFrameTexture;

	private static readonly Color coolColor = new Color(1f, 1f, 1f, 0.4f);

	private static readonly Color normalColor = Color.white;

	/// <summary>
	/// Created at runtime rather than serialized, and null whenever the source has no effect
	/// sprite.
	/// </summary>
	private UISprite m_EffectSprite;

	private GameObject m_BoostEffect;
}
