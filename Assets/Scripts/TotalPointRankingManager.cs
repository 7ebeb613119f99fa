/*
 * Runs the total point ranking screen's startup, holds its loaded data, and closes it on request.
 * Awake registers the component as the static instance. Start then runs Init, which calls the
 * server in a fixed order: refresh the event data, fetch the event status, look up the event
 * settings by the status's event_id, and fetch the equipment list. A connecting dialog covers the
 * status and equipment requests. The main menu opens only after all of these finish, and a CLOSE
 * result from it clears the instance and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TotalPointRankingManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in Close, so Inst is null before Awake and after the manager
    /// closes.
    /// </summary>
    private static TotalPointRankingManager inst;       // 自身のインスタンス生成

    private GameObject m_nowWindow;                     // 現在表示されているウィンドウのオブジェクト
    /// <summary>
    /// Filled by the status request's callback and read when looking up EVENTDATA; other code can
    /// also replace it through the setter.
    /// </summary>
    private TotalPointRankingEventStatusGetResponse m_eventStatus;
    private TotalPointRankingEventElement m_eventData;
    private int m_npcNo;
    private string m_npcName;
    private EquipListResponsePacket m_equipData;

    public static TotalPointRankingManager Inst
    {
        get
        {
            return inst;
        }
    }

    public TotalPointRankingEventStatusGetResponse EVENTSTATUS
    {
        get
        {
            return m_eventStatus;
        }

        set
        {
            m_eventStatus = value;
        }
    }

    public TotalPointRankingEventElement EVENTDATA
    {
        get
        {
            return m_eventData;
        }
    }

    public int NPCNo
    {
        set
        {
            m_npcNo = value;
            // The name is read straight from the npcData lookup result, so the number should match
            // an entry there.
            m_npcName = GlobalResources.GLOBAL_RESOURCES.npcData.find(m_npcNo).name;
        }
    }

    public EquipListResponsePacket EQUIPDATA
    {
        get
        {
            return m_equipData;
        }
    }

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Start only launches Init and ends; Init keeps running as its own coroutine on this
    /// component.
    /// </summary>
    IEnumerator Start()
    {
        StartCoroutine(Init());
        yield break;
    }

    /// <summary>
    /// メンバーを初期化する
    /// </summary>
    private IEnumerator Init()
    {
        //イベントデータ初期化
        yield return StartCoroutine(InitTotalPointRankingEventData());
        //通信演出開始
        CommonUtilBase.CreateConnectDialog();
        // イベントステータス取得
        yield return StartCoroutine(GetTotalPointRankingStatus());
        //イベント設定データ取得
        GetTotalPointRankingEventData();
        // 装備を取得
        yield return StartCoroutine(GetEquipData());

        //通信演出終了
        CommonUtilBase.DeleteConnectDialog();
        // Reached only after every request has been awaited, so the menu can read EVENTDATA and
        // EQUIPDATA.
        CreateMainMenu();
    }

    /// <summary>
    /// 総合ポイントランキングのイベントデータを更新する
    /// </summary>
    private IEnumerator InitTotalPointRankingEventData()
    {
        //イベントデータ更新通信
        yield return CommonApi.TotalPointRankingEventDataInitStart((response) =>
        {
        });
    }

    /// <summary>
    /// 現在の総合ポイントランキングイベント状態取得
    /// </summary>
    private IEnumerator GetTotalPointRankingStatus()
    {
        yield return CommonApi.TotalPointRankingEventStatusGetStart(
        (res) => {
            m_eventStatus = res;
        });
    }

    /// <summary>
    /// 現在の総合ポイントランキングイベント設定を取得する
    /// </summary>
    private void GetTotalPointRankingEventData()
    {
        // Relies on m_eventStatus from the previous step, which is why Init awaits the status
        // request before this lookup.
        m_eventData = GlobalResources.GLOBAL_RESOURCES.totalPointRankingEventData.find(m_eventStatus.event_id);
    }

    /// <summary>
    /// 装備情報を取得する
    /// </summary>
    private IEnumerator GetEquipData()
    {
        yield return CommonApi.GetEquipInfoListStart(
        (res) => {
            m_equipData = res;
        });
    }

    /// <summary>
    /// メインメニューウィンドウの生成
    /// </summary>
    private void CreateMainMenu()
    {
        TotalPointRankingMainMenu.Create((res) =>
        {
            // Only CLOSE is handled; any other window result leaves the manager open.
            if (res == GameConstants.WindowResult.CLOSE)
            {
                Close();
            }
        });
    }

    public void Close()
    {
        inst = null;
        // DestroyImmediate removes the object at once rather than at the end of the frame.
        DestroyImmediate(gameObject);
    }
}
