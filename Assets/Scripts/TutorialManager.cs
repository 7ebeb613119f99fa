/*
 * Tracks a player's tutorial stage, stored in PlayerPrefs as an integer keyed by the player
 * number, and drives the UI for that stage. Awake publishes the instance through the static inst
 * field, and Start reads the player number from PlayerController and loads the stage. Callers run
 * CreateWindow as a coroutine. It either instantiates a prefab window or runs the battle or ending
 * sequence, then waits until the window is gone and shows the main UI again. BattleTutorial
 * changes m_Progress without writing it, and SaveProgress is what stores it back.
 */
using UnityEngine;
using System.Collections;

//チュートリアル管理
public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so a TutorialManager created later replaces the earlier one here.
    /// </summary>
    public static TutorialManager inst;
    /// <summary>
    /// Window created by CreateWindow, whose wait loop ends once Unity destroys this object.
    /// </summary>
    GameObject m_NowWindow;
    int       m_PlayerNo;

    /// <summary>
    /// Stored as its integer value; a loaded integer matching no member reaches the default case in
    /// CreateWindow.
    /// </summary>
    public TutorialProgress m_Progress;

    public enum TutorialProgress
    {
        FIELD_IN = 0,           //フィールドinしたて
        CONTROL_TUTORIAL_MOVE,      //移動方法説明
        CONTROL_TUTORIAL_ATTACK,    //攻撃方法説明
        CONTROL_TUTORIAL_SHORTCUT,  //ショートカット説明
        CONTROL_RE_TUTORIAL,       //チュートリアル再確認

        BATTLE_TUTORIAL,            //戦闘チュートリアル
        BATTLE,                     //戦闘チュートリアル終了
        BATTLE_RETRY,               //やり直し
        TUTORIAL_END,               //戦闘完了
    }

    public readonly int TUTORIAL_NORMAL_MONSTER = 1001;
    public readonly int TUTORIAL_EASY_MONSTER = 1002;
    public readonly int TUTORIAL_MONSTER_LEVEL = 1;
    /// <summary>
    /// Z offset of the spawn position sent to the server in BattleTutorial.
    /// </summary>
    public readonly int TUTORIAL_MONSTER_DISTANCE = -35;

    void Awake()
    {
        inst = this;
        m_NowWindow = null;
    }

    // Use this for initialization
    void Start ()
    {
        // Needs PlayerController.inst to be set before this Start runs, because the number forms
        // part of the save key.
        m_PlayerNo = PlayerController.inst.fieldPlayer.playerNo;
        GetProgress();
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    //進行状況取得
    void GetProgress()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a player with no saved stage starts
        // at FIELD_IN.
        m_Progress = (TutorialProgress)PlayerPrefs.GetInt(m_PlayerNo + Module.gwm<string>(894132519u));
        if (GameSystemBase.EnableDebugLog) Debug.Log("取得した進行状況：" + m_Progress);
    }

    //ウィンドウ生成
    public IEnumerator CreateWindow()
    {
        switch (m_Progress)
        {
            
            case TutorialProgress.FIELD_IN: //フィールド初進入
                m_NowWindow = (GameObject)GameObject.Instantiate(Resources.Load(Module.gwl<string>(2590749418u)));
                break;

            case TutorialProgress.CONTROL_TUTORIAL_MOVE:
                if (GameSystemBase.EnableDebugLog) Debug.LogError("現在未対応です");
                m_NowWindow = (GameObject)GameObject.Instantiate(Resources.Load(Module.gwn<string>(2881210606u)));
                break;

            case TutorialProgress.CONTROL_TUTORIAL_ATTACK:
                if (GameSystemBase.EnableDebugLog) Debug.LogError("現在未対応です");
                m_NowWindow = (GameObject)GameObject.Instantiate(Resources.Load(Module.gwn<string>(2881210606u)));
                break;

           case TutorialProgress.CONTROL_TUTORIAL_SHORTCUT:
                if (GameSystemBase.EnableDebugLog) Debug.LogError("現在未対応です");
                m_NowWindow = (GameObject)GameObject.Instantiate(Resources.Load(Module.gwn<string>(2881210606u)));
                break;

            case TutorialProgress.CONTROL_RE_TUTORIAL:
                m_NowWindow = (GameObject)GameObject.Instantiate(Resources.Load(Module.gwo<string>(3259363994u)));
                break;

            case TutorialProgress.BATTLE_TUTORIAL:
                // The nested coroutine runs to completion before CreateWindow resumes; no window
                // is assigned in this branch.
                yield return BattleTutorial();
                break;

            case TutorialProgress.BATTLE:
                if (GameSystemBase.EnableDebugLog) Debug.LogError("エラー 戦闘をしなおす事が出来るはずが無い");
                break;

            case TutorialProgress.BATTLE_RETRY:
                m_NowWindow = (GameObject)GameObject.Instantiate(Resources.Load(Module.gwn<string>(2143826810u)));
                break;

            case TutorialProgress.TUTORIAL_END:
                yield return TutorialEnd();
                break;

            default:
                if (GameSystemBase.EnableDebugLog) Debug.LogError("進捗のセーブが破損しています" + m_Progress);
                break;
        }

        // A destroyed Unity object compares as false, so this loop waits one frame at a time until
        // the window is closed.
        while (m_NowWindow) { yield return null; }

        // A destroyed object still leaves a non-null C# reference, so the field is cleared
        // explicitly.
        m_NowWindow = null; //ウィンドウ生成確認用に初期化

        UIManager.MainUIVisible = true;
    }

    //セーブ
    public void SaveProgress()
    {
        PlayerPrefs.SetInt(m_PlayerNo + Module.gwo<string>(966783755u), (int)m_Progress);
    }

    #region メソッド処理

    //戦闘チュートリアル
    IEnumerator BattleTutorial()
    {
        //誘導確認メッセージ
        GameObject confirmMessage = CommonApiBase.CreateUi(Module.gwp<string>(3115240240u), Module.gwp<string>(3721937077u));
        YesNoWindow yesNo = confirmMessage.AddComponent<YesNoWindow>();
        yesNo.SetText(Module.gwl<string>(2462309705u), Module.gwm<string>(3978677113u));

        // Waits until the YesNoWindow deactivates the UI object, then reads the answer before the
        // object is destroyed.
        while (confirmMessage.activeSelf) { yield return null; }

        bool contWindowResult = yesNo.m_result;

        DestroyImmediate(confirmMessage);

        TutorialPagedMessageWindow diffMessage = TutorialPagedMessageWindow.Create();

        if (contWindowResult)
        {
            //戦闘難易度の表示
            diffMessage.SetMessage(GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find(Module.gwo<string>(1159312715u)).text);

            //戦場へ見知らぬ生物を誘導
            ServerApiResult apiResult = ServerApiResult.NONE;
            // The server call is repeated until its callback reports something other than NONE;
            // any such result, not only success, ends the loop and sets BATTLE.
            while (apiResult == ServerApiResult.NONE)
            {
                yield return CommonApi.CallTutorialSpecialPopMobStart(
                    (r) => apiResult = r,
                    TUTORIAL_NORMAL_MONSTER,
                    TUTORIAL_MONSTER_LEVEL,
                    new Vector3(0, 0, TUTORIAL_MONSTER_DISTANCE)
                );
            }

            //戦闘突入フラグ
            m_Progress = TutorialProgress.BATTLE;
        }
        else
        {
            diffMessage.SetMessage(GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find(Module.gwm<string>(444660099u)).text);
        }

        // Keeps this coroutine, and so CreateWindow, suspended until the paged message window
        // destroys itself.
        while(diffMessage) { yield return null; }
    }

    //クリアチュートリアルモンスター削除
    public IEnumerator StopMonsterPop()
    {
        ServerApiResult apiResult = ServerApiResult.NONE;
        // Same retry pattern as BattleTutorial: the removal request repeats until the result is no
        // longer NONE.
        while (apiResult == ServerApiResult.NONE)
        {
            yield return CommonApi.CallTutorialSpecialRemMobAllStart((obj) => apiResult = obj);
        }
    }

    //チュートリアル完了
    IEnumerator TutorialEnd()
    {
        TutorialPagedMessageWindow comMessage = TutorialPagedMessageWindow.Create();
        comMessage.SetMessage(GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find(Module.gwm<string>(3061987900u)).text);

        while (comMessage) { yield return null; }

        // Formats the lobby field id into a chat message sent through ChatSay.
        CommonApi.ChatSay(0, string.Format(Module.gwn<string>(3741548888u), FieldSpecialInfo.SystemFieldLoby.fieldId));      //部屋移動できないので、メッセージ送信
    }
    #endregion
}
