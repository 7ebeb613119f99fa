using UnityEngine;

/// <summary>
/// エフェクトアイコン表示条件制御
/// </summary>
public class EffectIconCondition : ICondition
{
	/// <summary>
	/// 表示時間
	/// </summary>
	private float m_rest_time;
	/// <summary>
	/// 条件エフェクト
	/// </summary>
	private EffectController m_condition_effect;
	/// <summary>
	/// ライフバーパネル
	/// </summary>
	private LifeBarPanel m_life_bar_panel;
	/// <summary>
	/// 状態異常開始タイミング
	/// </summary>
	private int m_condition_trigger_type;
	/// <summary>
	/// 行動不能状態か
	/// </summary>
	private bool m_is_not_action_condition;
	/// <summary>
	/// アイコン名（ステータスエフェクト削除用）
	/// </summary>
	protected string m_icon_name;

	/// <summary>
	/// 状態異常開始
	/// </summary>
	/// :param target_controller:対象プレイヤー
	/// :param effect_id:エフェクトID
	/// :param icon_name:アイコン名
	public virtual void StartCondition(float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel, string effect_id, string icon_name, int condition_trigger_type, bool is_not_action_condition )
	{
		// Binds the effect to the target itself, 0.2 units below its tall value, and lets it
		// follow the target's rotation.
		StartCondition( time,  target_controller,  life_bar_panel,  effect_id,  icon_name,  condition_trigger_type,  is_not_action_condition, target_controller.gameObject, target_controller.fieldPlayer.tall - 0.2f, true);
	}

	/// <summary>
	/// 状態異常開始
	/// </summary>
	/// :param target_controller:対象プレイヤー
	/// :param effect_id:エフェクトID
	/// :param icon_name:アイコン名
	public virtual void StartCondition(float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel, string effect_id, string icon_name, int condition_trigger_type, bool is_not_action_condition, GameObject bind_target, float effect_height, bool is_bind_rotation)
	{
		// With no effect id the condition still runs its timer and icon, only without a visual
		// effect.
		if (!string.IsNullOrEmpty(effect_id))
		{
			// 条件エフェクト
			m_condition_effect = EffectManager.inst.MakeConditionEffect(effect_id, new Vector3(0.0f, effect_height, 0.0f), Quaternion.identity, time, 0.0f, 1.0f, bind_target, target_controller);
			// MakeConditionEffect may return null, in which case nothing is removed or hidden
			// later.
			if (m_condition_effect != null)
			{
				// エフェクトの回転追従
				m_condition_effect.is_bind_rotation = is_bind_rotation;
			}
		}
		// icon_nameがあればアイコンを表示する
		if (!string.IsNullOrEmpty(icon_name))
		{
			if (life_bar_panel != null)
			{
				// The icon is shown only when both an icon name and a panel are given.
				life_bar_panel.StatusEffectCreate(time, icon_name);
			}
		}
		// 時間設定
		m_rest_time = time;
		// ライフバーパネル
		m_life_bar_panel = life_bar_panel;
		// 状態異常開始タイミング
		m_condition_trigger_type = condition_trigger_type;
		// 行動不能状態か
		m_is_not_action_condition = is_not_action_condition;
		// Kept so EndCondition can remove the same icon; it may be null or empty when no icon was
		// shown.
		m_icon_name = icon_name;
	}

	/// <summary>
	/// 状態異常開始タイミング
	/// </summary>
	public int condition_trigger_type
	{
		get{ return m_condition_trigger_type; }
	}

	/// <summary>
	/// 更新
	/// </summary>
	/// :param delta_time:時間経過
	public void UpdateCondition(float delta_time)
	{
		// 時間経過による残り時間の更新
		if (0.0f < m_rest_time)
		{
			// Clamped at zero so the time never goes negative and IsAnyCondition turns false once
			// it runs out.
			m_rest_time = Mathf.Max(0.0f, m_rest_time - delta_time);
		}
	}

	/// <summary>
	/// 行動制限がかかっているか
	/// </summary>
	public bool IsAnyCondition()
	{
		return (0.0f < m_rest_time);
	}

	/// <summary>
	/// 行動不能状態か
	/// </summary>
	public bool IsNotAction()
	{
		// Only holds while time remains, so an action-blocking condition stops blocking on its own
		// when it expires.
		return m_is_not_action_condition && IsAnyCondition();
	}

	/// <summary>
	/// 終了
	/// </summary>
	public virtual void EndCondition()
	{
		// エフェクト、アイコン削除
		if (m_condition_effect != null)
		{
			// Removal is not cleared afterwards, so calling EndCondition twice asks the manager to
			// remove the same effect again.
			EffectManager.inst.RemoveEffect(m_condition_effect);
		}
		if (m_life_bar_panel != null)
		{
			m_life_bar_panel.StatusEffectDelete(m_icon_name);
		}
	}

	/// <summary>
	/// 表示の変更
	/// </summary>
	/// True : 表示
	/// False: 非表示
	public void SetRender(bool visible)
	{
		if ( m_condition_effect != null )
		{
			CommonUtilBase.RenderChange(m_condition_effect.gameObject, visible);
		}
	}
}
