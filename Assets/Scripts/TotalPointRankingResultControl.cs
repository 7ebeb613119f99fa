/*
 * Fetches the total point ranking result and shows it in a window. Init stores the caller's
 * callback and room element, then starts a coroutine. The coroutine requests the result behind a
 * connecting dialog, creates the window under the UI root, and passes it the room element and
 * response. Pressing close destroys the window and reports Close; destroying this component also
 * removes the window. Subclasses can override Create and DestroyWindow.
 */
using System;
using System.Collections;
using UnityEngine;

public class TotalPointRankingResultControl : MonoBehaviour
{
    public enum ResultType
    {
        None,           // 未設定.
        Close,          // 閉じる.
    }

    /// <summary>
    /// 総合ポイントランキング結果ウィンドウ.
    /// </summary>
    protected virtual TotalPointRankingResultWindow window
    {
        get; set;
    }
    private Action<ResultType> resultAction
    {
        get; set;
    }
    private TotalPointRankingEventRoomElement roomElement
    {
        get; set;
    }

    /// <summary>
    /// The request starts immediately, so the callback and room must be passed here.
    /// </summary>
    public void Init(Action<ResultType> resultAct, TotalPointRankingEventRoomElement roomele)
    {
        resultAction = resultAct;
        roomElement = roomele;
        StartCoroutine(StartTask());
    }

    /// <summary>
    /// 処理のはじまり.
    /// </summary>
    private IEnumerator StartTask()
    {
        CommonUtilBase.CreateConnectDialog();

        TotalPointRankingEventResultResponsePacket resultRes = null;
        // The window gets whatever resultRes holds once this request yields.
        yield return CommonApi.TotalPointRankingEventResultGetStart((res) => resultRes = res);

        CommonUtilBase.DeleteConnectDialog();

        // 生成.
        Create();
        // 初期化.
        window.Init(roomElement, resultRes);
    }

    private void OnDestroy()
    {
        DestroyWindow();
    }

    /// <summary>
    /// ウィンドウの生成.
    /// </summary>
    protected virtual void Create()
    {
        // The window's prefab path comes from Module.gwp.
        GameObject windowObject = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, Module.gwp<string>(2990032644u), true);
        window = windowObject.GetComponent<TotalPointRankingResultWindow>();

        // 完了時.
        window.onClickClose.AddListener(OnClickCloseButton);
    }

    /// <summary>
    /// ウィンドウの破棄.
    /// </summary>
    protected virtual void DestroyWindow()
    {
        // Unity's object check is false when the window was never created or has already been
        // destroyed.
        if (window)
        {
            // 完了時.
            window.onClickClose.RemoveListener(OnClickCloseButton);
            GameObject.Destroy(window.gameObject);
        }
    }

    /// <summary>
    /// 閉じるボタンが押された.
    /// </summary>
    private void OnClickCloseButton()
    {
        // The listener is removed and the window destroyed before the caller is told Close.
        DestroyWindow();
        resultAction(ResultType.Close);
    }
}
