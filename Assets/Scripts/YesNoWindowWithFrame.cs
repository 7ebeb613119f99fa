/*
 * Builds a yes/no dialog whose extra text sits in a framed area, reporting only whether Yes was
 * pressed. Create and CreateWihtScroll differ only in the prefab argument passed to
 * CommonApiBase.CreateUi. Both store the callback in a static field shared by all instances, so
 * the latest call wins. Callers fill texts through SetButtonLabel and SetMsgLabel, may call
 * SetModal, and may apply the fixed SetUserRaidInfoLayout. A click on Yes or No, or the back key,
 * invokes the callback and then destroys the dialog immediately.
 */
using UnityEngine;

public class YesNoWindowWithFrame : UiPanelControl
{
    /// <summary>
    /// タイトルラベル
    /// </summary>
    [SerializeField]
    private UILabel m_TitleLabel = null;

    /// <summary>
    /// Yesボタンラベル
    /// </summary>
    [SerializeField]
    private UILabel m_YesButtonLabel = null;

    /// <summary>
    /// Noボタンラベル
    /// </summary>
    [SerializeField]
    private UILabel m_NoButtonLabel = null;

    /// <summary>
    /// メッセージ
    /// </summary>
    [SerializeField]
    private UILabel m_Msg = null;

    /// <summary>
    /// メッセージ
    /// </summary>
    [SerializeField]
    private UILabel m_MsgUnder = null;

    /// <summary>
    /// フレーム内メッセージ
    /// </summary>
    [SerializeField]
    private UILabel m_FrameMsg = null;

    /// <summary>
    /// 外見のBoxColider
    /// </summary>
    [SerializeField]
    private BoxCollider m_Col = null;

    /// <summary>
    /// 背景画像
    /// </summary>
    [SerializeField]
    private UISprite m_BackSprite = null;

    /// <summary>
    /// フレーム画像
    /// </summary>
    [SerializeField]
    private UISprite m_FrmaeSprite = null;

    /// <summary>
    /// タイトル背景画像
    /// </summary>
    [SerializeField]
    private UISprite m_TitleBack = null;

    /// <summary>
    /// スクロール用のパネル
    /// </summary>
    [SerializeField]
    private UIDraggablePanel m_frameDragPanel = null;



    /// <summary>
    /// Yseボタンを押した際に実行される処理
    /// </summary>
    static System.Action<bool> m_ButtonAction = null;
    /// <summary>
    /// Accessors expose the serialized widgets for restyling after creation; the lower message
    /// label has none and is set only through SetMsgLabel.
    /// </summary>
    public UILabel TitleLabel { get { return m_TitleLabel; } }
    public UILabel YesButtonLael { get { return m_YesButtonLabel; } }
    public UILabel NoButtonLael { get { return m_NoButtonLabel; } }
    public UILabel Msg { get { return m_Msg; } }

    public UILabel FrameMsg { get { return m_FrameMsg; } }
    public BoxCollider Col { get { return m_Col; } }
    public UISprite BackSprite { get { return m_BackSprite; } }
    public UISprite FrameSprite { get { return m_FrmaeSprite; } }
    public UISprite TitleBack { get { return m_TitleBack; } }



    /// <summary>
    /// YseNoウィンドウの作成
    /// </summary>
    /// <param name="buttonAction">ボタンが押された場合のアクション</param>
    static public YesNoWindowWithFrame Create(System.Action<bool> buttonAction)
    {
        //リソースの作成
        YesNoWindowWithFrame ret = CommonApiBase.CreateUi(
           GameConstants.UI_ROOT_PATH, MessageDB.Instance.sea(0195))
           .GetComponent<YesNoWindowWithFrame>();

        m_ButtonAction = buttonAction;

        return ret;
    }

    /// <summary>
    /// YseNoウィンドウスクロールの作成
    /// </summary>
    /// <param name="buttonAction">ボタンが押された場合のアクション</param>
    static public YesNoWindowWithFrame CreateWihtScroll(System.Action<bool> buttonAction)
    {
        //リソースの作成
        YesNoWindowWithFrame ret = CommonApiBase.CreateUi(
           GameConstants.UI_ROOT_PATH, MessageDB.Instance.sea(3)).GetComponent<YesNoWindowWithFrame>();

        // This is the same as Create except for the prefab argument; the shared static callback is
        // overwritten here too.
        m_ButtonAction = buttonAction;

        return ret;
    }

