/*
 * Shows one row of the login-reward list and plays a stamp animation on its icon. SetInfo fills
 * the labels from a day index and the reward data. StartLoginBonusAnimation enlarges the icon and
 * tweens it back to its resting scale. When the tween finishes, OnTweenScaleFinish shows the stamp
 * effect and starts a countdown that Update runs down before calling the caller's end callback.
 * The end callback is kept in m_animationEndProc between these steps.
 */
using System;
using UnityEngine;

public class LoginRewardBar : MonoBehaviour
{
	public UISprite Icon
	{
		get
		{
			return this.icon;
		}
	}

	private void Awake()
	{
		// The resting scale is recorded once, before any animation changes it, and is the target
		// the stamp tween returns to.
		this.m_baseIconScale = ((!(null != this.icon)) ? Vector3.one : this.icon.transform.localScale);
		this.m_effectTime = 0f;
	}

	private void Update()
	{
		// A positive m_effectTime means the stamp effect is playing. When it reaches zero, it is
		// clamped to 0 so the callback runs only once.
		if (this.m_effectTime > 0f)
		{
			this.m_effectTime -= Time.deltaTime;
			if (this.m_effectTime <= 0f)
			{
				this.m_effectTime = 0f;
				if (null != this.m_animationEndProc)
				{
					this.m_animationEndProc();
				}
			}
		}
	}

	public void SetInfo(int day, string reward, int rewardNum, bool clear)
	{
		// The key is built from day + 2, so a day of 0 looks up "SNS_LOGIN_BONUS_DAY2".
		this.daysLabel.text = StringTable.StringTableGetValue("SNS_LOGIN_BONUS_DAY" + (day + 2));
		this.rewardLabel.text = reward + "×" + rewardNum;
		// The icon shows only for cleared days.
		this.icon.enabled = clear;
		if (!clear)
		{
			this.daysLabel.color = Color.gray;
			this.rewardLabel.color = Color.gray;
		}
	}

	public void StartLoginBonusAnimation(Action animationEndProc)
	{
		// Without an icon or tween component, the callback runs at once, so callers always get
		// their end notice.
		if (null != this.icon)
		{
			if (null != this.iconTweenScale)
			{
				this.m_effectObject = EffectManager.GetLoginBonusStampEffectObject();
				if (null != this.m_effectObject)
				{
					this.m_effectObject.SetActive(false);
					// The effect is parented to this row and placed on the icon. Its layer is set
					// on the object and its direct children, so the UI camera draws it.
					this.m_effectObject.transform.parent = base.transform;
					this.m_effectObject.transform.localScale = Vector3.one;
					this.m_effectObject.transform.localPosition = this.icon.transform.localPosition;
					this.m_effectObject.layer = AvabelLayerMask.inst.UI;
					for (int i = 0; i < this.m_effectObject.transform.childCount; i++)
					{
						this.m_effectObject.transform.GetChild(i).gameObject.layer = AvabelLayerMask.inst.UI;
					}
				}
				this.icon.gameObject.SetActive(true);
				// The icon starts at five times its resting scale and shrinks back over 0.25
				// seconds.
				Vector3 value = this.m_baseIconScale * 5f;
				Vector3 baseIconScale = this.m_baseIconScale;
				// The curve is read before Begin and written back after it, so the component keeps
				// the curve it was set up with.
				AnimationCurve animationCurve = this.iconTweenScale.animationCurve;
				this.icon.transform.localScale = value;
				TweenScale.Begin(this.iconTweenScale.gameObject, 0.25f, baseIconScale);
				this.iconTweenScale.eventReceiver = base.gameObject;
				// The tween reports its end by calling this method name on this object.
				this.iconTweenScale.callWhenFinished = "OnTweenScaleFinish";
				this.iconTweenScale.animationCurve = animationCurve;
				this.m_animationEndProc = animationEndProc;
			}
			else if (null != animationEndProc)
			{
				animationEndProc();
			}
		}
		else if (null != animationEndProc)
		{
			animationEndProc();
		}
	}

	/// <summary>
	/// The end callback fires after the 0.75 s effect countdown in Update. With no effect
	/// object the countdown never starts, so the callback is called at once.
	/// </summary>
	private void OnTweenScaleFinish()
	{
		if (null != this.m_effectObject)
		{
			this.m_effectObject.SetActive(true);
			this.m_effectTime = 0.75f;
		}
		else if (null != this.m_animationEndProc)
		{
			this.m_animationEndProc();
		}
		// The sound plays whether or not an effect object exists.
		UISoundManager.PlaySound(UISoundManager.SoundType.LoginBonus);
	}

	[SerializeField]
	private UILabel daysLabel;

	[SerializeField]
	private UILabel rewardLabel;

	[SerializeField]
	private UISprite icon;

	[SerializeField]
	private TweenScale iconTweenScale;

	private Vector3 m_baseIconScale;

	private GameObject m_effectObject;

	private Action m_animationEndProc;

	/// <summary>
	/// This holds the seconds left in the stamp effect, and 0 means no countdown is running.
	/// </summary>
	private float m_effectTime;
}
