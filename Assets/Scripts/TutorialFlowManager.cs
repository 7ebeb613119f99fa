/*
 * Runs the one-time tutorial steps for the current player and field, and saves each finished step
 * as a PlayerPrefs flag keyed by tutorial number and player number. Create makes the single
 * instance. Awake reads the field and quest constants, then reopens any step that a previous
 * session left half done. Other code starts steps through Call, or maps quest events to tutorial
 * numbers through the three quest methods. Several steps hand off to the next one: 7 opens the
 * equipment guide, 8 closes it and watches for the player to enter the trainer area, which
 * triggers 9, which opens the status guide that 10 closes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UGUI;

public partial class TutorialFlowManager : MonoBehaviour
{
    /// <summary>
    /// Formatted with the tutorial number and the player number: tutorial 9 for player 3 gives
    /// "KEY_TUTORIAL_DONE_9_3". A nonzero value means that step has finished.
    /// </summary>
    private static readonly string KEY_TUTORIAL_DONE = "KEY_TUTORIAL_DONE_{0}_{1}";

    /// <summary>
    /// Keys looked up in constData. The matching int fields stay 0 until ConstantSetting resolves
    /// them in Awake.
    /// </summary>
    private static readonly string TutorialFieldNo_Grassland = "TUTORIAL_FIELD_NO_GRASSLAND";
    private static readonly string TutorialFieldNo_Mine      = "TUTORIAL_FIELD_NO_MINE";
    private static readonly string TutorialFieldNo_Revere    = "TUTORIAL_FIELD_NO_REVERE";
    private int FIELD_NO_GRASSLAND = 0;
    private int FIELD_NO_MINE      = 0;
    private int FIELD_NO_REVERE    = 0;

    /// <summary>
    /// Keys for the quest IDs that trigger tutorials. The int fields are filled by ConstantSetting.
    /// </summary>
    private static readonly string TutorialQuestID_LeafLiz         = "TUTORIAL_QUEST_ID_LEAF_LIZ";
    private static readonly string TutorialQuestID_ClassChange     = "TUTORIAL_QUEST_ID_CLASS_CHANGE";
    private static readonly string TutorialQuestIDList_Celebration = "TUTORIAL_QUEST_ID_LIST_CELEBRATION";
    private static readonly string TutorialQuestID_Jabbawock       = "TUTORIAL_QUEST_ID_JABBAWOCK";
    private static readonly string TutorialQuestID_Gift            = "TUTORIAL_QUEST_ID_GIFT";
    private static readonly string TutorialQuestID_BeginnerRing    = "TUTORIAL_QUEST_ID_BEGINNER_RING";
    private int QUEST_ID_LEAF_LIZ      = 0;
    private int QUEST_ID_CLASS_CHANGE  = 0;
    /// <summary>
    /// Stays null until ConstantSetting runs, so AfterQuestReport depends on Awake having run
    /// first.
    /// </summary>
    private List<int> QUEST_ID_LIST_CELEBRATION = null;
    private int QUEST_ID_JABBAWOCK     = 0;
    private int QUEST_ID_GIFT          = 0;
    private int QUEST_ID_BEGINNER_RING = 0;

    /// <summary>
    /// Centre and radius of the trainer trigger area. InArea uses only the x and z of the centre.
    /// </summary>
    private static readonly string TutorialArea_TrainerBenan = "TUTORIAL_AREA_TRAINER_BENAN";
    private Vector3 TRAINER_BENAN_AREA_POS = Vector3.zero;
    private float TRAINER_BENAN_AREA_DISTANCE = 0f;

    /// <summary>
    /// Captured once in Awake. Every flag key reads player.playerNo, so PlayerController.inst must
    /// exist when the instance is created.
    /// </summary>
    private FieldPlayer player        = null;
    private int         currentFieldNo = 0;

    public static TutorialFlowManager instance { get; private set; }
    //----------------------------------------
    public bool IsViewRecommendEquipSet { get; private set; } = false;
    /// <summary>
    /// While either flag is true, MainUIVisibleFunc forces the main menu back open whenever the
    /// main UI reappears.
    /// </summary>
    public bool IsViewStatusUp          { get; private set; } = false;
    /// <summary>
    /// Set for the grassland and mine fields, and not cleared anywhere in this class.
    /// </summary>
    private bool IsHiddenChatWindow     { get; set; }         = false;
    //----------------------------------------

    /// <summary>
    /// 生成する
    /// </summary>
    public static TutorialFlowManager Create()
    {
        // AddComponent runs Awake straight away, so the constants and the resume checks happen
        // before Create returns. Later calls return the existing component.
        if (instance == null)
        {
            GameObject go = new GameObject();
            go.name       = "TutorialFlowManager";
            instance      = go.AddComponent<TutorialFlowManager>();
        }
        return instance;
    }

    /// <summary>
    /// 指定フィールドがチュートリアル対象か判定
    /// </summary>
    public static bool IsGeneratable(int fieldNo)
    {
        // Unlike ConstantSetting, a missing or non-numeric entry is skipped here instead of being
        // replaced by a fallback value. A field only matches a value that is actually configured.
        ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(TutorialFieldNo_Grassland);
        int fieldNo1              = 0;
        if (constElement != null && int.TryParse(constElement.value[0], out fieldNo1))
        {
            if (fieldNo == fieldNo1) return true;
        }

        constElement              = GlobalResources.GLOBAL_RESOURCES.constData.Find(TutorialFieldNo_Mine);
        int fieldNo2              = 0;
        if (constElement != null && int.TryParse(constElement.value[0], out fieldNo2))
        {
            if (fieldNo == fieldNo2) return true;
        }

        constElement              = GlobalResources.GLOBAL_RESOURCES.constData.Find(TutorialFieldNo_Revere);
        int fieldNo3              = 0;
        if (constElement != null && int.TryParse(constElement.value[0], out fieldNo3))
        {
            if (fieldNo == fieldNo3) return true;
        }
        return false;
    }

    /// <summary>
    /// The player and field number must be read before the checks, because the Confirm methods
    /// compare currentFieldNo against the constants and build keys from the player number.
    /// </summary>
    private void Awake()
    {
        if (PlayerController.inst != null) player = PlayerController.inst.fieldPlayer;
        if (NetManager.inst != null) currentFieldNo = NetManager.inst.channelFieldNo;
        //定数設定
        ConstantSetting();
        ConfirmTutorialProcess();
    }

    private void ConstantSetting()
    {
        ConstElement constElement     = GlobalResources.GLOBAL_RESOURCES.constData.Find(TutorialFieldNo_Grassland);
        // Each entry falls back to a built-in value when it is missing. An entry that is present
        // but non-numeric makes int.Parse throw.
        FIELD_NO_GRASSLAND            = (constElement != null) ? int.Parse(constElement.value[0]) : 20100;
        constElement                  = GlobalResources.GLOBAL_RESOURCES.constData.Find(TutorialFieldNo_Mine);
        FIELD_NO_MINE                 = (constElement != null) ? int.Parse(constElement.value[0]) : 20002;
        constElement                  = GlobalResources.GLOBAL_RESOURCES.constData.Find(TutorialFieldNo_Revere);
        FIELD_NO_REVERE               = (constElement != null) ? int.Parse(constElement.value[0]) : 10002;
        constElement                  = GlobalResources.GLOBAL_RESOURCES.constData.Find(TutorialQuestID_LeafLiz);
        QUEST_ID_LEAF_LIZ             = (constElement != null) ? int.Parse(constElement.value[0]) : 1000011;
        constElement                  = GlobalResources.GLOBAL_RESOURCES.constData.Find(TutorialQuestID_ClassChange);
        QUEST_ID_CLASS_CHANGE         = (constElement != null) ? int.Parse(constElement.value[0]) : 1000013;
        constElement                  = GlobalResources.GLOBAL_RESOURCES.constData.Find(TutorialQuestIDList_Celebration);
        if (constElement != null)
        {
            QUEST_ID_LIST_CELEBRATION = new List<int>();
            // Splits on commas, drops empty pieces and skips anything that doesn't parse: "1,,x,3"
            // gives [1, 3].
            string[] split            = constElement.value[0].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < split.Length; ++i)
            {
                int val               = 0;
                if (int.TryParse(split[i], out val)) QUEST_ID_LIST_CELEBRATION.Add(val);
            }
        }
        else
        {
            QUEST_ID_LIST_CELEBRATION = new List<int>{ 1000016, 1000017, 1000018, 1000019, 1000020, 1000021, 1000022, 1000023, 1000024 };
        }
        constElement                  = GlobalResources.GLOBAL_RESOURCES.constData.Find(TutorialQuestID_Jabbawock);
        QUEST_ID_JABBAWOCK            = (constElement != null) ? int.Parse(constElement.value[0]) : 1000012;
        constElement                  = GlobalResources.GLOBAL_RESOURCES.constData.Find(TutorialQuestID_Gift);
        QUEST_ID_GIFT                 = (constElement != null) ? int.Parse(constElement.value[0]) : 1000025;
        constElement                  = GlobalResources.GLOBAL_RESOURCES.constData.Find(TutorialQuestID_BeginnerRing);
        QUEST_ID_BEGINNER_RING        = (constElement != null) ? int.Parse(constElement.value[0]) : 5001353;

        constElement                  = GlobalResources.GLOBAL_RESOURCES.constData.Find(TutorialArea_TrainerBenan);
        if (constElement != null)
        {
            // value[0] holds "x,y,z" and value[1] holds the radius. InvariantCulture makes '.' the
            // decimal separator whatever the device locale.
            string[] posParts             = constElement.value[0].Split(',');
            TRAINER_BENAN_AREA_POS.x      = float.Parse(posParts[0], CultureInfo.InvariantCulture);
            TRAINER_BENAN_AREA_POS.y      = float.Parse(posParts[1], CultureInfo.InvariantCulture);
            TRAINER_BENAN_AREA_POS.z      = float.Parse(posParts[2], CultureInfo.InvariantCulture);
            TRAINER_BENAN_AREA_DISTANCE   = float.Parse(constElement.value[1], CultureInfo.InvariantCulture);
        }
        else
        {
            TRAINER_BENAN_AREA_POS        = new Vector3(10.5f, -2.65f, -14.98f);
            TRAINER_BENAN_AREA_DISTANCE   = 5f;
        }
    }

    /// <summary>
    /// Each Confirm method resumes a step whose predecessor flag is set but whose own flag is not.
    /// This lets the guide state come back after the field is re-entered.
    /// </summary>
    private void ConfirmTutorialProcess()
    {
        ConfirmRecommendEquipSetTask();
        ConfirmStatusUpTask();
        ConfirmAreaTask();
        ConfirmFieldInTask();
        ConfirmViewChatWindow();
    }

    private void ConfirmRecommendEquipSetTask()
    {
        if (DefaultMenuSelectUI.inst == null) return;
        if (currentFieldNo != FIELD_NO_GRASSLAND) return;
        // Tutorial 7 done but 8 not done means the equipment guide was opened but never finished,
        // so it is shown again.
        string key = string.Format(KEY_TUTORIAL_DONE, 7, player.playerNo);
        if (PlayerPrefs.GetInt(key, 0) == 0) return;
        key        = string.Format(KEY_TUTORIAL_DONE, 8, player.playerNo);
        if (PlayerPrefs.GetInt(key, 0) != 0) return;
        RecommendEquipSetTask();
    }

    private void ConfirmStatusUpTask()
    {
        if (DefaultMenuSelectUI.inst == null) return;
        if (currentFieldNo != FIELD_NO_GRASSLAND) return;
        // Tutorial 9 done but 10 not done means the status guide is still pending.
        string key = string.Format(KEY_TUTORIAL_DONE, 9, player.playerNo);
        if (PlayerPrefs.GetInt(key, 0) == 0) return;
        key        = string.Format(KEY_TUTORIAL_DONE, 10, player.playerNo);
        if (PlayerPrefs.GetInt(key, 0) != 0) return;
        StatusUpTask();
    }

    private void ConfirmAreaTask()
    {
        if (currentFieldNo != FIELD_NO_GRASSLAND) return;
        // Tutorial 8 done but 9 not done means the area watcher from Tutorial8 never fired, so it
        // is restarted.
        var key = string.Format(KEY_TUTORIAL_DONE, 8, player.playerNo);
        if (PlayerPrefs.GetInt(key, 0) == 0) return;
        key     = string.Format(KEY_TUTORIAL_DONE, 9, player.playerNo);
        if (PlayerPrefs.GetInt(key, 0) != 0) return;
        StartCoroutine(AreaTask());
    }

    private void ConfirmFieldInTask()
    {
        if (currentFieldNo == FIELD_NO_MINE)
        {
            // Runs every time the mine field is entered. CallTask does nothing except the callback
            // once flag 11 is set.
            Call(null, 11);
        }
    }
    private void ConfirmViewChatWindow()
    {
        if (currentFieldNo != FIELD_NO_GRASSLAND && currentFieldNo != FIELD_NO_MINE) return;
        IsHiddenChatWindow = true;
        Chat.ChatWindow.Visible = false;
    }

    /// <summary>
    /// Starts the step as a coroutine on this object, so it stops if this GameObject is destroyed.
    /// </summary>
    public void Call(System.Action callBack, int tutorialNo)
    {
        StartCoroutine(CallTask(callBack, tutorialNo));
    }

    public IEnumerator CallTask(System.Action callBack, int tutorialNo)
    {
        string key = string.Format(KEY_TUTORIAL_DONE, tutorialNo, player.playerNo);
        // A step already marked done is skipped.
        if (PlayerPrefs.GetInt(key, 0) == 0)
        {
            // Numbers with no case, such as 2 or 3, give null. No step runs and no flag is
            // written.
            var run = GetTutorialFunction(tutorialNo);
            if (run != null)
            {
                // Unity runs the nested enumerator to the end before continuing. The flag is
                // written only afterwards, so a step that is interrupted replays later.
                yield return run;
                PlayerPrefs.SetInt(key, 1);
            }
        }
        // The callback runs whether the step ran, was already done, or had no case.
        if (callBack != null) callBack();
    }

    private IEnumerator GetTutorialFunction(int tutorialNo)
    {
        switch (tutorialNo)
        {
            case    1 : return Tutorial1();
            case    4 : return Tutorial4();
            case    5 : return Tutorial5();
            case    6 : return Tutorial6();
            case    7 : return Tutorial7();
            case    8 : return Tutorial8();
            case    9 : return Tutorial9();
            case   10 : return Tutorial10();
            case   11 : return Tutorial11();
            case   12 : return Tutorial12();
            case   13 : return Tutorial13();
            case   14 : return Tutorial14();
        }
        return null;
    }

    public int? QuestAcceptOrder(List<QuestElement> list)
    {
        // Quests are checked in list order, and within one quest the leaf-liz ID is tested before
        // the class-change ID. The result is a tutorial number for Call, or null when nothing
        // matches.
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].quest_id == QUEST_ID_LEAF_LIZ) return 4;
            if (list[i].quest_id == QUEST_ID_CLASS_CHANGE) return 6;
        }
        return null;
    }

    public int? AfterQuestReport(List<QuestElement> list)
    {
        // The first quest in the list that matches decides the result: [gift quest, celebration
        // quest] returns 7.
        for (int i = 0; i < list.Count; ++i)
        {
            if (QUEST_ID_LIST_CELEBRATION.Exists(id => id == list[i].quest_id)) return 13;
            if (list[i].quest_id == QUEST_ID_GIFT) return 7;
            if (list[i].quest_id == QUEST_ID_BEGINNER_RING) return 14;
        }
        return null;
    }

    public int? CheckQuestAchievementPopUp(int questID)
    {
        // If both constants were configured to the same ID, 5 would win because it is tested
        // first.
        if (questID == QUEST_ID_JABBAWOCK) return 5;
        if (questID == QUEST_ID_LEAF_LIZ) return 12;
        return null;
    }

    private IEnumerator AreaTask()
    {
        while (!InArea(player.transform.position)) yield return null;

        SceneManager.invalidGamePlay = true;
        if (PlayerController.inst != null) PlayerController.inst.DoIdling();

        // Waits until the main menu is visible before showing tutorial 9.
        yield return new WaitWhile(() => !UIManager.inst.MainMenuVisible);

        // Yielded directly, not through Call, so this coroutine ends only after flag 9 is written.
        yield return CallTask(null, 9);
    }

    private bool InArea(Vector3 position)
    {
        // Compares squared horizontal distances, which avoids a square root and ignores height.
        // With the fallback centre x 10.5, z -14.98 and radius 5, a player at x 13.5 on the same z
        // gives 9 ≤ 25, so the player is inside.
        float distance = Vector2.SqrMagnitude(new Vector2(position.x, position.z) - new Vector2(TRAINER_BENAN_AREA_POS.x, TRAINER_BENAN_AREA_POS.z));
        if (distance <= TRAINER_BENAN_AREA_DISTANCE * TRAINER_BENAN_AREA_DISTANCE) return true;
        return false;
    }

    private IEnumerator Tutorial1()
    {
        yield return MessageTask(StringTable.GetStringTable(StringTable.TableData.Tuto_Explanation_01), true);
        // This key is built by concatenation, not from KEY_TUTORIAL_DONE, and goes through
        // PlayerController.inst rather than the cached player.
        string key = GameConstants.FIRST_LOGIN_PLEASE_TOUCH + PlayerController.inst.fieldPlayer.playerNo;
        PlayerPrefs.SetInt(key, 2);
    }

    private IEnumerator Tutorial4()
    {
        yield return MessageTask(StringTable.GetStringTable(StringTable.TableData.Tuto_Explanation_04), false);
    }

    private IEnumerator Tutorial5()
    {
        // The 1-second delay is passed on to the message window.
        yield return MessageTask(StringTable.GetStringTable(StringTable.TableData.Tuto_Explanation_05), true, 1f);
    }

    private IEnumerator Tutorial6()
    {
        yield return MessageTask(StringTable.GetStringTable(StringTable.TableData.Tuto_Explanation_06), false);
    }

    private IEnumerator Tutorial7()
    {
        // Gameplay is not stopped here. The guide opens after the message, and flag 7 is written
        // after that, which is what ConfirmRecommendEquipSetTask checks.
        yield return MessageTask(StringTable.GetStringTable(StringTable.TableData.Tuto_Explanation_07), false);
        if (DefaultMenuSelectUI.inst != null) RecommendEquipSetTask();
    }

    private void RecommendEquipSetTask()
    {
        // Hides the main UI, blocks play and opens the main menu on the guide. Callers check
        // DefaultMenuSelectUI.inst first because it is used without a null check.
        UIManager.MainUIVisible      = false;
        SceneManager.invalidGamePlay = true;
        UIManager.inst.MainMenuVisible = true;
        IsViewRecommendEquipSet        = true;
        DefaultMenuSelectUI.inst.SetTutorialGuideFocus(13);
    }

    private void StatusUpTask()
    {
        UIManager.MainUIVisible      = false;
        SceneManager.invalidGamePlay = true;
        UIManager.inst.MainMenuVisible = true;
        IsViewStatusUp = true;
        DefaultMenuSelectUI.inst.SetTutorialGuideFocus(11);
    }

    /// <summary>
    /// メインUIの表示状態が変化するたびにコールバックされる
    /// </summary>
    public void MainUIVisibleFunc(bool visible)
    {
        // Acts only when the UI is being shown: it applies the chat setting again, and while a
        // guide is active it hides the UI again so the player stays in the menu.
        if (visible)
        {
            Chat.ChatWindow.Visible        = !IsHiddenChatWindow;

            if (IsViewRecommendEquipSet || IsViewStatusUp)
            {
                SceneManager.invalidGamePlay = true;
                UIManager.MainUIVisible      = false;
                UIManager.inst.MainMenuVisible = true;
            }
        }
    }

    private IEnumerator Tutorial8()
    {
        if (DefaultMenuSelectUI.inst != null)
        {
            // The guide flag is cleared before the message, so MainUIVisibleFunc stops forcing the
            // menu open.
            IsViewRecommendEquipSet = false;
            DefaultMenuSelectUI.inst.DestroyTutorialGuideFocus();
        }
        yield return MessageTask(StringTable.GetStringTable(StringTable.TableData.Tuto_Explanation_08), true);
        // Started as a separate coroutine, so tutorial 8 finishes and saves its flag without
        // waiting for the player to reach the area.
        StartCoroutine(AreaTask());
    }

    private IEnumerator Tutorial9()
    {
        // This runs inside AreaTask. Gameplay stays blocked until the window's close callback
        // clears it.
        yield return MessageTask(StringTable.GetStringTable(StringTable.TableData.Tuto_Explanation_09), true);
        if (DefaultMenuSelectUI.inst != null) StatusUpTask();
    }

    private IEnumerator Tutorial10()
    {
        if (DefaultMenuSelectUI.inst != null)
        {
            // Ends the status guide started by Tutorial9, in the same way Tutorial8 ends the
            // equipment guide.
            IsViewStatusUp = false;
            DefaultMenuSelectUI.inst.DestroyTutorialGuideFocus();
        }
        yield return MessageTask(StringTable.GetStringTable(StringTable.TableData.Tuto_Explanation_10), true);
    }

    private IEnumerator Tutorial11()
    {
        yield return MessageTask(StringTable.GetStringTable(StringTable.TableData.Tuto_Explanation_11), true);
    }

    private IEnumerator Tutorial12()
    {
        yield return MessageTask(StringTable.GetStringTable(StringTable.TableData.Tuto_Explanation_12), true, 1f);
    }

    private IEnumerator Tutorial13()
    {
        yield return MessageTask(StringTable.GetStringTable(StringTable.TableData.Tuto_Explanation_13), false);
    }

    private IEnumerator Tutorial14()
    {
        yield return MessageTask(StringTable.GetStringTable(StringTable.TableData.Tuto_Explanation_14), false);
    }

    private IEnumerator MessageTask(string message, bool isStopGamePlay, float delay = 0f)
    {
        UGUI.PagedMessageWindow window = null;

        // Stopping play idles the player and hides the main UI. The window's close callback turns
        // both back on. Without stopping, the callback does nothing.
        if (isStopGamePlay)
        {
            if (PlayerController.inst != null) PlayerController.inst.DoIdling();
            SceneManager.invalidGamePlay = true;
            UIManager.MainUIVisible      = false;

            window = UGUI.PagedMessageWindow.Create(() =>
            {
                SceneManager.invalidGamePlay = false;
                UIManager.MainUIVisible      = true;
            }, delay);
        }
        else
        {
            window = UGUI.PagedMessageWindow.Create(() => { }, delay);
        }

        window.SetMessageInfo(message);

        // A destroyed Unity object converts to false, so this waits until the window is gone.
        yield return new WaitWhile(() => window);
    }
}
