/*
 * Queues on-screen notices posted through static calls and shows them one at a time from this
 * component's Update. AddMessageQueue and AddInspectionQueue sort entries into three static
 * queues. Update starts a coroutine only when both current-display slots, numDispMessage and
 * nowInspMessage, are null. General messages come first, then inspection entries, then
 * achievements, and the last two only while achievementEnable is true. Each coroutine dequeues one
 * entry, builds its prefab under messageParent, waits until that object is gone, then clears its
 * slot so the next entry can start. The queues and slots are static, so every instance of this
 * component shares them.
 */
using System.Collections.Generic;using UnityEngine;
using System.Globalization;

public class TweenMessage : MonoBehaviour
{

    public enum MessageType
    {
        Not,
        Apply,
        Help,
        Achievement,
        Mail,
        Quest,
        GM_MAIL,
        WvW
    }

    public struct DispMessage
    {
        public DispMessage(string in_message, MessageType in_type, int? in_achieveNo = null)
        {
            message = in_message;
            type = in_type;
            item = in_achieveNo;
        }
        public string message;
        public MessageType type;
        public int? item;
    }

    public struct InspectionInfo
    {
        public InspectionInfo(int in_old,int in_new)
        {
            oldIndex = in_old;
            newIndex = in_new;
        }
        public int oldIndex;
        public int newIndex;
    }

    /// <summary>
    /// General or achievement message now on screen; null means the slot is free.
    /// </summary>
    private static DispMessage? numDispMessage;
    private static InspectionInfo? nowInspMessage;

    //キューで管理
    private static Queue<DispMessage> messageQueue = new Queue<DispMessage>();
    private static Queue<DispMessage> achieveMessageQueue = new Queue<DispMessage>();
    private static Queue<InspectionInfo> inspInfoQueue = new Queue<InspectionInfo>();

    //プレハブ
    private GameObject applyMessagePre;
    private GameObject achieveMessagePre;
    private GameObject inspMessagePrefab;

    //猶予フレーム
    private float InspMessageDispTime;

    private Transform _messageParent = null;
    /// <summary>
    /// Finds MessageParent under the static UI root on first use and caches it; if Find returns
    /// null, reading .transform throws.
    /// </summary>
    private Transform messageParent
    {
        get
        {
            if (this._messageParent != null)
            {
                return this._messageParent;
            }
            else
            {
                return _messageParent = GameObject.Find(GameConstants.STATIC_UI_ROOT_PATH + "UI_Back/MessageParent").transform;
            }
        }
    }

