/*
 * Shows a paged leaderboard for one technical battle element, fetching solo, team or guild
 * rankings from the server according to the element's course. Create stores the element, the
 * player's clear info, the ranking mode and a close callback, and Start then runs InfoUpdate.
 * InfoUpdate fetches and sorts the rankings, fills in the player's own rank and score, builds the
 * team info popup, and shows page 1 through UpdateBar. Ten pooled bars are reused for every page,
 * and a separate top bar always holds first place. Clicking a bar opens a friend profile for solo
 * entries or fills the team info popup with members, and guild members are fetched on each click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TechBattleRanking : UiPanelControl
{
    //表示数
    private const int BAR_MAX = 10;

    /// <summary>
    /// These labels are filled from StringTable in Awake or InfoUpdate, and the button GameObjects
    /// are matched by name in OnChildClick.
    /// </summary>
    [SerializeField]
    private UILabel m_TitleLabel = null;                       //題名

    [SerializeField]
    private UILabel m_CloseButtonLabel = null;                 //閉じるボタン
    [SerializeField]
    private UILabel m_RankinRewardButtonLabel = null;          //ラインキング報酬ボタン

    [SerializeField]
    private UILabel m_BestRankLabel = null;                    //過去の最高順位表示
    [SerializeField]
    private UILabel m_BestTimeLabel = null;                    //過去の最高記録表示
    [SerializeField]
    private UILabel m_BestTimeTextLabel = null;                    //過去の最高記録表示

    /// <summary>
    /// Filled only when entry index 0 is drawn in UpdateBar and never hidden there, so it keeps
    /// showing first place on later pages; it also takes part in focus links.
    /// </summary>
    [SerializeField]
    private TechBattleRankingBar m_TopRankerBar = null;      //1位のランキング表示情報

    [SerializeField]
    private ScrollBarPanel_lambda m_ScrollBarPanel = null;

    [SerializeField]
    private BarPageControl m_BarPageCtrl = null;

    //ランキング表示用項目
    private List<TechBattleRankingBar> m_BarList = null;

    //対象となるデータ
    private GameObject m_BarPrefab = null;
    /// <summary>
    /// Read by InfoUpdate, ClickGuildBar and the reward menu for its course, type, name and id.
    /// </summary>
    private TechnicalBattleElement m_SelectTechnicalEle = null;
    /// <summary>
    /// Only its best_score is used; when it is null, InfoUpdate treats the player's score as 0.
    /// </summary>
    private TechnicalBattleClearInfo? m_MyClearInfo = null;
    private TechnicalBattleElement.Course m_Cource;
    private TechnicalBattleElement.Type m_Type;
    /// <summary>
    /// Total entries in the fetched array for the current course; it bounds the page count and the
    /// UpdateBar loop, and stays 0 if the course matches no branch in InfoUpdate.
    /// </summary>
    private int m_RankingMaxCount = 0;
    private int m_MyCharaNo = 0;
    private int m_MyGuildNo = 0;

    //ランキングのチーム情報メニュー
    private TechBattleRankingTeamInfo m_RankTeamInfoMenu = null;

    /// <summary>
    /// Invoked with CLOSE just before the panel destroys itself, from either the back button or the
    /// back key.
    /// </summary>
    private System.Action<GameConstants.WindowResult> m_Result = null;

    //現在選択中のバー
    TechBattleRankingBar m_SelectBar = null;

    /// <summary>
    /// Now fetches the current rankings; any other value fetches the last-week or past ones.
    /// </summary>
    private TechBattleRoomCreateMenu.RankingMode m_RankingMode;

    //ランキング情報
    TechnicalBattleRankingSingle[] m_SingleRankingInfos = null;
    TechnicalBattleRankingMulti[] m_MultiRankingInfos = null;
    TechnicalBattleRankingGuild[] m_GuildRankingInfos = null;
    /// <summary>
    /// Last guild member list returned by the server; ClickGuildBar overwrites it on every click,
    /// even for the same guild.
    /// </summary>
    TechnicalBattleGuildMemberListResponsePacket m_SelectGuildMenberList = null;

    //選択中の隊のリストのバーNo
    private int m_SelectGuildBarNo = 0;

    //最後に表示したバーのIndex
    private int m_ActiveMax = -1;

    public UIFocusableComponent m_FocusCom;

    /// <summary>
    /// 生成
    /// </summary>
    static public TechBattleRanking Create(System.Action<GameConstants.WindowResult> result, TechnicalBattleElement ele, TechnicalBattleClearInfo? info, TechBattleRoomCreateMenu.RankingMode mode)
    {
        TechBattleRanking rank = CommonApiBase.CreateUi("TechBattle/TechBattleRanking", "TechBattleRanking").GetComponent<TechBattleRanking>();

        rank.m_RankingMode = mode;

        // Keeps the prefab's z while centring the panel in x and y.
        rank.transform.localPosition = new Vector3(0, 0, rank.transform.localPosition.z);

        if (ele != null)
        {
            rank.m_SelectTechnicalEle = ele;
        }

        rank.m_MyClearInfo = info;

        rank.m_Result = result;

        return rank;
    }

    /// <summary>
    /// Builds the bar pool and focus list before any data arrives and wires the page change and bar
    /// click handlers. The player's character and guild numbers are cached here for colouring the
    /// player's own rows.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_BarList = new List<TechBattleRankingBar>();

        m_BarPrefab = (GameObject)Resources.Load("TechBattle/TechBattleRankingBar");
        m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_BACK_MENU);
        m_RankinRewardButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TECHNICAL_BATTLE_0046_REWARD);
        m_BestTimeTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TECHNICAL_BATTLE_0002_BEST_TIME);

        m_MyCharaNo = PlayerController.inst.fieldPlayer.playerNo;
        m_MyGuildNo = PlayerController.inst.fieldPlayer.guildNo;

        // -1 so the first guild bar clicked always counts as a change of selection.
        m_SelectGuildBarNo = -1;

        // CreateBar must run before SetFocus, because GetFocusObjList reads m_BarList.
        CreateBar();

        SetFocus();

        // Runs on every page change. Setting IsInfoReset first makes UpdateBar reopen the team
        // info popup with the new page's first bar. The selected bar is cleared after UpdateBar,
        // so a bar that UpdateBar reselected through ClickBar also goes back to the unselected
        // colour.
        m_BarPageCtrl.UpdateFunc = (int page) =>
        {
            if (m_RankTeamInfoMenu != null)
            {
                //情報をリセットできるようにしてもう一度読み直して開く
                m_RankTeamInfoMenu.IsInfoReset = true;
            }

            UpdateBar(page);

            if (m_SelectBar != null)
            {
                m_SelectBar.ChangeColor(false);
                m_SelectBar = null;
            }
        };

        //バーがクリックされた
        m_ScrollBarPanel.BarClickFunc = (bar) =>
        {
            // Guild bars need a server call for their members, so they run as a coroutine; solo
            // and team bars are handled at once from the data already loaded.
            if (m_Cource == TechnicalBattleElement.Course.BATTLE_ROYAL)
            {
                //隊メンバー情報
                StartCoroutine(ClickGuildBar(bar));
            }
            else
            {
                ClickBar(bar);
            }
        };
    }

    /// <summary>
    /// Focus is requested only after the fetch and the first page are drawn, so the focus links
    /// already point at the visible bars.
    /// </summary>
    IEnumerator Start()
    {
        //ランキング情報の取得と表示
        yield return InfoUpdate();

        UIFocusManager.RequestFocus(m_FocusCom);
    }

    /// <summary>
    /// ランキング情報の取得と表示
    /// </summary>
    private IEnumerator InfoUpdate()
    {
        CommonUtilBase.CreateConnectDialog();

        m_Cource = (TechnicalBattleElement.Course)m_SelectTechnicalEle.course;
        m_Type = (TechnicalBattleElement.Type)m_SelectTechnicalEle.type;

        //テキスト初期化
        m_TitleLabel.text = TechBattleManager.GetCourseNameText(m_Cource) + StringTable.GetStringTable(StringTable.TableData.COMMON_RANKING) + TechBattleManager.GetRuleNameText(m_Type) + StringTable.GetStringTable(StringTable.TableData.COMMON_RANKING) + m_SelectTechnicalEle.name;

        //単独
        if (m_Cource == TechnicalBattleElement.Course.SPECIAL)
        {
            //現在のランキング
            if (m_RankingMode == TechBattleRoomCreateMenu.RankingMode.Now)
            {
                yield return CommonApi.TechnicalBattleGetSingleRankingStart((TechnicalBattleRankingSingle[] rankings) =>
                {
                    m_SingleRankingInfos = rankings;
                }, m_SelectTechnicalEle.id);
            }
            else
            {
                yield return CommonApi.TechnicalBattleGetLastWeekSingleRankingStart((TechnicalBattleRankingSingle[] rankings) =>
                {
                    m_SingleRankingInfos = rankings;
                }, m_SelectTechnicalEle.id);
            }

            //全体の順位数
            m_RankingMaxCount = m_SingleRankingInfos.Length;
        }
        //マルチ
        else if (m_Cource == TechnicalBattleElement.Course.NORMAL)
        {
            //現在のランキング
            if (m_RankingMode == TechBattleRoomCreateMenu.RankingMode.Now)
            {
                yield return CommonApi.TechnicalBattleGetMultiRankingStart((TechnicalBattleRankingMulti[] rankings) =>
                {
                    m_MultiRankingInfos = rankings;
                }, m_SelectTechnicalEle.id);
            }
            else
            {
                yield return CommonApi.TechnicalBattleGetLastWeekMultiRankingStart((TechnicalBattleRankingMulti[] rankings) =>
                {
                    m_MultiRankingInfos = rankings;
                }, m_SelectTechnicalEle.id);
            }

            //全体の順位数
            m_RankingMaxCount = m_MultiRankingInfos.Length;
        }
        //バトルロイヤル
        else if (m_Cource == TechnicalBattleElement.Course.BATTLE_ROYAL)
        {
            yield return CommonApi.TechnicalBattleGetGuildRankingStart((TechnicalBattleRankingGuild[] rankings) =>
            {
                m_GuildRankingInfos = rankings;
            }, m_SelectTechnicalEle.id, m_RankingMode != TechBattleRoomCreateMenu.RankingMode.Now);

            //全体の順位数
            if (m_GuildRankingInfos.Length > 0)
            {
                m_RankingMaxCount = m_GuildRankingInfos.Length;
            }
            else
            {
                m_RankingMaxCount = 0;
            }
        }

        //自分の情報とランキングのソート
        int myScore = 0;
        if (m_MyClearInfo != null)
        {
            myScore = ((TechnicalBattleClearInfo)m_MyClearInfo).best_score;
        }

        // RankingSort reorders the stored arrays in place, so it must run before any UpdateBar
        // call. It returns the player's zero-based position or -1.
        int selectNumber = RankingSort(m_Cource, myScore);
        m_BestTimeLabel.text = TechBattleManager.GetBestScoreText(m_Type, myScore);

        //自分の表示
        if (selectNumber >= 0)
        {
            // Converts the zero-based position to a displayed rank: a result of 2 shows "3".
            m_BestRankLabel.text = (selectNumber + 1).ToString();
        }
        else
        {
            m_BestRankLabel.text = StringTable.GetStringTable(StringTable.TableData.TECHNICAL_BATTLE_0044_NON_RANK);
        }

        //ランキングのチーム情報メニュー
        m_RankTeamInfoMenu = TechBattleRankingTeamInfo.Create(this);

        m_BarPageCtrl.CalcMaxPage(m_RankingMaxCount, BAR_MAX);

        //1ページ目のランキング情報更新
        m_BarPageCtrl.NowPage = 1;
        UpdateBar(m_BarPageCtrl.NowPage);

        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// ランキングのバー生成
    /// </summary>
    private void CreateBar()
    {
        // Bars are created once, added to the scroll panel and hidden; UpdateBar only turns them
        // on and refills them.
        for (int cnt = 0; cnt < BAR_MAX; cnt++)
        {
            TechBattleRankingBar bar = CommonApiBase.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<TechBattleRankingBar>();
            m_ScrollBarPanel.AddBar(bar.gameObject);
            bar.gameObject.SetActive(false);
            m_BarList.Add(bar);
        }

        m_ScrollBarPanel.BarRoot.Reposition();
    }

    /// <summary>
    /// ランキング情報の更新
    /// </summary>
    private void UpdateBar(int nowPage)
    {
        //ページ番号からオフセット計算
        int offset = (nowPage - 1) * BAR_MAX;
        int index = 0;

        m_ActiveMax = -1;

        //一旦簡易的に見えなくする
        for (int cnt = 0; cnt < BAR_MAX; cnt++)
        {
            m_BarList[cnt].gameObject.SetActive(false);
        }

        // Resets the scroll position so each new page starts from its top bar.
        m_ScrollBarPanel.ScrollReset();

        //必要分更新し表示
        for (int cnt = 0; cnt < BAR_MAX; cnt++)
        {
            index = offset + cnt;

            //超えていたら終了
            if (index >= m_RankingMaxCount)
            {
                break;
            }

            //シングルランキング
            TechnicalBattleRankingSingle? singleRankingInfo = (m_SingleRankingInfos != null && index < m_SingleRankingInfos.Length) ? m_SingleRankingInfos[index] : (TechnicalBattleRankingSingle?)null;
            //マルチランキング
            TechnicalBattleRankingMulti? multiRankingInfo = (m_MultiRankingInfos != null && index < m_MultiRankingInfos.Length) ? m_MultiRankingInfos[index] : (TechnicalBattleRankingMulti?)null;
            //バトロワランキング
            TechnicalBattleRankingGuild? guildRankingInfo = (m_GuildRankingInfos != null && index < m_GuildRankingInfos.Length) ? m_GuildRankingInfos[index] : (TechnicalBattleRankingGuild?)null;

            //表示内容
            string name = string.Empty;
            string level = string.Empty;
            int score = 0;
            bool bMine = false;

            if (singleRankingInfo.HasValue)
            {
                var rankData = singleRankingInfo.Value;
                name = rankData.name;
                level = rankData.level.ToString();
                score = rankData.score;

                //自分なら色変更
                bMine = m_MyCharaNo == rankData.character_no;
            }
            else if (multiRankingInfo.HasValue)
            {
                var rankData = multiRankingInfo.Value;

                //メンバー毎に情報が違うので一人目の情報で表示
                name = rankData.memberS[0].name;
                level = rankData.memberS[0].level.ToString();
                score = rankData.score;

                //自分が含まれていれば色変更
                foreach (var member in rankData.memberS)
                {
                    if (m_MyCharaNo == member.character_no)
                    {
                        bMine = true;
                    }
                }
            }
            else if (guildRankingInfo.HasValue)
            {
                var rankData = guildRankingInfo.Value;
                name = rankData.guild_name;
                // Guild rows leave level empty, and the level caption is turned off below.
                score = rankData.score;

                //自分の隊なら色変更
                bMine = m_MyGuildNo == rankData.guild_no;
            }

            //1位は上部の枠にも表示
            var targetBars = new List<TechBattleRankingBar>();
            targetBars.Add(m_BarList[cnt]);
            // Entry 0 also updates the top bar with the same values, so both show first place.
            if (index == 0)
            {
                targetBars.Add(m_TopRankerBar);
            }

            foreach (var bar in targetBars)
            {
                bar.gameObject.SetActive(true);

                //ランク
                bar.RankLabel.text = (index + 1).ToString();
                //名前
                bar.NameLabel.text = name;
                //レベル
                bar.LevelLabel.text = level;

                //隊のランキングはレベルを表示しない
                bar.LevelTextLabel.enabled = !guildRankingInfo.HasValue;

                //タイム
                bar.TimeLabel.text = TechBattleManager.GetBestScoreText((TechnicalBattleElement.Type)m_SelectTechnicalEle.type, score);

                //隊のランキングは隊番号、それ以外は順位のIndex
                bar.Index = guildRankingInfo.HasValue ? guildRankingInfo.Value.guild_no : index;

                if (bMine) { bar.SetMyColor(); }
                else { bar.SetNormalColor(); }
                // Called on every filled bar, top bar included.
                bar.NotUserMode();
            }

            m_ActiveMax = cnt;

            //チーム情報を開いていたらページ先頭の情報で開き直す
            if (cnt == 0 && m_RankTeamInfoMenu != null && m_RankTeamInfoMenu.IsInfoReset)
            {
                m_RankTeamInfoMenu.IsInfoReset = false;

                if (m_Cource == TechnicalBattleElement.Course.BATTLE_ROYAL)
                {
                    StartCoroutine(ClickGuildBar(m_BarList[cnt].gameObject));
                }
                else if (m_Cource == TechnicalBattleElement.Course.NORMAL)
                {
                    ClickBar(m_BarList[cnt].gameObject);
                }
            }
        }

        //更新
        UpdateLinks();
    }

    /// <summary>
    /// ランキングのバークリック
    /// </summary>
    void ClickBar(GameObject barObject)
    {
        var bar = barObject.GetComponent<TechBattleRankingBar>();

        //情報のないバーは何もしない
        if (bar.Index < 0)
        {
            return;
        }

        //単独
        if (m_Cource == TechnicalBattleElement.Course.SPECIAL)
        {
            TechnicalBattleRankingSingle singleRankingData = m_SingleRankingInfos[bar.Index];

            //自分のキャラ
            if (singleRankingData.character_no == PlayerController.inst.fieldPlayer.playerNo)
            {
                // Returns before any colour change, so clicking the player's own solo row leaves
                // the current selection as it is.
                return;
            }

            //フレンド情報
            FriendProfileExec.Create((FriendManager.Result res) =>
            {
                gameObject.SetActive(true); //通常階層
            }, singleRankingData.character_no);
            gameObject.SetActive(false); //通常階層
        }
        //マルチ
        else
        {
            // Bar.Index is a position in the sorted team array, set by UpdateBar for non-guild
            // rows.
            TechnicalBattleRankingMulti multiRankingData = m_MultiRankingInfos[bar.Index];
            m_RankTeamInfoMenu.SetMemberInfo(multiRankingData.memberS, multiRankingData.memberS[0].name);
        }

        //選択中のバーの色を非選択状態にする
        if (m_SelectBar != null)
        {
            m_SelectBar.ChangeColor(false);
        }
        bar.ChangeColor(true);
        m_SelectBar = bar;
    }

    /// <summary>
    /// バトロワの隊ランキングクリック
    /// </summary>
    IEnumerator ClickGuildBar(GameObject barObject)
    {
        var bar = barObject.GetComponent<TechBattleRankingBar>();

        //選択が変わった場合は選択中の隊を更新
        if (m_SelectGuildBarNo != bar.Index)
        {
            // The negative check applies only when the selection changes; an unchanged Index
            // reuses the stored guild number.
            if (bar.Index < 0)
            {
                yield break;
            }

            m_SelectGuildBarNo = bar.Index;
        }

        //データ取得
        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.TechnicalBattleGuildMenberListStart((TechnicalBattleGuildMemberListResponsePacket res) =>
        {
            m_SelectGuildMenberList = res;
        }, m_SelectTechnicalEle.id, m_SelectGuildBarNo, m_RankingMode == TechBattleRoomCreateMenu.RankingMode.Past);
        // Closed right after the request coroutine finishes, before the response is used.
        CommonUtilBase.DeleteConnectDialog();

        //メンバーの表示用に変換
        var memberData = ConvertMenberInfo(ref m_SelectGuildMenberList.infoS);

        //隊のスロットでの情報表示
        m_RankTeamInfoMenu.SetMemberInfo(memberData.ToArray(), bar.NameLabel.text);
    }

    /// <summary>
    /// 隊員リストの編集
    /// </summary>
    List<TechnicalBattleRankingMulti.Info> ConvertMenberInfo(ref TechnicalBattleGuildMemberListResponsePacket.MemberInfo[] member)
    {
        //変換データ
        var infoList = new List<TechnicalBattleRankingMulti.Info>();

        //各隊員の情報取得
        int roop = 0;
        while (roop < member.Length)
        {
            //職業情報
            TechnicalBattleRankingMulti.Info Info = new TechnicalBattleRankingMulti.Info();

            Info.name = member[roop].name;
            Info.character_no = member[roop].character_no;
            Info.job_no = member[roop].job_no;
            // The guild response calls this field character_level, while the team record calls it
            // level.
            Info.level = member[roop].character_level;
            infoList.Add(Info);

            roop++;
        }

        return infoList;
    }

    /// <summary>
    /// ランキングをソート
    /// </summary>
    private int RankingSort(TechnicalBattleElement.Course in_course, int myScore)
    {
        //単独
        if (in_course == TechnicalBattleElement.Course.SPECIAL)
        {
            if (m_SingleRankingInfos == null || m_SingleRankingInfos.Length <= 0)
            {
                return -1;
            }

            //シングルランキングソート
            var sortList = new List<TechnicalBattleRankingSingle>(m_SingleRankingInfos);

            if (m_Type == TechnicalBattleElement.Type.SINGLE)
            {
                sortList.Sort((TechnicalBattleRankingSingle a, TechnicalBattleRankingSingle b) =>
                {
                    return b.score - a.score;
                });
                m_SingleRankingInfos = sortList.ToArray();

                // With scores sorted high to low, a last entry above myScore means the player's
                // best is below every listed entry. Example: last entry 500 and myScore 300 gives
                // -1. A myScore of 0 skips this test and falls through to the search.
                if (myScore > 0 && sortList[sortList.Count - 1].score > myScore)
                {
                    return -1;
                }
            }
            else if (m_Type == TechnicalBattleElement.Type.MULTI)
            {
                sortList.Sort((TechnicalBattleRankingSingle a, TechnicalBattleRankingSingle b) =>
                {
                    return a.score - b.score;
                });
                m_SingleRankingInfos = sortList.ToArray();

                // With scores sorted low to high, a last entry below myScore means the player's
                // best is worse than every listed entry.
                if (myScore > 0 && sortList[sortList.Count - 1].score < myScore)
                {
                    return -1;
                }
            }

            // The player's number is read from PlayerController here rather than from m_MyCharaNo.
            return sortList.FindIndex(entry =>
            {
                return entry.character_no == PlayerController.inst.fieldPlayer.playerNo;
            });
        }
        //マルチ
        else if (in_course == TechnicalBattleElement.Course.NORMAL)
        {
            if (m_MultiRankingInfos == null || m_MultiRankingInfos.Length <= 0)
            {
                return -1;
            }

            //マルチランキングソート
            var sortList = new List<TechnicalBattleRankingMulti>(m_MultiRankingInfos);

            if (m_Type == TechnicalBattleElement.Type.SINGLE)
            {
                sortList.Sort((TechnicalBattleRankingMulti a, TechnicalBattleRankingMulti b) =>
                {
                    return b.score - a.score;
                });
                m_MultiRankingInfos = sortList.ToArray();

                if (myScore > 0 && sortList[sortList.Count - 1].score > myScore)
                {
                    return -1;
                }
            }
            else if (m_Type == TechnicalBattleElement.Type.MULTI)
            {
                sortList.Sort((TechnicalBattleRankingMulti a, TechnicalBattleRankingMulti b) =>
                {
                    return a.score - b.score;
                });
                m_MultiRankingInfos = sortList.ToArray();

                if (myScore > 0 && sortList[sortList.Count - 1].score < myScore)
                {
                    return -1;
                }
            }

            // A team matches if any member has the player's character number; the first matching
            // team in sorted order wins.
            return sortList.FindIndex(team =>
            {
                TechnicalBattleRankingMulti.Info[] infos = team.memberS;
                int count = 0;
                while (count < infos.Length)
                {
                    TechnicalBattleRankingMulti.Info info = infos[count];
                    if (info.character_no == PlayerController.inst.fieldPlayer.playerNo)
                    {
                        return true;
                    }

                    count++;
                }

                return false;
            });
        }
        //バトロワ
        else
        {
            // This branch also handles any course other than SPECIAL and NORMAL.
            if (m_GuildRankingInfos == null || m_GuildRankingInfos.Length <= 0)
            {
                return -1;
            }

            var sortList = new List<TechnicalBattleRankingGuild>(m_GuildRankingInfos);

            if (m_Type == TechnicalBattleElement.Type.SINGLE)
            {
                sortList.Sort((TechnicalBattleRankingGuild a, TechnicalBattleRankingGuild b) =>
                {
                    return b.score - a.score;
                });
                m_GuildRankingInfos = sortList.ToArray();

                if (myScore > 0 && sortList[sortList.Count - 1].score > myScore)
                {
                    return -1;
                }
            }
            else if (m_Type == TechnicalBattleElement.Type.MULTI)
            {
                sortList.Sort((TechnicalBattleRankingGuild a, TechnicalBattleRankingGuild b) =>
                {
                    return a.score - b.score;
                });
                m_GuildRankingInfos = sortList.ToArray();

                if (myScore > 0 && sortList[sortList.Count - 1].score < myScore)
                {
                    return -1;
                }
            }

            // Guild rank is found by the player's guild number, so it is shared by all members of
            // the guild.
            return sortList.FindIndex(guildEntry =>
            {
                return guildEntry.guild_no == PlayerController.inst.fieldPlayer.guildNo;
            });
        }
    }

    /// <summary>
    /// 選択
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        string name = component.name;

        //ランキング報酬
        if (name == StringTable.GetStringTable(StringTable.TableData.TECHNICAL_BATTLE_0046_REWARD))
        {
            //ランキング報酬メニュー
            TechBattleRankRewardMenu.Create((GameConstants.WindowResult result) =>
            {
                // The reward menu's callback shows this panel again, and the team popup too for
                // non-solo courses, because both were hidden when the menu opened.
                gameObject.SetActive(true); //本体

                if (m_RankTeamInfoMenu != null && m_Cource != TechnicalBattleElement.Course.SPECIAL)
                {
                    m_RankTeamInfoMenu.gameObject.SetActive(true);
                }
            }, m_SelectTechnicalEle, m_RankingMode == TechBattleRoomCreateMenu.RankingMode.Past);

            gameObject.SetActive(false);

            if (m_RankTeamInfoMenu != null && m_Cource != TechnicalBattleElement.Course.SPECIAL)
            {
                m_RankTeamInfoMenu.gameObject.SetActive(false);
            }
        }
        else if (name == StringTable.GetStringTable(StringTable.TableData.COMMON_BACK_MENU))
        {
            // The callback runs before the popup and this panel are destroyed.
            m_Result(GameConstants.WindowResult.CLOSE);

            if (m_RankTeamInfoMenu != null)
            {
                Destroy(m_RankTeamInfoMenu.gameObject);
            }

            Destroy(gameObject);
        }
        else if (name == StringTable.GetStringTable(StringTable.TableData.COMMON_GUILD_NIGHT_MEMBER))
        {
            // For solo and team courses it acts like clicking the top bar. Guild courses need a
            // valid guild number first, because ClickGuildBar would otherwise keep the previously
            // selected guild.
            if (m_Cource != TechnicalBattleElement.Course.BATTLE_ROYAL)
            {
                ClickBar(m_TopRankerBar.gameObject);
            }
            else
            {
                if (m_TopRankerBar.Index >= 0)
                {
                    //隊メンバー情報
                    StartCoroutine(ClickGuildBar(m_TopRankerBar.gameObject));
                }
            }
        }
    }

    /// <summary>
    /// フィールド画面に戻る
    /// </summary>
    public override void OnBackKey()
    {
        m_Result(GameConstants.WindowResult.CLOSE);

        if (m_RankTeamInfoMenu != null)
        {
            Destroy(m_RankTeamInfoMenu.gameObject);
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// フォーカス設定
    /// </summary>
    void SetFocus()
    {
        //決定ボタン
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LIST, gameObject);

        m_FocusCom.onSubmitKeyAction = (GameObject obj) =>
        {
            if (m_RankTeamInfoMenu != null && obj != null)
            {
                //ポップアップを開いて遷移する時はポップアップに
                string name = obj.name;

                if (name == StringTable.GetStringTable(StringTable.TableData.COMMON_MEMBER) || name == StringTable.GetStringTable(StringTable.TableData.COMMON_GUILD_NIGHT_MEMBER))
                {
                    m_RankTeamInfoMenu.FocusReq();
                }
            }
        };

        m_FocusCom.OnCursorMoveAction = (GameObject obj) =>
        {
            if (m_RankTeamInfoMenu != null && obj != null)
            {
                //選択された項目
                string name = obj.name;

                if (name == StringTable.GetStringTable(StringTable.TableData.COMMON_BACK_MENU) || name == StringTable.GetStringTable(StringTable.TableData.COMMON_CLOSE))
                {
                    obj.SendMessage("Submit");
                }
            }
        };

        // Left and right moves come from the explicit links that UpdateLinks adds.
        m_FocusCom.disableDefaultLRMove = true;

        // Maps the cancel input to the close button's parent, which is the object the focus list
        // uses for that button.
        m_FocusCom.SetCancelButtonChange(m_CloseButtonLabel.transform.parent.gameObject);
    }

    /// <summary>
    /// リンク更新
    /// </summary>
    void UpdateLinks()
    {
        //リンクを更新
        m_FocusCom.SetParts(GetFocusObjList(), false);
        m_FocusCom.ResetItemLinkElem();

        //閉じるボタン
        var defObj = m_CloseButtonLabel.transform.parent.gameObject;
        //一番上のバー
        GameObject topObj = m_TopRankerBar.gameObject;
        //ページボタン
        var leftObj = m_BarPageCtrl.LeftArrowObject;
        var inputsObj = m_BarPageCtrl.PageInputObject;
        var rightObj = m_BarPageCtrl.RightArrowObject;

        //最後に表示しているバー、なければ一番上のバー
        GameObject activeObj = m_ActiveMax != -1 ? m_BarList[m_ActiveMax].gameObject : null;
        GameObject lastObj = activeObj != null ? activeObj : m_TopRankerBar.gameObject;

        List<UIFocusableItemLinkElem> itemLinkElems = new List<UIFocusableItemLinkElem>();

        //戻るボタン + ページボタン
        itemLinkElems.Add(new UIFocusableItemLinkElem(defObj, leftObj, topObj, null, null));
        itemLinkElems.Add(new UIFocusableItemLinkElem(leftObj, lastObj, defObj, inputsObj, null));

        itemLinkElems.Add(new UIFocusableItemLinkElem(inputsObj, lastObj, defObj, rightObj, leftObj));
        itemLinkElems.Add(new UIFocusableItemLinkElem(rightObj, lastObj, defObj, null, inputsObj));

        foreach (var elem in itemLinkElems)
        {
            m_FocusCom.AddItemLinkElem(elem);
        }
    }

    /// <summary>
    /// フォーカスの設定対象を取得
    /// </summary>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> objList = new List<GameObject>();

        //一番上は1位のバー
        objList.Add(m_TopRankerBar.gameObject);

        //各オブジェクト
        foreach (var bar in m_BarList)
        {
            objList.Add(bar.gameObject);
        }

        //グリッドボタン
        objList.AddRange(m_BarPageCtrl.GetFocusObjList());

        //閉じるボタン
        objList.Add(m_CloseButtonLabel.transform.parent.gameObject);

        return objList;
    }
}
