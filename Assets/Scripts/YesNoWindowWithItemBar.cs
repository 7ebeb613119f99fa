/*
 * Builds a yes/no dialog that shows an item bar along with a title, a message and a frame message,
 * and reports whether Yes was pressed. Create instantiates the prefab, stores the callback in a
 * static field shared by all instances, and registers the object with
 * CommonApiBase.AddDeleteUIObject. Callers set the texts and, for collection-book use, an item. A
 * click on Yes or No, or the back key, calls the callback and then destroys the dialog
 * immediately.
 */
using UnityEngine;
using System.Collections.Generic;

public class YesNoWindowWithItemBar : UiPanelControl
{
    /// <summary>
    /// アイテムバー
    /// </summary>
    [SerializeField]
    private DispItemBarBase m_ItemBar = null;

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
    /// フレーム素材で作成したメッセージ
    /// </summary>
    [SerializeField]
    private UILabel m_FrameMsg = null;

    [SerializeField]
    //外見のBoxColider
    private BoxCollider m_Col = null;

    /// <summary>
    /// Yseボタンを押した際に実行される処理
    /// </summary>
    static System.Action<bool> m_ButtonAction = null;
    /// <summary>
    /// Accessors give callers the serialized labels and collider; the item bar is reached only
    /// through SetItemInfoForCollectBook.
    /// </summary>
    public UILabel TitleLabel { get { return m_TitleLabel; } }
    public UILabel YesButtonLael { get { return m_YesButtonLabel; } }
    public UILabel NoButtonLael { get { return m_NoButtonLabel; } }
    public UILabel Msg { get { return m_Msg; } }
    public UILabel FrameMsg { get { return m_FrameMsg; } }
    public BoxCollider Col { get { return m_Col; } }

    /// <summary>
    /// YseNoウィンドウの作成
    /// </summary>
    /// <param name="buttonAction">ボタンが押された場合のアクション</param>
    static public YesNoWindowWithItemBar Create(System.Action<bool> buttonAction)
    {
        //リソースの作成
        YesNoWindowWithItemBar ret = CommonApiBase.CreateUi(
           GameConstants.UI_ROOT_PATH, MessageDB.Instance.sea(0144))
           .GetComponent<YesNoWindowWithItemBar>();

        // The static callback is replaced on every Create, so any instance invokes the most
        // recently created dialog's callback.
        m_ButtonAction = buttonAction;
        //閉じるときには、自動破棄する
        CommonApiBase.AddDeleteUIObject(ret.gameObject);

        return ret;
    }

    /// <summary>
    /// Unity初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        //フォーカスを置くボタンのGameObjectをフォーカスリストに追加
        var objs = new List<GameObject>();
        // Focus covers the Yes and No buttons, taken as the parents of their labels.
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
        string name = component.name;

        if (name != null)
        {
            // Only IDPB_YES and IDPB_No act; other child names leave the dialog open.
            switch (name)
            {
                case "IDPB_YES":
                    {
                        // The callback runs before DestroyImmediate, so it sees the dialog still
                        // alive.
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
        // The back key is treated as No.
        m_ButtonAction(false);

        ClickNoButton();
    }

    /// <summary>
    /// モーダル実装
    /// </summary>
    public void SetModal()
    {
        // The collider is 1.5 times the UI root size, so touches anywhere around the dialog land
        // on it; z is then set to -600 times the lossy z scale.
        m_Col.size = new Vector3(GameSystemBase.UIRootWidth * 1.5f, GameSystemBase.UIRootHeight * 1.5f, 1);

        Vector3 pos = gameObject.transform.position;
        pos.z = -600 * gameObject.transform.lossyScale.z;
        gameObject.transform.position = pos;
    }

    /// <summary>
    /// Yeswindowを押したときの処理
    /// </summary>
    void ClickYesButton()
    {
        // DestroyImmediate removes the dialog at once; it is not used after this call.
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
    public void SetMsgLabel(string title, string msg, string frameMsg)
    {
        m_TitleLabel.text = title;
        m_Msg.text = msg;
        m_FrameMsg.text = frameMsg;
    }

    //コレクションブックアイテム表示
    public void SetItemInfoForCollectBook(InventoryListResponsePacket.Bag item)
    {
        // SetItemInfo runs first, and clearing the two labels afterwards overwrites whatever it
        // put there, so only the rest of the bar stays visible.
        m_ItemBar.SetItemInfo(item);
        //アイテム名の表示を消す
        m_ItemBar.ParamLabel.text = string.Empty;
        //所持数の表示を消す
        m_ItemBar.ItemCountLabel.text = string.Empty;
    }
}
