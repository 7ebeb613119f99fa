/*
 * Tracks a remaining seal time per skill key while showing a bound effect on the target and a
 * status icon on its life bar. StartCondition must run first: it creates the visuals and takes the
 * timer dictionary that UpdateCondition counts down. The condition counts as active while any
 * timer is above zero, and EndCondition removes the effect and icon.
 */
using System;
using UnityEngine;

public class SealedSkillCondition : ICondition
{
    public static readonly string kConditionEffectID;
    public static readonly string kConditionIconName;

    private EffectController m_condition_effect = null;
    private LifeBarPanel m_life_bar_panel = null;
    /// <summary>
    /// Maps a skill key to its seconds of seal left; StartCondition swaps in the caller's
    /// dictionary.
    /// </summary>
    private CompactDictionary<int, float> m_sealed_skills = new CompactDictionary<int, float>();

    protected CompactDictionary<int, float> sealed_skills{ get{ return m_sealed_skills; } }

    static SealedSkillCondition() {
        kConditionEffectID = Module.gwn<string>(3244174476u);
        kConditionIconName = Module.gwl<string>(2868249008u);
    }

    public virtual void StartCondition
        (float time,FieldPlayerController target_controller,LifeBarPanel life_bar_panel,CompactDictionary<int, float> sealed_skills) 
    {
        // The effect is bound to the target with zero offset and identity rotation, lasting the
        // given time.
        m_condition_effect = EffectManager.inst.MakeConditionEffect(
            kConditionEffectID,
            new Vector3(0.0f, 0.0f, 0.0f),
            Quaternion.identity,
            time,
            0.0f,
            1.0f,
            target_controller.gameObject,
            target_controller);

        if(life_bar_panel != null) {
            life_bar_panel.StatusEffectCreate(time, kConditionIconName);
        }

        m_sealed_skills = sealed_skills;
        m_life_bar_panel = life_bar_panel;
    }

    public int condition_trigger_type{
        get{ return 1; }
    }

    public virtual void UpdateCondition(float delta_time)
    {
        foreach(var key in m_sealed_skills.Keys)
        {
            // Clamped at zero: 0.5 left minus a 0.8 step gives 0, not -0.3.
            m_sealed_skills[key] = Math.Max(0.0f, m_sealed_skills[key] - delta_time);
        }
    }

    public bool IsAnyCondition()
    {
        // An empty dictionary or all-zero timers make this false.
        foreach(var val in m_sealed_skills.Values) if(val > 0.0f) return true;
        return false;
    }

    public bool IsNotAction()
    {
        // Sealing never blocks all actions.
        return false;
    }

    public virtual void EndCondition()
    {
        // Each part is checked separately since the panel may have been null at start.
        if(m_condition_effect != null)
        {
            EffectManager.inst.RemoveEffect(m_condition_effect);
        }
        
        if(m_life_bar_panel != null)
        {
            m_life_bar_panel.StatusEffectDelete(kConditionIconName);
        }
    }
}
