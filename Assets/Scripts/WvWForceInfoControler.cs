/*
 * Holds the per-force WvW info fetched from the server, keyed by force number, and maps force
 * kinds to display names and rank icon sprite names. UpdateForceInfo must run before the instance
 * getters, because the map starts empty and is filled only by that coroutine's callback. The name
 * and icon helpers are static and read only the string table and global rank data.
 */
using System;
using System.Collections;

/// <summary>
/// WvW 勢力情報を制御するクラス
/// </summary>
public class WvWForceInfoControler
{
    /// <summary>
    /// 勢力情報
    /// </summary>
    private CompactDictionary<int, WvWForceInfo> m_ForceInfos;
    public CompactDictionary<int, WvWForceInfo> ForceInfos { get { return m_ForceInfos; } }

    /// <summary>
    /// 赤勢力情報
    /// </summary>
    public WvWForceInfo RedForce { get { return this.GetForceInfo(WvWPrepareWindow.eGroupKind.Red); } }

    /// <summary>
    /// 青勢力情報
    /// </summary>
    public WvWForceInfo BlueForce { get { return this.GetForceInfo(WvWPrepareWindow.eGroupKind.Blue); } }

    /// <summary>
    /// 緑勢力情報
    /// </summary>
    public WvWForceInfo GreenForce { get { return this.GetForceInfo((int)WvWPrepareWindow.eGroupKind.Green); } }

    /// <summary>
    /// 赤勢力名
    /// </summary>
    public static string RedName { get { return WvWForceInfoControler.GetForceName(WvWPrepareWindow.eGroupKind.Red); } }

    /// <summary>
    /// 青勢力名
    /// </summary>
    public static string BlueName { get { return WvWForceInfoControler.GetForceName(WvWPrepareWindow.eGroupKind.Blue); } }

    /// <summary>
    /// 緑勢力名
    /// </summary>
    public static string GreenName { get { return WvWForceInfoControler.GetForceName(WvWPrepareWindow.eGroupKind.Green); } }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public WvWForceInfoControler()
    {
        this.m_ForceInfos = new CompactDictionary<int, WvWForceInfo>(); 
    }

    /// <summary>
    /// 勢力情報を取得
    /// </summary>
    public WvWForceInfo GetForceInfo(int forceNo)
    {
        // Every force getter ends here, so a force missing from the last update shows up as
        // whatever the map's indexer does for a missing key.
        return this.m_ForceInfos[forceNo];
    }

    /// <summary>
    /// 勢力情報を取得
    /// </summary>
    public WvWForceInfo GetForceInfo(WvWPrepareWindow.eGroupKind forceNo)
    {        
        return this.GetForceInfo((int)forceNo);
    }

    /// <summary>
    /// 勢力情報更新
    /// </summary>
    public IEnumerator UpdateForceInfo()
    {      
        // The do/while(false) runs its body exactly once.
        do
        {
            yield return CommonApi.WvWGetforceInfo(dst =>
            {
                // データクリア
                this.m_ForceInfos.Clear();

                if (dst != null)
                {
                    foreach (WvWForceInfo force in dst)
                    {
                        this.m_ForceInfos.Add(force.force_no, force);
                    }
                }
            });

        } while (false);

        yield break;
    }

    /// <summary>
    /// 勢力名を取得
    /// </summary>
    /// <param name="forceNo">勢力番号</param>
    /// <returns>勢力名</returns>
    public static string GetForceName(int forceNo)
    {
        // Each case compares against the enum value cast to int, so the int and enum overloads
        // give the same string for the same force.
        switch (forceNo)
        {
            case (int)WvWPrepareWindow.eGroupKind.Red:
            {
                return StringTable.GetStringTable(StringTable.TableData.EN_KEYWORD_WVW_1132);
            }
            case (int)WvWPrepareWindow.eGroupKind.Blue:
            {
                return StringTable.GetStringTable(StringTable.TableData.EN_KEYWORD_WVW_1133);
            }
            case (int)WvWPrepareWindow.eGroupKind.Green:
            {
                return StringTable.GetStringTable(StringTable.TableData.EN_KEYWORD_WVW_1134);
            }
            default:
            {
                // Numbers outside the three forces get an empty name instead of an exception.
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// 勢力名を取得
    /// </summary>
    /// <param name="forceNo">勢力番号</param>
    /// <returns>勢力名</returns>
    public static string GetForceName(WvWPrepareWindow.eGroupKind forceNo)
    {
        return WvWForceInfoControler.GetForceName((int)forceNo);
    }

    /// <summary>
    /// 勢力アイコン名を取得
    /// </summary>
    /// <param name="forceNo">勢力番号</param>
    /// <returns>勢力アイコン名</returns>
    public static string GetForceIconName(int forceNo, int rank_id = 0)
    {
        // Enum.IsDefined rejects numbers with no named eGroupKind member, which then return an
        // empty string.
        if (Enum.IsDefined(typeof(WvWPrepareWindow.eGroupKind), forceNo) == true)
        {
            return WvWForceInfoControler.GetForceIconName((WvWPrepareWindow.eGroupKind)forceNo, rank_id);
        }

        return string.Empty;
    }

    /// <summary>
    /// 勢力アイコン名を取得
    /// </summary>
    /// <param name="forceType">勢力番号</param>
    /// <param name="rank_id">ランク番号</param>
    /// <returns>勢力アイコン名</returns>
    public static string GetForceIconName(WvWPrepareWindow.eGroupKind forceType, int rank_id = 0)
    {
        WvWRankData wvwRankData = GlobalResources.GLOBAL_RESOURCES.wvwRankData;

        String strIconPath = string.Empty;
        // The force picks the icon prefix; a kind other than the three leaves it empty, giving a
        // name starting with "_".
        if (forceType == WvWPrepareWindow.eGroupKind.Red)
        {
            strIconPath += ("common_rankiconA01");
        }
        else if (forceType == WvWPrepareWindow.eGroupKind.Blue)
        {
            strIconPath += ("common_rankiconA02");
        }
        else if (forceType == WvWPrepareWindow.eGroupKind.Green)
        {
            strIconPath += ("common_rankiconA03");
        }

        strIconPath += ("_");

        // A rank that exists and is not the default maps to "till" plus rank minus one, e.g. Blue
        // with rank 5 gives "common_rankiconA02_till4"; unknown or default ranks, including the 0
        // default argument, use "till32".
        if (wvwRankData.IsExist(rank_id) == true && wvwRankData.IsDefault(rank_id) != true)
        {
            strIconPath += "till" + (rank_id - 1);
        }
        else
        {
            strIconPath += ("till32");
        }

        return strIconPath;
    }

    /// <summary>
    /// 勢力アイコン名を取得
    /// </summary>
    /// <param name="forceNo">勢力番号</param>
    /// <returns>勢力アイコン名</returns>
    public static string GetForceIconName(WvWPrepareWindow.eGroupKind forceNo)
    {
        // Passes rank 0 through the int overload, so the result always ends in "_till32" unless
        // the rank data treats 0 as an existing non-default rank.
        return WvWForceInfoControler.GetForceIconName((int)forceNo, 0);
    }
}
