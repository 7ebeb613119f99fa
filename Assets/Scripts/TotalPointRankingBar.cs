/*
 * Shows one row of the total-point ranking: name, rank, points, a crown for ranks 1 to 10 and a
 * highlighted background for the player's own entry. Init fills the row and decides the highlight,
 * returning an account number that the caller can pass to later rows. MetaData fills only the
 * three labels. Awake and Start make sure a UiComponentControl exists and link it to the nearest
 * UiPanelControl above this object.
 */
using UnityEngine;

/// <summary>
/// トータルポイントランキングバークラス
/// </summary>
public class TotalPointRankingBar : BarBase {
    /// <summary>
    /// キャラクター名
    /// </summary>
    [SerializeField]
    private UILabel m_nameLabel = null;

    /// <summary>
    /// ランキング順位
    /// </summary>
    [SerializeField]
    private UILabel m_rankLabel = null;

    /// <summary>
    /// ランキングポイント
    /// </summary>
    [SerializeField]
    private UILabel m_pointLabel = null;

    /// <summary>
    /// 背景スプライト
    /// </summary>
    [SerializeField]
    private UISprite m_sprite = null;

    /// <summary>
    /// 王冠アイコン
    /// </summary>
    [SerializeField]
    private UISprite m_crownIcon = null;

    /// <summary>
    /// ランキングで使用するデータ
    /// </summary>
    private TotalPointRankingEventRanking m_element = null;

    /// <summary>
    /// 他プレイヤー背景
    /// </summary>
    private readonly string ANOTHER_SPRITE = typeof(TotalPointRankingBar).Name + "_img_ttrank_rankingbg";

    /// <summary>
    /// 自キャラ背景
    /// </summary>
    private readonly string MY_SPRITE = typeof(TotalPointRankingBar).Name + "_img_ttrank_rankingbg2";

    /// <summary>
    /// 順位が1位の時のスプライト名
    /// </summary>
    private readonly string RANK1_SPRITE = typeof(TotalPointRankingHeader).Name + "_img_ttrank_rankrdown3";

    /// <summary>
    /// 順位が2位の時のスプライト名
    /// </summary>
    private readonly string RANK2_SPRITE = typeof(TotalPointRankingHeader).Name + "_img_ttrank_rankrdown1";

    /// <summary>
    /// 順位が3位の時のスプライト名
    /// </summary>
    private readonly string RANK3_SPRITE = typeof(TotalPointRankingHeader).Name + "_img_ttrank_rankrdown2";

    /// <summary>
    /// 順位が4位の時のスプライト名
    /// </summary>
    private readonly string RANK4_SPRITE = typeof(TotalPointRankingHeader).Name + "_img_ttrank_rankrdown4";
    
    /// <summary>
    /// 自キャラ背景カラー
    /// </summary>
    private readonly Color32 MY_COLOR = new Color32(145,145,0,255);

    /// <summary>
    /// バーデータ
    /// </summary>
    public override object MetaData {
        set {
            // The cast throws if the value is not a TotalPointRankingEventRanking, and the getter
            // returns the same object.
            m_element = (TotalPointRankingEventRanking)value;
            m_nameLabel.text = m_element.characterName;
            // Unlike Init, the rank is shown as a bare number with no format string, and the
            // background and crown are left as they are.
            m_rankLabel.text = m_element.rankingRank.ToString();


            m_pointLabel.text = m_element.rankingPoint.ToString();
        }
        get {
            return m_element;
        }
    }

    /// <summary>
    /// 処理開始前処理
    /// </summary>
    private void Awake() {
        // Adds the component only when it is missing, so Start's GetComponent below finds one.
        if ( gameObject.GetComponent<UiComponentControl>() == null ) {
            gameObject.AddComponent<UiComponentControl>();
        }
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    private void Start() {
        // Runs in Start, after every Awake, so the component added in Awake is already there.
        gameObject.GetComponent<UiComponentControl>().panelControll = NGUITools.FindInParents<UiPanelControl>(gameObject);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public int Init( TotalPointRankingEventRanking ele, int accountno ) {
        m_element = ele;

        m_nameLabel.text = m_element.characterName;
        // The rank is put into the format string from TP_RANKING_RANK.
        m_rankLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TP_RANKING_RANK),m_element.rankingRank.ToString());
        m_pointLabel.text = m_element.rankingPoint.ToString();

        // Resets the row to the other-player look and hides the crown before the checks below set
        // them again.
        m_sprite.color = Color.white;
        m_sprite.spriteName = ANOTHER_SPRITE;
        m_crownIcon.enabled = false;

        var ownCharacters = new System.Collections.Generic.List<ChrListResponsePacket.LoginCharacterInfo>();

        ownCharacters.AddRange(CharacterSelectWindow.m_ChrListResPacket.inCharaInfo);

        // Only ranks 1 to 10 get a crown; 0, negative ranks and ranks above 10 keep it hidden.
        if ( 0 < m_element.rankingRank && m_element.rankingRank <= 10 ) {
            m_crownIcon.enabled = true;

            if ( m_element.rankingRank == 1 ) {
                m_crownIcon.spriteName = RANK1_SPRITE;

            } else if ( m_element.rankingRank == 2 ) {
                m_crownIcon.spriteName = RANK2_SPRITE;

            } else if ( m_element.rankingRank == 3 ) {
                m_crownIcon.spriteName = RANK3_SPRITE;

            } else if ( 4 <= m_element.rankingRank ) {
                m_crownIcon.spriteName = RANK4_SPRITE;
            }
        }

        // A positive accountno means the player's account is already known, so the row is
        // highlighted only on an exact account match. This branch always returns 0.
        if ( accountno > 0 ) {
            if ( accountno == ele.accountNo ) {
                m_sprite.color = MY_COLOR;
                m_sprite.spriteName = MY_SPRITE;
            }

            return 0;
        }

        // With no known account, the row is highlighted if its character number matches any
        // character in the character list response. The row's account number is then returned so
        // the caller can pass it to later rows.
        for ( int i = 0; i < ownCharacters.Count; i++ ) {
            var chr = ownCharacters[i];
            if ( chr.inCharaNo == ele.characterNo ) {
                m_sprite.color = MY_COLOR;
                m_sprite.spriteName = MY_SPRITE;
                return ele.accountNo;
            }
        }

        return 0;
    }

}
