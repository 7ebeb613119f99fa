/*
 * Shows either a status text window or a 3D model preview, switched by two buttons. Awake creates
 * the ModelViewer inside the touch area given by two corner transforms and prepares the optional
 * reset button. Start fills the button labels and colours. SetInfo loads a StatusPreviewInfo's
 * texts and starts its preview, and OnChildClick swaps the windows, enables the viewer only in
 * preview mode and shows reset only there. Each button's colour follows whether its window is
 * active.
 */
using UnityEngine;

//============================================================
//======    ステータス・プレビュー切り替え機能付きUIクラス    ======
//============================================================
public class StatusPreviewUI : UiPanelControl
{
    [SerializeField] private UILabel m_title_label = null; //!< タイトルのラベル
    [SerializeField] private UILabel m_status_button_label = null; //!< ステータスボタンのラベル
    [SerializeField] private UILabel m_preview_button_label = null; //!< プレビューボタンのラベル
    [SerializeField] private UILabel m_status_label = null; //!< ステータスラベル
    [SerializeField] private GameObject m_scroll_collider = null; //!< スクロールのコライダー
    [SerializeField] private GameObject m_status_window = null; //!< ステータスウィンドウ
    [SerializeField] private GameObject m_preview_window = null; //!< プレビューウィンドウ
    [SerializeField] private Transform m_top_left = null; //!< タッチパッド左上頂点
    [SerializeField] private Transform m_button_right = null; //!< タッチパッド右下頂点
    [SerializeField] private GameObject m_preview_collider = null; //!< プレビュー画面オブジェクト
    [SerializeField] private UITextButton m_reset_button = null; //リセットボタン

    /// <summary>
    /// Created in Awake, so SetInfo and ResetModelViewer must not be called before Awake has run.
    /// </summary>
    private ModelViewer m_viewer; //!< プレビューウィンドウの管理クラス

    #region Unity Event Method

    protected override void Awake()
    {
        base.Awake();

        // m_top_left and m_button_right mark the corners of the touch area the viewer uses.
        m_viewer = ModelViewer.Create(gameObject, m_top_left, m_button_right, m_preview_collider);

        // リセットボタン生成
        if (m_reset_button)
        {
            // The reset button is optional, and both steps are skipped when it is not assigned.
            m_reset_button.gameObject.AddComponent<ActionCommandComponent>();
            m_reset_button.SetPanelControl(this);
        }
    }

    private void Start()
    {
        m_status_button_label.text = StringTable.GetStringTable(StringTable.TableData.UIStatus);
        m_preview_button_label.text = StringTable.GetStringTable(StringTable.TableData.UIPreview);
        if (m_reset_button)
        {
            m_reset_button.label_text = StringTable.GetStringTable(StringTable.TableData.UIReset);
        }

        // The colours come from the windows' active states as set up in the scene.
        ButtonColorUpdate();
    }

    #endregion

    #region Public Method

    /// <summary>
    /// タイトルやプレビューの情報のセット
    /// </summary>
    /// <param name="info">デリバリー情報</param>
    public void SetInfo(StatusPreviewInfo info)
    {
        if (m_title_label != null)
        {
            // The title label is optional, but the status label must be assigned.
            m_title_label.text = info.title_text;
        }
        m_status_label.text = info.status_text;

        // Both StatusPreviewInfo implementations always provide a starter, even when the lookup
        // failed.
        m_viewer.PreviewStart(info.preview_starter);
    }
    #endregion

    #region Command Action Method

    /// <summary>
    /// テンプレート上のボタンがクリックされた場合の処理
    /// </summary>
    /// <param name="component">クリックされたオブジェクト</param>
    public override void OnChildClick(GameObject component)
    {
        // Starting from the current state means clicks on other children leave the windows
        // unchanged.
        bool active = m_status_window.activeSelf;
        // ステータスボタンクリック時の処理
        if (component == m_status_button_label.transform.parent.gameObject)
        {
            active = true;
        }
        // プレビューボタンクリック時の処理
        else if (component == m_preview_button_label.transform.parent.gameObject)
        {
            active = false;
        }

        // ボタンのアクティブ化
        if (component == m_preview_button_label.transform.parent.gameObject ||
            component == m_status_button_label.transform.parent.gameObject)
        {
            // Example: a preview click sets active to false, which hides the status window and
            // shows the preview. It also enables the viewer and shows the reset button. A status
            // click reverses all four.
            m_status_window.SetActive(active);
            m_preview_window.SetActive(!active);
            m_viewer.is_enabled_preview = !active;
            if (m_reset_button)
            {
                m_reset_button.gameObject.SetActive(!active);
            }

            ButtonColorUpdate();
        }

        // リセットボタンクリック時の処理
        else if (m_reset_button &&
            component == m_reset_button.gameObject)
        {
            // This is reached only when the click was not on either mode button.
            ResetModelViewer();
        }
    }

    #endregion

    #region Private Method

    /// <summary>
    /// ステータス、プレビューボタンの色の更新
    /// </summary>
    private void ButtonColorUpdate()
    {
        // Each button's sprite lies under the label's parent and is highlighted while its own
        // window is active.
        UISprite ret_sprite = m_status_button_label.transform.parent.GetComponentInChildren<UISprite>();
        if (ret_sprite != null)
        {
            CommonApiBase.ChangeBarColor(ret_sprite, m_status_window.activeSelf);
        }
        ret_sprite = m_preview_button_label.transform.parent.GetComponentInChildren<UISprite>();
        if (ret_sprite != null)
        {
            CommonApiBase.ChangeBarColor(ret_sprite, m_preview_window.activeSelf);
        }
    }

    /// <summary>
    /// モデルビューワーリセット
    /// </summary>
    public void ResetModelViewer()
    {
        m_viewer.ResetViewer();
    }

    #endregion

    #region Public Accessor
    public GameObject[] GetFocusObjects()
    {
        // Focus targets are returned in the order status button, preview button, scroll collider.
        GameObject[] ret = new GameObject[]{ m_status_button_label.transform.parent.gameObject ,
                                             m_preview_button_label.transform.parent.gameObject ,
                                             m_scroll_collider };
        return ret;
    }

    #endregion
}
