/*
 * Runs a three-step window flow opened from a caller window: a list window, a create/change window
 * and a confirm window. Init hides the caller and creates all three windows, leaving only the list
 * window visible and marked as current in m_NowWindow. Each Change method hides the current
 * window, shows and initializes the target, and records it as current, so the next switch knows
 * what to hide. Close is a coroutine: it reloads behind a connecting dialog, shows the caller
 * again, reports CHANGE through the callback, clears the static inst, and destroys the child
 * windows and this object.
 */
using System;
using System.Collections;
using UnityEngine;

/// 武器タイプ作成・変更・確認
public class CreateWepTypeManager : MonoBehaviour
{
    /* 武器タイプ作成・変更・確認 */
    CreateWepConfirmWindow m_WepConfirm;
    /// <summary>
    /// Child window components are null until Init has run CreateWindow, so the Change methods must
    /// not be called before Init.
    /// </summary>
    CreateWepSelectWindow m_WepSelect;
    CreateWepTypeSelectWindow m_WepTypeSelect;

    /* 生成元ウインドウ */
    GameObject m_PreWindow;

    /* 現在処理中のウインドウ */
    GameObject m_NowWindow;

    /* 結果 */
    Action<GameConstants.WindowResult> m_Func;

    /* インスタンス */
    public static CreateWepTypeManager inst;
    /// <summary>
    /// Other windows reach this manager through inst. Close sets it back to null.
    /// </summary>
    void Awake()
    {
        /* インスタンスを保持 */
        inst = this;
    }

    /// 初期化関数
    public void Init(GameObject preWindow, Action<GameConstants.WindowResult> dst)
    {
        // The callback is only stored here. It is invoked once, in Close, after the caller window
        // is visible again.
        m_Func = dst;
        /* 呼び出しもとコンポーネント格納 */
        m_PreWindow = preWindow;
        /* 生成元ウインドウ非表示 */
        SetActiveObject(m_PreWindow, false);

        /* ウインドウ生成 */
        CreateWindow();
    }

    /// ウインドウを生成する
    void CreateWindow()
    {
        /* 武器タイプ一覧ウインドウ */
        m_WepSelect = CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.CREATE_WEP_SELECT_WINDOW).GetComponent<CreateWepSelectWindow>();
        // Only the list window is initialized at creation. The other two are initialized on every
        // switch, with the item arguments passed to them.
        m_WepSelect.Init();

        /* 武器タイプ作成・変更ウインドウ */
        m_WepTypeSelect = CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.CREATE_WEP_TYPE_SELECT_WINDOW).GetComponent<CreateWepTypeSelectWindow>();
        /* 確認ウインドウ */
        m_WepConfirm = CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.CREATE_WEP_CONFIRM_WINDOW).GetComponent<CreateWepConfirmWindow>();

        /* ウインドウ非表示 */
        SetActiveObject(GetGameObject(m_WepConfirm), false);
        // After this, the list window is the only visible child, which matches the m_NowWindow
        // value set below.
        SetActiveObject(GetGameObject(m_WepTypeSelect), false);

        /* デフォルトの設定 */
        m_NowWindow = GetGameObject(m_WepSelect);
    }

    /// 選択ウインドウ変更
    public void ChangeWepSelect()
    {
        /* 現在表示中のウインドウを非表示にする */
        SetActiveObject(m_NowWindow, false);
        /* 武器タイプ一覧ウインドウ */
        SetActiveObject(GetGameObject(m_WepSelect), true);
        /* 現在表示中のウインドウを変更する(完了時に表示したい) */
        m_NowWindow = GetGameObject(m_WepSelect);
        /* 武器タイプ一覧ウインドウの再初期化 */
        m_WepSelect.Init();
    }

    /// 作成・変更・確認ウインドウ変更
    public void ChangeTypeSelect(InventoryListResponsePacket.Bag item, bool isUpdate)
    {
        /* 現在表示中のウインドウを非表示にする */
        SetActiveObject(m_NowWindow, false);
        /* 現在表示中のウインドウを変更する(完了時に表示したい) */
        SetActiveObject(GetGameObject(m_WepTypeSelect), true);
        /* 現在表示中のウインドウの初期化 */
        m_WepTypeSelect.Init(item, isUpdate);

        m_NowWindow = GetGameObject(m_WepTypeSelect);
    }

    /// 確認ウインドウ変更
    public void ChangeConfirm(InventoryListResponsePacket.Bag orgItem, InventoryListResponsePacket.Bag item)
    {
        /* 現在表示中のウインドウを非表示にする */
        SetActiveObject(m_NowWindow, false);
        /* 現在表示しているウインドウに依らず、確認ウインドウにしたい */
        /* 現在表示中のウインドウを変更する(完了時に表示したい) */
        SetActiveObject(GetGameObject(m_WepConfirm), true);
        /* 確認ウインドウの初期化 */
        m_WepConfirm.Init(orgItem, item);

        m_NowWindow = GetGameObject(m_WepConfirm);
    }

    /// 終了処理
    public IEnumerator Close()
    {
        /* 通信中ダイアログを表示して再読み込み */
        CommonUtilBase.CreateConnectDialog();
        // Waiting here means the caller window reappears only after the reload has finished.
        yield return CreateWindowManager.m_inst.InitExec();
        CommonUtilBase.DeleteConnectDialog();

        /* 生成元ウインドウを表示する */
        SetActiveObject(m_PreWindow, true);

        /* 処理完了を通知 */
        m_Func(GameConstants.WindowResult.CHANGE);

        /* インスタンスを失う */
        inst = null;
        /* 子ウインドウ破棄 */
        Destroy(GetGameObject(m_WepConfirm));
        Destroy(GetGameObject(m_WepSelect));
        Destroy(GetGameObject(m_WepTypeSelect));

        /* 自身のウインドウを破棄 */
        Destroy(GetGameObject(this));
    }

    /// <summary>
    /// ウインドウのアクティブ状態を制御
    /// </summary>
    static void SetActiveObject(GameObject obj, bool active)
    {
        obj.SetActive(active);
    }

    /// <summary>
    /// UIの生成
    /// </summary>
    static GameObject CreateUi(string path, string name)
    {
        return CommonApiBase.CreateUi(path, name);
    }

    /// <summary>
    /// GameObjectを取得
    /// </summary>
    static GameObject GetGameObject(Component component)
    {
        return component.gameObject;
    }
}
