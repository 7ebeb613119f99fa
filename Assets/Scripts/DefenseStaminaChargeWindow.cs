/*
 * Stamina recharge dialog for defense that only shows state and raises events. Awake fills the
 * fixed labels from the string table and builds focus navigation over the select, charge and back
 * buttons. Clicks on those buttons, and the back key, are forwarded to three public events, and
 * the window does nothing else with them. Callers push state in through two kinds of call. SetItem
 * toggles between the chosen-item view and the nothing-chosen view, and SetStatus formats the
 * remaining stamina.
 */
using UnityEngine;

public class DefenseStaminaChargeWindow : UiPanelControl
{
    [SerializeField] UILabel _titleLabel;
    UILabel titleLabel => _titleLabel;

    [SerializeField] UILabel _staminaRemainLabel;
    UILabel staminaRemainLabel => _staminaRemainLabel;

    [SerializeField] UILabel _staminaDescLabel;
    UILabel staminaDescLabel => _staminaDescLabel;

    [SerializeField] UILabel _descLabel;
    UILabel descLabel => _descLabel;


    [SerializeField] UILabel _tapToSelectLabel;
    UILabel tapToSelectLabel => _tapToSelectLabel;

    [SerializeField] UILabel _itemNameLabel;
    UILabel itemNameLabel => _itemNameLabel;

    [SerializeField] UILabel _itemCountLabel;
    UILabel itemCountLabel => _itemCountLabel;


    [SerializeField] UILabel _chargeButtonLabel;
    UILabel chargeButtonLabel => _chargeButtonLabel;

    [SerializeField] UILabel _backButtonLabel;
    UILabel backButtonLabel => _backButtonLabel;

    [SerializeField] GameObject _selectButton;
    GameObject selectButton => _selectButton;

    [SerializeField] GameObject _chargeButton;
    GameObject chargeButton => _chargeButton;

    [SerializeField] GameObject _backButton;
    GameObject backButton => _backButton;

    ClickEvent _onClickSelect = new ClickEvent();
    public ClickEvent onClickSelect => _onClickSelect;

    ClickEvent _onClickCharge = new ClickEvent();
    public ClickEvent onClickCharge => _onClickCharge;

    ClickEvent _onClickBack = new ClickEvent();
    public ClickEvent onClickBack => _onClickBack;

    [SerializeField] GameObject _selectRoot;
    GameObject selectRoot => _selectRoot;

    [SerializeField] GameObject _nonSeletRoot;
    GameObject nonSeletRoot => _nonSeletRoot;

    [SerializeField] UISprite _itemSprite;
    UISprite itemSprite => _itemSprite;

    protected override void Awake()
    {
        base.Awake();

        titleLabel.text = StringTable.GetStringTable(StringTable.TableData.LABEL_0222);
        staminaDescLabel.text = StringTable.GetStringTable(StringTable.TableData.LABEL_0221);
        tapToSelectLabel.text = StringTable.GetStringTable(StringTable.TableData.LABEL_0232);
        chargeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.LABEL_0233);
        backButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.LABEL_0001);

        // This needs the three serialized buttons to be assigned, since all of them go into the
        // focus list.
        SetFocus();
    }

    /// <summary>
    /// Children are matched by reference against the three buttons; any other clicked child raises
    /// nothing.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        if (component == selectButton)
        {
            onClickSelect.Invoke();
            return;
        }

        if (component == chargeButton)
        {
            onClickCharge.Invoke();
            return;
        }

        if (component == backButton)
        {
            onClickBack.Invoke();
            return;
        }
    }

    /// <summary>
    /// The back key raises the same event as the back button, so listeners treat both alike.
    /// </summary>
    public override void OnBackKey()
    {
        onClickBack.Invoke();
    }

    public void SetItem(InventoryListResponsePacket.Bag? item)
    {
        // A null item and an itemNo missing from the item data both end with itemElement null,
        // which shows the nonselected root and stops before any label is touched.
        ItemElement itemElement = item.HasValue ? GlobalResources.GLOBAL_RESOURCES.itemData.find(item.Value.itemNo) : null;

        bool active = itemElement != null;

        selectRoot.SetActive(active);
        nonSeletRoot.SetActive(!active);

        if (!active)
        {
            return;
        }

        AtlasResources.inst.SetItemSpriteAtlas(itemSprite, itemElement.iconPath);
        itemNameLabel.text = itemElement.jpName;
        // The count label is always cleared, so no quantity appears even for a chosen item.
        itemCountLabel.text = string.Empty;
    }

    public void SetStatus(DefenseStatusGetResponse packet)
    {
        // The table text is the format string, with stamina as its only argument. The int overload
        // below produces the same text when the value does not come from a packet.
        staminaRemainLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.LABEL_0220), packet.stamina);
    }

    public void SetStatus(int stamina)
    {
        staminaRemainLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.LABEL_0220), stamina);
    }

    /// <summary>
    /// This and SetStaminaDescLabel replace the defaults written in Awake; a call made before Awake
    /// runs would be overwritten.
    /// </summary>
    public void SetTitleLabel(string text)
    {
        titleLabel.text = text;
    }

    public void SetStaminaDescLabel(string text)
    {
        staminaDescLabel.text = text;
    }

    void SetFocus()
    {
        UIFocusableComponent focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Normal, gameObject);
        // The back button starts with focus when the window opens.
        focusCom.SelectObject(backButton, false);
    }

    System.Collections.Generic.List<GameObject> GetFocusObjList()
    {
        // A new list is built on every call, in the order select, charge, back.
        var result = new System.Collections.Generic.List<GameObject>();
        result.Add(selectButton);
        result.Add(chargeButton);
        result.Add(backButton);
        return result;
    }

    /// <summary>
    /// A parameterless UnityEvent, so listeners take no arguments.
    /// </summary>
    public class ClickEvent : UnityEngine.Events.UnityEvent { }
}
