/*
 * Runs one step of the control tutorial, chosen by the shared TutorialManager progress. Start
 * loads texts with GetMessage and then starts the TutorialTask coroutine, which reads them. In the
 * MOVE step the coroutine shows a first message and a skip window. If the player declines to
 * listen and confirms the skip, it shows a skip notice, requests a move to the lobby field and
 * stops without changing progress. Otherwise it shows the second message, advances progress from
 * MOVE to ATTACK to SHORTCUT to RE_TUTORIAL, saves it and destroys its own object.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// チュートリアル操作管理
/// </summary>
public class TutorialControlManager : MonoBehaviour
{
    /// <summary>CS：最初に表示するテキスト</summary>
    private string m_Msg1 = null;
    /// <summary>CS：次に表示するテキスト</summary>
    private string m_Msg2 = null;

    /// <summary>CS：スキップウィンドウ</summary>
    private TutorialSkipWindow m_SkipWindow = null;

    // ==============================================
    // Coを使う時はStart()で
    // そうでなければ必要になる時までメソッド呼び出しは遅らせる

    /// <summary>
    /// 開始処理.
    /// </summary>
    private void Start()
    {
        // This must come first: StartCoroutine runs TutorialTask up to its first yield at once,
        // and that code already passes m_Msg1 or m_Msg2 to SetMessage.
        GetMessage();

        StartCoroutine(TutorialTask());
    }

    /// <summary>
    /// 更新処理.
    /// </summary>
    private void Update()
    {
    }

    /// <summary>
    /// メッセージ取得
    /// </summary>
    private void GetMessage()
    {
        // メッセージ設定
        if (TutorialManager.inst.m_Progress == TutorialManager.TutorialProgress.CONTROL_TUTORIAL_MOVE)
        {
            // m_Msg1 is loaded only for MOVE, the only step in which TutorialTask shows it.
            m_Msg1 = GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find("TXT_TUTORIAL_1_1").text;
        }

        TutorialManager.TutorialProgress progress = TutorialManager.inst.m_Progress;
        if (progress == TutorialManager.TutorialProgress.CONTROL_TUTORIAL_MOVE)
        {
            m_Msg2 = GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find("TXT_TUTORIAL_1_2").text;
        }
        else
        {
            if (progress == TutorialManager.TutorialProgress.CONTROL_TUTORIAL_ATTACK)
            {
                m_Msg2 = GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find("TXT_TUTORIAL_2_2").text;
            }
            else
            {
                // Any progress other than these three values leaves m_Msg2 null.
                if (progress == TutorialManager.TutorialProgress.CONTROL_TUTORIAL_SHORTCUT)
                {
                    m_Msg2 = GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find("TXT_TUTORIAL_HEAD_1_1").text;
                    // The shortcut step joins two text entries with the literal "BBB" between
                    // them.
                    m_Msg2 += "BBB" + GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find("TXT_TUTORIAL_HEAD_2_1").text;
                }
            }
        }
    }

    /// <summary>
    /// チュートリアルフロー
    /// </summary>
    /// <returns>なし</returns>
    private IEnumerator TutorialTask()
    {
        TutorialPagedMessageWindow msg = null;

        if (TutorialManager.inst.m_Progress == TutorialManager.TutorialProgress.CONTROL_TUTORIAL_MOVE)
        {
            // 制御説明:メッセージ
            msg = TutorialPagedMessageWindow.Create();
            msg.SetMessage(m_Msg1);

            // メッセージが閉じられるまで待つ
            while (msg != null)
            {
                // Unity's overloaded equality makes a destroyed window compare equal to null, so
                // this loop waits one frame at a time until the message window is gone.
                yield return null;
            }

            // ウィンドウ生成
            GameObject skipWindow = CommonApiBase.CreateUi("CmnUI_ActionWindow", "TutorialSkipPrefabs");
            TutorialSkipWindow skip = skipWindow.GetComponent<TutorialSkipWindow>();

            // スキップウィンドウが閉じられるまで待つ
            while (skipWindow.activeSelf)
            {
                // The skip window signals that it is closed by deactivating itself rather than
                // being destroyed, so its active flag is polled.
                yield return null;
            }

            // The choice is copied before Destroy because the component goes away with its object.
            bool isListen = skip.m_isListen;
            Destroy(skipWindow);

            // スキップが選ばれた場合、スキップ処理へ
            if (!isListen)
            {
                // The confirmation only appears when the player chose not to listen; otherwise
                // flow falls through to the second message.
                GameObject confirmObject = CommonApiBase.CreateUi("ConfirmWindow", "Prefabs/GUI/ConfirmObject");

                YesNoWindow yesNoWindow = confirmObject.AddComponent<YesNoWindow>();
                yesNoWindow.SetModal();
                yesNoWindow.SetButtonText("TXT_TUTORIAL_SKIP_YES", "TXT_TUTORIAL_SKIP_NO");

                // 確認ウィンドウ描画
                yesNoWindow.SetText("TUTORIAL_SKIP_TITLE", "TUTORIAL_SKIP_MESSAGE");

                while (confirmObject.activeSelf)
                {
                    yield return null;
                }

                // The result is read before destruction, for the same reason as the skip choice
                // above.
                bool result = yesNoWindow.m_result;

                // 確認ウィンドウ破棄
                Destroy(confirmObject);

                if (result)
                {
                    msg = TutorialPagedMessageWindow.Create();
                    msg.SetMessage(GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find("TXT_TUTORIAL_SKIP").text);

                    // テキスト&位置設定
                    Vector3 pos = msg.transform.localPosition;
                    // The notice is placed 10 below this object's local z. For example, an object
                    // at z 0 puts the window at z -10, with x and y unchanged.
                    msg.transform.localPosition = new Vector3(pos.x, pos.y, gameObject.transform.localPosition.z - 10);

                    while (msg != null)
                    {
                        yield return null;
                    }

                    // マップ移動
                    GameCommandApi.RequestCommand("field/move", new object[]
                    {
                        FieldSpecialInfo.SystemFieldLoby.fieldId,
                                                                 -4,
                                                                 4,
                                                                 40,
                                                                 180
                    });

                    // Ending here skips the progress update, the save and Destroy(gameObject), so
                    // progress stays at MOVE.
                    yield break;
                }
            }
        }

        // 次ページ表示
        msg = TutorialPagedMessageWindow.Create();
        // For ATTACK and SHORTCUT this is the only message shown; for MOVE it follows the skip
        // window once the player chose to listen or declined the skip.
        msg.SetMessage(m_Msg2);

        while (msg != null)
        {
            yield return null;
        }

        // チュートリアル進捗更新
        TutorialManager.TutorialProgress progress = TutorialManager.inst.m_Progress;
        // Each step advances only to the next one. A progress value outside these three is saved
        // unchanged.
        if (progress == TutorialManager.TutorialProgress.CONTROL_TUTORIAL_MOVE)
        {
            TutorialManager.inst.m_Progress = TutorialManager.TutorialProgress.CONTROL_TUTORIAL_ATTACK;
        }
        else
        {
            if (progress == TutorialManager.TutorialProgress.CONTROL_TUTORIAL_ATTACK)
            {
                TutorialManager.inst.m_Progress = TutorialManager.TutorialProgress.CONTROL_TUTORIAL_SHORTCUT;
            }
            else
            {
                if (progress == TutorialManager.TutorialProgress.CONTROL_TUTORIAL_SHORTCUT)
                {
                    TutorialManager.inst.m_Progress = TutorialManager.TutorialProgress.CONTROL_RE_TUTORIAL;
                }
            }
        }

        // 進捗を保存して終了
        TutorialManager.inst.SaveProgress();
        // The manager removes itself once the step is saved, so it runs only once per instance.
        Destroy(gameObject);
    }
}
