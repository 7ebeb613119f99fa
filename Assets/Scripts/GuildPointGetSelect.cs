/*
 * Shows a modal confirmation panel where the player sets guild-point sale options with four
 * checkboxes, then passes their states to one of two callbacks given at creation. Create builds
 * the panel from the UI prefab and stores the callbacks. Awake sets up focus navigation, and Start
 * fills the labels and restores the checkbox states from PlayerPrefs. The OK button and the back
 * key call result, while the bulk button calls multiSale. Either way the panel is destroyed, and
 * OnDestroy saves the four states so the next panel opens with them.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildPointGetSelect : UiPanelControl
{
    [SerializeField] private UILabel m_TitleLabel = null;

    [SerializeField] private UILabel m_OKLabel = null;
    [SerializeField] private UILabel m_BulkOKLabel = null;
    [SerializeField] private UILabel m_GPDescLabel = null;

    [SerializeField] private UICheckbox m_DetCheck = null;
    [SerializeField] private UICheckbox m_CntCheck = null;
    [SerializeField] private UILabel m_CntLabel = null;
    [SerializeField] private UICheckbox m_EQItemCheck = null;
    [SerializeField] private UICheckbox m_RareItemCheck = null;

    [SerializeField] private UILabel m_DetCheckMsgLabel = null;
    [SerializeField] private UILabel m_CntCheckMsgLabel = null;
    [SerializeField] private UILabel m_AlreadyEQItemMsgLabel = null;
    [SerializeField] private UILabel m_RareItemMsgLabel = null;
    [SerializeField] private UILabel m_RareItemDescMsgLabel = null;
    [SerializeField] private UILabel m_SellOptionTitleLabel = null;

    /// <summary>
    /// Both callbacks receive the states in the order detail, count, equipped-item, rare-item. They
    /// are invoked without a null check, so a null delegate throws when the matching button is
    /// used.
    /// </summary>
    protected System.Action<bool, bool, bool, bool> result;
    protected System.Action<bool, bool, bool, bool> multiSale;

    private const string GP_OP_ITEM_DETAIL = "GP_OP_ITEM_DETAIL";
    private const string GP_OP_EACH_SELECT = "GP_OP_EACH_SELECT";
    private const string GP_OP_NO_UPGRADE = "GP_OP_NO_UPGRADE";
    private const string GP_OP_NO_RARE  = "GP_OP_NO_RARE"; 

    public static GuildPointGetSelect Create(System.Action<bool, bool, bool, bool> res, System.Action<bool, bool, bool, bool> mul)
    {
        // This local shadows the field of the same name, so the next two lines assign the new
        // instance's fields.
        var result = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "GuildPointGetSelect").GetComponent<GuildPointGetSelect>();
        result.result = res;
        result.multiSale = mul;
        return result;
    }

    protected override void Awake()
    {
        base.Awake();
        this.SetFocus();
    }

    void Start()
    {
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Common_Confirm_Title);
        m_OKLabel.text = StringTable.GetStringTable(StringTable.TableData.Common_Confirm_OK);
        m_BulkOKLabel.text = StringTable.GetStringTable(StringTable.TableData.Gacha_SaleWeekTitle);
        m_GPDescLabel.text = StringTable.GetStringTable(StringTable.TableData.Gacha_SaleEachTitle) + GamePointManager.GetGuildPointName() + StringTable.GetStringTable(StringTable.TableData.Gacha_SaleDesc);
        // The count checkbox starts grey and unclickable because its collider is disabled.
        // OnDetActivate turns it back on while the detail box is checked.
        m_CntCheck.checkSprite.color = Color.gray;
        m_CntLabel.color = Color.gray;
        m_CntCheck.GetComponent<Collider>().enabled = false;
        
        m_SellOptionTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Gacha_Fact020);

        // Runs after the grey-out above, so restoring a checked count state does not make the box
        // clickable.
        LoadCheckBoxOption();

        m_DetCheckMsgLabel.text = StringTable.GetStringTable(StringTable.TableData.Gacha_Fact021);
        m_CntCheckMsgLabel.text = StringTable.GetStringTable(StringTable.TableData.Gacha_Fact022);
        m_AlreadyEQItemMsgLabel.text = StringTable.GetStringTable(StringTable.TableData.Gacha_Fact023);
        m_RareItemDescMsgLabel.text = StringTable.GetStringTable(StringTable.TableData.Gacha_Fact024);
        m_RareItemMsgLabel.text = StringTable.GetStringTable(StringTable.TableData.Gacha_Fact028);
    }

    public override void OnChildClick(GameObject _component)
    {
        switch (_component.name)
        {
            case "ok_button":
                // Both this button and the back key go through Close, so backing out still reports
                // the current choices through result rather than cancelling.
                this.Close();
                break;
            case "bulk_ok_button":
                this.BulkGet();
                break;
        }
    }

    private void Close()
    {
        this.result(m_DetCheck.isChecked, m_CntCheck.isChecked, m_EQItemCheck.isChecked, m_RareItemCheck.isChecked);
        Destroy(gameObject);
    }

    private void BulkGet()
    {
        this.multiSale(m_DetCheck.isChecked, m_CntCheck.isChecked, m_EQItemCheck.isChecked, m_RareItemCheck.isChecked);
        Destroy(gameObject);
    }

    public override void OnBackKey()
    {
        this.Close();
    }

    private void SetFocus()
    {
        // LOOP mode cycles through the objects in GetFocusObjList order, wrapping from the OK
        // button back to the detail checkbox.
        UIFocusableComponent focus = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LOOP, gameObject);
        // These links connect the OK button, the bulk button and the checkboxes beyond the loop
        // order. m_CntCheck gets no link of its own.
        focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_OKLabel.transform.parent.gameObject, null, null, m_BulkOKLabel.transform.parent.gameObject, null));
        focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_BulkOKLabel.transform.parent.gameObject, null, null, m_DetCheck.gameObject, null));
        focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_DetCheck.gameObject, null, null, null, m_OKLabel.transform.parent.gameObject));
        focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_EQItemCheck.gameObject, null, null, null, m_OKLabel.transform.parent.gameObject));
        focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_RareItemCheck.gameObject, null, null, null, m_OKLabel.transform.parent.gameObject));
    }

    private List<GameObject> GetFocusObjList()
    {
        var result = new List<GameObject>();
        result.Add(m_DetCheck.gameObject);
        result.Add(m_CntCheck.gameObject);
        result.Add(m_EQItemCheck.gameObject);
        result.Add(m_RareItemCheck.gameObject);
        // Each button is reached as the parent of its label, so the prefab must keep each label as
        // a direct child of its button.
        result.Add(m_BulkOKLabel.transform.parent.gameObject);
        result.Add(m_OKLabel.transform.parent.gameObject);

        return result;
    }

    private void LoadCheckBoxOption()
    {
        // A missing key falls back to 1 for detail, equipped and rare, so those three start
        // checked on first use. The count key has no default, which gives 0 and leaves it
        // unchecked.
        m_DetCheck.isChecked = (PlayerPrefs.GetInt(GP_OP_ITEM_DETAIL, 1) == 1);
        m_CntCheck.isChecked = (PlayerPrefs.GetInt(GP_OP_EACH_SELECT) == 1);
        m_EQItemCheck.isChecked = (PlayerPrefs.GetInt(GP_OP_NO_UPGRADE, 1) == 1);
        m_RareItemCheck.isChecked = (PlayerPrefs.GetInt(GP_OP_NO_RARE, 1) == 1);
    }

    private void OnDetActivate()
    {
        if (m_DetCheck.isChecked)
        {
            m_CntCheck.checkSprite.color = Color.red;
            m_CntLabel.color = Color.white;
            m_CntCheck.GetComponent<Collider>().enabled = true;
            // In both branches the check mark is hidden with alpha 0 when unchecked. Only the
            // colour and the collider differ between the branches.
            m_CntCheck.checkSprite.alpha = m_CntCheck.isChecked ? 1 : 0;
        }
        else 
        {
            m_CntCheck.checkSprite.color = Color.gray;
            m_CntLabel.color = Color.gray;
            m_CntCheck.GetComponent<Collider>().enabled = false;
            m_CntCheck.checkSprite.alpha = m_CntCheck.isChecked ? 1 : 0;
        }
    }

    /// <summary>
    /// Saving happens here instead of in Close or BulkGet, so the states are stored however the
    /// object is destroyed. Destroy takes effect at the end of the frame, so the callback has
    /// already run with the same values.
    /// </summary>
    private void OnDestroy()
    {
        PlayerPrefs.SetInt(GP_OP_ITEM_DETAIL, m_DetCheck.isChecked ? 1 : 0);
        PlayerPrefs.SetInt(GP_OP_EACH_SELECT, m_CntCheck.isChecked ? 1 : 0);
        PlayerPrefs.SetInt(GP_OP_NO_RARE, m_RareItemCheck.isChecked ? 1 : 0);
        PlayerPrefs.SetInt(GP_OP_NO_UPGRADE, m_EQItemCheck.isChecked ? 1 : 0);
    }
}
