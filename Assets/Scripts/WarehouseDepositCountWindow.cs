/*
 * Runs a panel where the player picks how many of one bag item to deposit into the warehouse. Init
 * takes the chosen bag entry, looks up its item data, fills the count input with the whole stack
 * and starts loading the description. Start labels the panel from the manager's text table and
 * builds the vertical focus chain with extra links. The confirm button passes the entry, its data
 * and the chosen count to the manager's DepositTask and hides the panel. Back or cancel asks the
 * manager to return to its main view. The manager must be set before Start, since SetText reads
 * from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WarehouseDepositCountWindow : UiPanelControl
{
    /// <summary>
    /// Owning manager; supplies caption texts, the deposit task and the return to the main view.
    /// </summary>
    private WarehouseWindowManager m_Mane;
    public WarehouseWindowManager Manager { get { return m_Mane; } set { m_Mane = value; } }
    private ItemElement m_ItemInfo;                 //!< 選択アイテム情報
    private InventoryListResponsePacket.Bag m_Item; //!< 選択アイテム

    [SerializeField]
    private DispItemBarBase m_DispItemBar;  //!< アイテム情報バー
    [SerializeField]
    private CountInput m_CountInput;        //!< 個数入力
    [SerializeField]
    private ItemDescPanel m_ItemDescPanel;  //!< 説明文
    [SerializeField]
    private UISprite m_KeyIcon;             //!< 鍵マーク

    private string m_Description;
    /// <summary>
    /// Gates OnBackKey; it stays false until Init runs, so the back key does nothing before an item
    /// is loaded.
    /// </summary>
    private bool m_isBackKey;
    private int m_CompareItemNo;

    const string BLUE_COLOR = "[4CCCFF]";

    private int m_WeightMax;            //!< 所持最大重量
    private int m_NowWeight;            //!< 現在所持重量
    ItemDescription.ItemDescInfo m_ItemDescInfo;
    private float m_attDeltaTime = 0f;  //!< パラメータ補間用タイム

    /// <summary>
    /// Fills the four captions by index from the manager's text table, so m_Mane must already be
    /// assigned.
    /// </summary>
    private void SetText()
    {
        //預ける
        transform.Find("Exchange 1/moneyexchange_text").GetComponent<UILabel>().text = m_Mane.m_TextDict[25];
        //持ち物
        transform.Find("Exchange 1/moneyexchange_text2").GetComponent<UILabel>().text = m_Mane.m_TextDict[27];
        //預ける量
        transform.Find("Exchange 1/moneyexchange_text4").GetComponent<UILabel>().text = m_Mane.m_TextDict[41];
        transform.Find("Exchange 1/moneyexchange_text3").GetComponent<UILabel>().text = m_Mane.m_TextDict[26];
    }

    private void Start()
    {
        SetText();
        // Vertical focus order is the list order from GetFocusObjList.
        UIFocusableComponent component = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(),
                                                                           UIFocusableComponent.OperationMode.VERTICAL,
                                                                           gameObject);

        GameObject inputObj = transform.Find("Exchange 1/InputArea").gameObject;
        GameObject downArrow = transform.Find("Exchange 1/downarrow").gameObject;
        // These extra links attach neighbour objects to the count arrows, the input field, the
        // input area and the back button, on top of the plain vertical order.
        component.AddItemLinkElem(
            new UIFocusableItemLinkElem(
                m_CountInput.UpArrowObj,
                m_ItemDescPanel.ColObj,
                inputObj,
                null,
                null));
        component.AddItemLinkElem(
            new UIFocusableItemLinkElem(
                transform.Find("Exchange 1/BackBt").gameObject,
                m_CountInput.InputObj,
                null,
                null,
                null
                ));

        component.AddItemLinkElem(
            new UIFocusableItemLinkElem(
                m_CountInput.DownArrowObj,
                m_ItemDescPanel.ColObj,
                downArrow,
                null,
                null));

        component.AddItemLinkElem(
            new UIFocusableItemLinkElem(
                m_CountInput.InputObj,
                m_ItemDescPanel.ColObj,
                inputObj,
                null,
                null));
        component.AddItemLinkElem(
            new UIFocusableItemLinkElem(
                inputObj,
                m_CountInput.InputObj,
                null,
                null,
                null));
    }



    /// <summary>
    /// FocusObjリストの取得
    /// </summary>
    /// <returns></returns>
    private List<GameObject> GetFocusObjList()
    {
        // Order matters: description panel objects first, then the count input objects, then the
        // confirm and back buttons.
        List<GameObject> l_ObjArray = new List<GameObject>(); //全部のオブジェ

        l_ObjArray.AddRange(m_ItemDescPanel.GetFocusObjList());
        l_ObjArray.AddRange(m_CountInput.GetFocusObjList());
        l_ObjArray.Add(transform.Find("Exchange 1/ExchangeBt").gameObject);
        l_ObjArray.Add(transform.Find("Exchange 1/BackBt").gameObject);

        return l_ObjArray;
    }

    /// <summary>
    /// 選択されているアイテムの設定
    /// </summary>
    /// <param name="in_Element"></param>
    public void SetItemElement(ItemElement in_Element)
    {
        // Init replaces this value again from item data each time the panel opens.
        m_ItemInfo = in_Element;
    }

    public override void OnChildClick(GameObject component)
    {
        switch (component.name)
        {
            case "ExchangeBt":
                // The coroutine runs on GameSystem.inst because this panel is deactivated on the
                // next line, and Unity stops coroutines on an inactive object.
                GameSystem.inst.StartCoroutine(PushOK());
                gameObject.SetActive(false);
                break;
            case "BackBt":
                PushCancel();
                break;
        }
    }

    public override void OnBackKey()
    {
        if (m_isBackKey == false)
        {
            return;
        }

        PushCancel();
    }

    /// <summary>
    /// 預け入れ実行
    /// </summary>
    /// <returns></returns>
    private IEnumerator PushOK()
    {
        m_isBackKey = false;
        // DepositTask is started but not waited on, so the flag below is restored in the same
        // step.
        GameSystem.inst.StartCoroutine(m_Mane.DepositTask(m_Item, m_ItemInfo, m_CountInput.NowCnt));
        m_isBackKey = true;
        yield break;
    }

    /// <summary>
    /// 失敗テキストの取得
    /// </summary>
    private string GetFailText()
    {
        string l_Text = string.Empty;
        // An isDeposit of 0 selects one string-table entry; any other value selects the other.
        if(m_ItemInfo.isDeposit == 0)
        {
            l_Text = StringTable.GetStringTable(1931);
        }
        else
        {
            l_Text = StringTable.GetStringTable(1906);
        }

        return l_Text;
    }

    /// <summary>
    /// キャンセル
    /// </summary>
    private void PushCancel()
    {
        // The manager runs the return as its own coroutine on GameSystem.inst.
        GameSystem.inst.StartCoroutine(m_Mane.ChangeToMain(false));
    }

    public void SetManeger(WarehouseWindowManager in_Mane)
    {
        m_Mane = in_Mane;
    }
    /// <summary>
    /// 初期化(開いたときにやる)
    /// </summary>
    /// <param name="in_item"></param>
    public void Init(InventoryListResponsePacket.Bag in_item)
    {
        //アイテム説明文のリセット;
        m_ItemDescPanel.ScrollReset();

        // The lock icon is shown only for locked entries.
        m_KeyIcon.enabled = in_item.locked;
        m_ItemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find(in_item.itemNo);
        m_Item = in_item;
        // Both the maximum and the start value are the stack size, so a stack of 12 opens at 12 of
        // 12.
        m_CountInput.MaxCnt = in_item.itemCount;
        m_CountInput.NowCnt = in_item.itemCount;

        DescSet();
        // The back key is accepted only from here on.
        m_isBackKey = true;
    }

    void DescSet()
    {
        // The description arrives through the callback once the coroutine finishes. Only then are
        // the text, the item bar and the interpolation timer updated.
        StartCoroutine(ItemDescription.SetDescription(m_Item, 0, (descInfo)=> 
        {
            m_ItemDescInfo = descInfo;
            m_ItemDescPanel.DescText = descInfo.desc;
            m_DispItemBar.SetItemDescInfo(descInfo, m_ItemInfo);
            m_attDeltaTime = 0f;
        }) );
    }


    /// <summary>
    /// 表示位置設定
    /// </summary>
    /// <param name="in_Pos"></param>
    public void SetPos(Vector3 in_Pos)
    {
        // Sets the position relative to the parent transform, not in world space.
        transform.localPosition = new Vector3(in_Pos.x, in_Pos.y, in_Pos.z);
    }
}
