/*
 * Shows one battle room row in a watch list. SetInfo stores the room, its index and a click
 * callback, then fills the labels. Update counts m_Time down each frame, first through the wait
 * and then through the battle, and shows "--:--" once the battle time drops below zero. Clicks
 * pass this row to the receiver, BackColorCheck highlights the selected index, and NotExsit turns
 * the row into a fixed empty-room notice.
 */
using UnityEngine;

public class OfficialPvWatchingBar : MonoBehaviour
{
    [SerializeField] private UILabel IndexLabel = null;
    [SerializeField] private UILabel StateLabel = null;
    [SerializeField] private UILabel TimeLabel = null;
    [SerializeField] private UISlicedSprite BackSprite = null;

    private GameObject eventReceiver = null;
    private string callWhenSelected = null;
    private PvpRoomInfo roomInfo = default;
    private int roomIndex = 0;

    private bool isWaiting = false;
    private bool isNotExist = false;

    /// <summary>
    /// Seconds left: of the wait while isWaiting is true, and of the battle otherwise.
    /// </summary>
    private float m_Time = 0.0f;

    readonly Color32 NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
    readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 80);

    const string NON_SELECT_SPRITE = "windowFrameBlack";
    const string SELECT_SPRITE = "windowFrameWhite";

    public PvpRoomInfo RoomInfo
    {
        get { return roomInfo; }
    }

    public int RoomIndex
    {
        get { return roomIndex; }
    }

    void Update()
    {
        if (isNotExist == true) return;

        // Only the waiting phase rolls over into the battle; a negative battle time goes to the
        // branch below and stays there.
        if (isWaiting == true && m_Time <= 0.0f)
        {
            isWaiting = false;
            // The wait has fully elapsed here, so the battle time left is the whole duration,
            // e.g. 180 seconds.
            m_Time = roomInfo.duration_sec;
            StateLabel.text = "による戦闘" + StringTable.GetStringTable(3367);
        }
        else if (m_Time < 0.0f)
        {
            TimeLabel.text = "--:--";
            return;
        }

        m_Time -= Time.deltaTime;
        TimeLabel.text = DungeonControllerSuperClass.GetCountTimeMinutesText((int)m_Time, false);
    }


    public void SetInfo(GameObject in_eventReceiver, string callName, PvpRoomInfo info, int index)
    {
        eventReceiver = in_eventReceiver;

        roomInfo = info;
        roomIndex = index;

        IndexLabel.text = roomIndex.ToString();

        if (roomInfo.waitTime_sec < 0)
        {
            isWaiting = false;
            // A negative wait means the battle began that many seconds ago, e.g. duration 180 and
            // wait -30 leave 150 seconds.
            m_Time = roomInfo.duration_sec + roomInfo.waitTime_sec;
            StateLabel.text = "による戦闘" + StringTable.GetStringTable(3367);
        }
        else
        {
            isWaiting = true;
            m_Time = roomInfo.waitTime_sec;
            StateLabel.text = StringTable.GetStringTable(3368);
        }

        TimeLabel.text = DungeonControllerSuperClass.GetCountTimeMinutesText((int)m_Time, false);

        callWhenSelected = callName;
    }

    void OnClick()
    {
        if (isNotExist == true) return;
        // Sends this row as the argument; SetInfo must have run first so the receiver and method
        // name are set.
        eventReceiver.SendMessage(callWhenSelected, this, SendMessageOptions.DontRequireReceiver);
    }

    //誰もそのルームにいない場合にはこの表示になる
    public void NotExsit()
    {
        IndexLabel.enabled = false;
        TimeLabel.enabled = false;

        StateLabel.text = StringTable.GetStringTable(3372);
        StateLabel.transform.SetLocalPosX(-175f);

        StateLabel.lineWidth = 0;

        // From here on Update and OnClick return at once.
        isNotExist = true;
    }

    public void BackColorCheck(int index)
    {
        if (roomIndex == index)
        {
            // Assigns only on change, so repeated calls with the same selection leave the sprite
            // untouched.
            if (BackSprite.spriteName != SELECT_SPRITE)
            {
                BackSprite.spriteName = SELECT_SPRITE;
                BackSprite.color = SELECT_COLOR;
            }
        }
        else
        {
            if (BackSprite.spriteName != NON_SELECT_SPRITE)
            {
                BackSprite.spriteName = NON_SELECT_SPRITE;
                BackSprite.color = NON_SELECT_COLOR;
            }
        }
    }
}
