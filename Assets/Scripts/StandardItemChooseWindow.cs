/*
 * Pops up a window that wraps an ItemChoosePanel so the user can pick items from the given
 * inventories. Create instantiates the prefab, initialises the panel and switches it to buy-count
 * mode. The decision button passes the chosen items to ReturnEvent and the back button passes
 * null. Either way the window is then destroyed at once. The focus grid is rebuilt whenever a
 * list's item count changes, and the window hides itself while the panel's input window is shown.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテム選択ウィンドウクラス.
/// </summary>
public class StandardItemChooseWindow : UiPanelControl
{
	#region -Field-

	/// <summary>複数リストのオブジェクト.</summary>
	[SerializeField]
	private ItemChoosePanel m_ItemChoosePanel;

	#endregion

	#region -Property-

	/// <summary>詳細表示移動モード.</summary>
	public bool IsDetailMoveMode
	{
		set
		{
			// The setter and the getter use the same child toggle, so the value read back is the
			// value just set.
			UIUtil.SetUiChildBoolValue( this.gameObject , "input_payment_window" , value );
			// true selects BuyCount and false selects UserInput.
			m_ItemChoosePanel.ParamMoveMode = value ? ItemChoosePanel.MoveModes.BuyCount : ItemChoosePanel.MoveModes.UserInput;
		}
		get
		{
			return UIUtil.GetUiChildBoolValue( this.gameObject , "input_payment_window" );
		}
	}

	#endregion

	//終了イベント
	public event System.Action< ItemConsumeInfo[] > ReturnEvent;

	#region -Method-

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Start ()
	{
		// The focus grid is rebuilt only when this event fires.
		m_ItemChoosePanel.AnyListItemCountChangedEvent += new System.Action (UpdateForcus);
		m_ItemChoosePanel.UserInputWindowShowEvent += ( visible ) =>
		{
			// The window is hidden while the input window is visible and shown again once it
			// closes.
			this.gameObject.SetActive( !visible );
		};
	}

	/// <summary>
	/// フォーカスの更新.
	/// </summary>
	private void UpdateForcus()
	{
        // Three rows map the navigation targets: content list and select button, the action
        // buttons, then the background collider. Null cells have no target.
        UIUtil.SetFocusGrid(gameObject, new string[,]
        {
            { "contents_panel", "select_button", null, null },
            { "decision_button", "back_button", "super_choose_button", "super_choose_button2star" },
            { "backgroundcollider", "backgroundcollider", "backgroundcollider", "backgroundcollider" }
        }, true);
    }

	/// <summary>
	/// 子要素クリック時処理.
	/// </summary>
	/// <param name="component">クリックされた子コンポーネント.</param>
	public override void OnChildClick(GameObject component )
	{
		switch( component.name )
		{
			//決定ボタン
			case "decision_button":
				if( ReturnEvent != null )
				{
					// Listeners run before DestroyImmediate, so the window and panel are still
					// alive when they read anything.
					ReturnEvent( m_ItemChoosePanel.GetChosenInfoList() );
				}
				DestroyImmediate( gameObject );
				break;

            //キャンセルボタン
            case "back_button":
				if( ReturnEvent != null )
				{
					// null tells listeners the selection was cancelled.
					ReturnEvent( null );
				}
				DestroyImmediate( gameObject );
				break;

			//詳細表示切替
			case "input_payment_window":
				// The mode follows the toggle's value as read back through IsDetailMoveMode.
				m_ItemChoosePanel.ParamMoveMode = this.IsDetailMoveMode ? ItemChoosePanel.MoveModes.BuyCount : ItemChoosePanel.MoveModes.UserInput;
				break;
		}
	}

	/// <summary>
	/// インスタンス生成.
	/// </summary>
	/// <param name="use_inveS">使用するインベントリ情報.</param>
	/// <param name="filterS">インベントリ絞込みフィルタ情報リスト.</param>
	/// <param name="dataS">プリセットするデータ.</param>
	public static StandardItemChooseWindow Create( string message , InventoryType[] use_inveS , ItemChoosePanel.FilterInfo[] filterS , List<ItemConsumeInfo> dataS = null )
	{
		// GetComponent assumes the "ui_item_choose" prefab carries this component, or the next
		// line fails.
		StandardItemChooseWindow create_panel = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH , "ui_item_choose" ).GetComponent< StandardItemChooseWindow >();

		//複数リスト初期化
		create_panel.m_ItemChoosePanel.Init( ItemChoosePanel.MoveModes.UserInput , use_inveS , filterS , dataS );

		//入力状態によって文字列を変更するので、ボタンの最初の状態に合わす
		create_panel.IsDetailMoveMode = true;
		// Init starts the panel in UserInput, and setting IsDetailMoveMode to true has just
		// switched it to BuyCount. So a new window opens in BuyCount mode with the toggle on.
		create_panel.m_ItemChoosePanel.LeftMsgLabelText = message;
		return create_panel;
	}

	/// <summary>
	/// インスタンス生成 (コールバック限定).
	/// </summary>
	/// <param name="ret">コールバック.</param>
	/// <param name="use_inveS">使用するインベントリ情報.</param>
	/// <param name="filterS">インベントリ絞込みフィルタ情報リスト.</param>
	/// <param name="dataS">プリセットするデータ.</param>
	public static StandardItemChooseWindow Create(System.Action< ItemConsumeInfo[] > ret , string message, InventoryType[] use_inveS , ItemChoosePanel.FilterInfo[] filterS , List<ItemConsumeInfo> dataS = null )
	{
		// The callback is added after creation, so it only receives the decision or cancel result.
		// A null callback adds no handler.
		StandardItemChooseWindow window = Create( message , use_inveS , filterS , dataS );

		//コールバックの登録
		window.ReturnEvent += ret;
		return window;
	}

	#endregion
}
