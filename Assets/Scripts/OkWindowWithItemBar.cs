/*
 * Shows an OK window with a title, a message, a framed message and one item bar; its OK button or
 * the back key simply destroys the window, with no callback. Awake makes the OK button's parent
 * the only focus target, and clicks are matched by the button's object name. Callers fill the
 * window through SetMsg and one of the item bar setters. SetItemInfo shows a plain entry and
 * SetItemInfoForCollectBook shows an entry without count text. SetShopCoinInfo and
 * SetGachaTicketInfo relabel the bar, set the count and swap the icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class OKWindowWithItemBar : UiPanelControl
{
    [SerializeField] private DispItemBarBase m_DispItemBar;
    [SerializeField] private UILabel m_TitleLabel;
    [SerializeField] private UILabel m_OKButtonLabel;
    [SerializeField] private UILabel m_Msg;
    [SerializeField] private UILabel m_FrameMsg;
    [SerializeField] private BoxCollider m_Col;


    //参照
    public UILabel TitleLabel { get { return m_TitleLabel; } }
    public UILabel OKButtonLael { get { return m_OKButtonLabel; } }
    public UILabel Msg { get { return m_Msg; } }
    public UILabel FrameMsg { get { return m_FrameMsg; } }
    public BoxCollider Col { get { return m_Col; } }

    public DispItemBarBase DispItemBar { get { return m_DispItemBar; } }

    public static OKWindowWithItemBar Create()
    {
        return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "OkWindowWithItemBar").GetComponent<OKWindowWithItemBar>();
    }

    protected override void Awake()
    {
        base.Awake();

        var focus_objects = new List<GameObject>();
        focus_objects.Add(m_OKButtonLabel.transform.parent.gameObject);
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

        var pos = gameObject.transform.position;
        // Same modal setup as the framed window: the collider spans 1.5 times the UI root, and the
        // world z is -600 scaled by lossyScale.z.
        pos.z = -600f * gameObject.transform.lossyScale.z;
        gameObject.transform.position = pos;
    }

    /// <summary>
    /// OK時
    /// </summary>
    private void ClickOK()
    {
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

    /// <summary>
    /// 図鑑用の表示にしたいときはDispItemBarを設定する前にこれを呼ぶ
    /// </summary>
    public void SetItemInfoForCollectBook(InventoryListResponsePacket.Bag item)
    {
        // The blanking comes after SetItemInfo so that whatever it wrote to these two labels is
        // cleared.
        m_DispItemBar.SetItemInfo(item);

        // 不要な文字列を表示しないようにする
        m_DispItemBar.ParamLabel.text = string.Empty;             // 例：×１
        m_DispItemBar.ItemCountLabel.text = string.Empty;         // 例：５
    }

    public void SetShopCoinInfo(int num)
    {
        // 名称変更
        m_DispItemBar.NameLabel.text = StringTable.GetStringTable(StringTable.TableData.e_dummy_2836);

        // Only the name, count and icon are set; other bar labels keep what they showed before.
        m_DispItemBar.ItemCountLabel.text = num.ToString();
        AtlasResources.inst.SetItemSpriteAtlas(m_DispItemBar.IconSprite, "Img_System_Mainmenu_Shopcoin_Icon");
        // The frame copies the atlas that SetItemSpriteAtlas just gave the icon, so this line must
        // follow that call.
        m_DispItemBar.IconWaku.atlas = m_DispItemBar.IconSprite.atlas;
    }

    public void SetGachaTicketInfo(int num)
    {
        // 名称変更
        m_DispItemBar.NameLabel.text = StringTable.GetStringTable(StringTable.TableData.e_dummy_2837);

        // Same steps as SetShopCoinInfo, with the ticket name and icon.
        m_DispItemBar.ItemCountLabel.text = num.ToString();
        AtlasResources.inst.SetItemSpriteAtlas(m_DispItemBar.IconSprite, "Img_System_Mainmenu_Ticket_Icon");
        m_DispItemBar.IconWaku.atlas = m_DispItemBar.IconSprite.atlas;
    }

    public void SetItemInfo(InventoryListResponsePacket.Bag item)
    {
        m_DispItemBar.SetItemInfo(item);
    }

    public void SetButtonText(string text)
    {
        // Replaces the OK caption set in the prefab.
        m_OKButtonLabel.text = text;
    }
}
