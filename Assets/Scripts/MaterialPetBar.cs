/*
 * Drives one row of a material pet selection list built from NGUI widgets. Setting PetData looks
 * up the pet master entry and, when pet_no is positive, assigns Element, whose setter fills the
 * name, icon, experience text and rank stars. The lock sprite follows lock_flg. The Element setter
 * reads m_PetData, so PetData must be set first. Awake gathers the star sprites under m_RankRoot
 * and hides them. The other public methods move the row between selectable, unselectable with a
 * reason, absent and normal states by tinting widgets and toggling the description label.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// トーカネコテヰャ 素材ペット選択バー FFEXと同じプレハブを利用するとFFEXで作成したアセットの名前空間を参照してしまうためFF3用にコードをコピペしています
/// </summary>
public class MaterialPetBar : MonoBehaviour
{
    /// <summary>
    /// テヰャバーリソースパス
    /// </summary>
    public static readonly string BAR_RES_PATH = @"FF4/MaterialPetBar";

    /// <summary>
    /// ペット名ラベル
    /// </summary>
    [SerializeField]
    private UILabel m_NameLabel;

    /// <summary>
    /// 経験値ラベル
    /// </summary>
    [SerializeField]
    private UILabel m_ExpLabel;

    /// <summary>
    /// アイコンスプライト
    /// </summary>
    [SerializeField]
    private UISprite m_IconSprite;

    /// <summary>
    /// アイコンわく
    /// </summary>
    [SerializeField]
    private UISprite m_IconWaku;

    /// <summary>
    /// 鍵スプライト
    /// </summary>
    [SerializeField]
    private UISprite m_KeySprite;

    /// <summary>
    /// バーの背景
    /// </summary>
    [SerializeField]
    private UISprite m_BackSprite;

    /// <summary>
    /// ランクルート
    /// </summary>
    [SerializeField]
    private UIGrid m_RankRoot;

    /// <summary>
    /// 選択できない理由説明
    /// </summary>
    [SerializeField]
    private UILabel m_DescLabel;

    /// <summary>
    /// 星リスト
    /// </summary>
    private List<UISprite> m_StarIconList;

    // ----------
    // 膨れ上がる部分はPrivateに
    // ----------

    /// <summary>
    /// ペット要素
    /// </summary>
    private PetsElement m_Element;

    /// <summary>
    /// ペットデータ
    /// </summary>
    private PetData m_PetData;

    private ItemBarCommonParts commonParts;
    // Awake
    private void Awake()
    {
        // ランク表示を設定
        m_StarIconList = new List<UISprite>();
        GameObject starObj;
        UISprite sprite;
        // Every child of m_RankRoot is taken as a star sprite in child order, and the list index
        // later decides which stars are lit.
        for (int i = 0; i < m_RankRoot.transform.childCount; i++)
        {
            // 全部非表示で作ってるので表示処理はセットエレメントにまかせる
            starObj = m_RankRoot.transform.GetChild(i).gameObject;
            sprite = starObj.GetComponent<UISprite>();
            m_StarIconList.Add(sprite);
            starObj.SetActive(false);
        }

        commonParts.GetRankIcon(m_RankRoot, null);
    }

    /// <summary>
    /// ペット要素
    /// </summary>
    public PetsElement Element
    {
        get { return m_Element; }
        set
        {
            m_Element = value;

            // A null Element leaves the previous name, icon, experience and stars unchanged.
            if (m_Element != null)
            {
                // ペット名を設定
                m_NameLabel.text = m_Element.pet_name + "(" + m_PetData.st_lv;

                // アイコンを設定
                m_IconSprite.spriteName = m_Element.icon_path;

                // ペット経験値取得用
                PetLevelsElement levelElement = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(m_Element.exp_table_no, (short)m_PetData.st_lv);

                // 現在の経験値を計算（レベル経験値 + 付属経験値）
                int nowExp = 0;
                // When no level row matches exp_table_no and st_lv, nowExp stays 0 and the label
                // shows material_exp alone.
                if (levelElement != null)
                {
                    // Total experience is the level's cumulative total_exp plus st_exp. A third of
                    // it, by integer division, is added to material_exp for display. For example,
                    // total_exp 900 and st_exp 31 give 931 / 3 = 310.
                    nowExp = m_PetData.st_exp + levelElement.total_exp;
                }

                // 経験値ラベル設定
                m_ExpLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.DIALOG_TEXT_3100), m_Element.material_exp + (nowExp / 3));

                // 星を表示状態にする

                // 表示ランクスプライトインデックス
                int icoIndex;

                // ①ランク表示スプライトの種類
                icoIndex = ItemData.CalcRankIconIndex(m_Element.rank);

                // ②表示する星の数
                int itemBarIndex = m_Element.rank - ItemData.LankDispMax * icoIndex;

                // ③一定数のみランクを表示する
                for (int i = 0; i < m_StarIconList.Count; ++i)
                {
                    // Every star is hidden first, so a reused bar does not keep stars from a
                    // previous, higher-ranked pet.
                    var rankIconObject = m_StarIconList[i].gameObject;
                    // 毎度表示を消す
                    rankIconObject.SetActive(false);
                    m_StarIconList[i].enabled = false;

                    // itemBarIndex is the rank minus LankDispMax times the tier index. Stars below
                    // that index get the tier's sprite name and the rest stay hidden. For example,
                    // if LankDispMax were 5 and the tier index 1, rank 7 would light 2 stars.
                    if (i < itemBarIndex)
                    {
                        // 星を表示する
                        rankIconObject.SetActive(true);
                        m_StarIconList[i].spriteName = ItemData.LankIconName[icoIndex];
                        m_StarIconList[i].enabled = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// ペットデータ
    /// </summary>
    public PetData PetData
    {
        get { return m_PetData; }
        set
        {
            m_PetData = value;

            // ペットマスターを取得
            PetsElement petElement = GlobalResources.GLOBAL_RESOURCES.petsData.find(m_PetData.pet_no);

            // The master lookup runs for every value, but Element is reassigned only when pet_no
            // is above 0. Otherwise the bar keeps whatever Element display it had.
            if (0 < m_PetData.pet_no)
            {
                Element = petElement;
            }

            // 鍵を設定
            m_KeySprite.enabled = m_PetData.lock_flg;

        }
    }

    /// <summary>
    /// バックの色チェンジ
    /// </summary>
    /// <param name="isSelect"></param>
    public void ChangeColor(bool isSelect)
    {
        // Selected rows use white and others gray. The description label is not tinted here, so
        // callers set its color themselves.
        if (isSelect)
        {
            commonParts.ChangeColor(Color.white);
            m_ExpLabel.color = Color.white;
            m_NameLabel.color = Color.white;
            m_KeySprite.color = Color.white;
            m_IconWaku.color = Color.white;
            m_IconSprite.color = Color.white;
        }
        else
        {
            commonParts.ChangeColor(Color.gray);
            m_ExpLabel.color = Color.gray;
            m_NameLabel.color = Color.gray;
            m_KeySprite.color = Color.gray;
            m_IconWaku.color = Color.gray;
            m_IconSprite.color = Color.gray;
        }
    }

    /// <summary>
    /// 選択不可状態の設定
    /// </summary>
    public void DisableSelect(string reason)
    {
        // A gray tint plus cyan reason text marks the row as unselectable.
        ChangeColor(false);
        m_DescLabel.enabled = true;
        m_DescLabel.text = reason;
        m_DescLabel.color = Color.cyan;
    }

    /// <summary>
    /// 選択可能状態の設定
    /// </summary>
    public void EnableSelect()
    {
        ChangeColor(true);
        m_DescLabel.enabled = false;
    }

    /// <summary>
    /// データを持っていない
    /// </summary>
    /// <param name="desc"></param>
    public void NotExist(string desc)
    {
        // Hides the pet widgets and leaves only the description label, showing the given text.
        EnebleObjct(false);
        m_DescLabel.text = desc;
    }

    /// <summary>
    /// 普通状態にする（存在しているが、選択はしていない状態）
    /// </summary>
    public void ChangeNormal()
    {
        EnebleObjct(true);
        ChangeColor(true);
        m_DescLabel.color = Color.white;
        // Reassigning the stored PetData re-runs its setter, which refreshes the name, experience,
        // stars and lock icon after EnebleObjct has re-enabled them.
        this.PetData = m_PetData;

        // フラグを変更（最初の素材選択用のカーソル表示が出来るように）
        this.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// バーの表示状態を設定
    /// </summary>
    /// <param name="enable"></param>
    private void EnebleObjct(bool enable)
    {
        // The description label is the inverse of the pet widgets: it is visible exactly when they
        // are hidden.
        m_DescLabel.enabled = !enable;

        m_IconSprite.enabled = enable;
        m_IconWaku.enabled = enable;
        // The lock icon shows only when the bar is enabled and the pet is locked.
        m_KeySprite.enabled = enable & m_PetData.lock_flg;
        m_NameLabel.enabled = enable;
        m_ExpLabel.enabled = enable;
        m_RankRoot.enabled = enable;
    }

}
