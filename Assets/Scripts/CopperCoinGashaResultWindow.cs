/*
 * Lists what a gasha draw gained and lets the player inspect each entry. Create instantiates the
 * prefab, stores the manager, then calls CreateBar with the draw response. CreateBar has the
 * scroll panel build one bar per gained pet and item and fills them pets first, using an
 * initializer chosen by item kind. It then highlights the first bar and rebuilds keyboard focus.
 * Clicking a bar moves the highlight and asks the manager for that item's status window. The OK
 * button or back key destroys the window.
 */
using System.Collections.Generic;
using UnityEngine;

public class CopperCoinGashaResultWindow : UiPanelControl
{
	//===============================================
	// Constant(定数)
	//===============================================
	//プレハブのパス
	private static readonly string RESOURCE_PATH = "Prefabs/UI/GashaResult/CopperCoinGashaResult"+CommonUtil.GetUILayerExtension();

	[SerializeField]
	private UILabel m_title_label;
	[SerializeField]
	private UILabel m_message_label;
	[SerializeField]
	private UILabel m_ok_button_label;
	[SerializeField]
	private ScrollBarPanel_lambda m_scroll_bar_panel;
	[SerializeField]
	private UIPanel m_scroll_panel;

	/// <summary>
	/// Set by Create before CreateBar runs; ClickBar uses it to open status windows.
	/// </summary>
	private CopperCoinGashaManager m_gasha_manager;
	private List<CopperCoinGashaLineupBar> m_bar_list;
	/// <summary>
	/// The highlighted bar, first set in CreateBar; ClickBar calls ChangeColor on it without a null
	/// check.
	/// </summary>
	private CopperCoinGashaLineupBar m_select_bar;
	/// <summary>
	/// Kept so SetFocus can destroy the previous focus object before creating a new one.
	/// </summary>
	private UIFocusableComponent m_focus;

	public CopperCoinGashaResultWindow()
	{
    }
	
	public static CopperCoinGashaResultWindow Create( GameGachaDoResponse res, CopperCoinGashaManager gasha_manager )
	{
		CopperCoinGashaResultWindow window = CommonApiBase.CreateUi(typeof(CopperCoinGashaResultWindow).Name, RESOURCE_PATH).GetComponent<CopperCoinGashaResultWindow> ();
		window.m_gasha_manager = gasha_manager;
		window.CreateBar (res);
		return window;
	}
	
	protected override void Awake(){
		base.Awake ();

		// タイトル
		m_title_label.text = StringTable.GetStringTable ((StringTable.TableData)4003);
		// メッセージ
		m_message_label.text = StringTable.GetStringTable ((StringTable.TableData)4004);
		// ボタン
		m_ok_button_label.text = StringTable.GetStringTable ((StringTable.TableData)10);
		m_ok_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		// The delegate gets the bar's GameObject, which must carry a CopperCoinGashaLineupBar for
		// ClickBar to work.
		m_scroll_bar_panel.BarClickFunc = delegate(GameObject bar) { // バークリック時制御
			CopperCoinGashaLineupBar mybar = bar.GetComponent<CopperCoinGashaLineupBar>();
			ClickBar(mybar);
		};
	}

