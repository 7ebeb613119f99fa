/*
 * Records which of the three retry-dialog buttons was pressed and then hides the dialog. Child
 * clicks arrive through OnChildClick and go to ClickTask, which matches the clicked object's name
 * against "BtnTry", "BtnEasyTry" and "BtnWait". The last two also set the shared tutorial progress
 * to BATTLE.
 */
using UnityEngine;

/// <summary>
/// チュートリアルバトルリトライ用ダイアログ描画クラス
/// </summary>
public class TutorialBattleRetryWindow : UiPanelControl
{
    /// <summary>
    /// ボタン種類
    /// </summary>
    public enum ButtonKind : int
    {
        /// <summary>リトライ</summary>
        TRY,
        /// <summary>イージートライ</summary>
        EASY_TRY,
        /// <summary>少し待つ</summary>
        WAIT
    }

    /// <summary>ボタン種類</summary>
    public ButtonKind m_Button;

    // ==============================================
    // Coを使う時はStart()で
    // そうでなければ必要になる時までメソッド呼び出しは遅らせる

    /// <summary>
    /// 開始処理.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// 更新処理.
    /// </summary>
    private void Update()
    {
    }

    /// <summary>
    /// ボタンイベント通知
    /// </summary>
    /// <param name="component">対象コンポーネント</param>
    public override void OnChildClick(GameObject component)
    {
        // All child clicks are handled the same way, with no filtering here.
        ClickTask(component);
    }

    /// <summary>
    /// クリック時処理
    /// </summary>
    /// <param name="component">対象コンポーネント</param>
    private void ClickTask(GameObject component)
    {
        string componentName = component.name;
        // A name matching none of the three buttons leaves m_Button at its previous value and
        // leaves progress untouched.
        if (null != componentName)
        {
            if (componentName.Equals("BtnTry"))
            {
                // Retry stores its choice only and does not change tutorial progress.
                m_Button = ButtonKind.TRY;
            }
            else if (componentName.Equals("BtnEasyTry"))
            {
                m_Button = ButtonKind.EASY_TRY;

                // チュートリアル進捗更新
                TutorialManager.inst.m_Progress = TutorialManager.TutorialProgress.BATTLE;
            }
            else if (componentName.Equals("BtnWait"))
            {
                m_Button = ButtonKind.WAIT;

                // チュートリアル進捗更新
                TutorialManager.inst.m_Progress = TutorialManager.TutorialProgress.BATTLE;
            }
        }

        // This runs for every click, even an unmatched name, so any child click deactivates the
        // whole dialog hierarchy.
        CommonUtilBase.SetActiveRecursively(gameObject, false);
    }
}
