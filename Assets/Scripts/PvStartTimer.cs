/*
 * Keeps one persistent countdown to a PvP room's start, kept in step with the server, and removes
 * itself once the room has been checked. Init supplies the seconds and room id. Update then counts
 * down each frame, shows a waiting message once at 30 seconds or less, and every ADJUST_TIME
 * seconds runs GetTime to replace the local time with the server's wait time. When the countdown
 * is not running, Update starts CheckRoomInfo once; it waits out the server wait time plus five
 * seconds, checks the room list and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PvStartTimer : MonoBehaviour
{
	private const float ADJUST_TIME = 10;	//スタート時間調整用

    private float       m_Time;
    
    public static PvStartTimer inst;
    private bool m_isInit;
    private bool m_isMsg;
    private long    m_RoomID;

    private float m_GetTimeCnt;
    private CompactDictionary<int, string> m_TextDict;
	private bool isEndTask;

	public enum TEXT_KEY
    {
        MSG_1 = 0,
        MSG_2,
    }

	private void LoadText()
    {
        m_TextDict = new CompactDictionary<int, string>();

        // One entry is added per TEXT_KEY name first, so the indexer assignments below overwrite
        // existing keys.
        for (int i = 0; i < TEXT_KEY.GetNames(typeof(TEXT_KEY)).Length; ++i)
        {
            var key = Module.gwl<string>(2820743481u);

            m_TextDict.Add(i, key);
        }
        
        m_TextDict[(int)TEXT_KEY.MSG_1] = StringTable.GetStringTable(StringTable.TableData._PvpStartWaiting_);      //プレイヤー離脱による待機もしくはパーティー人数不足による待機開始
        m_TextDict[(int)TEXT_KEY.MSG_2] = StringTable.GetStringTable(StringTable.TableData._PvpStartComing_);		//PvP開始の時間となりました。まもなく移動します。


    }

    public void Init(int time,long id)
    {
        m_Time = time;
        m_RoomID = id;
        m_isInit = true;
    }

    private void Awake()
    {
        m_isInit = false;
        // The last instance to wake holds the static reference, and its object survives scene
        // loads until a destroy path runs.
        inst = this;
        DontDestroyOnLoad(gameObject);
        
        m_RoomID = 0;
        isEndTask = false;
    }

    void Start () {
        LoadText();
	}
    
    private void Update()
    {
        // An m_Time of exactly 0 still counts down one more frame. Once it is negative, or before
        // Init has run, the else branch runs instead.
        if (m_isInit && 0 <= m_Time)
        {
            m_Time = m_Time -  Time.deltaTime;
            m_GetTimeCnt = m_GetTimeCnt + Time.deltaTime;
            if (m_isMsg == false && m_Time <= 30)
            {
                GainItemWindow.ShowGainItemWindow(m_TextDict[(int)TEXT_KEY.MSG_1], true);

                m_isMsg = true;
            }
            
            if(ADJUST_TIME <= m_GetTimeCnt)
            {
                StartCoroutine(GetTime());
                m_GetTimeCnt = 0f;
            }
        }
        else if(!isEndTask)
        {
            StartCoroutine(CheckRoomInfo());
            isEndTask = true;
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    public bool isStart()
    {
        if (m_Time <= 0)
        {
            return true;
        }

        return false;
    }

    private IEnumerator GetTime()
    {
        // -1 means no reply: a null result leaves it unchanged and the timer object is destroyed.
        // A reply of 25 sets m_Time to 25.
        int time = -1;
        yield return CommonApi.PvpGetRoomDetailStart((PvpRoomDetailInfo? _ret)=>{
            if (_ret != null)
            {
                var data = (PvpRoomDetailInfo)_ret;
                time = data.waitTime_sec;
            }
        },m_RoomID);
        if(time != -1)
        {
            m_Time = time;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private IEnumerator CheckRoomInfo()
    {
        bool isExist = false;
        int time = 0;

        yield return CommonApi.PvpGetRoomDetailStart((PvpRoomDetailInfo? _ret) => {
            if (_ret != null)
            {
                var data = (PvpRoomDetailInfo)_ret;
                time = data.waitTime_sec;
            }
        }, m_RoomID);

        //待機時間の5秒後にリストチェック
        yield return new WaitForSeconds(time + 5);

        // isExist becomes true only if the listed rooms include m_RoomID, so the start message
        // appears only when the room is no longer listed.
        isExist = false;
        yield return CommonApi.PvpListRoomStart((long tryAccessToken, PvpRoomInfo[] rooms) =>
        {
            for (int i = 0; i < rooms.Length; ++i)
            {
                var data = rooms[i];
                if (data.room_uid == m_RoomID)
                {
                    isExist = true;
                }
            }
        });

        if (!isExist)
        {
            GainItemWindow.ShowGainItemWindow(m_TextDict[(int)TEXT_KEY.MSG_2], true);
        }

        Destroy();
    }
}
