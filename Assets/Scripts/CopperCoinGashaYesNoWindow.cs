/*
 * Builds a yes/no confirmation popup from a prefab, shows it, and reports the player's answer
 * through an optional callback. The four shorter Create overloads pass defaults to the full
 * Create: z -9, no callback, and the Yes/No strings from StringTable. The full Create loads the
 * UI, fills the labels, stores the callback and sets the depth. Awake registers both buttons as
 * clickable children, maps their names to handlers, sizes the background collider and sets up
 * focus. Clicks and the back key go to a handler that calls the callback with true or false and
 * then deactivates the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 銅貨ガシャ用の確認用ポップアップウインドウのクラス
/// </summary>
public class CopperCoinGashaYesNoWindow : UiPanelControl
{
    /// <summary>確認用ポップアップ用のリソースのパス</summary>
    private static readonly string RESOURCE_PATH = "../Data/Core/RandomStoreModule/Prefab/CopperCoinGashaYesNoWindowPrefab";

    /// <summary>デフォルトの z 軸</summary>
    private static readonly float DEFAULT_Z = -9.0f;

    /// <summary>フォーカスが付けられる背景のスプライト</summary>
    [SerializeField]
    private UISprite m_back_ground;

    /// <summary>表示するタイトルのレイアウト</summary>
    [SerializeField]
    private UILabel m_title_label;

    /// <summary>表示する文章のレイアウト</summary>
    [SerializeField]
    private UILabel m_message_label;

    /// <summary>「はい」を表示するレイアウト</summary>
    [SerializeField]
    private UILabel m_yes_button_label;

    /// <summary>「いいえ」を表示するレイアウト</summary>
    [SerializeField]
    private UILabel m_no_button_label;

    /// <summary>ボタンごとのクリック時の処理を割り振る辞書</summary>
    private CompactDictionary<string, ClickTask> m_click_task;

    /// <summary>コールバック</summary>
    private Action<bool> m_call_back;

    /// <summary>UI のフォーカスを管理するクラス</summary>
    private UIFocusableComponent m_focus;

    /// <summary>
    /// クリック時の処理を定義したデリゲート
    /// </summary>
    private delegate void ClickTask();

    /// <summary>
    /// 確認用ポップアップウインドウを作成する
    /// </summary>
    /// <param name="title_text">タイトル</param>
    /// <param name="message_text">文章</param>
    /// <returns>作成したポップアップウインドウのクラス</returns>
    public static CopperCoinGashaYesNoWindow Create(string title_text, string message_text)
    {
        // Without a callback, pressing either button only hides the window.
        return Create(title_text, message_text, DEFAULT_Z, null, StringTable.GetStringTable(StringTable.TableData.Window_YesString), StringTable.GetStringTable(StringTable.TableData.Window_NoString));
    }

    /// <summary>
    /// 確認用ポップアップウインドウを作成する(Zの値を変更できるバージョン)
    /// </summary>
    /// <param name="title_text">タイトル</param>
    /// <param name="message_text">文章</param>
    /// <param name="z">表示する Z 座標</param>
    /// <returns>作成したポップアップウインドウのクラス</returns>
    public static CopperCoinGashaYesNoWindow Create(string title_text, string message_text, float z)
    {
        return Create(title_text, message_text, z, null, StringTable.GetStringTable(StringTable.TableData.Window_YesString), StringTable.GetStringTable(StringTable.TableData.Window_NoString));
    }

    /// <summary>
    /// 確認用ポップアップウインドウを作成する(クリック時の処理を追加できるバージョン)
    /// </summary>
    /// <param name="title_text">タイトル</param>
    /// <param name="message_text">文章</param>
    /// <param name="res">コールバック</param>
    /// <returns>作成したポップアップウインドウのクラス</returns>
    public static CopperCoinGashaYesNoWindow Create(string title_text, string message_text, System.Action<bool> res)
    {
        return Create(title_text, message_text, DEFAULT_Z, res, StringTable.GetStringTable(StringTable.TableData.Window_YesString), StringTable.GetStringTable(StringTable.TableData.Window_NoString));
    }

    /// <summary>
    /// 確認用ポップアップウインドウを作成する(クリック時の処理を追加できるバージョン/Zの値を変更できるバージョン)
    /// </summary>
    /// <param name="title_text">タイトル</param>
    /// <param name="message_text">文章</param>
    /// <param name="z">表示する Z 座標</param>
    /// <param name="res">コールバック</param>
    /// <returns>作成したポップアップウインドウのクラス</returns>
    public static CopperCoinGashaYesNoWindow Create(string title_text, string message_text, float z, System.Action<bool> res)
    {
        return Create(title_text, message_text, z, res, StringTable.GetStringTable(StringTable.TableData.Window_YesString), StringTable.GetStringTable(StringTable.TableData.Window_NoString));
    }

    /// <summary>
    /// 確認用ポップアップウインドウを作成する
    /// </summary>
    /// <param name="title_text">タイトル</param>
    /// <param name="message_text">文章</param>
    /// <param name="z">表示する Z 座標</param>
    /// <param name="res">コールバック</param>
    /// <param name="yes_text">表示文章</param>
    /// <param name="no_text">表示文章</param>
    /// <returns>作成したポップアップウインドウのクラス</returns>
    public static CopperCoinGashaYesNoWindow Create(string title_text, 
        string message_text, float z, System.Action<bool> res,
        string yes_text, string no_text)
    {
        // The returned object must carry this component, because every later step reads its
        // serialized label fields.
        var windowObject = CommonApiBase.CreateUi("CopperCoinGashaYesNoWindow", RESOURCE_PATH);
        var instance     = windowObject.GetComponent<CopperCoinGashaYesNoWindow>();
        // These texts replace the default Yes/No strings that Awake writes into the labels.
        instance.m_title_label.text     = title_text;
        instance.m_message_label.text   = message_text;
        instance.m_yes_button_label.text = yes_text;
        instance.m_no_button_label.text = no_text;
        // A null callback is allowed, because both click handlers check for null before calling
        // it.
        instance.m_call_back = res;

        // Only the depth changes and x and y stay as the prefab placed them. For example, (10, 20,
        // 0) with z = -9 becomes (10, 20, -9).
        var pos = windowObject.transform.localPosition;
        windowObject.transform.localPosition = new Vector3(pos.x, pos.y, z);
        return instance;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_yes_button_label.text = StringTable.GetStringTable(StringTable.TableData.Window_YesString);
        // The click component goes on each label's parent, the button object itself, so that
        // object is what OnChildClick receives.
        m_yes_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_no_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        // The handlers are looked up by the clicked object's name, so the two keys below must
        // match the button objects' names.
        m_click_task = new CompactDictionary<string, ClickTask>();
        m_no_button_label.text = StringTable.GetStringTable(StringTable.TableData.Window_NoString);
        m_click_task.Add("photon_yes", ClickTaskYesButton);
        m_click_task.Add("photon_no", ClickTaskNoButton);

        //ポップアップウィンドウのサイズを変更
        m_back_ground.GetComponent<BoxCollider>().size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0);

        // Runs after the button objects have their click components, and builds focus over the
        // same two objects.
        SetFocus();
    }

    /// <summary>
    /// 子オブジェクトがクリックされた時に実行される
    /// </summary>
    /// <param name="component">クリックされたオブジェクト</param>
    public override void OnChildClick(GameObject component)
    {
        //名前に対応する処理がなければ何もせずに抜ける
        if (!m_click_task.ContainsKey(component.name))
        {
            // A click on any other child, such as the background, leaves the window open and does
            // not call the callback.
            return;
        }

        //クリック時の処理を呼ぶ
        m_click_task[component.name]();
    }

    /// <summary>
    /// はいが押された時の処理
    /// </summary>
    private void ClickTaskYesButton()
    {
        if (m_call_back != null)
        {
            // The callback runs while the window is still active, so it can read the window's
            // state before the window is hidden.
            m_call_back(true);
        }
        // The window is only deactivated, not destroyed, so the GameObject stays in the scene.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// いいえが押された時の処理
    /// </summary>
    private void ClickTaskNoButton()
    {
        if (m_call_back != null)
        {
            // A No answer is reported as false, whether it comes from the No button or from the
            // back key.
            m_call_back(false);
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// UI のフォーカスを管理するクラスにボタンを設定する
    /// </summary>
    private void SetFocus()
    {
        // The list order sets the focus order: Yes first, then No.
        var gameobject_list = new List<GameObject>();

        //「はい」ボタン
        gameobject_list.Add(m_yes_button_label.transform.parent.gameObject);

        //「いいえ」ボタン
        gameobject_list.Add(m_no_button_label.transform.parent.gameObject);

        //UI のフォーカスを管理するクラスを初期化する
        m_focus = UIFocusableComponent.CreateAndSetFocus(gameobject_list.ToArray(), 
            UIFocusableComponent.OperationMode.normal, gameObject);

        //キャンセルキーで「いいえ」ボタンを選択する
        m_focus.onCancelKeyAction = () => {
            // The cancel key only moves the selection onto No and does not answer. The back key,
            // in contrast, answers No at once.
            m_focus.SelectObject(m_no_button_label.transform.parent.gameObject, false);
        };
    }

    /// <summary>
    /// Back Key 時の処理
    /// </summary>
    public override void OnBackKey()
    {
        // Treated exactly like pressing No: the callback receives false and the window hides.
        ClickTaskNoButton();
    }
}
