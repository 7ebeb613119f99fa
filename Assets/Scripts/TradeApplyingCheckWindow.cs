/*
 * Shows a pending trade application for confirmation and lets the player interrupt it. Create
 * instantiates the prefab and Init fills the fixed labels, starts the InfoUpdate coroutine to fill
 * the item bars and stores the trade in applyingTradeInfo, then sets keyboard focus. The
 * interruption button asks for confirmation, then InterruptionCoroutine builds a text of returned
 * goods from the bars and applyingTradeInfo and hands it to InterruptionExec, which asks the
 * server and opens a result or error window. Every path that closes the window calls the result
 * callback and then destroys the GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TradeApplyingCheckWindow : UiPanelControl
{
    #region member

    [SerializeField]
    private UILabel  TitleLabel;
    [SerializeField]
    private UILabel  InterruptionButtonLabel;
    [SerializeField]
    private UILabel  BackButtonLabel;
    [SerializeField]
    private UILabel  ItemTextLabel;
    [SerializeField]
    private UILabel  AddressTextLabel;
    [SerializeField]
    private UILabel  PlayerNoTextLabel;
    [SerializeField]
    private UILabel  SumTextLabel;
    [SerializeField]
    private UILabel  TextLabel;
    [SerializeField]
    private UILabel  AddressLabel;
    [SerializeField]
    private UILabel  PlayerNoLabel;
    [SerializeField]
    private UILabel  SumLabel;
    [SerializeField]
    private TradeItemBar[] selectItemBar;

    /// <summary>
    /// Set only by InfoUpdate; InterruptionCoroutine reads its money and used_premium_flgS, so
    /// interruption relies on InfoUpdate having run first.
    /// </summary>
    private TradeListResponse.TradeDisplayInfo applyingTradeInfo;

    private UIFocusableComponent m_FocusCom;

    /// <summary>
    /// Callback from Create; it receives SUCCESS from every interruption outcome and BUTTON_CANCEL
    /// from the back button or back key, each time right before Destroy.
    /// </summary>
    private Action<GameConstants.WindowResult> result;

    /// <summary>
    /// Passed to SetEventReceiver so a tap on an item bar reaches the private SelectExec by name;
    /// renaming SelectExec without changing this string breaks item detail taps.
    /// </summary>
    private readonly  String  SELECT_METHOD_NAME = "SelectExec";
    /// <summary>
    /// Grey tint applied to slots that show no item.
    /// </summary>
    private readonly UnityEngine.Color32 OFF_BUTTON_COLOR  = new UnityEngine.Color32 (121, 121, 121, 255);

    #endregion

    #region function

    /// <summary>
    /// The prefab is created under UI_ROOT_PATH and its component initialised before being
    /// returned, so callers get a window that is already filled.
    /// </summary>
    public static TradeApplyingCheckWindow Create( System.Action<GameConstants.WindowResult> res,
        TradeListResponse.TradeDisplayInfo info, String title, String text, String sentPlayerName, int sentPlayerNo )
    {
        TradeApplyingCheckWindow w = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "TradeApplyingCheckWindow" ).GetComponent<TradeApplyingCheckWindow>();

        w.Init( res, info, title, text, sentPlayerName, sentPlayerNo );

        return w;
    }
    /// <summary>
    /// コンテンツ部分の初期化
    /// </summary>
    void Init( System.Action<GameConstants.WindowResult> res, TradeListResponse.TradeDisplayInfo info, String title, String text, String sentPlayerName, int playerNo )
    {
        // The title comes from the caller, and the other captions come from the string table.
        result = res;

        //-------------------------------
        // ラベルの内容を設定
        //-------------------------------
        TitleLabel.text = title;

        BackButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.COMMON_BACK );

        InterruptionButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.TRADE_INTERRUPTION );

        ItemTextLabel.text = StringTable.GetStringTable( StringTable.TableData.TRADE_ITEM_DESC );
        SumTextLabel.text = StringTable.GetStringTable( StringTable.TableData.TRADE_SUM_DESC );
        PlayerNoTextLabel.text = StringTable.GetStringTable( StringTable.TableData.TRADE_PLAYER_NO_DESC );
        AddressTextLabel.text = StringTable.GetStringTable( StringTable.TableData.TRADE_ADDRESS_DESC );


        //-------------------------------
        //-------------------------------
        // 情報を取得して表示を更新
        StartCoroutine( InfoUpdate( info, text, sentPlayerName, playerNo ) );

        //-------------------------------
        //-------------------------------
        // ボタンにフォーカスをあてる
        SetFocus();
    }
    /// <summary>
    /// StartCoroutine runs this synchronously until the first yield, so the labels and the
    /// non-weapon bars before the first weapon are filled before SetFocus runs in Init.
    /// </summary>
    private IEnumerator InfoUpdate(TradeListResponse.TradeDisplayInfo info, String text, String sentPlayerName, int playerNo )
    {
        // 内容を情報に基づいて設定
        AddressLabel.text = sentPlayerName;
        PlayerNoLabel.text = string.Format( StringTable.GetStringTable( StringTable.TableData.TRADE_ITEM_SENT_PLAYER_NO ), playerNo );
        // The caller's text is a format string whose {0} receives sentPlayerName.
        TextLabel.text = string.Format( text, sentPlayerName );

        applyingTradeInfo = info;

        // スクロール使わないので、テキスト内容をそのまま反映させても大丈夫
        SumLabel.text = CommonUtil.GetTextOfMoneyAmount( applyingTradeInfo.money - applyingTradeInfo.commission_amount, true ) + StringTable.GetStringTable( StringTable.TableData.MONEY_UNIT );

        // itemS lists the traded items in slot order, and index i maps directly to
        // selectItemBar[i].
        MinimumItemInfo[] item_list = applyingTradeInfo.itemS;

        // The loop walks every bar rather than every item. With 3 items and 5 bars, bars 3 and 4
        // fall to the else branch and show as empty grey slots, as do slots whose item_no or
        // item_amount is 0.
        for( int i = 0; i < selectItemBar.Length; i++ )
        {
            if( i < item_list.Length && item_list[i].item_no > 0 && item_list[i].item_amount > 0 )
            {
                // An item number that is missing from the master data is shown as an empty slot
                // and gets no event receiver, so it cannot be tapped.
                ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find( item_list[i].item_no );
                if( item == null )
                {
                    selectItemBar[i].SetBag( null, 0 );
                    selectItemBar[i].SetLabel( String.Empty, String.Empty );
                    selectItemBar[i].ButtonOffMode( OFF_BUTTON_COLOR );
                }
                else
                {
                    // Bag is used as Nullable<Bag> elsewhere, so it is a value type that is filled
                    // here and then handed to SetBag.
                    InventoryListResponsePacket.Bag bag = new InventoryListResponsePacket.Bag();
                    bag.itemNo = item_list[i].item_no;
                    bag.itemCount = item_list[i].item_amount;
                    bag.itemUniqueNo = item_list[i].item_uid;
                    bag.locked = false;

                    if( item.isWeapon == true )
                    {
                        // The lambda writes through the captured local, and yield return waits for
                        // the lookup, so uneven_reduce is set before SetBag below takes the bag.
                        // Each weapon therefore delays the bars after it.
                        yield return CommonUtil.GetWeaponUniqueInfoInAuction( item_list[i].item_uid, 0L, ( uid, res ) =>
                        {
                            bag.uneven_reduce = res.weapon_type;
                        } );
                    }

                    selectItemBar[i].SetBag( bag, bag.itemCount );

                    // Only slots with a real item get the receiver and index, which lets a tap
                    // identify its slot in selectItemBar.
                    selectItemBar[i].SetEventReceiver( gameObject, SELECT_METHOD_NAME );
                    selectItemBar[i].Index = i;
                }
            }
            else
            {
                // アイテムのない枠は空表示
                selectItemBar[i].SetBag( null, 0 );
                selectItemBar[i].SetLabel( String.Empty, String.Empty );
                selectItemBar[i].ButtonOffMode( OFF_BUTTON_COLOR );
            }
        }
    }
    /// <summary>
    /// エクスキューションタスク
    /// </summary>
    IEnumerator InterruptionExec( TradeListResponse.TradeDisplayInfo info, bool to_garage, String mess_text, String item_text )
    {
        // トレード中断をサーバーに要求
        yield return CommonApi.TradeDownloaddStart ( (ServerApiResult s_res) =>
            {
                // On success the window is hidden, and it only reports back and destroys itself
                // once the result window is closed.
                if ( s_res == ServerApiResult.NO_ERROR )
                {
                    CommonUtilBase.SetActiveRecursively( gameObject, false );

                    TradeResultWindow.Create( ( GameConstants.WindowResult res2 ) =>
                        {
                            // 中断で手元に戻った場合はショートカットを更新
                            if ( to_garage == false )
                            {
                                // This is started through CommonUtilBase rather than this
                                // component because Destroy below would stop coroutines owned by
                                // this window.
                                CommonUtilBase.StartCoroutine( ShortCutManager.m_inst.AllItemShortCutUpdate() );
                            }

                            result(GameConstants.WindowResult.SUCCESS);
                            Destroy( gameObject );

                            // Update the quest target counts of the traded items
                            for ( int i = 0; i < info.itemS.Length; i++ )
                            {
                                // This still runs after Destroy because Unity defers destruction
                                // to the end of the frame; each traded item with a positive number
                                // updates its quest target count.
                                if ( info.itemS [i].item_no > 0 )
                                {
                                    QuestInfoPanelManager.Instance.SetTargetItemInfo ( info.itemS [i].item_no , info.itemS [i].item_amount);
                                    QuestInfoPanelManager.Instance.UpdateLabelText();
                                }
                            }
                        }, StringTable.GetStringTable( StringTable.TableData.COMMON_CONFIRM ),
                        StringTable.GetStringTable( StringTable.TableData.TRADE_CHEKING_SUCCESS ),
                        mess_text,
                        item_text);
                    // The return stops the success case from falling into the error handling
                    // below.
                    return;
                }

                // エラー回避系の処理
                if ( to_garage == false &&
                     ( s_res == ServerApiResult.ERROR_TRADE_NOT_READY ||
                       s_res == ServerApiResult.TRADE_FAILD ||
                       s_res == ServerApiResult.TRADE_FAILD_AT_TIMEOUT ) )
                {
                    // Only the first, hand-delivery attempt (to_garage false) is retried, sending
                    // it to the garage with the already-traded message. For example,
                    // ERROR_TRADE_NOT_READY on the first call leads to a second call with true, so
                    // the retry cannot repeat itself.
                    StartCoroutine( InterruptionExec( info, true,
                        StringTable.GetStringTable( StringTable.TableData.TRADE_INTERRUPTION_ALREADY_TRADED_MESSAGE ),
                        item_text ) );
                    return;
                }

                // All remaining failures hide the window and show an OK dialog whose closing
                // reports SUCCESS and destroys the window.
                CommonUtilBase.SetActiveRecursively( gameObject, false );

                // Reached only when the garage retry also finds the trade not ready.
                if ( to_garage == true && s_res == ServerApiResult.ERROR_TRADE_NOT_READY )
                {
                    OkWindowExec.Create( (bool res2) =>
                        {
                            result(GameConstants.WindowResult.SUCCESS);
                            Destroy( gameObject );
                        }, 
                        StringTable.GetStringTable( StringTable.TableData.COMMON_INFORMATION ),
                        StringTable.GetStringTable( StringTable.TableData.TRADE_ALREADY_PROCESSED_APPLICATION ) );
                    return;
                }

                // A connection failure gets the status error text, and any other server result
                // gets the API error text.
                OkWindowExec.Create( (bool res2) =>
                    {
                        result(GameConstants.WindowResult.SUCCESS);
                        Destroy( gameObject );
                    }, 
                    StringTable.GetStringTable( StringTable.TableData.COMMON_INFORMATION ),
                    ( s_res == ServerApiResult.CONNECTION_SERVER_ERROR )
                        ? StringTable.GetStringTable( StringTable.TableData.TRADE_REQUEST_ERROR_STATUS_ERROR )
                        : StringTable.GetStringTable( StringTable.TableData.TRADE_REQUEST_ERROR_API_ERROR ) );
            }, info.display_no, info.exchange_display_no, to_garage );
    }
    #endregion


    // ---------------------------------
    // 各アイテム詳細表示
    // ---------------------------------
    private void SelectExec( int index )
    {
        // Slots emptied with SetBag(null, 0) have no bag, so tapping them does nothing.
        InventoryListResponsePacket.Bag? bag = selectItemBar[index].Bag;
        if( (bag == null) )
        {
            return;
        }

        // 詳細表示中はこのウィンドウを隠す
        gameObject.SetActive( false );

        // The detail window's result is ignored, and closing it only shows this window again.
        TradeItemDetailWindow.Create(
            ( GameConstants.WindowResult res ) =>
            {
                gameObject.SetActive( true );
            }, 
            bag.Value
        );
    }


    #region override function

    // クリック後の処理
    public override void OnChildClick( GameObject component )
    {
       // The click is handled in a coroutine.
       StartCoroutine( OnClickTask( component ) );
    }

    protected virtual IEnumerator OnClickTask( GameObject component )
    {
        // Buttons are matched by GameObject name, so the prefab objects must be named
        // "InterruptionButton" and "BackButton"; any other name is ignored.
        String name = component.name;

        // 名前のないオブジェクトは応答しない
        if ( name == null )
        {
            yield break;
        }
       
        // 中断する
        if ( name == "InterruptionButton" )
        {
			// yield break follows at once without waiting for the dialog, and interruption starts
			// only when the player answers yes.
			YesNoExec.Create( (bool res) =>
				{
					if (res == true)
					{
						StartCoroutine ( InterruptionCoroutine() );
					}
				}, 
                StringTable.GetStringTable( StringTable.TableData.COMMON_CONFIRM ),
                StringTable.GetStringTable( StringTable.TableData.TRADE_INTERRUPTION_COMFIRM_MESSAGE ) );
            yield break;
        }
        // 戻る
        if ( name == "BackButton" )
        {
            // Back reports a cancel and closes the window without contacting the server.
            result(GameConstants.WindowResult.BUTTON_CANCEL);
            Destroy( gameObject );             
            yield break;
        }
    }

        // 中断コルチン
    IEnumerator InterruptionCoroutine()
    {
        // Builds one line per returned entry, for example "A × 1\nB × 3\nTicket × 1\n" followed by
        // the money, and this becomes item_text in the result window.
        String recived_items_name = String.Empty;
        int premium_count = 0;

        for( int i = 0; i < selectItemBar.Length; i++ )
        {
            InventoryListResponsePacket.Bag? bag = selectItemBar[i].Bag;
            if( bag == null )
            {
                continue;
            }

            // Bars with a bag but no positive SelectItemCount add no item line, and the premium
            // flag check below is skipped for them too.
            if( selectItemBar[i].SelectItemCount <= 0 )
            {
                continue;
            }

            ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find( bag.Value.itemNo );

            if( element != null )
            {
                String type = String.Empty;

                // The weapon type text is appended right after the item name, and the loop waits
                // for it before building the line.
                yield return CommonUtil.GetWeaponType( (weaponType) =>
                    {
                        type = weaponType;
                    }, bag.Value.itemUniqueNo, element.isWeapon );

                recived_items_name = recived_items_name + element.jpName + type + " × " + selectItemBar[i].SelectItemCount + "\n";
            }

            // The premium flags are indexed by slot, and the bounds check covers a flag array
            // shorter than the bar array. Each flagged slot adds one ticket to the count.
            if( i < applyingTradeInfo.used_premium_flgS.Length && applyingTradeInfo.used_premium_flgS[i] )
            {
                premium_count++;
            }
        }

        if( premium_count > 0 )
        {
            // If the ticket number or its item entry is missing, the premium line is left out but
            // interruption still goes ahead.
            int? ticket_no = StreetStallManager.inst.PremiumTicketItemNo;
            if( ticket_no.HasValue )
            {
                ItemElement ticket = GlobalResources.GLOBAL_RESOURCES.itemData.find( StreetStallManager.inst.PremiumTicketItemNo.Value );
                if( ticket != null )
                {
                    recived_items_name = recived_items_name + ticket.jpName + " × " + premium_count + "\n";
                }
            }
        }

        // This line lists the gross money, without subtracting commission_amount as SumLabel does.
        if( applyingTradeInfo.money > 0 )
        {
            recived_items_name = recived_items_name + CommonUtil.GetTextOfMoneyAmount( applyingTradeInfo.money, false ) + StringTable.GetStringTable( StringTable.TableData.MONEY_UNIT );
        }

        // The first attempt delivers to hand with an empty message, and only the retry in
        // InterruptionExec supplies one.
        yield return InterruptionExec( applyingTradeInfo, false, String.Empty, recived_items_name );
    }

    /// <summary>
    /// バックキー入力.
    /// </summary>
    public override void OnBackKey()
    {
        // オーバーレイ表示があったらバックキーは押せない
        if ( OverlayUiPanelControl.isExist )
        {
            // While an overlay panel exists, the back key does nothing, so this window cannot
            // close underneath the overlay.
            return;
        }

        // ダイアログのキャンセルと言うことにしておく
        result(GameConstants.WindowResult.BUTTON_CANCEL);

        // Behaves the same as the back button.
        Destroy( gameObject );
    }

    #endregion // override fuction

    #region focus menber

    void SetFocus()
    {
        // Vertical navigation follows the list order: item bars top to bottom, then interrupt,
        // then back.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
            GetFocusObjList().ToArray(),
            UIFocusableComponent.OperationMode.Vertical,
            gameObject
        );
    }

    public System.Collections.Generic.List<UnityEngine.GameObject> GetFocusObjList()
    {
        System.Collections.Generic.List<UnityEngine.GameObject> buttonList = new System.Collections.Generic.List<UnityEngine.GameObject>();

        foreach( var ItemBar in selectItemBar )
        {
            buttonList.Add( ItemBar.gameObject );
        }

        // Each button is taken as its label's parent, so each label must stay a direct child of
        // its button in the prefab.
        buttonList.Add( InterruptionButtonLabel.transform.parent.gameObject );
        buttonList.Add( BackButtonLabel.transform.parent.gameObject );

        return buttonList;
    }
    #endregion // focus member
}
