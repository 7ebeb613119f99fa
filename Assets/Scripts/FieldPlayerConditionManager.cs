/*
 * Tracks the timed status conditions shown on a field player, each an ICondition held in one list
 * that UpdateCondition advances by the elapsed time. SetCondition and SetBuf each rebuild their
 * own group: they end and drop the entries with trigger type 1 or 2 respectively, then start a
 * fresh condition for every active entry in the incoming info, while StartNormal ends and drops
 * everything. Each Start method builds its condition through an overridable factory, starts it
 * with an effect ID, icon name and trigger type, and appends it to the list. IsAnyCondition and
 * IsNotAction report whether at least one held condition answers yes.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldPlayerConditionManager
{
	/// <summary>
	/// Paired with the icon name of the same condition in its Start method below; both are passed
	/// to StartCondition.
	/// </summary>
	public static readonly string kStunEffectID = "\n\u0007E\u0019^\u000e\u0018B\u001fj)";
	public static readonly string kPoisonEffectID = "~ rT?(ymm";
	public static readonly string kSleepEffectID = "X%%v\u001d";
	public static readonly string kSickEffectID = "S\\!z";
	public static readonly string kSilenceEffectID = "tpKks[8~";
	public static readonly string kResistanceEffectID = "1Iv\u0012l6,//\u000eu%";
	public static readonly string kSealedSkillEffectID = "%M&\u0019=w/w4>";
	public static readonly string kBreakWeaponEffectID = "f0o#%#fr\u000b";
	public static readonly string kBreakArmorEffectID = "*m7)&\u001b`qv\u0001tz";
	public static readonly string kAntiHealEffectID = string.Empty;
	public static readonly string kFrostbiteEffectID = "\u001fu4s6-\u001cou";
	public static readonly string kStunIconName = "hX_/Jz\b{x0";
	public static readonly string kPoisonIconName = "S1HA*[`|";
	public static readonly string kSleepIconName = "T ^&~{l";
	public static readonly string kSickIconName = "UD|~Y7Rz";
	public static readonly string kSilenceIconName = string.Empty;
	public static readonly string kResistanceIconName = "\\1%\u001fb&3=G!j$";
	public static readonly string kSealedSkillIconName = "x%nX%\u007fnvh\u0017jU";
	public static readonly string kBreakWeaponIconName = "\tLBn[\u007fK(#u.~6";
	public static readonly string kBreakArmorIconName = "\u0006i[{cs7\u001ajxp\u0018";
	public static readonly string kAntiHealIconName = "+@y\u001b\u0005n{o?w=";
	public static readonly string kFrostbiteIconName = "dL\u001d3p:/\u007f\u007f,8.&";
	/// <summary>
	/// Passed to getBone in StartBreakArmor; when no bone is returned, the effect attaches to the
	/// controller object itself.
	/// </summary>
	private static readonly string kBreakArmorBoneName = "BONE_NAME_PLACEHOLDER";
	/// <summary>
	/// Entries leave this list only through SetCondition, SetBuf or StartNormal, and each is ended
	/// before it is removed; nothing here removes a condition when its time runs out.
	/// </summary>
	private List<ICondition> conditions = new List<ICondition>();
	public FieldPlayerConditionManager()
	{
	}
	
	/// <summary>
	/// Forwards delta_time to every held condition in list order. An empty list does nothing.
	/// </summary>
	public virtual void UpdateCondition(float delta_time)
	{
		for (
			int i = 0;
			i < conditions.Count;
			i++)
		{
			conditions[i].UpdateCondition(delta_time);
		}
	}
	
	/// <summary>
	/// Stops at the first condition that reports true; with no conditions it returns false.
	/// </summary>
	public bool IsAnyCondition()
	{
		for (
			int i = 0;
			i < conditions.Count;
			i++)
		{
			if (conditions[i].IsAnyCondition())
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same short-circuit scan as IsAnyCondition, but asks each condition whether it blocks action;
	/// one blocking condition is enough.
	/// </summary>
	public bool IsNotAction()
	{
		for (
			int i = 0;
			i < conditions.Count;
			i++)
		{
			if (conditions[i].IsNotAction())
			{
				return true;
			}
		}
		return false;
	}
    /// <summary>
    /// Every effect-and-icon condition is built here, so a subclass can override this to return a
    /// derived type without changing the Start methods.
    /// </summary>
    protected virtual EffectIconCondition CreateEffectIconCondition()
    {
        return new EffectIconCondition();
    }

    protected virtual SealedSkillCondition CreateSealedSkillCondition()
    {
        return new SealedSkillCondition();
    }

    protected void AddCondition(ICondition condition)
    {
        conditions.Add(condition);
    }

    /// <summary>
    /// Replaces the type-1 group with what info describes. Calling it twice with the same info
    /// leaves one copy of each condition, because the earlier ones are removed first.
    /// </summary>
    public virtual void SetCondition(FieldPlayerControllerInfo.ConditionInfo info, FieldPlayerController target_controller, LifeBarPanel life_bar_panel)
    {
        // Walks backwards so RemoveAt does not shift entries that are still to be visited; a
        // forward loop would skip the entry after each removal.
        for (int i = this.conditions.Count - 1; i >= 0; i--)
        {
            if (this.conditions[i].condition_trigger_type == 1)
            {
                // Ended before removal so the condition can undo its own effect and icon while it
                // is still referenced.
                this.conditions[i].EndCondition();
                this.conditions.RemoveAt(i);
            }
        }
        // A rest time of zero or less means the condition is inactive, so nothing is started for
        // it.
        if (info.stun_restTime > 0f)
        {
            this.StartStun(info.stun_restTime, target_controller, life_bar_panel);
        }
        if (info.sleep_restTime > 0f)
        {
            this.StartSleep(info.sleep_restTime, target_controller, life_bar_panel);
        }
        // Sealed skill is gated by the flag rather than by a time, and it runs for the longest
        // restricted skill time, with the per-skill map handed over.
        if (info.is_sealed_skill)
        {
            this.StartSealedSkill(info.longest_restrict_skill_rest_time, target_controller, life_bar_panel, info.restrictSkill);
        }
        if (info.poison_restTime > 0f)
        {
            this.StartPoison(info.poison_restTime, target_controller, life_bar_panel);
        }
        if (info.frostbite_restTime > 0f)
        {
            this.StartFrostbite(info.frostbite_restTime, target_controller, life_bar_panel);
        }
        if (info.sick_restTime > 0f)
        {
            this.StartSick(info.sick_restTime, target_controller, life_bar_panel);
        }
        if (info.silence_restTime > 0f)
        {
            this.StartSilence(info.silence_restTime, target_controller, life_bar_panel);
        }
        if (info.antiHeal_restTime > 0f)
        {
            this.StartAntiHeal(info.antiHeal_restTime, target_controller, life_bar_panel);
        }
        if (info.resistcond_restTime > 0f)
        {
            this.StartResistance(info.resistcond_restTime, target_controller, life_bar_panel);
        }
        // Hides the effects of every EffectIconCondition in the list, not only those just started,
        // so conditions from SetBuf are hidden too.
        if (OPCManager.inst.IsBlackListUnDisp && target_controller.fieldPlayer.playerType == GameConstants.PlayerType.kOPC && target_controller.IsBlackListResist)
        {
            this.SetEffectRender(false);
        }
    }

    /// <summary>
    /// Same rebuild as SetCondition, but for the type-2 group. Only a negative rate with time left
    /// counts: a weaponRate_val of -0.2 with 5 seconds left starts Break Weapon for 5 seconds,
    /// while +0.2 or a time of 0 starts nothing.
    /// </summary>
    public virtual void SetBuf(FieldPlayerController.IncompleteBufInfo buf, FieldPlayerController target_controller, LifeBarPanel life_bar_panel)
    {
        for (int i = this.conditions.Count - 1; i >= 0; i--)
        {
            if (this.conditions[i].condition_trigger_type == 2)
            {
                this.conditions[i].EndCondition();
                this.conditions.RemoveAt(i);
            }
        }
        if (buf.weaponRate_val < 0f && buf.weaponRate_restTime > 0f)
        {
            this.StartBreakWeapon(buf.weaponRate_restTime, target_controller, life_bar_panel);
        }
        if (buf.armorRate_val < 0f && buf.armorRate_restTime > 0f)
        {
            this.StartBreakArmor(buf.armorRate_restTime, target_controller, life_bar_panel);
        }
        // Repeats the hiding check from SetCondition, because the conditions added just above
        // start out visible.
        if (OPCManager.inst.IsBlackListUnDisp && target_controller.fieldPlayer.playerType == GameConstants.PlayerType.kOPC && target_controller.IsBlackListResist)
        {
            this.SetEffectRender(false);
        }
    }

    /// <summary>
    /// Ends and drops every condition of both groups. It does nothing when the list is already
    /// empty.
    /// </summary>
    public virtual void StartNormal(LifeBarPanel life_bar_panel)
    {
        for (int i = 0; i < this.conditions.Count; i++)
        {
            this.conditions[i].EndCondition();
        }
        this.conditions.Clear();
    }

    protected virtual void StartStun(float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel)
    {
        EffectIconCondition effectIconCondition = this.CreateEffectIconCondition();
        // The 1 matches the trigger type that SetCondition clears. Stun and Sleep are the only
        // conditions here that pass true as the final argument.
        effectIconCondition.StartCondition(time, target_controller, life_bar_panel, FieldPlayerConditionManager.kStunEffectID, FieldPlayerConditionManager.kStunIconName, 1, true);
        this.AddCondition(effectIconCondition);
    }

    protected virtual void StartPoison(float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel)
    {
        EffectIconCondition effectIconCondition = this.CreateEffectIconCondition();
        effectIconCondition.StartCondition(time, target_controller, life_bar_panel, FieldPlayerConditionManager.kPoisonEffectID, FieldPlayerConditionManager.kPoisonIconName, 1, false);
        this.AddCondition(effectIconCondition);
    }

    protected virtual void StartSleep(float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel)
    {
        EffectIconCondition effectIconCondition = this.CreateEffectIconCondition();
        effectIconCondition.StartCondition(time, target_controller, life_bar_panel, FieldPlayerConditionManager.kSleepEffectID, FieldPlayerConditionManager.kSleepIconName, 1, true);
        this.AddCondition(effectIconCondition);
    }

    protected virtual void StartSick(float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel)
    {
        EffectIconCondition effectIconCondition = this.CreateEffectIconCondition();
        effectIconCondition.StartCondition(time, target_controller, life_bar_panel, FieldPlayerConditionManager.kSickEffectID, FieldPlayerConditionManager.kSickIconName, 1, false);
        this.AddCondition(effectIconCondition);
    }

    protected virtual void StartSilence(float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel)
    {
        EffectIconCondition effectIconCondition = this.CreateEffectIconCondition();
        effectIconCondition.StartCondition(time, target_controller, life_bar_panel, FieldPlayerConditionManager.kSilenceEffectID, FieldPlayerConditionManager.kSilenceIconName, 1, false);
        this.AddCondition(effectIconCondition);
    }

    protected virtual void StartResistance(float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel)
    {
        EffectIconCondition effectIconCondition = this.CreateEffectIconCondition();
        // Attaches the effect to the player's own object at a height of tall minus 2.3; a player
        // with a tall of 3.0 gets 0.7. It also passes true in the last argument, where the Break
        // conditions pass false.
        effectIconCondition.StartCondition(time, target_controller, life_bar_panel, FieldPlayerConditionManager.kResistanceEffectID, FieldPlayerConditionManager.kResistanceIconName, 1, false, target_controller.gameObject, target_controller.fieldPlayer.tall - 2.3f, true);
        this.AddCondition(effectIconCondition);
    }

    /// <summary>
    /// Uses its own condition type and factory instead of EffectIconCondition, so SetEffectRender
    /// does not affect it.
    /// </summary>
    protected virtual void StartSealedSkill(float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel, CompactDictionary<int, float> sealed_skills)
    {
        SealedSkillCondition sealedSkillCondition = this.CreateSealedSkillCondition();
        sealedSkillCondition.StartCondition(time, target_controller, life_bar_panel, sealed_skills);
        this.AddCondition(sealedSkillCondition);
    }

    /// <summary>
    /// Both branches build the condition the same way and differ only in where the effect is
    /// parented.
    /// </summary>
    protected virtual void StartBreakWeapon(float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel)
    {
        EffectIconCondition effectIconCondition;
        GameObject parent;
        // Uses the right weapon's transform when there is one; otherwise the effect goes on the
        // player object.
        if (target_controller.right_weapon_transform != null)
        {
            effectIconCondition = this.CreateEffectIconCondition();
            parent = target_controller.right_weapon_transform.gameObject;
        }
        else
        {
            effectIconCondition = this.CreateEffectIconCondition();
            parent = target_controller.gameObject;
        }
        // Trigger type 2 puts this in the group that SetBuf clears. The -1 takes the place of the
        // height offset that StartResistance computes.
        effectIconCondition.StartCondition(time, target_controller, life_bar_panel, FieldPlayerConditionManager.kBreakWeaponEffectID, FieldPlayerConditionManager.kBreakWeaponIconName, 2, false, parent, -1f, false);
        this.AddCondition(effectIconCondition);
    }

    protected virtual void StartBreakArmor(float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel)
    {
        // Looks up the bone by name; when getBone finds nothing, the effect falls back to the
        // whole player object.
        Transform bone = target_controller.getBone(FieldPlayerConditionManager.kBreakArmorBoneName);
        GameObject parent;
        if (bone != null)
        {
            parent = bone.gameObject;
        }
        else
        {
            parent = target_controller.gameObject;
        }
        EffectIconCondition effectIconCondition = this.CreateEffectIconCondition();
        effectIconCondition.StartCondition(time, target_controller, life_bar_panel, FieldPlayerConditionManager.kBreakArmorEffectID, FieldPlayerConditionManager.kBreakArmorIconName, 2, false, parent, -1f, false);
        this.AddCondition(effectIconCondition);
    }

    protected virtual void StartAntiHeal(float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel)
    {
        EffectIconCondition effectIconCondition = this.CreateEffectIconCondition();
        effectIconCondition.StartCondition(time, target_controller, life_bar_panel, FieldPlayerConditionManager.kAntiHealEffectID, FieldPlayerConditionManager.kAntiHealIconName, 1, false);
        this.AddCondition(effectIconCondition);
    }

    protected virtual void StartFrostbite(float time, FieldPlayerController target_controller, LifeBarPanel life_bar_panel)
    {
        EffectIconCondition effectIconCondition = this.CreateEffectIconCondition();
        effectIconCondition.StartCondition(time, target_controller, life_bar_panel, FieldPlayerConditionManager.kFrostbiteEffectID, FieldPlayerConditionManager.kFrostbiteIconName, 1, false);
        this.AddCondition(effectIconCondition);
    }

    /// <summary>
    /// Applies the flag only to conditions that are EffectIconCondition; the as-cast yields null
    /// for any other kind, such as SealedSkillCondition, and those are skipped.
    /// </summary>
    public void SetEffectRender(bool flag)
    {
        for (int i = 0; i < this.conditions.Count; i++)
        {
            EffectIconCondition effectIconCondition = this.conditions[i] as EffectIconCondition;
            if (effectIconCondition != null)
            {
                effectIconCondition.SetRender(flag);
            }
        }
    }
}