	// バーの生成
	public void CreateBar(GameGachaDoResponse res){
		// The bar count is pets plus items. bar_cnt carries across both loops, so 2 pets and 3
		// items give bars 0–1 for pets and 2–4 for items.
		m_scroll_bar_panel.CreateAndSetBar<CopperCoinGashaLineupBar> (BarInit, delegate(List<CopperCoinGashaLineupBar> bars){
			m_bar_list = bars;
			// The dictionary maps each lineup kind to its initializer and is rebuilt on every
			// call.
			var from_dic = new CompactDictionary<CopperCoinGashaWindow.LineupBarKind,CopperCoinGashaLineupBarInitializer>() {
				{CopperCoinGashaWindow.LineupBarKind.USE_ITEM,new CopperCoinGashaUseItemBarInitializer()},
				{CopperCoinGashaWindow.LineupBarKind.PET,new CopperCoinGashaPetBarInitializer()},
				{CopperCoinGashaWindow.LineupBarKind.WAPON_ARMOR,new CopperCoinGashaWeaponArmorBarInitializer()},
				{CopperCoinGashaWindow.LineupBarKind.AVATER,new CopperCoinGashaAvatarBarInitializer()}
			};
			CopperCoinGashaLineupBarInitializer initializer = null;

			int bar_cnt = 0; //バーカウンタ
			int gain_item_cnt = 0; // 獲得アイテムカウンタ
			int gain_pet_cnt = 0; // 獲得ペットのカウンタ
			ItemElement pet_symbol;
			ItemElement item_element;

			//核
			initializer = from_dic [CopperCoinGashaWindow.LineupBarKind.PET];
			gain_pet_cnt = 0;
			// Each pet is looked up by its symbol item number and filled in with the pet
			// initializer. Its new flag is cleared.
			while( gain_pet_cnt < res.gain_pet_infoS.Length ){
				pet_symbol = GlobalResources.GLOBAL_RESOURCES.itemData.find(res.gain_pet_infoS[gain_pet_cnt].pet_symbol_item_no);
				initializer.InitializeBar ( m_bar_list [bar_cnt], pet_symbol);
				m_bar_list [bar_cnt].is_new = false;
				bar_cnt ++;
				gain_pet_cnt ++;
			}

			//獲得アイテム（アバター・武器防具・消費アイテム）
			gain_item_cnt = 0;
			while( gain_item_cnt < res.gain_item_infoS.Length ){
				item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(res.gain_item_infoS[gain_item_cnt].item_no);
				initializer = null;
				// Avatar flags are tested before plain weapon and armor flags, so an item with
				// both goes to the avatar initializer. Any item with none of these flags is
				// treated as a use item.
				if( item_element.isAvatarWeapon ||  item_element.isAvatarArmor ){
					initializer = from_dic [CopperCoinGashaWindow.LineupBarKind.AVATER];
				}else if( item_element.isWeapon ||  item_element.isArmor ){
					initializer = from_dic [CopperCoinGashaWindow.LineupBarKind.WAPON_ARMOR];
				}else{
					initializer = from_dic [CopperCoinGashaWindow.LineupBarKind.USE_ITEM];
				}
				initializer.InitializeBar ( m_bar_list [bar_cnt], item_element);
				m_bar_list [bar_cnt].is_new = false;
				bar_cnt ++;
				gain_item_cnt ++;
			}

		}, res.gain_item_infoS.Length + res.gain_pet_infoS.Length , CopperCoinGashaLineupBar.BAR_RES_PATH);
		// スクロールバーのサイズ変更
		m_scroll_panel.clipRange = new Vector4 (0f, 0f, 450f, 450f);

		// 最初のバーをカラー付け
		foreach(CopperCoinGashaLineupBar bar in m_bar_list){
			// Null entries are skipped. Only the first non-null bar is highlighted and becomes the
			// selection. With no bars, m_select_bar stays null.
			if (bar == null)
				continue;
			bar.ChangeColor (true);
			m_select_bar = bar;
			break;
		}

		// Runs after the bars exist, so the focus list includes them.
		SetFocus ();
	}

	// バーの初期化
	private static void BarInit(CopperCoinGashaLineupBar bar, int idx){
	}

	// バークリック時
	private void ClickBar ( CopperCoinGashaLineupBar bar)
	{
		// 選択済みの部分を解除
		if (m_select_bar != bar) {
			// The previous bar is un-highlighted only if it differs, so clicking the same bar
			// again keeps its highlight and reopens its status window.
			m_select_bar.ChangeColor (false);
		}

		// バーのカラー変更
		m_select_bar = bar;
		m_select_bar.ChangeColor (true);
		// Passes this window's object and the bar's item number to the manager.
		m_gasha_manager.ShowStatusWindow (this.gameObject, bar.element.itemNo);
	}

	// 子のクリックを検知
	public override void OnChildClick( GameObject component )
	{
		// Only a child named exactly "ButtonOK" closes the window; clicks from other children are
		// ignored here.
		if (component.name == "ButtonOK") {
			Destroy(this.gameObject);
		}
	}
	
	// BackKeyを検知
	public override void OnBackKey()
	{	
		Destroy(this.gameObject);
	}
	
	//必要な場所からのみ呼び出し、と表記
	private void SetFocus()
	{
		var buttons = new System.Collections.Generic.List<GameObject>();
		// Focus order is the bars in list order, then the OK button.
		foreach (CopperCoinGashaLineupBar bar in m_bar_list) {
			buttons.Add (bar.gameObject);
        }
		buttons.Add (m_ok_button_label.transform.parent.gameObject);
		if (m_focus != null) {
			// Removes any earlier focus object so that repeated calls do not leave several focus
			// components alive.
			Destroy(m_focus.gameObject);
		}
		m_focus = UIFocusableComponent.CreateAndSetFocus(buttons.ToArray(), UIFocusableComponent.OperationMode.ANY_BUTTON_OR_MAPPING, this.gameObject);

		// 最初に始めたときはOKにフォーカス
		m_focus.SelectObject(m_ok_button_label.transform.parent.gameObject, false);
		// A cancel key press moves the selection back to the OK button.
		m_focus.onCancelKeyAction = delegate {
			m_focus.SelectObject(m_ok_button_label.transform.parent.gameObject, false);
		};
	}
}
