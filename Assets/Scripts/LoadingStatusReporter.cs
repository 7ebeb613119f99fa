using UnityEngine;

public class LoadingStatusReporter
{
    enum State
    {
        Successed = -1,
        Default,
        PreBrowser,
        FinishedBrowser,
        StartLoadResources,
        GetAvailableMemory,
        FinishDatZIP,
        FinishLoadSystemData,
        FinishServerMap,
        FinishLoadMotion,
        FinishSendLog,
        KickedLoadEffect,
        SyncPatyManagerInit,
        FinishKPISend,
        MAX
    }

    State status;
    State Status
    {
        get {
            return status;
        }
        set
        {
            if( (int)value < (int)State.MAX ) {
                #if UNITY_EDITOR
                Debug.Log("■■■■■ Update Loading Status [" + status.ToString() + " => " + value.ToString() + "] ■■■■■");
                #endif

                status = value;
                PlayerPrefs.SetInt(ppkey_status, (int)status);
            }
        }
    }

    int multilang_prog;


    // 状態判定
    bool b_is_enable;
    public bool isEnable {
        get { return b_is_enable; }
    }

    static string ppkey_status { get { return "LoadSituation_"; } }
    static string ppkey_subtaskcnt { get { return "LoadSubTaskCnt_"; } }
    static string ppkey_memory { get { return "LoadMem_"; } }
    static string ppkey_multilang { get { return "MultiLoad_"; } }

    public void Init()
    {
        Status = (State)PlayerPrefs.GetInt(ppkey_status, (int)State.Default);
        switch(Status) {
        case State.Successed:
        case State.FinishKPISend:
            b_is_enable = false;
            break;
        case State.Default:
            b_is_enable = true;
            Status = State.PreBrowser;
            break;
        default:
            b_is_enable = true;
            break;
        }

        // FinishedMultiLoadの表示条件判定のためにプログレスカウンター読み込み
        multilang_prog = PlayerPrefs.GetInt(ppkey_multilang, 0);
    }

    public bool isError
    {
        get {
            if( isEnable == false && (int)Status > (int)State.PreBrowser)
                return true;

            return false;
        }
    }

    public void Finish()
    {
        Status = State.Successed;
        b_is_enable = false;
    }

    public void Progress()
    {
        if (isEnable == false)
            return;

        Status = Status + 1;
    }

    public void ProgressMultiLang()
    {
        if (isEnable == false)
            return;

        multilang_prog++;
        PlayerPrefs.SetInt(ppkey_multilang, multilang_prog);
    }

    public void SetMultiLang( int _prog )
    {
        if (isEnable == false || _prog < multilang_prog)
            return;

        multilang_prog = _prog;
        PlayerPrefs.SetInt(ppkey_multilang, multilang_prog);
    }

    public void SetStartResource()
    {
        if (isEnable == false)
            return;

        Status = State.StartLoadResources;
    }

    public void SetSubtaskCount( int _subtask )
    {
        if (isEnable == false)
            return;

        PlayerPrefs.SetInt(ppkey_subtaskcnt, _subtask);
    }

    public void SetAvailableMemSize( int _mem_mb )
    {
        if (isEnable == false)
            return;

        PlayerPrefs.SetInt(ppkey_memory, _mem_mb);
        Status = State.GetAvailableMemory;
    }

    public string errorLogString {
        get {
            return "_SituationRetSituation=" + ((State)PlayerPrefs.GetInt(ppkey_status, (int)State.Default)).ToString()
                + "&subtask=" + PlayerPrefs.GetInt(ppkey_subtaskcnt, -1).ToString()
                + "&mem_mb=" + PlayerPrefs.GetInt(ppkey_memory, -1).ToString()
                + "&progress=" + PlayerPrefs.GetInt(ppkey_multilang, -1).ToString()
                + "&platform=" + Application.platform.ToString();
        }
    }

    public static void DebugReset()
    {
        PlayerPrefs.SetInt(ppkey_status, (int)State.Default);
    }
}
