/*
 * Builds one hidden controller object. When it starts, it takes the pickup events from global
 * resources and keeps only those for the terminal's locale, inside their display period and within
 * the player's level range. It sorts them by descending event number and destroys itself if none
 * remain. On a Home field, when room editing is off, it creates a clickable icon that opens a list
 * window with those events. Separately, once per daily window, it opens a window for the first
 * event and stores the server time in PlayerPrefs. IsCreateField checks whether the current field
 * appears in the comma-separated permit list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// ピックアップ処理
/// </summary>
public class PickupEventListExec :  MonoBehaviour {
    static readonly string OBJECT_NAME = "PickupEventListExec";
    /// <summary>
    /// Const entry whose first value holds permitted field numbers separated by commas.
    /// </summary>
    static readonly string PERMIT_CONST_NAME = "Pickup_Perm";
    /// <summary>
    /// PlayerPrefs key whose value is the decimal text of DateTime.ToBinary for the last time the
    /// pickup window was shown.
    /// </summary>
    static readonly string PICKUP_DISPLAY_DATE_KEY = "PICKUP_DISPLAY_DATE";

    /// <summary>
    /// Set by Create and cleared in OnDestroy, so at most one controller is tracked at a time.
    /// </summary>
    private static PickupEventListExec instance;
    private PickupEventListIcon eventIcon;
    /// <summary>
    /// Captured once in Start and read by IsDispLevel, so a level change after Start does not
    /// refilter the events.
    /// </summary>
    private short playerLv;

    /// <summary>
    /// このオブジェクトのインスタンスを取得
    /// </summary>
    public static PickupEventListExec Instance {
        get {
            return PickupEventListExec.instance;
        }
    }

    /// <summary>
    /// ピックアップ処理を表示するフィールドかどうかを判定する
    /// </summary>
    /// <returns></returns>
    public static bool IsCreateField() {
        FieldElement fieldElement = SceneManager.currentField;
        if(ServerInfo.currentServerInfo == null) {
            fieldElement = SceneManager.currentField;
            if(fieldElement == null) {
                return false;
            }
        } else {
            // Servers whose world number IsWvWServer accepts never show the pickup.
            if(GameConstants.IsWvWServer(ServerInfo.currentServerInfo.worldNo)) {
                return false;
            }
        }

        ConstElement permitFieldElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(PERMIT_CONST_NAME);
        if(permitFieldElement == null) {
            return false;
        }
        if(permitFieldElement.value.Length <= 0) {
            return false;
        }

        int fieldNo = 0;
        // For example, a value of "3,,12" splits into {"3","12"}; entries that fail to parse are
        // skipped, and the first one equal to field_no returns true.
        string[] permitFieldList = permitFieldElement.value[0].Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
        for(int i = 0; i < permitFieldList.Length; ++i) {
            if(!Int32.TryParse(permitFieldList[i], out fieldNo)) {
                continue;
            }
            if(fieldNo != fieldElement.field_no) {
                continue;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// インスタンスの生成
    /// </summary>
    /// <returns></returns>
    public static PickupEventListExec Create() {
        if(instance == null) {
            // Unity runs Start on a later frame, so the filtering and window creation happen then,
            // not inside Create.
            instance = new GameObject().AddComponent<PickupEventListExec>();
            instance.gameObject.name = OBJECT_NAME;
        }
        return instance;
    }

    /// <summary>
    /// 処理の初期化
    /// </summary>
    private void Start() {
        // Must be set before GetDispEvent, because the level check reads this field.
        playerLv = PlayerController.inst.playerStatus.level;
        List<PickupEventElement> eventList = GetDispEvent();
        if(eventList == null) {
            Destroy(gameObject);
            return;
        }
        if(eventList.Count <= 0) {
            Destroy(gameObject);
            return;
        }

        if(IsCreateIcon()) {
            eventIcon = PickupEventListIcon.Create();
            // The closure captures the filtered list, so the list window shows the events as they
            // were when Start ran.
            eventIcon.OnCllickFunc = () => {
                PickupEventListWindow eventListWindow = PickupEventListWindow.Create();
                eventListWindow.SetEventInfo(eventList);
            };
        }

        // Independent of the icon check. After sorting, eventList[0] is the event with the highest
        // eventNo.
        if(IsElapsedDisplayableTime()) {
            PickupEventWindow pickupEventWindow = PickupEventWindow.Create();
            pickupEventWindow.SetEventInfo(eventList[0]);

            // Saving right after showing makes the next elapsed-time check measure from this
            // display.
            SaveDisplayDateTime();
        }
    }

    /// <summary>
    /// 処理のアイコン表示が必要か
    /// </summary>
    /// <returns></returns>
    private bool IsCreateIcon() {
        FieldElement fieldInfo = SceneManager.currentField;
        if(fieldInfo.field_type != FieldType.Home) {
            return false;
        }
        if(MenuIconManagerBase.IsRoomEdit) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 更新表示を行えるか判定する
    /// </summary>
    /// <returns></returns>
    public static bool IsElapsedDisplayableTime() {
        // Returns true on first use and at most once per day, with the day boundary at 4:00 server
        // time. Saved 2:00, now 5:00 the same day gives true. Saved 5:00, now 23:00 the same day
        // gives false. Saved 23:00, now 3:00 the next day gives false. Saved 23:00, now 4:30 the
        // next day gives true.
        string binaryDateText = PlayerPrefs.GetString(PICKUP_DISPLAY_DATE_KEY, null);
        if(string.IsNullOrEmpty(binaryDateText)) {
            // 保存日時がない
            return true;
        }

        // The text is the decimal form written by SaveDisplayDateTime.
        DateTime previousDate = DateTime.FromBinary(Convert.ToInt64(binaryDateText));
        DateTime nowTime = SceneManager.serverTimeManager.SeverTime;
        if(nowTime <= previousDate) {
            // 保存日時が現在日時と同じもしくはより最近
            return true;
        }

        TimeSpan dayDiffTimeSpan = nowTime - previousDate;
        if(dayDiffTimeSpan.Days >= 1) {
            // 24時間以上経過
            return true;
        }

        // ↓保存日時から現在日時までに、指定時間(4時)を超えたか判定する
        if(nowTime.Hour < 4) {
            return false;
        }
        // Compares calendar dates only, so any earlier saved date, with the current hour at 4 or
        // later, means the boundary was crossed.
        TimeSpan thresholdDiffTimeSpan = nowTime.Date - previousDate.Date;
        if(thresholdDiffTimeSpan.Days >= 1) {
            // 指定時間を超えている
            return true;
        }
        // Same date: the boundary was crossed only if the saved time was before 4:00.
        if(previousDate.Hour >= 4) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 更新表示を行った日時の保存
    /// </summary>
    private void SaveDisplayDateTime() {
        DateTime nowTime = SceneManager.serverTimeManager.SeverTime;
        // ToBinary also keeps the DateTime's Kind, which FromBinary restores.
        PlayerPrefs.SetString(PICKUP_DISPLAY_DATE_KEY, nowTime.ToBinary().ToString());
    }

    /// <summary>
    /// 表示可能なイベント一覧を取得
    /// </summary>
    /// <returns></returns>
    private List<PickupEventElement> GetDispEvent() {
        // A null or empty list yields null, which Start treats as nothing to show.
        List<PickupEventElement> eventList = GlobalResources.GLOBAL_RESOURCES.pickupEventData.eventLists;
        if(eventList == null) {
            return null;
        }
        if(eventList.Count <= 0) {
            return null;
        }

        return AdjustEventList(eventList);
    }

    /// <summary>
    /// イベント一覧の調整を行う
    /// </summary>
    /// <param name="eventList"></param>
    /// <returns></returns>
    private List<PickupEventElement> AdjustEventList(List<PickupEventElement> eventList) {
        List<PickupEventElement> resultEventList = new List<PickupEventElement>();
        // Events whose locale string differs from this code are dropped.
        string localeCode = CommonUtilBase.GetLocaleCode(CommonUtilBase.GetTerminalLocale());

        for(int i = 0; i < eventList.Count; ++i) {
            bool isSuccess = false;
            if(eventList[i].locale != localeCode) {
                // ロケールが違う
                continue;
            }
            if(IsEventTerm(eventList[i])) {
                if(IsDispLevel(eventList[i])) {
                    isSuccess = true;
                }
            }
            if(isSuccess) {
                resultEventList.Add(eventList[i]);
            }
        }

        // Descending by eventNo; for example, 5, 12, 8 becomes 12, 8, 5.
        resultEventList.Sort((PickupEventElement a, PickupEventElement b) => {
            return b.eventNo - a.eventNo;
        });
        return resultEventList;
    }

    /// <summary>
    /// 開催期間中か判定する
    /// </summary>
    /// <param name="eventItem"></param>
    /// <returns></returns>
    private bool IsEventTerm(PickupEventElement eventItem) {
        // Inclusive period check against server time. An empty display date falls back to the
        // start or end date, and if both are empty that side is open. A date that fails to parse
        // leaves its flag false, so the event is hidden.
        bool isStartCheckSuccess = false;
        DateTime startDate = DateTime.MinValue;
        bool isEndCheckSuccess = false;
        DateTime endDate = DateTime.MinValue;
        DateTime nowTime = SceneManager.serverTimeManager.SeverTime;

        // 開催開始時間のチェック
        if(String.IsNullOrEmpty(eventItem.dispStartDate)) {
            // The fallback is written back into the element itself, so later calls see the
            // filled-in display date.
            eventItem.dispStartDate = eventItem.startDate;
        }
        if(String.IsNullOrEmpty(eventItem.dispStartDate)) {
            isStartCheckSuccess = true;
        } else {
            if(DateTime.TryParse(eventItem.dispStartDate, out startDate)) {
                isStartCheckSuccess = (startDate <= nowTime);
            }
        }
        if(!isStartCheckSuccess) {
            return false;
        }

        // 開催終了時間のチェック
        if(String.IsNullOrEmpty(eventItem.dispEndDate)) {
            eventItem.dispEndDate = eventItem.endDate;
        }
        if(String.IsNullOrEmpty(eventItem.dispEndDate)) {
            isEndCheckSuccess = true;
        } else {
            if(DateTime.TryParse(eventItem.dispEndDate, out endDate)) {
                isEndCheckSuccess = (endDate >= nowTime);
            }
        }

        return isEndCheckSuccess;
    }

    /// <summary>
    /// 表示レベルのチェック
    /// </summary>
    /// <param name="eventItem"></param>
    /// <returns></returns>
    private bool IsDispLevel(PickupEventElement eventItem) {
        // A minimum of zero or less means no lower bound. A maximum of zero means no upper bound,
        // but a negative maximum always hides the event. For example, min 10, max 0, level 15
        // gives true; max -1 gives false.
        bool isMinSuccess = false;
        bool isMaxSuccess = false;
        if(eventItem.dispMinLv == 0) {
            isMinSuccess = true;
        } else {
            if(0 >= eventItem.dispMinLv) {
                isMinSuccess = true;
            } else {
                if(eventItem.dispMinLv <= playerLv) {
                    isMinSuccess = true;
                }
            }
        }

        if(eventItem.dispMaxLv == 0) {
            isMaxSuccess = true;
        } else {
            if(0 < eventItem.dispMaxLv) {
                if(playerLv <= eventItem.dispMaxLv) {
                    isMaxSuccess = true;
                }
            }
        }

        return (isMinSuccess && isMaxSuccess);
    }

    /// <summary>
    /// ピックアップボタンを生成しているか
    /// </summary>
    /// <returns></returns>
    public bool IsCraetedIcon() {
        // Unity's object-to-bool conversion is false when the icon was never created or has been
        // destroyed.
        return eventIcon;
    }

    /// <summary>
    /// 処理アイコンの表示状態を設定
    /// </summary>
    /// <param name="isVisible"></param>
    public void SetIconVisible(bool isVisible) {
        if(eventIcon) {
            eventIcon.gameObject.SetActive(isVisible);
        }
    }

    /// <summary>
    /// オブジェクト削除
    /// </summary>
    private void OnDestroy() {
        // Clearing the static reference lets Create build a new controller later. The icon is a
        // separate UI object, so it has to be destroyed explicitly.
        instance = null;
        if(eventIcon) {
            Destroy(eventIcon.gameObject);
        }
    }
}
