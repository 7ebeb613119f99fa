/*
 * Shows a modal password prompt for the street stall and reports the outcome to whoever opened it.
 * While the window is enabled, the OK button stays greyed and untappable until a submit arrives
 * with non-empty text. Ok copies the typed text into AnswerPass and sets IsOK, while Back or the
 * Android back key clears IsOK. Every path then deactivates the whole window, so a caller reads
 * IsOK and AnswerPass after it closes. SetModal stretches the blocking collider beyond the screen
 * and moves the window forward in depth.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 露店で名前・パスワード入力を行う処理
/// </summary>
public class StStallPassInputWindow : UiPanelControl
{
    /// <summary>
    /// パス入力
    /// </summary>
    [SerializeField]
    UIInput m_PassInput;

    /// <summary>
    /// タブして下さいメッセージ
    /// </summary>
    [SerializeField]
    UILabel m_TapMsgLabel;

    /// <summary>
    /// ウィンドウ背景
    /// </summary>
    [SerializeField]
    UISlicedSprite m_Bg;

    /// <summary>
    /// モーダル
    /// </summary>
    [SerializeField]
    BoxCollider m_Modal;

    /// <summary>
    /// タイトルラベル
    /// </summary>
    [SerializeField]
    UILabel m_TitleLabel;

    /// <summary>
    /// メッセージ
    /// </summary>
    [SerializeField]
    UILabel m_MsgLabel;

    /// <summary>
    /// OKボタン背景
    /// </summary>
    [SerializeField]
    UISlicedSprite m_OKButtonSprite;

    /// <summary>
    /// OKボタンラベル
    /// </summary>
    [SerializeField]
    UILabel m_OKButtonLabel;

    /// <summary>
    /// OKボタンコライダー
    /// </summary>
    [SerializeField]
    BoxCollider m_OKButtonCollider;

    /// <summary>
    /// 戻るボタンラベル
    /// </summary>
    [SerializeField]
    UILabel m_BackButtonLabel;

    /// <summary>
    /// 入力ウィンドウの最終結果
    /// </summary>
    private string m_AnswerPass;
    
    /// <summary>
    /// パス文字
    /// </summary>
    public string AnswerPass
    {
        // Only the Ok click writes this value, and Back leaves the previous one in place, so it
        // means something only when IsOK is true.
        get
        {
            return m_AnswerPass;
        }
        set
        {
            m_AnswerPass = value;
        }
    }

    /// <summary>
    /// OKしたかどうか
    /// </summary>
    private bool m_isOK = false;

    protected override void Awake()
    {
        base.Awake();

        SetFocus();
    }

    /// <summary>
    /// OKしたかどうか
    /// </summary>
    public bool IsOK
    {
        // OnEnable does not reset this flag, so a reopened window still reports the previous
        // result until Back, Ok or the back key runs.
        get
        {
            return m_isOK;
        }
    }

    /// <summary>
    /// 子の要素クリック
    /// </summary>
    /// <param name="component">クリックされた要素</param>
    public override void OnChildClick(GameObject component)
    {
        // The names "Back", "Ok" and "Pass" must match the child objects exactly; any other name
        // is ignored.
        string componentName = component.name;

        switch (componentName)
        {
            case "Back":
                m_isOK = false;

                CommonUtilBase.SetActiveRecursively(gameObject, false);
                break;

            case "Ok":
                //入力を最後に見る
                m_AnswerPass = m_PassInput.text;
                m_isOK = true;
                CommonUtilBase.SetActiveRecursively(gameObject, false);
                break;

            case "Pass":
                m_TapMsgLabel.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Android戻るキー対応
    /// </summary>
    public override void OnBackKey()
    {
        m_isOK = false;
        CommonUtilBase.SetActiveRecursively(gameObject, false);
    }

    // Use this for initialization
    void Start()
    {
        var inst = StreetStallManager.inst;

        m_TitleLabel.text = inst.GetText(StreetStallManager.TEXT_KEY.BPI_TITLE);
        m_MsgLabel.text = inst.GetText(StreetStallManager.TEXT_KEY.BPI_MSG);
        m_TapMsgLabel.text = StreetStallManager.inst.GetText(StreetStallManager.TEXT_KEY.BPI_PLEASE_TAP);
        m_BackButtonLabel.text = inst.GetText(StreetStallManager.TEXT_KEY.BACK);
        m_OKButtonLabel.text = inst.GetText(StreetStallManager.TEXT_KEY.OK);
    }

    void OnEnable()
    {
        // Each time the window opens, OK starts disabled.
        OKButtonOnOff(false);
    }

    /// <summary>
    /// OnSubmit
    /// </summary>
    void OnSubmit()
    {
        //文字数が１以上なら決定ボタンON
        if (m_PassInput.text.Length != 0)
        {
            // Non-empty text enables OK and hides the tap hint; an empty submit greys OK and
            // brings the hint back.
            OKButtonOnOff(true);
            m_TapMsgLabel.enabled = false;
        }
        else
        {
            OKButtonOnOff(false);
            m_TapMsgLabel.enabled = true;
        }
    }

    /// <summary>
    /// OKボタンON/OFF
    /// </summary>
    /// <param name="isOn">ON/OFF</param>
    private void OKButtonOnOff(bool isOn)
    {
        if (isOn)
        {
            m_OKButtonSprite.color = Color.white;
            m_OKButtonLabel.color = Color.white;
            m_OKButtonCollider.enabled = true;
        }
        else
        {
            // Turning the collider off is what blocks taps; the grey colour is only the visible
            // cue.
            m_OKButtonSprite.color = Color.gray;
            m_OKButtonLabel.color = Color.gray;
            m_OKButtonCollider.enabled = false;

        }
    }

    /// <summary>
    /// モーダルのサイズ、位置調整
    /// </summary>
    public void SetModal()
    {
        /*
         * モーダルの調整としては、画面全体に出るように奥行きを調整して設置する。
         * ここでの処理では位置が変わってしまうため、画面全体に出る場所に配置する。
         * */
        //サイズ調整
        m_Modal.size = new Vector3(((float)GameSystemBase.UIRootWidth / m_Bg.transform.localScale.x) * 1.5f, ((float)GameSystemBase.UIRootHeight / m_Bg.transform.localScale.y) * 1.5f ,1);

        //位置調整
        var rootPos = gameObject.transform.position;
        // The collider size above is the UI root size divided by the background's local scale and
        // then multiplied by 1.5. For example, a width of 960 with scale 2 gives 960 / 2 * 1.5 =
        // 720. The depth of -600 is multiplied by lossyScale.z, so a lossyScale.z of 0.01 places
        // the window at z = -6.
        rootPos.z = -600 * gameObject.transform.lossyScale.z;
        gameObject.transform.position = rootPos;
    }

    void SetFocus()
    {
        // Focus order is the password input, the OK button, then the back button; both buttons are
        // taken as the parents of their labels.
        UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.KEY_AND_TOUCH, gameObject);
    }

    List<GameObject> GetFocusObjList()
    {
        List<GameObject> focuses = new List<GameObject>();

        focuses.Add(m_PassInput.gameObject);
        focuses.Add(m_OKButtonLabel.transform.parent.gameObject);
        focuses.Add(m_BackButtonLabel.transform.parent.gameObject);

        return focuses;
    }
}
