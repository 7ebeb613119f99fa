/*
 * Provides an OK window with a title, a message, a framed second message and one OK button, and
 * exposes its labels, collider and sprites so callers can restyle them. Awake makes the OK
 * button's parent the only focus target and installs a ClickAction that does nothing. Callers
 * replace ClickAction and fill in the text through SetMsg. Clicking the button named
 * OkCancel_OK_Button or pressing back both go through ClickOK, which runs ClickAction and then
 * destroys the window.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// フレームつきOKウインドウ
/// </summary>
public partial class OKWindowWithFrame : UiPanelControl
{

    [SerializeField] private UILabel m_TitleLabel;
    [SerializeField] private UILabel m_OKButtonLabel;
    [SerializeField] private UILabel m_Msg;
    [SerializeField] private UILabel m_FrameMsg;
    [SerializeField] private BoxCollider m_Col;
    [SerializeField] private UISprite m_BackSprite;
    [SerializeField] private UISprite m_FrmaeSprite;
    [SerializeField] private UISprite m_TitleBack;

    //OKが押されたときの処理
    public System.Action ClickAction { get; set; }

    //参照
    public UILabel TitleLabel { get { return m_TitleLabel; } }
    public UILabel OKButtonLael { get { return m_OKButtonLabel; } }
    public UILabel Msg { get { return m_Msg; } }
    public UILabel FrameMsg { get { return m_FrameMsg; } }
    public BoxCollider Col { get { return m_Col; } }
    public UISprite BackSprite { get { return m_BackSprite; } }
    public UISprite FrameSprite { get { return m_FrmaeSprite; } }
    public UISprite TitleBack { get { return m_TitleBack; } }

    /// <summary>
    /// 作成関数
    /// </summary>
    /// <param name="multipleOk">２つのOKが欲しい場合は指定</param>
    /// <returns></returns>
    public static OKWindowWithFrame Create(bool multipleOk = false)
    {
        // multipleOk is passed through to CreateUi unchanged.
        return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "OkWindowWithFrame", multipleOk).GetComponent<OKWindowWithFrame>();
    }
    protected override void Awake()
    {
        base.Awake();
        var focus_objects = new List<GameObject>();

        focus_objects.Add(m_OKButtonLabel.transform.parent.gameObject);

        // The default lets ClickOK invoke ClickAction without a null check; assigning null to the
        // property would make ClickOK throw.
        ClickAction = () =>
        {
            //遊び
        };

        UIFocusableComponent.CreateAndSetFocus(focus_objects.ToArray(), UIFocusableComponent.OperationMode.VERTICAL, gameObject);
    }

    public override void OnChildClick(GameObject component)
    {
        var name = component.name;

        if (name != null)
        {
            //OKが押されたとき
            if (name == "OkCancel_OK_Button")
            {
                ClickOK();
            }
        }
    }

    public override void OnBackKey()
    {
        ClickOK();
    }

    /// <summary>
    /// モーダルにする
    /// </summary>
    public void SetModal()
    {
        //Zを浮かせる
        m_Col.size = new Vector3(GameSystemBase.UIRootWidth * 1.5f, GameSystemBase.UIRootHeight * 1.5f, 1);

        // The collider sized just above spans 1.5 times the UI root, so a 1280x720 root gives
        // 1920x1080.
        var pos = gameObject.transform.position;
        // The -600 is multiplied by lossyScale.z to turn it into world units; a z scale of 0.0025
        // gives a world z of -1.5.
        pos.z = -600f * gameObject.transform.lossyScale.z;
        gameObject.transform.position = pos;
    }

    /// <summary>
    /// OK時
    /// </summary>
    private void ClickOK()
    {
        // 異なるクリックを防止するためこの時に破棄する
        ClickAction();
        Destroy(gameObject);
    }

    /// <summary>
    /// メッセージをセット
    /// </summary>
    /// <param name="title"></param>
    /// <param name="msg"></param>
    public void SetMsg(string title, string msg , string frameMsg)
    {
        m_TitleLabel.text = title;
        m_Msg.text = msg;
        m_FrameMsg.text = frameMsg;
    }
}
