/*
 * Keeps the last seen revision string to decide whether notices should refresh, and stores a
 * beginner gacha list whose purchase end dates are compared with the server clock.
 * GetBeginnerCategoryLimitTime passes that list to GetCategoryLimitTime, which handles null and
 * empty lists and then calls SearchCategoryLimitTime. The end date comes back through a callback
 * rather than a return value.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 期間限定販売のお知らせを管理するクラス
/// </summary>
public class NoticeSaleManager
{
    public enum NoticeType
    {
        BEGINNER,
        EVENT,
    }

    /// <summary>
    /// Write-only; if it is never set, the limit-time query returns false.
    /// </summary>
    public List<PaidShop.GachaDetailInfo> beginnerGachaInfoList
    {
        set
        {
            this._beginnerGachaInfoList = value;
        }
    }

    public NoticeSaleIcon saleIcon
    {
        get;
        set;
    }

    /// <summary>
    /// 現在ダウンロードしている情報と照合してお知らせを更新するかどうか
    /// </summary>
    public bool CheckRivision(string checkRevision)
    {
        // revisionInfo starts empty, so the first non-empty revision returns true; the same
        // revision again returns false until a different one arrives.
        if(revisionInfo == checkRevision)
            return false;
        revisionInfo = checkRevision;
        return true;
    }

    /// <summary>
    /// 初心者向け通常ガチャの最短販売終了時間を取得します
    /// </summary>
    public bool GetBeginnerCategoryLimitTime(Action<DateTime?> dst)
    {
        return GetCategoryLimitTime((time)=> { dst(time); },this._beginnerGachaInfoList);
    }

    /// <summary>
    /// 引数で渡したカテゴリの中で一番早いラスト販売日を取得します
    /// 全部の販売終了日がnullだった場合は、false
    /// カテゴリに有効な期間が存在しなかった場合は、false
    /// </summary>
    bool GetCategoryLimitTime(Action<DateTime?> dst, List<PaidShop.GachaDetailInfo> targetList)
    {
        bool value = false;
                
        if (targetList != null)
        {
            if (targetList.Count <= 0)
            {
                return false;
            }

            DateTime? limitTime = null;
            value = this.SearchCategoryLimitTime((time) => { limitTime = time; }, targetList);

            if (!value)
            {
                return false;
            }

            // dst is invoked only here, so callers get nothing when the list is null or empty or
            // the search returns false.
            if(limitTime != null)
                dst(limitTime.Value);
        }
        return value;
    }


    /// <summary>
    /// 引数のガチャ情報から、最短の販売終了日を取得します
    /// </summary>
    bool SearchCategoryLimitTime(Action<DateTime?> dst, List<PaidShop.GachaDetailInfo> targetList)
    {
        DateTime? minLimitTime = null;
        DateTime? nowTime = null;
        DateTime? dateTimeMax = null;
        bool isNoCheck = false;
        DateTime sereverTime = SceneManager.serverTimeManager.SeverTime;

        for (int i = 0; i < targetList.Count; i++)
        {
            nowTime = targetList[i].purchase_end_date;
            if (nowTime == null) continue;

            // Seeded with the first non-null end date; entries without an end date are skipped.
            if(minLimitTime == null)
                minLimitTime = new DateTime(targetList[i].purchase_end_date.Value.Ticks);

            // Each end date later than the server time sets isNoCheck and, since dateTimeMax stays
            // null, replaces minLimitTime; for example, dates [past, future1, future2] leave
            // future2.
            if (sereverTime < nowTime.GetValueOrDefault())
            {
                isNoCheck = true;

                if ((dateTimeMax == null && minLimitTime == null) ||
                        dateTimeMax.GetValueOrDefault() < minLimitTime.GetValueOrDefault())
                    minLimitTime = targetList[i].purchase_end_date.Value;
            }
        }

        // Called even when no entry has an end date, and then it passes null.
        dst(minLimitTime);

        // True only when no end date lies after the server time.
        return !isNoCheck;
    }

    string revisionInfo = string.Empty;

    /// <summary>
    /// 初心者向け通常ガチャ情報リスト
    /// </summary>
    List<PaidShop.GachaDetailInfo> _beginnerGachaInfoList;
}