    void Awake()
    {
        applyMessagePre = Resources.Load("Prefabs/arrange/ApplyMessage") as GameObject;

        //achievement
        achieveMessagePre = Resources.Load("Prefabs/arrange/AchievementMessage") as GameObject;

        inspMessagePrefab = Resources.Load("Prefabs/arrange/InspectionMessage") as GameObject;

        // Takes the first value of the "InspMessageDispTime" constant and parses it with the
        // invariant culture, so "1.5" reads the same in any locale; it is later passed to
        // InspectionMessage.SetMessage.
        InspMessageDispTime = float.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find("InspMessageDispTime").value[0], CultureInfo.InvariantCulture);
    }

    void Update()
    {
        if (numDispMessage == null)
        {
            if (nowInspMessage == null)
            {
                // General messages do not check achievementEnable, so they can appear while menus
                // or other windows are open.
                if (messageQueue.Count > 0)
                {
                    StartCoroutine(MessageCreate());
                }
                else if (inspInfoQueue.Count > 0 && achievementEnable)
                {
                    StartCoroutine(InspectionMessageCreate());
                }
                else if (achieveMessageQueue.Count > 0 && achievementEnable)
                {
                    StartCoroutine(AchievementMessageCreate());
                }
            }
        }
    }

    //メッセージ追加時
    public static void AddMessageQueue(DispMessage in_dispMessage)
    {
        // Achievement and WvW entries are always queued. Any other type is dropped only when the
        // message on screen has the same type and the queue already holds an entry with that type
        // and text. For example, while a Mail is shown, a second Mail whose text is already queued
        // is skipped, but with nothing on screen even an exact duplicate is queued.
        if (in_dispMessage.type == MessageType.Achievement)
        {
            achieveMessageQueue.Enqueue(in_dispMessage);
        }
        else if (in_dispMessage.type == MessageType.WvW)
        {
            messageQueue.Enqueue(in_dispMessage);
        }
        else
        {
            //現在表示しているデータかチェック
            if ( (!numDispMessage.HasValue) || (numDispMessage.Value.type != in_dispMessage.type) || (!FindIsType(in_dispMessage)))
            {
                messageQueue.Enqueue(in_dispMessage);
            }
        }
    }

    //ギルド拠点入るとき抜けるとき
    public static void AddInspectionQueue(int oldIndex, int newIndex)
    {
        if (GameSystemBase.InspectionDispEnable)
        {
            InspectionInfo info = new InspectionInfo();
            // When both indices are equal, oldIndex keeps its default of 0, so
            // AddInspectionQueue(3, 3) queues {0, 3}.
            if(oldIndex != newIndex)
            {
                info.oldIndex = oldIndex;
            }
            info.newIndex = newIndex;
            inspInfoQueue.Enqueue(info);
            
        }
    }

    //キュー内に同じメッセージがないか確認
    private static bool FindIsType(DispMessage in_dispMessage)
    {
        bool found = false;
        // A match needs both the same type and equal message text.
        foreach (DispMessage cur in messageQueue)
        {
            if (cur.type == in_dispMessage.type)
            {
                if (cur.message == in_dispMessage.message)
                {
                    found = true;
                    break;
                }
            }
        }
        return found;
    }

    public System.Collections.IEnumerator MessageCreate()
    {
        numDispMessage = messageQueue.Dequeue();
        GameObject applyMessageObj = CommonApiBase.CreatePreUI(applyMessagePre, messageParent);
        ApplyMessage apply = applyMessageObj.GetComponent<ApplyMessage>();

        apply.SetMessage(numDispMessage.Value);

        // A destroyed GameObject tests false in Unity, so the loop ends when the prefab removes
        // itself or is destroyed here on logout.
        while (applyMessageObj)
        {
            if (!NetManager.inst.isLogin)
            {
                Destroy(applyMessageObj);
                applyMessageObj = null;
            }
            yield return null;
        }
        numDispMessage = null;
    }


    public System.Collections.IEnumerator AchievementMessageCreate()
    {
        // Shares numDispMessage with general messages, so the two kinds never show at the same
        // time; the achievement prefab also uses ApplyMessage.
        numDispMessage = achieveMessageQueue.Dequeue();
        GameObject achieveMessageObj = CommonApiBase.CreatePreUI(achieveMessagePre, messageParent);
        ApplyMessage apply = achieveMessageObj.GetComponent<ApplyMessage>();

        apply.SetMessage(numDispMessage.Value);

        while (achieveMessageObj)
        {
            if (!NetManager.inst.isLogin)
            {
                Destroy(achieveMessageObj);
                achieveMessageObj = null;
            }
            yield return null;
        }
        numDispMessage = null;
    }

    /// <summary>
    /// False while there is no PortraitMode instance or player, a paged, tutorial or main-menu
    /// window is open, the player is boarding or dead, the main UI is off, or a PvController state
    /// other than Non is active. Blocked inspection and achievement entries stay queued until this
    /// turns true.
    /// </summary>
    private bool achievementEnable
    {
        get
        {
            if (PortraitMode.instance == null)
            {
                return false;
            }

            if (UGUI.PagedMessageWindow.IsCreated()) return false;

            if (UIManager.inst.main_menu_manager != null)
            {
                if (UIManager.inst.main_menu_manager.IsWindowOpen()) return false;
            }

            if (TutorialPagedMessageWindow.IsCreate()) return false;

            if (PlayerController.inst == null) return false;

            if (PlayerController.inst.IsBoarding) return false;

            if (PlayerController.inst.isDead) return false;

            if (UIManager.MainUIEnabled == false) return false;

            if (PvController.m_inst != null)
            {
                if (PvController.m_inst.GetPvState() != PvController.PvState.Non)
                {
                    return false;
                }
            }

            return true;
        }
    }

    public System.Collections.IEnumerator InspectionMessageCreate()
    {
        // Uses its own slot, but Update still waits for it to clear before starting any other
        // kind.
        nowInspMessage = inspInfoQueue.Dequeue();

        GameObject inspMessageObj = CommonApiBase.CreatePreUI(inspMessagePrefab, messageParent);
        InspectionMessage inspMessage = inspMessageObj.GetComponent<InspectionMessage>();

        inspMessage.SetMessage(nowInspMessage.Value, InspMessageDispTime);

        while (inspMessageObj)
        {
            if (!NetManager.inst.isLogin)
            {
                Destroy(inspMessageObj);
                inspMessageObj = null;
            }
            yield return null;
        }

        // Clearing the slot lets Update start the next queued entry on a later frame.
        nowInspMessage = null;
    }
}
