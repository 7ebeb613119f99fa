/*
 * Shows the details of one street-stall listing and runs its purchase. Init fills the labels and
 * picks the preview state from the item kind and the player's sex. It then waits for the item
 * description and the seller name before it gives focus to the detail and preview buttons, the
 * description panel and the buy button. OnChildClick sends button presses on, but drops them while
 * a description load, a manager search update or a buy task is running; m_isUpdatingDesc and
 * IsBuyItemTaskExec track the last two. Buying runs ClickOK, then an optional password prompt,
 * then BuyItem, which confirms the purchase, checks a premium ticket if the listing needs one and
 * calls the auction buy API up to twice. During these steps the StreetStallManager back-key flag
 * is switched off, and the preview model is hidden while other windows are on top.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Button clicks and drags on child objects reach this panel through the OnChildClick and
/// OnChildDrag overrides, which tell the objects apart by their GameObject names.
/// </summary>
public class StStallBuyDetailWindow : UiPanelControl
{
    [SerializeField]
    private ItemDescPanel m_ItemDescPanel;
    [SerializeField]
    private DispItemBarBase m_DispItemBar;
    [SerializeField]
    private UILabel m_SellerLabel;
    [SerializeField]
    private UILabel m_TotalPriceLabel;
	[SerializeField]
	private UILabel m_HaveMoneyLabel;
    [SerializeField]
    private UISlicedSprite m_KeySprite;
    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private GameObject m_PreviewButton;
    [SerializeField]
    private UISlicedSprite m_PreviewButtonBack;
    [SerializeField]
    private GameObject m_DetailButton;
    [SerializeField]
    private UISlicedSprite m_DetailButtonBack;
    [SerializeField]
    private GameObject m_BuyButton;
    [SerializeField]
    private GameObject m_DetailRoot;
    [SerializeField]
    private GameObject m_PrevRoot;
    [SerializeField]
    private AvatarPreview m_PrevControl;
    [SerializeField]
    private Camera m_PrevCam;
    [SerializeField]
    private UISlicedSprite m_PrevBack;
    [SerializeField]
    private UISlicedSprite m_BuyButtonBack;
    [SerializeField]
    private UILabel m_NonEquipMsg;
    [SerializeField]
    private UILabel m_DetailLabel;
    [SerializeField]
    private UILabel m_PreviewLabel;
    [SerializeField]
    private UILabel m_BuyButtonLabel;
    [SerializeField]
    private UILabel m_SellerNameLabel;
    [SerializeField]
    private UILabel m_TotalPriceNameLabel;
	[SerializeField]
	private UILabel m_HaveMoneyNameLabel;
    [SerializeField]
    private UILabel m_TicketAlertLabel;

    /// <summary>
    /// Set true while the password prompt, the buy flow or the seller profile is open, so
    /// OnChildClick ignores more clicks. OnDisable clears it, so a window disabled in the middle of
    /// a task does not stay locked.
    /// </summary>
    public bool IsBuyItemTaskExec { get; set; }
    /// <summary>
    /// The listing shown now. Init sets it and ItemNone resets it to its default. The buy flow
    /// reads the display number, the item counts, the password flag and the premium flag from it.
    /// </summary>
    private AuctionDisplayInfo m_DetailItemInfo;
    /// <summary>
    /// Item master entry for the listing, looked up by item_no in Init. PrevButtonOnOff reads its
    /// gender, and the preview is started with it.
    /// </summary>
    private ItemElement m_ItemInfo;
    /// <summary>
    /// Description from the DescSet callback. BuyItem passes its attribute and slot data to the
    /// confirm window, so it holds the current listing only after DescSet has finished.
    /// </summary>
    private ItemDescription.ItemDescInfo m_ItemDescInfo;
    private float m_attDeltaTime;
    /// <summary>
    /// Focus component created in Awake. Init hands it the focusable parts and requests focus for
    /// it.
    /// </summary>
    private UIFocusableComponent m_FocusCom;

	private const string BLUE_COLOR = "[4CCCFF]";
	/// <summary>
	/// NON_SELECT_SPRITE and DARK_SPRITE hold the same sprite name. Only the selected tab gets
	/// SELECT_SPRITE.
	/// </summary>
	private const string NON_SELECT_SPRITE = "windowFrameBlack";
	private const string SELECT_SPRITE = "windowFrameWhite";
	private const string DARK_SPRITE = "windowFrameBlack";
    private const int CAM_HEIGHT = 160;
    private readonly Color32 NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
    /// <summary>
    /// Tint of the selected tab. ClickOK compares m_PreviewButtonBack.color with it to tell whether
    /// the preview tab is showing, so this tint also serves as tab state.
    /// </summary>
    private readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 80);

    /// <summary>
    /// First preview viewport in normalized screen units. Start replaces it with a rect computed
    /// from the m_PrevBack frame.
    /// </summary>
    private readonly Rect m_PrevCameraRect = new Rect(0.52f, 0.1375f, 0.3f, 0.65f);

    /// <summary>
    /// Write-only switch for the preview camera. It does nothing when no AvatarPreview is assigned.
    /// </summary>
    public bool PrevCameraActive
    {
        set
        {
            if (m_PrevControl != null)
            {
                m_PrevControl.CameraActive = value;
            }
        }
    }

    /// <summary>
    /// Creates the focus component here, before Start and before any Init call, because Init passes
    /// parts to m_FocusCom and requests focus for it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        SetFocus();
		m_TicketAlertLabel.enabled = false;
        IsBuyItemTaskExec = false;
        m_isUpdatingDesc = false;
    }

    /// <summary>
    /// Clears the buy lock so a window that is hidden during a task accepts clicks again when it is
    /// shown.
    /// </summary>
    void OnDisable()
    {
        IsBuyItemTaskExec = false;
    }

	/// <summary>
	/// Sets the fixed captions, moves the preview under m_PrevRoot and resets its position, model
	/// and camera, then fits the camera viewport onto the m_PrevBack frame.
	/// </summary>
	void Start()
	{
		SetText();
		m_PrevControl.transform.parent = m_PrevRoot.transform;
		m_PrevControl.ResetRootPos ();
		m_PrevControl.ResetModelTransform ();
		m_PrevControl.ResetPreviewCamera(m_PrevCameraRect);
		// Left edge as a viewport fraction. Window x plus frame x gives the frame centre, minus
		// half the frame width gives its left edge, and adding half the root width moves the
		// origin from the screen centre to the left side. Example with root width 1280, window x
		// 0, frame x 200 and frame width 400: x = (200 - 200 + 640) / 1280 = 0.5 and w = 400 /
		// 1280 = 0.3125.
		float fwX = transform.localPosition.x + m_PrevBack.transform.localPosition.x;
		Vector3 fwS = m_PrevBack.transform.localScale;
		float x = (fwX - fwS.x / 2f + GameSystemBase.UIRootWidth / 2f) / GameSystemBase.UIRootWidth;
		float w = fwS.x / GameSystemBase.UIRootWidth;
		
		// The same conversion on the vertical axis gives the bottom edge and the height as
		// fractions of the UI root height.
		float fh = transform.localPosition.y + m_PrevBack.transform.localPosition.y;
		Vector3 fhS = m_PrevBack.transform.localScale;
		float y = (fh - fhS.y / 2f + GameSystemBase.UIRootHeight / 2f) / GameSystemBase.UIRootHeight;
		float h = fhS.y / GameSystemBase.UIRootHeight;
		
		// This computed rect replaces the fixed m_PrevCameraRect viewport set a few lines above.
		m_PrevControl.ResetPreviewCamera(new Rect(x, y, w, h));
	}

    /// <summary>
    /// True from the start of DescSet until its callback runs. OnChildClick ignores every click in
    /// that time.
    /// </summary>
    private bool m_isUpdatingDesc = false;
    /// <summary>
    /// Coroutine that loads one listing into the window. Callers should run it to the end, because
    /// focus parts are set only after both the description and the seller name have arrived.
    /// </summary>
    public IEnumerator Init(AuctionDisplayInfo auc_info)
    {
        m_DetailItemInfo = auc_info;
        m_ItemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_DetailItemInfo.item_no);

        // The price line and the money line both end with the manager's RarPercentBracket text.
        // The unit price is formatted with the second argument true and the money held with false.
        m_TotalPriceLabel.text = CommonUtil.GetTextOfMoneyAmount(m_DetailItemInfo.unitprice, true) + " " + StreetStallManager.inst.RarPercentBracket;
		m_HaveMoneyLabel.text = CommonUtil.GetTextOfMoneyAmount(StreetStallManager.inst.HaveMoney,false) + " " + StreetStallManager.inst.RarPercentBracket;

        // Stays hidden until the DescSet callback shows it for items that are not equipment.
        m_NonEquipMsg.enabled = false;
        if (auc_info.has_password == true)
        {
            m_KeySprite.enabled = true;
        }
        else
        {
            m_KeySprite.enabled = false;
        }

		// The ticket alert shows only for listings that need a premium ticket to buy.
		m_TicketAlertLabel.enabled = auc_info.premium_buyer_flg;

        // Turns the buy button back on, because ItemNone may have greyed it and disabled its
        // collider.
        m_BuyButtonBack.color = Color.white;
        m_BuyButton.GetComponent<Collider>().enabled = true;
        m_BuyButtonLabel.color = Color.white;
        // The preview button starts disabled. The switch below enables it only for certain item
        // kinds.
        PrevButtonOnOff(false);
        m_PrevRoot.SetActive(false);

        // The detail tab is selected by default, and the seller row is shown with it.
        m_DetailButtonBack.spriteName = SELECT_SPRITE;
        m_DetailButtonBack.color = SELECT_COLOR;
        m_DetailButton.GetComponent<Collider>().enabled = true;
        m_DetailRoot.SetActive(true);
        m_SellerLabel.transform.parent.gameObject.SetActive(true);

        ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_DetailItemInfo.item_no);

        // Kinds 2, 6 and 7 only enable the preview button. Kind 3 does the same unless its
        // sub-kind is 4 or 42. Those two sub-kinds, and kinds 4 and 5, keep the button disabled
        // and switch straight to the preview tab when the item is an avatar. Any other kind keeps
        // the preview button disabled.
        switch (ele.itemKind)
        {
            case 2:
            case 6:
            case 7:
                PrevButtonOnOff(true);
                break;
            case 3:
                if (ele.itemsubKind != 4 && ele.itemsubKind != 42)
                {
                    PrevButtonOnOff(true);
                    break;
                }
                if (ele.isAvatar == true)
                {
                    ClickPreview();
                }
                break;
            case 4:
            case 5:
                if (ele.isAvatar == true)
                {
                    ClickPreview();
                }
                break;
        }

        // Waits for the description first and then for the seller name.
        yield return this.DescSet();

        yield return this.GetPCInfo();

        // Focus is handed over only now, after the description panel has its content, because
        // GetFocusObjList reads the panel's focus objects.
        UIFocusManager.RequestFocus(m_FocusCom);
        m_FocusCom.SetParts(this.GetFocusObjList(), true);
    }

    /// <summary>
    /// Starts the description load on this component and returns its Coroutine so Init can wait for
    /// it. A Bag is built from the listing's uid, item number and uneven_type, so the shared
    /// description code can handle the listing like an inventory entry.
    /// StreetStallManager.m_CompareItem is passed as the item to compare against.
    /// </summary>
    private UnityEngine.Coroutine DescSet()
    {
        m_isUpdatingDesc = true;
        ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_DetailItemInfo.item_no);

        InventoryListResponsePacket.Bag bag = new InventoryListResponsePacket.Bag();
        bag.itemUniqueNo = m_DetailItemInfo.item_uid;
        bag.itemNo = m_DetailItemInfo.item_no;
        bag.uneven_reduce = m_DetailItemInfo.uneven_type;

        return StartCoroutine(
            ItemDescription.SetDescription(
            bag,
            StreetStallManager.inst.m_CompareItem,
            (ItemDescription.ItemDescInfo descInfo) =>
            {
                // The callback fills the icon, the non-equipment message, the item bar, the count
                // and the description text, then releases the click lock.
                m_ItemDescInfo = descInfo;

                m_attDeltaTime = 0f;
                AtlasResources.inst.SetItemSpriteAtlas(m_DispItemBar.IconSprite, descInfo.iconPath);
                m_NonEquipMsg.enabled = !descInfo.isEquip;

                m_DispItemBar.SetItemDescInfo(descInfo, ele);
                // The bar shows first_item_count, while the purchase request sends
                // current_item_count.
                m_DispItemBar.ItemCountLabel.text = m_DetailItemInfo.first_item_count.ToString();
                m_ItemDescPanel.DescText = descInfo.desc;

                m_isUpdatingDesc = false;
            },
            true));
    }

    /// <summary>
    /// Looks up the seller's profile by owner_no and writes the character name into the seller
    /// label when the callback runs.
    /// </summary>
    private IEnumerator GetPCInfo()
    {
        yield return CommonApi.GetCharacterProfileStart(
            (GetCharacterProfileRespons.CharacterProfileInfo profile) =>
            {
                m_SellerLabel.text = profile.character_name;
            },
            m_DetailItemInfo.owner_no);
    }

    /// <summary>
    /// Opens the seller's profile only when owner_no is positive. It hides the buy window and locks
    /// clicks until the profile's result callback shows the window and releases the lock. For
    /// owner_no zero or below it does nothing.
    /// </summary>
    private IEnumerator CreateSellerProfile()
    {
        if (m_DetailItemInfo.owner_no > 0)
        {
            IsBuyItemTaskExec = true;
            StreetStallManager.inst.BuyWindowVisible(false);

            IEnumerator exec = FriendProfileExec.Create(
                (FriendManager.Result res) =>
                {
                    IsBuyItemTaskExec = false;
                    StreetStallManager.inst.BuyWindowVisible(true);
                },
                (FriendProfileExec prof) =>
                {
                }
                , m_DetailItemInfo.owner_no);

            // The profile coroutine runs on CommonUtilBase and not on this component, so it is not
            // tied to this component while the buy window is hidden.
            yield return CommonUtilBase.StartCoroutine(exec);
        }
    }

    /// <summary>
    /// Fills the fixed captions once. Most come from the manager's text dictionary or GetText; the
    /// ticket alert and money caption come from StringTable.
    /// </summary>
    private void SetText()
    {
        StreetStallManager streetStallData = StreetStallManager.inst;
        m_SellerNameLabel.text = streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_SELLER];
        m_TitleLabel.text = streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_INFO];
        m_TotalPriceNameLabel.text = streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_TOTAL];
        m_DetailLabel.text = streetStallData.GetText(StreetStallManager.TEXT_KEY.BID_DETAIL);
        m_PreviewLabel.text = streetStallData.GetText(StreetStallManager.TEXT_KEY.BID_PREVIEW);
        m_NonEquipMsg.text = streetStallData.GetText(StreetStallManager.TEXT_KEY.BID_NONEQ);
        m_BuyButtonLabel.text = streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_BUY];
        m_TicketAlertLabel.text = StringTable.GetStringTable(StringTable.TableData.PREMIUM_TICKET_REQUIRED_DETAIL);
		m_HaveMoneyNameLabel.text = StringTable.GetStringTable(StringTable.TableData.STA_HAVE_MONEY);
    }

    /// <summary>
    /// Clicks are dropped while a description load, a manager search update or a buy task is
    /// running, so a second tap cannot start another flow alongside the first.
    /// </summary>
    public override void OnChildClick( GameObject component )
    {
        if ( m_isUpdatingDesc == true ) return;
        if ( StreetStallManager.inst.IsUpdateSearchTask == true ) return;
        if ( IsBuyItemTaskExec == true ) return;

        string param = component.name;

        if ( param=="OKButton" )
        {
            // OKButton opens the seller profile on CommonUtilBase, the same way
            // CreateSellerProfile starts its own inner coroutine.
            CommonUtilBase.StartCoroutine( CreateSellerProfile() );
        }
        else if ( param=="ButtonDetailBack" )
        {
            ClickDetail();
        }
        else if ( param=="ButtonPreviewBack" )
        {
            ClickPreview();
        }
        else if ( param=="ButtonBuyBack" )
        {
            // The purchase runs as a coroutine on this component.
            StartCoroutine( ClickOK() );
        }
    }

    /// <summary>
    /// Wraps BuyItem with the preview handling and the optional password prompt, and returns the
    /// back key to the manager whenever the flow ends early.
    /// </summary>
    private IEnumerator ClickOK()
    {
        string pass = null;
        // The back key stays off until one of the end paths turns it back on.
        StreetStallManager.inst.ChangeBuyBackKeyFlag(false);

        // Hides the preview model so it is not drawn over the windows that follow. This happens
        // only when the preview tab is selected, judged by its tint.
        if ( m_PrevControl.PreviewModel != null && m_PreviewButtonBack.color == SELECT_COLOR )
        {
            m_PrevControl.PreviewModel.gameObject.SetActive(false);
        }

        if ( m_DetailItemInfo.has_password )
        {
            // Opens a modal password window and polls each frame until it deactivates, holding the
            // buy lock the whole time.
            StStallPassInputWindow input = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "StStallPassInputWindow" ).GetComponent<StStallPassInputWindow>();
            input.SetModal();
            IsBuyItemTaskExec = true;

            while ( input.gameObject.activeSelf )
            {
                yield return null;
            }

            IsBuyItemTaskExec = false;
            // The answer and the OK state are read before the window is destroyed.
            pass = input.AnswerPass;
            bool isOK = input.IsOK;
            DestroyImmediate( input.gameObject );
            input = null;

            // On a cancelled prompt, the preview is shown again (or started anew if its model is
            // gone) and the back key is restored, and nothing is bought.
            if ( isOK == false )
            {
                if ( m_PreviewButtonBack.color == SELECT_COLOR )
                {
                    if ( m_PrevControl.PreviewModel != null )
                    {
                        m_PrevControl.PreviewModel.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_PrevControl.PreviewStart(m_ItemInfo);
                    }
                }
                StreetStallManager.inst.ChangeBuyBackKeyFlag(true);
                yield break;
            }
        }

        // Holds the lock for the whole purchase, including every dialog BuyItem opens.
        IsBuyItemTaskExec = true;
        yield return BuyItem( m_DetailItemInfo, pass );
        IsBuyItemTaskExec = false;

        // Shows the preview again after the purchase, but only if the model still exists and the
        // preview tab is selected.
        if ( m_PrevControl.PreviewModel != null && m_PreviewButtonBack.color == SELECT_COLOR )
        {
            if ( m_PrevControl.PreviewModel != null )
            {
                m_PrevControl.PreviewModel.gameObject.SetActive(true);
            }
            else
            {
                m_PrevControl.PreviewStart(m_ItemInfo);
            }
        }
    }

    /// <summary>
    /// Runs one purchase and shows its result. The first AuctionBuyStart call passes false as its
    /// fourth argument. Only if that result is none of PARAM_ERROR, SUCCESS, MONEY_SHORTAGE or
    /// SOLD_OUT is the call repeated with true. The second result then chooses between the success,
    /// sold-out, closed and general failure dialogs.
    /// </summary>
    private IEnumerator BuyItem( AuctionDisplayInfo in_Item, string pass )
    {
        StreetStallManager.inst.ChangeBuyBackKeyFlag(false);
        StreetStallManager streetStallData = StreetStallManager.inst;

        // 確認ウィンドウ作成
        StStallBuyConfirmWindow window = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "StStallBuyConfirmWindow", false ).GetComponent<StStallBuyConfirmWindow>();
        // Set by the confirm callback and read once the window has been destroyed.
        bool isConf = false;
        // The confirm window gets texts and sprite names copied from the item bar and price label,
        // plus current_item_count as the count.
        window.Init(
            (bool confirmed) =>
            {
                isConf = confirmed;
            },
            m_DispItemBar.NameLabel.text,
            m_TotalPriceLabel.text,
            m_DispItemBar.ParamLabel.text,
            m_DetailItemInfo.current_item_count.ToString(),
            m_DispItemBar.IconSprite.spriteName,
            m_DispItemBar.IconWaku.spriteName,
            m_DispItemBar.CommonParts.ItemRank,
            m_DispItemBar.CommonParts.TotalSlot,
            m_ItemDescInfo.attribute,
			m_DetailItemInfo);

        // Slot icons come from the stored description, so DescSet must have finished first.
        window.DispBar.CommonParts.SetSlotIcon(m_ItemDescInfo);

        // A destroyed Unity object compares as false, so this loop waits until the confirm window
        // is gone.
        while ( window )
        {
            yield return null;
        }

        // A declined confirmation turns the back key back on and returns.
        if ( isConf == false )
        {
            StreetStallManager.inst.ChangeBuyBackKeyFlag(true);
            yield break;
        }

        // Listings flagged for premium buyers need a ticket check first. Any negative answer
        // restores the back key and stops.
        if ( m_DetailItemInfo.premium_buyer_flg )
        {
            bool isTicketCheck = false;
            // TicketCheck reports its answer through the callback before it ends.
            yield return this.TicketCheck((bool ticketRes) => isTicketCheck = ticketRes);

            if ( isTicketCheck == false )
            {
                StreetStallManager.inst.ChangeBuyBackKeyFlag(true);
                yield break;
            }
        }

        // Stays NONE if the callback never runs, which leads to the second buy call.
        ServerApiResult result = ServerApiResult.NONE;

        // A connection dialog covers the first request and is removed once it returns.
        CommonUtilBase.CreateConnectDialog();
        if ( m_DetailItemInfo.premium_buyer_flg )
        {
            // 0 is sent as the ticket id when the manager holds no ticket UID.
            long premium_ticket_unique_id = 0L;
            if ( StreetStallManager.inst.PremiumTicketUID.HasValue == true )
            {
                premium_ticket_unique_id = StreetStallManager.inst.PremiumTicketUID.Value;
            }
            yield return CommonApi.AuctionBuyStart( (ServerApiResult apiResult) => { result = apiResult; }, in_Item.display_no, in_Item.current_item_count, false, pass, premium_ticket_unique_id );
        }
        else
        {
            yield return CommonApi.AuctionBuyStart( (ServerApiResult apiResult) => { result = apiResult; }, in_Item.display_no, in_Item.current_item_count, false, pass );
        }
        CommonUtilBase.DeleteConnectDialog();
        string name = string.Empty;

        // A parameter error shows a modal dialog, restores the back key and asks the manager to
        // search again through ChangeBuySearch.
        if ( result == ServerApiResult.PARAM_ERROR )
        {
            GameObject dialog = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "StStallBuyDialogOKWindow_none" );
            OKWindow oke = dialog.AddComponent<OKWindow>();
            oke.SetModal();
            oke.SetText( streetStallData.GetText( StreetStallManager.TEXT_KEY.BPI_DIALOG_TITLE ), streetStallData.GetText( StreetStallManager.TEXT_KEY.BPI_DIALOG_MSG ) );
            while ( dialog.activeSelf )
            {
                yield return null;
            }
            DestroyImmediate( dialog );
            StreetStallManager.inst.ChangeBuyBackKeyFlag(true);
            StreetStallManager.inst.ChangeBuySearch(true);
            yield break;
        }

        // Success on the first call takes the name from the item bar label and passes the item
        // number and count to the quest info panel.
        if ( result == ServerApiResult.SUCCESS )
        {
            name = m_DispItemBar.NameLabel.text;
            QuestInfoPanelManager.Instance.SetTargetItemInfo(in_Item.item_no, in_Item.current_item_count);
            QuestInfoPanelManager.Instance.UpdateLabelText();

            GameObject success = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "StStallBuyDetailOKWindow_success" );
            OKWindow oke = success.AddComponent<OKWindow>();
            oke.SetText( streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_BUY_OK], string.Format( streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_BUY_SUCCESS], name, in_Item.current_item_count ) );
            while ( success.activeSelf )
            {
                yield return null;
            }
            DestroyImmediate( success );

            // For kind 1 items the shortcut entry for that item is refreshed after the dialog
            // closes.
            if ( m_ItemInfo.itemKind == 1 )
            {
                yield return ShortCutManager.m_inst.ItemShortCutUpdate(m_ItemInfo.itemNo);
            }

            // Restores the back key and calls the manager's ChangeFirstSelect before leaving.
            StreetStallManager.inst.ChangeBuyBackKeyFlag(true);
            StreetStallManager.inst.ChangeFirstSelect();
            yield break;
        }

        // Not enough money shows a message and restores the back key. The search list is left as
        // it is.
        if ( result == ServerApiResult.MONEY_SHORTAGE )
        {
            GameObject shortage = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "StStallBuyDialogOKWindow_none" );
            OKWindow oke = shortage.AddComponent<OKWindow>();
            oke.SetText( streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_MONEY], streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_MONEY_SHORT] );
            while ( shortage.activeSelf )
            {
                yield return null;
            }
            StreetStallManager.inst.ChangeBuyBackKeyFlag(true);
            DestroyImmediate( shortage );
            yield break;
        }

        // Sold out on the first call refreshes the search through ChangeBuySearch after the dialog
        // closes.
        if ( result == ServerApiResult.SOLD_OUT )
        {
            GameObject soldOut = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "StStallBuyDetailOKWindow_shortage" );
            OKWindow oke = soldOut.AddComponent<OKWindow>();
            oke.SetText( streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_MONEY], streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_SOLD_OUT] );
            while ( soldOut.activeSelf )
            {
                yield return null;
            }
            StreetStallManager.inst.ChangeBuySearch(true);
            DestroyImmediate( soldOut );
            yield break;
        }

        // Any other result leads to a second request with the same password and ticket, but with
        // the fourth argument true.
        if ( m_DetailItemInfo.premium_buyer_flg )
        {
            long premium_ticket_unique_id = 0L;
            if ( StreetStallManager.inst.PremiumTicketUID.HasValue == true )
            {
                premium_ticket_unique_id = StreetStallManager.inst.PremiumTicketUID.Value;
            }
            yield return CommonApi.AuctionBuyStart( (ServerApiResult apiResult) => { result = apiResult; }, in_Item.display_no, in_Item.current_item_count, true, pass, premium_ticket_unique_id );
        }
        else
        {
            yield return CommonApi.AuctionBuyStart( (ServerApiResult apiResult) => { result = apiResult; }, in_Item.display_no, in_Item.current_item_count, true, pass );
        }

        // Here the name comes from the item master instead of the item bar.
        if ( result == ServerApiResult.SUCCESS )
        {
            ItemElement item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(in_Item.item_no);
            name = item_element.jpName;
            // Kind 2, and kind 3 unless its sub-kind is 4, get the build count appended when it is
            // not zero. A jpName of "Sword" with build_count 3 gives "Sword+3".
            if ( item_element.itemKind == 2 || ( item_element.itemKind == 3 && item_element.itemsubKind != 4 ) )
            {
                if ( in_Item.build_count != 0 )
                {
                    name = name + "+" + in_Item.build_count;
                }
            }

            GameObject success = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "StStallBuyDetailOKWindow_success" );
            OKWindow oke = success.AddComponent<OKWindow>();
            // This message uses first_item_count and adds the BID_BUY_REMAIN text on a new line.
            oke.SetText( streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_BUY_OK],
                string.Format( streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_BUY_SUCCESS], name, in_Item.first_item_count ) + "\n" + streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_BUY_REMAIN] );
            while ( success.activeSelf )
            {
                yield return null;
            }
            DestroyImmediate( success );
            StreetStallManager.inst.ChangeBuyBackKeyFlag(true);
            StreetStallManager.inst.ChangeFirstSelect();
        }
        else if ( result == ServerApiResult.SOLD_OUT )
        {
            GameObject soldOut = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "StStallBuyDetailOKWindow_shortage" );
            OKWindow oke = soldOut.AddComponent<OKWindow>();
            oke.SetText( streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_MONEY], streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_SOLD_OUT] );
            while ( soldOut.activeSelf )
            {
                yield return null;
            }
            DestroyImmediate( soldOut );
            StreetStallManager.inst.ChangeBuyBackKeyFlag(true);
        }
        else if ( result == ServerApiResult.AUCTION_CLOSED || result == ServerApiResult.AUCTION_CANCELED || result == ServerApiResult.PASSWORD_ERROR )
        {
            GameObject closed = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "StStallBuyDetailOKWindow_shortage" );
            OKWindow oke = closed.AddComponent<OKWindow>();
            oke.SetText( streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_MONEY], streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_BUY_CLOSED] );
            while ( closed.activeSelf )
            {
                yield return null;
            }
            DestroyImmediate( closed );
            StreetStallManager.inst.ChangeBuyBackKeyFlag(true);
        }
        else
        {
            // Any remaining result, NONE included, shows the general failure text from StringTable
            // and calls ChangeFirstSelect.
            GameObject failed = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "StStallBuyDialogOKWindow_none" );
            OKWindow oke = failed.AddComponent<OKWindow>();
            oke.SetText( streetStallData.m_TextDict[(int)StreetStallManager.TEXT_KEY.BID_MONEY], StringTable.GetStringTable(StringTable.TableData.AUCTION_BUY_FAILED) );
            while ( failed.activeSelf )
            {
                yield return null;
            }
            DestroyImmediate( failed );
            StreetStallManager.inst.ChangeBuyBackKeyFlag(true);
            StreetStallManager.inst.ChangeFirstSelect();
        }
    }

    /// <summary>
    /// Reloads the premium ticket count behind a connection dialog and reports through result
    /// whether the purchase may go on. With one ticket or more, the player is asked to use one; the
    /// message shows the count before and after, for example 3 and 2, and true is reported only on
    /// yes. With no tickets it always reports false, either after an info window or after offering
    /// the shop.
    /// </summary>
    private IEnumerator TicketCheck(System.Action<bool> result)
    {
        bool isBuyOK = false;

        CommonUtilBase.CreateConnectDialog();
        yield return StreetStallManager.inst.LoadPremiumTicketCount();
        CommonUtilBase.DeleteConnectDialog();

        int premiumTicketCount = StreetStallManager.inst.PremiumTicketCount;
        ItemElement item = null;
        // The ticket name stays empty when the manager has no ticket item number or the lookup
        // finds nothing.
        if (StreetStallManager.inst.PremiumTicketItemNo.HasValue)
        {
            item = GlobalResources.GLOBAL_RESOURCES.itemData.find(StreetStallManager.inst.PremiumTicketItemNo.Value);
        }

        string itemName = string.Empty;
        if (item != null)
        {
            itemName = item.jpName;
        }

        if (StreetStallManager.inst.PremiumTicketCount > 0)
        {
            YesNoExec yesNoWindow = YesNoExec.Create((bool res) => isBuyOK = res,
                                                     StringTable.GetStringTable(StringTable.TableData.PREMIUM_TICKET_LEND_WINDOW_MESSAGE_6),
                                                     string.Format(StringTable.GetStringTable(StringTable.TableData.PREMIUM_TICKET_LEND_WINDOW_MESSAGE_3),
                                                                   StringTable.GetStringTable(StringTable.TableData.PREMIUM_TICKET_LEND_WINDOW_MESSAGE_5),
                                                                   itemName,
                                                                   premiumTicketCount,
                                                                   premiumTicketCount - 1));
            while (yesNoWindow)
            {
                yield return null;
            }

            if (isBuyOK)
            {
                result(true);
            }
            else
            {
                result(false);
            }
        }
        else if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
        {
            // When the platform setting or AcShopManager turns the shop off, only an OK window is
            // shown.
            OkWindowExec okWindow = OkWindowExec.Create((bool res) => { },
                                                        StringTable.GetStringTable(StringTable.TableData.PREMIUM_TICKET_LEND_WINDOW_MESSAGE_1),
                                                        StringTable.GetStringTable(StringTable.TableData.PREMIUM_TICKET_LEND_WINDOW_MESSAGE_2));
            while (okWindow)
            {
                yield return null;
            }
            result(false);
        }
        else
        {
            // Otherwise the player is offered the shop, with custom yes and no button texts.
            bool isGoShop = false;
            YesNoExec shopWindow = YesNoExec.Create((bool res) => isGoShop = res,
                                                    StringTable.GetStringTable(StringTable.TableData.PREMIUM_TICKET_LEND_WINDOW_MESSAGE_1),
                                                    StringTable.GetStringTable(StringTable.TableData.PREMIUM_TICKET_LEND_WINDOW_MESSAGE_2));
            shopWindow.SetButtonText(string.Format("{0}", StringTable.GetStringTable(StringTable.TableData.AC_SHOP_GO_BUTTON)),
                                     StringTable.GetStringTable(StringTable.TableData.NO));
            while (shopWindow)
            {
                yield return null;
            }

            if (isGoShop)
            {
                // The main UI and the buy menu are hidden while the shop is open and shown again
                // once it closes.
                UIManager.MainUIVisible = false;
                StreetStallManager.inst.ScreenInOutItemBuyMenu(false);
                GameObject shop = AcShopManager.Create((GameConstants.WindowResult res) => { },
                                                       AcShopTopWindow.AcShopCategory.ITEM_GACHA_ID,
                                                       AvabelSetting.Instance.GetDataOnPlatform().ACShopGachaIdAuction).gameObject;
                // A destroyed shop object compares equal to null, so this waits until the shop is
                // closed.
                while (shop != null)
                {
                    yield return null;
                }
                StreetStallManager.inst.ScreenInOutItemBuyMenu(true);
            }
            // False is reported even after a shop visit, so the player has to press buy again.
            result(false);
        }
    }

    /// <summary>
    /// Selects the detail tab: it shows the detail root and the seller row and hides the preview
    /// root.
    /// </summary>
    private void ClickDetail()
    {
        m_PreviewButtonBack.spriteName = DARK_SPRITE;
        m_PreviewButtonBack.color = NON_SELECT_COLOR;
        m_DetailButtonBack.spriteName = SELECT_SPRITE;
        m_DetailButtonBack.color = SELECT_COLOR;
        m_SellerLabel.transform.parent.gameObject.SetActive(true);
        m_DetailRoot.SetActive(true);
        m_PrevRoot.SetActive(false);
    }

    /// <summary>
    /// Selects the preview tab and hides the detail root and the seller row. It reactivates a model
    /// that ClickOK hid and calls PreviewStart with the current item each time.
    /// </summary>
    private void ClickPreview()
    {
        m_PreviewButtonBack.spriteName = SELECT_SPRITE;
        m_PreviewButtonBack.color = SELECT_COLOR;
        m_DetailButtonBack.spriteName = DARK_SPRITE;
        m_DetailButtonBack.color = NON_SELECT_COLOR;
        m_DetailRoot.SetActive(false);
        m_SellerLabel.transform.parent.gameObject.SetActive(false);
        m_PrevRoot.SetActive( true );
        if ( m_PrevControl.PreviewModel != null && m_PrevControl.PreviewModel.gameObject.activeSelf == false )
        {
            m_PrevControl.PreviewModel.gameObject.SetActive(true);
        }
        m_PrevControl.PreviewStart(m_ItemInfo);
    }

    /// <summary>
    /// Enables the preview button only when isVisible is true and the item's gender is 0 or matches
    /// the player, meaning gender minus 1 equals sex_no. With sex_no 1, only gender 0 or 2 passes.
    /// Both paths reset the sprite to the unselected frame.
    /// </summary>
    private void PrevButtonOnOff( bool isVisible )
    {
        // Reads the main player's avatar, so the field player must already be loaded when Init
        // runs.
        int sex_no = NetManager.inst.mainPlayer.FieldPlayerCtrl.GetAvatar.sex_no;

        if (isVisible == false || (m_ItemInfo.gender != 0 && m_ItemInfo.gender - 1 != sex_no))
        {
            m_PreviewButton.GetComponent<Collider>().enabled = false;
            m_PreviewButtonBack.spriteName = NON_SELECT_SPRITE;
            m_PreviewButtonBack.color = Color.gray;
            m_PreviewLabel.color = Color.gray;
            return;
        }

        m_PreviewLabel.color = Color.white;
        m_PreviewButton.GetComponent<Collider>().enabled = true;
        m_PreviewButtonBack.spriteName = NON_SELECT_SPRITE;
        m_PreviewButtonBack.color = NON_SELECT_COLOR;
    }

    /// <summary>
    /// Dragging the object named Background turns the preview model about its y axis. A drag of 10
    /// units to the right lowers the angle by 10.
    /// </summary>
    public override void OnChildDrag( GameObject _component, Vector2 _delta )
    {
        string param = _component.name;
        if ( param=="Background" && m_PrevControl!=null)
        {
            Vector3 angle = m_PrevControl.ModelAngle;
            angle.y += -_delta.x;
            m_PrevControl.ModelAngle = angle;
        }
    }

    // ■ アイテム無し
    public void ItemNone()
    {
        // Empties every label and greys the buy, detail and preview buttons, disabling their
        // colliders. A later Init enables buy and detail again, and enables preview according to
        // the item kind.
        m_ItemDescPanel.DescText = string.Empty;
        m_SellerLabel.text = string.Empty;
        m_TotalPriceLabel.text = string.Empty;
        m_HaveMoneyLabel.text = string.Empty;
        m_BuyButtonLabel.color = Color.gray;
        m_BuyButtonBack.color = Color.gray;

        m_BuyButton.GetComponent<Collider>().enabled = false;
        m_KeySprite.enabled = false;

        m_DispItemBar.ItemNone();
        // Resets the listing to its default value.
        m_DetailItemInfo = default(AuctionDisplayInfo);

        m_DetailButtonBack.color = Color.gray;
        m_DetailButtonBack.spriteName = "windowFrameBlack";
        m_DetailButton.GetComponent<Collider>().enabled = false;

		m_PreviewButtonBack.color = Color.gray;
		// The preview button gets its own grey sprite here, unlike the frame sprite used for the
		// detail button.
		m_PreviewButtonBack.spriteName = "painit_button02_gray";
		m_PreviewButton.GetComponent<Collider>().enabled = false;

        m_NonEquipMsg.enabled = false;
        m_PrevRoot.SetActive(false);
    }

    /// <summary>
    /// Market-check mode hides the buy button so listings can only be viewed. ChangeNormalMode
    /// shows it again.
    /// </summary>
    public void ChangeCheckMarketMode()
    {
        m_BuyButton.SetActive(false);
    }


    public void ChangeNormalMode()
    {
        m_BuyButton.SetActive(true);
    }

    private void OnDestroy()
    {
        // Ends the avatar preview when the window is destroyed.
        m_PrevControl.PreviewEnd();
    }


    #region フォーカス管理

    /// <summary>
    /// Builds the focus component in Multi mode over the current parts. The cancel key hands focus
    /// back to the manager's item select window.
    /// </summary>
    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(),
                                                            UIFocusableComponent.OperationMode.Multi,
                                                            this.gameObject);
        m_FocusCom.onCancelKeyAction = () => 
        {
            StreetStallManager.inst.ReqFocusBuyItemSelectWindow();
        };
    }

    private List<GameObject> GetFocusObjList()
    {
        // Built anew on each call. Awake and Init both use it, so the description panel's objects
        // are read again after a listing is loaded.
        var result = new List<GameObject>();
        result.Add(m_DetailButton);
        result.Add(m_PreviewButton);
        result.AddRange(m_ItemDescPanel.GetFocusObjList());
        result.Add(m_BuyButton);

        return result;
    }
    #endregion フォーカス管理
};
