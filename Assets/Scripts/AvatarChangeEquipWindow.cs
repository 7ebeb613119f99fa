/*
 * Shows a confirmation window for equipping or removing one avatar item, with a preview pane and a
 * detail pane. Assigning ctrl, Mode, ItemUID, currentSelectParts and selectItem fills the labels
 * and starts the preview. On OK, ClickOK runs UpdateEquipAvatar: it takes off every item in the
 * current equip list, then puts each slot of the new avatar list back on. It then hands control to
 * ctrl through a confirm dialog. m_isBackKey and isClickTask gate input while this work runs, and
 * isDetailMode decides which pane and button tint are shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AvatarChangeEquipWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel;

    [SerializeField]
    private GameObject detailButton;
    [SerializeField]
    private UILabel detailButtonText;
    [SerializeField]
    private UISprite detailButtonSprite;

    [SerializeField]
    private ItemDescPanel m_ItemDescPanel;

    [SerializeField]
    private GameObject previewButton;
    [SerializeField]
    private UILabel previewButtonText;
    [SerializeField]
    private UISprite previewButtonSprite;

    [SerializeField]
    private UILabel m_OKButtonLabel;

    [SerializeField]
    private UILabel m_CancelButtonLabel;

    [SerializeField]
    private UISlicedSprite m_IconSprite;

    [SerializeField]
    private UILabel m_BarLabel;

    private WindowMode m_Mode;
    private ItemElement m_SelectItem;

    private long m_ItemUID;

    private string m_ErrMsg;

    /// <summary>
    /// Set by UpdateEquipAvatar when any take-off or put-on response has an inResult of 0; ClickOK
    /// reads it to stop before disabling the window.
    /// </summary>
    private bool m_UpdateFailed;

    /// <summary>
    /// When false, OnBackKey does nothing; ClickOK clears it for the duration of the server
    /// exchange.
    /// </summary>
    private bool m_isBackKey;

    /// <summary>
    /// True while the detail pane is shown. SetViewer, SetActive and the two pane buttons all read
    /// it to decide whether the avatar preview object may be visible.
    /// </summary>
    private bool isDetailMode;

    /// <summary>
    /// Guards OnChildClick against re-entry while ClickTask runs.
    /// </summary>
    private bool isClickTask;



    [SerializeField]
    private AvatarPreview avatarPreview;

    [SerializeField]
    private GameObject previewRootObj;

    [SerializeField]
    private Camera prevCamera;

    [SerializeField]
    private Collider previewButtonCollider;

    [SerializeField]
    private GameObject avatarPreviewObject;

    [SerializeField]
    private GameObject previewBack;


    [SerializeField]
    private GameObject detailRootObj;

    [SerializeField]
    private Transform leftTop;

    [SerializeField]
    private Transform rightButtom;


    public enum WindowMode
    {
        Equip = 0,
        Remove = 1,
    }

    /// <summary>
    /// Slot being changed; its integer value indexes the avatar item arrays, and
    /// RemoveCompositeAvatar compares composite part lists against it.
    /// </summary>
    public EquipListResponsePacket.AvatarParts currentSelectParts
    {
        private get;
        set;
    }

    public EquipSetAvatarPartsController ctrl
    {
        get;
        set;
    }

    public GameObject cancelObject
    {
        get
        {
            return m_CancelButtonLabel.transform.parent.gameObject;
        }
    }

    public GameObject defaultFocus
    {
        get
        {
            return m_OKButtonLabel.transform.parent.gameObject;
        }
    }

    /// <summary>
    /// Setting this fills the description panel and restarts the preview. The coroutine runs on
    /// ctrl, so ctrl must be assigned before this setter is used.
    /// </summary>
    public ItemElement selectItem
    {
        set
        {
            m_SelectItem = value;
            ctrl.StartCoroutine(SetItemInfo());
        }
    }

    IEnumerator SetItemInfo()
    {
        // Only itemNo is filled in; the other fields of the bag keep their default values for the
        // description lookup.
        InventoryListResponsePacket.Bag kerker = default(InventoryListResponsePacket.Bag);

        kerker.itemNo = m_SelectItem.itemNo;
        yield return ItemDescription.SetDescription(kerker, 0, delegate (ItemDescription.ItemDescInfo dec)
        {

            m_BarLabel.text = dec.name;
            m_ItemDescPanel.DescText = dec.desc;
            AtlasResources.inst.SetItemSpriteAtlas(m_IconSprite, dec.iconPath);
        });

        // Runs only after the description callback sequence has finished, so the preview is
        // rebuilt after the labels are set.
        SetViewer(m_SelectItem);
    }

    /// <summary>
    /// The setter refreshes the OK button caption right away, so the label always matches the last
    /// mode assigned.
    /// </summary>
    public WindowMode Mode
    {
        set
        {
            m_Mode = value;
            SetOKLabel();
        }
    }

    public long ItemUID
    {
        set
        {
            m_ItemUID = value;
        }
    }

    protected override void Awake()
    {

        base.Awake();
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarChengeEquip_CaptionPreviewConfirm);
        detailButtonText.text = StringTable.GetStringTable(StringTable.TableData.AvatarChengeEquip_InfomationButton);
        previewButtonText.text = StringTable.GetStringTable(StringTable.TableData.AvatarChengeEquip_PreviewButton);

        m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Caption_BackKeyPlusCancel);
        m_isBackKey = true;


        // Adding UiComponentControl to both buttons and pointing it at this panel lets their
        // clicks be handled by this panel.
        detailButton.AddComponent<UiComponentControl>().panelControll = this;

        previewButton.AddComponent<UiComponentControl>().panelControll = this;

    }

    void SetOKLabel()
    {
        if (m_Mode == WindowMode.Equip)
        {
            m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Caption_EquipOK);
            return;
        }

        m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Caption_RemoveOK);
    }

    /// <summary>
    /// Awake sets the captions and Start then places the preview camera and picks the preview pane
    /// as the initial view.
    /// </summary>
    private void Start()
    {
        InitViewers();
    }

    public override void OnChildClick(GameObject component)
    {
        if (isClickTask)
        {
            return;
        }
        isClickTask = true;
        // ClickTask has no yields before it clears the flag, so the guard covers only the
        // dispatch. ClickOK runs in its own coroutine, and further clicks are accepted while it is
        // still running.
        StartCoroutine(ClickTask(component));
    }

    IEnumerator ClickTask(GameObject component)
    {
        // Buttons are matched by GameObject name; a name not listed here is ignored, and the flag
        // is still cleared.
        if (string.Equals(component.name, "ButtonOK"))
        {
            StartCoroutine(ClickOK());
        }
        else if (string.Equals(component.name, "ButtonCancel"))
        {
            SwitchEquipSelect();
        }
        else if (string.Equals(component.name, "ButtonReset"))
        {
            ClickPreviewButton();
        }
        else if (string.Equals(component.name, "Button_Information"))
        {
            ClickDetailButton();
        }
        isClickTask = false;
        yield break;
    }

    /// <summary>
    /// The back key is blocked while the server exchange runs. It is turned back on only when ctrl
    /// is gone, either after the exchange or when the OK callback fires, or when the exchange fails.
    /// </summary>
    IEnumerator ClickOK()
    {
        this.m_isBackKey = false;

        CommonUtilBase.CreateConnectDialog();

        m_UpdateFailed = false;
        // Waits for the whole take-off and put-on sequence before the connect dialog is removed.
        yield return UpdateEquipAvatar();

        CommonUtilBase.DeleteConnectDialog();

        if (!ctrl || m_UpdateFailed)
        {
            this.m_isBackKey = true;
            yield break;
        }

        // Reached only on success. The window is disabled before the result message is shown.
        ctrl.DisableWindow();

        string avatarChangeMessage = this.m_Mode == WindowMode.Equip ? StringTable.GetStringTable(StringTable.TableData.AvatarChengeEquip_ConfirmEquip) :
            StringTable.GetStringTable(StringTable.TableData.AvatarChengeEquip_ConfirmRemove);

        OkWindowExec execWindow = OkWindowExec.Create(delegate (bool res)
        {
            if (!ctrl)
            {
                this.m_isBackKey = true;
                return;
            }

            ctrl.StartCoroutine(ctrl.ChangeAvatarAfter(currentSelectParts));
        }, StringTable.GetStringTable(StringTable.TableData.Caption_ConfirmOK), avatarChangeMessage);

        // Keeps this coroutine alive until the dialog object is destroyed; a destroyed Unity
        // object tests as false.
        while (execWindow)
        {
            yield return null;
        }
    }

    IEnumerator UpdateEquipAvatar()
    {
        byte inResult = 0;
        EquipPutOnRequestPacket.EquipPoint iAvatarParts;

        // Phase one: every nonzero unique id in the server's current avatar list is taken off, one
        // request at a time. The first response with inResult 0 ends the whole update.
        EquipListResponsePacket currentEquipList = ctrl.Mane.EquipListRes;
        long itemUniqueId = 0L;
        int i;

        for (i = 0; i < currentEquipList.avatarItemList.Length; i++)
        {
            itemUniqueId = currentEquipList.avatarItemList[i];
            if (itemUniqueId == 0)
            {
                continue;
            }

            yield return NetManager.inst.ExchangePacket<EquipTakeOffResponsePacket>(delegate (EquipTakeOffResponsePacket response)
                {
                    inResult = response.inResult;
                },
                new EquipTakeOffRequestPacket(itemUniqueId));

            if (inResult == 0)
            {
                m_UpdateFailed = true;
                CommonUtilBase.DeleteConnectDialog();
                yield break;
            }
        }

        // Phase two: the list built by UpdateItemUniqueId is put on slot by slot. The loop index
        // is cast to AvatarParts, so the array order must match that enum.
        long[] avataritemlist = this.UpdateItemUniqueId(m_Mode, m_ItemUID, m_SelectItem);
        itemUniqueId = 0L;
        for (i = 0; i < avataritemlist.Length; i++)
        {
            EquipListResponsePacket.AvatarParts tempType = (EquipListResponsePacket.AvatarParts)i;
            itemUniqueId = avataritemlist[i];
            if (itemUniqueId == 0)
            {
                continue;
            }

            // Converts the list slot to the put-on request's equip point. An index with no case
            // here ends the coroutine at once, without setting m_UpdateFailed and without playing
            // a sound.
            switch (tempType)
            {
                case EquipListResponsePacket.AvatarParts.Head:
                    iAvatarParts = EquipPutOnRequestPacket.EquipPoint.EYE;
                    break;
                case EquipListResponsePacket.AvatarParts.Hair:
                    iAvatarParts = EquipPutOnRequestPacket.EquipPoint.HAIR;
                    break;
                case EquipListResponsePacket.AvatarParts.UpperBody:
                    iAvatarParts = EquipPutOnRequestPacket.EquipPoint.BRE;
                    break;
                case EquipListResponsePacket.AvatarParts.LowerBody:
                    iAvatarParts = EquipPutOnRequestPacket.EquipPoint.LOWER;
                    break;
                case EquipListResponsePacket.AvatarParts.Gloves:
                    iAvatarParts = EquipPutOnRequestPacket.EquipPoint.HAND;
                    break;
                case EquipListResponsePacket.AvatarParts.Shoes:
                    iAvatarParts = EquipPutOnRequestPacket.EquipPoint.FOOT;
                    break;
                default:
                    yield break;
            }

            yield return NetManager.inst.ExchangePacket<EquipPutOnResponsePacket>(delegate (EquipPutOnResponsePacket response)
                {
                    inResult = response.inResult;
                },
                new EquipPutOnRequestPacket(itemUniqueId, (int)iAvatarParts, false));

            if (inResult == 0)
            {
                m_UpdateFailed = true;
                CommonUtilBase.DeleteConnectDialog();
                yield break;
            }
        }

        // The sound is played only after both phases end without a failed response.
        if (m_Mode == WindowMode.Equip)
        {
            UISoundManager.PlaySound(UISoundManager.SoundType.Equipment);
        }
        else
        {
            UISoundManager.PlaySound(UISoundManager.SoundType.Disarmament);
        }
    }

    /// <summary>
    /// Builds the target avatar list by writing into the array from
    /// ctrl.Mane.CurrentSelectedAvatarList. In Remove mode the selected slot receives 0 instead of
    /// the item's unique id.
    /// </summary>
    private long[] UpdateItemUniqueId(WindowMode mode, long UniqueId, ItemElement item)
    {

        long[] avatarItemList = null;

        if (mode == WindowMode.Remove)
        {
            UniqueId = 0L;
        }

        avatarItemList = this.ctrl.Mane.CurrentSelectedAvatarList;
        // Composite slots are cleared before the selected slot is written, so the new id is not
        // wiped when its own slot is in the cleared set.
        this.RemoveCompositeAvatar(item, avatarItemList);
        if (item.isTwoHandWeapon)
        {
            // A two-handed weapon also empties the slot at index 4.
            avatarItemList[4] = 0L;
        }
        // For example, Equip with ItemUID 500 and currentSelectParts Hair stores 500 at the Hair
        // index, and Remove stores 0 there.
        avatarItemList[(int)this.currentSelectParts] = UniqueId;
        return avatarItemList;
    }

    /// <summary>
    /// Applies only to avatar armor that is not a shield. It zeroes every slot listed for the
    /// item's sub-kind in ctrl.compositeAvatarArrayTable. It may then also clear slot 0.
    /// </summary>
    private void RemoveCompositeAvatar(ItemElement item, long[] avatarItemList)
    {
        if (!item.isAvatarArmor)
        {
            return;
        }

        if (item.isShield)
        {
            return;
        }

        ItemElementBase.NewItemSubKind bodyKind = (ItemElementBase.NewItemSubKind)item.itemsubKind;

        if (this.ctrl.compositeAvatarArrayTable.ContainsKey(bodyKind))
        {
            EquipListResponsePacket.AvatarParts[] bodyParts = this.ctrl.compositeAvatarArrayTable[bodyKind];

            int i;
            for (i = 0; i < bodyParts.Length; i++)
            {
                avatarItemList[(int)bodyParts[i]] = 0;
            }
        }

        // Slot 0 is checked separately. Its item is resolved through the bag list and the global
        // item data to get that item's own composite parts.
        long topUID = avatarItemList[0];
        if (topUID != 0)
        {
            InventoryListResponsePacket.Bag _bag = this.ctrl.Mane.BagItemList.Find(delegate (InventoryListResponsePacket.Bag bag)
            {
                return topUID == bag.itemUniqueNo;
            });

            ItemElement sss = GlobalResources.GLOBAL_RESOURCES.itemData.find(_bag.itemNo);

            if (!ReferenceEquals(sss, null))
            {
                ItemElementBase.NewItemSubKind topKind = (ItemElementBase.NewItemSubKind)sss.itemsubKind;

                if (this.ctrl.compositeAvatarArrayTable.ContainsKey(topKind))
                {
                    EquipListResponsePacket.AvatarParts[] topParts = this.ctrl.compositeAvatarArrayTable[topKind];

                    // Slot 0 is cleared only when the selected part appears in those parts at a
                    // position after the first. For example, with parts [A, Hair] and Hair
                    // selected the index is 1 and slot 0 is cleared. If Hair were first, the index
                    // is 0 and slot 0 is kept.
                    if (System.Array.FindIndex<EquipListResponsePacket.AvatarParts>(topParts, parts => (parts == currentSelectParts)) > 0)
                    {
                        avatarItemList[0] = 0;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Acts only when leaving detail mode: it swaps the panes, re-tints the buttons and rebuilds
    /// the preview. If the preview pane is already shown it returns early.
    /// </summary>
    private void ClickPreviewButton()
    {
        if (isDetailMode)
        {
            CommonUtilBase.SetActiveRecursively(detailRootObj, false);
            CommonUtilBase.SetActiveRecursively(previewRootObj, true);
            ChangeButtonState(isDetailMode : false, isEnablePrev : true);
            isDetailMode = false;
        }
        else
        {

            return;
        }
        if (!ReferenceEquals(m_SelectItem, null))
        {
            SetViewer(m_SelectItem);
        }
    }

    /// <summary>
    /// Entering detail mode hides the preview root and the avatar model and shows the detail root.
    /// A second press does nothing.
    /// </summary>
    private void ClickDetailButton()
    {
        if (isDetailMode)
        {
            return;
        }
        else
        {
            previewRootObj.SetActive(false);
            avatarPreviewObject.SetActive(false);
            detailRootObj.SetActive(true);
            ChangeButtonState(isDetailMode : true, isEnablePrev : false);
            isDetailMode = true;
        }
    }

    /// <summary>
    /// The active tab gets the "stamp_97" sprite with a green tint, and the other tab gets
    /// "stamp_3" with white.
    /// </summary>
    private void ChangeButtonState(bool isDetailMode, bool isEnablePrev)
    {
        var activeTint = new Color32(84, 255, 0, 80);
        var inactiveTint = Color.white;

        if (isDetailMode)
        {
            detailButtonSprite.spriteName = "stamp_97";
            detailButtonSprite.color = activeTint;
            previewButtonSprite.spriteName = "stamp_3";
            previewButtonSprite.color = inactiveTint;


        }
        else
        {
            detailButtonSprite.spriteName = "stamp_3";
            detailButtonSprite.color = inactiveTint;
            previewButtonSprite.spriteName = "stamp_97";
            previewButtonSprite.color = activeTint;


        }
    }

    public override void OnBackKey()
    {
        if (m_isBackKey)
        {
            SwitchEquipSelect();
        }
    }

    /// <summary>
    /// Places the preview camera at the window position plus previewBack's offset, sized by
    /// previewBack's scale.
    /// </summary>
    private void InitViewers()
    {

        Vector3 showPosition = (transform.localPosition + previewBack.transform.localPosition);


        CommonUtil.SetPreviewCameraSetting(this.prevCamera, showPosition, previewBack.transform.localScale);

        isDetailMode = false;

        previewRootObj.SetActive(!isDetailMode);

        detailRootObj.SetActive(isDetailMode);

    }

    /// <summary>
    /// Ends any running preview before building a fresh base avatar from ctrl, so repeated calls
    /// replace the model rather than stack previews. The preview object is shown only outside
    /// detail mode.
    /// </summary>
    private void SetViewer(ItemElement element)
    {
        avatarPreviewObject.SetActive(!isDetailMode);

        avatarPreview.PreviewEnd();


        avatarPreview.BaseAvatar = ctrl.CreatePreviewDisplay();





        avatarPreview.PreviewStart(element);


    }

    /// <summary>
    /// Called from OnDestroy, it ends the preview and destroys the preview object. avatarPreview is
    /// set to null afterwards.
    /// </summary>
    private void DestroyViewer()
    {
        if (avatarPreviewObject != null)
        {
            avatarPreview.PreviewEnd();
            avatarPreview = null;
            Destroy(avatarPreviewObject);
        }
    }

    /// <summary>
    /// When the window is enabled in preview mode the viewer is rebuilt for the stored item. In
    /// every other case, disabling or enabling in detail mode, the avatar preview object is hidden.
    /// </summary>
    public void SetActive(bool enable)
    {
        this.gameObject.SetActive(enable);
        if (enable & !isDetailMode)
        {
            SetViewer(m_SelectItem);
        }
        else
        {
            avatarPreviewObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns to the avatar selection list, hides the preview model, and moves focus back to the
    /// previous selection window.
    /// </summary>
    private void SwitchEquipSelect()
    {
        ctrl.SwitchAvatarSelect();
        this.avatarPreviewObject.SetActive(false);
        ctrl.SetFocusPrevSelectWindow();
    }
    /// <summary>
    /// Links the first focus object of the description panel with the OK and Cancel buttons. The
    /// item points to OK in its first two directions, and OK and Cancel point back to the item and
    /// to each other. The panel must expose at least one focus object, or indexing [0] throws.
    /// </summary>
    public void SetFocusLink(UIFocusableComponent focusCom, GameObject left, GameObject right)
    {
        GameObject item = m_ItemDescPanel.GetFocusObjList().ToArray()[0];



        GameObject OKBtn = m_OKButtonLabel.transform.parent.gameObject;


        GameObject CancelBtn = m_CancelButtonLabel.transform.parent.gameObject;

        focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(item, OKBtn, OKBtn, null, null));
        focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(OKBtn, item, item, CancelBtn, CancelBtn));
        focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(CancelBtn, item, item, OKBtn, OKBtn));
    }

    /// <summary>
    /// Order: detail tab, preview tab, preview reset button, description panel objects, OK, then
    /// Cancel.
    /// </summary>
    public List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusList = new List<GameObject>();


        focusList.Add(detailButton);
        focusList.Add(previewButton);
        focusList.Add(avatarPreview.resetButton);
        focusList.AddRange(m_ItemDescPanel.GetFocusObjList());
        focusList.Add(defaultFocus);
        focusList.Add(cancelObject);

        return focusList;
    }

    private void OnDestroy()
    {
        DestroyViewer();
    }

}