    /// <summary>
    /// Unity初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        //フォーカスを置くボタンのGameObjectをフォーカスリストに追加
        var objs = new System.Collections.Generic.List<GameObject>();
        // Focus covers only the Yes and No buttons, found as the parents of their labels.
        objs.Add(m_YesButtonLabel.transform.parent.gameObject);
        objs.Add(m_NoButtonLabel.transform.parent.gameObject);

        UIFocusableComponent.CreateAndSetFocus(objs.ToArray(),
                                                UIFocusableComponent.OperationMode.CLICK,
                                                this.gameObject);
    }

    /// <summary>
    /// 子Prefabのボタンが押されたときの通知
    /// </summary>
    /// <param name="component">ボタンのオブジェクト</param>
    public override void OnChildClick(GameObject component)
    {
        var name = component.name;
        if (name != null)
        {
            // Names other than IDPB_YES and IDPB_No are ignored and leave the dialog open.
            switch (name)
            {
                case "IDPB_YES":
                    {
                        // The callback runs before DestroyImmediate, so it can still read this
                        // dialog's widgets.
                        m_ButtonAction(true);
                        ClickYesButton();
                    }
                    break;

                case "IDPB_No":
                    {
                        m_ButtonAction(false);
                        ClickNoButton();
                    }
                    break;
            }

        }
    }

    /// <summary>
    /// タッチベースのOKボタン実装
    /// </summary>
    public override void OnBackKey()
    {
        // Unlike the click path, the back key tolerates a missing callback and still closes the
        // dialog as No.
        if (m_ButtonAction != null)
        {
            m_ButtonAction(false);
        }

        ClickNoButton();
    }

    /// <summary>
    /// モーダル実装
    /// </summary>
    public void SetModal()
    {
        // The collider grows to 1.5 times the UI root size, so it reaches past the screen and
        // catches touches outside the dialog.
        m_Col.size = new Vector3(GameSystemBase.UIRootWidth * 1.5f, GameSystemBase.UIRootHeight * 1.5f, 1);

        Vector3 pos = gameObject.transform.position;
        // World z is -600 times the lossy z scale; a lossy scale of 0.002 gives -1.2.
        pos.z = -600 * gameObject.transform.lossyScale.z;
        gameObject.transform.position = pos;
    }

    /// <summary>
    /// Yeswindowを押したときの処理
    /// </summary>
    void ClickYesButton()
    {
        UnityEngine.Object.DestroyImmediate(this.gameObject);
    }

    /// <summary>
    /// Nowindowを押したときの処理
    /// </summary>
    void ClickNoButton()
    {
        UnityEngine.Object.DestroyImmediate(this.gameObject);
    }


    /// <summary>
    /// ボタンラベルの位置を調整する
    /// </summary>
    /// <param name="yesButtonStr">Yseボタンラベル名</param>
    /// <param name="noButtonStr">Noボタンラベル名</param>
    public void SetButtonLabel(string yesButtonStr, string noButtonStr)
    {
        m_YesButtonLabel.text = yesButtonStr;
        m_NoButtonLabel.text = noButtonStr;
    }

    /// <summary>
    /// 文字列でタイトルを表示するセット
    /// </summary>
    /// <param name="title">タイトル</param>
    /// <param name="msg">表示メッセージ</param>
    public void SetMsgLabel(string title, string msg, string frameMsg, string msg2 = "")
    {
        m_TitleLabel.text = title;
        m_Msg.text = msg;
        m_FrameMsg.text = frameMsg;

        // メッセージ2のラベルがあれば
        if (m_MsgUnder != null)
        {
            // セットする
            m_MsgUnder.text = msg2;
        }
    }

    /// <summary>
    /// レイドユーザー情報UI専用メッセージレイアウト
    /// </summary>
    public void SetUserRaidInfoLayout()
    {
        // These are fixed local positions: the main message moves down to y -60, while the frame
        // and its text sit above at y 55.
        m_Msg.transform.localPosition = new Vector3(0.0f, -60.0f, -1.0f);

        m_FrmaeSprite.transform.localPosition = new Vector3(0.0f, 55.0f, 0.0f);
        // The frame text is at z -1, one unit nearer than the frame sprite at z 0. Its left pivot
        // anchors it at its left edge.
        m_FrameMsg.transform.localPosition = new Vector3(0.0f, 55.0f, -1.0f);
        m_FrameMsg.pivot = UIWidget.Pivot.Left;
    }
}
