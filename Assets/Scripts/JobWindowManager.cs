/*
 * Runs an NPC's job-change conversation. Create instantiates a prefab as the single instance and
 * attaches the NPC data. Awake reads the level limits and builds the text lookup. Start fetches
 * the character's job number and base level, then CreateWindow picks a branch: a novice at or
 * above the first-change level gets JobChangeMode; other jobs at or below the re-change cap get a
 * warning and then the job menu; everyone else gets the NPC's second message. Each branch reaches
 * AllClose, directly or through the JobChangeMode callback, and CloseTask shows any success
 * message, destroys the windows and restores the main UI.
 */
using System.Collections;
using System.Collections.Generic;
using UGUI;
using UnityEngine;

public class JobWindowManager : MonoBehaviour
{
    //==============
    // const
    //==============
    private const int NOVICE_NO = 1;

    //==============
    // private
    //==============
    private int firstJobChangeMinLv;
    /// <summary>
    /// Highest base level that still gets the re-change menu; LoadText also formats it into
    /// JC_SKILL_RESET_MSG.
    /// </summary>
    private int reChangeJobMaxLv;
    /// <summary>
    /// Base level copied from the status fetch in Start and compared against both level limits.
    /// </summary>
    private short jobLv;

    private static readonly string MANAGER_PATH = "JobWindowManager";
    private static readonly string JOBMENU_UI_PATH = "UICollection/JobMenuWindow/Prefab/JobMenuWindow";

    /// <summary>
    /// Only assigned in the re-change branch, so CloseTask checks it before destroying.
    /// </summary>
    private JobMenuWindow		jobMenuWindow;
    /// <summary>
    /// Null makes Start close the manager at once; otherwise its name and messages label every
    /// window shown.
    /// </summary>
    private NPCElement          npcElement;

    /// <summary>
    /// Set only by Create; once the manager object is destroyed, Unity's null check on it fails
    /// again, so a later Create builds a new one.
    /// </summary>
    public static JobWindowManager instance { get; private set; }

    public int jobNo { get; private set; }

    /// <summary>
    /// Not assigned in this class; CloseTask formats it into the completion message.
    /// </summary>
    public string jobName { get; set; }

    /// <summary>
    /// Set by the JobChangeMode callback; when true, CloseTask shows the result message before
    /// tearing down.
    /// </summary>
    private bool isSuccessJobChange { get; set; }

    /// <summary>
    /// Also set by that callback; when true, CloseTask shows a gain-item notice after the result
    /// message.
    /// </summary>
    private bool isEquipStripped { get; set; }

    /// <summary>
    /// Managerのインスタンスを生成
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    public static GameObject Create(NPCElement element)
    {
        // When an instance already exists it is returned as is and the element argument is
        // ignored.
        if (!instance)
        {
            var prefab = Resources.Load(MANAGER_PATH);
            if (prefab)
            {
                var src = (GameObject)Instantiate(prefab);
                if (src)
                {
                    var manager = src.GetComponent<JobWindowManager>();
                    if (manager)
                    {
                        // Awake has already run inside Instantiate for an active prefab, so it
                        // cannot use npcElement; Start runs later and can.
                        manager.npcElement = element;
                        instance = manager;
                    }
                }
            }
        }

        return instance.gameObject;
    }

    /// <summary>
    /// 初期設定
    /// </summary>
    void Awake()
    {
        // Must precede LoadText, which formats reChangeJobMaxLv into a message.
        SetConstants();
        LoadText();

		// Hidden for the whole conversation; CloseTask turns it back on.
		UIManager.MainUIVisible = false;
    }

    /// <summary>
    /// ゲーム内定数をセット
    /// </summary>
    private void SetConstants()
    {
        var element = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.FIRST_JOB_CHANGE_LV);
        // The first value of the constant entry is parsed as an int; with no entry the limit falls
        // back to 5.
        firstJobChangeMinLv = (element != null ? int.Parse(element.value[0]) : 5);

