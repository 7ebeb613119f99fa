using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the first tutorial text with the main UI hidden, then advances progress to the movement
/// step.
/// </summary>
public class TutorialFirstInMessage : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(DispMessageWindow());
    }

    // Update is called once per frame
    void Update()
    {
    }

    private IEnumerator DispMessageWindow()
    {
        // UIを非表示
        UIManager.MainUIVisible = false;

        // メッセージウィンドウを表示
        UGUI.PagedMessageWindow page = UGUI.PagedMessageWindow.Create();
        page.SetMessageInfo(GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find(1).text);

        // Waits one frame before polling so the new window exists before the loop checks it.
        yield return null;
        while (page)
        {
            yield return null;


        }
        // UIを表示
        UIManager.MainUIVisible = true;

        // Progress changes and is saved only after the window closes.
        TutorialManager.inst.m_Progress = TutorialManager.TutorialProgress.CONTROL_TUTORIAL_MOVE;  // 次の工程へ
        TutorialManager.inst.SaveProgress();
        // 終了
        Destroy(this.gameObject);
    }
}
