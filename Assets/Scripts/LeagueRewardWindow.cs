/*
 * Shows the league ranking rewards for either the overall PvP ranking or the per-job PvP ranking,
 * with a pull-down to switch between them. Create loads the window from the UI root and stores the
 * player's league status response. Awake builds the category-to-display-name map and the close
 * label, and Start fills the pull-down from that map and loads the overall category. Each InitInfo
 * call rewrites the header from the stored response, destroys every bar and creates one bar per
 * reward element, then rebuilds keyboard focus. The status response must be set before Start runs,
 * because InitInfo reads its rank and rank_point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// リーグ報酬ウィンドウ
/// </summary>
public class LeagueRewardWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_leagueStatusNameLabel;

    [SerializeField]
    private UILabel m_leagueStatusPointLabel;

    [SerializeField]
    private UILabel m_rewardDetailLabel;

    [SerializeField]
    private UILabel m_closeButtonLabel;

    [SerializeField]
    private UISprite m_leagueStatusRankIconSprite;

    [SerializeField]
    private PullDownListButton m_PullDownListButton;

    [SerializeField]
    private ScrollBarPanel m_ScrollBarPanel;

    /// <summary>
    /// Drag panel collider, added to the focus list between the pull-down entries and the close
    /// button.
    /// </summary>
    [SerializeField]
    private GameObject m_dragPanelCol;

    /// <summary>
    /// Collects the bars handed back by CreateAndSetBar's completion callback; cleared at the start
    /// of each InitInfo.
    /// </summary>
    private List<LeagueRewardBar> m_BarList = new List<LeagueRewardBar>();

    private RewardCategory m_rewardCategory;

    /// <summary>
    /// Maps each category to its localized name; the values fill the pull-down, and a chosen name
    /// is mapped back to its key by a scan.
    /// </summary>
    private CompactDictionary<RewardCategory, string> m_CatNameDic;

    /// <summary>
    /// PVステータスのレスポンス
    /// </summary>
    private LeagueStatusGetResponse m_pvStatusResponse;

    /// <summary>
    /// GVリーグモードが有効か
    /// </summary>
    private bool m_enableGvLeagueMode;

    /// <summary>
    /// カテゴリ
    /// </summary>
    private enum RewardCategory
    {
        /// <summary>
        /// Default category, loaded in Start and used when a selected name matches no entry.
        /// </summary>
        PvP_Total = 0,
        PvP_Job,
    }

    /// <summary>
    /// インスタンス作成
    /// </summary>
    public static LeagueRewardWindow Create(LeagueStatusGetResponse pvRes)
    {
        var window = CommonApiBase
            .CreateUi(GameConstants.UI_ROOT_PATH,
            AssetName.LeagueRewardWindow.value)
            .GetComponent<LeagueRewardWindow>();

        // InitInfo dereferences this response, so a null here fails when the first category loads.
        window.m_pvStatusResponse = pvRes;
        return window;
    }

    protected override void Awake()
    {
        base.Awake();

        m_enableGvLeagueMode = LeagueUtil.IsEnableGvGLeagueMode();

        m_CatNameDic = new CompactDictionary<RewardCategory, string>();
        GenericDictionaryExtention.Add(m_CatNameDic, RewardCategory.PvP_Total, StringTable.GetStringTable(StringTable.TableData.LEAGUE_REWARD_CATEGORY_PVP_TOTAL));
        GenericDictionaryExtention.Add(m_CatNameDic, RewardCategory.PvP_Job, StringTable.GetStringTable(StringTable.TableData.LEAGUE_REWARD_CATEGORY_PVP_JOB));
        m_closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CANCEL);
    }

    private void Start()
    {
        {
            // Copies the display names into a list, because the pull-down is initialized from a
            // list of strings.
            string categoryName;
            var categoryNames = new System.Collections.Generic.List<string>();
            var vals = m_CatNameDic.Values;
            System.Collections.Generic.IEnumerator<string> enumerator = vals.GetEnumerator();
            try {
                while (enumerator.MoveNext()) {
                    categoryName = enumerator.Current;
                    categoryNames.Add(categoryName);
                }
            } finally {
                if (enumerator != null) {
                    enumerator.Dispose();
                }
            }

            // The selection callback scans every entry for a value equal to the chosen name; the
            // last match wins, and with no match it falls back to PvP_Total before reloading.
            m_PullDownListButton.Init(categoryNames, new Action<string>((selectedName) =>
            {
                var categoryEntries = GenericDictionaryExtention.GetEnumerable(m_CatNameDic);
                var entryEnumerator = categoryEntries.GetEnumerator();
                var kv = default(KeyValuePair<RewardCategory, string>);
                var rwkeyType = RewardCategory.PvP_Total;
                try {
                    while (entryEnumerator.MoveNext())
                    {
                        kv = entryEnumerator.Current;
                        if (kv.Value == selectedName)
                        {
                            rwkeyType = kv.Key;
                        }
                    }
                } finally {
                    entryEnumerator.Dispose();
                }
                StartCoroutine(InitInfo(rwkeyType));
            }));

            m_PullDownListButton.PermitSameSelect = false;
            // Initial load shows the overall ranking, matching the pull-down's first category
            // name.
            this.StartCoroutine(InitInfo(RewardCategory.PvP_Total));
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public IEnumerator Init(LeagueStatusGetResponse pvRes, LeagueGvStatusGetResponse gvRes)
    {
        // Replaces the stored response, then yields InitInfo directly so the caller's coroutine
        // resumes only after the bars are rebuilt.
        this.m_pvStatusResponse = pvRes;
        yield return this.InitInfo(RewardCategory.PvP_Total);

        yield break;
    }

    /// <summary>
    /// カテゴリ毎の初期化
    /// </summary>
    private IEnumerator InitInfo(RewardCategory category)
    {
        // The list is emptied so bars from the previous category are not kept alongside the new
        // ones.
        this.m_BarList.Clear();

        // The header depends only on the player and the stored response, not the category, so it
        // is identical on every reload.
        this.m_leagueStatusNameLabel.text = PlayerController.inst.fieldPlayer.playerName;
        LeagueUtil.SetRankSprite(this.m_leagueStatusRankIconSprite, this.m_pvStatusResponse.rank);
        this.m_leagueStatusRankIconSprite.enabled = true;
        this.m_leagueStatusPointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.LEAGUE_STATUS_RANK_POINT), this.m_pvStatusResponse.rank_point);
        this.m_rewardDetailLabel.text = StringTable.GetStringTable(StringTable.TableData.LEAGUE_REWARD_DETAIL);
        // Both reward arrays are fetched on every call; only the one matching the category is
        // turned into bars.
        var pv_element_array = GlobalResources.GLOBAL_RESOURCES.leagueRankingRewardData.findArray(
            LeagueRankingRewardElement.LEAGUE_MODE.PvP,
            LeagueRankingRewardElement.RANKING_MODE.TOTAL);
        var pv_job_element_array = GlobalResources.GLOBAL_RESOURCES.leagueRankingRewardData.findArray(
            LeagueRankingRewardElement.LEAGUE_MODE.PvP,
            LeagueRankingRewardElement.RANKING_MODE.JOB);
        // All existing bars are destroyed first, so switching category replaces the list instead
        // of appending to it.
        m_ScrollBarPanel.AllBarDestroy();
        if (category == RewardCategory.PvP_Total)
        {
            for (var ele_idx = 0; ele_idx < pv_element_array.Length; ele_idx++)
            {
                // The element index becomes the bar name prefix; for example, the third element
                // (index 2) gives "2_Child_" plus the prefab name.
                this.CreateRankingRewardBar(pv_element_array[ele_idx], ele_idx);
            }
        }
        else
        {
            for (var ele_idx = 0; ele_idx < pv_job_element_array.Length; ele_idx++)
            {
                this.CreateRankingRewardBar(pv_job_element_array[ele_idx], ele_idx);
            }
        }

        // Focus is rebuilt after the bars are created, so each reload gets a new focus component.
        SetFocus();

        yield break;
    }

    /// <summary>
    /// バーの生成
    /// </summary>
    private void CreateRankingRewardBar(object ele, int bar_index)
    {
        // Requests one bar. The setup callback picks a setter by the element's runtime type,
        // tested in this order, and an element of none of these types only has its name changed.
        this.m_ScrollBarPanel.CreateAndSetBar<LeagueRewardBar>((bar, idx) =>
        {
            if (ele is LeaguePvRankingRewardElement)
            {
                bar.SetPvRankingRewardInfo(ele as LeaguePvRankingRewardElement);
            }
            else if (ele is LeagueGvRankingRewardElement)
            {
                bar.SetGvRankingRewardInfo(ele as LeagueGvRankingRewardElement);
            }
            else if (ele is LeagueRankingRewardElement)
            {
                bar.SetRankingRewardInfo(ele as LeagueRankingRewardElement);
            }

            bar.gameObject.name = bar_index.ToString() + "_Child_" + bar.gameObject.name;
        }, (list) =>
        {
            // The completion callback appends the created bars to m_BarList.
            this.m_BarList.AddRange(list.ToArray());
        },
        1,
        LeagueRewardBar.ResPath,
        this);
    }

    /// <summary>
    /// 前の画面に戻る
    /// </summary>
    public override void OnBackKey()
    {
        CloseWindow();
    }

    /// <summary>
    /// ウインドウ内の各ボタン処理
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        // Buttons are identified by GameObject name; only the cancel label closes the window, and
        // other names are ignored.
        var click_component_name = component.name;
        if (click_component_name != null)
        {
            switch (click_component_name)
            {
                case "Label_Window_Cancel":
                    {
                        CloseWindow();
                    }
                    break;
            }
        }

        return;
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    private void CloseWindow()
    {
        Destroy(this.gameObject);
    }

    private UIFocusableComponent m_focusCom;
    /// <summary>
    /// Focus order is the pull-down's objects, then the drag panel collider, then the close label's
    /// parent object.
    /// </summary>
    public GameObject[] GetFocusObjList()
    {
        var objList = new List<GameObject>();
        objList.AddRange(m_PullDownListButton.GetFocusObjList());
        objList.Add(m_dragPanelCol);

        objList.Add(m_closeButtonLabel.transform.parent.gameObject);

        return objList.ToArray();
    }

    /// <summary>
    /// フォーカスセット
    /// </summary>
    private void SetFocus()
    {
        // The previous focus component is destroyed so repeated InitInfo calls do not stack focus
        // handlers.
        if (m_focusCom != null)
        {
            Destroy(m_focusCom.gameObject);
        }

        var focusCom = UIFocusableComponent.CreateAndSetFocus(
            GetFocusObjList(),
            UIFocusableComponent.OperationMode.RIGHT_LEFT_ONLY,
            this.gameObject);

        m_focusCom = focusCom;
    }
}
