/*
 * Keeps local caches of cleared quests, accepted-quest progress and cleared achievements, and
 * refreshes them from CommonApi through a queue of update requests. Gameplay code reports changes
 * through the On... methods, which edit the caches directly and raise matching events.
 * BeginUpdate, BeginUpdateEnumerator and BeginFullUpdate add requests to reservateUpdateQueue and
 * start the UpdateQueue coroutine if it is not already running. UpdateQueue serves requests from
 * the head of the queue, and each update routine reloads its cache, then invokes and removes every
 * queued entry of its kind. isCheckNow marks that the coroutine is active and the head entry is in
 * flight; Reset stops it and empties everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public partial class QuestManager : MonoBehaviour
{
    public enum UpdateType
    {
        /// <summary> クリア済み受領クエストを全件検索 </summary>
        AcceptedQuestFull,
        /// <summary> クリア済み完了クエストを単件検索 </summary>
        ClearedQuest,
        /// <summary> クリア済み完了クエストを全件検索 </summary>
        ClearedQuestFull,
        /// <summary> クリア済み実績を全件検索 </summary>
        ClearedAchievementFull,
    }

    /// <summary>
    /// One queued request; the shown callers set TargetId only for ClearedQuest entries and leave
    /// it 0 otherwise. Because this is a struct, a copy read from the list must be written back
    /// after its Callback changes.
    /// </summary>
    public struct UpdateRoutineInfo
    {
        public UpdateType Type;
        public int TargetId;
        public event Action Callback;

        /// <summary>
        /// Runs every callback merged into this entry; an entry queued without a callback does
        /// nothing here.
        /// </summary>
        public void Invoke()
        {
            if (Callback != null)
            {
                Callback();
            }
        }
    }

    /// <summary> クエスト-クリア済みリスト </summary>
    HashSet<int> clearedQuestCacheList = new HashSet<int>();
    /// <summary> クエスト-進行度リスト </summary>
    Dictionary<int, int> questProgressCacheList = new Dictionary<int, int>();
    /// <summary> 実績-クリア済みリスト </summary>
    HashSet<int> clearedAchievementCacheList = new HashSet<int>();
    /// <summary> 予約した更新リスト </summary>
    List<UpdateRoutineInfo> reservateUpdateQueue = new List<UpdateRoutineInfo>();

    /// <summary> クエストチェック中 </summary>
    public bool isCheckNow { get; private set; }
    /// <summary> すべての情報がロード済みか </summary>
    public bool isLoaded { get { return isLoadedClearedQuest && isLoadedAcceptedQuest && isLoadedClearedAchievement; } }
    /// <summary> クエスト-クリア済みリスト取得済み </summary>
    public bool isLoadedClearedQuest { get; private set; }
    /// <summary> クエスト-進行度リスト取得済み </summary>
    public bool isLoadedAcceptedQuest { get; private set; }
    /// <summary> 実績-クリア済みリスト取得済み </summary>
    public bool isLoadedClearedAchievement { get; private set; }

    /// <summary>
    /// クエスト-クリア済みが存在するか
    /// </summary>
    /// <param name="questId">クエストID</param>
    /// <returns>クエスト-クリア済み判定</returns>
    public bool ContainsClearedQuest(int questId)
    {
        return clearedQuestCacheList.Contains(questId);
    }

    /// <summary>
    /// クエスト-進行度が存在するか
    /// </summary>
    /// <param name="questId">クエストID</param>
    /// <returns>クエスト-進行度判定</returns>
    public bool ContainsAcceptedQuest(int questId)
    {
        // AddClearedQuest removes a quest's progress entry, so this returns false for a cleared
        // quest unless progress is reported for it again.
        return questProgressCacheList.ContainsKey(questId);
    }

    /// <summary>
    /// 実績-クリア済みが存在するか
    /// </summary>
    /// <param name="achievementId">実績ID</param>
    /// <returns>実績-クリア済み判定</returns>
    public bool ContainsClearedAchievement(int achievementId)
    {
        return clearedAchievementCacheList.Contains(achievementId);
    }

    /// <summary> クエスト受注時に発火するイベント </summary>
    public event Action<int> OnAcceptQuestEvent;

    /// <summary> クエスト放棄時に発火するイベント </summary>
    public event Action<int> OnStopQuestEvent;

    /// <summary> クエストクリア時に発火するイベント </summary>
    public event Action<int> OnClearQuestEvent;

    /// <summary> クエスト進行度更新時に発火するイベント </summary>
    public event Action<int, int> OnProgressQuestEvent;

    /// <summary> 実績クリア時に発火するイベント </summary>
    public event Action<int> OnClearAchievementEvent;

    /// <summary>
    /// クエスト進行度の取得
    /// </summary>
    /// <param name="questId">クエストID</param>
    /// <returns>クエスト進行度</returns>
    public int GetQuestProgress(int questId)
    {
        // Cleared status takes priority over stored progress. For example, a cleared quest reads
        // 100 even if a progress entry exists, an accepted quest reads its stored value, and an
        // unknown id reads 0.
        if (clearedQuestCacheList.Contains(questId))
        {
            return 100;
        }
        if (questProgressCacheList.ContainsKey(questId))
        {
            return questProgressCacheList[questId];
        }
        return 0;
    }

    /// <summary>
    /// クエストクリアの追加
    /// </summary>
    /// <param name="questId">クエストID</param>
    private void AddClearedQuest(int questId)
    {
        // Clearing moves the quest out of the progress map so it is no longer counted as accepted.
        if (questProgressCacheList.ContainsKey(questId))
        {
            questProgressCacheList.Remove(questId);
        }
        if (!clearedQuestCacheList.Contains(questId))
        {
            clearedQuestCacheList.Add(questId);
        }
    }

    /// <summary>
    /// クエストを受注した時に呼出す
    /// </summary>
    /// <param name="questId">クエストID</param>
    public void OnAcceptQuest(int questId)
    {
        // Accepting again restarts progress at 0, overwriting any earlier value.
        questProgressCacheList[questId] = 0;

        if (OnAcceptQuestEvent != null)
        {
            OnAcceptQuestEvent(questId);
        }
    }

    /// <summary>
    /// クエストを放棄した時に呼出す
    /// </summary>
    /// <param name="questId">クエストID</param>
    public void OnStopQuest(int questId)
    {
        if (questProgressCacheList.ContainsKey(questId))
        {
            questProgressCacheList.Remove(questId);
        }
        // The event fires even when the quest had no progress entry.
        if (OnStopQuestEvent != null)
        {
            OnStopQuestEvent(questId);
        }
    }

    /// <summary>
    /// クエストをクリアした時に呼出す
    /// </summary>
    /// <param name="questId">クエストID</param>
    public void OnClearQuest(int questId)
    {
        // クリアしたクエスト-クリア済みに追加
        AddClearedQuest(questId);

        if (OnClearQuestEvent != null)
        {
            OnClearQuestEvent(questId);
        }
    }

    /// <summary>
    /// クエストの進行度が更新された時に呼出す
    /// </summary>
    /// <param name="questId">クエストID</param>
    /// <param name="progress">クエストの進行度</param>
    public void OnProgressQuest(int questId, int progress)
    {
        // 所持クエストの進行度を変更
        questProgressCacheList[questId] = progress;

        // Progress is stored even for a quest never passed to OnAcceptQuest, which then makes
        // ContainsAcceptedQuest true for it.
        if (OnProgressQuestEvent != null)
        {
            OnProgressQuestEvent(questId, progress);
        }
    }

    /// <summary>
    /// 実績をクリアした時に呼出す
    /// </summary>
    /// <param name="achievementNo">実績番号</param>
    public void OnClearAchievement(int achievementNo)
    {
        if (!clearedAchievementCacheList.Contains(achievementNo))
        {
            clearedAchievementCacheList.Add(achievementNo);
        }
        // Fires on every call, including for an achievement already in the set.
        if (OnClearAchievementEvent != null)
        {
            OnClearAchievementEvent(achievementNo);
        }
    }

    /// <summary>
    /// 初期化を行う
    /// </summary>
    public void Reset()
    {
        // Stopping the coroutines ends any UpdateQueue run. Clearing the queue below discards
        // pending callbacks without invoking them, so a WaitUntil from BeginUpdateEnumerator that
        // waits on them does not finish.
        StopAllCoroutines();

        isLoadedClearedQuest = false;
        clearedQuestCacheList.Clear();
        questProgressCacheList.Clear();
        isLoadedAcceptedQuest = false;
        clearedAchievementCacheList.Clear();
        isLoadedClearedAchievement = false;

        reservateUpdateQueue.Clear();
        // Clearing isCheckNow lets the next BeginUpdate start a fresh UpdateQueue.
        isCheckNow = false;
    }

    void Awake()
    {
        Reset();
    }

    /// <summary>
    /// 全項目のデータを更新する
    /// </summary>
    public void BeginFullUpdate()
    {
        // While a run is active, index 0 holds the request in flight, so the three full reloads go
        // right after it; otherwise they go at the front. Example: with ClearedQuest(5) running,
        // the queue becomes [ClearedQuest(5), ClearedAchievementFull, AcceptedQuestFull,
        // ClearedQuestFull], followed by any older entries.
        int empty = isCheckNow ? 1 : 0;
        reservateUpdateQueue.Insert(empty + 0, new UpdateRoutineInfo() { Type = UpdateType.ClearedAchievementFull });
        reservateUpdateQueue.Insert(empty + 1, new UpdateRoutineInfo() { Type = UpdateType.AcceptedQuestFull });
        // ClearedQuestFull runs after AcceptedQuestFull, so AddClearedQuest removes from the
        // freshly loaded progress map any quest that is also in the cleared list.
        reservateUpdateQueue.Insert(empty + 2, new UpdateRoutineInfo() { Type = UpdateType.ClearedQuestFull });

        if (!isCheckNow)
        {
            StartCoroutine(UpdateQueue());
        }
    }

    /// <summary>
    /// データの更新処理を行う
    /// </summary>
    /// <param name="type">更新タイプ</param>
    /// <param name="callback">呼出す側のコールバック</param>
    /// <param name="targetId">対象の更新ID(クリア済みクエスト更新時用)</param>
    public void BeginUpdate(UpdateType type, Action callback, int targetId = 0)
    {
        // すでに予約処理がある場合は登録しない
        for (int i = 0; i < reservateUpdateQueue.Count; i++)
        {
            // Requests are matched on type and TargetId, including the entry in flight at the
            // head. A match takes the new callback instead of creating a second entry. The update
            // routines read the list again after their API call returns, so a callback merged into
            // the in-flight entry before then still runs.
            var info = reservateUpdateQueue[i];
            if (info.Type == type && info.TargetId == targetId)
            {
                if (callback != null)
                {
                    info.Callback += callback;
                    // The indexer returned a copy of the struct, so the changed copy must be
                    // stored back or the added callback would be lost.
                    reservateUpdateQueue[i] = info;
                }
                return;
            }
        }

        // 予約クエストリストに作成情報を登録
        UpdateRoutineInfo createInfo = new UpdateRoutineInfo();
        createInfo.Type = type;
        createInfo.TargetId = targetId;
        if (callback != null)
        {
            createInfo.Callback += callback;
        }
        // A full cleared-quest reload is placed before the first single ClearedQuest request, so
        // those checks run after its Clear and their results are not wiped. Example:
        // [AcceptedQuestFull, ClearedQuest(5)] becomes [AcceptedQuestFull, ClearedQuestFull,
        // ClearedQuest(5)]; with no ClearedQuest entry it goes at the end.
        if (createInfo.Type == UpdateType.ClearedQuestFull)
        {
            int i = 0;
            for (; i < reservateUpdateQueue.Count; i++)
            {
                var reservateInfo = reservateUpdateQueue[i];
                if (reservateInfo.Type == UpdateType.ClearedQuest)
                {
                    break;
                }
            }
            reservateUpdateQueue.Insert(i, createInfo);
        }
        else
        {
            reservateUpdateQueue.Add(createInfo);
        }
        // An active run picks up the new entry itself, so a second UpdateQueue is not started.
        if (!isCheckNow)
        {
            StartCoroutine(UpdateQueue());
        }
    }

    /// <summary>
    /// クエスト更新が終わるまで待機
    /// </summary>
    public WaitUntil BeginUpdateEnumerator(UpdateType type, Action callback = null, int targetId = 0)
    {
        // Both lambdas capture this flag. It turns true after the caller's callback runs, and
        // yielding the returned WaitUntil in a coroutine holds that coroutine until then.
        bool isReceived = false;
        BeginUpdate(type, () =>
        {
            if (callback != null)
            {
                callback();
            }
            isReceived = true;
        }, targetId);
        return new WaitUntil(() => isReceived);
    }

    /// <summary>
    /// 予約したクエストの確認
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdateQueue()
    {
        isCheckNow = true;
        // Each pass waits for one update routine to finish before taking the next head entry, so
        // requests from this queue run one at a time.
        while (reservateUpdateQueue.Count > 0)
        {
            // A copy of the head entry; the routine it starts reads the list again when it serves
            // callbacks.
            UpdateRoutineInfo info = reservateUpdateQueue[0];

            if (info.Type == UpdateType.AcceptedQuestFull)
            {
                yield return StartCoroutine(UpdateAcceptedQuestFull());
            }
            else if (info.Type == UpdateType.ClearedQuestFull)
            {
                yield return StartCoroutine(UpdateClearedQuestFull());
            }
            else if (info.Type == UpdateType.ClearedQuest)
            {
                yield return StartCoroutine(UpdateClearedQuest(info.TargetId));
            }
            else if (info.Type == UpdateType.ClearedAchievementFull)
            {
                yield return StartCoroutine(UpdateClearedAchievementFull());
            }
            // The update routines already invoke and remove each entry matching the head's type,
            // and its id for ClearedQuest, so this usually finds nothing. List.Remove compares the
            // struct by value and ignores an item it cannot find.
            reservateUpdateQueue.Remove(info);
        }

        isCheckNow = false;
    }

    /// <summary>
    /// クリア済み受領クエストを全件検索
    /// </summary>
    IEnumerator UpdateAcceptedQuestFull()
    {
        // The loop body runs once and ends at the break. The cache and its loaded flag are cleared
        // before the request, so while the request is pending, ContainsAcceptedQuest and
        // GetQuestProgress see an empty map.
        while (true)
        {
            isLoadedAcceptedQuest = false;
            questProgressCacheList.Clear();
            // 受注リストの取得
            yield return CommonApi.QuestAcceptListStart(response =>
            {
                for (var i = 0; i < response.infoS.Length; i++)
                {
                    QuestAcceptInfo info = response.infoS[i];
                    // A quest flagged clear_reserve is stored as 100, the value GetQuestProgress
                    // reports for a cleared quest; otherwise its graid_quest_progress is kept.
                    questProgressCacheList[info.quest_id] = info.clear_reserve ? 100 : info.graid_quest_progress;
                }
                isLoadedAcceptedQuest = true;
            });

            // This one load serves every queued AcceptedQuestFull entry, each callback running
            // before its entry is removed. After RemoveAt the index steps back so the entry that
            // moved into slot i is not skipped. Example: [A, A, B] removes index 0, checks index 0
            // again, removes it, then keeps B.
            for (int i = 0; i < reservateUpdateQueue.Count; i++)
            {
                var info = reservateUpdateQueue[i];
                if (info.Type == UpdateType.AcceptedQuestFull)
                {
                    info.Invoke();
                    reservateUpdateQueue.RemoveAt(i);
                    i--;
                }
            }

            break;
        }
    }

    /// <summary>
    /// クリア済み実績を全件検索
    /// </summary>
    IEnumerator UpdateClearedAchievementFull()
    {
        while (true)
        {
            // Same single pass as the accepted-quest reload; isLoadedClearedAchievement stays
            // false until the API callback runs.
            isLoadedClearedAchievement = false;
            clearedAchievementCacheList.Clear();
            // クリア済み実績リストの取得
            yield return CommonApi.AchieveGetClearListStart(clearedAchievementNos =>
            {
                for (int i = 0; i < clearedAchievementNos.Length; i++)
                {
                    int clearAchievementNo = clearedAchievementNos[i];
                    if (!clearedAchievementCacheList.Contains(clearAchievementNo))
                    {
                        clearedAchievementCacheList.Add(clearAchievementNo);
                    }
                }
                isLoadedClearedAchievement = true;
            });

            for (int i = 0; i < reservateUpdateQueue.Count; i++)
            {
                var info = reservateUpdateQueue[i];
                if (info.Type == UpdateType.ClearedAchievementFull)
                {
                    info.Invoke();
                    reservateUpdateQueue.RemoveAt(i);
                    i--;
                }
            }

            break;
        }
    }

    /// <summary>
    /// クリア済みクエストを全件検索
    /// </summary>
    IEnumerator UpdateClearedQuestFull()
    {
        while (true)
        {
            // The reload also discards clears added earlier by OnClearQuest or UpdateClearedQuest,
            // and the list the API returns replaces them.
            isLoadedClearedQuest = false;
            clearedQuestCacheList.Clear();
            // クリア済みクエストリストの取得
            yield return CommonApi.QuestClearListStart(response =>
            {
                for (var i = 0; i < response.infoS.Length; i++)
                {
                    QuestClearInfo info = response.infoS[i];
                    if (!clearedQuestCacheList.Contains(info.quest_id))
                    {
                        // AddClearedQuest also drops the quest from the progress map, which is why
                        // BeginFullUpdate queues this reload after AcceptedQuestFull.
                        AddClearedQuest(info.quest_id);
                    }
                }
                isLoadedClearedQuest = true;
            });

            for (int i = 0; i < reservateUpdateQueue.Count; i++)
            {
                var info = reservateUpdateQueue[i];
                if (info.Type == UpdateType.ClearedQuestFull)
                {
                    info.Invoke();
                    reservateUpdateQueue.RemoveAt(i);
                    i--;
                }
            }
            break;
        }
    }

    /// <summary>
    /// 指定クエストの更新
    /// </summary>
    /// <param name="questId">クエストId</param>
    /// <returns></returns>
    IEnumerator UpdateClearedQuest(int questId)
    {
        // Checks one quest. A result of 16, which the code treats as cleared, adds it through
        // AddClearedQuest; any other result removes it from the cleared set without restoring a
        // progress entry.
        yield return CommonApi.QuestClearCheckStart(_result =>
        {
            bool isClear = _result == 16;// クリア済み
            if (isClear)
            {
                // 完了クエストIdを保持
                AddClearedQuest(questId);
            }
            else
            {
                // 未クリアならクリア済みリストから削除
                clearedQuestCacheList.Remove(questId);
            }
        }, questId);
        // Only entries with this quest id are served; ClearedQuest requests for other ids stay
        // queued for their own turn.
        for (int i = 0; i < reservateUpdateQueue.Count; i++)
        {
            var info = reservateUpdateQueue[i];
            if (info.Type == UpdateType.ClearedQuest && info.TargetId == questId)
            {
                info.Invoke();
                reservateUpdateQueue.RemoveAt(i);
                i--;
            }
        }
    }
}
