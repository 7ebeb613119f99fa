/*
 * Lets the player pick how many of one item to move into or out of a warehouse, between 1 and a
 * maximum worked out in SetInfo. After Create, both the Manager setter and SetInfo must be called
 * before use, since OK, cancel and back all reach the manager. The up and down buttons and typed
 * input change m_itemCount and keep each button's visibility in step with the limits. OK starts
 * the manager's DrawerTask or DepositTask coroutine on GameSystem.inst, while cancel and back
 * clear the manager's isClickBarTask flag and show its main view again. The window is only
 * deactivated in each case, so it can be shown again, and OnEnable then resets its focus.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 預け入れ、引き出し用の個数指定ウィンドウ
/// </summary>
public class WarehouseCountOnlyWindow : UiPanelControl
{
    /// <summary>
    /// Picks the texts in SetText and the task PushOK starts: DRAWER starts DrawerTask and DEPOSIT
    /// starts DepositTask.
    /// </summary>
    public enum TYPE
    {
        DRAWER,
        DEPOSIT,
    }

    [SerializeField] UILabel m_titleLabel                       = default;
    [SerializeField] UILabel m_countLabel                       = default;
    [SerializeField] UIInput m_coutInputLabel                   = default;
    [SerializeField] UILabel m_cancelButtonLabel                = default;
    [SerializeField] UILabel m_selectButtonLabel                = default;
    [SerializeField] GameObject m_upButton                      = default;
    [SerializeField] GameObject m_downButton                    = default;
    [SerializeField] DispItemBarBase m_itemBar                  = default;

    WarehouseWindowManager m_mane                               = default;
    int m_itemCount                                             = default;
    /// <summary>
    /// Upper bound for the count, set in SetInfo; the button and input handlers use 1 as the lower
    /// bound.
    /// </summary>
    int m_maxStack                                              = default;
    TYPE m_type                                                 = default;
    InventoryListResponsePacket.Bag m_item                      = default;
    ItemElement m_itemInfo                                      = default;

    /// <summary>
    /// Kept so OnEnable can reset the selection whenever the hidden window is shown again.
    /// </summary>
    UIFocusableComponent m_focusCom;

    public WarehouseWindowManager Manager
    {
        set
        {
            m_mane = value;
        }
    }

    /// <summary>
    /// ウィンドウを作る
    /// </summary>
    public static WarehouseCountOnlyWindow Create()
    {
        var windowObject = CommonApiBase.CreateUi(UiPrefabPathDefine.PanelPath, UiPrefabPathDefine.WarehouseCountOnlyWindow, true);
        return windowObject.GetComponent<WarehouseCountOnlyWindow>();
    }

    /// <summary>
    /// プレハブに情報を渡す
    /// </summary>
    /// <param name="bag">対象のアイテム</param>
    /// <param name="ele">アイテム情報</param>
    /// <param name="type">引き出しか預け入れか</param>
    /// <param name="maxCount">指定できる最大個数</param>
    public void SetInfo(InventoryListResponsePacket.Bag bag , ItemElement ele, TYPE type, int maxCount = 0)
    {
        m_item = bag;
        m_itemInfo = ele;
        // A positive maxCount overrides the limit; otherwise the limit is the smaller of the bag's
        // count and the item's stack size, e.g. 30 held with a stack size of 20 gives 20.
        if (maxCount > 0)
        {
            m_maxStack = maxCount;
        }
        else
        {
            m_maxStack = bag.itemCount > ele.maxStack ? ele.maxStack : bag.itemCount;
        }
        m_itemBar.SetItemInfo(m_item);

        m_type = type;

        // The count starts at the maximum, so the up button starts hidden; the down button is only
        // switched on here, when the bag holds more than one.
        m_itemCount = m_maxStack;
        m_coutInputLabel.text = m_itemCount.ToString();
        m_upButton.SetActive(false);
        if(bag.itemCount > 1)
        {
            m_downButton.SetActive(true);
        }
        SetText();
    }


    protected override void Awake()
    {
        base.Awake();

        m_cancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Cancel);
        m_countLabel.text = StringTable.GetStringTable(StringTable.TableData.ItemCount);
        //フォーカス操作管理
        m_focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusList().ToArray(), UIFocusableComponent.OperationMode.ProcessingOnly, gameObject);
    }

    /// <summary>
    /// テキストを変える
    /// </summary>
    void SetText()
    {
        if(m_type == TYPE.DRAWER)
        {
            m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.WarehouseDrawerTitle);
            m_selectButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WarehouseDrawerButton);
        }
        else
        {
            m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.WarehouseDepositTitle);
            m_selectButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WarehouseDepositButton);
        }
    }

    /// <summary>
    /// 決定ボタン
    /// </summary>
    private void PushOK()
    {
        if (m_type == TYPE.DRAWER)
        {
            // Started on GameSystem.inst rather than on this window, which is deactivated right
            // after; the coroutine receives the chosen count.
            GameSystem.inst.StartCoroutine(m_mane.DrawerTask(m_item, m_itemInfo, m_itemCount));
        }
        else
        {
            GameSystem.inst.StartCoroutine(m_mane.DepositTask(m_item, m_itemInfo, m_itemCount));
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// コンポーネントがクリックされたら呼ばれます
    /// </summary>
    /// <param name="component">クリックされたオブジェクト</param>
    public override void OnChildClick(GameObject component)
    {
        switch (component.name)
        {
            case UiComponentDefine.Decide:
                PushOK();
                break;
            case "UpButton":
                {
                    // Each press moves the count by one and hides the button once its limit is
                    // reached, e.g. with a maximum of 5, going from 4 to 5 hides up; the opposite
                    // button is shown again, since a step back is now possible.
                    m_itemCount++;
                    if (m_itemCount >= m_maxStack)
                    {
                        m_upButton.SetActive(false);
                    }
                    if (!m_downButton.activeSelf)
                    {
                        m_downButton.SetActive(true);
                    }
                    m_coutInputLabel.text = m_itemCount.ToString();
                }
                break;
            case "DownButton":
                {
                    m_itemCount--;
                    if (m_itemCount <= 1)
                    {
                        m_downButton.SetActive(false);
                    }
                    if (!m_upButton.activeSelf)
                    {
                        m_upButton.SetActive(true);
                    }
                    m_coutInputLabel.text = m_itemCount.ToString();
                }
                break;
            case "CancelButton":
                // Cancel and back do the same: clear the manager's flag, show its main view again
                // and hide this window without starting a task.
                m_mane.isClickBarTask = false;
                m_mane.SetMainActive(true);
                gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    public override void OnBackKey()
    {
        m_mane.isClickBarTask = false;
        m_mane.SetMainActive(true);
        gameObject.SetActive(false);
    }

    void OnInputItemCount(string _message)
    {
        // Handles typed count text: empty text is ignored, any non-digit character turns the whole
        // input into 1, and the number is then clamped to 1 through m_maxStack with the buttons
        // set to match, e.g. "abc" gives 1 and "250" with a maximum of 99 gives 99.
        int charIndex;
        char[] chars = _message.ToCharArray();
        if (chars.Length == 0) return;
        for (charIndex = 0; charIndex < chars.Length; charIndex++)
        {
            if ('9' < chars[charIndex] || chars[charIndex] < '0')
            {
                _message = "1";
                break;
            }

        }
        int count = int.Parse(_message);

        if (count <= 1)
        {
            count = 1;
            m_upButton.SetActive(true);
            m_downButton.SetActive(false);
        }
        else if (count < m_maxStack)
        {
            m_upButton.SetActive(true);
            m_downButton.SetActive(true);
        }
        else
        {
            count = m_maxStack;
            m_upButton.SetActive(false);
            m_downButton.SetActive(true);
        }
        m_itemCount = count;
        // Writes the clamped value back, so the field never shows a count outside the range.
        m_coutInputLabel.text = m_itemCount.ToString();
    }

    void OnEnable()
    {
        // The check skips the reset while Awake has not yet created the focus component.
        if (m_focusCom != null)
        {
            m_focusCom.SelectReset();
        }
    }
     /// <summary>
     /// フォーカスさせるボタン
     /// </summary>
    List<GameObject> GetFocusList()
    {
        // The label fields point to text whose parent object is the clickable button, so the
        // parents are what gets focus, together with the down and up buttons.
        var focusObjs = new List<GameObject>();
        focusObjs.Add(m_cancelButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_selectButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_downButton.gameObject);
        focusObjs.Add(m_upButton.gameObject);

        return focusObjs;
    }
}
