/*
 * Shows a scrollable list of the pets and items gained from a gacha response, with one bar per
 * gain: pets first, then items. Create builds the window from its prefab, fills the bars and sets
 * the texts. Building the bars also highlights the first bar and rebuilds pad focus, with the OK
 * button selected. Clicking a bar hides this window and runs a coroutine that opens a status
 * window for that bar's item, then shows this window again once the status window deactivates
 * itself. The m_isClickTask flag blocks input while a click is handled, and OK or the back key
 * destroys the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventCollaboGachaResultWindow : UiPanelControl
{
    [SerializeField]
    private UILabel		m_title_label;
    [SerializeField]
    private UILabel		m_message_label;

    [SerializeField]
    private UILabel		m_ok_button_label;

    [SerializeField]
    private ScrollBarPanel_lambda	m_scroll_bar_panel;

    [SerializeField]
    private UIPanel			m_scroll_panel;

    private List<CopperCoinGashaLineupBar> m_bar_list;
    private CopperCoinGashaLineupBar m_select_bar;

    private UIFocusableComponent m_focus;

    /// <summary>
    /// ClickBar sets this and only ShowItemStatusWindow clears it, so clicks, OK and back are
    /// ignored while the status window is open; OnChildClick and OnBackKey set and clear it within
    /// one call.
    /// </summary>
    private bool m_isClickTask = false;

    private static readonly string RESOURCE_PATH		= "Prefabs/UI/EventShop/collabo_gacha_result_window";
    private static readonly string STATUS_RESOURCE_PATH = "Prefabs/UI/DevilCoin/copper_coin_gasha_status_window";

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();

        m_isClickTask = false;

        // Bar clicks arrive through the scroll panel's callback; ClickOKButton swaps it for an
        // empty lambda before destroying the window.
        m_scroll_bar_panel.BarClickFunc = (GameObject bar) =>
        {
            var select_bar = bar.GetComponent<CopperCoinGashaLineupBar>();
            ClickBar(select_bar);
        };

        // Adding UiComponentControl to the OK button's parent sends that button's clicks to this
        // panel's OnChildClick.
        m_ok_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
    }

    private void SetText( string SendMsg )
	{
		m_title_label.text		= StringTable.GetStringTable( StringTable.TableData.GASHA_RESULT_TITLE  );
		m_message_label.text	= SendMsg;
		m_ok_button_label.text	= StringTable.GetStringTable( StringTable.TableData.DECIDE  );
	}

    /// <summary>
    /// Builds the bars from res before setting the title, the SendMsg message and the OK label.
    /// </summary>
    public static EventCollaboGachaResultWindow Create( GameGachaDoResponse res, string SendMsg )
    {
        EventCollaboGachaResultWindow ret = CommonApiBase.CreateUi( "EventCollaboGachaResultWindow", RESOURCE_PATH ).GetComponent<EventCollaboGachaResultWindow>();

		ret.CreateBar( res );
		ret.SetText( SendMsg );

        return ret;
    }

    public void CreateBar( GameGachaDoResponse res )
    {
        m_scroll_bar_panel.AllBarDestroy();
        // The bar count is pets plus items, so 2 pets and 3 items give 5 bars: indices 0–1 hold
        // pets and 2–4 hold items, because idx carries on across both loops. The per-bar callback
        // is empty, and all setup happens in the list callback.
        m_scroll_bar_panel.CreateAndSetBar<CopperCoinGashaLineupBar>( 
        (CopperCoinGashaLineupBar bar, int idx) =>
        {
        },
        ( List<CopperCoinGashaLineupBar> list ) => 
        {
            m_bar_list = list;

            // Maps each bar kind to the initializer that fills bars of that kind.
            var init_bar_dic = new CompactDictionary<CopperCoinGashaWindow.LineupBarKind, CopperCoinGashaLineupBarInitializer>();

            init_bar_dic.Add( CopperCoinGashaWindow.LineupBarKind.USE_ITEM,		new CopperCoinGashaUseItemBarInitializer() );
            init_bar_dic.Add( CopperCoinGashaWindow.LineupBarKind.WAPON_ARMOR,	new CopperCoinGashaWeaponArmorBarInitializer() );
            init_bar_dic.Add( CopperCoinGashaWindow.LineupBarKind.AVATER,		new CopperCoinGashaAvatarBarInitializer() );
            init_bar_dic.Add( CopperCoinGashaWindow.LineupBarKind.PET,			new CopperCoinGashaPetBarInitializer() );

            int idx = 0;
            int idx_pet = 0;

            //ペット入手でループ
            while( idx_pet < res.gain_pet_infoS.Length )
            {
                ItemElement pet_item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find( res.gain_pet_infoS[idx_pet].pet_symbol_item_no );

                init_bar_dic[ CopperCoinGashaWindow.LineupBarKind.PET ].InitializeBar( m_bar_list[idx], pet_item_element );
                // is_new is cleared on every bar, pet or item.
                m_bar_list[idx].is_new = false;

                idx++;
                idx_pet ++;
            }

            int idx_item = 0;

            //アイテム入手でループ
            while( idx_item < res.gain_item_infoS.Length )
            {
                CopperCoinGashaLineupBarInitializer init_bar = null;

                ItemElement item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find( res.gain_item_infoS[idx_item].item_no );

                //アイテムタイプごとにバーの初期化を実施
                if( item_element.isWeapon )
                {
                    init_bar = init_bar_dic[ CopperCoinGashaWindow.LineupBarKind.WAPON_ARMOR ];
                } 
                else if( item_element.isArmor )
                {
                    init_bar = init_bar_dic[ CopperCoinGashaWindow.LineupBarKind.WAPON_ARMOR ];
                } 
                else if( item_element.isAvatarWeapon )
                {
                    init_bar = init_bar_dic[ CopperCoinGashaWindow.LineupBarKind.AVATER ];
                } 
                else if( item_element.isAvatarArmor )
                {
                    init_bar = init_bar_dic[ CopperCoinGashaWindow.LineupBarKind.AVATER ];
                } 
                else
                {
                    init_bar = init_bar_dic[ CopperCoinGashaWindow.LineupBarKind.USE_ITEM ];
                }

                init_bar.InitializeBar( m_bar_list[idx], item_element );

                m_bar_list[idx].is_new = false;

                idx++;
                idx_item ++;
            }

        },
        ( res.gain_item_infoS.Length + res.gain_pet_infoS.Length ), 
        CopperCoinGashaLineupBar.BAR_RES_PATH );
        
        // Sets the scroll panel's visible area to 450 by 450 at the origin.
        m_scroll_panel.clipRange = new Vector4( 0f, 0f, 450f, 450f );
        
        // Highlights the first non-null bar and makes it the selection; with no bars, m_select_bar
        // keeps its earlier value.
        foreach (CopperCoinGashaLineupBar bar in m_bar_list)
        {
            if( bar == null ) { continue; }

            bar.ChangeColor( true );
            m_select_bar = bar;
            break;
        }

        SetFocus();
    }

    void ClickBar( CopperCoinGashaLineupBar bar )
    {
        if( m_isClickTask )
        {
            return;
        }

        m_isClickTask = true;

        // The old highlight is removed only when a different bar is clicked, so clicking the same
        // bar again keeps it lit.
        if( m_select_bar != bar )
        {
            m_select_bar.ChangeColor( false );
        }
        m_select_bar = bar;

        m_select_bar.ChangeColor( true );
        // The coroutine is started through CommonUtilBase rather than this component, and it
        // reactivates this object when the status window closes.
        CommonUtilBase.StartCoroutine( ShowItemStatusWindow() );

        this.gameObject.SetActive( false );
    }

    public override void OnChildClick( GameObject component )
    {
        if( m_isClickTask )
        {
            return;
        }

        m_isClickTask = true;

        if( component.name == "ok_button_label" )
        {
            ClickOKButton();
        }

        m_isClickTask = false;
    }

    void ClickOKButton()
    {
        // Emptying the callback keeps bar clicks from reaching ClickBar while Destroy waits for
        // the end of the frame.
        m_scroll_bar_panel.BarClickFunc = (GameObject bar) =>
        {
        };

        Destroy( this.gameObject );
    }

    public override void OnBackKey()
    {
        if( m_isClickTask )
        {
            return;
        }

        m_isClickTask = true;

        ClickOKButton();

        m_isClickTask = false;
    }

    
    /// <summary>
    /// Focus order is the bars in list order, then the OK button, navigated vertically; any earlier
    /// focus object is destroyed first because CreateBar can run more than once.
    /// </summary>
    void SetFocus()
    {
        List<GameObject> game_objects = new List<GameObject>();
        foreach (var bar in m_bar_list)
        {
            game_objects.Add( bar.gameObject );
        }
        game_objects.Add( m_ok_button_label.transform.parent.gameObject );

        if( m_focus != null )
        {
            Destroy( m_focus.gameObject );
        }
        
        m_focus = UIFocusableComponent.CreateAndSetFocus( game_objects.ToArray(), UIFocusableComponent.OperationMode.VERTICAL, this.gameObject );

        // Cancel moves focus to the OK button instead of closing the window.
        m_focus.onCancelKeyAction = () => {
            m_focus.SelectObject( m_ok_button_label.transform.parent.gameObject, false );
        };

        m_focus.SelectObject( m_ok_button_label.transform.parent.gameObject, false );
    }

    IEnumerator ShowItemStatusWindow()
    {
        CopperCoinGashaStatusWindow item_status_win = CommonApiBase.CreateUi( "CopperCoinGashaStatusWindow", STATUS_RESOURCE_PATH ).GetComponent<CopperCoinGashaStatusWindow>();
        
        // The bar's element is cast to ItemElementBase to read its item number; pet bars were also
        // filled with an ItemElement.
        item_status_win.Initialize( ( ( ItemElementBase )m_select_bar.element ).itemNo );

        // Waits one frame at a time until the status window deactivates itself.
        while ( item_status_win.gameObject.activeSelf ) {

            yield return null;

        }

        Destroy( item_status_win.gameObject );

        m_isClickTask = false;

        this.gameObject.SetActive( true );
    }
}
