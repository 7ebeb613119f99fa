/*
 * Builds a yes/no dialog with a checkbox and reports which button closed it along with the
 * checkbox state. Create instantiates the prefab under the UI root and stores the callback in a
 * static field, so every instance shares it and the latest Create replaces it. Callers fill texts
 * with SetButtonLabel and SetMsgLabel and may call SetModal. A click on Yes or No, or the back
 * key, invokes the callback with (Yes pressed, checkbox checked) and then destroys the dialog
 * immediately.
 */
using UnityEngine;

public class YesNoWindowWithCheckBox : UiPanelControl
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
    /// タイトル背景画像
    /// </summary>
    [SerializeField]
    private UISprite m_TitleBack = null;

    /// <summary>
    /// チェックボタン
    /// </summary>
    [SerializeField]
    private UICheckbox m_CheckBox = null;

    /// <summary>
    /// チェックボタンの隣にあるラベル
    /// </summary>
    [SerializeField]
    private UILabel m_CheckLabel = null;

    /// <summary>
    /// チェックボタンの背景
    /// </summary>
    [SerializeField]
    private UISprite m_CheckBackSprite = null;
 
    /// <summary>
    /// チェックボタンのコライダー
    /// </summary>
    [SerializeField]
    private BoxCollider m_CheckCol = null;

    /// <summary>
    /// Yseボタンを押した際に実行される処理
    /// </summary>
    static System.Action<bool, bool> m_ButtonAction = null;
    /// <summary>
    /// Read-only access to the serialized widgets so callers can restyle the dialog after Create;
    /// the checkbox parts have no accessor.
    /// </summary>
    public UILabel TitleLabel { get { return m_TitleLabel; } }
    public UILabel YesButtonLael { get { return m_YesButtonLabel; } }
    public UILabel NoButtonLael { get { return m_NoButtonLabel; } }
    public UILabel Msg { get { return m_Msg; } }
    public BoxCollider Col { get { return m_Col; } }
    public UISprite BackSprite { get { return m_BackSprite; } }
    public UISprite TitleBack { get { return m_TitleBack; } }



    /// <summary>
    /// YseNoウィンドウの作成
    /// </summary>
    /// <param name="buttonAction">ボタンが押された場合のアクション</param>
    static public YesNoWindowWithCheckBox Create(System.Action<bool, bool> buttonAction)
    {
        //リソースの作成
        YesNoWindowWithCheckBox ret = CommonApiBase.CreateUi(
           GameConstants.UI_ROOT_PATH, MessageDB.Instance.sea(0195))
           .GetComponent<YesNoWindowWithCheckBox>();

        // Because the field is static, this callback serves whichever dialog of this type is
        // clicked next.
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
        // Each label's parent is taken as its button, so the label must sit directly under the
        // button in the prefab; focus order is Yes, No, then the checkbox.
        objs.Add(m_YesButtonLabel.transform.parent.gameObject);
        objs.Add(m_NoButtonLabel.transform.parent.gameObject);
        objs.Add(m_CheckBox.gameObject);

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
        string name = component.name;

        // Only children named IDPB_YES and IDPB_No react; any other child, including the checkbox,
        // leaves the dialog open.
        switch (name)
        {
            case "IDPB_YES":
                {
                    // The checkbox is read and the callback runs before the dialog is destroyed,
                    // while the checkbox still exists.
                    m_ButtonAction(true, m_CheckBox.isChecked);
                    ClickYesButton();
                }
                break;

            case "IDPB_No":
                {
                    m_ButtonAction(false, m_CheckBox.isChecked);
                    ClickNoButton();
                }
                break;
        }
    }

    /// <summary>
    /// タッチベースのOKボタン実装
    /// </summary>
    public override void OnBackKey()
    {
        // The back key acts as No: the callback gets false plus the current checkbox state.
        m_ButtonAction(false, m_CheckBox.isChecked);
        ClickNoButton();
    }

    /// <summary>
    /// モーダル実装
    /// </summary>
    public void SetModal()
    {
        // The collider is sized to 1.5 times the UI root in both axes, so it reaches past the
        // screen edges and catches touches outside the dialog.
        m_Col.size = new Vector3(GameSystemBase.UIRootWidth * 1.5f,
                                GameSystemBase.UIRootHeight * 1.5f, 1);

        Vector3 pos = gameObject.transform.position;
        // World z becomes -600 times the lossy z scale; a lossy scale of 0.0025 gives -1.5.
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
    public void SetMsgLabel(string title,string msg,string checkmsg)
    {
        m_TitleLabel.text = title;

        m_Msg.text = msg;
        m_CheckLabel.text = checkmsg;

        Vector3 pos;

        //チェックラベルの文字幅に合わせてチェックボタンを左へ配置する
        float DispWidth = (float)m_CheckLabel.text.Length * m_CheckLabel.transform.localScale.x;
        // While the estimate fits in lineWidth, the box goes left of the text: width 200 and scale
        // 20 give x = -100 - 20 - 10 = -130.
        if (m_CheckLabel.lineWidth >= DispWidth)
        {
            pos = m_CheckBox.checkSprite.transform.localPosition;

            float x = (-DispWidth / 2) - m_CheckLabel.transform.localScale.x;
            x -= m_CheckLabel.transform.localScale.x / 2.0f;
            pos.x = x;

            m_CheckBox.checkSprite.transform.localPosition = pos;
            // The check mark, its background and the collider centre share one x, so the box is
            // drawn where it is clicked; the collider sits at z -1.
            m_CheckBackSprite.transform.localPosition = pos;

            m_CheckCol.center = new Vector3(pos.x, 0, -1);
        }
        else
        {
            //文字列が行幅を超えるときは行幅に合わせる
            pos = m_CheckBox.checkSprite.transform.localPosition;

            // Text wider than lineWidth is clamped to it: lineWidth 150 and scale 20 give x = -75
            // - 20 - 10 = -105.
            float x = (-m_CheckLabel.lineWidth / 2) - m_CheckLabel.transform.localScale.x;
            x -= m_CheckLabel.transform.localScale.x / 2.0f;
            pos.x = x;

            m_CheckBox.checkSprite.transform.localPosition = pos;
            m_CheckBackSprite.transform.localPosition = pos;

            m_CheckCol.center = new Vector3(pos.x, 0 , -1);
        }
    }
}