        element = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.RECHANGE_JOB_MAX_LV);
        // Falls back to 30 when the constant is missing.
        reChangeJobMaxLv = (element != null ? int.Parse(element.value[0]) : 30);
    }

    /// <summary>
    /// 表示テキストのキー
    /// </summary>
    public enum TEXT_KEY
    {
        JM_STATUS					= 0,	// スキルと能力値をリセット
        JM_REJOBCHANGE				= 1,	// 転職を行う
        JM_SKILLRESET				= 2,	// スキルをリセットする
        JM_TITLE					= 3,	// メニュータイトル

        JC_TITLE					= 4,	// 確認ウィンドウタイトル
        JC_CHANGE					= 5,	// 確認ウィンドウ転職
        JC_CHANGE_MSG				= 6,	// 確認ウィンドウ転職確認メッセージ
        JC_SKILL_RESET_MSG			= 7,	// 確認ウィンドウスキルリセット確認メッセージ
        JC_MSG						= 8,	// 転職できる時のメッセージ

        JD_JC_TITLE					= 9,	// 転職選んだ場合タイトル
        JD_JC_OK					= 10,	// 転職OK確認ボタン
        JD_JC_MSG					= 11,	// 転職確認文言
        JD_JC_ALART_MSG				= 12,	// 転職確認文言補足

        JD_FAIL_JC_TITLE			= 13,	// 転職失敗タイトル
        JD_FAIL_JC_MSG				= 14,	// 転職失敗文言

        JD_SKILL_RESET_TITLE		= 15,	// スキルリセット選んだ場合タイトル
        JD_SKILL_RESET_MSG			= 16,	// スキルリセット確認文言
        JD_SKILL_RESET_ALART		= 17,	// スキルリセット確認文言補足

        JD_SKILL_SUCCESS_TITLE		= 18,	// スキルリセット成功タイトル
        JD_SKILL_SUCCESS_MSG		= 19,	// スキルリセット成功文言
        JD_SKILL_FAIL_TITLE			= 20,	// スキルリセット失敗タイトル
        JD_SKILL_FAIL_MSG			= 21,	// スキルリセット失敗文言

        JD_STATUS_RESET_TITLE		= 22,	// ステータスリセット選んだ場合タイトル
        JD_STATUS_RESET_MSG			= 23,	// ステータスリセット確認文言
        JD_STATUS_SUCCESS_TITLE		= 24,	// ステータスリセット成功タイトル
        JD_STATUS_SUCCESS_MSG		= 25,	// ステータスリセット成功文言
        JD_STATUS_FAIL_TITLE		= 26,	// ステータスリセット失敗タイトル
        JD_STATUS_FAIL_MSG			= 27,	// ステータスリセット失敗文言

        JD_REJOB_TITLE				= 28,	// 再転職選択時のタイトル
        JD_REJOB_MSG				= 29,	// 再転職確認の文言
        JD_REJOB_CONF_MSG			= 30,	// 再転職確認後の文言
        JD_REJOB_CAUTION			= 31,	// 再転職時の注意事項

        REJOB_COMP_MSG				= 32,	// 再転職完了後のメッセージ

        CLOSE						= 33,	// 閉じるボタン
        CANCEL 						= 34,	// キャンセルボタン
        YES 						= 35,	// YESボタン
        NO							= 36, 	// NOボタン
		OK							= 37,
    }
    /// <summary>
    /// 表示するテキストを取得
    /// </summary>
    public CompactDictionary<int, string> textDictionary { get; private set; }

    /// <summary>
    /// 表示テキストをStringTableから読みだす
    /// </summary>
    private void LoadText()
    {
        // Keys are the TEXT_KEY values cast to int; other windows read the texts through this
        // property.
        textDictionary = new CompactDictionary<int, string>();

        textDictionary[(int)TEXT_KEY.JM_TITLE] = StringTable.GetStringTable(StringTable.TableData.STID0002160);

        // ウィンドウ選択時の各要素
        textDictionary[(int)TEXT_KEY.JM_STATUS] = StringTable.GetStringTable(StringTable.TableData.STID0002157);
        textDictionary[(int)TEXT_KEY.JM_REJOBCHANGE] = StringTable.GetStringTable(StringTable.TableData.STID0002159);
        textDictionary[(int)TEXT_KEY.JM_SKILLRESET] = StringTable.GetStringTable(StringTable.TableData.STID0002158);

        //========================
        // JobChangeMenu
        //========================
        // タイトル
        textDictionary[(int)TEXT_KEY.JC_TITLE] = StringTable.GetStringTable(StringTable.TableData.STID0002137);
        // Uses the same string as JC_TITLE.
        textDictionary[(int)TEXT_KEY.JC_CHANGE] = StringTable.GetStringTable(StringTable.TableData.STID0002137);
        textDictionary[(int)TEXT_KEY.JC_CHANGE_MSG] = StringTable.GetStringTable(StringTable.TableData.STID0002140);
        // With the fallback limit the format arguments are 30 and 31, the last level allowed and
        // the first level refused.
        textDictionary[(int)TEXT_KEY.JC_SKILL_RESET_MSG] = string.Format(
            StringTable.GetStringTable(StringTable.TableData.STID0002164),
            reChangeJobMaxLv, reChangeJobMaxLv + 1);
        textDictionary[(int)TEXT_KEY.JC_MSG] = StringTable.GetStringTable(StringTable.TableData.STID0002142);

        //========================
        // JobDetailWindow
        //========================
        textDictionary[(int)TEXT_KEY.JD_JC_TITLE] = StringTable.GetStringTable(StringTable.TableData.STID0002143);
        textDictionary[(int)TEXT_KEY.JD_JC_OK] = StringTable.GetStringTable(StringTable.TableData.STID0002144);
        textDictionary[(int)TEXT_KEY.JD_JC_MSG] = StringTable.GetStringTable(StringTable.TableData.STID0002146);
        textDictionary[(int)TEXT_KEY.JD_JC_ALART_MSG] = StringTable.GetStringTable(StringTable.TableData.STID0002147);
        
        textDictionary[(int)TEXT_KEY.JD_FAIL_JC_TITLE] = StringTable.GetStringTable(StringTable.TableData.STID0002148);
        textDictionary[(int)TEXT_KEY.JD_FAIL_JC_MSG] = StringTable.GetStringTable(StringTable.TableData.STID0002149);
        
        
        textDictionary[(int)TEXT_KEY.JD_SKILL_RESET_TITLE] = StringTable.GetStringTable(StringTable.TableData.STID0002150);
        textDictionary[(int)TEXT_KEY.JD_SKILL_RESET_MSG] = StringTable.GetStringTable(StringTable.TableData.STID0002151);
        textDictionary[(int)TEXT_KEY.JD_SKILL_RESET_ALART] = StringTable.GetStringTable(StringTable.TableData.STID0002152);
        
        textDictionary[(int)TEXT_KEY.JD_SKILL_SUCCESS_TITLE] = StringTable.GetStringTable(StringTable.TableData.STID0002153);
        textDictionary[(int)TEXT_KEY.JD_SKILL_SUCCESS_MSG] = StringTable.GetStringTable(StringTable.TableData.STID0002154);
        textDictionary[(int)TEXT_KEY.JD_SKILL_FAIL_TITLE] = StringTable.GetStringTable(StringTable.TableData.STID0002155);
        textDictionary[(int)TEXT_KEY.JD_SKILL_FAIL_MSG] = StringTable.GetStringTable(StringTable.TableData.STID0002156);
        
        
        textDictionary[(int)TEXT_KEY.JD_STATUS_RESET_TITLE] = StringTable.GetStringTable(StringTable.TableData.STID0002172);
        textDictionary[(int)TEXT_KEY.JD_STATUS_RESET_MSG] = StringTable.GetStringTable(StringTable.TableData.STID0002173);
        textDictionary[(int)TEXT_KEY.JD_STATUS_SUCCESS_TITLE] = StringTable.GetStringTable(StringTable.TableData.STID0002168);
        textDictionary[(int)TEXT_KEY.JD_STATUS_SUCCESS_MSG] = StringTable.GetStringTable(StringTable.TableData.STID0002169);
        textDictionary[(int)TEXT_KEY.JD_STATUS_FAIL_TITLE] = StringTable.GetStringTable(StringTable.TableData.STID0002170);
        textDictionary[(int)TEXT_KEY.JD_STATUS_FAIL_MSG] = StringTable.GetStringTable(StringTable.TableData.STID0002171);
        
        
        textDictionary[(int)TEXT_KEY.JD_REJOB_TITLE] = StringTable.GetStringTable(StringTable.TableData.STID0002174);
        textDictionary[(int)TEXT_KEY.JD_REJOB_MSG] = StringTable.GetStringTable(StringTable.TableData.STID0002175);
        textDictionary[(int)TEXT_KEY.JD_REJOB_CONF_MSG] = StringTable.GetStringTable(StringTable.TableData.STID0002176);
        textDictionary[(int)TEXT_KEY.JD_REJOB_CAUTION] = StringTable.GetStringTable(StringTable.TableData.STID0002177);

        textDictionary[(int)TEXT_KEY.REJOB_COMP_MSG] = StringTable.GetStringTable(StringTable.TableData.STID0002178);

        textDictionary[(int)TEXT_KEY.CLOSE] = StringTable.GetStringTable(StringTable.TableData.STID0002138);
        textDictionary[(int)TEXT_KEY.CANCEL] = StringTable.GetStringTable(StringTable.TableData.STID0002145);
        textDictionary[(int)TEXT_KEY.YES] = StringTable.GetStringTable(StringTable.TableData.STID0000011);
        textDictionary[(int)TEXT_KEY.NO] = StringTable.GetStringTable(StringTable.TableData.STID0000012);
		textDictionary[(int)TEXT_KEY.OK] = StringTable.GetStringTable(StringTable.TableData.STID0000010);
	}

    //****************************************************
    /// <summary>ウィンドウ作成 </summary>
    //****************************************************
    IEnumerator Start()
    {
        // With no NPC nothing is shown; the close path still restores the main UI and destroys the
        // object.
        if (npcElement == null)
        {
            AllClose();
            yield break;
        }

        //  CommonApiから、Jobを取得
        yield return CommonApi.GetCharaStatusStart(res =>
        {
            // The callback stores job and level; CreateWindow runs only after this yield
            // completes, so it sees the fetched values.
            jobNo = res.inJobNo;
            jobLv = res.inBaseLv;
        });

        yield return CreateWindow();
    }

    /// <summary>
    /// ジョブウィンドウを作成する
    /// </summary>
    IEnumerator CreateWindow()
    {
        if (jobNo == NOVICE_NO)
        {
            yield return JobChangeMessage();

            // With the fallback limit of 5, a level 5 novice gets the change window and a level 4
            // novice closes after the greeting.
            if (firstJobChangeMinLv <= jobLv)
            {
                var mode = JobChangeMode.Create();
                // Both flags are stored before AllClose so that CloseTask can read them.
                mode.Init( (res, isEquipStrip) => { isSuccessJobChange = res; isEquipStripped = isEquipStrip; AllClose(); }, JobChangeMode.Mode.FirstChange, jobNo);
            }
            else
            {
                AllClose();
            }
        }
        else if (jobLv <= reChangeJobMaxLv)
        {
            // Reached by non-novices at or below the cap, e.g. level 30 with the fallback; level
            // 31 falls to the else branch.
            var msg = PagedMessageWindow.Create();
            msg.SetMessageInfo( textDictionary[(int)TEXT_KEY.JC_SKILL_RESET_MSG], npcElement.name);
            // A destroyed Unity object tests false, so this waits until the player dismisses the
            // message window.
            yield return new WaitWhile(() => msg);

            CreateJobMenuWindow();
            // Waits until the menu deactivates itself; this class never closes the menu on its
            // own.
            yield return new WaitWhile(() => jobMenuWindow.gameObject.activeSelf);

            AllClose();
        }
        else
        {
            // Started as a separate coroutine, so CreateWindow finishes now and MessageTask closes
            // the manager itself.
            StartCoroutine(MessageTask());
        }
    }

    /// <summary>
    /// ウィンドウを作成
    /// </summary>
    void    CreateJobMenuWindow()
    {
        // Builds the menu prefab under the UI root and keeps its JobMenuWindow component.
        jobMenuWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, JOBMENU_UI_PATH).GetComponent<JobMenuWindow>();
    }

    /// <summary>ウィンドウ閉じる イベントハンドラー</summary>
    void    AllClose()
    {
        // Runs as a coroutine because closing may wait for a message to be dismissed.
        StartCoroutine(CloseTask());
    }

    /// <summary>
    /// 閉じるのタイミング
    /// 各ウィンドウを閉じる
    /// メッセージを表示
    /// </summary>
    /// <returns></returns>
    IEnumerator CloseTask()
    {
        if(isSuccessJobChange){
            var msg = PagedMessageWindow.Create();

            // jobNo still holds the value fetched in Start, so a novice at that point means this
            // was the first change, which also plays the effect and sound.
            if (jobNo == NOVICE_NO)
            {
                msg.SetMessageInfo(string.Format(textDictionary[(int) TEXT_KEY.JC_CHANGE_MSG], jobName), npcElement.name);
                EffectManager.inst.StartJobChangeEffect();
                UISoundManager.PlaySound (UISoundManager.SoundType.JobChange);
            }
            else
            {
                msg.SetMessageInfo(string.Format(textDictionary[(int) TEXT_KEY.REJOB_COMP_MSG], jobName), npcElement.name);
            }

            // Waits for the result message to be dismissed before anything else is shown or
            // destroyed.
            yield return new WaitWhile(() => msg);

            if(isEquipStripped){
                // Appears after the result message is dismissed, and only when the change removed
                // equipment.
                GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.STID0002165),false);
            }
        }

        if (jobMenuWindow)
        {
            // Destroyed before the manager so the menu does not stay on screen after the manager
            // is gone.
            NGUITools.Destroy(jobMenuWindow.gameObject);
        }

        // If the shop window manager exists, the main UI stays hidden.
        if (!ACShopWindowManager.Inst)
        {
            UIManager.MainUIVisible = true;
        }

        // Destroys the manager last, so it stays alive until every wait above has finished.
        NGUITools.Destroy(gameObject);
    }

    /// <summary>NPCの最初のメッセージ</summary>
    IEnumerator JobChangeMessage()
    {
        // Unlike the other message windows, this one passes an explicit null argument to Create.
        var msg = PagedMessageWindow.Create((null));
        msg.SetMessageInfo( npcElement.message1, npcElement.name);

        // CreateWindow yields on this coroutine, so the level check happens only after the
        // greeting is closed.
        yield return new WaitWhile(() => msg);
    }

    /// <summary>
    /// スキルを全てリセット
    /// </summary>
    void    RemoveSkill()
    {
        // Gathers the indexes of every skill shortcut in one pass, resets each one, then refreshes
        // the shortcut buttons once.
        var shortcutData = ShortCutManager.m_inst.myCharaShortcut.shortcutData;

        var idx = new List<int>();
        for (int i = 0; i < shortcutData.Length; ++i)
        {
            var data = (ShortcutData)shortcutData[i];
            // Items and other shortcut kinds are kept.
            if (data.kind != ShortcutKind.Skill) continue;

            idx.Add(i);
        }

        for (int i = 0; i < idx.Count; ++i)
        {
            ShortCutManager.m_inst.ShortcutReset(idx[i]);
        }

        ShortCutManager.m_inst.ShortCutButtonUpdate();
    }

    /// <summary>NPCのメッセージを表示して閉じる</summary>
    IEnumerator MessageTask()
    {
        var msg = PagedMessageWindow.Create();
        // Shown to players past the re-change cap, who get no job options.
        msg.SetMessageInfo( npcElement.message2, npcElement.name);
        yield return new WaitWhile(() => msg);

        // Closes only after that message is dismissed.
        AllClose();
    }
}
