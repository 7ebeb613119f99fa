/*
 * A clickable row in a guild skill list. InfoUpdate fills in the name, the icon (in colour if
 * learned, monochrome if not) and the effect text, and for a type-1 skill still cooling down it
 * starts a countdown registered with the menu. Update recomputes the remaining seconds from the
 * clock each frame, refreshes the minute text, and at zero tells the menu to drop the skill.
 * BackColorCheck highlights a matching row, and OnClick forwards the click to the menu by method
 * name.
 */
using UnityEngine;

public class GuildSkillBar : MonoBehaviour {
    private const string NON_SELECT_SPRITE = "windowFrameBlack";
    private const string SELECT_SPRITE = "windowFrameWhite";

    [SerializeField]
    UILabel SkillNameLabel;
    [SerializeField]
    UILabel SkillEffectLabel;
    [SerializeField]
    UISprite SkillTexture;
    [SerializeField]
    UISlicedSprite Background;
    readonly Color32 NON_SELECT_COLOR = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
    readonly Color32 SELECT_COLOR = new Color32(0x54, 0xFF, 0x00, 0x50);

    private GuildSkillMenu eventReceiver;
    private string callWhenSelected;
    private UIPanel m_panel;
    private Transform parent;
    private GuildSkillElement element;
    private bool learnFlag;
    /// <summary>
    /// Null means no usage record, so no countdown is started and nothing is registered with the
    /// menu.
    /// </summary>
    private GuildSkillInfo? skillInfo;
    /// <summary>
    /// Remaining cooldown in seconds; Update only does work while this is positive.
    /// </summary>
    private float coolEndTime;
    private System.DateTime EnableTime;
    /// <summary>
    /// Remaining time at the last label refresh, used to refresh the text roughly once per minute.
    /// </summary>
    private float beforeCoolEndTime;
    private readonly int WINDOW_HALF_SIZE = 240;

    public float GetCoolTime()
    {
        // Reports zero when there is no usage record or the cooldown has expired.
        if (skillInfo != null)
        {
            return coolEndTime <= 0.0f ? 0.0f : coolEndTime;
        }
        return 0.0f;
    }

    public GuildSkillElement GetElement()
    {
        return element;
    }

    public bool GetLearnFlag()
    {
        return learnFlag;
    }

    void Start()
    {
        parent = transform.parent;
        // Expects the grandparent object to carry the UIPanel.
        m_panel = parent.parent.GetComponent<UIPanel>();
    }

    void Update()
    {
        if (coolEndTime > 0.0f)
        {
            coolEndTime = GetEnableTIme(EnableTime);
            if (skillInfo != null)
            {
                // Example: starting at 150 s, beforeCoolEndTime is 180, so the first refresh comes
                // at 120 s (showing 3), then at 60 s (showing 2).
                if (beforeCoolEndTime - coolEndTime >= 60)
                {
                    int ncoolMin = Mathf.FloorToInt(coolEndTime / 60.0f) + 1;
                    beforeCoolEndTime = coolEndTime;
                    SkillEffectLabel.text = "゛" + string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_SKILL_USED), ncoolMin.ToString());
                }
                // Once time runs out, the menu is told to remove the skill and the label reverts
                // to the cost; coolEndTime is no longer positive, so Update goes idle.
                if (coolEndTime <= 0.0f)
                {
                    eventReceiver.RemoveUsingSkill((GuildSkillInfo)skillInfo);
                    SkillEffectLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_SKILL_CONSUME_PP), element.use_cost_point);
                }
            }
        }
    }


    /// <summary>
    /// ele must be non-null; its fields are read without checks.
    /// </summary>
    public void InfoUpdate(GuildSkillMenu in_eventReceiver, string callName, GuildSkillElement ele, GuildSkillInfo? info, bool learn)
    {
        eventReceiver = in_eventReceiver;
        callWhenSelected = callName;
        element = ele;
        string icon_path = element.icon_path;
        skillInfo = info;
        SkillNameLabel.text = element.skill_name;
        learnFlag = learn;
        if (learnFlag)
            AtlasResources.inst.SetSkillSpriteAtlas(SkillTexture, icon_path);
        else
            AtlasResources.inst.SetSkillSpriteAtlasMono(SkillTexture, icon_path);
        // Only type-1 skills show the effect label; other types hide it and move the name to y =
        // 0.
        if (element.skill_type == 1)
        {
            // The countdown starts only if a usage record exists and its enable_time is still in
            // the future.
            if (skillInfo != null && GetEnableTIme(((GuildSkillInfo)skillInfo).enable_time) > 0.0f)
            {
                GuildSkillInfo enable_info = (GuildSkillInfo)skillInfo;
                SetCoolEndTime(enable_info.enable_time);
            }
            else
            {
                SkillEffectLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_SKILL_CONSUME_PP), element.use_cost_point);
            }
        }
        else
        {
            SkillEffectLabel.enabled = false;
            Vector3 skill_pos = SkillNameLabel.transform.localPosition;
            SkillNameLabel.transform.localPosition = new Vector3(skill_pos.x, 0, skill_pos.z);
        }
    }

    public void DummyInfoUpdate()
    {
        // With no receiver, OnClick does nothing for this placeholder row.
        eventReceiver = null;
        callWhenSelected = string.Empty;
        element = null;
        skillInfo = null;
        SkillNameLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_SKILL_ACQUIRE);
    }

    void SetCoolEndTime(System.DateTime endTIme)
    {
        EnableTime = endTIme;
        coolEndTime = GetEnableTIme(EnableTime);
        if (skillInfo != null)
        {
            // Rounds up to whole minutes: 150 s gives floor(2.5)+1 = 3, and beforeCoolEndTime
            // becomes 180.
            int ncoolMin = Mathf.FloorToInt(coolEndTime / 60.0f) + 1;
            beforeCoolEndTime = ncoolMin * 60;
            eventReceiver.AddUsingSkill((GuildSkillInfo)skillInfo);
            SkillEffectLabel.text = "゛" + string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_SKILL_USED), ncoolMin.ToString());
        }
    }

    float GetEnableTIme(System.DateTime enable_time)
    {
        float nowtime = 0;
        // Ticks are 100 ns, so scaling by 1e-7 gives seconds; the result is negative once
        // enable_time has passed.
        nowtime = (float)(enable_time.Ticks - System.DateTime.Now.Ticks) * 0.0000001f;
        return nowtime;
    }

    public void BackColorCheck(short effect_kind)
    {
        // Sprite and colour are reassigned only when the frame actually has to change.
        if (element.effect_kind == effect_kind)
        {
            if (Background.spriteName != "windowFrameWhite")
            {
                Background.spriteName = SELECT_SPRITE;
                Background.color = SELECT_COLOR;
            }
        }
        else if (Background.spriteName != NON_SELECT_SPRITE)
        {
            Background.spriteName = NON_SELECT_SPRITE;
            Background.color = NON_SELECT_COLOR;
        }
    }

    void OnClick()
    {
        if (eventReceiver != null)
            eventReceiver.SendMessage(callWhenSelected, this, SendMessageOptions.DontRequireReceiver);
    }
}
