/*
 * Drives one row of a skill list UI. Assigning Element fills the name label and icon, and
 * SetNextSkillInfo fills the two level-up labels with a cost and caption, grayed out when the
 * player's level or points fall short. While the player's skill boost is on and the element's
 * trigger is 11, SetLabel shows a glow effect under the icon and records its time limit. Update
 * counts that time down and destroys the effect when it runs out, and DeleteBoostEffect ends it
 * early. SetNextSkillInfo reads Element without a null check, and its last branch overwrites the
 * name label that SetLabel wrote.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SkillItemBar : MonoBehaviour
{
    // スキル名表示ラベルへの参照
    [SerializeField] 
    UILabel m_SkillNameLabel = null;
    // テクスチャ表示部への参照
    [SerializeField] 
    UISprite m_SkillTexture = null;
    // ショートカット表示 
    [SerializeField] 
    UILabel m_ShortcutMark = null;
    // 背景 
    [SerializeField] 
    UISlicedSprite m_Background = null;
    [SerializeField]
    UILabel m_LevelUpTextLabel = null;

    [SerializeField]
    UILabel m_LevelUpNeedJexplabel = null;

    /// <summary>
    /// Prepended to label text as an NGUI color tag to gray it out; callers swap in string.Empty to
    /// keep the label's own color.
    /// </summary>
    string GRAY_TEXT_COLOR = "[808080]";

    // スキル効果時間演出用オブジェクト
    GameObject m_BuffEffectObj = null;

    /// <summary>
    /// Seconds left on the boost effect, set in SetLabel and counted down in Update; zero or less
    /// means the effect should be removed.
    /// </summary>
    float m_BuffRemainingTime = 0.0f;

    SkillItemElement m_Element;
    public SkillItemElement Element
    {
        get
        {
            return m_Element;
        }
        set
        {
            m_Element = value;
            // Every assignment refreshes the row, so setting Element redraws it; assigning null
            // leaves the old labels in place because SetLabel returns early.
            SetLabel();
        }
    }

    bool m_IsMaster;
    public bool IsMaster
    {
        get
        {
            return m_IsMaster;
        }
        set
        {
            m_IsMaster = value;
        }
    }

    /// <summary>
    /// Write-only: false switches the icon to the monochrome atlas sprite, true does nothing here,
    /// and nothing happens while Element is null.
    /// </summary>
    public bool IsTreeLearn{
        set {
            if (m_Element != null)
            {
                if (!value)
                {
                    //スキルを学べません
                    AtlasResources.inst.SetSkillSpriteAtlasMono(
                        m_SkillTexture , m_Element.icon_texture_name
                    );
                }
            }
        }
    }

    void Update()
    {
        if (m_Element != null)
        {
            if (m_Element.skill_item_no > 0)
            {
                // The countdown and removal run only for elements whose skill_item_no is above
                // zero. Once time runs out the effect is destroyed at once; with a 5 second limit
                // at 60 fps that is about 300 frames.
                if (m_BuffRemainingTime <= 0.0f)
                {
                    if (m_BuffEffectObj != null)
                    {
                        DestroyImmediate(m_BuffEffectObj);
                    }
                }
                else
                {
                    m_BuffRemainingTime -= Time.deltaTime;
                }
            }
            
        }
    }

    public void SetLabel()
    {
        if (m_Element == null)
        {
            return;
        }

        // The plain name comes first; non-unique, non-default skills then get a string from
        // Module.gwo and the level appended.
        m_SkillNameLabel.text = m_Element.japanese_name;

        // Default skills never show a level-up cost or caption.
        if (m_Element.IsDefaultSKill)
        {
            m_LevelUpNeedJexplabel.enabled = false;
            m_LevelUpTextLabel.enabled = false;
        }
        else
        {
            m_LevelUpNeedJexplabel.enabled = !m_Element.unique_flg;
            m_LevelUpTextLabel.enabled = !m_Element.unique_flg;

            if (!m_Element.unique_flg)
            {
                m_SkillNameLabel.text = m_SkillNameLabel.text 
                    + Module.gwo<string>(4283485795u) + m_Element.skill_level;
            }
        }

        AtlasResources.inst.SetSkillSpriteAtlas(
            m_SkillTexture, m_Element.icon_texture_name
        );

        // The effect shows only for trigger 11 elements, even while the player's boost is on.
        bool isBoost = PlayerController.inst.isSkillBoost;

        if (m_Element.trigger != 11)
        {
            isBoost = false;
        }

        // An existing effect is only hidden, not destroyed, so EffectCreate can reactivate it
        // later.
        if (!isBoost)
        {
            //ブーストブックを持っていなかったらエフェクトは生成しない
            if (m_BuffEffectObj != null && m_BuffEffectObj.activeSelf)
            {
                m_BuffEffectObj.SetActive(false);
            }
            
        }
        else
        {
            //エフェクトを出す
            //入手したブーストブックの経過時間をセットし、経過時間が0になるまでSkillICON周りにエフェクトを出す。
            m_BuffRemainingTime = PlayerController.inst.GetBoostLimitTime();

            // The remaining time is set before the effect is created or reused, so each call
            // restarts the countdown from the player's current boost limit.
            EffectCreate();
        }
    }

    public void SetEquipMark(bool in_enable)
    {
        // If the label isn't wired up, the call does nothing.
        if (m_ShortcutMark == null)
        {
            return;
        }

        m_ShortcutMark.enabled = in_enable;

        // Disabling only hides the label; the text and colors from the last enable stay.
        if (in_enable)
        {
            m_ShortcutMark.text = Module.gwp<string>(2329195885u);
            m_ShortcutMark.color = new Color32(0, 200, 255, 255);
            m_ShortcutMark.effectColor = new Color32(0, 0, 255, 255);
        }
    }

    /// <summary>
    /// スキル有効時間経過バーエフェクト生成
    /// </summary>
    void EffectCreate()
    {
        // An existing effect is reactivated rather than rebuilt, so repeated SetLabel calls don't
        // stack effects.
        if (m_BuffEffectObj != null)
        {
            m_BuffEffectObj.SetActive(true);
        }
        else
        {
            m_BuffEffectObj = EffectManager.GetBurstLightObject(
                                7,
                                m_SkillTexture.transform.localScale.x);
            // Parenting under the icon makes the effect follow it; its size was derived from the
            // icon's x scale.
            m_BuffEffectObj.transform.parent = m_SkillTexture.transform;
            m_BuffEffectObj.transform.localPosition = m_SkillTexture.transform.localPosition;

            m_BuffEffectObj.layer = AvabelLayerMask.inst.UI_EFFECT;

            // Only direct children move to the UI effect layer; deeper descendants keep their
            // layer.
            int childCount = 0;
            while (childCount < m_BuffEffectObj.transform.childCount)
            {
                m_BuffEffectObj.transform.GetChild(childCount).gameObject.layer = AvabelLayerMask.inst.UI_EFFECT;
                childCount++;
            }
        }
    }



    public void SetSpLabelText(string text)
    {
        // Null or empty text hides the caption instead of showing it blank.
        if (string.IsNullOrEmpty(text))
        {
            m_LevelUpTextLabel.enabled = false;
        }
        else
        {
            m_LevelUpTextLabel.text = text;
            m_LevelUpTextLabel.enabled = true;
        }
    }

    public void ChangeColor(bool isSelect)
    {
        if (isSelect)
        {
            // Selected rows use the light sprite with a translucent green tint (alpha 80);
            // unselected rows use the dark sprite with untinted white.
            m_Background.spriteName = "backLight";
            m_Background.color = new Color32(84, 255, 0, 80);
        }
        else
        {
            m_Background.spriteName = "backDark";
            m_Background.color = new Color32(255, 255, 255, 255);
        }
    }

    /// <summary>
    /// Checks run in order: tree-learned unique skills and default skills hide both labels; a null
    /// nextSkill uses this element's own cost; otherwise tree-learned skills show the cheapest next
    /// cost and the rest show this element's cost.
    /// </summary>
    public void SetNextSkillInfo(List<SkillItemElement> nextSkill, bool isTreeLearn , int possessionJExp , bool IsPreconditionSkill, short playerLv)
    {
        if (m_Element.unique_flg)
        {
            if (isTreeLearn == true)
            {
                m_LevelUpNeedJexplabel.enabled = false;
                m_LevelUpTextLabel.enabled = false;

                return;
            }
        }

        if (m_Element.IsDefaultSKill)
        {
            m_LevelUpNeedJexplabel.enabled = false;
            m_LevelUpTextLabel.enabled = false;

            return;
        }

        if (nextSkill == null)
        {
            m_LevelUpNeedJexplabel.enabled = false;
            m_LevelUpTextLabel.enabled = true;

            if (isTreeLearn == true)
            {
                m_LevelUpTextLabel.text = StringTable.GetStringTable(StringTable.TableData.JSKILL_STUDY_OK002);

                return;
            }

            // The cost label reappears only on the not-learned path, after the early return for
            // tree-learned skills.
            m_LevelUpNeedJexplabel.enabled = true;

            string color = GRAY_TEXT_COLOR;

            // Text stays gray unless both checks pass; limitLv 10, playerLv 12, costPoint 50 and
            // possessionJExp 40 stay gray because the points fall short.
            if (m_Element.limitLv <= playerLv && possessionJExp >= m_Element.costPoint)
            {
                color = string.Empty;
            }

            m_LevelUpTextLabel.text = color +
                StringTable.GetStringTable(StringTable.TableData.JSKILL_STUDY_ERR002) +
                Module.gwm<string>(4097245284u);

            m_LevelUpNeedJexplabel.text = color +
                string.Format(Module.gwm<string>(941424999u), m_Element.costPoint);

            return;
        }

        m_LevelUpNeedJexplabel.enabled = true;
        m_LevelUpTextLabel.enabled = true;

        if (isTreeLearn == true)
        {
            // Starting at int.MaxValue keeps the smallest cost among next skills: costs 300, 120
            // and 500 give 120. An empty list leaves int.MaxValue as the shown cost.
            int costPoint = int.MaxValue;

            for (int i = 0; i < nextSkill.Count; ++i)
            {
                if (costPoint >= nextSkill[i].costPoint)
                {
                    costPoint = nextSkill[i].costPoint;
                }
            }

            string color = GRAY_TEXT_COLOR;

            if (m_Element.limitLv <= playerLv && costPoint <= possessionJExp)
            {
                color = string.Empty;
            }

            m_LevelUpNeedJexplabel.text = color +
                string.Format(Module.gwo<string>(2818204747u), costPoint);

            m_LevelUpTextLabel.text = color +
                StringTable.GetStringTable(StringTable.TableData.JSKILL_STUDY_OK001) +
                Module.gwl<string>(1608236598u);

            return;
        }

        string textColor = GRAY_TEXT_COLOR;

        // Only this branch also requires IsPreconditionSkill before dropping the gray.
        if (m_Element.limitLv <= playerLv && possessionJExp >= m_Element.costPoint && IsPreconditionSkill)
        {
            textColor = string.Empty;
        }

        m_LevelUpNeedJexplabel.text = textColor +
            string.Format(Module.gwo<string>(2818204747u), m_Element.costPoint);

        m_LevelUpTextLabel.text = textColor +
            StringTable.GetStringTable(StringTable.TableData.JSKILL_STUDY_ERR002) +
            Module.gwo<string>(2547496306u);

        // Replaces the name SetLabel wrote, dropping any level suffix and applying the same gray
        // tag.
        m_SkillNameLabel.text = textColor + m_Element.japanese_name;
    }

    /// <summary>
    /// Hides both level-up labels without changing their text.
    /// </summary>
    public void DesableJexpLabel()
    {
        m_LevelUpNeedJexplabel.enabled = false;
        m_LevelUpTextLabel.enabled = false;

    }

    /// <summary>
    /// スキルブーストエフェクト削除
    /// </summary>
    public void DeleteBoostEffect()
    {
        // Unity's bool test on the object is false once it is destroyed. The time is zeroed so
        // Update stops counting, and Destroy takes effect at frame end, unlike the
        // DestroyImmediate in Update.
        if (m_BuffEffectObj)
        {
            m_BuffRemainingTime = 0.0f;
            Destroy(m_BuffEffectObj);
        }
    }
}
