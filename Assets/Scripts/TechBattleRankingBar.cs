/*
 * Drives one row of the ranking list. It recolours the row's five labels for the local player's
 * entry or for a normal entry, and blanks the row into a "Waiting" placeholder when no character
 * occupies it. It also swaps the background sprite and tint by selection state. SetMyColor and
 * SetNormalColor keep the IsMyColor flag in step with the colours, and NotUserMode builds on
 * SetNormalColor.
 */
using UnityEngine;

public class TechBattleRankingBar : MonoBehaviour
{
    // 順位
    [SerializeField] private UILabel m_RankLabel;
    // 名前
    [SerializeField] private UILabel m_NameLabel;
    // Lv
    [SerializeField] private UILabel m_LevelLabel;
    // クリアタイム
    [SerializeField] private UILabel m_TimeLabel;
    // レベル
    [SerializeField] private UILabel m_LevelTextLabel;
    // 背景部分
    [SerializeField] private UISprite m_Background;

    // 自分のキャラのインデックス番号
    private int m_Index;
    // 文字色を変えるかどうか
    private bool m_IsMyColor = false;

    /// <summary>
    /// 自分のキャラクターのインデックス番号
    /// </summary>
    public int Index
    {
        get { return m_Index; }
        // Set from outside; NotUserMode overwrites it with -1 to mark a row holding no character.
        set { m_Index = value;  }
    }

    /// <summary>
    /// 自分の文字色を変えるかどうか
    /// </summary>
    public bool IsMyColor
    {
        // Read-only here: it changes only through SetMyColor (true) and SetNormalColor (false).
        get { return m_IsMyColor; }

    }

    /// <summary>
    /// 順位を表示するラベル
    /// </summary>
    public UILabel RankLabel
    {
        get { return m_RankLabel; }
    }

    /// <summary>
    /// 名前を表示するラベル
    /// </summary>
    public UILabel NameLabel
    {
        get { return m_NameLabel; }
    }

    /// <summary>
    /// レベルを表示するラベル
    /// </summary>
    public UILabel LevelLabel
    {
        get { return m_LevelLabel; }
    }

    /// <summary>
    /// クリアした時間を表示するラベル
    /// </summary>
    public UILabel TimeLabel
    {
        get { return m_TimeLabel; }
    }

    /// <summary>
    /// レベルを表示するラベル
    /// </summary>
    public UILabel LevelTextLabel
    {
        get { return m_LevelTextLabel; }
    }

    /// <summary>
    /// 自分を表す順位表示
    /// </summary>
    public void SetMyColor()
    {
        // Opaque pure green, applied to all five labels so the local player's row stands out.
        Color32 color = new Color32( 0, 255, 0, 255 );

        {
            m_RankLabel.color = color;
            m_NameLabel.color = color;
            m_LevelLabel.color = color;
            m_TimeLabel.color = color;
            m_LevelTextLabel.color = color;
            // Turned back on because NotUserMode hides this label, and a row reused for a player
            // needs it visible again.
            m_LevelTextLabel.enabled = true;
            m_IsMyColor = true;
        }
 
    }

    /// <summary>
    /// 普通の状態
    /// </summary>
    public void SetNormalColor()
    {
        m_RankLabel.color = Color.white;

        {
            m_LevelTextLabel.color = Color.white;
            m_TimeLabel.color = Color.white;
            // Like SetMyColor, this re-enables the level text, undoing NotUserMode.
            m_LevelTextLabel.enabled = true;
            m_IsMyColor = false;
        }
        m_NameLabel.color = Color.white;
        m_LevelLabel.color = Color.white;
    }

    /// <summary>
    /// どのキャラクターも入っていない状態
    /// </summary>
    public void NotUserMode()
    {
        //==============================
        //  変更する部分
        //=============================
        SetNormalColor();

        //==============================
        //  表示の変更
        //---------------------------

        
        {
            // This block must come after SetNormalColor, because that call enables the level text
            // label, which is hidden again at the end of this block; -1 marks the slot as empty.
            m_Index = -1;
            m_RankLabel.text = "Waiting";
            m_NameLabel.text = string.Empty;
            m_LevelLabel.text = string.Empty;
            m_TimeLabel.text = "";
            m_LevelTextLabel.enabled = false;
        }
        //------------------------------------
    }

    /// <summary>
    /// 色を選択されているか否かで変える
    /// </summary>
    /// <param name="isSelect"> 選択されているか </param>
    public void ChangeColor( bool isSelect )
    {
        if( isSelect )
        {
            m_Background.spriteName = "schoolmate_normal";
            // Alpha 80 of 255 gives the selected sprite a translucent green wash; the other branch
            // resets to opaque white so no tint lingers after deselection.
            m_Background.color = new Color32( 84, 255, 0, 80 );
        }
        else
        {
            m_Background.spriteName = "schoolmate_unselect";
            // 選択されてないので白
            m_Background.color = new Color32( 255, 255, 255, 255 );
        }
    }
}
