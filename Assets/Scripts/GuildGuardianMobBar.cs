/*
 * Shows one guild guardian as a row in a scroll list. SetParameter takes either a guild guardian
 * element or the player's own guardian data and stores it for callers to read back. It then looks
 * up the monster's display name in the global monster table. The element overload also switches
 * the background sprite and color to the selected look for rare guardians and to the normal look
 * otherwise. The own-data overload leaves the background unchanged.
 */
using UnityEngine;

public class GuildGuardianMobBar : ScrollBarBase
{
    [SerializeField]
    protected UISprite m_BackSprite;

    // このパネルで表示するゲストへのデータ
    private GuildGuardianElement m_GuardianElem;
    public GuildGuardianElement GuardianElem { get { return m_GuardianElem; } }

    // このパネルで表示する自分のゲストへのデータ
    private GuardianData? m_GuardianData;
    public GuardianData? GuardianData { get { return m_GuardianData; } }

    public static string ResPath { get { return "Prefabs/UI/GuildGuardianMobBar"; } }

    protected virtual void Awake()
    {

    }

    protected virtual void Start()
    {
        GetPanelRange();
    }

    /// <summary>
    /// 選択状態の表示色変更
    /// </summary>
    public void ChangeSelectColor()
    {
        m_BackSprite.spriteName = SELECT_SPRITE;
        m_BackSprite.color = SELECT_COLOR;
    }

    /// <summary>
    /// 非選択状態の表示
    /// </summary>
    public void ChangeNormalColor()
    {
        m_BackSprite.spriteName = NON_SELECT_SPRITE;
        m_BackSprite.color = NON_SELECT_COLOR;
    }

    /// <summary>
    /// データの表示
    /// </summary>
    /// <param name="elem">通常のギルドガーディアン</param>
    public void SetParameter(GuildGuardianElement elem)
    {
        m_GuardianElem = elem;
        // モンスター情報取得
        Monster Mob = GlobalResources.GLOBAL_RESOURCES.monsterData.find(m_GuardianElem.mob_no);
        
        // When the monster table has no entry for mob_no, the element's own name is shown instead.
        if (Mob != null)
        {
            m_NameLabel.text = Mob.monster_jname;
        }
        else
        {
            m_NameLabel.text = m_GuardianElem.name;
        }
        if (m_GuardianElem != null)
        {
            // Rare elements get the same sprite and color as the selected state, and all others
            // get the normal look.
            if (m_GuardianElem.rare == true)
            {
                ChangeSelectColor();
            }
            else
            {
                ChangeNormalColor();
            }
        }
    }

    /// <summary>
    /// データの表示
    /// </summary>
    /// <param name="data">自分が持っているギルドガーディアン</param>
    public void SetParameter(GuardianData? data)
    {
        m_GuardianData = data;
        // モンスター情報取得
        Monster Mob = GlobalResources.GLOBAL_RESOURCES.monsterData.find((int)data.Value.mob_no);

        // There is no fallback name here, so if the monster is not found the label keeps whatever
        // text it had before.
        if (Mob != null)
        {
            m_NameLabel.text = Mob.monster_jname;
        }
    }
}
